/*
 * Nested policy data: a voice object with three byte decisions and a string-keyed map of per-chara
 * home/story and in-game voice statuses.
 */
using System.Collections.Generic;

namespace Common.Data.Client
{
	public class UserPolicyData
	{
		public VoiceDownload voice;
	}

	public class VoiceDownload
	{
		public byte policyDecision;
		public byte finalHomeStoryVoiceCtrlAction;
		public byte finalIngameVoiceCtrlAction;
		public Dictionary<string, VoicePolicy> charaVoice;
	}

	public class VoicePolicy
	{
		public byte homeStoryVoiceSts;
		public byte ingameVoiceSts;
	}
}

/*
 * Option values: volumes and inGameAdjust are doubles, live and display settings are byte codes,
 * and textSpeed is a ushort. No range is checked here; each field takes any value its type allows.
 */
using UnityEngine;

namespace Common.Data.Client
{
	public class OptionData
	{
		public double bgmVolume;
		public double seVolume;
		public double voiceVolume;
		public byte backGroundAnimSetting;
		public byte landscapeSetting;
		public byte liveCutIn;
		public byte liveSetting;
		public byte liveFpsSetting;
		public byte liveDanceAnimSetting;
		public byte liveEventEffectSetting;
		public byte liveVoiceCutInSetting;
		public byte liveSkillProductionSetting;
		public byte liveIconTapSetting;
		public double bgmLiveVolume;
		public double seLiveVolume;
		public double voiceLiveVolume;
		public double inGameAdjust;
		public byte inGameAdjustAutoSetting;
		public ushort textSpeed;
		public byte producerView;
		public byte dataUpdateOption;
		public byte supportInfoWindowFinishLooking;
		public byte issueCodeFlag;
	}
}

// Stand-in for SpriteStudio 5's Script_SpriteStudio_PartsRoot and Library_SpriteStudio: the root of an animation object and its callback types. It keeps the animation number, frame, play count and play style and draws nothing; there is no animation data, so an animation has no frames (FrameNoNow and FrameNoEnd stay 0) and a play with a count (PlayTimes above 0) ends at the next Update, calling FunctionPlayEnd.
using UnityEngine;

public static class Library_SpriteStudio
{
	/// <summary>Called at a user-data key: the object, part name, part data, animation number, frame, key frame, the data, whether playing backwards.</summary>
	public delegate void FunctionCallBackUserData(GameObject ObjectControl, string PartsName, object AnimationDataParts, int AnimationNo, int FrameNoDecode, int FrameNoKeyData, UserData Data, bool FlagWayBack);

	/// <summary>Called when a play ends.</summary>
	public delegate bool FunctionCallBackPlayEnd(GameObject ObjectControl);

	public class UserData
	{
		public string Text;
	}
}

public class Script_SpriteStudio_PartsRoot : MonoBehaviour
{
	public enum PlayStyle
	{
		NO_CHANGE = -1,
		NORMAL,
	}

	public int AnimationNo;
	public int FrameNoNow;
	public int FrameNoEnd;
	/// <summary>How many times a play runs; 0 plays on until another play.</summary>
	public int PlayTimes;
	public int CountLoopRemain;
	public PlayStyle KindPlayStyle = PlayStyle.NORMAL;
	public bool FlagHideForce;
	public bool updateScaleFix;
	public Library_SpriteStudio.FunctionCallBackUserData FunctionUserData;
	public Library_SpriteStudio.FunctionCallBackPlayEnd FunctionPlayEnd;

	/// <summary>Whether a play runs.</summary>
	public bool isPlaying { get; private set; }

	/// <summary>-1: there is no animation data.</summary>
	public int AnimationGetIndexNo(string name)
	{
		return -1;
	}

	/// <summary>Plays from the start; a negative number or count, or NO_CHANGE, keeps the current one.</summary>
	public void AnimationPlay(int No = -1, int TimesPlay = -1, int FrameInitial = -1, float RateTime = 0f, PlayStyle KindStylePlay = PlayStyle.NO_CHANGE, string LabelStart = "", int FrameOffsetStart = int.MinValue, string LabelEnd = "", int FrameOffsetEnd = int.MaxValue)
	{
		if (No >= 0)
		{
			AnimationNo = No;
		}
		if (TimesPlay >= 0)
		{
			PlayTimes = TimesPlay;
		}
		if (KindStylePlay != PlayStyle.NO_CHANGE)
		{
			KindPlayStyle = KindStylePlay;
		}
		FrameNoNow = 0;
		isPlaying = true;
	}

	void Update()
	{
		if (isPlaying && PlayTimes > 0)
		{
			isPlaying = false;
			if (FunctionPlayEnd != null)
			{
				FunctionPlayEnd(gameObject);
			}
		}
	}
}

using System;
using Scenes.Common;
using Scenes.InGame;
using UnityEngine;
using Xunit;

public class TimingAdjustTests
{
	static readonly Type Adjust = Inner.T(typeof(InGameMain), "InGameTimingAdjust");
	const string kCueSheet = "Sound001_01_999_999";

	[Fact]
	public void MetronomeTapsAverageIntoTheOffsetTheResultSliderShows()
	{
		Game.Start();
		GameObject root = new GameObject("TimingAdjustTests");
		// The result window's body, which the window loads when it is made: its slider, buttons and labels.
		GameObject body = new GameObject("TimingAdjust_LinkWinW_Adjust");
		foreach (string label in new[] { "LabelS_Adjust1", "LabelS_Adjust2", "LabelS_Adjust3", "LabelS_Adjust4", "LabelS_Adjust5", "AdjustValue_Panel/Label_Value" })
		{
			Game.At(body, label, typeof(UILabel));
		}
		Game.At(body, "Slider", typeof(UISlider));
		foreach (string button in new[] { "Slider/Ctrl_Btn/Btn", "Slider/Ctrl_PlusMinus/Btn_Minus", "Slider/Ctrl_PlusMinus/Btn_Plus", "Ctrl_Btn/Ctrl_Btn01", "Ctrl_Btn/Ctrl_Btn02", "Ctrl_Btn/Ctrl_Btn03" })
		{
			Game.At(body, button, typeof(UIEventListener));
		}
		body.SetActive(false);
		Resources.assets["Data/UI/TimingAdjust/TimingAdjust_LinkWinW_Adjust"] = body;
		try
		{
			// Each tap's lateness against its beat, as the metronome step records them.
			object adjust = Measured(0.12f, 0.1f, 0.13f, 0.11f);
			Assert.Equal(0.115f, Inner.Get(adjust, "_delayAveTime"));

			// The result window puts it on a slider of -1..1 over 0..1; one press of + adds 0.001.
			object window = Inner.New(Inner.T(Adjust, "InGameTimingAdjustWindow"), adjust);
			Inner.Call(window, "init", 0.115f, false);
			UISlider slider = root.AddComponent<UISlider>();
			slider.value = (float)Inner.Get(window, "_delay");
			Assert.Equal(0.5575f, slider.value, 5);
			// The slider and its value label are the window body's, which the screen would open.
			Inner.Set(window, "_slider", slider, "_lblValue", root.AddComponent<UILabel>());
			Inner.Call(window, "clickSliderBtn", true);
			Assert.Equal("0.116", ((UILabel)Inner.Get(window, "_lblValue")).text);
			Assert.Equal(0.116f, Inner.Get(window, "_delay"));

			// Cancel asks whether to stop adjusting; No there opens this window again, with the same value on its slider and label.
			using (Dialogs dialogs = new Dialogs())
			{
				Inner.Set(window, "_step", Enum.Parse(Inner.T(Adjust, "InGameTimingAdjustWindow+eStep"), "kCancelConfirm"));
				Assert.False((bool)Inner.Call(window, "execOpen"));
				dialogs.Press("03:No");
				Assert.Equal("kResult", Inner.Get(window, "_step").ToString());
				Inner.Call(window, "execOpen");
				dialogs.Opened("TimingAdjust");
				Assert.Equal("0.116", ((UILabel)Inner.Get(window, "_lblValue")).text);
				Assert.Equal(0.116f, Inner.Get(window, "_delay"));
				// Its confirm button takes the value and closes it.
				WindowManager.bodyObject("TimingAdjust").transform.Find("Slider/Ctrl_Btn/Btn").gameObject.SendMessage("OnClick");
				Assert.True(Game.RunUntil(() => !dialogs.IsOpen("TimingAdjust")));
				Assert.Equal(0.116f, Inner.Get(adjust, "_delayAveTime"));
			}
		}
		finally
		{
			SoundManager.removeCueList(kCueSheet);
			UnityEngine.Object.Destroy(root);
			Resources.assets.Remove("Data/UI/TimingAdjust/TimingAdjust_LinkWinW_Adjust");
			UnityEngine.Object.Destroy(body);
			Game.Frames(1);
		}
	}

	[Fact]
	public void AverageLeavesOutMissedAndZeroTapsRoundsAndStaysWithinASecond()
	{
		Game.Start();
		try
		{
			Assert.Equal(0.11f, Inner.Get(Measured(0.12f, null, 0.1f, 0f), "_delayAveTime"));
			Assert.Equal(0.235f, Inner.Get(Measured(0.2347f, null, null, null), "_delayAveTime"));
			Assert.Equal(-0.05f, Inner.Get(Measured(-0.05f, null, null, null), "_delayAveTime"));
			Assert.Equal(1f, Inner.Get(Measured(1.5f, 1.7f, null, null), "_delayAveTime"));
			Assert.Equal(-1f, Inner.Get(Measured(-1.4f, -1.6f, null, null), "_delayAveTime"));
			Assert.Equal(0f, Inner.Get(Measured(null, null, null, null), "_delayAveTime"));
		}
		finally
		{
			SoundManager.removeCueList(kCueSheet);
		}
	}

	/// <summary>
	/// The timing-adjust play as InGame's scene makes it, at the end of its metronome step (the music
	/// over) with these taps recorded; the step then averages them.
	/// </summary>
	static object Measured(params float?[] taps)
	{
		object adjust = Inner.Get(new InGameMain(null, 0, InGameMain.ClassType.kTimingAdjust), "_class");
		SoundManager.removeCueList(kCueSheet);
		Inner.Set(adjust, "_cuesheet", SoundManager.addCueList(kCueSheet), "_aryTouchTime", taps,
			"_adjustStep", Enum.Parse(Inner.T(Adjust, "eAdjustStep"), "kPlayMetor"));
		Inner.Call(adjust, "update");
		Assert.Equal("kRator", Inner.Get(adjust, "_adjustStep").ToString());
		return adjust;
	}
}

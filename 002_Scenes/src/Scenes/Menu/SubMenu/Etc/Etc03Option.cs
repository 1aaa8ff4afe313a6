namespace Scenes.Menu.SubMenu.Etc
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Common;
	using PrideRia;
	using Scenes.InGame;
	using Scenes.Menu.CommonMenu;
	using UnityEngine;

	/// <summary>
	/// オプション. The settings of OptionData (volumes, live, story and menu options), the
	/// timing-adjust play and the take-over password issue. Title uses the take-over input and
	/// success windows of this component.
	/// </summary>
	public sealed class Etc03Option : EtcBase
	{
		#region Constants
		private const string _kTakeOverWindowKey = "takeOver";

		/// <summary>
		/// Volume rows, each with a "Slider"; the index is the one volumeSet takes.
		/// </summary>
		private static readonly string[] _kVolumeRows = { "Ctrl_BgmVolume", "Ctrl_SeVolume", "Ctrl_VoiceVolume", "Ctrl_BgmLiveVolume", "Ctrl_SeLiveVolume", "Ctrl_VoiceLiveVolume" };

		/// <summary>
		/// Choice rows, each with buttons "Btn_0", "Btn_1"…; the button number is the stored value,
		/// the index is the one choiceValue and choiceSet take.
		/// </summary>
		private static readonly string[] _kChoiceRows = { "Ctrl_LiveCutIn", "Ctrl_LiveSetting", "Ctrl_LiveFps", "Ctrl_LiveDanceAnim", "Ctrl_LiveEventEffect", "Ctrl_LiveVoiceCutIn", "Ctrl_LiveSkillProduction", "Ctrl_LiveIconTap", "Ctrl_InGameAdjustAuto", "Ctrl_BackGroundAnim", "Ctrl_TextSpeed", "Ctrl_ProducerView" };
		#endregion

		#region Variables
		private MenuGameObject _option;
		private bool _sceneMove { get; set; }
		#endregion

		#region Unity Functions
		public override void etcSubAwake()
		{
		}

		/// <summary>
		/// The component also sits on the Title object, so nothing of the Etc scene is looked up
		/// before etcSubInit.
		/// </summary>
		public override void etcSubStart()
		{
			etcSceneName = Etc.kOption;
		}

		public override void etcSubDestroy()
		{
			_option = null;
		}

		/// <summary>
		/// Shows the stored settings and wires the rows and buttons.
		/// </summary>
		public override IEnumerator etcSubInit()
		{
			Sys.Log("Option:Init");
			_sceneMove = false;
			_option = new MenuGameObject("Etc/" + MenuCmnConst.kAnchorLeftTop + "/Etc_Option", new List<string> { "Cmn_Slide01_In", "Cmn_Slide01_Out" });
			GameObject link = _option.gameObj.getChild("Ctrl_ScrollView/ScrollView/Ctrl_Link");

			for (int i = 0; i < _kVolumeRows.Length; i++)
			{
				int index = i;
				UISlider slider = link.getChildComp<UISlider>(_kVolumeRows[i] + "/Slider");
				// The value is set before the callback, so showing it changes nothing.
				slider.value = volumeValue(index);
				slider.isForegroundCallBack = true;
				slider.foregroundCallBack = () => { volumeSet(index, slider.value); };
			}

			for (int i = 0; i < _kChoiceRows.Length; i++)
			{
				int index = i;
				GameObject row = link.getChild(_kChoiceRows[i]);
				for (int n = 0; row.getChild("Btn_" + n) != null; n++)
				{
					int value = n;
					row.getChild("Btn_" + n).getComponentToObject<MenuButtonClickAction>().clickAction(() =>
					{
						ResidentCueManager.clickPlay();
						choiceSet(index, value);
						choiceView(row, value);
					});
				}
				choiceView(row, choiceValue(index));
			}

			_option.gameObj.getChild("Ctrl_BtnTakeOver").getComponentToObject<MenuButtonClickAction>().clickAction(() =>
			{
				ResidentCueManager.clickPlay();
				StartCoroutine(takeOverIssue());
			});

			// The timing-adjust play comes back to Etc when it ends.
			_option.gameObj.getChild("Ctrl_BtnTimingAdjust").getComponentToObject<MenuButtonClickAction>().clickAction(() =>
			{
				NoTouchManager.noTouchEnable(true);
				ResidentCueManager.clickPlay();
				parent.menuCommon.buttonActive(false);
				parent.clickAdjust = true;
				global::Common.RapData.InGameRapData.classType = InGameMain.ClassType.kTimingAdjust;
				parent.menuCommon.subSceneEndNextSceneIs("InGame");
			});
			yield return null;
		}

		/// <summary>
		/// Coming from Home's take-over prompt (assFlag), the password issue runs at once.
		/// </summary>
		public override IEnumerator etcSubMain()
		{
			Sys.Log("Option:Main");
			parent.play(_option, "In");
			while (!parent.isAllAnmEnd())
			{
				yield return null;
			}
			parent.menuCommon.buttonActive(true);
			NoTouchManager.noTouchEnable(false);
			if (DataManager.assFlag)
			{
				DataManager.assFlag = false;
				yield return StartCoroutine(takeOverIssue());
			}
			while (!_sceneMove && parent.status == SubMenuBase.kStatus._kMainLoop)
			{
				yield return null;
			}
		}

		/// <summary>
		/// The settings are saved on leaving the screen.
		/// </summary>
		public override IEnumerator etcSubTerminate()
		{
			DataManager.optionUpdate();
			parent.PlayAnimation(_option, "Out");
			yield return null;
			if (!parent.menuCommon.isClickAction)
			{
				while (!parent.isAllAnmEnd())
				{
					yield return null;
				}
			}
		}
		#endregion

		#region Functions
		public override void backButtonAcitonFunc()
		{
			_sceneMove = true;
			parent.menuCommon.buttonActive(false);
			parent.etcSceneChange(Etc.kRoot);
		}

		private float volumeValue(int index_)
		{
			global::Common.Data.Client.OptionData opt = DataManager.optionData;
			switch (index_)
			{
				case 0: return (float)opt.bgmVolume;
				case 1: return (float)opt.seVolume;
				case 2: return (float)opt.voiceVolume;
				case 3: return (float)opt.bgmLiveVolume;
				case 4: return (float)opt.seLiveVolume;
				default: return (float)opt.voiceLiveVolume;
			}
		}

		/// <summary>
		/// The menu volumes also apply at once to the BGM, the SE sheets and the kuma voice.
		/// </summary>
		private void volumeSet(int index_, float value_)
		{
			global::Common.Data.Client.OptionData opt = DataManager.optionData;
			switch (index_)
			{
				case 0: opt.bgmVolume = value_; parent.menuCommon.bgm.volume(value_); break;
				case 1: opt.seVolume = value_; ResidentCueManager.cueSheetVolume(value_); break;
				case 2: opt.voiceVolume = value_; ResidentCueManager.kumaVoiceVolume(value_); break;
				case 3: opt.bgmLiveVolume = value_; break;
				case 4: opt.seLiveVolume = value_; break;
				default: opt.voiceLiveVolume = value_; break;
			}
		}

		private int choiceValue(int index_)
		{
			global::Common.Data.Client.OptionData opt = DataManager.optionData;
			switch (index_)
			{
				case 0: return opt.liveCutIn;
				case 1: return opt.liveSetting;
				case 2: return opt.liveFpsSetting;
				case 3: return opt.liveDanceAnimSetting;
				case 4: return opt.liveEventEffectSetting;
				case 5: return opt.liveVoiceCutInSetting;
				case 6: return opt.liveSkillProductionSetting;
				case 7: return opt.liveIconTapSetting;
				case 8: return opt.inGameAdjustAutoSetting;
				case 9: return opt.backGroundAnimSetting;
				case 10: return opt.textSpeed;
				default: return opt.producerView;
			}
		}

		private void choiceSet(int index_, int value_)
		{
			global::Common.Data.Client.OptionData opt = DataManager.optionData;
			switch (index_)
			{
				case 0: opt.liveCutIn = (byte)value_; break;
				case 1: opt.liveSetting = (byte)value_; break;
				case 2: opt.liveFpsSetting = (byte)value_; break;
				case 3: opt.liveDanceAnimSetting = (byte)value_; break;
				case 4: opt.liveEventEffectSetting = (byte)value_; break;
				case 5: opt.liveVoiceCutInSetting = (byte)value_; break;
				case 6: opt.liveSkillProductionSetting = (byte)value_; break;
				case 7: opt.liveIconTapSetting = (byte)value_; break;
				case 8: opt.inGameAdjustAutoSetting = (byte)value_; break;
				case 9: opt.backGroundAnimSetting = (byte)value_; break;
				case 10: opt.textSpeed = (ushort)value_; break;
				default: opt.producerView = (byte)value_; break;
			}
		}

		/// <summary>
		/// The chosen button is lit, the others are greyed.
		/// </summary>
		private void choiceView(GameObject row_, int value_)
		{
			for (int n = 0; row_.getChild("Btn_" + n) != null; n++)
			{
				row_.getChildComp<WidgetColorContainerMaster>("Btn_" + n).ApplyColorIndex = (int)(n == value_ ? WidgetColorContainerMaster.colorIndex.NORMAL : WidgetColorContainerMaster.colorIndex.DISABLE);
			}
		}

		/// <summary>
		/// 引き継ぎパスワード発行. On success the public id and the password are shown once and only
		/// issueCodeFlag is saved. Action 2 retries; action 1 and the session error 551 return to
		/// the title, as ServerConnectingBase does.
		/// </summary>
		private IEnumerator takeOverIssue()
		{
			NoTouchManager.noTouchEnable(true);
			LoadingCtlManager.connectingDraw(true);
			global::Common.Data.Server.TakeOverPasswordData issued = null;
			bool toTitle = false;
			NetworkManager.passwordIssueAccess(data_ =>
			{
				issued = data_;
				NetworkManager.end();
			}, e_ =>
			{
				Action button = () => { NetworkManager.end(); };
				if (e_.errorType == 551)
				{
					ErrorManager.openErrorWindow(e_, null, null, null, () => { toTitle = true; NetworkManager.end(); });
					return;
				}
				switch (ErrorManager.errorAction(e_))
				{
					case 1:
						button = () => { toTitle = true; NetworkManager.end(); };
						break;
					case 2:
						button = () => { NetworkManager.retryIdentity(); };
						break;
				}
				ErrorManager.openErrorWindow(e_, button);
			});
			while (NetworkManager.isNetworkActive())
			{
				yield return null;
			}
			LoadingCtlManager.connectingDraw(false);

			if (toTitle)
			{
				parent.menuCommon.subSceneEndNextSceneIs("Title");
				yield break;
			}
			if (issued != null)
			{
				DataManager.optionData.issueCodeFlag = 1;
				DataManager.optionUpdate();

				bool windowWait = true;
				GameObject body = (GameObject)ResourceManager.load("Data/UI/Etc/Etc_LinkWinM_TakeOver");
				body.SetActive(true);
				WindowManager.boxOpenId11(_kTakeOverWindowKey, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Inheriting_WindowTitle), body, WindowManager.scrollType.kScroll01, new Dictionary<int, Action>()
				{
					{ WindowManager.kBtnShut, () => { WindowManager.close(_kTakeOverWindowKey); } },
				}, () => { windowWait = false; });
				yield return null;
				body = WindowManager.bodyObject(_kTakeOverWindowKey);
				body.getChildComp<UILabel>("LabelS_Id").text = issued.public_id.ToString();
				body.getChildComp<UILabel>("LabelS_Pass").text = issued.transfer_code;
				while (windowWait)
				{
					yield return null;
				}
			}
			NoTouchManager.noTouchEnable(false);
		}

		/// <summary>
		/// タイトル画面用: 引き継ぎIDとパスワードの入力ウィンドウを表示し、閉じられるまで待機.
		/// afterFunc_ gets 0 for back, or 1 with the entered public id (0 when not a number) and
		/// password.
		/// </summary>
		public IEnumerator titleTakeOver(Action<int, uint, string> afterFunc_)
		{
			bool windowWait = true;
			GameObject body = (GameObject)ResourceManager.load("Data/UI/Etc/Etc_LinkWinM_TakeOverInput");
			body.SetActive(true);
			WindowManager.boxOpenId12(_kTakeOverWindowKey, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Inheriting_WindowTitle), body, WindowManager.scrollType.kScroll01, new Dictionary<int, Action>()
			{
				{ WindowManager.kBtnCancel, () =>
					{
						WindowManager.close(_kTakeOverWindowKey);
						afterFunc_(0, 0, null);
					}
				},
				{ WindowManager.kBtnDecide, () =>
					{
						GameObject input = WindowManager.bodyObject(_kTakeOverWindowKey);
						uint publicId;
						uint.TryParse(input.getChildComp<UIInput>("Ctrl_Id").value, out publicId);
						string pass = input.getChildComp<UIInput>("Ctrl_Pass").value;
						WindowManager.close(_kTakeOverWindowKey);
						afterFunc_(1, publicId, pass);
					}
				},
			}, () => { windowWait = false; });
			while (windowWait)
			{
				yield return null;
			}
		}

		/// <summary>
		/// タイトル画面用: 引き継ぎ完了ウィンドウを表示し、閉じられるまで待機.
		/// </summary>
		public IEnumerator takeOverSuccess()
		{
			bool windowWait = true;
			WindowManager.boxOpenId02(_kTakeOverWindowKey, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Inheriting_WindowTitle), StringIchuManager.getString(LSE.enStr.Etc_Etc_TakeOverSuccess_Window), WindowManager.scrollType.kScroll01, new Dictionary<int, Action>()
			{
				{ WindowManager.kBtnCenterOk, () => { WindowManager.close(_kTakeOverWindowKey); } },
			}, () => { windowWait = false; });
			while (windowWait)
			{
				yield return null;
			}
		}
		#endregion
	}
}

/*
 * Drives the screen for changing one owned card with a partner card of the same card_id.
 * RatorChangeView fills the left card, the partner slot, the coin cost and the max-state animation
 * from the selection kept in _valClass. Clicking the partner slot opens a candidate list built by
 * InitScrollViewList. Clicking the change button checks the chosen target for team membership,
 * skill level and max level. It then either runs the change result at once or starts
 * MemberChangeWindow, whose steps end in SetChangeResut through _windowEndAction.
 */
using System.Linq;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Member
{
		
	public partial class Member
	{
		private partial class MemberChange : MemberSC
		{
			/// <summary>
			/// Selection state shared by the view and list steps: getCardNo is the base card,
			/// getChangeTarget the chosen partner, and step the view or list type last passed to
			/// RatorChangeView or InitScrollViewList.
			/// </summary>
			public class ValueClass
			{
				public long? getCardNo {
					get;
					set;
				}

				public long? getChangeTarget {
					get;
					set;
				}

				/// <summary>
				/// Filled only for list step 0. A card_id owned once maps to true, and any card_id
				/// seen a second time is set to false; for example, two cards with card_id 7 give
				/// maskList[7] == false.
				/// </summary>
				public System.Collections.Generic.Dictionary<ushort,bool> maskList {
					get;
					set;
				}

				public int step {
					get;
					set;
				}

				public ValueClass() : base()
				{
					maskList = new System.Collections.Generic.Dictionary<ushort,bool>();
				}
			}

			/// <summary>
			/// Display snapshot of one card. When set receives null, every field keeps its default
			/// (zeros, null skillId), which is how SetCardInfo shows an empty partner slot.
			/// </summary>
			private struct CardInfoStruct
			{
				public ushort level;
				public ushort levelMax;
				public uint hp;
				public ushort intimacy;
				public ushort intimacyMax;
				public ushort? skillId;
				public string skillSpriteName;
				public byte skillLevel;
				public uint wild;
				public uint pop;
				public uint cool;

				/// <summary>
				/// Combines the player's own copy, looked up by the card number as a string (level,
				/// intimacy), with the card's status data (maxima, hp, skill, wild, pop and cool).
				/// </summary>
				public void set(long? cno_)
				{
					if (cno_ != null)
					{
						global::Common.Data.Server.Common.HaveCardListData _userCard = global::Scenes.Common.DataManager.haveCardList[cno_.ToString()];
						global::Common.Data.Client.CardStatus _cardStatus = global::Scenes.Common.DataManager.cardInfo(cno_);

						level = _userCard.card_level;
						levelMax = _cardStatus.card_level_max;
						hp = _cardStatus.hp();
						intimacy = _userCard.intimacy;
						intimacyMax = _cardStatus.intimacy_max;
						skillId = _cardStatus.skill_id;
						// Sprite name and skill level are only filled for cards with a skill;
						// otherwise skillSpriteName stays null and skillLevel 0, and SetCardInfo
						// hides the panel.
						if (_cardStatus.skill_id != null)
						{
							skillSpriteName = "CardIcon_Skill_" + global::Scenes.Common.SkillDataManager.getInstance().getCagetoryID((ushort)_cardStatus.skill_id);
							skillLevel =_cardStatus.skill_level();
						}
						wild = _cardStatus.wild();
						pop = _cardStatus.pop();
						cool = _cardStatus.cool();
					}
				}
			}

			/// <summary>
			/// Binds a card slot's UI objects (pbase, pinfo) and a type code to the owning
			/// MemberChange. Clicks reach MemberChange.ClickAction only while active was last set
			/// to true; active can be written but not read.
			/// </summary>
			protected class MemberChangeActionClass
			{
				public UnityEngine.GameObject pbase {
					get;
					set;
				}

				public UnityEngine.GameObject pinfo {
					get;
					set;
				}

				public int type {
					get;
					set;
				}

				bool _isActive;

				public bool active {
					set {
						_isActive = value;
					}
				}

				MemberChange _main;
				public MemberChangeActionClass(MemberChange main_)
				{
					_main = main_;
				}

				/// <summary>
				/// Ignored while inactive. RatorChangeView activates the partner slot only when no
				/// target is chosen, so a chosen partner cannot be reopened from the slot.
				/// </summary>
				public void action()
				{
					if (_isActive)
					{
						_main.ClickAction(this);
					}
				}
			}

			/// <summary>
			/// Confirmation window run as a small step machine. init picks the first step and
			/// message. Each button records a _next step and closes the window, and CloseAction
			/// then moves _step to _next. _sequeEnd is set once _next is kFinish.
			/// </summary>
			private class MemberChangeWindow : MemberWindowSC
			{
				public bool isMaxChange {
					get;
					set;
				}

				const string _kWindowKey = "MemberChange";
				public enum openType
				{
					kNone = 0,
					kTeamSkill,
					kTeam,
					kSkill,
					kNormalChange,
				};

				enum step
				{
					kNone = 0,
					kTeamSkill,
					kTeam,
					kSkill,
					kNormalChange,
					kTutorialWait,
					kFinish,
				};
				/// <summary>
				/// _step is the step openWindow acts on; _next holds the button's choice until
				/// CloseAction applies it.
				/// </summary>
				step _step;
				step _next;

				windowBodyData _wbdWarningTeamAndSkill;
				windowBodyData _wbdWarningTeam;
				windowBodyData _wbdWarningSkill;

				windowBodyData _wbdWarningNormalChange;

				windowBodyData _wbdTmp;

				System.Collections.Generic.Dictionary<int, System.Action> _dicShut;
				System.Collections.Generic.Dictionary<int, System.Action> _dicWarningOkCancel;
				System.Collections.Generic.Dictionary<int, System.Action> _dicNormalChangeYesNo;

				public MemberChangeWindow() : base()
				{
					_wbdWarningTeamAndSkill = new windowBodyData(global::LSE.enStr.Member_Member_Warning_WindowTitle,
					                                             global::LSE.enStr.Member_Member_WarningChangeTeamAndSkill_Window);
					_wbdWarningTeam = new windowBodyData(global::LSE.enStr.Member_Member_Warning_WindowTitle,
					                                     global::LSE.enStr.Member_Member_WarningChangeTeam_Window);
					_wbdWarningSkill = new windowBodyData(global::LSE.enStr.Member_Member_Warning_WindowTitle,
					                                      global::LSE.enStr.Member_Member_WarningChangeSkill_Window);
					_wbdWarningNormalChange = new windowBodyData(global::LSE.enStr.Member_Member_MaxChange_WindowTitle,
					                                             global::LSE.enStr.Member_Member_MaxChange_Window);

					_dicWarningOkCancel = new System.Collections.Generic.Dictionary<int, System.Action>();
					_dicWarningOkCancel.Add(global::Scenes.Common.WindowManager.kBtnOk, ClickActionOKWarning);
					_dicWarningOkCancel.Add(global::Scenes.Common.WindowManager.kBtnCancel, ClickActionShut);

					_dicNormalChangeYesNo = new System.Collections.Generic.Dictionary<int, System.Action>();
					_dicNormalChangeYesNo.Add(global::Scenes.Common.WindowManager.kBtnYes, ClickActionNormalChange);
					_dicNormalChangeYesNo.Add(global::Scenes.Common.WindowManager.kBtnNo, ClickActionShut);
				}

				/// <summary>
				/// kNormalChange leaves _wbdTmp alone because that step reads
				/// _wbdWarningNormalChange directly. isMaxChange is reset here, so callers must set
				/// it after init, as the change button handler does.
				/// </summary>
				public void init(openType type_)
				{
					switch (type_)
					{
					case openType.kTeamSkill:
						_step = step.kTeamSkill;
						_wbdTmp = _wbdWarningTeamAndSkill;
						break;

					case openType.kTeam:
						_step = step.kTeam;
						_wbdTmp = _wbdWarningTeam;
						break;

					case openType.kSkill:
						_step = step.kSkill;
						_wbdTmp = _wbdWarningSkill;
						break;

					case openType.kNormalChange:
						_step = step.kNormalChange;
						break;
					}
					Init();
					isMaxChange = false;
				}

				/// <summary>
				/// After a box is opened, _step drops to kNone so the same box is not opened again
				/// until CloseAction supplies the next step. Trace: kTeam opens the warning. OK
				/// with isMaxChange false sets _next to kNormalChange and closes the box, and the
				/// next call shows the Yes/No box. Yes sets isEnter, _next becomes kFinish and
				/// _sequeEnd turns true.
				/// </summary>
				public override bool openWindow()
				{
					switch (_step)
					{
					case step.kTeamSkill:
					case step.kTeam:
					case step.kSkill:
						global::Scenes.Common.WindowManager.boxOpenId12(_kWindowKey,
						                                                _wbdTmp.title,
						                                                _wbdTmp.body,
						                                                global::Scenes.Common.WindowManager.scrollType.kScroll03,
						                                                _dicWarningOkCancel,
						                                                CloseAction);
						break;

					case step.kNormalChange:
						global::Scenes.Common.WindowManager.boxOpenId12(_kWindowKey,
						                                                _wbdWarningNormalChange.title,
						                                                _wbdWarningNormalChange.body,
						                                                global::Scenes.Common.WindowManager.scrollType.kScroll03,
						                                                _dicNormalChangeYesNo,
						                                                CloseAction);

						// During the change tutorial the window stays in a wait step and
						// reports unfinished. On the next call the No button is disabled, so the
						// tutorial can only go forward.
						if (global::Scenes.Common.DataManager.tutorialId ==
						    _kTutorialIdChange)
						{
							_step = step.kTutorialWait;
							return false;
						}
						break;

					// The box is already open in this step, so only its No button is disabled
					// before falling through to kNone.
					case step.kTutorialWait:
						global::Scenes.Common.Util.enabledWindowNoButton(_kWindowKey);
						break;
					}
					
					_step = step.kNone;
					
					return _sequeEnd;
				}

				/// <summary>
				/// When both cards are at max level, OK on a warning finishes with isEnter set.
				/// Otherwise it chains into the normal-change Yes/No confirmation.
				/// </summary>
				void ClickActionOKWarning()
				{
					if (isMaxChange)
					{
						isEnter = true;
						ClickActionUnification(step.kFinish);
					}
					else
					{
						ClickActionUnification(step.kNormalChange);
					}
				}

				void ClickActionNormalChange()
				{
					isEnter = true;
					ClickActionUnification(step.kFinish);
				}

				void ClickActionUnification(step step_)
				{
					_next = step_;
					Close();
				}
				
				/// <summary>
				/// Shared by Cancel and No. It does nothing while touch is not permitted, and it
				/// finishes without touching isEnter.
				/// </summary>
				void ClickActionShut()
				{
					if (!global::Scenes.Common.NoTouchManager.touchPermit)
					{
						return;
					}

					ClickActionUnification(step.kFinish);
				}
				
				void Close()
				{
					global::Scenes.Common.WindowManager.close(_kWindowKey);
				}

				/// <summary>
				/// Handed to boxOpenId12 with every box. It applies the step the last button chose.
				/// </summary>
				void CloseAction()
				{
					if (_next == step.kFinish)
					{
						_sequeEnd = true;
					}
					_step = _next;
				}
			}

			/// <summary>
			/// Coroutine. A type_ of 3 means a target is chosen and shown on the right; any other
			/// value leaves the partner empty with a cost of 0. The first segment fills all data
			/// before the first yield, and the second starts the In animations. It then yields
			/// until every animation and the footer have ended, plays the announcement and switches
			/// _process to kBreak.
			/// </summary>
			virtual protected System.Collections.Generic.IEnumerator<bool> RatorChangeView(int type_)
			{
				_valClass.step = type_;

				ListActive(true);
				root.SetTitle(_kTitle);

				global::Scenes.Common.Util.playAnimation(
					_mgoLeft.gameObj.getChildComp<UnityEngine.Animator>("Ctrl_Arrow/Arrow"),
					global::Scenes.Common.Util.AnimationKey.kOn);

				//左カード
				SetCardInfo(_mgoLeft.gameObj.getChild("Ctrl_Myself/Ctrl_MyselfInfo"),
				            _valClass.getCardNo, 
				            _actionList[0]);

				//左覚醒カード
				ushort awakeId = global::Scenes.Common.DataManager.cardInfo(_valClass.getCardNo).awake_card_id ?? 0;
				// A null awake_card_id becomes 0. If the player does not own the awakened card,
				// the blank texture is used; otherwise it is loaded by file name through root, and
				// it is assigned only at the end of setup.
				UnityEngine.Texture tex = !global::Scenes.Common.DataManager.isHadCard(awakeId) ?
					_blankTex : root.GetAssetBandleTexture(
					global::Scenes.Common.DataManager.cardIdTo512ImgFileName(awakeId));

				//右コイン
				long? tcno = null;
				if (type_ == 3)
				{
					tcno = _valClass.getChangeTarget;
				}

				// Coin cost from memberChange for the target, or 0 without one. The same value
				// drives the coin display and whether the change button can be pressed.
				uint need = (uint)(tcno == null ? 0 : (int)global::Scenes.Common.DataManager.memberChange(tcno));

				root.SetCoinInfo(_mgoRight.gameObj, need);

				//MAX表記
				global::Scenes.Common.Util.playAnimation(_mgoLeft.gameObj.getChildComp<UnityEngine.Animator>("Ctrl_MaxChange/MaxChange"),
				                                         !isMaxChange(_valClass.getCardNo, tcno) ?
				                                         global::Scenes.Common.Util.AnimationKey.kMaxOff :
				                                         global::Scenes.Common.Util.AnimationKey.kMaxOn);

				//変化用ボタン
				_scButtonActionList[0].active((tcno == null) ? false : root.IsCoinOverNeedCoin(need));

				//パートナー情報
				_actionList[1].active = (tcno == null);
				// With tcno null, the partner panel shows default values and the frame's select
				// state.
				SetCardInfo(obj_: _mgoLeft.gameObj.getChild("Ctrl_Partner/Ctrl_PartnerInfo"),
				            cno_: tcno, 
				            act_: _actionList[1]);

				//左覚醒カードテクスチャ
				_myselfTex.mainTexture = tex;

				yield return false;

				root.PlayAnimation(root.menuCommon.titlePanel, "In");

				root.PlayAnimation(root.menuCommon.announcePanel, "In");
				root.PlayAnimation(root.menuCommon.statusPanel, "In");
				root.PlayAnimation(root.menuCommon.allFooterPanel, "In");
				root.menuCommon.footerPanelSlideCtrl();
				
				ListAnimation("In");
				
				yield return false;
				
				// Waits for both root animations and the footer animation, since either can finish
				// first.
				while (!root.isAllAnmEnd() || !root.menuCommon.isFooterAnimationEnd)
				{
					yield return false;
				}

				// The decide announcement is used once a target is chosen (type_ 3), and the view
				// announcement otherwise.
				root.menuCommon.oneLineInfoPlay((type_ == 3 ? kAnnounceKeyDecide : kAnnounceKeyView));

				_process = Process.kBreak;
			}

			/// <summary>
			/// Plays the Out animations and waits for them before restoring interface 0 and hiding
			/// the list, so the panels are not hidden mid-animation.
			/// </summary>
			global::System.Collections.Generic.IEnumerator<bool> RatorBackToTop()
			{
				ListAnimation("Out");
				root.PlayAnimation(root.menuCommon.announcePanel, "Out");

				yield return false;
				
				while (!root.isAllAnmEnd())
				{
					yield return false;
				}

				root.SetInterface(0, true);
				ListActive(false);
			}

			/// <summary>
			/// Rebuilds the list data. Step 0 takes every owned card under its haveCardList key and
			/// rebuilds maskList. Step 2 takes owned cards sharing getCardNo's card_id, keyed by
			/// card_no and leaving out ext. Any other step passes an empty dictionary.
			/// </summary>
			void InitScrollViewList(int step_, long? ext = null)
			{
				_valClass.step = step_;

				_valClass.maskList.Clear();
				global::System.Collections.Generic.Dictionary<
					string, global::Common.Data.Server.Common.HaveCardListData> dic =
					new global::System.Collections.Generic.Dictionary<
					string,
					global::Common.Data.Server.Common.HaveCardListData>();

				if (step_ == 0)
				{
					foreach (var re in global::Scenes.Common.DataManager.haveCardList)
					{
						dic.Add(re.Key, re.Value);

						if (!_valClass.maskList.ContainsKey(re.Value.card_id))
						{
							_valClass.maskList.Add(re.Value.card_id, true);
						}
						else
						{
							_valClass.maskList[re.Value.card_id] = false;
						}
					}
				}
				else
				{
					if (step_ == 2)
					{
						// The partner button passes getCardNo as ext, so the base card itself is
						// left out of its own candidate list.
						ushort id = global::Scenes.Common.DataManager.cardInfo(_valClass.getCardNo).card_id;
						
						System.Collections.Generic.IEnumerable<global::Common.Data.Server.Common.HaveCardListData> reList =
							global::Scenes.Common.DataManager.haveCardList.Values.Where(
							re => re.card_id == id);
						
						foreach (var re in reList)
						{
							//現在のパートナーを除く
							if (re.card_no != ext || ext == null)
							{
								dic.Add(re.card_no.ToString(), re);
							}
						}
					}
				}

				root._scrollViewList.init(2, this, dic);
				_process = Process.kList;
			}

			void SetChangeResut()
			{
				ClickActionSetRator(RatorChangeResult());
			}

			/// <summary>
			/// Fills the stat labels of one slot from CardInfoStruct. The frame shows the select
			/// placeholder for a null card, and otherwise a unique SD picked by the card's rarity
			/// and card_id.
			/// </summary>
			void SetCardInfo(UnityEngine.GameObject obj_, long? cno_, MemberChangeActionClass act_)
			{
				CardInfoStruct _info = new CardInfoStruct();
				_info.set(cno_);

				global::Scenes.Common.Util.setUILabelTextFromString(
					obj_, "LvPanel/LabelS_LvValue", _info.level.padUShort2Str());
				global::Scenes.Common.Util.setUILabelTextFromString(
					obj_, "LvPanel/LabelS_LvMaxValue", _info.levelMax.padUShort2Str());
				global::Scenes.Common.Util.setUILabelTextFromString(
					obj_, "HpPanel/LabelS_HpValue", _info.hp.padUint2Str());
				global::Scenes.Common.Util.setUILabelTextFromString(
					obj_, "FavorabilityPanel/LabelS_FavorabilityValue", _info.intimacy.padUShort2Str());
				global::Scenes.Common.Util.setUILabelTextFromString(
					obj_, "FavorabilityPanel/LabelS_FavorabilityMaxValue", _info.intimacyMax.padUShort2Str());

				//技もLvも一緒に消す
				UnityEngine.GameObject skillParent_ = obj_.getChild("SkillPanel");
				if (_info.skillId != null)
				{
					skillParent_.getChildComp<UISprite>("SkillIcon").spriteName = _info.skillSpriteName;
					global::Scenes.Common.Util.setUILabelTextFromString(
						skillParent_, "LabelS_SkillLvValue", _info.skillLevel.padByte2Str());
				}
				// Applied after filling, so a card without a skill hides the icon and the level
				// together.
				skillParent_.SetActive(_info.skillId != null);

				global::Scenes.Common.Util.setUILabelTextFromString(
					obj_, "WildPanel/LabelS_WildValue", _info.wild.padUint2Str());
				global::Scenes.Common.Util.setUILabelTextFromString(
					obj_, "PopPanel/LabelS_PopValue", _info.pop.padUint2Str());
				global::Scenes.Common.Util.setUILabelTextFromString(
					obj_, "CoolPanel/LabelS_CoolValue", _info.cool.padUint2Str());

				//写真フレーム
				root.SetBaseIconFrameTexture(act_.pbase, cno_);
				root._cardInfo.set(act_.pinfo, act_.pbase, false);
				if (cno_ == null)
				{
					root._cardInfo.select();
				}
				else
				{
					global::Common.Data.Client.CardStatus info = global::Scenes.Common.DataManager.cardInfo(cno_);
					root._cardInfo.uniqueSd(info.rarity, info.card_id);
				}
			}

			/// <summary>
			/// Only type 1, the partner slot, is handled; it opens the step-2 candidate list. A
			/// false ToggleTouch aborts before any sound or coroutine.
			/// </summary>
			void ClickAction(MemberChangeActionClass act_)
			{
				//ボタンが変わったらここも変える
				if (!root.ToggleTouch(true))
				{
					return;
				}

				switch (act_.type)
				{
				case 1: //パートナー変更
					ClickActionSetRator(RatorTargetViewList(2, _valClass.getCardNo));
					global::Scenes.Common.ResidentCueManager.clickPlay();
					break;
				}
			}

			/// <summary>
			/// Only type 2, the change button, is handled. It decides whether the change needs a
			/// warning or confirmation window first.
			/// </summary>
			override protected void ClickAction(MemberSCButtonActionClass act_)
			{
				//ボタンが変わったらここも変える
				if (!root.ToggleTouch(true))
				{
					return;
				}

				switch (act_.type)
				{
				case 2: //でーた重複警告
					bool isTeam = false;
					bool isSkill = false;
					long? cno_ = _valClass.getChangeTarget;
					global::Common.Data.Client.CardStatus _cardStatus = global::Scenes.Common.DataManager.cardInfo(cno_);
					global::Common.Data.Server.CharaInfoListData _userChara =
						global::Scenes.Common.DataManager.cardNoToCharaInfo(cno_);
					// isTeam is set when the target is in the unit card list, and isSkill when the
					// target's skill level is above 1.
					isTeam = root._unitCardNoList.Contains(cno_);
					isSkill = _cardStatus.skill_level() > 1;

					bool _isMaxChange = isMaxChange(_valClass.getCardNo, _valClass.getChangeTarget);

					// The change runs directly with a click sound only when the target is not in a
					// team, has no skill above level 1, and both cards are at max. Example: a
					// target in a team with skill level 1, both cards maxed, opens the kTeam
					// warning with isMaxChange true, so OK finishes at once.
					if (isTeam || isSkill || !_isMaxChange)
					{
						// Team plus skill is checked first, so it wins over either warning alone.
						if (isTeam && isSkill != false)
						{
							_window.init(MemberChangeWindow.openType.kTeamSkill);
						}
						else if (isTeam)
						{
							_window.init(MemberChangeWindow.openType.kTeam);
						}
						else if (isSkill)
						{
							_window.init(MemberChangeWindow.openType.kSkill);
						}
						else
						{
							_window.init(MemberChangeWindow.openType.kNormalChange);
						}

						_window.isMaxChange = _isMaxChange;
						_process = Process.kWindow;
						_windowEndAction = SetChangeResut;
					}
					else
					{
						global::Scenes.Common.ResidentCueManager.clickPlay();
						SetChangeResut();
					}
					break;
				}
			}

			/// <summary>
			/// Returns true only when both card numbers are non-null and each card's level equals
			/// its card_level_max. isMax never changes, so the comparison reduces to
			/// isMaxHit(tcno_); for example, a maxed base card with a null target gives false.
			/// </summary>
			bool isMaxChange(long? scno_, long? tcno_)
			{
				bool isMax = true;

				System.Func<long?, bool> isMaxHit = (cno_) => {
					bool isMax_ = false;
					if (cno_ != null)
					{
						isMax_ = (global::Scenes.Common.DataManager.cardInfo(cno_).card_level_max ==
							global::Scenes.Common.DataManager.haveCardList[cno_.ToString()].card_level);
					}
					return isMax_;
				};

				return (isMaxHit(scno_) && (isMaxHit(tcno_) == isMax));
			}

			/// <summary>
			/// Ends at once; subclasses can override it to add steps after the result.
			/// </summary>
			virtual protected global::System.Collections.Generic.IEnumerator<bool> RatorResultAfter()
			{
				yield break;
			}

			/// <summary>
			/// Queues RatorInit as the next coroutine and switches _process to kRatorNext to run
			/// it.
			/// </summary>
			virtual protected void ResultEndNext()
			{
				_ratorNext = RatorInit();

				_process = Process.kRatorNext;
			}
		}
	}
}

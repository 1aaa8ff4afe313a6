/*
 * Drives two member-menu screens: the card-album reward window and the member change screen. The
 * album window's init buckets the reward master rows active at the virtual current time by reward
 * type and records the user's progress per type. openWindow is then called repeatedly as a step
 * machine: open the window, build the scroll list, submit a tapped reward to the server, show the
 * reward popup, animate the row out, and rebuild the list. NoTouchManager.touchPermit is shared
 * state that blocks input while a request or close is pending. MemberChange builds its card icon
 * slots in awake and queues enumerator work in _rator for its base class to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Scroll;
using PrideRia;
using static LSE;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using UnityEngine;
using CardAlbumRewardListData = Common.Data.Server.CardAlbumRewardListData;

namespace Scenes.Menu.SubMenu.Member
{
	public partial class Member : SubMenuCommon
	{
		private partial class MemberAlbum : MemberSC
		{
			private partial class MemberAlbumWindow : MemberWindowSC
			{
				public enum openType
				{
					kNone,
				}

				/// <summary>
				/// States of openWindow; CloseAction copies _next into _step, so closing the window
				/// can also move the machine.
				/// </summary>
				private enum step
				{
					kNone,
					kView,
					kViewCreate,
					kSubmit,
					kRewardOpen,
					kRefresh,
					kFinish
				}

				/// <summary>
				/// One reward category: every active master reward of one type in need_number order
				/// (_list), plus the subset the user already has records for (_useList), each
				/// paired with its position in _list.
				/// </summary>
				private class MemberAlbumWindowRewardClass
				{
					private List<CardAlbumRewardListData> _list;
					private List<MemberAlbumWindowRewardExtData> _useList;

					public MemberAlbumWindowRewardClass(int type_, enStr title_, string spriteName_)
					{
						type = type_;
						_list = new List<CardAlbumRewardListData>();
						_useList = new List<MemberAlbumWindowRewardExtData>();
						title = StringIchuManager.getString(title_);
						spriteName = spriteName_;
					}

					public int type { get; private set; }

					public void add(CardAlbumRewardListData val_)
					{
						_list.Add(val_);
						// The user reward dictionary is keyed by the padded reward id string, so
						// the same padding is applied here.
						var key = Util.padUShort2Str(val_.card_album_reward_id);
						if ( DataManager.userData.u_card_album_reward.ContainsKey(key) )
						{
							// _list.Count - 1 is the position of the row just added, which lets
							// ext map a user record back to its master row.
							_useList.Add(new MemberAlbumWindowRewardExtData(DataManager.userData.u_card_album_reward[key], _list.Count - 1));
						}
					}

					private class MemberAlbumWindowRewardExtData
					{
						public MemberAlbumWindowRewardExtData(UserCardAlbumRewardData val_, int idx)
						{
							data = val_;
							index = idx;
						}

						public UserCardAlbumRewardData data { get; private set; }
						public int index { get; set; }
					}

					public string title { get; private set; }

					public int num { get; set; }

					public string spriteName { get; private set; }

					public CardAlbumRewardListData data { get; private set; }

					/// <summary>
					/// Picks the one reward this category shows. It takes the lowest-index row with
					/// a user record whose get_flag is 0; failing that, the row after the highest
					/// claimed one; failing that, null, so Initialize drops the category. Example:
					/// three rows with records at 0 and 1, both get_flag 1. No flag-0 record exists
					/// and 3 &gt; 2, so index is 1 + 1 and row 2 is shown.
					/// </summary>
					public void ext()
					{
						CardAlbumRewardListData card_data = null;
						var order = from re in _useList where re.data.get_flag == 0 orderby re.index select re;
						if ( order.Count() > 0 )
						{
							card_data = _list[Util.GetEnumeratorFirst(order.GetEnumerator()).index];
						}
						else if ( _list.Count > _useList.Count )
						{
							var index = 0;
							// With no user records at all, the first row in need_number order is
							// shown.
							if ( _useList.Count > 0 )
							{
								var orderLast = from re in _useList where re.data.get_flag == 1 orderby re.index descending select re;
								index = Util.GetEnumeratorFirst(orderLast.GetEnumerator()).index + 1;
							}
							card_data = _list[index];
						}

						data = card_data;
					}
				}

				/// <summary>
				/// Binds a list row's reward data and animator to its button; action reports the
				/// row back to the window through ClickAction.
				/// </summary>
				private class MemberAlbumWindowActionClass
				{
					private MemberAlbumWindow _main;
					public CardAlbumRewardListData data { get; set; }

					public Animator anim { get; set; }

					public MemberAlbumWindowActionClass(MemberAlbumWindow main_, CardAlbumRewardListData data_)
					{
						_main = main_;
						data = data_;
					}

					public void action()
					{
						_main.ClickAction(this);
					}
				}

				/// <summary>
				/// Must run before openWindow, since it sets the starting kView step. Master rows
				/// count only when op_date &lt;= now &lt;= ed_date (both inclusive) and are ordered
				/// by need_number, then id, so each category's _list rises by requirement.
				/// _rewardList is indexed directly by card_album_reward_type, so every type in the
				/// master data needs an entry.
				/// </summary>
				public void init()
				{
					_step = step.kView;

					Init();

					DateTime now = TimeManager.virtualNowDate();
					_userRewardList.Clear();
					var userWhere = from re in DataManager.userData.u_card_album_reward.Values
						where re.get_flag == 1
						select re;
					foreach ( var re in userWhere )
					{
						_userRewardList.Add(re);
					}

					_categoryReawrdList.Clear();

					var opOrder = from re in DataManager.lowFrequencyData.m_card_album_reward.Values
						where re.op_date <= now && now <= re.ed_date
						orderby re.need_number, re.card_album_reward_id
						select re;


					foreach ( CardAlbumRewardListData re in opOrder )
					{
						_rewardList[re.card_album_reward_type].add(re);
					}

					// Progress per type: type 1 counts the user's album entries, and types 2 to 7
					// come from extData. These are compared with need_number when rows are drawn.
					_rewardList[1].num = DataManager.userData.u_card_album.Count;
					_rewardList[2].num = main.value.extData.lvMax;
					_rewardList[3].num = main.value.extData.intimacyMax;
					_rewardList[4].num = main.value.extData.wild;
					_rewardList[5].num = main.value.extData.pop;
					_rewardList[6].num = main.value.extData.cool;
					_rewardList[7].num = main.value.extData.change;
					_rewardWindow = main.root.menuCommon.gameObject.GetComponent<EventGetRewardWindow>();

					isEnter = true;
				}

				/// <summary>
				/// Returns false while a step is still working; otherwise it falls to kNone and
				/// returns _sequeEnd, which CloseAction sets once the window has finished.
				/// </summary>
				public override bool openWindow()
				{
					switch ( _step )
					{
						// While submit returns false, _step stays kSubmit and the request is
						// checked again on the next call.
						case step.kSubmit:
							if ( server.submit() )
							{
								if ( server.success )
								{
									var data = new EventGetRewardWindow.EventGetRewardClass(_actionClass.data);
									_rewardWindow.init(data, EventGetRewardWindow.titleType.kAlbumReward, GetRewardString());
									_step = step.kRewardOpen;
									// On success the popup is prepared from the tapped row and the
									// reward is marked with NewAlbumClear before the popup opens.
									DataManager.NewAlbumClear(_actionClass.data.card_album_reward_id);
								}
								else
								{
									if ( server.isAbort )
									{
										// An aborted request closes the whole window with kFinish.
										// Other failures only re-allow touch so the user can tap
										// again. Both paths return to kNone.
										ClickActionUnification(step.kFinish);
									}
									else
									{
										NoTouchManager.touchPermit = true;
									}
									_step = step.kNone;
								}
							}
							return false;
						case step.kRewardOpen:
							// Waits until the popup's open reports done, then plays the out
							// animation on the claimed row.
							if ( _rewardWindow.open() )
							{
								_step = step.kRefresh;
								Util.playAnimation(_actionClass.anim, Util.AnimationKey.kOut);
							}
							return false;
						case step.kRefresh:
							// Waits for the out animation to reach its end (normalizedTime 1)
							// before rebuilding. The claimed row is then replaced by the
							// category's next reward, and the scroll and touch locks set in
							// ClickAction are lifted.
							if ( _actionClass.anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f )
							{
								_actionClass = null;
								Initialize();
								_step = step.kNone;
								_rebuilding.enabled = true;
								NoTouchManager.touchPermit = true;
							}
							return false;
						case step.kView:
							// CloseAction is handed over here as the window's close callback.
							WindowManager.boxOpenId31(_kWindowKey, _wbdAlbumMain.title, _wbdAlbumMain.pref, WindowManager.scrollType.kScroll02, _dicShut, CloseAction);
							_step = step.kViewCreate;
							return false;
						case step.kViewCreate:
							var target = WindowManager.bodyObject(_kWindowKey);
							_rebuilding = target.getComponentToObject<ScrollViewCustomRebuilding>();
							_rebuilding.initialize(ScrollViewCustomRebuilding.typeVertical.kLight);
							var parts = new Dictionary<byte, GameObject>();
							parts.Add(ScrollViewCustomOmitVertical.kDefaultPartsKey, target.getChild("Parts/Obj01"));
							_rebuilding.setData(parts, target.getChild("Ctrl_Link"));
							_rebuilding.callCreate = CreateScrollViewObject;
							Initialize(true);
							// kViewCreate is the only case that reaches the shared tail; it
							// returns _sequeEnd after the list is first built with reset true.
							break;
					}
					_step = step.kNone;
					return _sequeEnd;
				}

				/// <summary>
				/// Stores where to go after closing; CloseAction applies it. Touch stays blocked
				/// until a kFinish close re-allows it.
				/// </summary>
				private void ClickActionUnification(step step_)
				{
					_next = step_;
					Close();
					NoTouchManager.touchPermit = false;
				}

				private void ClickActionShut()
				{
					// Ignored while another action holds the touch lock.
					if ( !NoTouchManager.touchPermit )
					{
						return;
					}
					ClickActionUnification(step.kFinish);
				}

				private void Close()
				{
					WindowManager.close(_kWindowKey);
				}

				private void CloseAction()
				{
					// After the window has finished, later close callbacks do nothing, so endCall
					// fires at most once.
					if ( _sequeEnd )
					{
						return;
					}

					if ( _next == step.kFinish )
					{
						_sequeEnd = true;
						NoTouchManager.touchPermit = true;
						if ( endCall != null )
						{
							endCall();
						}
						endCall = null;
					}
					_step = _next;
				}

				/// <summary>
				/// Rows are ordered by type, so the list shows categories 1 to 7 in order, skipping
				/// any category whose ext yields no reward. _rebuilding must already exist, which
				/// kViewCreate ensures.
				/// </summary>
				private void Initialize(bool reset_ = false)
				{
					_rewardFixList.Clear();
					var order = from re in _rewardList.Values orderby re.type select re;
					foreach ( var re in order )
					{
						re.ext();
						if ( re.data != null )
						{
							_rewardFixList.Add(re);
						}
					}
					_rebuilding.init(_rewardFixList.Count);
					_rebuilding.create(reset_);
				}

				/// <summary>
				/// Row index_ maps straight into _rewardFixList as built by Initialize.
				/// </summary>
				private void CreateScrollViewObject(GameObject obj_, int index_)
				{
					var data = _rewardFixList[index_];
					var data_t = data.data;

					var obj = obj_.getChild("RewardPanelBase");
					var btnGet = obj.getChild("Btn_Get");
					btnGet.GetComponent<UISprite>().enabled = true;
					obj.setUILabelTextFromString("Rate_Panel/LabelS_Value", Util.padInt2Str(data.num));
					obj.setUILabelTextFromString("LabelS_Mission", Util.replaceMulti(data.title, Util.padUShort2Str(data_t.need_number)));
                    obj.getChildComp<UISprite>("Ctrl_RewardIcon/RewardIcon").spriteName = data.spriteName;

					obj.setUILabelTextFromString("Rate_Panel/LabelS_ValueMax", Util.padUShort2Str(data_t.need_number));

					Util.itemName(data_t.reward_type);
					obj.setUILabelTextFromString("Raward_Panel/LabelS_RewardContent", Util.itemName(data_t.reward_type));
					obj.setUILabelTextFromString("Raward_Panel/Label_Value", Util.padUint2Str(data_t.reward_num) + Util.itemNameUnit(data_t.reward_type));

					int addIndex = 0;
					// The get button works only once progress reaches the requirement. Example:
					// num 45 against need_number 50 attaches no handler and sets color index 1;
					// num 50 attaches the claim action with color index 0.
					if ( data.num >= data_t.need_number )
					{
						var act = new MemberAlbumWindowActionClass(this, data_t);
						act.anim = obj_.GetComponent<Animator>();
						btnGet.attachClickEventToObject(act.action);
					}
					else
					{
						btnGet.attachClickEventToObject();
						addIndex = 1;
					}

					btnGet.GetComponent<WidgetColorContainer>().ApplyColorIndex = addIndex;
				}

				/// <summary>
				/// Freezes scrolling and touch, remembers the tapped row for later steps, and
				/// queues an album submit for its reward id. openWindow's kSubmit step then sends
				/// it.
				/// </summary>
				private void ClickAction(MemberAlbumWindowActionClass act_)
				{
					if ( !NoTouchManager.touchPermit )
					{
						return;
					}
					_rebuilding.enabled = false;
					_actionClass = act_;
					server.init(MemberSubmitServer.submitType.kAlbum);
					server.album.rewardId = act_.data.card_album_reward_id;
					_step = step.kSubmit;
					NoTouchManager.touchPermit = false;
				}

				/// <summary>
				/// Chooses a message template by category. Type 1 uses a count; types 2 and 3 use a
				/// level or favorability label; types 4 to 6 use an attribute label; type 7 uses
				/// its own template. Each inserts need_number. A category outside 1 to 7 leaves the
				/// result empty.
				/// </summary>
				private string GetRewardString()
				{
					enStr key = enStr.Adv_Adv_GetNum;
					var result = string.Empty;
					switch ( _actionClass.data.card_album_reward_type )
					{
						case 1:
							// reward_type 2 uses the "C" template variant, which is filled
							// differently below.
							if ( _actionClass.data.reward_type != 2 ) key = enStr.Member_Member_AlbumReward01_Window;
							else key = enStr.Member_Member_AlbumReward01C_Window;
							result = EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate(StringIchuManager.getString(key), 
								new string[] { Util.padUShort2Str(_actionClass.data.need_number) });
							break;
						case 2:
						case 3:
							string kind = string.Empty;
							if ( _actionClass.data.card_album_reward_type == 2 )
							{
								kind = StringIchuManager.getString(enStr.System_LvJp);
							}
							else
							{
								kind = StringIchuManager.getString(enStr.System_FavorabilityRating);
							}
							if ( _actionClass.data.reward_type != 2 ) key = enStr.Member_Member_AlbumReward02_Window;
							else key = enStr.Member_Member_AlbumReward02C_Window;
							result = EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate(StringIchuManager.getString(key), 
								new string[] { kind, Util.padUShort2Str(_actionClass.data.need_number) });
							break;
						case 4:
						case 5:
						case 6:
							string type = string.Empty;
							if ( _actionClass.data.card_album_reward_type == 4 )
							{
								type = StringIchuManager.getString(enStr.System_Wild);
							}
							else if( _actionClass.data.card_album_reward_type == 5 )
							{
                                type = StringIchuManager.getString(enStr.System_Pop);
							}
							else
							{
                                type = StringIchuManager.getString(enStr.System_Cool);
							}
							if ( _actionClass.data.reward_type != 2 ) key = enStr.Member_Member_AlbumReward03_Window;
							else key = enStr.Member_Member_AlbumReward03C_Window;
							result = EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate(StringIchuManager.getString(key), 
								new string[] { type, Util.padUShort2Str(_actionClass.data.need_number) });
							break;
						case 7:
							if ( _actionClass.data.reward_type != 2 ) key = enStr.Member_Member_AlbumReward04_Window;
							else key = enStr.Member_Member_AlbumReward04C_Window;
							result = EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate(StringIchuManager.getString(key), 
								new string[] { Util.padUShort2Str(_actionClass.data.need_number) });
							break;
					}

					// Templates for reward_type 2 take only the amount; the others take item name,
					// amount and unit.
					if ( _actionClass.data.reward_type != 2 )
					{
						result = Util.replaceMulti(result, Util.itemName(_actionClass.data.reward_type), Util.padUint2Str(_actionClass.data.reward_num),
							Util.itemNameUnit(_actionClass.data.reward_type));
					}
					else
					{
						result = Util.replaceMulti(result, Util.padUint2Str(_actionClass.data.reward_num));
					}

					return result;
				}
			}
		}

		private partial class MemberChange : MemberSC
		{
			public const string kAnnounceKeySelect = "MemberChangeSelect";
			public const string kAnnounceKeyView = "MemberChangeView";
			public const string kAnnounceKeyTarget = "MemberChangeTarget";
			public const string kAnnounceKeyDecide = "MemberChangeDecide";

			/// <summary>
			/// Values of _valClass.step and of viewChangeProcess's argument; backAction and
			/// viewChangeProcess branch on them.
			/// </summary>
			public const int kChangeStepSelect = 0;
			public const int kChangeStepView = 1;
			public const int kChangeStepTarget = 2;
			public const int kChangeStepConfirm = 3;

			public const int kActionTypeSelect = 0;
			public const int kActionTypeTarget = 1;
			public const int kActionTypeDecide = 2;
			public const int kActionTypeExt= 3;

			private const string _kLInkNameCtrlMyself = "Ctrl_Myself";
			private const string _kLInkNameCtrlPartner = "Ctrl_Partner";
			private const string _kLinkNameCardIcon = "Link_CardIcon";
			private const string _kTitle = "Title_03Chang01";

			protected const int _kIndexActionSelect = 0;
			protected const int _kIndexActionTarget = 1;
			private const int _kIndexActionLimit = 2;

			protected const int _kIndexActionButtonDecide = 0;
			private const int _kIndexActionButtonLimit = 1;

			private MenuGameObject _mgoLeft;
			private MenuGameObject _mgoRight;
			protected ValueClass _valClass;

			private UITexture _myselfTex;
			private Texture _blankTex;

			protected MemberChangeActionClass[] _actionList;

			private MemberChangeWindow _window;

			public ValueClass value
			{
				get { return _valClass; }
				set { _valClass = value; }
			}

			/// <summary>
			/// Builds two card icon slots from the root's shared icon prefabs, one under
			/// Ctrl_Myself and one under Ctrl_Partner. Only the partner slot gets a click handler;
			/// its delegate is stored in _delegateList.
			/// </summary>
			public override void awake()
			{
				base.awake();
				var al = root.GetAnimationKey();
				_mgoLeft = Util.getMenuGameObject(root._mainObject.getChild("AnchorLeft/Member_03ChangeMain"), al);
				_mgoRight = Util.getMenuGameObject(root._mainObject.getChild("AnchorRight/Member_03Change"), al);

				_mgoList.AddRange(new[] { _mgoLeft, _mgoRight });

				_myselfTex = _mgoLeft.gameObj.getChildComp<UITexture>("Ctrl_Card/Img_Card02");
				_blankTex = ResourceManager.load<Texture>("Data/Img/Card02/Card02_000_000");

				_valClass = new ValueClass();

				_actionList = new MemberChangeActionClass[2];
				var iconBase = root.GetIconBase();
				var iconInfo = root.GetIconInfo();
				MemberChangeActionClass element = null;
				GameObject addChild = null;
				var keyArray = new[] { _kLInkNameCtrlMyself, _kLInkNameCtrlPartner };
				for ( int i = 0; i < 2; i++ )
				{
					// The link name takes i + 1 passed through padInt2Str with a width of 2, so
					// each slot finds its own Link_CardIcon child.
					addChild = _mgoLeft.gameObj.getChild(keyArray[i] + "/" + _kLinkNameCardIcon + Util.padInt2Str(i + 1, 2));
					element = new MemberChangeActionClass(this);
					element.pbase = NGUITools.AddChild(addChild, iconBase);
					element.pinfo = NGUITools.AddChild(addChild, iconInfo);
					element.pbase.name = "CardIcon_Base";
					element.pinfo.name = "CardIcon_Info";
					if ( i == _kIndexActionTarget )
					{
						element.type = kActionTypeTarget;
						_delegateList.Add(addChild.attachClickEventToObject(element.action));
					}
					_actionList[i] = element;
				}

				_scButtonActionList = new MemberSCButtonActionClass[1];
				SetButtonAction(_mgoRight.gameObj, "Ctrl_Btn01", _kIndexActionSelect, _kIndexActionLimit);

				_window = new MemberChangeWindow();
				// Exposing the window through _scWindow lets the base class drive it.
				_scWindow = _window;
			}

			/// <summary>
			/// Defers list setup to RatorInit; the kRator process marks that _rator has pending
			/// work.
			/// </summary>
			public override void init()
			{
				_rator = RatorInit();
				_process = Process.kRator;
			}

			public override void viewChangeProcess(int type_)
			{
				base.viewChangeProcess(type_);
				// The select step returns to the top list; any other step switches the view
				// through RatorChangeView.
				if ( type_ == kChangeStepSelect )
				{
					_rator = RatorBackToTop();
				}
				else
				{
					_rator = RatorChangeView(type_);
				}
			}

			public override void backAction()
			{
				// While the scroll list is active, back is handled by the list itself.
				if ( _process == Process.kList )
				{
					root._scrollViewList.backAction();
				}
				else
				{
					// From the view step, back returns to the selection list with no card. From
					// later steps, it returns to the target list for the chosen card number.
					if ( _valClass.step == kChangeStepView )
					{
						_rator = RatorTargetViewList(kChangeStepSelect, null);
					}
					else
					{
						_rator = RatorTargetViewList(kChangeStepTarget, _valClass.getCardNo);
					}
					_process = Process.kRator;
				}
			}

			/// <summary>
			/// Destroys the icon objects created in awake and drops references, so it assumes awake
			/// has run.
			/// </summary>
			public override void terminate()
			{
				base.terminate();

				for ( int i = 0; i < _actionList.Length; i++ )
				{
					GameObject.Destroy(_actionList[i].pbase);
					GameObject.Destroy(_actionList[i].pinfo);
				}
				_myselfTex.mainTexture = null;
				_myselfTex = null;
				_actionList = null;
				_valClass = null;
				_window = null;
			}

			private IEnumerator<bool> RatorInit()
			{
				ListActive(false);

				// Clears any target and card left from an earlier session before the first list is
				// built.
				_valClass.getChangeTarget = null;
				_valClass.getCardNo = null;

				InitScrollViewList(kChangeStepSelect);
				// The enumerator ends on its first step, so setup finishes at once.
				yield break;
			}

			/// <summary>
			/// Plays the list's out animation and yields false until every root animation ends.
			/// Only then does it hide and rebuild the list, so the old list is not cut off
			/// mid-animation.
			/// </summary>
			private IEnumerator<bool> RatorTargetViewList(int step_, long? cno_)
			{
				ListAnimation("Out");
				while ( !root.isAllAnmEnd() )
				{
					yield return false;
				}
				ListActive(false);

				InitScrollViewList(step_, cno_);
				yield break;
			}
		}
	}
}

/*
 * Drives two member sub-menu screens. The graduation window is a state machine: openWindow is
 * polled and acts on _step. Click handlers and the close callback set _step or _next, and
 * CloseAction copies _next into _step once a window finishes closing, so that state applies on the
 * next poll. The flow goes from the confirm window, through an optional team or rarity warning and
 * an optional higher-rarity warning, to a polled server submit and then finish;
 * NoTouchManager.touchPermit locks input while a submit runs. The group screen builds its list,
 * panel handlers and card scroller in awake, steps texture loading and arrows in update, picks a
 * back coroutine by step, and releases everything in terminate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Scenes.Common;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Scroll;
namespace Scenes.Menu.SubMenu.Member
{
	/// <summary>
	/// メンバー共通.
	/// </summary>
	public partial class Member : SubMenuCommon
	{
		//------------------------------------------------------------------
		// Graduate
		/// <summary>
		/// MemberGraduate.
		/// </summary>
		partial class MemberGraduate : MemberSC
		{
			/// <summary>
			/// メンバー卒業ウィンドウ.
			/// </summary>
			partial class MemberGraduateWindow : MemberWindowSC
			{
				public enum openType
				{
					kNone,

					kConfirm
				}

				/// <summary>
				/// States read by openWindow; kNone means nothing to do this poll, and every branch
				/// resets to it after acting, so each window is opened once per request.
				/// </summary>
				private enum step
				{
					kNone,

					kConfirm,

					kWarning,

					kSROver,

					kSubmit,

					kFinish
				}

				/// <summary>
				/// Called repeatedly; returns false while a submit is pending, otherwise _sequeEnd,
				/// which turns true only after CloseAction sees _next equal to kFinish.
				/// </summary>
				public override bool openWindow()
				{
					switch (_step)
					{
						case step.kSubmit:
							// A true result from server.submit() is treated as the request having
							// finished; until then _step stays kSubmit and the next call polls
							// again.
							if (server.submit())
							{
								if (server.success == true)
								{
									isDecide = true;
									// CloseWarningNonAction resets _next to kNone, so it must run
									// before ClickActionUnification sets kFinish, or the finish
									// would be lost.
									if (_act.isWarning == true)
									{
										// ウィンドウ自体を閉じずにサーバからの結果を得る場合は
										// 最初の窓を閉じなくてはいけない.
										CloseWarningNonAction();
									}
									ClickActionUnification(step.kFinish);
								}
								else if (server.isAbort == true)
								{
									// An aborted request also ends the sequence, but isDecide is
									// left unset.
									if (_act.isWarning == true)
									{
										CloseWarningNonAction();
									}
									ClickActionUnification(step.kFinish);
								}
								else
								{
									// Any other outcome only unlocks touch so the button can be
									// pressed again; the window stays open.
									NoTouchManager.touchPermit = true;
								}
								// Reached only once submit reports completion, stopping further
								// polling.
								_step = step.kNone;
							}
							// Returns before the shared reset below, so kSubmit persists between
							// polls.
							return false;

						case step.kConfirm:
							// Opens the main confirm window; CloseAction runs when it finishes
							// closing.
							WindowManager.boxOpenId31("MemberGraduate",
										_wbdGraduateMain.title,
										_wbdGraduateMain.pref,
										WindowManager.scrollType.kScroll03,
										_dicShut,
										CloseAction
									);
							GameObject goInfo = main.root.GetIconInfo();
							GameObject goBase = main.root.GetIconBase();
							GameObject goBase2 = WindowManager.bodyObject("MemberGraduate");
							GameObject goIconInfoBox = null;
							GameObject goIconInfo = null;
							GameObject goBaseInfo = null;

							int graduateListCount = main.value.graduateList.Count;
							// A fresh action object per opening, so all warning flags start false
							// and are accumulated over the slots below.
							_act = new MemberGraduateWindowActionClass(this);
							// Every slot up to kGraduateTargetMax gets icon objects; slots past
							// the list length only get an empty frame.
							for (int i = 1; i <= kGraduateTargetMax; ++i)
							{
								// The slot container is found by index i padded by Util.padInt2Str
								// to width two.
								goIconInfoBox = Util.getChild(goBase2, "Ctrl_CardIcon/Link_CardIcon" + Util.padInt2Str(i, 2));
								goIconInfo = NGUITools.AddChild(goIconInfoBox, goInfo);
								goBaseInfo = NGUITools.AddChild(goIconInfoBox, goBase);

								// Slot collider is disabled, so icons here are display only.
								goIconInfoBox.GetComponent<BoxCollider>().enabled = false;
								main.root._cardInfo.set(goIconInfo, goBaseInfo, false);
								if (i <= graduateListCount)
								{
									// graduateList is zero-based while slot numbers start at 1.
									long? haveKey = main.value.graduateList[i - 1];
									HaveCardListData hcld = DataManager.haveCardList[haveKey.ToString()];

									CharaInfoListData cild = DataManager.cardNoToCharaInfo(hcld.card_no);
									CardStatus cs = DataManager.cardInfo(hcld.card_no);
									main.root._cardInfo.rankMark(cs.rarity);
									main.root._cardInfo.intimacy(cs.card_type, cs.card_id, hcld.intimacy);
									main.root._cardInfo.maxChange(cs.card_type, hcld.max_awake_flag);
									main.root._cardInfo.unitSet(hcld.card_no);
									main.root._cardInfo.favo(hcld.favorite_flag);
									main.root._cardInfo.level(hcld.card_level);

									main.root.SetCharacterTextureAndSdFromNo(haveKey);
									main.root.SetBaseIconFrameTexture(goBaseInfo, main.value.graduateList[i - 1]);
									main.root._cardInfo.uniqueSd(cs.rarity, cs.card_id);

									// Once set, a flag is not cleared by later slots. Example:
									// rarities 2, 3, 5 with material flag 0 leave isROver true
									// from the second slot and isSROver true from the third.
									if (_act.isROver == false)
									{
										_act.isROver = cs.rarity >= 3;
									}
									if (_act.isTeam == false)
									{
										_act.isTeam = main.root._unitCardNoList.Contains(hcld.card_no);
									}
									// Rarity 5 also meets the rarity 3 test, so any card setting
									// isSROver has set isROver too, and ClickActionGraduateOk
									// always routes such a selection through the first warning.
									if (_act.isSROver == false)
									{
										// 個人キャラをはじく
										_act.isSROver = cs.rarity >= 5 && cild.material_chara_flag == 0;
									}
								}
								else
								{
									main.root.SetBaseIconFrameTexture(goBaseInfo, null);
								}
							}

							// Red warning animation when any selected card has rarity 3 or more,
							// white otherwise.
							Util.playAnimation(Util.getChildComp<Animator>(goBase2, "LabelS_Warning"),
							(!_act.isROver) ?
									Util.AnimationKey.ac_whitewarning_in
									: Util.AnimationKey.ac_redwarning_in);

							// These totals come from main._valClass, the same values
							// ClickActionGraduate sends to the server.
							Util.setUILabelTextFromString(goBase2, "Ctrl_Info01/LabelS_GraduateValue",Util.padInt2Str(main._valClass.graduateList.Count, 1));
							Util.setUILabelTextFromString(goBase2, "Ctrl_Info02/LabelS_CoinValue", Util.padUint2Str(main._valClass.totalCoin, 1));
							Util.setUILabelTextFromString(goBase2, "Ctrl_Info03/LabelS_BadgeValue", Util.padUint2Str(main._valClass.totalBadge, 1));
							// The button calls ClickActionGraduateOk through _act, passing this
							// opening's flags.
							Util.attachClickEventToObject(Util.getChild(goBase2, "Ctrl_Btn"), _act.action);

							break;

						case step.kWarning:
							// _wbdTmp was picked in ClickActionGraduateOk from which of isTeam and
							// isROver are set.
							WindowManager.boxOpenId12(
							_kWindowKeyWarning,
							_wbdTmp.title,
							_wbdTmp.body,
							WindowManager.scrollType.kScroll03,
							_dicWarningOkCancel,
							CloseAction
							);
							break;
						case step.kSROver:
							// Second warning, reached through ClickActionOKWarning when isSROver
							// is set; its label is set after opening because it targets the opened
							// box's body.
							WindowManager.boxOpenId12(
							_kWindowKeyWarning,
							_wbdWarningSROver.title,
							_wbdWarningSROver.pref,
							WindowManager.scrollType.kScroll03,
							_dicWarningSROverOkCancel,
							CloseAction
							);
							Util.setUILabelTextFromId(WindowManager.bodyObject(_kWindowKeyWarning), "LabelS_Win", LSE.enStr.Member_Member_WarningGraduationSRareOver_Window);
							break;
					}

					// After opening a window nothing further happens until a handler or
					// CloseAction sets _step again.
					_step = step.kNone;

					return _sequeEnd;
				}

				/// <summary>
				/// 仲間ウィンドウのアクションクラス.
				/// </summary>
				private class MemberGraduateWindowActionClass
				{
					/// <summary>
					/// True when any selected card has rarity 3 or more.
					/// </summary>
					public bool isROver { get; set; }

					/// <summary>
					/// True when any selected card's card_no is in main.root._unitCardNoList.
					/// </summary>
					public bool isTeam { get; set; }

					/// <summary>
					/// True when any selected card has rarity 5 or more and material_chara_flag 0.
					/// </summary>
					public bool isSROver { get; set; }

					private MemberGraduateWindow _main;

					/// <summary>
					/// Since == binds tighter than ||, this is isTeam || isROver || (isSROver ==
					/// true), true when any flag is set, which is exactly when a warning box was
					/// opened before submit.
					/// </summary>
					public bool isWarning
					{
						get
						{
							bool	b = true;
							return (isTeam || isROver || isSROver == b);
						}
					}

					public MemberGraduateWindowActionClass(MemberGraduateWindow main_)
					{
						_main = main_;
					}

					/// <summary>
					/// Forwards this instance so the handler reads the flags gathered in the
					/// current opening.
					/// </summary>
					public void action()
					{
						_main.ClickActionGraduateOk(this);
					}

					~MemberGraduateWindowActionClass()
					{
					}
				}

				/// <summary>
				/// ボタンのOk処理.
				/// </summary>
				private void ClickActionOKWarning()
				{
					if (NoTouchManager.touchPermit == false)
					{
						return;
					}

					// With isSROver set the first warning closes and kSROver is queued; the
					// assignment must follow CloseWarningNonAction, which resets _next, and
					// CloseAction then moves it into _step.
					if (_act.isSROver == true)
					{
						CloseWarningNonAction();
						_next = step.kSROver;
					}
					else
					{
						// Otherwise confirming submits directly with the warning still open; the
						// submit branch closes it through isWarning.
						ClickActionGraduate();
					}
				}

				/// <summary>
				/// 卒業ボタンのOk処理.
				/// </summary>
				/// <param name="act_">Actionフラグクラス.</param>
				private void ClickActionGraduateOk(MemberGraduateWindowActionClass act_)
				{
					if (NoTouchManager.touchPermit == false)
					{
						return;
					}

					// Team membership or rarity 3 or more needs confirmation first; for example
					// isTeam true with isROver false selects _wbdWarningTeam.
					if (act_.isROver == true ||
					   	act_.isTeam == true)
					{
						if (act_.isROver == true && act_.isTeam == true)
						{
							_wbdTmp = _wbdWarningTeamAndROver;
						}
						else if (act_.isTeam == true)
						{
							_wbdTmp = _wbdWarningTeam;
						}
						else if (act_.isROver == true)
						{
							_wbdTmp = _wbdWarningROver;
						}

						// Set directly rather than through _next because the main window stays
						// open; the next poll opens the warning over it.
						_step = step.kWarning;
					}
					else
					{
						// No warning needed: plays the click sound and goes straight to submit.
						ResidentCueManager.clickPlay();
						ClickActionGraduate();
					}
				}

				/// <summary>
				/// 卒業を送信.
				/// </summary>
				private void ClickActionGraduate()
				{
					if (NoTouchManager.touchPermit == false)
					{
						return;
					}
					// Builds a graduate request from the selection and totals shown in the window.
					server.init(MemberSubmitServer.submitType.kGraduate);
					server.graduate.graduateList = main._valClass.graduateList;
					server.graduate.totalBadge = main._valClass.totalBadge;
					server.graduate.totalCoin = main._valClass.totalCoin;
					// Input stays locked until the submit branch ends; success or abort unlock it
					// through CloseAction, other outcomes directly.
					NoTouchManager.touchPermit = false;
					// The next openWindow call starts polling the request.
					_step = step.kSubmit;
				}

				/// <summary>
				/// The target state is queued in _next and applied by CloseAction when the main
				/// window's close completes.
				/// </summary>
				private void ClickActionUnification(step step_)
				{
					_next = step_;
					Close();
				}

				/// <summary>
				/// 閉じるボタンのクリック.
				/// </summary>
				private void ClickActionShut()
				{
					if (NoTouchManager.touchPermit == false)
					{
						return;
					}
					// Closing without submitting also ends the sequence.
					ClickActionUnification(step.kFinish);
				}

				private void Close()
				{
					WindowManager.close("MemberGraduate");
				}

				/// <summary>
				/// Locks touch while closing; CloseAction unlocks it and sets _step to kNone,
				/// returning to the main window with nothing queued.
				/// </summary>
				private void CloseWarning()
				{
					if (NoTouchManager.touchPermit == false)
					{
						return;
					}
					
					WindowManager.close(_kWindowKeyWarning);
					NoTouchManager.touchPermit = false;
					_next = step.kNone;
				}

				/// <summary>
				/// Unlike CloseWarning it neither checks nor changes touchPermit, so it works in
				/// the submit branch and ClickActionOKWarning while touch is handled elsewhere.
				/// </summary>
				private void CloseWarningNonAction()
				{
					WindowManager.close(_kWindowKeyWarning);
					_next = step.kNone;
				}

				private void CloseAction()
				{
					// After the sequence has ended, later close callbacks change neither _step nor
					// touch.
					if (_sequeEnd == true)
					{
						return;
					}
					// kFinish makes openWindow start returning true.
					if (_next == step.kFinish)
					{
						_sequeEnd = true;
					}
					NoTouchManager.touchPermit = true;
					// Applies the queued state now that the window has closed.
					_step = _next;
				}
			}
		}

		//------------------------------------------------------------------
		// Group
		/// <summary>
		/// MemberGroup.
		/// </summary>
		partial class MemberGroup : MemberSC
		{
			public const string kAnnounceKeyTop = "MemberGroupTop";				// お知らせWindowKeyTop.
			public const string kAnnounceKeyList = "MemberGroupList";			// お知らせWindowKeyList.
			public const string kAnnounceKeyGetList = "MemberGroupGetList";		// お知らせ取得Key.
			public const int kActionWindowOpen = 0;

			/// <summary>
			/// Keys 1 to 9 of _groupInfoString.
			/// </summary>
			const int _kGroupIndexFF = 1;
			const int _kGroupIndexTB = 2;
			const int _kGroupIndexIB = 3;
			const int _kGroupIndexAS = 4;
			const int _kGroupIndexTT = 5;
			const int _kGroupIndexLL = 6;
			const int _kGroupIndexRB = 7;
			const int _kGroupIndexPS = 8;
			const int _kGroupIndexAL = 9;

			const int _kActionIndexTypePanel = 0;
			const int _kActionIndexTypeCard = 1;

			const int _kGroupMemberLimit = 6;

			/// <summary>
			/// Groups with sort_no up to this value are listed in awake.
			/// </summary>
			const int _kExtSortNo = 100;

			/// <summary>
			/// Formatted in awake with the panel number 1 to 6.
			/// </summary>
			private const string kCtrlPanelName = "Ctrl_Member/Ctrl_Panel_{0}";

			private MenuGameObject _mgo;
			private GameObject _clink;
			private MenuGameObject _mgoLeftTop;
			private MenuGameObject _mgoRight;
			private MenuGameObject _mgoCenter;

			private List<Texture> _texList;												// 画像リトライ用変数.
			private MemberGroupActionClass[] _buttonActionList;							// ボタンアクションリスト.
			private Dictionary<int, MemberGroupActionClassPanel[]> _panelActionList;	// パネルアクションリスト.
			private Dictionary<int, MemberGroupActionClassPanel> _cardActionList;		// パネルアクションリスト(カード).

			private Dictionary<ushort, Texture> _panelTexList;							// 所持カードリスト.
			private ScrollWrapCtrl _warpUnit;											// 3枚分のwarp.
			private SpringPanel _scrollSpring;

			private CtrlBaseStrcut[] _ctrlBaseList;

			private bool _isCenter;
			private const string _kTitle = "Title_07Group02";

			private Animator _animArrow;
			private ScrollViewSliderClicker _slider;

			private const string _kCtrlName				= "Ctrl_Card";
			private const string _kCtrlNameImgCard		= "Img_Card";
			private const string _kCtrlNameImgBack		= "Img_Back";

			private Dictionary<int, string> _groupInfoString;

			private List<MemberGroupDataClass> _groupData;

			private MemberGroupActionClass _actionClass;

			private groupStep _gstep;
			private ScrollViewCustomDirectionHorizontal _horizontal;

			private Dictionary<ushort, List<MemberGroupCharaClass>> _cardIdInCard;
			private List<MemberGroupCharaClass> _cardList;
			const int _kActionExtAll = 0;
			const int _kActionExtGet = 1;
			private List<MemberGroupCharaClass> _cardListExt;
			private List<MemberScrollViewList.MemberScrollViewListIconData> _texListIconData;
			private IEnumerator<bool> _ratorTexutre;
			private Dictionary<ushort, Texture> _texFinList;
			private Texture _defaultTex;
			private bool _isTexRead = false;

			private MemberSCButtonActionClass _buttonAction;

			private MemberGroupArrowClass _arrowLeft;
			private MemberGroupArrowClass _arrowRight;
			private bool _isNewFlgBreak = false;
			private List<Animator> _cardOnAnimator;

			public MemberGroup()
			{
			}

			/// <summary>
			/// 開始.
			/// </summary>
			public override void awake()
			{
				base.awake();
				string[] anKey		= root.GetAnimationKey();
				GameObject mainView = root._mainObject;
				_mgoLeftTop			= Util.getMenuGameObject(Util.getChild(mainView, "AnchorLeftTop/Member_07GroupList"), anKey);
				_mgoRight			= Util.getMenuGameObject(Util.getChild(mainView, "AnchorRight/Member_07GroupData"), anKey);
				_mgoCenter			= Util.getMenuGameObject(Util.getChild(mainView, "AnchorCenter/Member_07GroupCard"), anKey);

				_mgoList.AddRange( new MenuGameObject[] { _mgoLeftTop, _mgoRight, _mgoCenter } );

				const string kActionExtName = "Obj01";
				GameObject goObj = Util.getChild(_mgoLeftTop.gameObj, "Parts/" + kActionExtName);
				_clink = Util.getChild(_mgoLeftTop.gameObj, "Ctrl_ScrollView/Scroll View/Ctrl_Link");
				GameObject goClink = Util.getChild(_clink, "Link_Obj");
				// DestroyImmediate removes the drag and collider components at once, so the clones
				// made from this template below never carry them.
				UnityEngine.Object.DestroyImmediate(goClink.GetComponent<UIDragScrollView>());
				UnityEngine.Object.DestroyImmediate(goClink.GetComponent<BoxCollider>());

				// The Obj01 button is nested under the template so every clone gets its own
				// button.
				GameObject goButton = NGUITools.AddChild(goClink, goObj);
				goButton.name = kActionExtName;

				// Indexed by group_id - 1, so listed group ids must be 1 to 9 or the store below
				// throws.
				_buttonActionList = new MemberGroupActionClass[9];

				_cardActionList = new Dictionary<int, MemberGroupActionClassPanel>();

				_groupData = new List<MemberGroupDataClass>();

				// ソート番号が100以下のグループを取得する.
				IEnumerable<GroupListData> grouplist = DataManager.lowFrequencyData.m_group.Values.Where(re => re.sort_no <= _kExtSortNo)
				                            .OrderBy(re => re.sort_no);
				// One row per group in sort_no order; the frame texture name uses the group id
				// padded to three digits.
				foreach (var data in grouplist)
				{
					const string kFramePath = "UnitPanel01_{0}";

					int key = data.group_id;
					GameObject goLink = NGUITools.AddChild(_clink, goClink);
					Util.getChildComp<UITexture>(goLink, kActionExtName + "/Img_UnitPanel").mainTexture = root.GetAssetBandleTexture(Util.replaceMulti(kFramePath,  Util.padInt2Str(key, 3)));

					MemberGroupActionClass mgac = new MemberGroupActionClass(this, key);
					// Each row's click goes to its own action object holding that group id.
					Util.attachClickEventToObject(Util.getChild(goLink, kActionExtName), mgac.action);
					_buttonActionList[key - 1] = mgac;
					// _groupData follows the same sort order and keeps each row's NewIcon
					// animator.
					_groupData.Add(new MemberGroupDataClass(this,
					                                        key,
					                                        Util.getChildComp<Animator>(goLink, kActionExtName + "/NewIcon"))) ;
					goLink.SetActive(true);
				}
				(_clink.GetComponent<UIGrid>()).enabled = true;

				// The template row and source button are hidden after cloning; each clone was
				// activated in the loop.
				goClink.SetActive(false);
				goObj.SetActive(false);

				_animArrow = Util.getChildComp<Animator>(_mgoRight.gameObj, "Ctrl_Base");

				_panelTexList = new Dictionary<ushort, Texture>();

				_mgoRight.gameObj.SetActive(true);

				// Groupの説明.
				_groupInfoString = new Dictionary<int, string>()
				{
					{ _kGroupIndexFF, StringIchuManager.getString(LSE.enStr.GroupDescription_GroupDescription_FF)},
					{ _kGroupIndexTB, StringIchuManager.getString(LSE.enStr.GroupDescription_GroupDescription_TB)},
					{ _kGroupIndexIB, StringIchuManager.getString(LSE.enStr.GroupDescription_GroupDescription_IB)},
					{ _kGroupIndexAS, StringIchuManager.getString(LSE.enStr.GroupDescription_GroupDescription_AS)},
					{ _kGroupIndexTT, StringIchuManager.getString(LSE.enStr.GroupDescription_GroupDescription_TT)},
					{ _kGroupIndexLL, StringIchuManager.getString(LSE.enStr.GroupDescription_GroupDescription_LL)},
					{ _kGroupIndexRB, StringIchuManager.getString(LSE.enStr.GroupDescription_GroupDescription_RB)},
					{ _kGroupIndexPS, StringIchuManager.getString(LSE.enStr.GroupDescription_GroupDescription_PS)},
					{ _kGroupIndexAL, StringIchuManager.getString(LSE.enStr.GroupDescription_GroupDescription_AL)}
				};

				_panelActionList = new Dictionary<int, MemberGroupActionClassPanel[]>();
				GameObject goLinkBase = Util.getChild(_mgoRight.gameObj, "Ctrl_ScrollView/Scroll View/Ctrl_Link");
				// Each of the two link children gets six panel action objects, keyed by the
				// instance id of the object three levels down; the click handlers are attached
				// with no callback and kept in _delegateList.
				for (int i = 0; i < 2; ++i)
				{
					GameObject goAllLink = goLinkBase.transform.GetChild(i).GetChild(0).GetChild(0).gameObject;
					int instanceID = goAllLink.GetInstanceID();
					MemberGroupActionClassPanel[] mgacpc = new MemberGroupActionClassPanel[6];
					for (int j = 0; j < 6; ++j)
					{
						mgacpc[j] = new MemberGroupActionClassPanel (this);
						mgacpc[j].type = _kActionIndexTypePanel;
						_delegateList.Add (Util.attachClickEventToObject (Util.getChild (goAllLink, Util.replaceMulti (kCtrlPanelName, Util.padInt2Str (j + 1, 1))), null));
					}
					_panelActionList.Add (instanceID, mgacpc);
				}

				// Card scroller with one part template, Obj_01; entries are built through
				// CallCreate.
				_horizontal = Util.getComponentToObject<ScrollViewCustomDirectionHorizontal>(_mgoCenter.gameObj);
				_horizontal.initialize();
				_horizontal.isColClick = true;

				_defaultTex = ResourceManager.load<Texture>("Data/Img/Card02/Card02_000_000");

				Dictionary<byte, GameObject> parts = new Dictionary<byte, GameObject>();
				parts.Add(ScrollViewCustomDirectionHorizontal.kDefaultPartsKey, Util.getChild(_mgoCenter.gameObj, "Part/Obj_01"));

				var goCardCtrl = Util.getChild(parts[ScrollViewCustomDirectionHorizontal.kDefaultPartsKey], _kCtrlName);
				LoadingCtlManager.connectingLightDraw(goCardCtrl, false);

				// Img_Back copies Img_Card one depth lower with the default card texture, so a
				// placeholder lies beneath the card image.
				var goBack = NGUITools.AddChild(goCardCtrl, Util.getChild(goCardCtrl, _kCtrlNameImgCard));
				goBack.name = _kCtrlNameImgBack;
				goBack.GetComponent<UITexture>().depth -= 1;
				goBack.GetComponent<UITexture>().mainTexture = _defaultTex;

				_horizontal.parts = parts;

				_horizontal.ctrlPath = Util.getChild(_mgoCenter.gameObj, "Ctrl_ScrollView/Scroll View/Ctrl_Link");
				_horizontal.callCreate = this.CallCreate;

				_cardIdInCard = new Dictionary<ushort, List<MemberGroupCharaClass>>();
				_texListIconData = new List<MemberScrollViewList.MemberScrollViewListIconData>();

				_texFinList = new Dictionary<ushort, Texture>();

				// Loader enumerator created once here and stepped once per update.
				_ratorTexutre = RatorLoadTexture();
				_buttonAction = new MemberSCButtonActionClass(this);

				_buttonActionList = new MemberGroupActionClass[1];
				_delegateList.Add(Util.attachClickEventToObject(Util.getChild(_mgoCenter.gameObj, "Ctrl_Swich/Btn"), _buttonAction.action));

				_cardListExt = new List<MemberGroupCharaClass>();

				_texList = new List<Texture>();

				_arrowRight = new MemberGroupArrowClass(Util.getChildComp<Animator>(_mgoCenter.gameObj, "Ctrl_RArrow/Arrow"));
				_arrowLeft = new MemberGroupArrowClass(Util.getChildComp<Animator>(_mgoCenter.gameObj, "Ctrl_LArrow/Arrow"));

				_cardOnAnimator = new List<Animator>();
			}

			/// <summary>
			/// 初期化.
			/// </summary>
			public override void init()
			{
				// Startup runs as RatorInit, selected by setting _process to kRator as backAction
				// does with its coroutines.
				_rator = RatorInit();
				_process = Process.kRator;
			}

			/// <summary>
			/// 更新処理.
			/// </summary>
			public override void update()
			{
				base.update();
				if (_ratorTexutre != null)
				{
					// One loading step per frame; the returned value is ignored.
					_ratorTexutre.MoveNext();
				}

				// Arrows are tracked only while the card list is shown.
				if (_gstep == groupStep.kList)
				{
					Vector2 check = _horizontal.panelOffset;

					// play() is called only when isOff disagrees with the wanted state: the left
					// arrow is wanted off at or before frontX, the right arrow off beyond backX.
					if (check.x <= _horizontal.frontX)
					{
						if (!_arrowLeft.isOff)
						{
							_arrowLeft.play();
						}
					}
					else
					{
						if (_arrowLeft.isOff)
						{
							_arrowLeft.play();
						}
					}

					if (_horizontal.panelOffset.x	<= _horizontal.backX)
					{
						if (_arrowRight.isOff)
						{
							_arrowRight.play();
						}
					}
					else
					{
						if (!_arrowRight.isOff)
						{
							_arrowRight.play();
						}
					}
				}
			}

			/// <summary>
			/// バックアクション.
			/// </summary>
			public override void backAction()
			{
				// Order matters: an open info view is left first, then the card view, then the
				// card list, otherwise back to the top.
				if (_process == Process.kInfo)
				{
					_rator = RatorViewBack();
				}
				else if (_gstep == groupStep.kView)
				{
					_rator = RatorBackListTop();
				}
				else if (_gstep == groupStep.kList)
				{
					_rator = RatorBackCharaList();
				}
				else
				{
					_rator = RatorBackToTop();
				}

				_process = Process.kRator;
			}
			
			/// <summary>
			/// 終了.
			/// </summary>
			public override void terminate()
			{
				base.terminate();
				// Starts at 1, keeping the first child of _clink; the rows cloned in awake were
				// appended after it.
				for (int i = 1, iMax = _clink.transform.childCount; i < iMax; ++i)
				{
					GameObject.Destroy(_clink.transform.GetChild(i).gameObject);
				}

				_texList.Clear();
				_texList = null;

				_buttonActionList = null;

				_panelActionList.Clear();
				_panelActionList = null;
				_panelTexList.Clear();
				_panelTexList = null;

				_ctrlBaseList = null;

				_slider = null;

				_groupInfoString.Clear();
				_groupInfoString = null;

				_groupData.Clear();
				_groupData = null;

				_actionClass = null;

				// ワープを切る.
				_warpUnit.enabled = false;
				// Removes the connecting light and Img_Back added to the part template in awake
				// before the parts map is cleared.
				GameObject.Destroy(Util.getChild(_horizontal.parts[ScrollViewCustomDirectionHorizontal.kDefaultPartsKey], "Ctrl_Card/" + LoadingCtlManager.kConnectingLightName));
				GameObject.Destroy(Util.getChild(_horizontal.parts[ScrollViewCustomDirectionHorizontal.kDefaultPartsKey], "Ctrl_Card/Img_Back"));
				_horizontal.parts.Clear();
				_horizontal.destruct(true);
				_horizontal = null;

				// Disposes the loader enumerator created in awake.
				_ratorTexutre.Dispose();
				_ratorTexutre = null;
				_texFinList.Clear();
				_texFinList = null;
				_texListIconData.Clear();
				_texListIconData = null;
				_cardIdInCard.Clear();
				_cardIdInCard = null;

				// _cardList may not have been built, hence the null check.
				if (_cardList != null)
				{
					_cardList.Clear();
				}
				_cardList = null;

				_cardListExt.Clear();
				_cardListExt = null;
				_defaultTex = null;

				_buttonAction = null;

				_cardOnAnimator.Clear();
				_cardOnAnimator = null;
			}

			public void groupListInit()
			{
				// Wrap list of 9 entries, with GroupListCreate and WarpJustCenterAct as its
				// callbacks.
				_warpUnit = _mgoRight.gameObj.GetComponent<ScrollWrapCtrl>();
				_warpUnit.scrollMax = 9;
				_warpUnit.nameChangeAct = this.GroupListCreate;
				_warpUnit.centerJusteAct = this.WarpJustCenterAct;

				// ボタンに対する処理.
				GameObject arrowL = Util.getChild(_mgoRight.gameObj, "Ctrl_Base/ArrowL");
				GameObject arrowR = Util.getChild(_mgoRight.gameObj, "Ctrl_Base/ArrowR");
				string ctrlScroll = "Ctrl_ScrollView/Scroll View";

				UIScrollView scrollView = Util.getChildComp<UIScrollView>(_mgoRight.gameObj, ctrlScroll);
				_scrollSpring = scrollView.GetComponent<SpringPanel>();
				string ctrlLink = ctrlScroll + "/Ctrl_Link";

				// WarpCenter runs when centering on a child finishes.
				Util.getChildComp<UICenterOnChild>(_mgoRight.gameObj, ctrlLink).onFinished = WarpCenter;

				// Turns an arrow into a ScrollViewScroll on the shared scroll view and centerer,
				// sized by the wrap part size; the left arrow is passed true for right_.
				var makeScrollViewScroll = new Action<GameObject, bool>((obj_, right_) => 
				{
					ScrollViewScroll sc = Util.getComponentToObject<ScrollViewScroll>(obj_);
					sc.centerOnChild = Util.getChildComp<UICenterOnChild>(_mgoRight.gameObj, ctrlLink);
					sc.scrollView = scrollView;
					sc.setPow(_warpUnit.partsSize, right_);
					sc.Right = right_;
					sc.reStart();
					obj_.SetActive(true);
				} );

				makeScrollViewScroll(arrowL, true);
				makeScrollViewScroll(arrowR, false);

				// Arrow wrappers are kept in left, right order.
				_ctrlBaseList = new CtrlBaseStrcut[2];
				_ctrlBaseList[0] = new CtrlBaseStrcut(arrowL);
				_ctrlBaseList[1] = new CtrlBaseStrcut(arrowR);

				scrollView.GetComponent<UIScrollView>().enabled = true;

				_isCenter = true;
			}

			/// <summary>
			/// ニューフラグ破棄.
			/// </summary>
			public override void newFlgBreak()
			{
				// New-card flags are cleared only when _isNewFlgBreak is true.
				if (_isNewFlgBreak == true)
				{
					DataManager.NewCardClear();
				}
			}
		}
	}
}

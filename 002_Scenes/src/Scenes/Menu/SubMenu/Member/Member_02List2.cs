/*
 * Three card-list variants for the member menu share the MemberScrollViewListSC base: an album
 * list, a change list and a graduate list. The album list turns master card data into
 * MemberScrollViewListAlbumDataClass rows whose small numeric ranks act as sort keys, and SetSort
 * reorders a query of those rows from sortData. The change list works in steps read from
 * _use.value.step: a tap at step 0 records getCardNo, and a tap at step 2 records getChangeTarget.
 * Its right button toggles an extra filter, then re-runs extraction and rebuilds the view. The
 * graduate list keeps a toggled set of card numbers in _use.value.graduateList and redraws the
 * selection after each change. Each class also implements IMemberScrollViewList explicitly by
 * forwarding to the matching inherited members.
 */
namespace Scenes.Menu.SubMenu.Member
{
	public partial class Member : SubMenuCommon
	{
		private partial class MemberScrollViewList
		{
			private partial class MemberScrollViewListAlbum : MemberScrollViewListSC, IMemberScrollViewList
			{

				/// <summary>
				/// Replaces query_ with an ordered query chosen by sortData.sort (0 to 7); order 1
				/// means ascending and any other order value descending. Any other sort value
				/// leaves query_ unchanged. Most keys break ties by id, so rows with equal ranks
				/// keep a stable id order.
				/// </summary>
				private void SetSort(ref System.Collections.Generic.IEnumerable<Member.MemberScrollViewList.MemberScrollViewListAlbum.MemberScrollViewListAlbumDataClass> query_)
				{
					Member.SortStruct sortStruct = this.sortData;
					switch (sortStruct.sort)
					{
					case 0:
					{
						Member.SortStruct sortStruct2 = this.sortData;
						if (sortStruct2.order == 1)
						{
							query_ = System.Linq.Enumerable.OrderBy(query_, (re => re.id));
						}
						else
						{
							query_ = System.Linq.Enumerable.OrderByDescending(query_, (re => re.id));
						}
						break;
					}
					case 1:
					{
						Member.SortStruct sortStruct3 = this.sortData;
						if (sortStruct3.order == 1)
						{
							// isLevel is 1 for an owned card at max level, 2 for an owned card
							// below it, and 3 for an unowned card. Ascending therefore lists
							// max-level cards first and unowned ones last, each group ordered by
							// id.
							query_ = System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(query_, (re => re.isLevel)), (re => re.id));
						}
						else
						{
							query_ = System.Linq.Enumerable.ThenByDescending(System.Linq.Enumerable.OrderByDescending(query_, (re => re.isLevel)), (re => re.id));
						}
						break;
					}
					case 2:
					{
						Member.SortStruct sortStruct4 = this.sortData;
						if (sortStruct4.order == 1)
						{
							query_ = System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(query_, (re => re.isIntimacy)), (re => re.id));
						}
						else
						{
							query_ = System.Linq.Enumerable.ThenByDescending(System.Linq.Enumerable.OrderByDescending(query_, (re => re.isIntimacy)), (re => re.id));
						}
						break;
					}
					case 3:
					{
						Member.SortStruct sortStruct5 = this.sortData;
						if (sortStruct5.order == 1)
						{
							// The bool key puts element-1 rows first when sorted descending (true
							// before false), then orders them by elementsSort. The other branch
							// reverses both, so element-1 rows come last and elementsSort runs
							// high to low.
							query_ = System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderByDescending(query_, (re => re.elements == 1)), (re => re.elementsSort));
						}
						else
						{
							query_ = System.Linq.Enumerable.ThenByDescending(System.Linq.Enumerable.OrderBy(query_, (re => re.elements == 1)), (re => re.elementsSort));
						}
						break;
					}
					case 4:
					{
						Member.SortStruct sortStruct6 = this.sortData;
						if (sortStruct6.order == 1)
						{
							// Same pattern as case 3, but it brings element value 2 to the front.
							query_ = System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderByDescending(query_, (re => re.elements == 2)), (re => re.elementsSort));
						}
						else
						{
							query_ = System.Linq.Enumerable.ThenByDescending(System.Linq.Enumerable.OrderBy(query_, (re => re.elements == 2)), (re => re.elementsSort));
						}
						break;
					}
					case 5:
					{
						Member.SortStruct sortStruct7 = this.sortData;
						if (sortStruct7.order == 1)
						{
							// Same pattern as case 3, but it brings element value 3 to the front.
							query_ = System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderByDescending(query_, (re => re.elements == 3)), (re => re.elementsSort));
						}
						else
						{
							query_ = System.Linq.Enumerable.ThenByDescending(System.Linq.Enumerable.OrderBy(query_, (re => re.elements == 3)), (re => re.elementsSort));
						}
						break;
					}
					case 6:
					{
						Member.SortStruct sortStruct8 = this.sortData;
						if (sortStruct8.order == 1)
						{
							// isChanged is 1 when the card has no awake_card_id and 2 when it has
							// one. Type 2 rows are forced to 2 and unowned rows are 3.
							query_ = System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(query_, (re => re.isChanged)), (re => re.id));
						}
						else
						{
							query_ = System.Linq.Enumerable.ThenByDescending(System.Linq.Enumerable.OrderByDescending(query_, (re => re.isChanged)), (re => re.id));
						}
						break;
					}
					case 7:
					{
						Member.SortStruct sortStruct9 = this.sortData;
						if (sortStruct9.order == 1)
						{
							// isGet is 1 for owned cards and 2 for others, so ascending lists
							// owned cards first.
							query_ = System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(query_, (re => re.isGet)), (re => re.id));
						}
						else
						{
							query_ = System.Linq.Enumerable.ThenByDescending(System.Linq.Enumerable.OrderByDescending(query_, (re => re.isGet)), (re => re.id));
						}
						break;
					}
					}
				}

				/// <summary>
				/// Ignores the tap when ToggleTouch(true) returns false. Otherwise it hands
				/// SetAlbumNewIcon to windowInit as a callback before showing the window.
				/// </summary>
				protected override void ClickAction(Member.MemberScrollViewList.MemberScrollViewListSC.MemberScrollViewLisInnerButtonActionClass act_)
				{
					if (!this.root.ToggleTouch(true))
					{
						return;
					}
					this._use.windowInit(new System.Action(this.SetAlbumNewIcon));
					this._use.viewFromWindow();
				}

				/// <summary>
				/// The on animation plays only when newAlbumSimple is true and layer 0 is currently
				/// in the NewIcon_Off state, so an icon that is already on is not restarted. The
				/// off animation plays whenever the flag is false.
				/// </summary>
				private void SetAlbumNewIcon()
				{
					bool flag = Scenes.Common.DataManager.newAlbumSimple();
					if (flag && this._albumAnim.GetCurrentAnimatorStateInfo(0).IsName("NewIcon_Off"))
					{
						Scenes.Common.Util.playAnimation(this._albumAnim, Scenes.Common.Util.AnimationKey.kOn);
					}
					else if (!flag)
					{
						Scenes.Common.Util.playAnimation(this._albumAnim, Scenes.Common.Util.AnimationKey.kOff);
					}
				}

				/// <summary>
				/// These explicit interface members only forward to the inherited members of the
				/// same names, so callers holding IMemberScrollViewList reach the same state.
				/// </summary>
				void Member.MemberScrollViewList.IMemberScrollViewList.extCommit()
				{
					this.extCommit();
				}

				void Member.MemberScrollViewList.IMemberScrollViewList.toggleOrder()
				{
					this.toggleOrder();
				}

				Member.MemberScrollViewList Member.MemberScrollViewList.IMemberScrollViewList.main
				{
					get
					{
						return this.main;
					}
					set
					{
						this.main = value;
					}
				}

				System.Collections.Generic.Dictionary<string, global::Common.Data.Server.Common.HaveCardListData> Member.MemberScrollViewList.IMemberScrollViewList.have
				{
					get
					{
						return this.have;
					}
					set
					{
						this.have = value;
					}
				}

				int Member.MemberScrollViewList.IMemberScrollViewList.sortIndex
				{
					get
					{
						return this.sortIndex;
					}
					set
					{
						this.sortIndex = value;
					}
				}

				System.Collections.Generic.List<global::Common.Data.Server.Common.HaveCardListData> Member.MemberScrollViewList.IMemberScrollViewList.fixSortData
				{
					get
					{
						return this.fixSortData;
					}
				}

				MenuGameObject Member.MemberScrollViewList.IMemberScrollViewList.mgo
				{
					get
					{
						return this.mgo;
					}
				}

				Member.MemberScrollViewList.MemberScrollViewListExtract Member.MemberScrollViewList.IMemberScrollViewList.extract
				{
					get
					{
						return this.extract;
					}
				}

				Member.MemberScrollViewList.MemberScrollViewListWindow.openType Member.MemberScrollViewList.IMemberScrollViewList.openType
				{
					get
					{
						return this.openType;
					}
				}

				int Member.MemberScrollViewList.IMemberScrollViewList.count
				{
					get
					{
						return this.count;
					}
					set
					{
						this.count = value;
					}
				}

				/// <summary>
				/// One album row. Its rank fields use 1 and 2 for owned cards and 3 for unowned
				/// cards, so ascending sorts place unowned cards last.
				/// </summary>
				private class MemberScrollViewListAlbumDataClass
				{
					public int isLevel
					{
						get;
						set;
					}

					public int isIntimacy
					{
						get;
						set;
					}

					public byte elements
					{
						get;
						set;
					}

					public int isChanged
					{
						get;
						set;
					}

					public int isGet
					{
						get;
						set;
					}

					public bool isNew
					{
						get;
						set;
					}

					public ushort id
					{
						get;
						set;
					}

					public int type
					{
						get;
						set;
					}

					public byte isMaxAwake
					{
						get;
						set;
					}

					public int elementsSort
					{
						get;
						set;
					}

					/// <summary>
					/// type is 0 when neither character flag is set, 1 when mob_chara_flag is 1,
					/// and 2 otherwise (a material character whose mob flag is not 1).
					/// </summary>
					public MemberScrollViewListAlbumDataClass(global::Common.Data.Server.CardListData val_, global::Common.Data.Server.CharaInfoListData info_)
					{
						if (info_.mob_chara_flag == 0 && info_.material_chara_flag == 0)
						{
							this.type = 0;
						}
						else if (info_.mob_chara_flag == 1)
						{
							this.type = 1;
						}
						else
						{
							this.type = 2;
						}
						// Ranks for level, intimacy, element and change are read only for owned
						// cards; unowned cards get fixed placeholder ranks below.
						this.isGet = (Scenes.Common.DataManager.isHadCard(val_.card_id) ? 1 : 2);
						if (this.isGet == 1)
						{
							// The album record is looked up by card_id turned into a string key
							// with padUShort2Str, so an owned card needs an entry under that key.
							global::Common.Data.Server.Common.CardAlbumListData cardAlbumListData = Scenes.Common.DataManager.userData.u_card_album[Scenes.Common.Util.padUShort2Str(val_.card_id, 1)];
							this.isLevel = ((cardAlbumListData.card_level_max_flag == 1) ? 1 : 2);
							this.isIntimacy = ((cardAlbumListData.intimacy_max_flag == 1) ? 1 : 2);
							this.elements = val_.card_type;
							ushort? awake_card_id = val_.awake_card_id;
							this.isChanged = ((awake_card_id != null) ? 2 : 1);
							// Type 2 rows get rank 2 for intimacy and change regardless of the
							// album data.
							if (this.type == 2)
							{
								this.isIntimacy = 2;
								this.isChanged = 2;
							}
							this.isMaxAwake = cardAlbumListData.max_awake_flag;
							this.isNew = Scenes.Common.DataManager.newCradid(val_.card_id);
						}
						else
						{
							// Unowned cards use element 4 and rank 3 everywhere, which places them
							// after every owned card. isMaxAwake and isNew keep their defaults (0
							// and false).
							this.elements = 4;
							int num = 3;
							this.isChanged = num;
							this.isIntimacy = num;
							this.isLevel = num;
						}
						this.id = val_.card_id;
						// The element value weighs 10000 per step, so rows group by element and
						// then by id. For example, card 123 with element 2 gives 20123, and
						// unowned card 123 gives 40123. The groups stay apart only while card_id
						// is below 10000.
						this.elementsSort = (int)val_.card_id + (int)this.elements * 10000;
					}

					~MemberScrollViewListAlbumDataClass()
					{
					}
				}
			}

			/// <summary>
			/// Change list. step 0 picks a card and step 2 picks the change target, and each pick
			/// ends the list through main.Destruct with a different index.
			/// </summary>
			private class MemberScrollViewListChange : MemberScrollViewListSC, IMemberScrollViewList
			{
				private const int _kMSChangeButtonIndexExt = 0;

				private const int _kMSChangeButtonIndexAll = 1;

				private const int _kMSChangeButtonIndexLimit = 2;

				protected Member.MemberChange _use;

				/// <summary>
				/// Toggled by the right button. When true and step is not 2, AddExtQuery drops
				/// every card for which ExtChangeTarget returns true.
				/// </summary>
				private bool _isAddExt;

				public MemberScrollViewListChange()
				{
				}

				/// <summary>
				/// The setter casts, so assigning any IMember that is not a MemberChange throws
				/// InvalidCastException.
				/// </summary>
				public Member.IMember useClass
				{
					set
					{
						this._use = (Member.MemberChange)value;
					}
				}

				/// <summary>
				/// Ctrl_Btn02 fills slot 0 and Ctrl_Btn01 fills slot 1, both with the same last
				/// argument 3. The button ClickAction ignores the type, so either button toggles
				/// the filter. The filter starts off.
				/// </summary>
				public override void awake()
				{
					this.Awake("Member_03ChangeList");
					this._buttonActionList = new Member.MemberScrollViewList.MemberScrollViewListSC.MemberScrollViewLisInnerButtonActionClass[2];
					base.SetRightButtonAction("Ctrl_Btn02", 0, 3);
					base.SetRightButtonAction("Ctrl_Btn01", 1, 3);
					this._isAddExt = false;
				}

				/// <summary>
				/// Button visibility is set first so the correct toggle shows. The second Init
				/// argument is 1 only at step 2 when the chosen card's character has mob_chara_flag
				/// 1; otherwise it is 0. The title switches once step leaves 0.
				/// </summary>
				public override void init()
				{
					this.SwtichButtonActive();
					int i = 0;
					if (this._use.value.step == 2 && Scenes.Common.DataManager.cardNoToCharaInfo(this._use.value.getCardNo).mob_chara_flag == 1)
					{
						i = 1;
					}
					this.Init((this._use.value.step != 0) ? "Title_03Chang03" : "Title_03Chang02", i);
					this.root.SetCoinInfo(this._mgoRightPanel.gameObj, 0u);
				}

				public override void initAnimationAfter()
				{
					this.root.menuCommon.oneLineInfoPlay((this._use.value.step != 0) ? "MemberChangeTarget" : "MemberChangeSelect", null, null);
				}

				/// <summary>
				/// At step 0 this calls Destruct(0, true); at any other step it calls Destruct(1,
				/// false).
				/// </summary>
				public override void backAction()
				{
					int index;
					if (this._use.value.step == 0)
					{
						index = 0;
					}
					else
					{
						index = 1;
					}
					int num = index;
					this.main.Destruct(num, num == 0);
				}

				/// <summary>
				/// At step 0 a card is clickable only when ExtChangeTarget returns false. At later
				/// steps it is clickable only when the item is not already masked. Tour items are
				/// never clickable. Setting type 0 is what lets the item ClickAction act on the
				/// tap; every other item is masked, and tour items also get the tour marker.
				/// </summary>
				public override void createCallBack(UnityEngine.GameObject obj_, int index_)
				{
					base.createCallBack(obj_, index_);
					global::Common.Data.Server.Common.HaveCardListData data = this.fixSortData[index_];
					Member.MemberScrollViewList.MemberScrollViewListSC.MemberScrollViewLisInnerActionClass memberScrollViewLisInnerActionClass = this.main._viewActionList[obj_.GetInstanceID()];
					bool flag = true;
					if (this._use.value.step == 0)
					{
						flag = this.ExtChangeTarget(data);
					}
					else if (!memberScrollViewLisInnerActionClass.isMask)
					{
						flag = false;
					}
					if (!flag && !memberScrollViewLisInnerActionClass.isTour)
					{
						memberScrollViewLisInnerActionClass.type = 0;
						Scenes.Common.Util.attachClickEventToObject(memberScrollViewLisInnerActionClass.obj, new EventDelegate.Callback(memberScrollViewLisInnerActionClass.action));
					}
					else
					{
						this.root._cardInfo.mask();
						if (memberScrollViewLisInnerActionClass.isTour)
						{
							this.root._cardInfo.tour();
						}
					}
				}

				public override void destruct()
				{
					base.destruct();
					this._use = null;
				}

				/// <summary>
				/// The lambda captures this and LINQ defers it, so ExtChangeTarget reads maskList
				/// when the query is enumerated, not when this filter is added.
				/// </summary>
				protected override void AddExtQuery(ref System.Collections.Generic.IEnumerable<global::Common.Data.Server.Common.HaveCardListData> query_)
				{
					if (this._isAddExt)
					{
						if (this._use.value.step != 2)
						{
							query_ = System.Linq.Enumerable.Where<global::Common.Data.Server.Common.HaveCardListData>(query_, (re => !this.ExtChangeTarget(re)));
						}
					}
				}

				/// <summary>
				/// Only type 0 items act. At step 1 a type 0 tap just plays the click sound, with
				/// no pick and no Destruct.
				/// </summary>
				protected override void ClickAction(Member.MemberScrollViewList.MemberScrollViewListSC.MemberScrollViewLisInnerActionClass act_)
				{
					if (!this.root.ToggleTouch(true))
					{
						return;
					}
					int type = act_.type;
					if (type != 0)
					{
					}
					else
					{
						if (this._use.value.step != 0)
						{
							if (this._use.value.step == 2)
							{
								this._use.value.getChangeTarget = act_.cardNo;
								this.main.Destruct(3, false);
							}
						}
						else
						{
							this._use.value.getCardNo = act_.cardNo;
							this.main.Destruct(1, false);
						}
						Scenes.Common.ResidentCueManager.clickPlay();
					}
				}

				/// <summary>
				/// The order matters: flip the flag, update the buttons, re-run extraction with the
				/// current index so AddExtQuery sees the new flag, rebuild main, then set kBreak.
				/// </summary>
				protected override void ClickAction(Member.MemberScrollViewList.MemberScrollViewListSC.MemberScrollViewLisInnerButtonActionClass act_)
				{
					if (!this.root.ToggleTouch(true))
					{
						return;
					}
					this._isAddExt = !this._isAddExt;
					this.SwtichButtonActive();
					Scenes.Common.ResidentCueManager.clickPlay();
					this.extraction(this._extractionIndex);
					this.main.Initialize(true);
					this.main._process = Member.MemberScrollViewList.ViewProcess.kBreak;
				}

				/// <summary>
				/// At step 0 exactly one toggle shows: slot 0 when the filter is on and slot 1 when
				/// it is off. Both are hidden at other steps. Both slots must already be filled by
				/// awake.
				/// </summary>
				private void SwtichButtonActive()
				{
					if (this._use.value.step == 0)
					{
						this._buttonActionList[0].obj.SetActive(this._isAddExt);
						this._buttonActionList[1].obj.SetActive(!this._isAddExt);
					}
					else
					{
						this._buttonActionList[0].obj.SetActive(false);
						this._buttonActionList[1].obj.SetActive(false);
					}
				}

				/// <summary>
				/// The default result is true, which masks the card in createCallBack. Only a
				/// non-material character card with awake_flag 1 takes its result from maskList,
				/// looked up by card_id.
				/// </summary>
				private bool ExtChangeTarget(global::Common.Data.Server.Common.HaveCardListData val_)
				{
					global::Common.Data.Client.CardStatus cardStatus = Scenes.Common.DataManager.cardInfo(new long?(val_.card_no));
					global::Common.Data.Server.CharaInfoListData charaInfoListData = Scenes.Common.DataManager.charaInfoM(cardStatus.chara_id);
					bool result = true;
					if (charaInfoListData.material_chara_flag != 1 && cardStatus.awake_flag == 1)
					{
						result = this._use.value.maskList[val_.card_id];
					}
					return result;
				}

				/// <summary>
				/// Forwarding members, the same as in the album list.
				/// </summary>
				void Member.MemberScrollViewList.IMemberScrollViewList.extCommit()
				{
					this.extCommit();
				}

				void Member.MemberScrollViewList.IMemberScrollViewList.toggleOrder()
				{
					this.toggleOrder();
				}

				Member.MemberScrollViewList Member.MemberScrollViewList.IMemberScrollViewList.main
				{
					get
					{
						return this.main;
					}
					set
					{
						this.main = value;
					}
				}

				System.Collections.Generic.Dictionary<string, global::Common.Data.Server.Common.HaveCardListData> Member.MemberScrollViewList.IMemberScrollViewList.have
				{
					get
					{
						return this.have;
					}
					set
					{
						this.have = value;
					}
				}

				int Member.MemberScrollViewList.IMemberScrollViewList.sortIndex
				{
					get
					{
						return this.sortIndex;
					}
					set
					{
						this.sortIndex = value;
					}
				}

				System.Collections.Generic.List<global::Common.Data.Server.Common.HaveCardListData> Member.MemberScrollViewList.IMemberScrollViewList.fixSortData
				{
					get
					{
						return this.fixSortData;
					}
				}

				MenuGameObject Member.MemberScrollViewList.IMemberScrollViewList.mgo
				{
					get
					{
						return this.mgo;
					}
				}

				Member.MemberScrollViewList.MemberScrollViewListExtract Member.MemberScrollViewList.IMemberScrollViewList.extract
				{
					get
					{
						return this.extract;
					}
				}

				Member.MemberScrollViewList.MemberScrollViewListWindow.openType Member.MemberScrollViewList.IMemberScrollViewList.openType
				{
					get
					{
						return this.openType;
					}
				}

				int Member.MemberScrollViewList.IMemberScrollViewList.count
				{
					get
					{
						return this.count;
					}
					set
					{
						this.count = value;
					}
				}
			}

			private partial class MemberScrollViewListGraduate : MemberScrollViewListSC, IMemberScrollViewList
			{
				private const int _kGraduateButtonIndexClear = 0;

				private const int _kGraduateButtonIndexDecide = 1;

				private const int _kGraduateButtonIndexLimit = 2;

				private Member.MemberGraduate _use;

				/// <summary>
				/// Set after the decide window opens. The next init keeps the current extraction
				/// index instead of 0, and initAnimationAfter skips the info line once and then
				/// clears the flag.
				/// </summary>
				private bool _isReturnGraduate;

				public MemberScrollViewListGraduate()
				{
				}

				public Member.IMember useClass
				{
					set
					{
						this._use = (Member.MemberGraduate)value;
					}
				}

				/// <summary>
				/// Slot 0 gets type 0 (clear) and slot 1 gets type 1 (decide), matching the cases
				/// in the button ClickAction. The badge master becomes the first badge, in
				/// dictionary enumeration order, whose op_date to ed_date range dayActive accepts.
				/// If m_badge is null or no badge is active, _badgeMaster is left as it was.
				/// </summary>
				public override void awake()
				{
					this.Awake("Member_04GraduateList");
					this._buttonActionList = new Member.MemberScrollViewList.MemberScrollViewListSC.MemberScrollViewLisInnerButtonActionClass[2];
					base.SetRightButtonAction("Ctrl_Btn02", 0, 0);
					base.SetRightButtonAction("Ctrl_Btn01", 1, 1);
					if (Scenes.Common.DataManager.basicInfoData.master.m_badge != null)
					{
						System.Collections.Generic.IEnumerable<global::Common.Data.Server.BadgeListData> values = Scenes.Common.DataManager.basicInfoData.master.m_badge.Values;
						foreach (global::Common.Data.Server.BadgeListData value in System.Linq.Enumerable.Where<global::Common.Data.Server.BadgeListData>(values, (re => Scenes.Common.TimeManager.dayActive(re.op_date, re.ed_date))))
						{
							base._badgeMaster = value;
							break;
						}
					}
					this._isReturnGraduate = false;
				}

				public override void init()
				{
					this.Init("Title_04Graduate", this._isReturnGraduate ? this._extractionIndex : 0);
					this.RegenerateSelect();
				}

				public override void initAnimationAfter()
				{
					if (!this._isReturnGraduate)
					{
						this.root.menuCommon.oneLineInfoPlay("MemberGraduate", null, null);
					}
					this._isReturnGraduate = false;
				}

				/// <summary>
				/// Clearing the flag first makes a later init start again from extraction index 0.
				/// </summary>
				public override void backAction()
				{
					this._isReturnGraduate = false;
					base.backAction();
				}

				/// <summary>
				/// An unmasked item is passed to isSetSelectNumberTarget with graduateList, 24 and
				/// true. The item gets a click handler only when that returns false and it is not a
				/// tour item; otherwise it is masked, and tour items also get the tour marker.
				/// </summary>
				public override void createCallBack(UnityEngine.GameObject obj_, int index_)
				{
					base.createCallBack(obj_, index_);
					global::Common.Data.Server.Common.HaveCardListData data = this.fixSortData[index_];
					global::Common.Data.Client.CardStatus cardStatus = Scenes.Common.DataManager.cardInfo(new long?(data.card_no));
					global::Common.Data.Server.CharaInfoListData charaInfoListData = Scenes.Common.DataManager.charaInfoM(cardStatus.chara_id);
					Member.MemberScrollViewList.MemberScrollViewListSC.MemberScrollViewLisInnerActionClass memberScrollViewLisInnerActionClass = this.main._viewActionList[obj_.GetInstanceID()];
					bool flag = true;
					if (!memberScrollViewLisInnerActionClass.isMask)
					{
						flag = isSetSelectNumberTarget(this._use.value.graduateList, memberScrollViewLisInnerActionClass, 24, true);
					}
					if (!flag && !memberScrollViewLisInnerActionClass.isTour)
					{
						Scenes.Common.Util.attachClickEventToObject(memberScrollViewLisInnerActionClass.obj, new EventDelegate.Callback(memberScrollViewLisInnerActionClass.action));
					}
					else
					{
						this.root._cardInfo.mask();
						if (memberScrollViewLisInnerActionClass.isTour)
						{
							this.root._cardInfo.tour();
						}
					}
				}

				/// <summary>
				/// Drops the MemberGraduate reference after the base cleanup, so useClass must be
				/// assigned again before reuse.
				/// </summary>
				public override void destruct()
				{
					base.destruct();
					this._use = null;
				}

				/// <summary>
				/// Toggles the tapped card number in graduateList, adding it if absent and removing
				/// it if present, then redraws the selection. kBreak is set before the list
				/// changes.
				/// </summary>
				protected override void ClickAction(Member.MemberScrollViewList.MemberScrollViewListSC.MemberScrollViewLisInnerActionClass act_)
				{
					if (!this.root.ToggleTouch(true))
					{
						return;
					}
					this.main._process = Member.MemberScrollViewList.ViewProcess.kBreak;
					if (!this._use.value.graduateList.Contains(act_.cardNo))
					{
						this._use.value.graduateList.Add(act_.cardNo);
					}
					else
					{
						this._use.value.graduateList.Remove(act_.cardNo);
					}
					this.RegenerateSelect();
					Scenes.Common.ResidentCueManager.clickPlay();
				}

				/// <summary>
				/// Type 0 empties the selection through value.clear, redraws it, sets kBreak and
				/// plays the cancel sound. Type 1 opens the decide window and marks the return so
				/// init keeps the extraction index. Other types do nothing.
				/// </summary>
				protected override void ClickAction(Member.MemberScrollViewList.MemberScrollViewListSC.MemberScrollViewLisInnerButtonActionClass act_)
				{
					if (!this.root.ToggleTouch(true))
					{
						return;
					}
					int type = act_.type;
					if (type != 0)
					{
						if (type != 1)
						{
						}
						else
						{
							this._use.windowInit();
							this._use.viewFromWindow();
							this._isReturnGraduate = true;
						}
					}
					else
					{
						this._use.value.clear();
						this.RegenerateSelect();
						this.main._process = Member.MemberScrollViewList.ViewProcess.kBreak;
						Scenes.Common.ResidentCueManager.cancellPlay();
					}
				}
			}
		}
	}
}

/*
 * Builds the album tab of the member menu from every server card whose open date has passed. awake
 * allocates the lists, sets a default sort and wires the right-panel button, so it must run before
 * init. init wraps each card in an album data object, counts cards per type and in total, and
 * shows how many the user owns against that total. extraction filters and sorts the list into
 * _fixSort. createCallBack reads _fixSort by row index to draw each card icon, mask it and attach
 * tap handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Member
{
	/// <summary>
	/// メンバー(フレンズ)メニュー
	/// </summary>
	public partial class Member : SubMenuCommon
	{
		private partial class MemberScrollViewList
		{
			//アルバム
			private partial class MemberScrollViewListAlbum : MemberScrollViewListSC, IMemberScrollViewList
			{
				/// <summary>
				/// Three-state flag values that fields such as isGet and isIntimacy are compared
				/// against. _kNullValue is also the "all cards" extraction type and the index of
				/// the total slot in _extDataCount.
				/// </summary>
				private const int _kTrueValue = 1;
				private const int _kFalseValue = 2;
				private const int _kNullValue = 3;

				/// <summary>
				/// Card type codes, also used as extraction types and as indices into
				/// _extDataCount. Any type other than the first two is counted and filtered as
				/// material.
				/// </summary>
				private const int _kCardTypeIchu = 0;
				private const int _kCardTypeMob = 1;
				private const int _kCardTypeMaterial = 2;

				/// <summary>
				/// Slot in _buttonActionList, which awake sizes to one entry.
				/// </summary>
				private const int _kActionIndexRewardOpen = 0;

				private MemberAlbum _use;
				private List<uint> _sortCardInfo;
				private int[] _extDataCount;

				private List<MemberScrollViewListAlbumDataClass> _albumDataList;
				private List<MemberScrollViewListAlbumDataClass> _fixSort;

				private UnityEngine.Animator _albumAnim;

				public IMember useClass { set { _use = (MemberAlbum)value; } }

				//use initialized process~.
				public override void awake()
				{

					Awake(/*prefab*/"Member_06AlbumList");

					_sortCardInfo = new List<uint>();
					// Four slots: indices 0–2 hold per-type counts and index 3 holds the count of
					// all listed cards.
					_extDataCount = new int[_kNullValue + 1];
					_albumDataList = new List<MemberScrollViewListAlbumDataClass>();
					_fixSort = new List<MemberScrollViewListAlbumDataClass>();

					//default value
					SortStruct sd = sortData;
					// The list starts sorted by id.
					sd.sort = (byte)iChuCommon.MemberSuportSortWindow.sortType.id;
					sortData = sd;

					//ボタンアクションギミック構築
					_buttonActionList = new MemberScrollViewListSC.MemberScrollViewLisInnerButtonActionClass[1];
					SetRightButtonAction("Ctrl_Btn01", _kActionIndexRewardOpen, 0);

					//albumNewIcon
					_albumAnim = Util.getChildComp<UnityEngine.Animator>(_mgoRightPanel.gameObj, "Ctrl_NewIcon/NewIcon");

				}

				public override void init()
				{

					_albumDataList.Clear();
					// Counts are reset so that calling init again does not add onto old totals.
					for (int i = 0; i < _extDataCount.Length; i++) _extDataCount[i] = 0;
					foreach (global::Common.Data.Server.CardListData serCDat in DataManager.lowFrequencyData.m_card.Values)
					{				
						// Cards whose open date has not been reached are left out of both the list
						// and every count.
						if (!TimeManager.overStartDay(serCDat.op_date)) continue;
						global::Common.Data.Server.CharaInfoListData serCHDat = DataManager.cardIdToCharaInfo(serCDat.card_id);
						MemberScrollViewListAlbumDataClass ad = new MemberScrollViewListAlbumDataClass(serCDat,serCHDat);
						if (ad.type == _kCardTypeIchu)
						{
							_extDataCount[_kCardTypeIchu]++;
						}
						else if (ad.type == _kCardTypeMob)
						{
							_extDataCount[_kCardTypeMob]++;
						}
						else
						{
							_extDataCount[_kCardTypeMaterial]++;
						}
						// Each card is also added to the total, so 5 ichu, 3 mob and 2 other cards
						// give 10 in slot 3.
						_extDataCount[_kNullValue]++;
						_albumDataList.Add(ad);
					}

					Init(/*title prefab*/"Title_06Album", /*extraction type*/0);

					Util.setUILabelTextFromString(_mgoRightPanel.gameObj, "Ctrl_Info01/LabelS_IchuValue", Util.padInt2Str(DataManager.userData.u_card_album.Count, 1));
					Util.setUILabelTextFromString(_mgoRightPanel.gameObj, "Ctrl_Info01/LabelS_IchuValueMax", Util.padInt2Str(_extDataCount[_kNullValue], 1));

					_sortCardInfo.Clear();

					// The display starts on the all-cards extraction.
					SetExtTablDisplay((int)_kNullValue);

				}

				public override void initAnimationAfter()
				{

					root.menuCommon.oneLineInfoPlay("MemberAlbum", null, null);

				}

				public override void extraction(int type_)
				{

					IEnumerable<MemberScrollViewListAlbumDataClass> extAlbumData = null;
					openType = MemberScrollViewListWindow.openType.kAlbum;

					switch (type_)
					{

						case _kCardTypeIchu:
							{
								extAlbumData = _albumDataList.Where(re => re.type == _kCardTypeIchu);
							}
							break;
						case _kCardTypeMob:
							{
								extAlbumData = _albumDataList.Where(re => re.type == _kCardTypeMob);
							}
							break;
						case _kCardTypeMaterial:
							{
								// Material matches every type that is neither ichu nor mob, the
								// same rule as the else branch in init, so the per-type counts
								// match the filtered lengths.
								extAlbumData = _albumDataList.Where(re => re.type != _kCardTypeIchu && re.type != _kCardTypeMob);
							}
							break;
						case (int)_kNullValue:
							{
								extAlbumData = _albumDataList.Select(re => re);
							}
							break;

					}

					// SetSort may replace the sequence through the ref. The loop below then copies
					// the sorted order into _fixSort for createCallBack.
					SetSort(ref extAlbumData);

					_fixSort.Clear();
					foreach (MemberScrollViewListAlbumDataClass data in extAlbumData)
						_fixSort.Add(data);

					main.LinkPanelActive(type_);

					_sortOrderSprite.spriteName = "Member_BtnSort_" + Util.padByte2Str(sortData.order, 1);
					_sortOrderLabel.text = main._sortWindow.sortAlbumString[(int)sortData.sort];

					_extractionIndex = type_;

					// The row count comes from the tally made in init rather than from
					// _fixSort.Count. Both agree because the filters mirror init's classification.
					count = _extDataCount[_extractionIndex];

				}

				public override void createCallBack(UnityEngine.GameObject obj_, int index_)
				{

					UnityEngine.GameObject linkObj = Util.getChild(obj_, _kMSLinkObjectName);

					UnityEngine.GameObject cardIconBase = Util.getChild(linkObj, "CardIcon_Base");
					UnityEngine.GameObject cardIconInfo = Util.getChild(linkObj, "CardIcon_Info");

					MemberScrollViewListAlbumDataClass data = _fixSort[index_];
					global::Common.Data.Client.CardStatus sendStatus = DataManager.cardIdToInfo(data.id);

					root._cardInfo.set(cardIconInfo, cardIconBase, false);
					// writeId stays 0 for cards the user does not own, so their icon and frame are
					// requested with id 0 and they get no tap handlers.
					ushort writeId = 0;
					if (data.isGet == _kTrueValue)
					{
						writeId = data.id;
						root._cardInfo.maxChange(data.elements, data.isMaxAwake);
						if (data.isIntimacy == _kTrueValue)
						{
							root._cardInfo.intimacy(data.elements, writeId, sendStatus.intimacy_max);
						}
						root._cardInfo.uniqueSd(sendStatus.rarity, sendStatus.card_id);
					}

					main.SetBaseFrameTextureFromCardId(cardIconBase, writeId);
					root._cardInfo.albumNo(data.id);
					root._cardInfo.newGet(DataManager.newCradid(data.id));
					IconTextureRead(cardIconBase, writeId);

					// The cell is dimmed when the card fails the active sort's criterion. For
					// example, sorting by the lovely element (1) masks cards whose elements value
					// is 2 or 3. Sort types not listed leave every cell unmasked.
					bool mask = false;
					switch (sortData.sort)
					{
						case (byte)iChuCommon.MemberSuportSortWindow.sortType.rarity:
							mask = !(data.isLevel == _kTrueValue);
							break;
						case (byte)iChuCommon.MemberSuportSortWindow.sortType.intimacy:
							mask = !(data.isIntimacy == _kTrueValue);
							break;
						case (byte)iChuCommon.MemberSuportSortWindow.sortType.elementsLovely:
							mask = !(data.elements == 1);
							break;
						case (byte)iChuCommon.MemberSuportSortWindow.sortType.elementscCool:
							mask = !(data.elements == 2);
							break;
						case (byte)iChuCommon.MemberSuportSortWindow.sortType.elementsPop:
							mask = !(data.elements == 3);
							break;
						case (byte)iChuCommon.MemberSuportSortWindow.sortType.winner:
							mask = !(data.isChanged == _kTrueValue);
							break;
						case (byte)iChuCommon.MemberSuportSortWindow.sortType.get:
							mask = !(data.isGet == _kTrueValue);
							break;
					}

					MemberScrollViewListSC.MemberScrollViewLisInnerActionClass sa = null;
					int index = obj_.GetInstanceID();
					// Action objects are cached in main._viewActionList by writeId, so every
					// unowned cell shares the one entry under key 0.
					if (!main._viewActionList.ContainsKey(writeId))
					{
						sa = new MemberScrollViewListSC.MemberScrollViewLisInnerActionClass(this);
						sa.longType = 1;
						main._viewActionList.Add(writeId, sa);
					}
					else
					{
						sa = main._viewActionList[writeId];
					}

					// Handlers are cleared first because cells are reused for other cards. They
					// are then reattached only when the row shows an owned card.
					Util.attachClickEventToObject(linkObj, null);
					Util.attachLongPressEventToObject(linkObj, null);
					sa.cardId = writeId;
					if (writeId != 0)
					{
						Util.attachClickEventToObject(linkObj, sa.longPress);
						Util.attachLongPressEventToObject(linkObj, sa.longPress);
					}

					if (mask) root._cardInfo.mask();

				}


				public override void destruct()
				{

					base.destruct();

					// _fixSort and _extDataCount are set to null here. init reads _extDataCount,
					// so awake must run again before the next init.
					_albumDataList.Clear();
					_fixSort.Clear();
					_fixSort = null;
					_extDataCount = null;
					_use = null;

				}

				public override void afterActive()
				{
					// The album "new" icon is refreshed each time the list becomes active.
					SetAlbumNewIcon();
				}

			}

		}

	}

}

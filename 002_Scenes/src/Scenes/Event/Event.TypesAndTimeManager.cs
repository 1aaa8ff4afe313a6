/*
 * Fills the event tour's unit selection panel and tracks which event is currently running.
 * UnitListCreate rebuilds one unit's card icons, stats and leader skill name. ClickAction fills an
 * entry request, and SubmitEndAction either fetches user data or moves on to the map.
 * EventTimeManager is a lazily created shared instance that scans four event master tables. It
 * picks the newest event that has already opened to set the badge type and EventRapData.sceneType,
 * and remembers the next one to open so that update() can recompute once that event starts.
 */
using Common.Data.Server;
using Common.RapData;
using Scenes.Common;
using Scenes.Menu;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common.Scroll;

namespace Scenes.Event
{
	public partial class Event : SubMenuCommon
	{
		public enum outClass
		{
			kNone,
			kLive,
			kSupport
		}

		public enum jackComsumeType
		{
			kDefault,
			kHalf,
			kFriendPt
		}

		private enum overStep
		{
			kLesson,
			kGrad,
			kShop,
			kTeam,
			kBuyDisc,
			kHome,
			kNone,
		}

		private interface IEvent
		{
			Event main { get; set; }

			void subStart();

			IEnumerator subSceneInit();

			IEnumerator subSceneTerminate();

			void subDestory();

			void update();

			void backButtonAcitonFunc();
		}

		private partial class EventTour : IEvent
		{
			private interface IEventTour
			{
				EventTour main { get; set; }

				void awake();
				void init();
				void update();
				void backAction();
				IEnumerator<bool> terminate();
				void active(bool active_);
			}

			private partial class EventTourUnitSelect : EventTourSC
			{
				// ユニットリスト作成
				private void UnitListCreate(int idx_, GameObject obj_)
				{
					// 現在選曲中ユニットオブジェクト所得
					GameObject nowSelObj = Util.getChild(obj_, "Obj01");
					// 現在選曲中ユニットデータ所得
					UnitIdData nowUnit = _unitList[idx_ - 1];

					// ユニットの属性カード数
					int cardMax = 0;

					// ユニットに所属するカード情報
					List<long?> cardCodeList = new List<long?>();
					long? cardCode = 0;

					// ユニットナンバーでカードを所持しているかの確認
					for (int i = 1; i <= 6; ++i)
					{
						// Reads the fields named card_no_ plus the padded slot number 1 to 6 by
						// reflection, and keeps only the slots that are not null, so cardMax
						// counts the filled slots.
						cardCode = (long?)_unitClassType.GetField("card_no_" + Util.padInt2Str(i, 1)).GetValue(nowUnit);
						if (cardCode != null)
						{
							cardMax += 1;
							cardCodeList.Add(cardCode);
						}
					}

					// カードアイコン ベースオブジェクトロード
					GameObject iconBaseObj = root.GetIconBase();
					GameObject iconInfoObj = root.GetIconInfo();
					// カードアイコン アニメーションオブジェクトロード
					GameObject obj03 = (GameObject)ResourceManager.load("Data/UI/Live/Live_CardIconInfo");

					// ユニットに所属しているカードの総数で、オブジェクトを取得
					GameObject iconPanel = Util.getChild(nowSelObj, "Ctrl_Chr");

					// 過去作成したオブジェクトをクリアする
					for (int i = 0; i < iconPanel.transform.childCount; ++i)
					{
						// Destroys the grandchildren, which are the icons added on the previous
						// call, and keeps the slot panels themselves.
						for (int j = 0; j < iconPanel.transform.GetChild(i).transform.childCount; ++j)
						{
							UnityEngine.Object.Destroy(iconPanel.transform.GetChild(i).transform.GetChild(j).gameObject);
						}
					}

					for (int i = 0; i < cardCodeList.Count; ++i)
					{
						// The layout depends on how many cards the unit has. With 3 cards, panels
						// come from _linkNameList[2][0..2]. With no cards the loop never runs, so
						// index cardMax - 1 is never read.
						GameObject panel = Util.getChild(iconPanel, _linkNameList[cardMax - 1][i]);
						cardCode = cardCodeList[i];

						// アイコンベースオブジェクト生成
						GameObject iconObj = NGUITools.AddChild(panel, iconBaseObj);
						GameObject iconInfo = NGUITools.AddChild(panel, iconInfoObj);

						ushort cardId = DataManager.cardInfo(cardCode).card_id;

						root._cardInfo.set(iconInfo, iconObj, false);			// ボタンを見かけ上無効にする
						// The level comes from the owned card list, keyed by the card code as a
						// string.
						root._cardInfo.level(DataManager.haveCardList[cardCode.ToString()].card_level);
						Util.getChildComp<UITexture>(iconObj, "Img_Chr").mainTexture = _textureList[cardId];		// キャラクタ画像
						Util.getChildComp<UISprite>(iconObj, "Frame").spriteName = "CardIcon_Frame_" + Util.padByte2Str(DataManager.cardInfo(cardCode).card_type, 1);	// フレーム画像

						// エフェクトアイコンオブジェクト生成
						GameObject obj = NGUITools.AddChild(panel, obj03);

						// サポートとリーダーを非表示にする
						Util.getChild(obj, "IconSup").SetActive(false);
						// The leader marker is shown only on the icon whose code equals the unit's
						// leader_card_no.
						Util.getChild(obj, "IconLeader").SetActive(nowUnit.leader_card_no == cardCode);

						// 詳細情報ボタン有効化
						root._cardInfo.tapPoint(ConstManager.kEventTour,
							main._eventData.event_id, cardId);
					}

					// ユニットネーム
					Util.getChildComp<UILabel>(nowSelObj, "Label_GroupName").text = nowUnit.unit_name;
					// 選択ユニットボタン状態切り替え
					for (int i = 1; i <= 6; ++i)
					{
						GameObject target = Util.getChild(nowSelObj, "PanelUnit" + Util.padInt2Str(i, 1));
						string spriteName = "Event_ListBase";
						if (idx_ == i)
						{
							spriteName = "Event_ListOn";
						}
						target.GetComponent<UISprite>().spriteName = spriteName;
						// Buttons past _currentunitMax are hidden, so only existing units can be
						// picked.
						target.SetActive(i <= _currentunitMax);
					}

					// カード情報表示
					uint[] _totalPower = new uint[]
					{
						DataManager.groupTotalWild(nowUnit),
						DataManager.groupTotalPop(nowUnit),
						DataManager.groupTotalCool(nowUnit)
					};

					// パワー
					for (int i = 0; i < _elementList.Length; ++i)
					{
						Util.getChildComp<UILabel>(nowSelObj, "PanelTxtType" + Util.padByte2Str(_elementList[i], 1) + "/Label_Type0Num").text = Util.padUint2Str(_totalPower[i], 1);
					}
					// 体力
					Util.getChildComp<UILabel>(nowSelObj, "PanelTxtHp/Label_HpNum").text =
						Util.padUint2Str(DataManager.groupTotalHp(nowUnit), 1);
					// スキル
					UILabel panelSkil = Util.getChildComp<UILabel>(nowSelObj, "PanelSkil/Label_SkilName");
					// The skill string id is "5" followed by the leader's padded chara id and
					// padded variation id. uint.Parse throws if the result is not numeric or does
					// not fit a uint.
					panelSkil.text =
						StringIchuManager.getString(
							uint.Parse(
								Util.replaceMulti(
									"5{0}{1}",
									Util.padUShort2Str(DataManager.cardInfo(nowUnit.leader_card_no).chara_id, 3),
									Util.padByte2Str(DataManager.cardInfo(nowUnit.leader_card_no).card_variation_id, 3))));
				}

				protected override void SubmitEndAction()
				{
					// With no server data yet, user data is fetched first. Otherwise the screen
					// moves straight to the map.
					if (main._server.data == null)
					{
						GetUserData();
					}
					else
					{
						SetRator(RatorMoveMap());
					}
				}

				protected override void ClickAction(EventTourSC.ActionButtonClass act_)
				{
					// 更新処理抜け中はボタンが押せない
					if (!root.ToggleTouch(true))
					{
						// The click is ignored while ToggleTouch(true) refuses, so no request is
						// prepared twice.
						return;
					}
					ResidentCueManager.clickPlay();

					// オススメクエストに参加する
					main._server.init(EventTourServer.eType.kEntry);

					main._server.val.set.difficulty = difficulty;
					// The scroll position is 1-based, matching UnitListCreate's idx_.
					main._server.val.set.unitNo = _unitList[_warpUnit.getScrollPos() - 1].unit_no;
					main._server.val.set.element = _fixElement;

					// The request is only prepared here. Setting kSubmit switches the state that
					// the sending step checks.
					_state = eState.kSubmit;
				}
			}
		}
	}

	// イベントタイムマネージャ
	public class EventTimeManager
	{
		private static EventTimeManager _instance;
		public byte type { get; private set; }
		private EventDateInfo _dateInfo;
		private EventDateInfo _dateNext;
		/// <summary>
		/// Open while the chosen event's end date has not passed. It is false when no event has
		/// started.
		/// </summary>
		public bool isOpen { get { return _dateInfo != null && _dateInfo.ed_date >= TimeManager.virtualNowDate(); } }
		/// <summary>
		/// True once the next event's open date has passed, meaning the cached choice is stale.
		/// </summary>
		private bool isNext { get { return _dateNext != null && _dateNext.op_date < TimeManager.virtualNowDate(); } }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private EventTimeManager()
		{
			setEventType();
		}

		/// <summary>
		/// インスタンス所得
		/// </summary>
		/// <returns> 新たに生成、又は既存のインスタンスを返す </returns>
		public static EventTimeManager getInstance()
		{
			if (_instance == null)
			{
				// Created on first use. The constructor runs setEventType immediately.
				_instance = new EventTimeManager();
			}
			return _instance;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~EventTimeManager()
		{

		}

		/// <summary>
		/// 解放
		/// </summary>
		public static void release()
		{
			// Drops the instance, so the next getInstance rebuilds it from current master data.
			_instance = null;
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public void update()
		{
			// オープン以前の場合設定
			if (!isOpen && isNext)
			{
				setEventType();
			}
		}

		/// <summary>
		/// バッジ表示処理
		/// </summary>
		public void setEventType()
		{
			// Reset first, so if no event has started, sceneType stays 255 and type stays
			// kEventDefault.
			EventRapData.sceneType = 255;
			byte tmpType = ConstManager.kEventDefault;
			List<EventDataStr> valList = new List<EventDataStr>();

			System.Type type1 = typeof(EventGroupFestivalInfoData);
			System.Type type2 = typeof(EventJackInfoData);
			System.Type type3 = typeof(EventTourInfoData);
			System.Type type5 = typeof(EventBingoInfoData);

			// 直近のイベントを取得する
			System.Action<bool> cnvSet = (isEnd_) =>
			{
				valList.Clear();
				// Collects at most one entry per table. With false it is the latest already-opened
				// event, with true the earliest future one.
				GetLastEventDataInfo(ref valList, DataManager.basicInfoData.master.m_event_jack, isEnd_);
				GetLastEventDataInfo(ref valList, DataManager.basicInfoData.master.m_event_group_fes, isEnd_);
				GetLastEventDataInfo(ref valList, DataManager.basicInfoData.master.m_event_tour, isEnd_);
				GetLastEventDataInfo(ref valList, DataManager.basicInfoData.master.m_event_bingo, isEnd_);
			};
			cnvSet(false);

			// data stays null when no event has opened, which leaves _dateInfo null and isOpen
			// false.
			EventDataStr tmp = new EventDataStr() { data = null };
			if (valList.Count > 0)
			{
				// Newest op_date first. If jack opened on day 1 and tour on day 5, tour wins,
				// giving sceneType 3 and kEventTour.
				valList.Sort(ComparisonEventDataInfoDesc);
				tmp = valList[0];
				// At most one call matches, because tmp has a single type. That call sets the
				// scene number and the event type.
				SetEvetSceneType(tmp, type1, 1, ConstManager.kEventGroupFestival, ref tmpType);
				SetEvetSceneType(tmp, type2, 2, ConstManager.kEventJack, ref tmpType);
				SetEvetSceneType(tmp, type3, 3, ConstManager.kEventTour, ref tmpType);
				SetEvetSceneType(tmp, type5, 5, ConstManager.kEventBingo, ref tmpType);
			}

			// バッジ表示フラグ設定
			type = tmpType;

			// Reuses valList for the future events. The chosen tmp was copied out before the list
			// is cleared.
			cnvSet(true);

			// 次にオープンするイベント
			_dateNext = null;
			if (valList.Count > 0)
			{
				// The earliest future open date across all four tables becomes _dateNext.
				valList.Sort(ComparisonEventDataInfoAsc);
				_dateNext = valList[0].data;
			}

			_dateInfo = tmp.data;
		}

		/// <summary>
		/// 直近のイベントを返す
		/// </summary>
		private void GetLastEventDataInfo<T>(
			ref List<EventDataStr> list_,
			Dictionary<string, T> val_,
			bool def_) where T : EventDateInfo
		{
			DateTime current = TimeManager.virtualNowDate();
			IEnumerable<T> first = null;
			if (!def_)
			{
				// Events whose op_date is at or before now, newest first. The else branch takes
				// events opening after now, earliest first.
				first = val_.Values.Where(re => current >= re.op_date).OrderByDescending(re => re.op_date);
			}
			else
			{
				first = val_.Values.Where(re => current < re.op_date).OrderBy(re => re.op_date);
			}
			if (first.Count() > 0)
			{
				// The entry records typeof(T), which is how SetEvetSceneType later recognises
				// which table it came from.
				EventDataStr _val = new EventDataStr { type = typeof(T), data = (EventDateInfo)Util.GetEnumeratorFirst(first.GetEnumerator()) };
				list_.Add(_val);
			}
		}

		/// <summary>
		/// Sorts newest first. Equal dates return 0, and List.Sort does not promise an order for
		/// ties.
		/// </summary>
		private int ComparisonEventDataInfoDesc(EventDataStr x_, EventDataStr y_)
		{
			if (x_.data.op_date > y_.data.op_date)
			{
				return -1;
			}
			if (x_.data.op_date == y_.data.op_date)
			{
				return 0;
			}
			return 1;
		}

		private int ComparisonEventDataInfoAsc(EventDataStr x_, EventDataStr y_)
		{
			if (x_.data.op_date < y_.data.op_date)
			{
				return -1;
			}
			if (x_.data.op_date == y_.data.op_date)
			{
				return 0;
			}
			return 1;
		}

		private void SetEvetSceneType(EventDataStr tmp_, Type type_, byte sceneType_, byte eventType_, ref byte ret_)
		{
			if (tmp_.type == type_)
			{
				EventRapData.sceneType = sceneType_;
				ret_ = eventType_;
			}
		}

		/// <summary>
		/// Pairs an event's date info with the master data type it was read from.
		/// </summary>
		private struct EventDataStr
		{
			public Type type;
			public EventDateInfo data;
		}
	}
}

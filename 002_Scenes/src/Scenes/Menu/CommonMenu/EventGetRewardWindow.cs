namespace Scenes.Menu.CommonMenu
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	using global::Common.Data.Server;
	using global::Common.Data.Server.Common;
	using Scenes.Common;

	using ItemList = global::Common.Data.Server.Common.ItemList;
	using CardAlbumRewardListData = global::Common.Data.Server.CardAlbumRewardListData;

	/// <summary>
	/// A one-shot reward popup: call init, then open, and after the window closes through button 4,
	/// the next call to open returns true.
	/// </summary>
	public class EventGetRewardWindow : MonoBehaviour
	{
		private enum eStep
		{
			kOpen = 0,
			kWait,
			kFinish
		}

		public enum titleType
		{
			kNone = 0,

			kEventGrpFes,
			kEventSign, // イベント看板
			kEventJackBreak,
			kEventJackJoin,
			kResultFavo,
			kAlbumReward,
			kTutorial,
			kEventTourClear,
			kScoutReward,
			kEventBingoMacaroon,
			kEventBingoAllReward,
			kEventBingoReward,
			kSelectiveGiftReward
		}

		/// <summary>
		/// Normalises the different server reward records into a single type/icon/variation/num/id
		/// shape for display.
		/// </summary>
		public class EventGetRewardClass
		{
			public EventGetRewardClass(EventSignRewardGrid object_)
			{
				set(object_.reward_type, object_.reward_icon_id, object_.reward_icon_v_id, object_.reward_num, object_.reward_card_id);
			}

			public EventGetRewardClass(EventPointRewardData object_)
			{
				set(object_.reward_type, object_.reward_icon_id, object_.reward_icon_v_id, object_.reward_num, object_.reward_card_id);
			}

			public EventGetRewardClass(CardAlbumRewardListData object_)
			{
				set(object_.reward_type, object_.reward_icon_id, object_.reward_icon_v_id, object_.reward_num, object_.reward_card_id);
			}

			/// <summary>
			/// ItemList has no separate icon field, so type is used as the icon, variation is fixed
			/// at 1 and id carries the item id.
			/// </summary>
			public EventGetRewardClass(ItemList object_)
			{
				set(object_.type, object_.type, 1, object_.num, object_.id);
			}

			public EventGetRewardClass(byte type_, byte icon_, byte variation_, uint num_, ushort? card_)
			{
				set(type_, icon_, variation_, num_, card_);
			}

			public byte type { get; private set; }
			public byte icon { get; private set; }
			public byte variation { get; private set; }
			public uint num { get; private set; }
			public ushort? id { get; private set; }

			private void set(byte type_, byte icon_, byte variation_, uint num_, ushort? card_)
			{
				this.type		= type_;
				this.icon		= icon_;
				this.variation	= variation_;
				this.num		= num_;
				this.id			= card_;
			}
		}

		public class EventGetRewardStringClass
		{
			public EventGetRewardStringClass() {}

			public LSE.enStr card { get; set; }
			public LSE.enStr coins { get; set; }
			public LSE.enStr friend { get; set; }
			public LSE.enStr other { get; set; }

			public string replaceCard { get; set; }
			public string replaceCoins { get; set; }
			public string replaceFriend { get; set; }
			public string replaceBadge { get; set; }
			public string replaceOther { get; set; }

			/// <summary>
			/// Fills {0}..{n-1} from array_, then shifts any higher placeholders down to start at
			/// {0}. Example: with two args, "{0}{1}{2}{3}" becomes "ab{0}{1}" for a later fill.
			/// </summary>
			public static string ReplaceStringTemplate(string txt_, params string[] array_)
			{
				string result = Scenes.Common.Util.replaceMulti(txt_, array_);

				int len = array_.Length;
				int i = 0;
				while (true)
				{
					// The search starts at array_.Length and stops at the first index not found in
					// txt_, so a gap stops the renumbering.
					string str = String.Format(@"{{{0}}}", Scenes.Common.Util.padInt2Str(len, 1));
					len++;

					// 無かったら終了
					if (txt_.IndexOf(str) < 0) break;

					string str2 = String.Format(@"{{{0}}}", Scenes.Common.Util.padInt2Str(i, 1));
					i++;

					result = result.Replace(str, str2);
				}

				return result;
			}
		}

		private const string					_kWindowKey = @"EventGetReward";

		private GameObject						_pref;
		private bool							_sequeEnd = false;
		private eStep							_step = eStep.kOpen;
		private eStep							_next = eStep.kOpen;
		private Dictionary<int, System.Action>	_dicOpen;
		private byte							_itemIcon;
		private byte							_itemVariation;
		private string							_titleOpen;
		private string							_messageOpen;
		private System.Action					_closedAction;
		private EventGetRewardClass				_data;

		private void Awake()
		{
			this._dicOpen	= new Dictionary<int, Action>();

			// Key 4 is the window's close button; it is the only action that sets _next to
			// kFinish, so only this path ends the sequence.
			this._dicOpen.Add(4, () =>
			{
				this.Close();
				this._next = eStep.kFinish;
			});

			this._pref = Resources.Load<GameObject>(@"Data/UI/MenuCmn/MenuCmn_LinkWinM_GetItem");
			// Kept disabled, so Unity never calls Update on it; the flow runs only through open
			// and CloseAction.
			this.enabled = false;
		}

		public void init(EventGetRewardClass data_, titleType type_, string bodyMessage_, System.Action closeAction_ = null, bool special_ = false)
		{
			// A titleType with no case, such as kNone, kEventJackBreak's neighbours not listed or
			// any new value, keeps the dummy title.
			LSE.enStr titleStr = LSE.enStr.System_Dummy_01;
			switch (type_)
			{
			case titleType.kEventGrpFes		: titleStr = LSE.enStr.Event_Event_Reward_WindowTitle; break;
			case titleType.kEventSign		: 
				if (!special_)	{ titleStr = LSE.enStr.Event_Event_Sign_WindowTitle_01; } 
				else			{ titleStr = LSE.enStr.Event_Event_Sign_WindowTitle_02; }
				break;
			case titleType.kResultFavo		: titleStr = LSE.enStr.Result_Result_Reward_WindowTitle; break;
			case titleType.kAlbumReward		: titleStr = LSE.enStr.Member_Member_AlbumReward_WindowTitle; break;
			case titleType.kTutorial		: titleStr = LSE.enStr.Tutorial_Tutorial_WindowTitle_06; break;
			case titleType.kEventJackBreak	: titleStr = LSE.enStr.Event_Event_Jack_WindowTitle_02; break;
			case titleType.kEventJackJoin	: titleStr = LSE.enStr.Event_Event_Jack_WindowTitle_07; break;
			case titleType.kEventTourClear	: titleStr = LSE.enStr.Event_Event_Tour_WindowTitle_06; break;
			case titleType.kScoutReward		:
				if (special_)	{ titleStr = LSE.enStr.Scout_Scout_PrivilegeOver_WindowTitle; }
				else			{ titleStr = LSE.enStr.Scout_Scout_Privilege_WindowTitle; } 
				break;
			case titleType.kEventBingoMacaroon : titleStr = LSE.enStr.Shop_Shop_Macaroon_Exchange_WindowTitle; break;
			case titleType.kEventBingoAllReward: titleStr = LSE.enStr.Event_Event_Bingo_WindowTitle_14; break;
			case titleType.kEventBingoReward   : titleStr = LSE.enStr.Event_Event_Bingo_WindowTitle_13; break;
			case titleType.kSelectiveGiftReward: titleStr = LSE.enStr.Shop_Shop_GorgeousGetCard_WindowTitle; break;
			}
			this._titleOpen	= StringIchuManager.getString(titleStr);
			this.init(data_, bodyMessage_, closeAction_);
		}

		public void init(EventGetRewardClass data_, string title_, string bodyMessage_, System.Action closeAction_ = null)
		{
			this._titleOpen = title_;
			this.init(data_, bodyMessage_, closeAction_);
		}

		/// <summary>
		/// Resets the step and the end flag, so one instance can be reused for another reward.
		/// </summary>
		private void init(EventGetRewardClass data_, string bodyMessage_, System.Action closeAction_ = null)
		{
			this._step			= eStep.kOpen;
			this._closedAction	= closeAction_;
			this._messageOpen	= bodyMessage_;
			this._data			= data_;
			this._sequeEnd		= false;
		}

		/// <summary>
		/// The window is built only on the kOpen step; later calls return the done flag, which
		/// becomes true once CloseAction has run with kFinish.
		/// </summary>
		public bool open()
		{
			switch (this._step)
			{
			case eStep.kOpen:
				WindowManager.boxOpenId12(_kWindowKey, this._titleOpen, this._pref, WindowManager.scrollType.kScroll02, this._dicOpen, CloseAction);
				GameObject target = WindowManager.bodyObject(_kWindowKey);

				Util.setUILabelTextFromString(Util.getChild(target, "LabelS_GetValue"), Util.replaceMulti(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_KakeruNo), Util.padUint2Str(this._data.num, 1)));
				Util.setUILabelTextFromString(Util.getChild(target, "LabelS_GetText"), this._messageOpen);
				var img = default(Texture);

				// Type 1 is a card: show a card icon and frame, with card 0's icon when there is
				// no id. Type 11 offsets the icon by the election ticket picture number. Every
				// other type uses an item image.
				if (this._data.type == 1)
				{
					if (this._data.id != null)
					{
						var bundle = ResourceManager.load2(DataManager.cardIdToIconFileName(this._data.id.Value));
						img = bundle.LoadAsset(DataManager.cardIdToIconFileName(this._data.id.Value), typeof(Texture)) as Texture;
					}
					else
					{
						img = ResourceManager.load<Texture>(@"Data/Img/Card01/" + DataManager.cardIdToIconFileName(0));
					}
				}
				else if (this._data.type == 11)
				{
					// Requires id to be set, because the election master is indexed by
					// id.ToString(); when id is null the key is an empty string.
					img = ResourceManager.load<Texture>(@"Data/Img/Item02/Item02_" + Util.padByte2Str((byte)(this._data.icon + DataManager.basicInfoData.master.m_election[this._data.id.ToString()].ticket_picture_no - 1), 2) + @"_" + Util.padByte2Str(this._data.variation, 1));
				}
				else
				{
					// File name pattern: icon 5 with variation 2 gives "Item02_05_2".
					img = ResourceManager.load<Texture>(@"Data/Img/Item02/Item02_" + Util.padByte2Str(this._data.icon, 2) + @"_" + Util.padByte2Str(this._data.variation, 1));
				}
				GameObject go = Util.getChild(target, @"Img_Item");
				GameObject goC = Util.getChild(target, @"Link_CardIcon");
				if (this._data.type == 1)
				{
					go.SetActive(false);
					// 画像表示
					Util.getChildComp<UITexture>(goC, @"CardIcon_Base/Img_Chr").mainTexture = img;
					// フレームを作る
					UISprite frame = Util.getChildComp<UISprite>(goC, @"CardIcon_Base/Frame");
					frame.spriteName = DataManager.cardIdToIconFrameName((ushort)((this._data.id == null) ? 0 : (ushort)this._data.id));
				}
				else
				{
					goC.SetActive(false);
					go.GetComponent<UITexture>().mainTexture = img;
				}

				break;
			default: break;
			}

			this._step = eStep.kWait;


			return this._sequeEnd;
		}

		private void Close()
		{
			WindowManager.close(_kWindowKey);
		}

		/// <summary>
		/// Runs whenever the window closes. _step moves to _next, and the caller's closedAction is
		/// invoked after the end flag has been set.
		/// </summary>
		private void CloseAction()
		{
			if (this._next == eStep.kFinish)
			{
				this._sequeEnd = true;
			}
			this._step = this._next;
			if (this._closedAction != null)
			{
				this._closedAction();
			}
		}

		public bool isPop { get; set; }
	}
}

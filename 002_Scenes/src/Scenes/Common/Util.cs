using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using PrideRia;
using Common.Scroll;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Scenes.Menu;
using Scenes.Menu.CommonMenu;

namespace Scenes.Common
{
	/// <summary>
	/// The project's shared helpers: child lookup, number strings, label text, random numbers,
	/// animation keys, item and reward names. Most take their first argument as an extension.
	/// </summary>
	public static class Util
	{
		/// <summary>
		/// Animation keys. The first 22 keep the order of ObjectPlayAnimator's constants, so a key
		/// cast to int indexes those names.
		/// </summary>
		public enum AnimationKey
		{
			kIn = 0,
			kOut,
			kLoop,
			kOn,
			kOff,
			kInOut,
			kClose,
			kOpen,
			kMoveIn,
			kMoveL,
			kMoveOut,
			kMoveR,
			kDmg,
			kAdjust,
			kDescription,
			kAin,
			kAoff,
			kAon,
			kAOut,
			kOnSkill,
			kUp,
			kJackInOut,
			kInit,
			kMove,
			kNew,
			kClear,
			kGet,
			kHigh,
			kLow,
			kConta,
			kMaxOn,
			kMaxOff,
			kAttention,
			kNormal,
			kInEnd,
			kOnEnd,
			kAout,
			/// <summary>
			/// From here on the key is the whole state name, without the controller name in front.
			/// </summary>
			showPattern3,
			showPattern4,
			ac_whitewarning_in,
			ac_redwarning_in,
			EVENT_BINGO_CIRCLE_START,
			EVENT_BINGO_CIRCLE_STOP,
			ACTION_LIVE_PERSISTENT_SKILL_UP,
		}

		/// <summary>
		/// Which leader voice playLeaderVoice plays.
		/// </summary>
		public enum voiceType
		{
			kInGameStart = 0,
			kInGameEnd,
			kInGameResult,
		}

		/// <summary>
		/// The answers of the timing-adjust tutorial, stored as the auto-adjust option (0 off, 1 on).
		/// </summary>
		public enum tutorialAdjustDecision
		{
			kOkTimingAdjust = 0,
			kOkSwichAdjust,
		}

		/// <summary>
		/// State names in AnimationKey order; the k keys get "controller name_" in front.
		/// </summary>
		private static readonly string[] _kAnimationName = {
			"In", "Out", "Loop", "On", "Off", "InOut", "Close", "Open", "MoveIn", "MoveL", "MoveOut", "MoveR",
			"Dmg", "Adjust", "Description", "A_In", "A_Off", "A_On", "A_Out", "OnSkill", "Up", "Jack_InOut",
			"Init", "Move", "New", "Clear", "Get", "High", "Low", "Conta", "MaxOn", "MaxOff", "Attention", "Normal",
			"InEnd", "OnEnd", "Aout",
			"showPattern3", "showPattern4", "ac_whitewarning_in", "ac_redwarning_in",
			"EVENT_BINGO_CIRCLE_START", "EVENT_BINGO_CIRCLE_STOP", "ACTION_LIVE_PERSISTENT_SKILL_UP",
		};

		private const string _kLinkObjectPath = "Common/Util";
		private const string _kItemImagePath = "Data/Img/Item02/Item02_";
		private const string _kWindowNoButton = "03:No";

		private static RandomNumber _random = new RandomNumber();
		private static string _urlScheme = string.Empty;

		#region GameObject
		/// <summary>
		/// The child at path_ under obj_, or null when there is none.
		/// </summary>
		public static GameObject getChild(this GameObject obj_, string path_)
		{
			Transform child = obj_.transform.Find(path_);
			return child == null ? null : child.gameObject;
		}

		/// <summary>
		/// The T of the child at path_.
		/// </summary>
		public static T getChildComp<T>(this GameObject obj_, string path_) where T : Component
		{
			return getChild(obj_, path_).GetComponent<T>();
		}

		/// <summary>
		/// The T of obj_, added first when obj_ has none.
		/// </summary>
		public static T getComponentToObject<T>(this GameObject obj_) where T : Component
		{
			T comp = obj_.GetComponent<T>();
			if (comp == null) {
				comp = obj_.AddComponent<T>();
			}
			return comp;
		}

		/// <summary>
		/// Pairs obj_ with its Animator; keys such as "On" play the state "controller name_On".
		/// </summary>
		public static MenuGameObject getMenuGameObject(this GameObject obj_, params string[] keys_)
		{
			Animator anim = obj_.GetComponent<Animator>();
			string head = anim == null ? string.Empty : anim.runtimeAnimatorController.name + "_";
			return new MenuGameObject(obj_, keys_.Select(key_ => head + key_).ToList());
		}

		public static MenuGameObject getMenuGameObject(string path_, params string[] keys_)
		{
			return getMenuGameObject(GameObject.Find(path_), keys_);
		}

		/// <summary>
		/// The object that builds scroll rows over several frames, on "Common/Util".
		/// </summary>
		public static ScrollViewCreateLinkObject getCreateLinkObject()
		{
			return GameObject.Find(_kLinkObjectPath).GetComponent<ScrollViewCreateLinkObject>();
		}

		/// <summary>
		/// Sets the only click handler of obj_; null leaves the button without one.
		/// </summary>
		public static MenuButtonClickEventDelegate attachClickEventToObject(this GameObject obj_, EventDelegate.Callback action_ = null)
		{
			MenuButtonClickEventDelegate button = getComponentToObject<MenuButtonClickEventDelegate>(obj_);
			button.onClick.Clear();
			if (action_ != null) {
				EventDelegate.Add(button.onClick, action_);
			}
			return button;
		}

		/// <summary>
		/// Sets the only long-press handler of obj_; null leaves the button without one.
		/// </summary>
		public static MenuButtonClickEventDelegate attachLongPressEventToObject(this GameObject obj_, EventDelegate.Callback action_ = null)
		{
			MenuButtonClickEventDelegate button = getComponentToObject<MenuButtonClickEventDelegate>(obj_);
			button.onLongPress.Clear();
			if (action_ != null) {
				EventDelegate.Add(button.onLongPress, action_);
			}
			return button;
		}

		/// <summary>
		/// Takes the collider off the No button of the open window key_, so only Yes can be pressed.
		/// </summary>
		public static void enabledWindowNoButton(string key_)
		{
			AdvancedDialogBox dialog = (AdvancedDialogBox)WindowManager.bodyObject(key_).GetComponentInParent(typeof(AdvancedDialogBox));
			Transform button = dialog.BtnParent.Find(_kWindowNoButton);
			if (button != null) {
				button.GetComponent<BoxCollider>().enabled = false;
			}
		}
		#endregion

		#region Animation
		/// <summary>
		/// Plays key_ from its start on layer 0.
		/// </summary>
		public static void playAnimation(this Animator anim_, AnimationKey key_)
		{
			string name = _kAnimationName[(int)key_];
			if (key_ < AnimationKey.showPattern3) {
				name = anim_.runtimeAnimatorController.name + "_" + name;
			}
			anim_.Play(name, 0, 0.0f);
		}
		#endregion

		#region Label
		public static void setUILabelTextFromString(this GameObject obj_, string text_)
		{
			obj_.GetComponent<UILabel>().text = text_;
		}

		public static void setUILabelTextFromString(this GameObject obj_, string path_, string text_)
		{
			getChildComp<UILabel>(obj_, path_).text = text_;
		}

		public static void setUILabelTextFromId(this GameObject obj_, string path_, LSE.enStr id_)
		{
			setUILabelTextFromString(obj_, path_, StringIchuManager.getString(id_));
		}

		public static void setUILabelTextFromId(this GameObject obj_, string path_, uint id_)
		{
			setUILabelTextFromString(obj_, path_, StringIchuManager.getString(id_));
		}
		#endregion

		#region String
		/// <summary>
		/// value_ as a decimal string, zero-padded to at least digits_ characters.
		/// </summary>
		public static string padInt2Str(this int value_, int digits_ = 1)
		{
			return value_.ToString("D" + digits_);
		}

		public static string padInt2Str(this byte value_, int digits_ = 1)
		{
			return value_.ToString("D" + digits_);
		}

		public static string padUint2Str(this uint value_, int digits_ = 1)
		{
			return value_.ToString("D" + digits_);
		}

		public static string padUShort2Str(this ushort value_, int digits_ = 1)
		{
			return value_.ToString("D" + digits_);
		}

		public static string padByte2Str(this byte value_, int digits_ = 1)
		{
			return value_.ToString("D" + digits_);
		}

		/// <summary>
		/// Puts args_[i] in place of each "{i}" of str_.
		/// </summary>
		public static string replaceMulti(this string str_, params object[] args_)
		{
			StringBuilder ret = new StringBuilder(str_);
			for (int i = 0; i < args_.Length; i++) {
				ret.Replace("{" + i + "}", args_[i] == null ? string.Empty : args_[i].ToString());
			}
			return ret.ToString();
		}

		/// <summary>
		/// Line breaks of any kind become "\n".
		/// </summary>
		public static string replaceMultiLineText(string text_)
		{
			return text_.Replace("\r\n", "\n").Replace("\r", "\n");
		}

		/// <summary>
		/// The character and variation ids as the image names use them, e.g. 5 and 12 give "005_012".
		/// </summary>
		public static string concatChrId(int charaId_, int variation_)
		{
			return charaId_.ToString("D3") + "_" + variation_.ToString("D3");
		}

		/// <summary>
		/// The names of the ten digit sprites, head_ followed by 0 to 9.
		/// </summary>
		public static string[] getStringArrayFromNum(this string head_)
		{
			string[] ret = new string[10];
			for (int i = 0; i < ret.Length; i++) {
				ret[i] = head_ + i;
			}
			return ret;
		}

		/// <summary>
		/// Lowercase hex MD5 of the UTF-8 bytes of str_; file and folder names are stored this way.
		/// </summary>
		public static string cnvMd5(string str_)
		{
			byte[] hash = StringBuildManager.md5.ComputeHash(Encoding.UTF8.GetBytes(str_));
			StringBuilder ret = StringBuildManager.GetBuild();
			foreach (byte b in hash) {
				ret.Append(b.ToString("x2"));
			}
			return ret.ToString();
		}

		/// <summary>
		/// The server's date format.
		/// </summary>
		public static string datetimeToRequestString(DateTime date_)
		{
			return date_.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A size in bytes as megabytes with one decimal.
		/// </summary>
		public static string byte2Mega(uint size_)
		{
			return (size_ / 1048576.0).ToString("F1", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Runs success_ when InputCheck accepts str_ (line breaks ignored); otherwise failed_ runs
		/// and the input error window opens.
		/// </summary>
		public static void stringCheck(this string str_, Action success_, Action failed_, List<string> acceptChara_ = null)
		{
			string input = str_.Replace("\r", string.Empty).Replace("\n", string.Empty);
			if (InputCheck.Check(input, acceptChara_) != 1) {
				if (failed_ != null) {
					failed_();
				}
				ErrorManager.openErrorWindow(new ErrorObject(457), () => {}, null, null, null);
			} else {
				success_();
			}
		}
		#endregion

		#region Number
		public static int manualFloor(this double value_)
		{
			return (int)Math.Floor(value_);
		}

		public static int manualCeil(this double value_)
		{
			return (int)Math.Ceiling(value_);
		}

		/// <summary>
		/// Rounds half up: 2.5 gives 3.
		/// </summary>
		public static int manualRand(double value_)
		{
			return (int)Math.Floor(value_ + 0.5);
		}

		public static int null2Num(int? value_, int default_)
		{
			return value_ ?? default_;
		}

		public static bool byteToBool(byte value_)
		{
			return value_ != 0;
		}

		/// <summary>
		/// Number of decimal digits; 0 has one.
		/// </summary>
		public static int getNumDigts(int value_)
		{
			return Math.Abs((long)value_).ToString().Length;
		}

		/// <summary>
		/// value_ over max_ for a gauge, from 0 to 1; a max of 0 or less gives 0.
		/// </summary>
		public static float calcFillAmount(double value_, double max_)
		{
			if (max_ <= 0) {
				return 0.0f;
			}
			return (float)Math.Clamp(value_ / max_, 0.0, 1.0);
		}

		/// <summary>
		/// The LP cost while it is halved, rounded up.
		/// </summary>
		public static int lpHalf(int lp_)
		{
			return manualCeil(lp_ / 2.0);
		}

		/// <summary>
		/// Shows value_ on digit sprites, the last sprite holding the ones. All sprites show,
		/// higher ones as 0.
		/// </summary>
		public static void numVisibled(long value_, int digits_, ref string[] names_, ref UISprite[] sprites_)
		{
			SetNumSprite(value_, digits_, names_, sprites_, true);
		}

		/// <summary>
		/// Like numVisibled, but only the sprites the number needs show, from the last one back.
		/// </summary>
		public static void numVisibledPosition(long value_, int digits_, ref string[] names_, ref UISprite[] sprites_)
		{
			SetNumSprite(value_, digits_, names_, sprites_, false);
		}

		private static void SetNumSprite(long value_, int digits_, string[] names_, UISprite[] sprites_, bool zero_)
		{
			int max = Math.Min(digits_, sprites_.Length);
			long num = Math.Min(Math.Abs(value_), (long)Math.Pow(10, max) - 1);
			int need = num.ToString().Length;
			for (int i = 0; i < max; i++) {
				UISprite sprite = sprites_[max - 1 - i];
				sprite.spriteName = names_[num % 10];
				sprite.enabled = zero_ || i < need;
				num /= 10;
			}
		}
		#endregion

		#region Random
		public static void setRandomSeed(int seed_)
		{
			_random.setRandomSeed(seed_);
		}

		public static uint getRand()
		{
			return _random.getRand();
		}

		/// <summary>
		/// A number from min_ up to but not including max_.
		/// </summary>
		public static uint getRand(uint min_, uint max_)
		{
			if (max_ <= min_) {
				return min_;
			}
			return min_ + _random.getRand() % (max_ - min_);
		}

		public static float getRandDec()
		{
			return _random.getRandDec();
		}
		#endregion

		#region Collection
		/// <summary>
		/// The first element, or the default when there is none.
		/// </summary>
		public static T GetEnumeratorFirst<T>(IEnumerator<T> enumerator_)
		{
			return enumerator_.MoveNext() ? enumerator_.Current : default(T);
		}

		/// <summary>
		/// TryGetValue that also answers false for a null dictionary.
		/// </summary>
		public static bool isGetDictionaryKey<T>(this Dictionary<string, T> dic_, string key_, out T value_)
		{
			value_ = default(T);
			return dic_ != null && dic_.TryGetValue(key_, out value_);
		}
		#endregion

		#region Data
		/// <summary>
		/// Splits a story script file: a count, then each script as its length and its bytes, all
		/// lengths little-endian 32-bit.
		/// </summary>
		public static List<byte[]> binaryScript(byte[] data_)
		{
			List<byte[]> ret = new List<byte[]>();
			using (BinaryReader reader = new BinaryReader(new MemoryStream(data_))) {
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++) {
					ret.Add(reader.ReadBytes(reader.ReadInt32()));
				}
			}
			return ret;
		}

		/// <summary>
		/// Unpacks a gzip body.
		/// </summary>
		public static byte[] unCompress(byte[] data_)
		{
			return Ionic.Zlib.GZipStream.UncompressBuffer(data_);
		}

		/// <summary>
		/// The X-DATE header as milliseconds from 1970, the way TimeManager counts.
		/// </summary>
		public static long nowXDateTime(string date_)
		{
			return TimeManager.epochTimeGet(DateTime.Parse(date_, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The week mask (Sunday first) is open today.
		/// </summary>
		public static bool dayObjectToDecision(string week_)
		{
			return week_[(int)TimeManager.getWeek()] != '0';
		}

		/// <summary>
		/// The 24-hour mask is open at the current hour.
		/// </summary>
		public static bool timeObjectToDecision(string hour_)
		{
			return hour_[TimeManager.virtualNowDate().Hour] != '0';
		}

		/// <summary>
		/// The group name id of the song whose name id is songNameId_, 0 when no song has it.
		/// </summary>
		public static uint getSongNameIDtoGroupeNameID(uint songNameId_)
		{
			var songs = DataManager.lowFrequencyData.m_song_normal.Values
				.Concat(DataManager.basicInfoData.master.m_song_special.Values)
				.Concat(DataManager.basicInfoData.master.m_song_event.Values)
				.Concat(DataManager.basicInfoData.master.m_song_guerrilla.Values);
			SpecialSongListData song = GetEnumeratorFirst(songs.Where(re => re.song_name_id == songNameId_).GetEnumerator());
			GroupListData group;
			if (song == null || !isGetDictionaryKey(DataManager.lowFrequencyData.m_group, padUShort2Str(song.group_id), out group)) {
				return 0;
			}
			return group.group_name_id;
		}

		/// <summary>
		/// The point rewards of one event; empty when the master has none.
		/// </summary>
		public static Dictionary<string, EventPointRewardData> GetEventPointRewardData(string type_, string id_)
		{
			Dictionary<string, Dictionary<string, EventPointRewardData>> type;
			Dictionary<string, EventPointRewardData> ret;
			if (isGetDictionaryKey(DataManager.basicInfoData.master.m_event_point_reward, type_, out type) && isGetDictionaryKey(type, id_, out ret)) {
				return ret;
			}
			return new Dictionary<string, EventPointRewardData>();
		}

		/// <summary>
		/// The tap bonus of a boost card in an event, 0 for other cards.
		/// </summary>
		public static ushort getEventBoostValue(byte type_, ushort eventId_, ushort cardId_)
		{
			Dictionary<string, Dictionary<string, EventSpecialAttackCardData>> type;
			Dictionary<string, EventSpecialAttackCardData> card;
			EventSpecialAttackCardData data;
			if (isGetDictionaryKey(DataManager.basicInfoData.master.m_event_boost_card, padByte2Str(type_), out type)
				&& isGetDictionaryKey(type, padUShort2Str(eventId_), out card)
				&& isGetDictionaryKey(card, padUShort2Str(cardId_), out data)) {
				return data.tap_bonus_value;
			}
			return 0;
		}

		/// <summary>
		/// The festival's tap bonus for the card's rarity.
		/// </summary>
		public static byte getGrpFesTapBounsValue(ushort eventId_, ushort cardId_)
		{
			EventGroupFestivalInfoData fes;
			if (!isGetDictionaryKey(DataManager.basicInfoData.master.m_event_group_fes, padUShort2Str(eventId_), out fes)) {
				return 0;
			}
			switch (DataManager.cardInfoM(cardId_).rarity) {
			case ConstManager.kRarityTypeN:		return fes.tap_bonus_value_n;
			case ConstManager.kRarityTypeHN:	return fes.tap_bonus_value_hn;
			case ConstManager.kRarityTypeR:		return fes.tap_bonus_value_r;
			case ConstManager.kRarityTypeRR:	return fes.tap_bonus_value_rr;
			case ConstManager.kRarityTypeSR:	return fes.tap_bonus_value_sr;
			case ConstManager.kRarityTypeUR:	return fes.tap_bonus_value_ur;
			case ConstManager.kRarityTypeLE:	return fes.tap_bonus_value_le;
			case ConstManager.kRarityTypeGR:	return fes.tap_bonus_value_gr;
			}
			return 0;
		}

		/// <summary>
		/// Whether num_ more of an item still fit under its holding limit.
		/// </summary>
		public static bool itemLimitCheck(byte type_, uint num_, ushort? id_)
		{
			StatusInfoData status = DataManager.userStatus;
			switch (type_) {
			case ConstManager.kItemEventInfoCard:			return DataManager.haveCardCount + num_ <= DataManager.userCardMax();
			case ConstManager.kItemEventInfoCoin:			return status.coin + (long)num_ <= ConstManager.kMaxCoin;
			case ConstManager.kItemEventInfoDisc:			return status.disc_total() + num_ <= ConstManager.kMaxIchuDisk;
			case ConstManager.kItemEventInfoLpFull:			return status.recovery_item_full + num_ <= ConstManager.kMaxLpRecovery;
			case ConstManager.kItemEventInfoLpHalf:			return status.recovery_item_half + num_ <= ConstManager.kMaxLpHalfRecovery;
			case ConstManager.kItemEventInfoScout:			return status.scout_ticket + num_ <= ConstManager.kMaxScoutTicket;
			case ConstManager.kItemEventInfoFriendPoint:	return status.friend_point + (long)num_ <= ConstManager.kMaxFriendPoint;
			case ConstManager.kItemEventInfoPlayerExp:		return status.player_exp + num_ <= ConstManager.kMaxExp;
			case ConstManager.kItemEventInfoBadge:			return status.badge + (long)num_ <= ConstManager.kMaxBadge;
			case ConstManager.kItemEventInfoCrown:			return status.crown + num_ <= ConstManager.kMaxCrown;
			case ConstManager.kItemEventInfoElectionTicket:
				EventElectionTicket ticket;
				long have = isGetDictionaryKey(DataManager.userData.u_election_ticket, id_.ToString(), out ticket) ? ticket.count_ticket : 0;
				return have + num_ <= ConstManager.kMaxElectionTicket;
			case ConstManager.kItemEventInfoGorgeousTicket:
				ShopSelectiveGiftTicketInfo gift;
				long gorgeous = isGetDictionaryKey(DataManager.basicInfoData.user.u_go_ticket, id_.ToString(), out gift) ? gift.count_ticket : 0;
				return gorgeous + num_ <= ConstManager.kMaxGorgeousTicket;
			// The macaron counts are only known in the bingo screens, so only the amount itself is
			// checked.
			case ConstManager.kItemEventInfoKumaCaronRed:	return num_ <= ConstManager.kMaxKumaCaronRed;
			case ConstManager.kItemEventInfoKumaCaronYellow:	return num_ <= ConstManager.kMaxKumaCaronYellow;
			case ConstManager.kItemEventInfoKumaCaronBlue:	return num_ <= ConstManager.kMaxKumaCaronBlue;
			}
			return true;
		}

		/// <summary>
		/// The icon variation the point reward master gives this item and amount, 1 when none does.
		/// </summary>
		public static byte GetItemListVariation(this byte type_, uint num_)
		{
			var rewards = DataManager.basicInfoData.master.m_event_point_reward.Values
				.SelectMany(re => re.Values).SelectMany(re => re.Values)
				.Where(re => re.reward_type == type_ && re.reward_num == num_);
			EventPointRewardData reward = GetEnumeratorFirst(rewards.GetEnumerator());
			return reward == null ? (byte)1 : reward.reward_icon_v_id;
		}
		#endregion

		#region Name
		/// <summary>
		/// Easy, Normal, Hard or Expert for 1 to 4; other values keep Easy.
		/// </summary>
		public static string getDiffcultyName(this int difficulty_)
		{
			LSE.enStr id = LSE.enStr.System_Easy;
			switch (difficulty_) {
			case 2: id = LSE.enStr.System_Normal; break;
			case 3: id = LSE.enStr.System_Hard; break;
			case 4: id = LSE.enStr.System_Expert; break;
			}
			return StringIchuManager.getString(id);
		}

		/// <summary>
		/// N, HN, R, RR, SR, UR, LE or GR for rarity 1 to 8.
		/// </summary>
		public static string rarityName(this byte rarity_)
		{
			return rarityName((int)rarity_);
		}

		public static string rarityName(int rarity_)
		{
			switch (rarity_) {
			case ConstManager.kRarityTypeN:		return StringIchuManager.getString(LSE.enStr.System_RarityN);
			case ConstManager.kRarityTypeHN:	return StringIchuManager.getString(LSE.enStr.System_RarityHN);
			case ConstManager.kRarityTypeR:		return StringIchuManager.getString(LSE.enStr.System_RarityR);
			case ConstManager.kRarityTypeRR:	return StringIchuManager.getString(LSE.enStr.System_RarityRR);
			case ConstManager.kRarityTypeSR:	return StringIchuManager.getString(LSE.enStr.System_RaritySR);
			case ConstManager.kRarityTypeUR:	return StringIchuManager.getString(LSE.enStr.System_RarityUR);
			case ConstManager.kRarityTypeLE:	return StringIchuManager.getString(LSE.enStr.System_RarityLE);
			case ConstManager.kRarityTypeGR:	return StringIchuManager.getString(LSE.enStr.System_RarityGR);
			}
			return string.Empty;
		}

		/// <summary>
		/// The rarity mark sprite of a card, by rarity and card type.
		/// </summary>
		public static string getRarityIconSpriteName(byte rarity_, byte cardType_)
		{
			return "CardIcon_Rarity" + padByte2Str(rarity_, 2) + "_" + padByte2Str(cardType_);
		}

		/// <summary>
		/// The name of an item type (the EventInfoItem types of ConstManager); cards have none.
		/// </summary>
		public static string itemName(this byte type_)
		{
			LSE.enStr id;
			switch (type_) {
			case ConstManager.kItemEventInfoCoin:				id = LSE.enStr.System_GetCoin; break;
			case ConstManager.kItemEventInfoDisc:				id = LSE.enStr.System_GetIchuDisc; break;
			case ConstManager.kItemEventInfoLpFull:				id = LSE.enStr.System_GetIchuDrink; break;
			case ConstManager.kItemEventInfoLpHalf:				id = LSE.enStr.System_GetIchuHalfDrink; break;
			case ConstManager.kItemEventInfoScout:				id = LSE.enStr.System_GetPremiumTicket; break;
			case ConstManager.kItemEventInfoFriendPoint:		id = LSE.enStr.System_GetFriendPt; break;
			case ConstManager.kItemEventInfoPlayerExp:			id = LSE.enStr.System_GetExp; break;
			case ConstManager.kItemEventInfoCardExtended:		id = LSE.enStr.System_GetMembersFrame; break;
			case ConstManager.kItemEventInfoBadge:				id = LSE.enStr.System_GetBadge; break;
			case ConstManager.kItemEventInfoElectionTicket:		id = LSE.enStr.System_GetElectionTicket; break;
			case ConstManager.kItemEventInfoCrown:				id = LSE.enStr.System_Crown; break;
			case ConstManager.kItemEventInfoKumaCaronRed:		id = LSE.enStr.System_GetKumaCaronRed; break;
			case ConstManager.kItemEventInfoKumaCaronYellow:	id = LSE.enStr.System_GetKumaCaronYellow; break;
			case ConstManager.kItemEventInfoKumaCaronBlue:		id = LSE.enStr.System_GetKumaCaronBlue; break;
			case ConstManager.kItemEventInfoGorgeousTicket:		id = LSE.enStr.System_GetGorgeousTicket; break;
			default: return string.Empty;
			}
			return StringIchuManager.getString(id);
		}

		/// <summary>
		/// The counter word shown after an item's amount; cards have none.
		/// </summary>
		public static string itemNameUnit(this byte type_)
		{
			LSE.enStr id;
			switch (type_) {
			case ConstManager.kItemEventInfoCoin:				id = LSE.enStr.System_Coin; break;
			case ConstManager.kItemEventInfoDisc:
			case ConstManager.kItemEventInfoScout:
			case ConstManager.kItemEventInfoGorgeousTicket:		id = LSE.enStr.System_Mai; break;
			case ConstManager.kItemEventInfoLpFull:
			case ConstManager.kItemEventInfoLpHalf:
			case ConstManager.kItemEventInfoCardExtended:
			case ConstManager.kItemEventInfoBadge:
			case ConstManager.kItemEventInfoElectionTicket:
			case ConstManager.kItemEventInfoCrown:
			case ConstManager.kItemEventInfoKumaCaronRed:
			case ConstManager.kItemEventInfoKumaCaronYellow:
			case ConstManager.kItemEventInfoKumaCaronBlue:		id = LSE.enStr.System_ko; break;
			case ConstManager.kItemEventInfoFriendPoint:		id = LSE.enStr.System_Pt; break;
			case ConstManager.kItemEventInfoPlayerExp:			id = LSE.enStr.System_Exp; break;
			default: return string.Empty;
			}
			return StringIchuManager.getString(id);
		}

		/// <summary>
		/// The rank letter for 1 to 4: C, B, A, S.
		/// </summary>
		public static string getRankString(int rank_)
		{
			switch (rank_) {
			case 1: return StringIchuManager.getString(LSE.enStr.System_RankC);
			case 2: return StringIchuManager.getString(LSE.enStr.System_RankB);
			case 3: return StringIchuManager.getString(LSE.enStr.System_RankA);
			case 4: return StringIchuManager.getString(LSE.enStr.System_RankS);
			}
			return string.Empty;
		}

		/// <summary>
		/// The name of a live type (ConstManager.kLiveType*).
		/// </summary>
		public static string getLiveTypeName(byte liveType_)
		{
			switch (liveType_) {
			case ConstManager.kLiveTypeNormal:		return StringIchuManager.getString(LSE.enStr.System_LiveTypeNormal);
			case ConstManager.kLiveTypeSpecial:		return StringIchuManager.getString(LSE.enStr.System_LiveTypeSpecial);
			case ConstManager.kLiveTypeEvent:		return StringIchuManager.getString(LSE.enStr.System_LiveTypeEvent);
			case ConstManager.kLiveTypeGuerrilla:	return StringIchuManager.getString(LSE.enStr.System_LiveTypeGuerrilla);
			}
			return string.Empty;
		}

		/// <summary>
		/// The support mail subject of the category radio button 0 to 4.
		/// </summary>
		public static string getMailTypeSubject(int type_)
		{
			switch (type_) {
			case 0: return StringIchuManager.getString(LSE.enStr.Etc_Etc_MailSubject01);
			case 1: return StringIchuManager.getString(LSE.enStr.Etc_Etc_MailSubject02);
			case 2: return StringIchuManager.getString(LSE.enStr.Etc_Etc_MailSubject03);
			case 3: return StringIchuManager.getString(LSE.enStr.Etc_Etc_MailSubject04);
			case 4: return StringIchuManager.getString(LSE.enStr.Etc_Etc_MailSubject05);
			}
			return string.Empty;
		}

		/// <summary>
		/// A daily quest's text: its explanation with the quest's values ({0} on), and after them
		/// the reward's name, amount and unit when a reward is given.
		/// </summary>
		public static string daliyJsonToString(string json_, ItemList reward_ = null)
		{
			DailyQuestIdData quest = GetEnumeratorFirst(DataManager.basicInfoData.master.m_daily_quest.Values.Where(re => re.daily_quest_object == json_).GetEnumerator());
			if (quest == null) {
				return string.Empty;
			}
			LitJson.JsonData json = LitJson.JsonMapper.ToObject(json_);
			List<string> values = new List<string>();
			switch ((int)json["type"]) {
			case 1:
			case 4:
				values.Add(json["score"].ToString());
				break;
			case 2:
				values.Add(getDiffcultyName(int.Parse(json["difficulty"].ToString())));
				values.Add(json["count"].ToString());
				break;
			}
			if (reward_ != null) {
				values.Add(itemName(reward_.type));
				values.Add(padUint2Str(reward_.num));
				values.Add(itemNameUnit(reward_.type));
			}
			return replaceMulti(StringIchuManager.getString(quest.daily_quest_explanation_id), values.ToArray());
		}

		/// <summary>
		/// The path of an item's UI asset in a scene's folder; index_ picks the asset of the pair.
		/// </summary>
		public static string getUIAssetPath(string scene_, int type_, int id_, int index_)
		{
			return "Data/UI/" + scene_ + "/" + scene_ + "_Item" + padInt2Str(type_, 2) + "_" + padInt2Str(id_, 2) + "_" + index_;
		}
		#endregion

		#region Texture
		/// <summary>
		/// A card's icon when cardId_ is set, otherwise the item image named by key_ ("03_1").
		/// </summary>
		public static Texture getItemTexture(string key_, byte type_, ushort? cardId_ = null)
		{
			if (cardId_ != null) {
				string name = DataManager.cardIdToIconFileName(cardId_.Value);
				return ResourceManager.load2(name).LoadAsset(name, typeof(Texture)) as Texture;
			}
			return ResourceManager.load<Texture>(_kItemImagePath + key_);
		}

		/// <summary>
		/// The jacket of a song, named by the last five digits of its name id.
		/// </summary>
		public static Texture getJacketTexture(uint songNameId_)
		{
			string id = padUint2Str(songNameId_, 5);
			string name = ConstManager.kJacketName + id.Substring(id.Length - 5, 5);
			return ResourceManager.load2(name).LoadAsset(name, typeof(Texture)) as Texture;
		}

		/// <summary>
		/// A group's logo, the large one or the small one.
		/// </summary>
		public static Texture getGroupLogoTexture(ushort groupId_, bool large_)
		{
			string name = (large_ ? "UnitLogo02_" : "UnitLogo01_") + padUShort2Str(groupId_, 3);
			return ResourceManager.load2(name).LoadAsset(name, typeof(Texture)) as Texture;
		}
		#endregion

		#region Reward
		/// <summary>
		/// Shows each item of list_ in the reward window, one after the other.
		/// </summary>
		public static IEnumerator<bool> GetRewardItemList(EventGetRewardWindow window_, EventGetRewardWindow.titleType title_, EventGetRewardWindow.EventGetRewardStringClass string_, List<ItemList> list_)
		{
			return RewardItemList(window_, string_, list_, (data_, body_) => window_.init(data_, title_, body_));
		}

		public static IEnumerator<bool> GetRewardItemList(EventGetRewardWindow window_, string title_, EventGetRewardWindow.EventGetRewardStringClass string_, List<ItemList> list_)
		{
			return RewardItemList(window_, string_, list_, (data_, body_) => window_.init(data_, title_, body_));
		}

		/// <summary>
		/// Cards name their rarity and character, coins, friend points and badges their amount,
		/// other items their name, amount and unit. A filled-in replace string wins over the id.
		/// </summary>
		private static IEnumerator<bool> RewardItemList(EventGetRewardWindow window_, EventGetRewardWindow.EventGetRewardStringClass string_, List<ItemList> list_, Action<EventGetRewardWindow.EventGetRewardClass, string> init_)
		{
			foreach (ItemList item in list_) {
				EventGetRewardWindow.EventGetRewardClass data = new EventGetRewardWindow.EventGetRewardClass(item.type, item.type, GetItemListVariation(item.type, item.num), item.num, item.id);
				string body;
				switch (item.type) {
				case ConstManager.kItemEventInfoCard:
					body = replaceMulti(string_.replaceCard ?? StringIchuManager.getString(string_.card),
						rarityName(DataManager.cardIdToInfo(item.id ?? 0).rarity), StringIchuManager.getString(DataManager.cardIdToCharaInfo(item.id ?? 0).chara_name_id));
					break;
				case ConstManager.kItemEventInfoCoin:
					body = replaceMulti(string_.replaceCoins ?? StringIchuManager.getString(string_.coins), padUint2Str(item.num));
					break;
				case ConstManager.kItemEventInfoFriendPoint:
					body = replaceMulti(string_.replaceFriend ?? StringIchuManager.getString(string_.friend), padUint2Str(item.num));
					break;
				case ConstManager.kItemEventInfoBadge:
					if (string_.replaceBadge != null) {
						body = replaceMulti(string_.replaceBadge, padUint2Str(item.num));
						break;
					}
					goto default;
				default:
					body = replaceMulti(string_.replaceOther ?? StringIchuManager.getString(string_.other), itemName(item.type), padUint2Str(item.num), itemNameUnit(item.type));
					break;
				}
				init_(data, body);
				while (!window_.open()) {
					yield return false;
				}
			}
			yield return true;
		}
		#endregion

		#region Sound
		/// <summary>
		/// Plays the leader card's start, end or result voice; endDelegate_ runs when it ends, at
		/// once when the card has no such voice.
		/// </summary>
		public static void playLeaderVoice(long? cardNo_, voiceType type_, Action endDelegate_)
		{
			PlayVoiceData voice;
			switch (type_) {
			case voiceType.kInGameEnd:		voice = DataManager.cardNoToInGameEndVoice(cardNo_); break;
			case voiceType.kInGameResult:	voice = DataManager.cardNoToInGameResultVoice(cardNo_); break;
			default:						voice = DataManager.cardNoToInGameStartVoice(cardNo_); break;
			}
			if (!voice.exists) {
				if (endDelegate_ != null) {
					endDelegate_();
				}
				return;
			}
			CueSheet sheet = SoundManager.checkCueList(voice.cueSheetName);
			if (sheet == null) {
				sheet = SoundManager.addCueList(voice.cueSheetName, false, voice.cueSheetFullPath);
			}
			sheet.play(voice.cueName);
			if (endDelegate_ != null) {
				sheet.setPlayEndFunc(voice.cueName, endDelegate_);
			}
		}
		#endregion

		#region App
		/// <summary>
		/// Hands a URL the app was opened with to the serial code store, once per URL.
		/// </summary>
		public static void urlSchemeCall()
		{
			string url = Application.absoluteURL;
			if (string.IsNullOrEmpty(url) || url == _urlScheme) {
				return;
			}
			_urlScheme = url;
			DataManager.serialSave(url);
		}

		/// <summary>
		/// Turns with the device between the two landscape sides only.
		/// </summary>
		public static void SetLandscape()
		{
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.orientation = ScreenOrientation.AutoRotation;
		}

		/// <summary>
		/// The play frame rate of the live fps option: small 30, medium 60, large uncapped.
		/// </summary>
		public static int ingameFrameRate()
		{
			switch (DataManager.optionData.liveFpsSetting) {
			case ConstManager.liveFpsSmall:	return ConstManager.kAndroidIosIngameFrameRate;
			case ConstManager.liveFpsLarge:	return ConstManager.kAndroidIosIngameLimitBreakFrameRate;
			}
			return ConstManager.kAndroidIosIngameHighSpeedFrameRate;
		}
		#endregion
	}
}

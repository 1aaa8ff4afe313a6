/*
 * Holds game data behind static accessors that all go through one DataManager instance, which
 * Awake registers. Awake also builds the sound folder paths under the persistent data path. The
 * accessors read two tables: _lowFrequencyData, which holds card and chara records keyed by id
 * strings, and _basicInfoData.user, which holds what the player owns. They need both tables to be
 * loaded first. The voice helpers compare each card's .acb/.awb names with
 * ResourceManager.resourceListJsonData and with files on disk to decide what to download. The
 * file-name helpers turn a card's chara and variation ids into asset names.
 */
using System.Collections.Generic;
using System;
using Common;
using Common.Data;
using Common.Data.Client;
using Common.Data.Server;
using UnityEngine;
using Common.Data.Server.Common;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Scenes.Common;
using System.Linq;

namespace Scenes.Common
{
	public partial class DataManager : MonoBehaviour
	{
		private const ushort _kSpecialStageNo = 7;

		private const int _kReadFileCount = 5;
		private const int _kFairNothingInit = 0;
		private const int _kFairNothing = 1;
		private const int _kFairNextInit = 2;
		private const int _kFairNext = 3;
		private const int _kFairNowInit = 4;
		private const int _kFairNow = 5;
		private const int _kMainStoryMax = 38;
		private static readonly string _kOs = "android";
		/// <summary>
		/// The only instance, set by the first Awake. Every static member below dereferences it, so
		/// none can run before that Awake.
		/// </summary>
		private static DataManager _instance;

		
		private int _completeCount = 0;
		/// <summary>
		/// Next local card number. addCharaCard uses it as the new key in haveCardList and then
		/// increments it, so keys from this method never repeat.
		/// </summary>
		private long _cardNum;
		public SoloSerifData soloTorkData;
		public PairSerifData pearTorkData;
	
		public CardStatus _cardStatus;
		private NewData _newData;
		private NowCardData _nowCardData;
		private string _filePath;
		private string _newPath;
		public string _bgmPath;
		public string _sePath;
		public string _voiceBasePath;
		public string _songInGameBasePath;
		public string _songSelectBasePath;
		public string _kumaVoicePath;
		private RequiredInfoData _requiredInfoData = null;
		private OptionData _optionData = null;
		private GrowthData _growthData = null;
		private UserPolicyData _userPolicyData = null;
		private MagicCodeData _magicCodeData = null;


		#region server data
		private StaticInfoData _staticInfoData = null;
		private LowFrequencyData _lowFrequencyData = null;
		private BasicInfoData _basicInfoData = null;
		private HighFrequencyData _highFrequencyData = null;
		private FriendInfoData _friendData =null;
		private ExpLimitOverManager _explimitOverManager = null;

		#endregion

		private CharaParamData _charaParamData;
		private CardParamData _cardParamData;
		private StageData _stageData;
		private Dictionary<string, global::Common.Data.Server.Common.ProductListData> _nowValidProduct = null;

        private HighFrequencyData _fripoData;

		CustomMenuBgData _customMenuBgData;
		CustomMenuBgStatus _currentCustomMenuBgData;

		SerialInfoData _serialData;

        StructFairData _fair;
		private bool _growthMessageOnceInHome;
		private int _eventStoryConsumptionDisc;

		private string _collaboAtlasName;
		private string _collaboBannerName;
		private string _checkDiskDate = null;
		/// <summary>
		/// Starts as null in Awake.
		/// </summary>
		private Dictionary<ushort, byte> _uniqueCardDataCache;

		private void Awake()
		{
			PrideRia.Sys.Log ("Awake : UserDataManager");
			// The assert reports a second DataManager, and the if below keeps the second one from
			// replacing the first.
			PrideRia.Sys.Assert (_instance == null, "UserDataManager.Awake(), _instance != null");

			if (_instance == null) {
				_instance = this;

				_instance._completeCount = 0;
				_instance._cardStatus = new CardStatus (this);
				_instance._cardNum = 142434197536617908;
				_instance._requiredInfoData = null;
				_instance._optionData = null;
				_instance._stageData = null;
				_instance._newData = null;
				_instance._fripoData = null;
                _instance._tutorialId = 0;
                _instance._assFlag = false;
                _instance._serialData = null;
				_instance._explimitOverManager = new ExpLimitOverManager ();
				_instance._nowValidProduct = null;
                _instance._fair = new StructFairData(false);
				_instance._uniqueCardDataCache = null;

						
				_instance._filePath = Application.persistentDataPath;
				// The "/0" folder sits under the same persistent root as _filePath.
				_instance._newPath = Application.persistentDataPath + "/0";

				_instance._growthMessageOnceInHome = false;

				_instance._staticInfoData = null;
				_instance._lowFrequencyData = null;
				_instance._basicInfoData = null;
				_instance._highFrequencyData = null; 

				_instance._eventStoryConsumptionDisc = 5;

				_instance._collaboAtlasName = "Collabo_002";
				_instance._collaboBannerName = "Banner01_06_002_01";
				_instance._checkDiskDate = null;

				_instance._friendData = null;


				// Each sound path is the persistent root followed by folder names passed through
				// Util.cnvMd5, for example root/cnvMd5(kSoundDir)/cnvMd5("bgm")/. The trailing
				// slash lets callers append a file name directly.
				_instance._bgmPath = _instance._filePath + "/" + Util.cnvMd5(ConstManager.kSoundDir) + "/"
					+ Util.cnvMd5("bgm") + "/";
				_instance._sePath = _instance._filePath + "/" + Util.cnvMd5(ConstManager.kSoundDir) + "/"
					+ Util.cnvMd5("se") + "/";
				_instance._voiceBasePath = _instance._filePath + "/" + Util.cnvMd5(ConstManager.kSoundDir) + "/"
					+ Util.cnvMd5("voice") + "/";
				_instance._songInGameBasePath = _instance._filePath + "/" + Util.cnvMd5(ConstManager.kSoundDir) + "/"
					+ Util.cnvMd5("song") + "/" + Util.cnvMd5("ingame") + "/";
				_instance._songSelectBasePath = _instance._filePath + "/" + Util.cnvMd5(ConstManager.kSoundDir) + "/"
					+ Util.cnvMd5("song") + "/" + Util.cnvMd5("select") + "/";
				_instance._kumaVoicePath = _instance._filePath + "/" + Util.cnvMd5(ConstManager.kSoundDir) + "/"
					+ Util.cnvMd5("kuma") + "/";
			}
		}

		#region card
		public static CardListData cardInfoM(ushort cardId_)
		{


			// The master table is keyed by the id as a string, so id 12 is looked up as "12". A
			// missing id throws KeyNotFoundException.
			return _instance._lowFrequencyData.m_card [cardId_.ToString ()];
		}
		#endregion

		#region chara
		public static CharaInfoListData charaInfoM(ushort charaId_){
			return _instance._lowFrequencyData.m_chara [charaId_.ToString ()];
		}
		public static bool isHadChara(ushort charaId_) {

			return _instance._basicInfoData.user.u_chara.ContainsKey(charaId_.ToString());

		}
		/// <summary>
		/// Collects the ids of the chara's cards that also appear in the user's album, then picks
		/// one uniformly. Random.Range(int,int) excludes its upper bound. An empty list makes
		/// ElementAt throw, so at least one album card must exist for this chara.
		/// </summary>
		public static ushort isHadRandomChara(ushort charaid_)
		{


			List<ushort> ret = new List<ushort>();
			_instance._lowFrequencyData.m_card.Values.ToList().ForEach(card => 
				{
					if (card.chara_id == charaid_ && _instance._basicInfoData.user.u_card_album.ContainsKey(card.card_id.ToString()))
					{
						ret.Add(card.card_id);
					}
				});
			return ret.ElementAt(UnityEngine.Random.Range(0,ret.Count));
		}

		/// <summary>
		/// For each owned chara whose master record has mob_chara_flag 1, this adds every album
		/// card of that chara, then returns one at random. All of m_card is scanned once per
		/// matching chara. If nothing matches, ElementAt throws.
		/// </summary>
		public static ushort isHadRandomCharaMob()
		{


			List<ushort> ret = new List<ushort>();
			_instance._basicInfoData.user.u_chara.Values.ToList().ForEach(c => 
				{
					if (_instance._lowFrequencyData.m_chara.ContainsKey(c.chara_id.ToString()) && _instance._lowFrequencyData.m_chara[c.chara_id.ToString()].mob_chara_flag == 1)
					{
						_instance._lowFrequencyData.m_card.Values.ToList().ForEach(card => 
							{
								if (card.chara_id == c.chara_id && _instance._basicInfoData.user.u_card_album.ContainsKey(card.card_id.ToString()))
								{
									ret.Add(card.card_id);
								}
							});
					}
				});
			return ret.ElementAt(UnityEngine.Random.Range(0,ret.Count));
		}

		/// <summary>
		/// Same random pick as above, but over every master card of the chara, whether owned or
		/// not.
		/// </summary>
		public static ushort CharaRandomCard(ushort charaid_)
		{
			List<ushort> ret = new List<ushort>();
			_instance._lowFrequencyData.m_card.Values.ToList().ForEach(card => 
				{
					if (card.chara_id == charaid_)
					{
						ret.Add(card.card_id);
					}
				});
			return ret.ElementAt(UnityEngine.Random.Range(0,ret.Count));
		}
		#endregion

		/// <summary>
		/// Keeps only charas for which TimeManager.overStartDay(op_date) returns true. They are
		/// sorted ascending by sort_no, which is cast to int before subtracting. For example,
		/// sort_no 3 and 7 give -4, so 3 comes first.
		/// </summary>
		public static List<CharaInfoListData> releaseCharaList()
		{


			List<CharaInfoListData> ret = new List<CharaInfoListData> ();

			CharaInfoListData work = null;
			foreach (KeyValuePair<string, CharaInfoListData> w in _instance._lowFrequencyData.m_chara) {
				
				work = w.Value;

				if (TimeManager.overStartDay (work.op_date)) {

					ret.Add (work); 

				}
			}

			if (ret.Count > 0) {

				ret.Sort ((a, b) => 
					((int)a.sort_no) - ((int)b.sort_no) 
				);

			}

			return ret;

		}

		//キャラのボイス更新情報
		public static List<string> charaVoiceDownLoadList(ushort charaid_)
		{
			List<string> ret = new List<string>();

			// The chara's cards are found through the album, so only cards the user has collected
			// count.
			var cards = _instance._basicInfoData.user.u_card_album.Values.Where(d_ => cardInfoM(d_.card_id).chara_id == charaid_).Select(d_ => d_.card_id).ToList();

			foreach (var w in cards) {

				var vpath = cardIdToVoicePath (w);
			    var voiceId = cardIdToCardParamIfoData(w).love_qSheet;
				var files = new string[] { voiceId + ".acb", voiceId + ".awb" };
				
				for (var i = 0;i < files.Length; ++i) {
					
					// A file counts only if the resource list names it. It is added when it is
					// absent under the card's voice path. Unlike cardVoiceDownLoadList, the d
					// field is not checked here.
					if (ResourceManager.resourceListJsonData.j.ContainsKey (files [i])) {

						PrideRia.Sys.Log ("fileName:" + files[i]);

						if (!System.IO.File.Exists (vpath + files[i])) {
							

							ret.Add (files [i]);
						}
					}
				}
			}

			// An empty result becomes null, so callers must test for null rather than for Count ==
			// 0.
			return ret.Count == 0 ? null : ret;

		}

		//カード別のボイス更新状態
		public static List<string> cardVoiceDownLoadList(ushort cardid_,bool existsCheck_ = true)
		{

			// Checks the .acb first, then the .awb. If a name is missing from the resource list,
			// the loop stops, so an unlisted .acb means the .awb is never checked.
			List<string> ret = new List<string> ();
				
				var vpath = cardIdToVoicePath (cardid_);
				 var voiceId = cardIdToCardParamIfoData(cardid_).love_qSheet;
				var files = new string[] { voiceId + ".acb", voiceId + ".awb" };


				for (var i = 0; i< files.Length; ++i) { 
					
					if (ResourceManager.resourceListJsonData.j.ContainsKey (files [i])) {
						//file check of resourceListJsonData 
						if (ResourceManager.resourceListJsonData.j [files [i]].d == 1) {
							
							PrideRia.Sys.Log ("fileName:" + voiceId);
							
							// With existsCheck_ false, every listed file whose d is 1 is returned,
							// whether or not it is on disk.
							if (existsCheck_ ? !System.IO.File.Exists (vpath + files[i]) : true) {
								ret.Add (files [i]);
							}
						}
					} else {
						break;
					}
			}
				
			return ret.Count == 0 ? null : ret;

		}

		//オプションボイスダウンロード情報
		public static bool OptionalVoice(ushort charaid_,bool file_)
		{
			// Returns true at the first album card of the chara that has a listed voice file whose
			// presence on disk equals file_. So file_ true asks whether any such file exists, and
			// false asks whether any is missing.
			var cards = _instance._basicInfoData.user.u_card_album.Values.Where(d_ => cardInfoM(d_.card_id).chara_id == charaid_).Select(d_ => d_.card_id).ToList();

			foreach (var w in cards) {
				
				var vpath = cardIdToVoicePath (w);
			var voiceId = cardIdToCardParamIfoData(w).love_qSheet;
				var files = new string[] { voiceId + ".acb", voiceId + ".awb" };
				
				for (var i = 0;i < files.Length; ++i) {
					
					if (ResourceManager.resourceListJsonData.j.ContainsKey (files [i]) &&
						System.IO.File.Exists (vpath + files[i]) == file_) {
						
						return true;
						
					}
				}
			}
			
			PrideRia.Sys.Log ("NoFile:" + charaid_);
			return false;

		}

		/// <summary>
		/// Mob charas, material charas, and cards with an empty love_qSheet have no love voice.
		/// Only when all three checks pass is the result true. The chara record comes from
		/// lowFrequencyData, so an unknown chara_id throws.
		/// </summary>
		public static bool isHaveLoveVoice(ushort cardId_)
		{
			var cardData = cardIdToCardParamIfoData (cardId_);
			if(lowFrequencyData.m_chara [cardData.chara_id.ToString ()].mob_chara_flag == 1)
			{
				return false;
			}
			else
			{
				if(lowFrequencyData.m_chara [cardData.chara_id.ToString ()].material_chara_flag == 1)
				{
					return false;
				}
				else
				{
					if(string.IsNullOrEmpty(cardData.love_qSheet))
					{
						return false;
					}
					else
					{
						return true;
					}
				}
			}
		}
		//IDボイスダウンロード情報
		public static bool OptionalIdVoice(ushort cardid_)
		{


				// Returns false if either file name is missing from the resource list, or if a
				// listed file with d equal to 1 is not on disk. It returns true only after both
				// files pass.
				var vpath = cardIdToVoicePath (cardid_);
				var voiceId = cardIdToCardParamIfoData(cardid_).love_qSheet;
				var files = new string[] { voiceId + ".acb", voiceId + ".awb" };

				for (var i = 0; i< files.Length; ++i) {

				if (ResourceManager.resourceListJsonData.j.ContainsKey (files [i])) {
					//file check of resourceListJsonData 
					if (ResourceManager.resourceListJsonData.j [files [i]].d == 1) {

						if (!System.IO.File.Exists (vpath + files [i])) {

							PrideRia.Sys.Log ("NoVoice:" + cardid_.ToString () + "      fileName:" + files [i]);
							return false;
						}
					}
				} else {
						return false;
					}

					
			}

			PrideRia.Sys.Log ("OnVoice:" + cardid_.ToString ());
			return true;

		}
		#region have card list
		/// <summary>
		/// Returns the live user dictionary, not a copy, so addCharaCard and removeCharaCard below
		/// change it directly.
		/// </summary>
		static public Dictionary<string, HaveCardListData> haveCardList
		{
			get
			{
				return _instance._basicInfoData.user.u_card;
			}
		}

		static public HaveCardListData hardCardInfo(long? cardNo_)
		{
			// The dictionary indexer below still throws KeyNotFoundException if the card number is
			// not owned.
			PrideRia.Sys.Assert(cardNo_ != null, "cardNo is null");
			return haveCardList[cardNo_.ToString()];
		}

		static public int haveCardCount
		{
			get
			{
				return haveCardList.Count;
			}
		}


		static public string addCharaCard(ushort cardId_)
		{
			// Adds a card only while the count is under userCardMax(), and returns null when full.
			// The new card starts at level 1, skill level 1, and zero exp and intimacy, keyed by
			// the current _cardNum.
			if(haveCardList.Count < userCardMax()) {
				string key = _instance._cardNum.ToString();
				haveCardList[key] = new HaveCardListData();
				haveCardList[key].card_no = _instance._cardNum;
				haveCardList[key].card_id = cardId_;
				haveCardList[key].card_exp = 0;
				haveCardList[key].card_level = 1;
				haveCardList[key].skill_level = 1;
				haveCardList[key].intimacy = 0;
				haveCardList[key].favorite_flag = 0;
				haveCardList[key].max_awake_flag = 0;
				_instance._cardNum += 1;

				return key;
			}

			return null;
		}

		static public bool isMemberFull()
		{
			return haveCardList.Count < userCardMax();
		}

		/// <summary>
		/// Sums card_max and card_max_album_reward, for example 200 + 50 = 250. The cast to ushort
		/// wraps if the sum is above 65535.
		/// </summary>
		static public ushort userCardMax()
		{
			return (ushort)(userStatus.card_max + userStatus.card_max_album_reward);
		}

		/// <summary>
		/// Searches the chara's love-story card groups in m_story_love_cardgroup. It returns the
		/// first group whose card_id_1 or card_id_2 equals the card, or 0 if there is none.
		/// </summary>
		static public ushort cardIdToCardGroup(ushort cardId_)
		{
			ushort charaId = cardIdToCharaInfo(cardId_).chara_id;
			Dictionary<string, LoveStoryChapterListData> cardGroups = lowFrequencyData.m_story_love_cardgroup[charaId.ToString()];

			foreach(var cardGroup in cardGroups)
			{
				if (cardGroup.Value.card_id_1 == cardId_ || cardGroup.Value.card_id_2 == cardId_ ) {
					return cardGroup.Value.cardgroup_id;
				}
			}
			return 0;
		}

		//指定のカードを削除(所持カードから)
		static public bool removeCharaCard(long cardNum_)
		{
			string key = cardNum_.ToString();

			// Returns false and changes nothing when the card number is not owned.
			if (haveCardList.ContainsKey(cardNum_.ToString()))
			{
				haveCardList.Remove(key);
				return true;
			}

			return false;
		}

		static public CharaInfoListData cardNoToCharaInfo(long? cardNo_)
		{
			// Resolves owned card number to master card to chara record. Each step throws if its
			// key is absent.
			HaveCardListData haveCard = haveCardList[cardNo_.ToString()];
			CardListData card = cardInfoM(haveCard.card_id);
			return charaInfoM(card.chara_id);
		}

		static public CharaInfoListData cardIdToCharaInfo(ushort cardId_)
		{
			CardListData card = cardInfoM(cardId_);
			return charaInfoM(card.chara_id);
		}

		#endregion

		#region class for getting current player's cards

		/// <summary>
		/// Both this and cardIdToInfo return the same shared CardStatus after resetting its current
		/// card. A caller holding the result sees it switch to whatever card the next call selects.
		/// </summary>
		static public CardStatus cardInfo(long? cardNo_)
		{
			_instance._cardStatus.currentCardNo = cardNo_;
			return _instance._cardStatus;
		}

		static public CardStatus cardIdToInfo(ushort cardId_)
		{
			_instance._cardStatus.currentCardId = cardId_;
			return _instance._cardStatus;
		}
        #endregion


		#region image, voice etc
		static public string cardIdToImgFileName(ushort cardId_) {
			// {0:000} pads to three digits, so chara_id 5 with variation 12 gives
			// "Card03_005_012". The sibling helpers differ only in the prefix.
			return string.Format ("Card03_{0:000}_{1:000}", cardInfoM (cardId_).chara_id, cardInfoM (cardId_).card_variation_id);
		}

		static public string cardIdTo512ImgFileName(ushort cardId_) {
			return string.Format ("Card02_{0:000}_{1:000}", cardInfoM (cardId_).chara_id, cardInfoM (cardId_).card_variation_id);
		}

		static public string cardIdToIconImgFileName(ushort cardId_) {
			return string.Format ("Card01_{0:000}_{1:000}", cardInfoM (cardId_).chara_id, cardInfoM (cardId_).card_variation_id);
		}

		static public string cardIdToIconFileName(ushort cardId_) {
			return string.Format ("Card01_{0:000}_{1:000}", cardInfoM(cardId_).chara_id, cardInfoM(cardId_).card_variation_id);
		}

		static public string cardIdToCutInImgFileName(ushort cardId_) {
			return string.Format ("Chr020_{0:000}_{1:000}", cardInfoM(cardId_).chara_id, cardInfoM(cardId_).card_variation_id);
		}

		static public string cardIdToCutInFaceAtlasFileName(ushort cardId_) {
			return string.Format("Chr021_{0:000}_{1:000}", cardInfoM(cardId_).chara_id, cardInfoM(cardId_).card_variation_id);
		}

		static public string cardNoToImgFileName(long? cardNo_)
		{
			// Goes through cardInfo, so it also moves the shared CardStatus to this card number.
			return cardIdToImgFileName(cardInfo(cardNo_).card_id);
		}

        	static public string cardNoTo512ImgFileName(long? cardNo_)
		{
			return cardIdTo512ImgFileName(cardInfo(cardNo_).card_id);
		}

		static public string cardNoToIconFileName(long? cardNo_)
		{
			return cardIdToIconFileName(cardInfo(cardNo_).card_id);
		}

		static public string cardNoToCutInImgFileName(long? cardNo_)
		{
			return cardIdToCutInImgFileName(cardInfo(cardNo_).card_id );
		}

		static public string cardNoToCutInFaceAtlasFileName(long? cardNo_)
		{
			return cardIdToCutInFaceAtlasFileName(cardInfo(cardNo_).card_id );
		}

		static public string cardIdToIconFrameName(ushort cardId_)
		{
			// The frame name ends in the card's card_type unpadded, for example type 2 gives
			// "CardIcon_Frame_2".
			return string.Format("CardIcon_Frame_{0}", cardInfoM(cardId_).card_type);
		}

		static public string cardNoToIconFrameName(long? cardNo_)
		{
			return cardIdToIconFrameName(cardInfo(cardNo_).card_id);
		}
		#endregion
	}

}

/*
 * Static helpers that read and update the game data held by the DataManager singleton `_instance`,
 * covering player rank, friends, the card album, story progress, the present box, stored serial
 * codes and card sale, lesson and skill-up arithmetic. Most read `_instance._basicInfoData`,
 * `_friendData` or `_lowFrequencyData`, and `_lowFrequencyData` tables are keyed by numbers turned
 * into strings. The story script loaders share one pattern: build a file name and directory list,
 * pass success and failure callbacks to `fileAccessNoBuckup`, then return the byte array that the
 * success callback assigned. Serial codes pass from a URI, through `serialLoad`, into the shared
 * `serialData` list and then to an ES2 file; `serialData` is reset after each save or delete. The
 * card methods look up cards through `cardInfo` and `hardCardInfo` and apply fixed rarity tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Data.Client;
using LitJson;
using PrideRia;
using System.Security.Cryptography;
using static LSE;


namespace Scenes.Common
{
    public partial class DataManager : MonoBehaviour {

        /// <summary>
        /// Reads straight through `_basicInfoData.user`, so it needs basic info to be loaded before
        /// the first access.
        /// </summary>
        public static StatusInfoData userStatus {
            get {
                return _instance._basicInfoData.user.u_status;
            }
        }

        /// <summary>
        /// Looks up the rank table row for the player's rank, with the rank capped at 999, and
        /// returns null if that rank has no row. If the rank is at or above the table's row count,
        /// it returns the row keyed by the count and ignores `add`. Example: rows "1".."150" and
        /// rank 150 give row "150"; rank 20 with add 1 gives row "21".
        /// </summary>
        public static PlayerRankListData rankStatus(ushort add = 0) {

            ushort rank;

            // Caps the rank so that ranks above 999 use the "999" key.
            rank = (userStatus.player_rank <= 999) ? userStatus.player_rank : (ushort)999;

            if (_instance._lowFrequencyData.m_player_rank.ContainsKey(rank.ToString())) {
                if( rank >= _instance._lowFrequencyData.m_player_rank.Count) {
                    rank = (ushort)_instance._lowFrequencyData.m_player_rank.Count;
                    return _instance._lowFrequencyData.m_player_rank[rank.ToString()];
                }
                rank = (ushort)(rank + add);
                return _instance._lowFrequencyData.m_player_rank[rank.ToString()];
            }
            return null;
        }

        /// <summary>
        /// Builds a URL-escaped keyword from the MD5 of the user's public id, the MD5 of the
        /// current virtual time, and the Base64 of the public id encrypted with that time hash as
        /// salt. It returns null when basic info or the user is missing, or when public_id is 0.
        /// </summary>
        public static string keyWordChatUID()
        {
            if(_instance._basicInfoData == null)
            {
                return null;
            }

            if(_instance._basicInfoData.user == null)
            {
                return null;
            }
            if(_instance._basicInfoData.user.public_id == 0)
            {
                return null;
            }
            string md5Uid = Util.cnvMd5(_instance._basicInfoData.user.public_id.ToString());
            // The same time hash is used in the keyword and as the salt passed to EncryptString,
            // so both parts come from one reading of the clock.
            string md5Time = Util.cnvMd5(TimeManager.virtualNowTime().ToString());

            //暗号化
            string encryptedHogeString = DataManager.EncryptString (_instance._basicInfoData.user.public_id.ToString(), md5Time, "CHAT_KEY_PASSWORD_PLACEHOLDER");

            // Base64 output can contain '+', '/' and '=', so escaping keeps the keyword usable
            // inside a URL.
            string repKeyWord = WWW.EscapeURL(md5Uid + md5Time + encryptedHogeString);

            return repKeyWord;
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of `sourceString_` with RijndaelManaged, using the default CBC
        /// mode and PKCS7 padding, and returns Base64. The key and IV are both derived from the
        /// password and `ivStr_` salt, so DecryptString needs the same two strings to reverse it.
        /// </summary>
        private static string EncryptString(string sourceString_,string ivStr_,string password_){
            var encryptor = new RijndaelManaged();

            byte[] key,iv;
            // RijndaelManaged defaults to a 256-bit key and a 128-bit block, so this asks for 32
            // key bytes and 16 IV bytes.
            GenerateKeyFromPassword(password_, ivStr_, encryptor.KeySize, out key,encryptor.BlockSize, out iv);
            encryptor.Key = key;
            encryptor.IV = iv;

            var src = Encoding.UTF8.GetBytes(sourceString_);
            var trans = encryptor.CreateEncryptor();
            var dest = trans.TransformFinalBlock(src, 0, src.Length);
            trans.Dispose();

            return Convert.ToBase64String(dest);
        }

        /// <summary>
        /// Reverses EncryptString: it decodes Base64, derives the same key and IV from the same
        /// password and salt, and decrypts back to a UTF-8 string. A wrong password or salt makes
        /// padding removal fail with a CryptographicException.
        /// </summary>
        private static string DecryptString(string sourceString,string ivStr_,string password) {
            var encryptor = new RijndaelManaged();

            byte[] key,iv;
            GenerateKeyFromPassword(password, ivStr_, encryptor.KeySize, out key,encryptor.BlockSize, out iv);
            encryptor.Key = key;
            encryptor.IV = iv;

            var src = Convert.FromBase64String(sourceString);
            var trans = encryptor.CreateDecryptor();
            var dest = trans.TransformFinalBlock(src, 0, src.Length);
            trans.Dispose();

            return Encoding.UTF8.GetString(dest);
        }

        /// <summary>
        /// Derives the key and IV using PBKDF2 (Rfc2898DeriveBytes) with 1000 iterations, using the
        /// UTF-8 bytes of `ivStr_` as the salt. The key bytes are taken first and the IV bytes come
        /// from the next bytes of the same stream, so swapping the two GetBytes calls would change
        /// both values. The salt must be at least 8 bytes, and a 32-character MD5 hex string meets
        /// that.
        /// </summary>
        private static void GenerateKeyFromPassword(string password_, string ivStr_,int keySize_,out byte[] key_,int blockSize_,out byte[] iv_){
            var salt = Encoding.UTF8.GetBytes(ivStr_);
            var key = new Rfc2898DeriveBytes(password_, salt);
            key.IterationCount = 1000;
            key_ = key.GetBytes(keySize_ / 8);
            iv_ = key.GetBytes(blockSize_ / 8);
        }

        /// <summary>
        /// Returns the live inner dictionary for friend list type `type_`, creating the outer map
        /// and the entry for that type on first use. Callers therefore get an empty dictionary
        /// rather than null for an unknown type, and changes they make go into `_friendData`. It
        /// returns null only if friend data or `u_friend` is missing.
        /// </summary>
        public static Dictionary<string, FriendListInfoData> friendList(int type_) {

            if (_instance._friendData == null) {
                return null;
            }

            if (_instance._friendData.u_friend == null){
                return null;
            }

            string key = type_.ToString();

            if(_instance._friendData.u_friend.list == null)
            {
                _instance._friendData.u_friend.list = new Dictionary<string, Dictionary<string, FriendListInfoData>>();
            }
            if (!_instance._friendData.u_friend.list.ContainsKey(key)) {
                _instance._friendData.u_friend.list.Add(key, new Dictionary<string, FriendListInfoData>() );

            }
            return _instance._friendData.u_friend.list[key];

        }

        /// <summary>
        /// Wraps the friend's card values in a FriendCardStatus. It returns null when friend data
        /// has not been loaded, unlike supportStatus, which builds the same object without that
        /// check.
        /// </summary>
        public static FriendCardStatus friendStatus(FriendListInfoData data_) {

            if (_instance._friendData == null) {
                return null;
            }

            FriendCardStatus status = new FriendCardStatus( _instance,
                                                            data_.card.card_id,
                                                            data_.card.card_level,
                                                            data_.card.skill_level,
                                                            data_.friend_status,
                                                            data_.card.max_awake_flag );
            status.currentCardId = data_.card.card_id;
            return status;
        }

        public static FriendCardStatus supportStatus(FriendListInfoData data_) {

            FriendCardStatus status = new FriendCardStatus( _instance,
                                                            data_.card.card_id,
                                                            data_.card.card_level,
                                                            data_.card.skill_level,
                                                            data_.friend_status,
                                                            data_.card.max_awake_flag );
            status.currentCardId = data_.card.card_id;
            return status;
        }

        public static int todayTorebianCount() {

            if (_instance._friendData == null) {
                return 0;
            }

            // Counts friend actions used today as the rank's daily maximum minus the remaining
            // count, floored at 0. Example: good_max_number 10 with good_rest_number 3 gives 7.
            int count = rankStatus().good_max_number - _instance._friendData.u_friend.good_rest_number;

            if(count < 0)
            {
                count = 0;
            }

            return count;
        }

        public static bool isTorebianPossible()
        {
            return (_instance._friendData.u_friend.good_rest_number > 0);
        }

        /// <summary>
        /// Overwrites the remaining count with `update_`, which is a byte, so values run from 0 to
        /// 255. It does nothing if friend data is not loaded.
        /// </summary>
        public static void todayTorebianCountUpdate(byte update_) {

            if (_instance._friendData == null) {
                return;
            }

            _instance._friendData.u_friend.good_rest_number = update_;
            return;
        }

        /// <summary>
        /// Returns null when friend data or the message list is missing, so a non-null result
        /// always has a list.
        /// </summary>
        public static FriendMessageInfoData messageInfo() {

            if (_instance._friendData == null) {
                return null;
            }

            if (_instance._friendData.u_friend_message.list == null) {
                return null;
            }

            return _instance._friendData.u_friend_message;
        }

        /// <summary>
        /// Sys.Assert checks that the group id exists before the dictionary indexer runs.
        /// </summary>
        public static GroupListData groupStatus(ushort groupId_){

            string groupId = groupId_.ToString();

            Sys.Assert(_instance._lowFrequencyData.m_group.ContainsKey(groupId), "non group id");
            return _instance._lowFrequencyData.m_group[groupId];
        }

        /// <summary>
        /// Lists every card whose op_date has started according to TimeManager.overStartDay,
        /// ordered by card_id. Cards the user has not collected are replaced by a placeholder with
        /// card_id 0, so the list keeps one slot per released card in the same order.
        /// </summary>
        public static List<CardListData> albumCardList() {

            List<CardListData> albumList = new List<CardListData>();

            IEnumerable<CardListData> tempList = _instance._lowFrequencyData.m_card.Values.Where(re => ((TimeManager.overStartDay(re.op_date) == true ))).OrderBy(re=>re.card_id);

            foreach (CardListData list in tempList) {

                if (isHadCard(list.card_id)) {
                    albumList.Add(list);
                }
                else {
                    albumList.Add(new CardListData(){card_id = 0});
                }
            }

            return albumList;
        }

        /// <summary>
        /// A card counts as owned if its id, as a string, is a key in the user's album.
        /// </summary>
        public static bool isHadCard(ushort cardId_) {

            var cardAlbum = _instance._basicInfoData.user.u_card_album;

            if (cardAlbum.ContainsKey(cardId_.ToString())) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the chapter and the story inside it both have episode entries and
        /// that entry's clear_flag is 1. A missing chapter or story counts as not cleared.
        /// </summary>
        public static bool storyClearIs(ushort? chapter_, ushort? story_) {

            Sys.Assert(chapter_ != null, "chapter_ is null");
            Sys.Assert(story_ != null, "story_ is null");

            var storyInfo = _instance._basicInfoData.user.u_story_episode;            
            string chapter = chapter_.ToString();
            string story = story_.ToString();


            if (!storyInfo.ContainsKey(chapter)) {
                return false;
            }
            else if (!storyInfo[chapter].ContainsKey(story)) {
                return false;
            }
            else if(storyInfo[chapter][story].clear_flag == 1) {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Loads the chapter's main story bundle and returns the script for the 1-based `story_`,
        /// or null if either argument is null or loading fails. `ret` is set inside the success
        /// callback, so the method returns null unless fileAccessNoBuckup has run that callback by
        /// the time it returns.
        /// </summary>
        public static byte[] getMainStoryScript(ushort? chapter_ , ushort? story_) {

            if(chapter_ == null) {
                return null;
            }

            if (story_ == null) {
                return null;
            }

            string fileName = string.Format(ConstManager.kMainStoryFile, chapter_);
            byte[] ret = null;

            List<string> dirList = new List<string>();
            dirList.Add(ConstManager.kAdvDir);
            dirList.Add(ConstManager.kAdvMainDir);

            fileAccessNoBuckup(_instance._filePath, dirList, fileName,
                               (string path_) => {
                                   try {
                                       byte[] data = ES2.LoadRaw(path_ + ConstManager.kEasySave2Setting);

                                       // Util.binaryScript splits the raw file into one byte array
                                       // per story, and the story number selects an entry by
                                       // index.
                                       List<byte[]> list = Util.binaryScript(data);

                                       // Story numbers start at 1, so story 3 reads list[2]. A
                                       // story 0 or one past the end throws an
                                       // ArgumentOutOfRangeException, which the catch below
                                       // handles.
                                       int story = (int)story_ - 1;

                                       ret = list[story];
                                   }
                                   catch (System.SystemException) {
                                       if (ES2.Exists(path_)) {
                                           Sys.Log("script read error:" + fileName + "         path:" + path_);
                                           ES2.Delete(path_);
                                       }
                                       requiredInfoData.lostFileCheck = 1;
                                       requiredInfoUpdate();
                                   }
                               },
                               (string path_) => {
                                   Sys.Log("script open error:" + fileName + "         path:" + path_);
                                   requiredInfoData.lostFileCheck = 1;
                                   requiredInfoUpdate();
                               }, true, true);

           return ret;
        }

        /// <summary>
        /// Works like getMainStoryScript, except the file name is formatted from the character id
        /// and chapter and the bundle is read from the love story directory. The 1-based story
        /// index and the delete-and-flag handling on errors are the same.
        /// </summary>
        public static byte[] getLoveStoryScript(ushort? charaID_ , ushort? chapter_, ushort? story_) {

            if (charaID_ == null) {
                return null;
            }

            if (chapter_ == null) {
                return null;
            }

            if (story_ == null) {
                return null;
            }

            string fileName = string.Format(ConstManager.kLoveStoryFile, charaID_, chapter_);
            byte[] ret = null;

            List<string> dirList = new List<string>();
            dirList.Add(ConstManager.kAdvDir);
            dirList.Add(ConstManager.kAdvLoveDir);

            fileAccessNoBuckup(_instance._filePath, dirList, fileName,
                               (string path_) => {
                                   try {
                                       byte[] data = ES2.LoadRaw(path_ + ConstManager.kEasySave2Setting);
                                       List<byte[]> list = Util.binaryScript(data);

                                       int story = (int)story_ - 1;

                                       ret = list[story];
                                   }
                                   catch (System.SystemException) {
                                       if (ES2.Exists(path_)) {
                                           Sys.Log("script read error:" + fileName + "         path:" + path_);
                                           ES2.Delete(path_);
                                       }
                                       requiredInfoData.lostFileCheck = 1;
                                       requiredInfoUpdate();
                                   }
                               },
                               (string path_) => {
                                   Sys.Log("script open error:" + fileName);
                                   requiredInfoData.lostFileCheck = 1;
                                   requiredInfoUpdate();
                               }, true, true);
 
            return ret;
        }

        /// <summary>
        /// Works like getMainStoryScript, with the file name formatted from the event type and
        /// event id. It reads from the same main story directory, and the index and error handling
        /// are the same.
        /// </summary>
        public static byte[] getEventStoryScript(ushort? eventType_, ushort? eventID_, ushort? story_) {

            if (eventType_ == null) {
                return null;
            }

            if (eventID_ == null) {
                return null;
            }

            if (story_ == null) {
                return null;
            }

            string fileName = string.Format(ConstManager.kEventStoryFile, eventType_, eventID_);
            byte[] ret = null;

            List<string> dirList = new List<string>();
            dirList.Add(ConstManager.kAdvDir);
            dirList.Add(ConstManager.kAdvMainDir);

            fileAccessNoBuckup(_instance._filePath, dirList, fileName,
                               (string path_) => {
                                   try {
                                       byte[] data = ES2.LoadRaw(path_ + ConstManager.kEasySave2Setting);
                                       List<byte[]> list = Util.binaryScript(data);

                                       int story = (int)story_ - 1;

                                       ret = list[story];
                                   }
                                   catch (System.SystemException) {
                                       if (ES2.Exists(path_)) {
                                           Sys.Log("script read error:" + fileName + "         path:" + path_);
                                           ES2.Delete(path_);
                                       }
                                       requiredInfoData.lostFileCheck = 1;
                                       requiredInfoUpdate();
                                   }
                               },
                               (string path_) => {
                                   Sys.Log("script open error:" + fileName);
                                   requiredInfoData.lostFileCheck = 1;
                                   requiredInfoUpdate();
                               }, true, true);

            return ret;
        }

        /// <summary>
        /// Reads story `story_` from the single tutorial bundle, whose name is fixed and which sits
        /// in the love story directory. It follows the same 1-based index and error handling as the
        /// other script loaders.
        /// </summary>
        public static byte[] getTutorialStoryScript(ushort? story_) {

            if (story_ == null) {
                return null;
            }

            string fileName =ConstManager.kTutorialStoryFile;
            byte[] ret = null;

            List<string> dirList = new List<string>();
            dirList.Add(ConstManager.kAdvDir);
            dirList.Add(ConstManager.kAdvLoveDir);

            fileAccessNoBuckup(_instance._filePath, dirList, fileName,
                               (string path_) => {
                                   try {
                                       byte[] data = ES2.LoadRaw(path_ + ConstManager.kEasySave2Setting);

                                       List<byte[]> list = Util.binaryScript(data);

                                       int story = (int)story_ - 1;

                                       ret = list[story];
                                   }
                                   catch (System.SystemException) {
                                       if (ES2.Exists(path_)) {
                                           Sys.Log("script read error:" + fileName + "         path:" + path_);
                                           ES2.Delete(path_);
                                       }
                                       requiredInfoData.lostFileCheck = 1;
                                       requiredInfoUpdate();
                                   }
                               },
                               (string path_) => {
                                   Sys.Log("script open error:" + fileName);
                                   requiredInfoData.lostFileCheck = 1;
                                   requiredInfoUpdate();
                               }, true, true);

            return ret;

        }

        /// <summary>
        /// Returns 0 when the user has no present box, so callers never need a null check.
        /// </summary>
        public static int presentBoxCount() {
            
            if (_instance._basicInfoData.user.u_box == null) {
                return 0;
            }

            return _instance._basicInfoData.user.u_box.list.Count;
        }

        /// <summary>
        /// Returns true if any present's `in_date` is at least `day_` days old, using
        /// TimeManager.calcSecond to get elapsed seconds and secondToDay to convert them to days.
        /// </summary>
        public static bool presentBoxOverDays(int day_) {

            if (_instance._basicInfoData.user.u_box == null) {
                return false;
            }

            if (_instance._basicInfoData.user.u_box.list.Where( ulist_ => ( TimeManager.secondToDay( TimeManager.calcSecond( ulist_.Value.in_date ) , 9999 ) >= day_ )  ).Any()) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the warning text: message 03 when there are 180 or more presents and one is at
        /// least 55 days old, 02 for old items alone, 01 for the count alone, and an empty string
        /// otherwise. The combined case must be tested first, or it would be caught by one of the
        /// single cases.
        /// </summary>
        public static string preBoxWarningStrGen() {

            if (presentBoxCount() >= 180 && presentBoxOverDays(55)) {

                return StringIchuManager.getString(enStr.Home_Home_PresentWarning_BeltWindow03);

            } else if (presentBoxOverDays(55)) {

                return StringIchuManager.getString(enStr.Home_Home_PresentWarning_BeltWindow02);

            } else if (presentBoxCount() >= 180) {

                return StringIchuManager.getString(enStr.Home_Home_PresentWarning_BeltWindow01);


            }
            return string.Empty;
        }

        /// <summary>
        /// Replaces `serialData` with an empty list. Loading, saving and deleting all call this to
        /// reset the shared state.
        /// </summary>
        private static void SerialInitialize() {
            serialData = new SerialInfoData();
            serialData.serialInfo = new List<string>();
        }

        /// <summary>
        /// The file path is made of MD5 hashes of the save directory name and the file name under
        /// persistentDataPath. serialSave writes to this same path with the ES2 setting suffix
        /// added.
        /// </summary>
        public static bool isSerialExists() {
            
            string dir = Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir);
            string path = dir + "/" + Util.cnvMd5("serialCode");

            if (System.IO.File.Exists(path)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets `serialData`, then, if the file exists, loads its JSON into `serialData`. Any
        /// load error deletes the file, which leaves an empty list. Afterwards it drops each stored
        /// code whose length is not 16.
        /// </summary>
        public static void serialLoad() {

            SerialInitialize();

            if (isSerialExists()) {
                string path = Application.persistentDataPath;

                List<string> lst = new List<string>();
                lst.Add(ConstManager.kSaveDir);

                fileAccess(path, lst, "serialCode",
                                 (string path_) => {
                                     try{
                                         string loadStr = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                                         DataManager.serialData = LitJson.JsonMapper.ToObject<SerialInfoData>(loadStr);

                                     }catch(System.SystemException) {
                                         Sys.Log("serialCode load SystemException");
                                         DataManager.serialDelete();
                                     }catch(ES2InvalidDataException ) {
                                         Sys.Log("serialCode load ES2InvalidDataException");
                                         DataManager.serialDelete();
                                     }
                                 },
                                 (string path_) => {
                                     Sys.Log("serialCode load failed");
                                     DataManager.serialDelete();
                                         } ,true ,true ,false );
                // JsonMapper can produce null from JSON that is just null, so this check stops the
                // loop below from dereferencing it.
                if (serialData == null) {
                    return;
                }
                                        

                for (int a = 0; a < serialData.serialInfo.Count; a++) {
                    if (serialData.serialInfo[a].Length != 16) {
                        Sys.Log("Removal for a serial code bytes number of errors@" + serialData.serialInfo[a]);
                        // Decrementing `a` after RemoveAt makes the loop look again at the entry
                        // that moved into this index.
                        serialData.serialInfo.RemoveAt(a);
                        a--;
                    }
                }
            }
        }

        /// <summary>
        /// Takes a code from the query of a URI with the expected scheme and stores it in the
        /// serial file if it is exactly 16 characters and fewer than 100 codes are already stored.
        /// It reloads the file first, so the new code is added to what is on disk, and it clears
        /// `serialData` afterwards.
        /// </summary>
        public static void serialSave(string uriStr_) {

            if (uriStr_ == null) {
                Sys.Log("uri is NULL");
                return;
            }

            Uri uri = new Uri(uriStr_);

            if (uri.Scheme != "liberapp") {
                Sys.Log("uri Scheme Error");
                return;
            }


            if (uri.Query.Length <= 0) {
                Sys.Log("uri Query length is error");
                return;
            }


            string uriData = string.Empty;
            // Uri.Query starts with '?', so Substring(1) removes it before the query is split into
            // name=value pairs. Only the first pair whose name matches the fixed key and whose
            // value is not empty is used.
            string[] arrList = uri.Query.Substring(1).Split('&');

            foreach (var a in arrList) {

                string[] arrData = a.Split('=');
                if (arrData[0] == "Yf8u" && arrData[1].Length > 0) {
                    uriData = arrData[1];
                    break;
                }
            }

            if (uriData.Length != 16) {
                Sys.Log("serialCode Number of bytes is invalid@" + uriData);
                return;
            }


            {
                string dataDir = Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir);

                if (!System.IO.Directory.Exists(dataDir)) {
                    System.IO.Directory.CreateDirectory(dataDir);
                }

                // Reloads from disk so the cap check and the append see the stored list and not
                // leftover memory.
                serialLoad();

                if (serialData.serialInfo.Count >= 100) {
                    Sys.Log("serialCode save LimitOver@" + serialData.serialInfo.Count);
                    return;
                }

                serialData.serialInfo.Add(uriData);

                try {
                    string serialStr = LitJson.JsonMapper.ToJson(serialData);
                    // The list is saved as JSON text through ES2. A failed save is only logged,
                    // and the in-memory list is reset either way.
                    ES2.Save<string>(serialStr, dataDir + "/" + Util.cnvMd5("serialCode") + ConstManager.kEasySave2Setting);
                }
                catch {
                    Sys.Log("serialCode save failed");
                }


                SerialInitialize();
            }
        }

        /// <summary>
        /// Deletes the serial file if it exists and always resets `serialData`, so memory is empty
        /// afterwards even when there was no file.
        /// </summary>
        public static void serialDelete() {
            
            if (isSerialExists()) {
                string path = Application.persistentDataPath;

                List<string> lst = new List<string>();
                lst.Add(ConstManager.kSaveDir);

                fileDelete(path, lst, "serialCode",true);
            }
            SerialInitialize();
        }

        /// <summary>
        /// Adds up the coins for selling each listed card. Material cards give their `sale_coin`,
        /// or nothing when it is null. Other cards give a base amount for their rarity plus (level
        /// - 1) × 100 × rarity. Example: rarity 3 at level 10 gives 4000 + 9 × 100 × 3 = 6700.
        /// </summary>
        public static uint memberSell (List<long?> menber_) {

            uint sum = 0;

            for (int a = 0; a < menber_.Count; a++) {
                CardStatus card = cardInfo(menber_[a]);
                HaveCardListData cardData = hardCardInfo(menber_[a]);


                if (isMaterialCard(menber_[a])) {

                    if (card.sale_coin == null) {
                        sum = sum;
                    }
                    else {
                        sum += card.sale_coin.Value;
                    }

                }
                else {

                    switch (card.rarity) {
                        case 1:
                            sum += (uint)(100 + (cardData.card_level - 1) * 100 * 1);
                            break;
                        case 2:
                            sum += (uint)(1000 + (cardData.card_level - 1) * 100 * 2);
                            break;
                        case 3:
                            sum += (uint)(4000 + (cardData.card_level - 1) * 100 * 3);
                            break;
                        case 4:
                            sum += (uint)(8000 + (cardData.card_level - 1) * 100 * 4);
                            break;
                        case 5:
                            sum += (uint)(12000 + (cardData.card_level - 1) * 100 * 5);
                            break;
                        case 6:
                            sum += (uint)(20000 + (cardData.card_level - 1) * 100 * 6);
                            break;
                        case 7:
                            sum += (uint)(30000 + (cardData.card_level - 1) * 100 * 7);
                            break;
                        case 8:
                            sum += (uint)(42000 + (cardData.card_level - 1) * 100 * 8);
                            break;
                        // Rarity outside 1 to 8 only asserts and adds nothing.
                        default:
                            Sys.Assert(false, "rarity is error");
                            break;

                    }
                }
            }
            return sum;
        }

        /// <summary>
        /// Lesson cost is level × 100 × the rarity factor (1.0 for rarity 1, rising by 0.1 per
        /// rarity up to 1.7 for rarity 8) × the material count. Adding 0.9 before truncation rounds
        /// up any fraction of 0.1 or more. Example: rarity 1, level 5 and 2 materials give 1000.9,
        /// which becomes 1000. An unknown rarity returns 0.
        /// </summary>
        public static uint memberLesson(long? menber_ , int materialCount_) {

            CardStatus card = cardInfo(menber_);
            HaveCardListData cardData = hardCardInfo(menber_);

            var cardLevel = (float)cardData.card_level;
            var meterialCount = (float)materialCount_;
            uint price = 0;

            switch (card.rarity) {
                case 1:
                    price = (uint)(cardLevel * 100 * 1 * meterialCount + 0.9f);
                    break;
                case 2:
                    price = (uint)(cardLevel * 100 * 1.1f * meterialCount + 0.9f);
                    break;
                case 3:
                    price = (uint)(cardLevel * 100 * 1.2f * meterialCount + 0.9f);
                    break;
                case 4:
                    price = (uint)(cardLevel * 100 * 1.3f * meterialCount + 0.9f);
                    break;
                case 5:
                    price = (uint)(cardLevel * 100 * 1.4f * meterialCount + 0.9f);
                    break;
                case 6:
                    price = (uint)(cardLevel * 100 * 1.5f * meterialCount + 0.9f);
                    break;
                case 7:
                    price = (uint)(cardLevel * 100 * 1.6f * meterialCount + 0.9f);
                    break;
                case 8:
                    price = (uint)(cardLevel * 100 * 1.7f * meterialCount + 0.9f);
                    break;
                default:
                    Sys.Assert(false, "rarity is error");
                    break;

            }
            return price;
        }

        /// <summary>
        /// Only rarities 1, 3, 5 and 7 have a price (5000 to 20000). Any other rarity asserts and
        /// returns 0.
        /// </summary>
        public static uint memberChange(long? menber_) {

            uint sum = 0;

            CardStatus card = cardInfo(menber_);
            switch (card.rarity) {
                case 1:
                    sum = 5000;
                    break;
                case 3:
                    sum = 10000;
                    break;
                case 5:
                    sum = 15000;
                    break;
                case 7:
                    sum = 20000;
                    break;
                default:
                    Sys.Assert(false, "rarity is error");
                    break;
            }
            return sum;
        }

        /// <summary>
        /// Returns how much experience the card still needs to reach the end of its current level:
        /// the end value from cardNoToNowExp minus the card's current experience. It relies on the
        /// callback having set `end` before the subtraction runs.
        /// </summary>
        public static uint cardLevelUpExpValue(long? menber_) {

            HaveCardListData nowData = hardCardInfo(menber_);

            bool levelMax = false;
            uint start = 0;
            uint end = 0;

            cardNoToNowExp(menber_, (lvMax_, startExp_, endExp_) => {
                levelMax = lvMax_;
                start = startExp_;
                end = endExp_;
            });

            uint result = end - nowData.card_exp;
    
            return result;
         }

       /// <summary>
       /// Adds up the experience the materials give to card `mine_`, then rounds up fractions of
       /// 0.1 or more. Material cards give their `get_card_exp`, or 0 when it is null. Other cards
       /// give (0.2 × (level - 1) + 1) × rarity base, times 1.1 if their card type matches the
       /// target's. Example: rarity 3 at level 6 gives 2 × 100 = 200, or 220 with a matching type.
       /// </summary>
       public static uint lessonTotalExp(long? mine_, List<long?> menber_) {

            CardStatus card = cardInfo(mine_);
            HaveCardListData cardData = hardCardInfo(mine_);

            var mineType = card.card_type;
            byte menberType;

            float addExp = 0;
            float totalExp = 0;

            float rarityExp = 0;

            uint intTotalExp = 0;

            for (int a = 0; a < menber_.Count; a++) {
                CardStatus card2 = cardInfo(menber_[a]);
                HaveCardListData cardData2 = hardCardInfo(menber_[a]);

                addExp = 0;

                if (isMaterialCard(menber_[a])) {
                    // Material cards skip the type bonus below, so `menberType` is read only in
                    // the branch that assigns it.
                    addExp = (float)((card2.get_card_exp == null) ? 0 : ((float)card2.get_card_exp.Value));

                    Sys.Log("exp=" + addExp);
                }
                else {

                    menberType = card2.card_type;

                    switch (card2.rarity) {
                        case 1:
                            rarityExp = 50;
                            break;
                        case 3:
                            rarityExp = 100;
                            break;
                        case 5:
                            rarityExp = 300;
                            break;
                        case 7:
                            rarityExp = 500;
                            break;

                        case 2:
                            rarityExp = 75;
                            break;
                        case 4:
                            rarityExp = 200;
                            break;
                        case 6:
                            rarityExp = 400;
                            break;
                        case 8:
                            rarityExp = 600;
                            break;
                        default:
                            Sys.Assert(false, "rarity is error");
                            break;
                    }
                    addExp = (0.2f *(cardData2.card_level-1) + 1f) * rarityExp;

                    Sys.Log("exp2=" + addExp + " cardLevel=" + cardData2.card_level);
                    if (mineType == menberType) {
                        addExp = addExp * 1.1f; 
                    }
                }
                totalExp += addExp;
                Sys.Log("totalExp=" + totalExp);
            }
            intTotalExp = (uint)(totalExp + 0.9f);
            return intTotalExp;
        }

        // スキルアップ計算を行う
        // @param mine_ 強化するカードID
        // @param menber_ 強化素材にするカードID複数
        // @return スキルアップの成否
        public static bool calcSkillUp(long? mine_, List<long?> menber_) {

            // スキルアップ確率累計値
            int rate = 0;

            // 中カテゴリ一致の枚数
            int match = 0;

            CardStatus card = cardInfo(mine_);
            ushort? skillid = card.skill_id;
            HaveCardListData cardData = hardCardInfo(mine_);

            // 強化カードの大カテゴリ
            byte category;

            // データ抽出のための変数
            CardStatus card2;
            HaveCardListData cardData2;
            int skillNo;
            int categoryNo;

            // スキル保有状態を確認する。
            // スキルID抽出
            if (skillid != null) {

                // スキルレベル最大であるかを確認する
                if (cardNoIsSkillMax(mine_)) {
                    Sys.Log("スキルレベル最大のためスキルアップ処理は行わない");
                    return false;
                }

                // The skill key joins the skill id with the current skill level padded to two
                // digits. Example: skill 12 at level 3 gives "1203", which is 1203.
                skillNo = int.Parse(string.Format("{0}{1:00}", skillid, cardData.skill_level));
                categoryNo = SkillDataManager.getInstance().getSkillInfo(skillNo).category;
                category = card.skill_level();
            }
            else {
                Sys.Log("スキルを持たないカードです。");
                return false;
            }

            // スキルアッププリセットがあるか確認する
            for (int a = 0; a < menber_.Count; a++) {
                card2 = cardInfo(menber_[a]);
                cardData2 = hardCardInfo(menber_[a]); 

                // スキルアッププリセットがあるかどうかを確認
                // 同一スキルIDであり、アサインされているスキルレベルと同等であるか
                if (skillid == card2.skill_id && cardData.skill_level <= cardData2.skill_level) {
                    Sys.Log("スキルアップ確定:" + cardData.skill_level + " → " + (cardData.skill_level + 1));
                    cardData.skill_level++;
                    return true;
                }
            }

            // 抽選のための下処理を行う
            for (int a = 0; a < menber_.Count; a++) {
                card2 = cardInfo(menber_[a]);
                cardData2 = hardCardInfo(menber_[a]);

                // 素材のスキルアップ確率累計値を算出する
                if (isMaterialCard(menber_[a])) {
                    Sys.Log("素材の値:" + (int)card2.skill_up_rate);
                   // Each material card adds a tenth of its `skill_up_rate` to the percentage.
                   rate = rate + (card2.skill_up_rate == null ? 0 : (int)card2.skill_up_rate / 10);
                }


                // 中カテゴリ完全一致の場合加算を行う
                if (skillid != null) {

                    if (card2.skill_id != null) {
                        int materialSkillNo = int.Parse(string.Format("{0}{1:00}", card2.skill_id, cardData2.skill_level));
                        int materialCategoryNo = SkillDataManager.getInstance().getSkillInfo(materialSkillNo).category;
                        // Counts every listed card, material or not, whose skill category at its
                        // own level matches the target's category.
                        if (materialCategoryNo == categoryNo) {
                            match++;
                        }
                    }
                }

            }

            // 抽出
            float fRate = 0;
            if (rate > 0) {
                fRate = (float)rate;
            }
            float fMatch = (float)match;

            Sys.Log("素材のスキルアップ確率累計値:" + fRate);
            Sys.Log("スキル大カテゴリ一致枚数:" + fMatch);

            // The chance is 0.5 per category match plus the material rate, with 0.9 added before
            // truncation. Example: rate 20 and 3 matches give 1.5 + 20 + 0.9 = 22.4, which becomes
            // 22 percent.
            float addPersent = (0.5f * fMatch) + fRate + 0.9f;
            int finalPersent = (int)addPersent;

            Sys.Log("スキルアップ確率:" + finalPersent);

            // 抽選を行う

            bool returnSucess = false;

            if (finalPersent >= 100) {
                returnSucess = true;

            }
            else {
                // The draw is the random value modulo 100, turned positive, so it falls in 0 to
                // 99. A result under finalPersent succeeds, and a chance of 100 or more skips the
                // draw.
                int rnd = (int)Util.getRand() % 100;

                //非同期でlobbybg等クラスでデータアクセスしているのでおかしくなる可能性あり
                //取り敢えずの対策として絶対値にしておく
                rnd = (rnd >= 0) ? rnd : (-rnd);

                if (rnd < finalPersent) {
                    returnSucess = true;

                }
            }


            if (returnSucess) {
                Sys.Log("スキルアップ確定:" + cardData.skill_level + " → " + (cardData.skill_level + 1));
                // On success the target card's stored skill level goes up by one as a side effect,
                // as it does for the certain skill-up above.
                cardData.skill_level++;

            }

            return returnSucess;
        }

    }
}

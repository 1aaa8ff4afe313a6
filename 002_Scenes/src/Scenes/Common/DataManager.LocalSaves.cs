using Common.Data.Client;
using Common.Data.Server;
using PrideRia;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Scenes.Common
{
    /// <summary>
    /// ローカルデータの管理を行う
    /// </summary>
    public partial class DataManager : MonoBehaviour
    {
        /// <summary>
        /// 新規生成処理のキャッシュ（初回に作って使い回す）
        /// </summary>
        private static Action<string> _createRequiredInfo, _createOption, _createGrowthData, _createMagicCode, _createUserPolicy;

        /// <summary>
        /// 低更新頻度情報をロードする
        /// </summary>
        /// <param name="result_">リザルト</param>
        public static void lowFrequencyDataLoad(Action<bool, string> result_ = null)
        {
            // Only the cache directory is listed; lowFrequencyDataUpdate writes into the same
            // directory and under the same file name, both passed through Util.cnvMd5.
            List<string> dirList = new List<string>()
            {
                ConstManager.kCacheSaveDir
            };
            // Both outcomes report through result_ as (success, path); on false, _lowFrequencyData
            // is null, so a caller can rely on the flag to know whether the field is usable.
            fileAccessNoBuckup(
                    _instance._filePath,
                    dirList,
                    "lowFrequencyDataCache",
                    (path_) => //Load OK
                    {
                        string saveText = null;
                        try
                        {
                            // The kEasySave2Setting suffix is appended to the callback's path
                            // before reading, the same suffix lowFrequencyDataUpdate adds when
                            // saving.
                            saveText = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                            _instance._lowFrequencyData = JsonMapper.ToObject<LowFrequencyData>(saveText);
                            Sys.Log("低更新頻度キャッシュ読み込み完了");
                            // A record that parses but has low_revision 0 is rejected like an
                            // unreadable one, so a caller never receives a record at revision 0.
                            if (_instance._lowFrequencyData.low_revision == 0)
                            {
                                // Throwing SystemException sends this case into the catch below,
                                // which shares the delete, null and report-false cleanup.
                                throw new SystemException();
                            }
                            if (result_ != null)
                            {
                                result_(true, path_);
                            }
                        }
                        catch (System.SystemException e_)
                        {
                            //ロード失敗なら無理矢理ファイルを消す
                            if (File.Exists(path_) == true)
                            {
                                File.Delete(path_);
                            }
                            Sys.Log("低更新頻度情報取得キャッシュ欠損");
                            // Nulling the field keeps a rejected record from the parse above out
                            // of memory; result_ then gets false.
                            _instance._lowFrequencyData = null;
                            if (result_ != null)
                            {
                                result_(false, path_);
                            }
                        }
                    },
                    (path_) => //Load Fail
                    {
                        // No readable file: the in-memory record is cleared exactly as on a parse
                        // failure, so both cases look the same to result_.
                        _instance._lowFrequencyData = null;
                        if (result_ != null)
                        {
                            result_(false, path_);
                        }
                    },
                    true,
                    true
                );
        }

        /// <summary>
        /// 低更新頻度の情報を更新
        /// </summary>
        public static void lowFrequencyDataUpdate()
        {
            // The cache directory path is built from the base path, a slash and Util.cnvMd5 of the
            // directory constant; lowFrequencyDataLoad must resolve to this same directory for the
            // saved file to be found again.
            string dirPath = _instance._filePath + "/" + Util.cnvMd5(ConstManager.kCacheSaveDir);
            if (Directory.Exists(dirPath) == false)
            {
                Directory.CreateDirectory(dirPath);
            }
            // The whole record is serialized and rewritten on each call; there is no partial
            // update.
            string saveText = JsonMapper.ToJson(lowFrequencyData);
            // The file name is Util.cnvMd5 of the same literal the loader passes to
            // fileAccessNoBuckup, plus the kEasySave2Setting suffix.
            ES2.Save<string>(saveText, dirPath + "/" + Util.cnvMd5("lowFrequencyDataCache") + ConstManager.kEasySave2Setting);
            saveText = null;
        }

        /// <summary>
        /// 基本情報の更新
        /// </summary>
        public static void basicInfoDataUpdate()
        {
         
        }


        /// <summary>
        /// リソースのリスト情報をロードする
        /// </summary>
        /// <param name="result_">リザルト</param>
        public static void resourceListJsonDataLoad(Action<bool, string> result_ = null)
        {
            // Same cache directory as the low-frequency record; only the file name and the target
            // field differ.
            List<string> dirList = new List<string>()
            {
                ConstManager.kCacheSaveDir
            };
            fileAccessNoBuckup(
                    _instance._filePath,
                    dirList,
                    "resourceListJsonDataCache",
                    (path_) => //Load OK
                    {
                        string saveText = null;
                        try
                        {
                            saveText = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                            // The parsed list goes straight into the static
                            // ResourceManager.resourceListJsonData, replacing any list held there.
                            // Unlike the low-frequency load there is no content check: any text
                            // that parses is accepted.
                            ResourceManager.resourceListJsonData = JsonMapper.ToObject<ResourceListJsonData>(saveText);
                            if (result_ != null)
                            {
                                result_(true, path_);
                            }
                        }
                        catch (System.SystemException e_)
                        {
                            //ロード失敗なら無理矢理ファイルを消す
                            if (File.Exists(path_) == true)
                            {
                                File.Delete(path_);
                            }
                            Sys.Log("リソースリストキャッシュ欠損");
                            // On a read or parse failure the shared list is cleared, so
                            // ResourceManager holds null rather than a stale list.
                            ResourceManager.resourceListJsonData = null;
                            if (result_ != null)
                            {
                                result_(false, path_);
                            }
                        }
                    },
                    (path_) => //Load Fail
                    {
                        // A missing file also leaves the list null and reports false.
                        ResourceManager.resourceListJsonData = null;
                        if (result_ != null)
                        {
                            result_(false, path_);
                        }
                    },
                    true,
                    true
                );
        }

        /// <summary>
        /// Writes ResourceManager.resourceListJsonData to the cache file that
        /// resourceListJsonDataLoad reads, creating the hashed cache directory first if it is
        /// missing.
        /// </summary>
        public static void resourceListJsonDataUpdate()
        {
            string dirPath = _instance._filePath + "/" + Util.cnvMd5(ConstManager.kCacheSaveDir);
            if (Directory.Exists(dirPath) == false)
            {
                Directory.CreateDirectory(dirPath);
            }
            string saveText = JsonMapper.ToJson(ResourceManager.resourceListJsonData);
            ES2.Save<string>(saveText, dirPath + "/" + Util.cnvMd5("resourceListJsonDataCache") + ConstManager.kEasySave2Setting);
        }



        /// <summary>
        /// Loads the required-resource list from the cache directory into
        /// ResourceManager.requiredListJsonData, using the same flow as resourceListJsonDataLoad
        /// and reporting (success, path) through result_.
        /// </summary>
        public static void requiredListJsonDataLoad(Action<bool, string> result_ = null)
        {
            List<string> dirList = new List<string>()
            {
                ConstManager.kCacheSaveDir
            };
            fileAccessNoBuckup(
                    _instance._filePath,
                    dirList,
                    "requiredListJsonDataCache",
                    (path_) => //Load OK
                    {
                        string saveText = null;
                        try
                        {
                            saveText = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                            // Parsed into the same ResourceListJsonData type as the full resource
                            // list, but kept in a separate static field and file.
                            ResourceManager.requiredListJsonData = JsonMapper.ToObject<ResourceListJsonData>(saveText);
                            if (result_ != null)
                            {
                                result_(true, path_);
                            }
                        }
                        catch (System.SystemException e_)
                        {
                            //ロード失敗なら無理矢理ファイルを消す
                            if (File.Exists(path_) == true)
                            {
                                File.Delete(path_);
                            }
                            Sys.Log("必須リソースリストキャッシュ欠損");
                            ResourceManager.requiredListJsonData = null;
                            if (result_ != null)
                            {
                                result_(false, path_);
                            }
                        }
                    },
                    (path_) => //Load Fail
                    {
                        // A missing file is logged differently from a corrupt one, but both leave
                        // requiredListJsonData null and report false.
                        Sys.Log("必須リソースリスト無し。ダウンロードし直し");
                        ResourceManager.requiredListJsonData = null;
                        if (result_ != null)
                        {
                            result_(false, path_);
                        }
                    },
                    true,
                    true
                );

        }

        /// <summary>
        /// Counterpart of requiredListJsonDataLoad. MagicCodeMain passes this same file name to
        /// fileDelete, so a load after that step finds no cached list until this method runs again.
        /// </summary>
        public static void requiredListJsonDataUpdate()
        {
            string dirPath = _instance._filePath + "/" + Util.cnvMd5(ConstManager.kCacheSaveDir);
            if (Directory.Exists(dirPath) == false)
            {
                Directory.CreateDirectory(dirPath);
            }
            string saveText = JsonMapper.ToJson(ResourceManager.requiredListJsonData);
            ES2.Save<string>(saveText, dirPath + "/" + Util.cnvMd5("requiredListJsonDataCache") + ConstManager.kEasySave2Setting);
        }

        /// <summary>
        /// Drops the three records held on the instance and both resource lists held by
        /// ResourceManager; files on disk are left in place, so a later load call can restore them.
        /// </summary>
        public static void comCacheReset()
        {
            _instance._staticInfoData = null;
            _instance._lowFrequencyData = null;
            _instance._basicInfoData = null;
            ResourceManager.resourceListJsonData = null;
            ResourceManager.requiredListJsonData = null;
        }


        /// <summary>
        /// ログインボーナスが有効かどうか
        /// </summary>
        /// <param name="callback_"></param>
        public static void isLoginBonusActive(Action<bool, byte> callback_)
        {
            // Active only when a login-bonus record exists and its count is above zero. For
            // example, count 3 gives (true, 3), count 0 gives (false, 0) and a null record gives
            // (false, 0). basicInfoData and its user must already be set, because neither is
            // null-checked.
            bool isActive = basicInfoData.user.u_loginbonus != null && basicInfoData.user.u_loginbonus.login_count > 0 ? true : false;          
            byte loginCount = 0;
            if(basicInfoData.user.u_loginbonus != null)
            {
                loginCount = basicInfoData.user.u_loginbonus.login_count;
            }
            // The answer is delivered synchronously through callback_ rather than returned; the
            // raw count is passed even when the flag is false.
            callback_(isActive, loginCount);
        }
        /// <summary>
        /// 特別ログインボーナスが有効かどうか
        /// </summary>
        /// <param name="callback_"></param>
        public static void isSpecialLoginBonusActive(Action<bool,byte, string> callback_)
        {
            bool isActive = false;
            byte loginCount = 0;
            string spLoginBonusId = null;
            // Both the null and the empty case keep the defaults, so the callback then gets
            // (false, 0, null).
            if (basicInfoData.user.u_loginbonus_special != null && basicInfoData.user.u_loginbonus_special.Count > 0)
            {
                // Each pass overwrites the three values, so with more than one special entry the
                // callback reports only the last one enumerated.
                foreach (var val in basicInfoData.user.u_loginbonus_special)
                {
                    Sys.Log("特別ログインボーナスあり");
                    isActive = true;
                    loginCount = val.Value.login_count;
                    spLoginBonusId = val.Key;
                }
            }
            callback_(isActive, loginCount, spLoginBonusId);
        }
        /// <summary>
        /// 特別ログインボーナスのデータを取得
        /// </summary>
        /// <returns></returns>
        public static List<SpLoginData> specialLoginBonusData()
        {
            // Starts as null and stays null when there are no special entries, so callers get null
            // rather than an empty list and must check for it.
            List<SpLoginData> spLoginDataList = null;
            if (basicInfoData.user.u_loginbonus_special != null && basicInfoData.user.u_loginbonus_special.Count > 0)
            {
                spLoginDataList = new List<SpLoginData>();
                // One SpLoginData per user entry, in the dictionary's enumeration order, pairing
                // the entry key with its login count.
                foreach (var val in basicInfoData.user.u_loginbonus_special)
                {
                    SpLoginData spLoginData = new SpLoginData();
                    spLoginData.spLoginBonusId = val.Key;
                    spLoginData.loginCount = val.Value.login_count;
                    // The image name is looked up in the master table only when that table has
                    // entries; otherwise assetBundleName is not set here.
                    if (basicInfoData.master.m_loginbonus_special != null && basicInfoData.master.m_loginbonus_special.Count > 0)
                    {
                        // Every user entry is expected to have a master row under the same key;
                        // the assert reports a missing key before the indexer below runs.
                        Sys.Assert(basicInfoData.master.m_loginbonus_special.ContainsKey(spLoginData.spLoginBonusId), "splogin not key");
                        spLoginData.assetBundleName = basicInfoData.master.m_loginbonus_special[spLoginData.spLoginBonusId].image_file_name;
                        Sys.Log("splb ab :" + spLoginData.assetBundleName);
                    }
                    spLoginDataList.Add(spLoginData);
                }
            }
            return spLoginDataList;
        }
        /// <summary>
        /// 必須情報のロード
        /// この情報が無い場合は、新規生成を行う
        /// またログが記録される
        /// </summary>
        /// <param name="throwFlg">スローフラグ</param>
        public static void requiredInfoLoad(bool throwFlg = true)
        {
            // The creation delegate is built on first use and cached in a static field. It uses
            // only the path it is handed and static fields, so later calls can reuse it.
            if (_createRequiredInfo == null)
            {
                _createRequiredInfo = (path_) =>
                {
                    Sys.Log("new:" + path_);
                    Sys.Log("必須情報新規生成！");

                    // Creating a new record replaces requiredInfoData outright; values already in
                    // memory are discarded.
                    requiredInfoData = new RequiredInfoData();

                    requiredInfoData.revisionLow = 1;                          //低更新頻度マスタの最終revision値
                    requiredInfoData.revisionBasic = 1;                        //基本マスタの最終revision値
                    // revisionResource starts at 0 while the other revisions start at 1.
                    // MagicCodeMain resets revisionResource to 0 and revisionLow to 1, the same
                    // starting values.
                    requiredInfoData.revisionResource = 0;                     // リソースリストのrevisionナンバー
                    requiredInfoData.revisionString = 1;
                    // Each new record gets a fresh UUID. requiredInfoLoad later compares the
                    // stored UUID with the one in memory to decide whether a reload is accepted.
                    requiredInfoData.uuid = Info.createUUID();                 //UUID
                    requiredInfoData.unixNowTime = 0;                          //操作禁止ロック
                    requiredInfoData.lostFileCheck = 0;                        //欠損チェックをする場合1にする
                    requiredInfoData.updateLow = 1;
                    requiredInfoData.public_id = 0;
                    requiredInfoData.newUserPushFlag = 0;
                    requiredInfoData.stringRefresh1_2_15 = 0;
                    string saveText = JsonMapper.ToJson(requiredInfoData);
                    // Written straight to the callback's path with the ES2 suffix, then mirrored
                    // by backupUpdate so that BackUpLoad can recover it.
                    ES2.Save<string>(saveText, path_ + ConstManager.kEasySave2Setting);

                    backupUpdate(requiredInfoData);
                };
            }
            // Unlike the cache loaders, this one reads from Application.persistentDataPath under
            // kSaveDir, the same place requiredInfoUpdate writes to.
            fileAccess(
                Application.persistentDataPath,
                new List<string>()
                {
                    ConstManager.kSaveDir
                },
                ConstManager.kRequiredSaveFile,
                (path_) => //Load OK
                {
                    Sys.Log("load:" + path_);
                    bool loadFlg = false;
                    string saveText = null;
                    try
                    {
                       
                        // Reading and parsing are separate steps: loadFlg records only that the
                        // text was read, and parsing below is handled differently depending on
                        // whether a record is already in memory.
                        saveText = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                        loadFlg = true;
                    }
                    catch (System.SystemException e_)
                    {
                        Sys.Log("======================================exception 0001");
                        //ロード失敗なら無理矢理ファイルを消す
                        if (File.Exists(path_) == true)
                        {
                            File.Delete(path_);
                        }
                        saveText = null;
                    }

                    if(loadFlg)
                    {
                        // With nothing in memory the file's content is taken as is. When a record
                        // is already held, the file is accepted only if its UUID matches that
                        // record.
                        if (requiredInfoData == null)
                        {
                            try
                            {
                                requiredInfoData = JsonMapper.ToObject<RequiredInfoData>(saveText);
                                // A good parse refreshes the backup so it follows the latest
                                // readable main file.
                                backupUpdate(requiredInfoData);
                            }
                            catch (System.SystemException e_)
                            {
                                Sys.Log("======================================exception 0002");
                                // Recovery order for an unparsable main file is the backup first,
                                // then a brand-new record; the broken main file is deleted either
                                // way.
                                requiredInfoData = BackUpLoad();
                                //ロード失敗なら無理矢理ファイルを消す
                                if (File.Exists(path_) == true)
                                {
                                    File.Delete(path_);
                                }
                                if (requiredInfoData != null)
                                {
                                    Sys.Log("=============リカバリー完了0000");
                                    // Rewrites the main file from the recovered record;
                                    // requiredInfoUpdate also rewrites the backup.
                                    requiredInfoUpdate();
                                }
                                else
                                {
                                    Sys.Log("=============初回または、リカバリー完全失敗0000");
                                    // _createRequiredInfo assigns requiredInfoData and saves it to
                                    // path_, so requiredInfoData is non-null after this branch.
                                    _createRequiredInfo(path_);
                                }
                            }

                        }
                        else
                        {
                            // Loaded into a separate variable so the in-memory record can be
                            // compared before it is replaced.
                            RequiredInfoData requiredInfoDataLoad = JsonMapper.ToObject<RequiredInfoData>(saveText);
                            //UUIDに互換性があれば、ロードしたものを受け入れ
                            if (requiredInfoData.uuid == requiredInfoDataLoad.uuid)
                            {
                                // Matching UUID: the file's values replace those in memory, and
                                // the backup is refreshed.
                                requiredInfoData = requiredInfoDataLoad;
                                backupUpdate(requiredInfoData);
                            }
                            //UUIDに互換性が無ければ、ロード失敗扱いにする
                            else
                            {
                                // With throwFlg true the current record is flagged and saved
                                // before it is dropped, and then ErrorObject(3000) is thrown.
                                if (throwFlg == true)
                                {
                                    Sys.Log("欠損チェックを行う必要あり");
                                    requiredInfoData.lostFileCheck = 1;
                                    requiredInfoUpdate();
                                    requiredInfoData = null;
                                    throw new ErrorObject(3000);
                                }
                                // With throwFlg false a mismatch only leaves requiredInfoData
                                // null, with no save and no exception; the caller has to handle
                                // the null.
                                requiredInfoData = null;
                            }
                        }
                    }
                    else
                    {
                        // The main file existed but could not be read. Recovery is the same
                        // backup-then-create sequence as after a parse failure; the catch above
                        // has already removed the file.
                        requiredInfoData = BackUpLoad();
                        if (requiredInfoData != null)
                        {
                            Sys.Log("=============リカバリー完了00");
                            requiredInfoUpdate();
                        }
                        else
                        {
                            Sys.Log("=============初回または、リカバリー完全失敗00");
                            _createRequiredInfo(path_);
                        }
                    }


                },
                (path_) => //Load Fail
                {
                    // No main file: recover from the backup or create a new record, so
                    // requiredInfoData is non-null when the throwFlg check below dereferences it.
                    requiredInfoData = BackUpLoad();
                    if (requiredInfoData != null)
                    {
                        Sys.Log("=============リカバリー完了");
                        requiredInfoUpdate();
                    }
                    else
                    {
                        Sys.Log("=============初回または、リカバリー完全失敗");
                        _createRequiredInfo(path_);
                    }

                    // Even after a successful recovery or a fresh creation, throwFlg true marks
                    // lostFileCheck, saves, and throws ErrorObject(3001). Only callers passing
                    // false get silent recovery.
                    if (throwFlg == true)
                    {
                        Sys.Log("欠損チェックを行う必要あり2");
                        // lostFileCheck 1 is saved before the throw, so the flag is on disk for
                        // the next load even though the exception ends this call.
                        requiredInfoData.lostFileCheck = 1;
                        requiredInfoUpdate();
                        throw new ErrorObject(3001);
                    }
                },
                true,
                true
                , false
                );
        }

        /// <summary>
        /// Writes the given record as JSON to requiredBackup under kBackupDir. Both callbacks do
        /// the same work, so the file is written whether or not it existed before.
        /// </summary>
        private static void backupUpdate(RequiredInfoData data_)
        {
            // path and saveText are captured by the callbacks below and carry the path and the
            // JSON text between their two try blocks.
            string path = null;
            string saveText = null;
        
            fileAccess(
                Application.persistentDataPath,
                new List<string>()
                {
                    ConstManager.kBackupDir
                },
                "requiredBackup",
                (path_) => //Load OK
                {
                    path = path_;
                    try
                    {
                        // If serialization throws, the callback returns without touching the file,
                        // leaving the previous backup as it was.
                        saveText = JsonMapper.ToJson(data_);
                    }
                    catch (System.SystemException e_)
                    {
                        return;
                    }

                    try
                    {
                        // A save that throws leads to the file at path being deleted when it
                        // exists, instead of being left as it is.
                        ES2.Save<string>(saveText, path + ConstManager.kEasySave2Setting);
                    }
                    catch (System.SystemException e_)
                    {
                        //ロード失敗なら無理矢理ファイルを消す
                        if (File.Exists(path) == true)
                        {
                            File.Delete(path);
                        }
                    }

                },
                (path_) => //Load Fail
                {
                    // Same steps as the callback above; a missing backup file is written rather
                    // than treated as an error.
                    path = path_;
                    try
                    {
                        saveText = JsonMapper.ToJson(data_);
                    }
                    catch (System.SystemException e_)
                    {
                        return;
                    }
                    try
                    {
                      
                        ES2.Save<string>(saveText, path + ConstManager.kEasySave2Setting);
                    }
                    catch (System.SystemException e_)
                    {
                        //ロード失敗なら無理矢理ファイルを消す
                        if (File.Exists(path) == true)
                        {
                            File.Delete(path);
                        }
                    }

                },
                true,
                true
                , false
                );
        }


        /// <summary>
        /// Reads the backup written by backupUpdate. Returns null when the file is absent,
        /// unreadable or unparsable, and deletes the file at the callback's path in the last two
        /// cases.
        /// </summary>
        private static RequiredInfoData BackUpLoad()
        {
            string saveText = null;
            bool isLoadSuccess = false;
            RequiredInfoData ret = null;
            // ret is filled by the callbacks and read right after fileAccess returns, so the
            // result depends on a callback having run by then; otherwise null is returned.
            fileAccess(
                Application.persistentDataPath,
                new List<string>()
                {
                    ConstManager.kBackupDir
                },
                "requiredBackup",
                (path_) => //Load OK
                {
                    try
                    {
                        Sys.Log("======================================リカバリーファイル有り");
                        saveText = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                        isLoadSuccess = true;
                    } catch (System.SystemException e_)
                    {
                        Sys.Log("======================================exception 0003");
                        //ロード失敗なら無理矢理ファイルを消す
                        if (File.Exists(path_) == true)
                        {
                            File.Delete(path_);
                        }
                        isLoadSuccess = false;
                    }
                    if(isLoadSuccess == true)
                    {
                        try
                        {
                            Sys.Log("======================================リカバリーデータ読み込み成功");
                            // Only text that was read successfully is parsed; a parse failure also
                            // deletes the file and returns null.
                            ret = JsonMapper.ToObject<RequiredInfoData>(saveText);
                        }catch (System.SystemException e_)
                        {
                            Sys.Log("======================================exception 0004");
                            //ロード失敗なら無理矢理ファイルを消す
                            if (File.Exists(path_) == true)
                            {
                                File.Delete(path_);
                            }
                            ret = null;
                        }                      
                    }
                    else
                    {
                        ret = null;
                    }
                },
                (path_) => //Load Fail
                {
                    ret = null;
                },
                true,
                true
                , false
                );
            return ret;
        }
    
        /// <summary>
        /// 必須情報の更新
        /// </summary>
        public static void requiredInfoUpdate()
        {
            // The save location is persistentDataPath plus Util.cnvMd5 of kSaveDir and of
            // kRequiredSaveFile, the same names requiredInfoLoad passes to fileAccess.
            string dirPath = Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir);
            if (Directory.Exists(dirPath) == false)
            {
                Directory.CreateDirectory(dirPath);
            }
            // The whole record is rewritten, so callers change fields on requiredInfoData first
            // and then call this, as MagicCodeMain and requiredInfoLoad do.
            string saveText = JsonMapper.ToJson(requiredInfoData);
            Sys.Log("requiredInfoPath:" + dirPath);
            // Logs the full JSON text, including the UUID.
            Sys.Log("saveText:" + saveText);
            ES2.Save<string>(saveText, dirPath + "/" + Util.cnvMd5(ConstManager.kRequiredSaveFile) + ConstManager.kEasySave2Setting);
            // The backup is refreshed after every main save, which keeps the two copies in step.
            backupUpdate(requiredInfoData);
        }
        /// <summary>
        /// オプションのロード
        /// </summary>
        public static void optionLoad()
        {
      
            // The default-option delegate is built once and cached. It assigns optionData and
            // tries to save it, swallowing any save exception so that loading never fails because
            // of it.
            if (_createOption == null)
            {
                _createOption = (path_) =>
                {
                    optionData = new OptionData();

                    // Volumes are fractions on a 0 to 1 scale; 0.75 is three quarters of full
                    // volume, used for the general and the live BGM, SE and voice settings alike.
                    optionData.bgmVolume = 0.75d;              //BGMの音量      0～1
                    optionData.seVolume = 0.75d;               //SEの音量       0～1
                    optionData.voiceVolume = 0.75d ;           //Voiceの音量    0～1
                    optionData.textSpeed = 1;                  //文字送り
                    optionData.liveCutIn = 2;                  //ライブカットイン
                    optionData.liveSetting = 1;                //ライブ設定
                    optionData.liveFpsSetting = 0;             //ライブFPS設定
                    optionData.backGroundAnimSetting = 0;      //ゲーム内背景
                    optionData.inGameAdjust = 0f;
                    optionData.liveDanceAnimSetting = 0;
                    optionData.inGameAdjustAutoSetting = 0;
                    optionData.liveEventEffectSetting = 0;
                    optionData.liveVoiceCutInSetting = 0;
                    optionData.liveIconTapSetting = 0;
                    optionData.bgmLiveVolume = 0.75d;              //ライブBGMの音量      0～1
                    optionData.seLiveVolume = 0.75d;               //ライブSEの音量       0～1
                    optionData.voiceLiveVolume = 0.75d;           //ライブVoiceの音量    0～1
                    optionData.landscapeSetting = 0;
                    optionData.dataUpdateOption = 0;
                    optionData.liveSkillProductionSetting = 0;
                    optionData.producerView = 0;
                    optionData.supportInfoWindowFinishLooking = 0;
                    optionData.issueCodeFlag = 0;
                    //保存
                    try
                    {
                        string saveText = JsonMapper.ToJson(optionData);
                        // If this save throws, optionData still holds the defaults in memory for
                        // the session, but they are not written to disk.
                        ES2.Save<string>(saveText, path_ + ConstManager.kEasySave2Setting);
                    }
                    catch(System.SystemException e_)
                    {

                    }
                };
            }
            // Stored under kSaveDir next to the required-info file. A read or parse error and a
            // missing file both end in defaults, so optionData is set once either callback has
            // run.
            fileAccess(
                Application.persistentDataPath,
                new List<string>()
                {
                    ConstManager.kSaveDir
                }, 
                "option", 
                (path_) => //Load OK
                {
                    try
                    {
                        //saveTextを取得できれば、それは決まったものが帰って来ているはず
                        string saveText = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                        Sys.Log("saveString:" + saveText);
                        optionData = JsonMapper.ToObject<OptionData>(saveText);
                        Sys.Log(optionData);
                    }
                    catch(System.SystemException e_)
                    {
                        Sys.Log("Recovery");
                        // Any read or parse exception rebuilds every default and overwrites the
                        // file, so settings in a damaged file are not partly kept.
                        _createOption(path_);
                    }
                },
                (path_) => //Load Fail
                {
                    _createOption(path_);
                },
                true,
                true
                , false
                );
        }

        /// <summary>
        /// オプションの更新
        /// </summary>
        public static void optionUpdate()
        {
            // Writes optionData to the same hashed kSaveDir path and 'option' name that optionLoad
            // uses.
            string dirPath = Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir);
            if (Directory.Exists(dirPath) == false)
            {
                Directory.CreateDirectory(dirPath);
            }
            string saveText = JsonMapper.ToJson(optionData);
            ES2.Save<string>(saveText, dirPath + "/" + Util.cnvMd5("option") + ConstManager.kEasySave2Setting);

        }

        /// <summary>
        /// Resets the four counters of the current growthData in place and does nothing when no
        /// record is loaded.
        /// </summary>
        public static void growthDataInit()
        {
            if (DataManager.growthData == null) return;
            DataManager.growthData.growthExecVersion = "0";
            DataManager.growthData.messageRequestCount = 0;
            DataManager.growthData.reviewExecFlg = 0;
            DataManager.growthData.appBootCount = 0;
        }

        public static void growthDataLoad()
        {

            if (_createGrowthData == null)
            {
                // A new GrowthData is assigned before growthDataInit runs, because that method
                // reads DataManager.growthData; in the other order it would reset the old record
                // or return on null.
                _createGrowthData = (path_) =>
                {
                    DataManager.growthData = new GrowthData();
                    growthDataInit();
                    try
                    {
                        string saveText = JsonMapper.ToJson(growthData);
                        ES2.Save<string>(saveText, path_ + ConstManager.kEasySave2Setting);
                    }
                    catch (System.SystemException e_)
                    {

                    }
                };
            }

            // Same load pattern as optionLoad: parse errors and a missing file both fall back to a
            // freshly saved default record.
            fileAccess(
                Application.persistentDataPath,
                new List<string>()
                {
                    ConstManager.kSaveDir
                },
                "growth",
                (path_) => //Load OK
                {
                    try
                    {
                        //saveTextを取得できれば、それは決まったものが帰って来ているはず
                        string saveText = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                        Sys.Log("saveString:" + saveText);
                        DataManager.growthData = JsonMapper.ToObject<GrowthData>(saveText);
                        Sys.Log(DataManager.growthData);
                    }
                    catch (System.SystemException e_)
                    {
                        Sys.Log("growthRecovery");
                        _createGrowthData(path_);
                    }
                },
                (path_) => //Load Fail
                {
                    _createGrowthData(path_);
                },
                true,
                true
                , false
                );
        }


        /// <summary>
        /// Writes growthData under the name 'growth' hashed by Util.cnvMd5, matching
        /// growthDataLoad.
        /// </summary>
        public static void growthUpdate()
        {
            string dirPath = Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir);
            if (Directory.Exists(dirPath) == false)
            {
                Directory.CreateDirectory(dirPath);
            }
            string saveText = JsonMapper.ToJson(growthData);
            ES2.Save<string>(saveText, dirPath + "/" + Util.cnvMd5("growth") + ConstManager.kEasySave2Setting);

        }

        /// <summary>
        /// マジックコードロード
        /// </summary>
        public static void magicCodeLoad()
        {

            // A fresh magic-code record starts every marker at "0", which differs from the fixed
            // string MagicCodeMain checks, so the first MagicCodeMain run on a new record performs
            // all four one-time steps.
            if (_createMagicCode == null)
            {
                _createMagicCode = (path_) =>
                {
                    magicCodeData = new MagicCodeData();
                    magicCodeData.fontFileMagicCode = "0";
                    magicCodeData.stringFileMagicCode = "0";
                    magicCodeData.lowMagicCode = "0";
                    magicCodeData.resourcesListFileMagicCode = "0";
                    try
                    {
                        Sys.Log("マジックコードデータ作成", "yellow");
                        string saveText = JsonMapper.ToJson(magicCodeData);
                        ES2.Save<string>(saveText, path_ + ConstManager.kEasySave2Setting);
                    }
                    catch (System.SystemException e_)
                    {

                    }
                };
            }

            // Same load pattern as the option and growth records; a failed read or parse rebuilds
            // the record with all markers at "0".
            fileAccess(
                Application.persistentDataPath,
                new List<string>()
                {
                    ConstManager.kSaveDir
                },
                "magicCode",
                (path_) => //Load OK
                {
                    try
                    {
                        //saveTextを取得できれば、それは決まったものが帰って来ているはず
                        string saveText = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                        Sys.Log("saveString:" + saveText);
                        magicCodeData = JsonMapper.ToObject<MagicCodeData>(saveText);
                        Sys.Log(magicCodeData);
                    }
                    catch (System.SystemException e_)
                    {
                        Sys.Log("magic code Recovery", "red");
                        _createMagicCode(path_);
                    }
                },
                (path_) => //Load Fail
                {
                    Sys.Log(",magic code作成" ,"green");
                    _createMagicCode(path_);
                },
                true,
                true
                , false
                );
        }

        /// <summary>
        /// マジックコードアップデート
        /// </summary>
        public static void magicCodeUpdate()
        {
            // Writes magicCodeData to the hashed 'magicCode' file that magicCodeLoad reads.
            string dirPath = Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir);
            if (Directory.Exists(dirPath) == false)
            {
                Directory.CreateDirectory(dirPath);
            }
            string saveText = JsonMapper.ToJson(magicCodeData);
            ES2.Save<string>(saveText, dirPath + "/" + Util.cnvMd5("magicCode") + ConstManager.kEasySave2Setting);
        }

        /// <summary>
        /// Puts all four markers back to "0" in memory only. Nothing is saved here; the next
        /// MagicCodeMain run repeats every step and saves the result.
        /// </summary>
        public static void magicCodeReset()
        {
            if (magicCodeData == null) return;
            magicCodeData.fontFileMagicCode = "0";
            magicCodeData.stringFileMagicCode = "0";
            magicCodeData.lowMagicCode = "0";
            magicCodeData.resourcesListFileMagicCode = "0";
        }

        /// <summary>
        /// Starts the coroutine on the singleton instance and returns at once; endDelegate_ is
        /// called when the coroutine finishes.
        /// </summary>
        public static void magicCodeMain(Action endDelegate_)
        {
            _instance.StartCoroutine(_instance.MagicCodeMain(endDelegate_));
        }

        private IEnumerator MagicCodeMain(Action endDelegate_)
        {
            // These flags record which records need writing, so each record is saved at most once
            // at the end, however many steps touched it.
            bool magicCodeSave = false;
            bool requiredInfoSave = false;
            // With no magic-code record loaded, every step is skipped and only endDelegate_ runs;
            // magicCodeLoad is what fills this record.
            if (magicCodeData != null)
            {
                //フォントファイル
                if (magicCodeData.fontFileMagicCode != "2017/02/15_16:30")
                {
                    Sys.Log("[0001]フォントファイル更新", "yellow");
                    // The marker is set to the same fixed string it is compared against, so once
                    // the record is saved this step does not run again until the marker is reset.
                    magicCodeData.fontFileMagicCode = "2017/02/15_16:30";
                    // Font step: clears the in-memory required list, asks fileDelete to remove its
                    // cache file, then calls fileDelete on kRequiredDir with no file name.
                    ResourceManager.requiredListJsonData = null;
                    string path = _instance._filePath;
                    List<string> dirList = new List<string>()
                    {
                        ConstManager.kCacheSaveDir
                    };
                    fileDelete(path, dirList, "requiredListJsonDataCache", true);
                    // Each yield return 0 waits one frame, spreading the deletes and the following
                    // steps over separate frames.
                    yield return 0;
                    path = _instance._filePath;
                    dirList = new List<string>()
                    {
                        ConstManager.kRequiredDir
                    };
                    fileDelete(path, dirList, null, true);
                    magicCodeSave = true;
                    yield return 0;


                }
                //文字列ファイル
                if (magicCodeData.stringFileMagicCode != "2017/02/15_16:30")
                {
                    Sys.Log("[0002]文字列ファイル更新", "yellow");
                    // Waits for StringIchuManager.refresh by polling stringWait once per frame.
                    // The marker is set only after the callback fires, so a refresh that never
                    // calls back keeps the coroutine waiting and endDelegate_ is never called.
                    bool stringWait = true;
                    StringIchuManager.refresh(
                    () =>
                    {
                        stringWait = false;
                    }
                    );
                    while (stringWait == true)
                    {
                        yield return 0;
                    }

                    magicCodeData.stringFileMagicCode = "2017/02/15_16:30";
                    magicCodeSave = true;
                }
                //低更新頻度のrev強制初期化
                if (magicCodeData.lowMagicCode != "2017/02/15_16:30")
                {
                    Sys.Log("[0003]低更新頻度revision強制初期化.", "yellow");
                    magicCodeData.lowMagicCode = "2017/02/15_16:30";
                    // Sets lostFileCheck to 1 and revisionLow back to 1, its value in a new
                    // record. requiredInfoData must be non-null here, since it is not checked.
                    requiredInfoData.lostFileCheck = 1;
                    requiredInfoData.revisionLow = 1;
                    magicCodeSave = true;
                    requiredInfoSave = true;
                }
                //リソースリストのrev強制初期化
                if (magicCodeData.resourcesListFileMagicCode != "2017/02/15_16:30")
                {
                    Sys.Log("[0004]リソースリストrevision強制初期化.", "yellow");
                    magicCodeData.resourcesListFileMagicCode = "2017/02/15_16:30";
                    requiredInfoData.lostFileCheck = 1;
                    // The resource-list step resets revisionResource to 0, the starting value of a
                    // new record, and also sets lostFileCheck.
                    requiredInfoData.revisionResource = 0;
                    magicCodeSave = true;
                    requiredInfoSave = true;
                }
                yield return 0;
                // Saves run after all steps, each followed by a frame wait; requiredInfoUpdate
                // also rewrites the backup.
                if (magicCodeSave == true)
                {
                    magicCodeUpdate();
                    yield return 0;
                }
                if (requiredInfoSave == true)
                {
                    requiredInfoUpdate();
                    yield return 0;
                }

            }
            // Called in every case, including when magicCodeData is null.
            endDelegate_();
        }


        public static void userPolicyLoad()
        {

            if (_createUserPolicy == null)
            {
                _createUserPolicy = (path_) =>
                {
                    // Defaults are policyDecision 0 and both final voice actions 2;
                    // userPolicyCharaDataUpdate copies the two final actions into each new
                    // character entry.
                    userPolicyData = new UserPolicyData();
                    userPolicyData.voice = new VoiceDownload();
                    userPolicyData.voice.policyDecision = 0;
                    userPolicyData.voice.finalHomeStoryVoiceCtrlAction = 2;
                    userPolicyData.voice.finalIngameVoiceCtrlAction = 2;

                    try
                    {
                        Sys.Log("ユーザーポリシーデータ作成", "yellow");
                        string saveText = JsonMapper.ToJson(userPolicyData);
                        ES2.Save<string>(saveText, path_ + ConstManager.kEasySave2Setting);
                    }
                    catch (System.SystemException e_)
                    {

                    }
                };
            }

            // Same pattern as the other kSaveDir records: a parse error and a missing file both
            // end in a freshly saved default.
            fileAccess(
                Application.persistentDataPath,
                new List<string>()
                {
                    ConstManager.kSaveDir
                },
                "userPolicy",
                (path_) => //Load OK
                {
                    try
                    {
                        //saveTextを取得できれば、それは決まったものが帰って来ているはず
                        string saveText = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                        Sys.Log("saveString:" + saveText);
                        userPolicyData = JsonMapper.ToObject<UserPolicyData>(saveText);
                        Sys.Log(userPolicyData);
                    }
                    catch (System.SystemException e_)
                    {
                        Sys.Log("Policy Recovery", "red");
                        _createUserPolicy(path_);
                    }
                },
                (path_) => //Load Fail
                {
                    Sys.Log("ポリシーデータ作成","green");
                    _createUserPolicy(path_);
                },
                true,
                true
                , false
                );
        }

        /// <summary>
        /// ユーザーポリシーアップデート
        /// </summary>
        public static void userPolicyUpdate()
        {
            // Writes userPolicyData to the hashed 'userPolicy' file that userPolicyLoad reads.
            string dirPath = Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir);
            if (Directory.Exists(dirPath) == false)
            {
                Directory.CreateDirectory(dirPath);
            }
            string saveText = JsonMapper.ToJson(userPolicyData);
            ES2.Save<string>(saveText, dirPath + "/" + Util.cnvMd5("userPolicy") + ConstManager.kEasySave2Setting);
        }

        /// <summary>
        /// Adds a voice-policy entry for each character in ResourceManager.charaAnyVoiceList that
        /// has none yet and seeds it from the current final actions; existing entries are left
        /// untouched.
        /// </summary>
        public static void userPolicyCharaDataUpdate()
        {
            // Needs both the policy record and the character list; userPolicyData.voice itself is
            // used without a null check.
            if (userPolicyData == null) return;
            if (ResourceManager.charaAnyVoiceList == null) return;
            // A record read from a file may have no charaVoice dictionary, so it is created here
            // before the lookups.
            if (userPolicyData.voice.charaVoice == null) userPolicyData.voice.charaVoice = new Dictionary<string, VoicePolicy>();
            bool saveRequest = false;
            foreach(var o in ResourceManager.charaAnyVoiceList)
            {
                // Keys are stored as the character key's ToString() text, so lookup and insert
                // must use the same conversion.
                if(userPolicyData.voice.charaVoice.ContainsKey(o.Key.ToString()) == false)
                {
                    Sys.Log("ボイスポリシー新キャラクター:" + o.Key, "green");
                    saveRequest = true;
                    userPolicyData.voice.charaVoice[o.Key.ToString()] = new VoicePolicy();
                    // For example, with finalHomeStoryVoiceCtrlAction 2 and
                    // finalIngameVoiceCtrlAction 2, the defaults, a new character gets
                    // homeStoryVoiceSts 2 and ingameVoiceSts 2.
                    userPolicyData.voice.charaVoice[o.Key.ToString()].homeStoryVoiceSts = userPolicyData.voice.finalHomeStoryVoiceCtrlAction;
                    userPolicyData.voice.charaVoice[o.Key.ToString()].ingameVoiceSts = userPolicyData.voice.finalIngameVoiceCtrlAction;

                }
            }
            // The file is rewritten only when at least one entry was added.
            if(saveRequest == true)
            {
                userPolicyUpdate();
            }

        }


    }
}

/*
 * Resolves voice cue data for cards and characters, loads the card and character parameter tables
 * and serif lists from local files, builds the list of scouts on offer from master and user data,
 * and records first-time scout use. Voice lookups turn a card number into a card id through
 * cardInfo. They then read either the card parameter table or, through the character id, the
 * character parameter table, and check that the cue sheet files exist on disk. The parameter
 * lookups read _charaParamData and _cardParamData on the shared _instance, so charaParamListLoad
 * and cardParamListLoad must have filled them first. scoutList reads master data from
 * basicInfoData and per-user records from userData, and scoutFirstAdd writes the records that
 * scoutList later checks to set isFirst.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Data.Client;
using System.IO;

namespace Scenes.Common{

    public partial class DataManager : MonoBehaviour{

        /// <summary>
        /// Collects the voices for skill slots 1 to 3 through CardParamRef, in slot order, and
        /// keeps only the ones CardParamRef does not return as null. When none are kept it returns
        /// null rather than an empty list, so callers must null-check instead of testing Count.
        /// </summary>
        public static List<PlayVoiceData> cardIdToInGameSkillVoice( ushort cardId_ ){
            List<PlayVoiceData> ret = new List<PlayVoiceData>();
            CardParamInfoData param = cardIdToCardParamIfoData(cardId_);

            var playVoiceData1 = CardParamRef(cardId_,(CardParamInfoData param_) => {
                return param_.skill_01_qSheet;
            },(CardParamInfoData param_) => {
                return param_.skill_01_qName.ToString();
            });

            var playVoiceData2 = CardParamRef(cardId_,(CardParamInfoData param_) => {
                return param_.skill_02_qSheet;
            },(CardParamInfoData param_) => {
                return param_.skill_02_qName.ToString();
            });

            var playVoiceData3 = CardParamRef(cardId_,(CardParamInfoData param_) => {
                return param_.skill_03_qSheet;
            },(CardParamInfoData param_) => {
                return param_.skill_03_qName.ToString();
            });

            if( playVoiceData1 != null ){
                ret.Add(playVoiceData1);
            }
            if( playVoiceData2 != null ){
                ret.Add(playVoiceData2);
            }
            if( playVoiceData3 != null ){
                ret.Add(playVoiceData3);
            }
            if( ret.Count == 0 ){
                ret.Clear();
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Resolves the card number to a card id through cardInfo and delegates to the id-based
        /// overload; the other cardNoTo... voice wrappers below work the same way.
        /// </summary>
        public static PlayVoiceData cardNoToInGameEndVoice(long? cardNo_){
            return cardIdToInGameEndVoice(cardInfo(cardNo_).card_id);
        }

        /// <summary>
        /// Reads the live_end cue sheet and cue name fields from the card parameter table through
        /// CardParamRef.
        /// </summary>
        public static PlayVoiceData cardIdToInGameEndVoice( ushort cardId_ ){
            return CardParamRef(cardId_,(CardParamInfoData param) => {
                return param.live_end_qSheet;
            },(CardParamInfoData param) => {
                return param.live_end_qName.ToString();
            });
        }

        /// <summary>
        /// Builds a new FriendCardStatus for the card on the shared instance with the fixed
        /// arguments 1, 1, 1, 0; no user data is read here.
        /// </summary>
        public static FriendCardStatus cardIdToScoutState(ushort cardId_){
            return new FriendCardStatus( DataManager._instance, cardId_, 1, 1, 1, 0);
        }

        public static PlayVoiceData cardNoToInGameResultVoice(long? cardNo_){
            return cardIdToInGameResultVoice(cardInfo(cardNo_).card_id);
        }

        /// <summary>
        /// Same as the end voice lookup but reads the live_result cue fields.
        /// </summary>
        public static PlayVoiceData cardIdToInGameResultVoice( ushort cardId_ ){
            return CardParamRef(cardId_,(CardParamInfoData param) => {
                return param.live_result_qSheet;
            },(CardParamInfoData param) => {
                return param.live_result_qName.ToString();
            });
        }
        /// <summary>
        /// Builds a PlayVoiceData from the character parameters of the card's character: sheetName
        /// and cueName select which fields to read. The cue name selector runs only when a sheet is
        /// set and its files exist, so a result with exists false has no cue name.
        /// </summary>
        static PlayVoiceData CharaParamRef( ushort cardId_ , Func<CharaParamInfoData, string> cueSheetName_, Func<CharaParamInfoData, string> cueName_ ){
            PlayVoiceData ret = new PlayVoiceData();

            CharaParamInfoData paramIfo = cardIdToCharaParamIfoData( cardId_ );

            ret.cueSheetName = cueSheetName_( paramIfo );


            // The sheet value "0" marks that no voice is set; every field is cleared so that
            // exists false also means all names and paths are null.
            if (ret.cueSheetName == "0"){
                ret.exists = false;
                ret.cueSheetName = null;
                ret.cueSheetFullPath = null;
                ret.cueName = null;
            }else{
                // The full path has no extension: it is the card's directory from
                // cardIdToVoicePath plus the sheet name. For a sheet S this checks dirS.acb and
                // dirS.awb.
                ret.cueSheetFullPath = cardIdToVoicePath( cardId_ ) + ret.cueSheetName;

                // Both the .acb and the .awb file must be present; if either is missing, the
                // result is marked as not existing and the path is cleared as well.
                if (File.Exists( ret.cueSheetFullPath + ".acb") && File.Exists( ret.cueSheetFullPath + ".awb")){
                    ret.exists = true;
                    ret.cueName = cueName_(paramIfo);
                } else {
                    ret.exists = false;
                    ret.cueName = null;
                    ret.cueSheetFullPath = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Follows the same flow as CharaParamRef, except the sheet path is built from
        /// addVoicePath() instead of the card's own voice directory. When the files are missing
        /// only exists and cueName are reset, so such a result still carries cueSheetName and
        /// cueSheetFullPath.
        /// </summary>
        static PlayVoiceData CharaParamRefChangeVoice( ushort cardId_ , Func<CharaParamInfoData, string> cueSheetName_, Func<CharaParamInfoData, string> cueName_ ){
            PlayVoiceData ret = new PlayVoiceData();

            CharaParamInfoData paramIfo = cardIdToCharaParamIfoData( cardId_ );

            ret.cueSheetName = cueSheetName_( paramIfo );


            if (ret.cueSheetName == "0"){
                ret.exists = false;
                ret.cueSheetName = null;
                ret.cueSheetFullPath = null;
                ret.cueName = null;
            }else{
                ret.cueSheetFullPath = addVoicePath() + ret.cueSheetName;

                if (File.Exists( ret.cueSheetFullPath + ".acb") && File.Exists( ret.cueSheetFullPath + ".awb")){
                    ret.exists = true;
                    ret.cueName = cueName_(paramIfo);
                } else {
                    ret.exists = false;
                    ret.cueName = null;
                }
            }
            return ret;
        }


        public static PlayVoiceData cardNoToScoutVoice(long? cardNo_){
            return cardIdToScoutVoice(cardInfo(cardNo_).card_id);
        }

        /// <summary>
        /// Reads the scount_qSheet and scount_qName fields of the card's character through
        /// CharaParamRef.
        /// </summary>
        public static PlayVoiceData cardIdToScoutVoice( ushort cardId_ ){
            return CharaParamRef( cardId_, (CharaParamInfoData param) => {
                return param.scount_qSheet;
            }, (CharaParamInfoData param) => {
                return param.scount_qName.ToString();
            });
        }

        public static PlayVoiceData cardNoToChangeVoice(long? cardNo_){
            return cardIdToChangeVoice(cardInfo(cardNo_).card_id);
        }

        /// <summary>
        /// The change voice is the only voice here that goes through CharaParamRefChangeVoice, so
        /// its files are looked up under addVoicePath().
        /// </summary>
        public static PlayVoiceData cardIdToChangeVoice( ushort cardId_ ){
            return CharaParamRefChangeVoice( cardId_, (CharaParamInfoData param) => {
                return param.change_qSheet;
            }, (CharaParamInfoData param) => {
                return param.change_qName.ToString();
            });
        }

        public static PlayVoiceData cardNoToTelVoice(long? cardNo_){
            return cardIdToTelVoice(cardInfo(cardNo_).card_id);
        }
        /// <summary>
        /// Reads the phone cue fields of the card's character through CharaParamRef.
        /// </summary>
        public static PlayVoiceData cardIdToTelVoice( ushort cardId_ ){
            return CharaParamRef( cardId_, (CharaParamInfoData param) => {
                return param.phone_qSheet;
            }, (CharaParamInfoData param) => {
                return param.phone_qName.ToString();
            });
        }

        public static PlayVoiceData cardNoToTitleVoice(long? cardNo_){
            return cardIdToTitleVoice(cardInfo(cardNo_).card_id);
        }
        /// <summary>
        /// Reads the title cue fields of the card's character through CharaParamRef.
        /// </summary>
        public static PlayVoiceData cardIdToTitleVoice( ushort cardId_ ){
            return CharaParamRef( cardId_, (CharaParamInfoData param) => {
                return param.title_qSheet;
            }, (CharaParamInfoData param) => {
                return param.title_qName.ToString();
            });
        }

        public static PlayVoiceData cardNoToDownloadVoice(long? cardNo_){
            return cardIdToDownloadVoice(cardInfo(cardNo_).card_id);
        }
        /// <summary>
        /// Reads the dl cue fields of the card's character through CharaParamRef.
        /// </summary>
        public static PlayVoiceData cardIdToDownloadVoice( ushort cardId_ ){
            return CharaParamRef( cardId_, (CharaParamInfoData param) => {
                return param.dl_qSheet;
            }, (CharaParamInfoData param) => {
                return param.dl_qName.ToString();
            });
        }

        /// <summary>
        /// Loads the solo serif list for the card's character and hands the parsed SoloSerifData to
        /// result_. Delivery goes through fileAccessNoBuckup callbacks, so result_ is called only
        /// from the success callback.
        /// </summary>
        public static void soloListLoad( Action<SoloSerifData> result_ , ushort cardId_){
            // The file name comes from the kSoloDataList format with the character id, not the
            // card id, so all cards of one character share one file.
            string fileName = string.Format( ConstManager.kSoloDataList, cardIdToCharaInfo(cardId_).chara_id );
            PrideRia.Sys.Log("fileName="+fileName);

            List<string> paths = new List<string>(){
                "list",
                "soloDataList"
            };


            // The base directory is the shared instance's _filePath; the list "list",
            // "soloDataList" names the subfolders passed with it.
            string loadDir = DataManager._instance._filePath;
            List<string> loadPaths = paths;
            string filename = fileName;


            Action<string> initSuccess = (string path_)=>{
                PrideRia.Sys.Log("ロード成功:" + path_);

                // The settings suffix is appended to the path handed to the callback before ES2
                // reads the stored string, which LitJson then maps onto SoloSerifData.
                string jsonString = ES2.Load<string>( path_ + ConstManager.kEasySave2Setting );

                result_( LitJson.JsonMapper.ToObject<SoloSerifData>(jsonString) );
            };
            // On failure it flags lostFileCheck, pushes that through requiredInfoUpdate, and then
            // throws ErrorObject(3005); result_ is not called on this path.
            Action<string> initFailure = (string path_)=>{
                PrideRia.Sys.Log("ロード失敗:" + path_);
                requiredInfoData.lostFileCheck = 1;
                requiredInfoUpdate();

                // The exception leaves the callback, so whatever invoked initFailure receives it
                // instead of a result.
                throw new ErrorObject(3005);
            };

            // Both trailing flags are true, as in every loader in this file.
            fileAccessNoBuckup(
                loadDir, loadPaths, filename,
                initSuccess,
                initFailure,
                true,
                true
            );
        }


        /// <summary>
        /// Works like soloListLoad, but the file name is formatted from kPairDataList with both the
        /// character id and type_, so each type has its own file per character.
        /// </summary>
        public static void pairListLoad( Action<PairSerifData> result_ , ushort cardId_, int type_){
            string fileName = string.Format( ConstManager.kPairDataList, cardIdToCharaInfo(cardId_).chara_id, type_ );
            PrideRia.Sys.Log("fileName="+fileName);

            List<string> paths = new List<string>(){
                "list",
                "pairDataList"
            };


            string loadDir = DataManager._instance._filePath;
            List<string> loadPaths = paths;
            string filename = fileName;


            Action<string> initSuccess = (string path_)=>{
                string jsonString = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);

                // Logs the raw JSON before parsing, which is the only record of the content if
                // mapping to PairSerifData fails.
                PrideRia.Sys.Log( "saveString=" + jsonString );

                result_( LitJson.JsonMapper.ToObject<PairSerifData>(jsonString) );
            };
            // Matches the solo loader's failure path but logs nothing before flagging
            // lostFileCheck and throwing ErrorObject(3005).
            Action<string> initFailure = (string path_)=>{
                requiredInfoData.lostFileCheck = 1;
                requiredInfoUpdate();

                throw new ErrorObject(3005);
            };

            fileAccessNoBuckup(
                loadDir, loadPaths, filename,
                initSuccess,
                initFailure,
                true,
                true
            );
        }

        /// <summary>
        /// Loads the character parameter table into _charaParamData and reports through the
        /// optional result_ whether it succeeded, along with the path used. Unlike the serif
        /// loaders, failures are reported as false and nothing is thrown.
        /// </summary>
        public static void charaParamListLoad(Action<bool, string> result_ = null){
            List<string> paths = new List<string>(){
                "list",
                "charaParamData"
            };


            string loadDir = DataManager._instance._filePath;
            List<string> loadPaths = paths;
            string filename = ConstManager.kCharaParamList;


            Action<string> initSuccess = (string path_)=>{
                string jsonString = null;
                // result_(true, ...) is called inside the try, so a SystemException thrown by the
                // callback itself is handled like a load failure and result_ is then called again
                // with false.
                try{
                    jsonString = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
                    DataManager._instance._charaParamData = LitJson.JsonMapper.ToObject<CharaParamData>(jsonString);

                    if(result_ != null){
                        result_(true, path_);
                    }
                }catch(SystemException){
                    // Deletes the file at path_ itself, without the settings suffix used by
                    // ES2.Load, and only if it exists.
                    if(File.Exists(path_)){
                        File.Delete(path_);
                    }
                    PrideRia.Sys.Log("キャラパラメータファイル欠損");
                    // Clearing the table means later charaIdToCharaParamIfoData calls hit a null
                    // _charaParamData until a load succeeds.
                    DataManager._instance._charaParamData = null;


                if(result_ != null){
                    result_(false, path_);
                }
                }
            };
            // When fileAccessNoBuckup reports failure, the table is cleared the same way and
            // result_ gets false.
            Action<string> initFailure = (string path_)=>{
                DataManager._instance._charaParamData = null;
                if(result_ != null){
                    result_(false, path_);
                }
            };

            fileAccessNoBuckup(
                loadDir, loadPaths, filename,
                initSuccess,
                initFailure,
                true,
                true
            );
        }

        /// <summary>
        /// Chains card number to card id to character id to the character parameter entry; each
        /// step depends on the previous lookup succeeding.
        /// </summary>
        public static CharaParamInfoData cardNoToCharaParamIfoData( long? cardNo_ ){
            return cardIdToCharaParamIfoData( cardInfo(cardNo_).card_id );
        }

        public static CharaParamInfoData cardIdToCharaParamIfoData( ushort cardId_ ){
            return charaIdToCharaParamIfoData( cardIdToCharaInfo( cardId_ ).chara_id );
        }

        /// <summary>
        /// Entries are keyed by the character id as a decimal string, for example id 12 is looked
        /// up as "12".
        /// </summary>
        public static CharaParamInfoData charaIdToCharaParamIfoData( ushort charaId_ ){
            string charaIdString = charaId_.ToString();
            // Needs a loaded _charaParamData, otherwise ContainsKey is called on null; if
            // execution gets past a failed assert, the indexer throws KeyNotFoundException.
            PrideRia.Sys.Assert(DataManager._instance._charaParamData.charaParam.ContainsKey(charaIdString), "chara id nothing");
            return DataManager._instance._charaParamData.charaParam[charaIdString];
        }

        /// <summary>
        /// Same flow as charaParamListLoad, but fills _cardParamData from kCardParamList under
        /// "list", "cardParamData".
        /// </summary>
        public static void cardParamListLoad(Action<bool, string> result_ = null){
            List<string> paths = new List<string>(){
                "list",
                "cardParamData"
            };


            string loadDir = DataManager._instance._filePath;
            List<string> loadPaths = paths;
            string filename = ConstManager.kCardParamList;


            Action<string> initSuccess = (string path_)=>{
                string jsonString = null;
                try{
                    jsonString = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);

                    DataManager._instance._cardParamData = LitJson.JsonMapper.ToObject<CardParamData>(jsonString);

                    if(result_ != null){
                        result_(true, path_);
                    }
                }catch(System.SystemException){
                    if(File.Exists(path_)){
                        File.Delete(path_);
                    }
                    PrideRia.Sys.Log("カードパラメータファイル欠損");
                    DataManager._instance._cardParamData = null;


                if(result_ != null){
                    result_(false, path_);
                }
                }
            };
            Action<string> initFailure = (string path_)=>{
                DataManager._instance._cardParamData = null;
                if(result_ != null){
                    result_(false, path_);
                }
            };

            fileAccessNoBuckup(
                loadDir, loadPaths, filename,
                initSuccess,
                initFailure,
                true,
                true
            );
        }

        public static CardParamInfoData cardNoToCardParamIfoData( long? cardNo_ ){
            return cardIdToCardParamIfoData( cardInfo(cardNo_).card_id );
        }

        /// <summary>
        /// The card table is keyed by the card id string, for example card 305 is read as "305"; it
        /// needs a successful cardParamListLoad first.
        /// </summary>
        public static CardParamInfoData cardIdToCardParamIfoData( ushort cardId_ ){
            string charaIdString = cardId_.ToString();
            PrideRia.Sys.Assert(DataManager._instance._cardParamData.cardParam.ContainsKey(charaIdString), "chara id nothing");
            return DataManager._instance._cardParamData.cardParam[charaIdString];
        }

        /// <summary>
        /// Builds the scouts currently on offer from master m_scout. Entries are filtered by
        /// tutorial state, group and type, and each surviving scout is paired with its active
        /// distribution or step-up. The order follows the enumeration of m_scout; sort_no is only
        /// copied, not used to sort.
        /// </summary>
        public static List<ScoutData> scoutList(){
            List<ScoutData> ret = new List<ScoutData>();

            PrideRia.Sys.Assert(!(basicInfoData == null), "DataManager.basicInfoData == null");
            PrideRia.Sys.Assert(!(basicInfoData.master.m_scout == null), "DataManager.basicInfoData.master.m_scout == null");

            ScoutData workData = null;

            // A missing last date counts as available, so users who never scouted get isFree and
            // isPay true; otherwise TimeManager.isOverDay decides. Both flags are shared by every
            // entry.
            DateTime? scoutfreedate = userStatus.last_free_scout_date;
            bool isFree = scoutfreedate == null || TimeManager.isOverDay((DateTime)scoutfreedate);
            DateTime? scoutpaydate = userStatus.last_disc_purchase_scout_date;
            bool isPay = scoutpaydate == null || TimeManager.isOverDay((DateTime)scoutpaydate);

            ScoutDistributionIdData distributionData = null;
            foreach( var scoutListData in basicInfoData.master.m_scout){
                ScoutIdData scoutData = scoutListData.Value;
                string scout_id_string = scoutListData.Value.scout_id.ToString();
                bool exist = false;

                // Scouts without any distribution table are skipped before any other check.
                if(!basicInfoData.master.m_scout_distribution.ContainsKey(scout_id_string)){
                    continue;
                }

                // Type 5 appears only before the tutorial ends and type 1 only after it.
                if(isTutorialEnd()){
                    if(scoutData.scout_type == 5){
                        continue;
                    }
                }else{
                    if(scoutData.scout_type == 1){
                        continue;
                    }
                }

                // Group rules: group 1 excludes types 4 and 7, group 2 keeps only type 3, groups 3
                // and 4 keep only type 4, and group 5 keeps only types 4 and 7. Any other group is
                // not filtered here.
                switch(scoutData.group_id){
                case 1:
                    if( scoutData.scout_type == 4 ||
                        scoutData.scout_type == 7 ){
                        continue;
                    }
                    break;
                case 2:
                    if( scoutData.scout_type != 3 ){
                        continue;
                    }
                     break;
                case 3:
                case 4:
                    if( scoutData.scout_type != 4 ){
                        continue;
                    }
                    break;
                case 5:
                    if( scoutData.scout_type != 7 &&
                        scoutData.scout_type != 4 ){
                        continue;
                    }
                    break;
                }

                // Type 7 scouts need a step-up table and produce two entries; all other types
                // produce at most one.
                if(scoutData.scout_type == 7){
                    if(!basicInfoData.master.m_scout_stepup.ContainsKey(scout_id_string)){
                        continue;
                    }
                    string[] loopids = null;
                    int loopStepCount = 1;
                    ScoutStepUpData stepData = null;
                    // The first step-up whose op_date to ed_date range is active wins, and later
                    // ones are ignored.
                    foreach( var stepUp in basicInfoData.master.m_scout_stepup[scout_id_string]){
                        if( TimeManager.dayActive( stepUp.Value.op_date, stepUp.Value.ed_date ) ){
                            if(userData.u_scout_stepup == null){
                                loopStepCount = 1;
                            }else if(userData.u_scout_stepup.ContainsKey(scout_id_string)){
                                // The step is the user's stepup_count for this step-up modulo 4,
                                // plus 1, so it cycles 1 to 4. For example, a count of 5 gives 5 %
                                // 4 + 1 = 2. With no user record the step is 1.
                                loopStepCount = !userData.u_scout_stepup[scout_id_string].ContainsKey(stepUp.Key) ? 1 : (userData.u_scout_stepup[scout_id_string][stepUp.Key].stepup_count % 4) + 1;
                            }else{
                                loopStepCount = 1;
                            }
                            // scout_distribution_ids is a comma-separated list; the step picks an
                            // element by index, so step 2 reads the second id. The list needs at
                            // least four ids, or a step above its length goes out of range.
                            loopids = stepUp.Value.scout_distribution_ids.Split(',');
                            stepData = stepUp.Value;
                            exist = true;
                            break;
                        }
                    }
                    if(exist){
                        // The step's distribution entry supplies the prices and URLs of the first
                        // entry.
                        distributionData = basicInfoData.master.m_scout_distribution[scout_id_string][loopids[loopStepCount-1]];

                        ret.Add(new ScoutData());
                        workData = ret[ret.Count - 1];

                        workData.scout_id = scoutData.scout_id;
                        workData.scout_type = scoutData.scout_type;
                        workData.sort_no = scoutData.sort_no;
                        // Master groups start at 1 while ScoutData groups start at 0, so group 1
                        // is stored as 0.
                        workData.group_id = (byte)(scoutData.group_id - 1);

                        workData.url = distributionData.url;
                        workData.scout_explanation = stepData.scout_explanation;
                        workData.scout_explanation_id = distributionData.scout_explanation_id;
                        // For step-ups the distribution id field holds the step-up id, so
                        // scoutFirstAdd and the isFirst check key first use by step-up id, not by
                        // the real distribution id.
                        workData.scout_distribution_id = (byte)(stepData.scout_stepup_id);
                        workData.consume = distributionData.consume;
                        workData.ticket_consume = distributionData.ticket_consume;
                        workData.continue_consume = distributionData.continue_consume;
                        workData.first_consume = distributionData.first_consume;
                        workData.disc_purchase_consume = distributionData.disc_purchase_consume;
                        workData.img_url = distributionData.img_url;
                        workData.img_url_small = distributionData.img_url_small;
                        workData.web_url = distributionData.web_url;

                        workData.isFree = isFree;
                        workData.isPay = isPay;
                        workData.isCompensation = stepData.consume_type == 5;

                        workData.isFirst = 0;
                        // The first entry keeps the current step (1 to 4) in stepcount.
                        workData.stepcount = loopStepCount;

                        // isFirst is 1 unless u_scout_first holds a record for this scout and id
                        // pair, as written by scoutFirstAdd.
                        if(!userData.u_scout_first.ContainsKey(scout_id_string)){
                            workData.isFirst = 1;
                        }else{
                            if(!userData.u_scout_first[scout_id_string].ContainsKey(workData.scout_distribution_id.ToString())){
                                workData.isFirst = 1;
                            }
                        }

                        // The second entry describes the step-up's own base distribution and is
                        // told apart from the first by stepcount 0.
                        ret.Add(new ScoutData());
                        workData = ret[ret.Count - 1];

                        // This entry reads the distribution named by the step-up's
                        // scout_distribution_id instead of one from the step list.
                        distributionData = basicInfoData.master.m_scout_distribution[scout_id_string][stepData.scout_distribution_id.ToString()];


                        workData.scout_id = scoutData.scout_id;
                        workData.scout_type = scoutData.scout_type;
                        workData.sort_no = scoutData.sort_no;
                        workData.group_id = (byte)(scoutData.group_id - 1);

                        workData.url = distributionData.url;
                        workData.scout_explanation_id = distributionData.scout_explanation_id;
                        workData.scout_distribution_id = (byte)(stepData.scout_stepup_id );
                        workData.consume = distributionData.consume;
                        workData.ticket_consume = distributionData.ticket_consume;
                        workData.continue_consume = distributionData.continue_consume;
                        workData.first_consume = distributionData.first_consume;
                        workData.disc_purchase_consume = distributionData.disc_purchase_consume;
                        workData.img_url = distributionData.img_url;
                        workData.img_url_small = distributionData.img_url_small;
                        workData.web_url = distributionData.web_url;

                        workData.isFree = isFree;
                        workData.isPay = isPay;
                        workData.isCompensation = stepData.consume_type == 5;

                        workData.isFirst = 0;
                        // scout_explanation is not assigned for this entry, so it keeps the
                        // ScoutData default rather than the step text.
                        workData.stepcount = 0;

                        if(!userData.u_scout_first.ContainsKey(scout_id_string)){
                            workData.isFirst = 1;
                        }else{
                            if(!userData.u_scout_first[scout_id_string].ContainsKey(workData.scout_distribution_id.ToString())){
                                workData.isFirst = 1;
                            }
                        }
                    }
                }else{
                    // Takes the first distribution whose op_date to ed_date range is active; if
                    // none is active the scout is left out.
                    foreach( var distAllData in basicInfoData.master.m_scout_distribution[scout_id_string] ){
                        distributionData = distAllData.Value;

                        if( TimeManager.dayActive( distributionData.op_date, distributionData.ed_date ) ){

                            exist = true;

                            break;
                        }
                    }
                    if(exist){
                        workData = new ScoutData();

                        workData.scout_id = scoutData.scout_id;
                        workData.scout_type = scoutData.scout_type;
                        workData.sort_no = scoutData.sort_no;
                        workData.group_id = (byte)(scoutData.group_id - 1);

                        workData.url = distributionData.url;
                        // Regular scouts have an empty explanation and stepcount -1, which sets
                        // them apart from both step-up entries.
                        workData.scout_explanation = string.Empty;
                        workData.scout_explanation_id = distributionData.scout_explanation_id;
                        workData.scout_distribution_id = distributionData.scout_distribution_id;
                        workData.consume = distributionData.consume;
                        workData.ticket_consume = distributionData.ticket_consume;
                        workData.continue_consume = distributionData.continue_consume;
                        workData.first_consume = distributionData.first_consume;
                        workData.disc_purchase_consume = distributionData.disc_purchase_consume;
                        workData.img_url = distributionData.img_url;
                        workData.img_url_small = distributionData.img_url_small;
                        workData.web_url = distributionData.web_url;

                        workData.isFree = isFree;
                        workData.isPay = isPay;
                        workData.isCompensation = false;

                        workData.isFirst = 0;
                        workData.stepcount = -1;

                        if(!userData.u_scout_first.ContainsKey(scout_id_string)){
                            workData.isFirst = 1;
                        }else{
                            if(!userData.u_scout_first[scout_id_string].ContainsKey(workData.scout_distribution_id.ToString())){
                                workData.isFirst = 1;
                            }
                        }

                        ret.Add(workData);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Marks a scout and distribution pair as used in userData.u_scout_first, so later
        /// scoutList calls report isFirst 0 for it. The keys are the ids as strings, matching
        /// scoutList's lookups, and repeat calls overwrite the same record.
        /// </summary>
        public static void scoutFirstAdd(ScoutData data_){
            string scoutId = data_.scout_id.ToString();
            string distributionId = data_.scout_distribution_id.ToString();

            // Creates the inner map and the record only when missing, so existing records for
            // other distribution ids under the same scout are kept.
            if(!userData.u_scout_first.ContainsKey(scoutId)){
                userData.u_scout_first[scoutId] = new Dictionary<string, BasicScoutIdData>();
            }
            if(!userData.u_scout_first[scoutId].ContainsKey(distributionId)){
                userData.u_scout_first[scoutId][distributionId] = new BasicScoutIdData();
            }
            userData.u_scout_first[scoutId][distributionId].scout_id = data_.scout_id;
            userData.u_scout_first[scoutId][distributionId].scout_distribution_id = data_.scout_distribution_id;
        }

        /// <summary>
        /// Replaces the stored user status only when the instance, basic info, user data and an
        /// existing u_status are all present. If u_status was null, the call does nothing rather
        /// than create it.
        /// </summary>
        public static void uStatusUpdate(StatusInfoData status_){
            if(DataManager._instance == null){
                return;
            }
            if(DataManager._instance._basicInfoData == null){
                return;
            }
            if(DataManager._instance._basicInfoData.user == null){
                return;
            }
            if(DataManager._instance._basicInfoData.user.u_status == null){
                return;
            }
            DataManager._instance._basicInfoData.user.u_status = status_;
        }
    }
}

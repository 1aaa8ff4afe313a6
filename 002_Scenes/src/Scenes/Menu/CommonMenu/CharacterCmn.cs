/*
 * Drives the talking character on a menu screen. It loads a card's character, loads that card's
 * solo and pair line data, filters the lines into per-screen candidate lists, and then runs a
 * per-frame state machine. The machine shows a speech bubble, plays voice cues and, on screen
 * 1001, can stage a phone call with another unit member. Calls are expected in this order: setup,
 * a character load, the solo and pair data loads, createSceneTorkSync or createSceneTorkAsync,
 * then torkStart, with torkEnd stopping the talk. Update runs whatever delegate torkStart stored,
 * so all timing lives in closures over local variables. Every voice plays through cue objects
 * owned by the parent MenuCmn.
 */
using PrideRia;
using LitJson;
using Scenes.Common;
using Scenes.Menu.SubMenu.Home;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Scenes.Menu.CommonMenu {
    /// <summary>
    /// Must sit on a GameObject so Update can drive the talk; nothing here is usable until setup
    /// has run.
    /// </summary>
    public class CharacterCmn : MonoBehaviour {
        #region 機能 - プロパティ
        /// <summary>
        /// 初期化済みのフラグ
        /// </summary>
        public bool isSetup {
            get;
            set;
        }
        /// <summary>
        /// キャラクターオブジェクト
        /// </summary>
        public CharacterObject characterObject {
            get;
            private set;
        }
        /// <summary>
        /// セリフフレームオブジェクト
        /// </summary>
        public MenuGameObject serifFrame {
            get;
            private set;
        }

        /// <summary>
        /// 親のメニューオブジェクト
        /// </summary>
        public MenuCmn menuCmn {
            get;
            private set;
        }
        /// <summary>
        /// スマホオブジェクト
        /// </summary>
        private Scenes.Menu.SubMenu.Home.PhoneObject _phone;
        /// <summary>
        /// Write-once: the setter ignores any value while a phone is already stored, and only setup
        /// puts the backing field back to null. torkStart for screen 1001 uses it directly, so
        /// assign it before that call.
        /// </summary>
        public Scenes.Menu.SubMenu.Home.PhoneObject phone {
            get {
                return _phone;
            }
            set {
                if( _phone == null ) {
                    _phone = value;
                }
            }
        }
        #endregion

        #region 機能 - フィールド
        /// <summary>
        /// Raw solo and pair line data from DataManager; the two lists below are the per-screen
        /// candidates built from them by createSceneTorkSync and stay null until then.
        /// </summary>
        private global::Common.Data.Client.SoloSerifData _soloSerif;
        private global::Common.Data.Client.PairSerifData _pairSerif;
        private List<global::Common.Data.Client.SoloInData> _soloSerifList;
        private List<global::Common.Data.Client.PairInData> _pairSerifList;

        /// <summary>
        /// Per-frame step run by Update; null means idle. torkStart installs it and torkEnd clears
        /// it.
        /// </summary>
        private System.Action _mainProcess {
            get;
            set;
        }

        /// <summary>
        /// このシーンのトークが有効化どうかのフラグ
        /// </summary>
        private bool _torkEnable;

        /// <summary>
        /// デバッグ用トークカウンター
        /// </summary>
        private int _debugTalkCount;

        /// <summary>
        /// デバッグ用ペアトークカウンター
        /// </summary>
        private int _debugPairTalkCount;

        /// <summary>
        /// ロードしてオブジェクトのあるカードID(ソロ)
        /// </summary>
        private ushort _soloTorkCardId {
            get;
            set;
        }
        /// <summary>
        /// ロードしてオブジェクトのあるカードID(ペア)
        /// </summary>
        private ushort _pairTorkCardId {
            get;
            set;
        }
        /// <summary>
        /// Type last passed to pairListLoad. Setup puts -1 here, and LoadingPairJson always asks
        /// for type 0, so the first pair load after setup always runs.
        /// </summary>
        private int _pairTorkJsonType {
            get;
            set;
        }
        /// <summary>
        /// Pair cue bookkeeping reset by setup; of these, only _pairYouQId is written again later,
        /// by pairSerifSetup.
        /// </summary>
        private string _pairMyQsheetName;
        private Common.CueSheet _pairMyQsheet;
        private uint _pairMyQId;
        private string _pairYouQsheetName;
        private Common.CueSheet _pairYouQsheet;
        private uint _pairYouQId;
        /// <summary>
        /// Screen number from the last createSceneTorkSync call; -1 until then. torkStart asserts
        /// it is set and branches on it.
        /// </summary>
        private int _currentScene {
            get;
            set;
        }
        /// <summary>
        /// デバッグでのペアトーク起動するかのフラグ
        /// </summary>
        private bool _debugPairActive;



        #endregion

        #region MonoBehaviourメソッド
        /// <summary>
        /// MonoBehaviourメソッド
        /// </summary>
        void Awake() {
            // Cleared here so the double-call guard in setup starts open.
            this.isSetup = false;
        }

        /// <summary>
        /// MonoBehaviourメソッド
        /// </summary>
        void Start() {
            
        }

        /// <summary>
        /// MonoBehaviourメソッド
        /// </summary>
        void Update() {
            // Runs the talk step once per frame; the closure keeps its own timers and state
            // between calls.
            if( _mainProcess != null ) {
                _mainProcess();
            }
        }
        /// <summary>
        /// MonoBehaviourメソッド
        /// </summary>
        void OnDestroy() {
            // Drops references and empties the candidate lists when the component is destroyed.
            characterObject = null;
            serifFrame = null;

            if( _soloSerifList != null ) {
                _soloSerifList.Clear(); _soloSerifList = null;
            }
            if( _pairSerifList != null ) {
                _pairSerifList.Clear(); _pairSerifList = null;
            }
        }

        /// <summary>
        /// 初期化１。Start前に必ず呼んで下さい。
        /// </summary>
        /// <param name="parent_">親のオブジェクト</param>
        public void setup( MenuCmn parent_ ) {

            // The if below also turns a repeated call into a no-op when the assertion does not
            // stop execution.
            Sys.Assert( !this.isSetup, "setup error" );
            if( !this.isSetup ) {
                // The character and its bubble are found by hierarchy paths under the parent
                // menu's top anchor. The bubble and label paths extend the character path, so the
                // bubble is a child of the character object.
                string pS = "MenuCmn/" + MenuCmnConst.kAnchorTop + "/MenuCmn_Chr01";
                // The order of these animation names is the list CharacterObject receives; it is
                // kept as given.
                List<string> anmS = new List<string> { MenuCmnConst.kChr01Off, MenuCmnConst.kChr01In, MenuCmnConst.kChr01Out,
                                                       MenuCmnConst.kChr01On,
                                                       MenuCmnConst.kChr01MoveL, MenuCmnConst.kChr01MoveR, MenuCmnConst.kChr01MoveIn, MenuCmnConst.kChr01MoveOut };
                this.characterObject = new CharacterObject( pS, anmS );

                string path = "MenuCmn/" + MenuCmnConst.kAnchorTop + "/MenuCmn_Chr01/Ctrl_Fuki01Pos/Ctrl_Fuki01";
                string pathLabel = "MenuCmn/" + MenuCmnConst.kAnchorTop + "/MenuCmn_Chr01/Ctrl_Fuki01Pos/Ctrl_Fuki01/LabelS_Message";
                // Bubble animation names for its Off, In and Out states, in that order.
                List<string> anmSts2 = new List<string> { MenuCmnConst.kChr01FukiOff,MenuCmnConst.kChr01FukiIn, MenuCmnConst.kChr01FukiOut };
                this.serifFrame = new MenuGameObject( path, pathLabel, anmSts2 );

                // Set before the resets below, which clear every cache so data and lists from a
                // previous screen are not reused.
                this.isSetup = true;

                // Zeroes both cached card ids so the next solo or pair load runs again for any
                // non-zero card id.
                this.torkCardIdInit();
                this._pairTorkJsonType = -1;
                this._soloSerif = null;
                this._pairSerif = null;
                this._soloSerifList = null;
                this._pairSerifList = null;
                this._pairMyQsheetName = null;
                this._pairMyQsheet = null;
                this._pairMyQId = 0;
                this._pairYouQsheetName = null;
                this._pairYouQsheet = null;
                this._pairYouQId = 0;
                this._currentScene = -1;
                // Writes the backing field directly, because the phone setter would not replace a
                // stored value with null.
                _phone = null;
                this._mainProcess = null;
                this.menuCmn = parent_;
                this._torkEnable = true;
                this._debugTalkCount = 0;
                this._debugPairTalkCount = 0;
                this._debugPairActive = false;
            }
        }

        /// <summary>
        /// 初期化２。(非同期で)キャラクターのロード。setup実行後、コールバック(delegate_)が実行されてからStartして下さい(Start内で処理してる)。
        /// </summary>
        /// <param name="cardId_">初期カードID</param>
        /// <param name="delegate_">コールバック</param>
        /// <param name="failed_">エラーコールバック</param>
        public void loadingAsync( ushort cardId_, System.Action delegate_, System.Action<ErrorObject> failed_ = null ) {

            // delegate_ is required. failed_ may be null, and then load errors are dropped.
            Sys.Assert( delegate_ != null, "delegate_ is null error" );
            StartCoroutine( LoadingCharacterAsync( cardId_, delegate_, failed_ ) );
        }
        /// <summary>
        /// Loads the character for cardId_ on the calling thread; an ErrorObject from the load is
        /// thrown on to the caller.
        /// </summary>
        public void loadingSync( ushort cardId_ ) {
            try {
                this.characterObject.loadingCharacterSync( cardId_ );
            } catch( ErrorObject e_ ) {
                throw e_;
            }
        }
        /// <summary>
        /// (非同期で)キャラクターのロード本体
        /// </summary>
        /// <param name="cardId_">初期カードID</param>
        /// <param name="delegate_">コールバック</param>
        /// <param name="failed_">エラーコールバック</param>
        /// <returns></returns>
        private IEnumerator LoadingCharacterAsync( ushort cardId_, System.Action delegate_, System.Action<ErrorObject> failed_ ) {

            // setup must have run, or there is no characterObject to load into.
            Sys.Assert( this.characterObject != null, "characterObject is null" );
            // The load itself is synchronous; the coroutine lets the success callback run one
            // frame later and routes errors to failed_ instead of throwing.
            try {
                this.loadingSync( cardId_ );
            } catch( ErrorObject e_ ) {

                if( failed_ != null ) {
                    failed_( e_ );
                }
                // On failure the coroutine ends here, so delegate_ is never called.
                yield break;
            }
            // Waits one frame, so delegate_ never runs inside the loadingAsync call itself.
            yield return 0;

            if( delegate_ != null ) {
                delegate_();
            }
        }
    
        /// <summary>
        /// ソロトーク用ファイルのロード。同期
        /// </summary>
        /// <param name="cardId_">カードID</param>
        private void LoadingSoloJson( ushort cardId_ ) {
            // Resets the sequential debug index on every call, even when the data is cached, so
            // debug cycling restarts from the first line.
            _debugTalkCount = 0;

            // Skips the load when this card's data is already held. The cached id is only updated
            // inside the callback, so a load that never calls back leaves the card marked as not
            // loaded. Example: loading card 12 twice in a row reaches DataManager once, unless
            // torkCardIdInit runs in between.
            if( this._soloTorkCardId != cardId_ ) {
                try {
                    DataManager.soloListLoad( ( global::Common.Data.Client.SoloSerifData data_ ) => {
                        this._soloSerif = data_;
                        this._soloTorkCardId = cardId_;
                        return;
                    }, cardId_
                    );
                } catch( ErrorObject e_ ) {
                    throw e_;
                }
            }
        }

        /// <summary>
        /// ペアトーク用ファイルのロード。同期
        /// </summary>
        /// <param name="cardId_">カードID</param>
        private void LoadingPairJson( ushort cardId_ ) {

            // Debug pair mode is cleared here and switched on again only when custom debug is
            // active, the coin count equals a fixed value and the parsed birthday year matches a
            // fixed year.
            _debugPairTalkCount = 0;
            this._debugPairActive = false;

            if( DataManager.customDebug ) {

                if( DataManager.userStatus.coin == 838861 ) {
                    DateTime userBirthDay = DateTime.Parse( DataManager.userData.birthday );
                    switch( userBirthDay.Year ) {
                        case 1851:
                            this._debugPairActive = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            // The pair file type is always 0 here, so the cache check effectively compares the
            // card id and whether a pair load has succeeded since setup.
            int tp = 0;
            if( this._pairTorkCardId != cardId_ || this._pairTorkJsonType != tp ) {

                try {
                    // As with the solo load, the cache keys change only when the callback runs.
                    DataManager.pairListLoad( ( global::Common.Data.Client.PairSerifData data_ ) => {
                        this._pairSerif = data_;
                        this._pairTorkCardId = cardId_;
                        this._pairTorkJsonType = tp;
                    }, cardId_, tp
                    );
                } catch( ErrorObject e_ ) {
                    throw e_;
                }
            }
        }
        /// <summary>
        /// failed_ is called without a null check, so callers must pass one.
        /// </summary>
        private IEnumerator LoadingSoloJsonAsync( ushort cardId_, System.Action delegate_, System.Action<ErrorObject> failed_ ) {

            try {
                this.LoadingSoloJson( cardId_ );
            } catch( ErrorObject e_ ) {

                failed_( e_ );
                yield break;
            }
            // One frame passes before the success callback, as in the character load.
            yield return 0;

            if( delegate_ != null ) {
                delegate_();
            }
        }
        private IEnumerator LoadingPairJsonAsync( ushort cardId_, System.Action delegate_, System.Action<ErrorObject> failed_) {

            try {
                // Pair data is loaded only when the leader passes leaderIsVoiceIchu. Otherwise
                // nothing loads, _pairSerif keeps its previous value, and delegate_ still runs.
                if( DataManager.leaderIsVoiceIchu() ) {
                    this.LoadingPairJson( cardId_ );
                }
            } catch( ErrorObject e_ ) {

                failed_( e_ );
                yield break;
            }
            yield return 0;

            if( delegate_ != null ) {
                delegate_();
            }
        }
        
        /// <summary>
        /// Builds the lists one frame later. If no pair data is held and the leader qualifies, it
        /// first loads the leader card's pair data with empty callbacks, so a load error is ignored
        /// and the lists are built anyway.
        /// </summary>
        private IEnumerator CreateJsonList(int screenNo_, System.Action delegate_) {

            Sys.Assert( delegate_ != null, "delegate_ is null" );
            yield return 0;

            // Nothing is built when delegate_ is null.
            if( delegate_ != null ) {
                if( this._pairSerif == null && DataManager.leaderIsVoiceIchu() ) {
                    // Yielding the nested coroutine makes this one resume only after the pair load
                    // and its one-frame wait have finished.
                    yield return StartCoroutine( this.LoadingPairJsonAsync( DataManager.leaderCardInfo.card_id, ()=>{}, ( ErrorObject e_ )=> {} ));
                }

                // The solo data must already be loaded here, because solo selection reads
                // _soloSerif without a check.
                this.createSceneTorkSync( screenNo_ );
                delegate_();
            }
        }
        /// <summary>
        /// 非同スクリプトファイルのロード。非同期。
        /// </summary>
        /// <param name="cardId_">読み込むカードID</param>
        /// <param name="delegate_">完了時のコールバック(ロードしたjsonがnullでいつ発生してもおかしくない)</param>
        /// <param name="failed_">エラー処理のコールバック</param>
        public void loadingSoloJsonAsync(ushort cardId_, System.Action delegate_, System.Action<ErrorObject> failed_) {
            // Starts the solo data load as a coroutine; delegate_ runs a frame after success, and
            // failed_ must not be null.
            StartCoroutine( this.LoadingSoloJsonAsync( cardId_, delegate_, failed_ ) );
        }
        /// <summary>
        /// Starts the pair data load in the same way; failed_ must not be null.
        /// </summary>
        public void loadingPairJsonAsync( ushort cardId_, System.Action delegate_, System.Action<ErrorObject> failed_ ) {
            StartCoroutine( this.LoadingPairJsonAsync( cardId_, delegate_, failed_ ) );
        }

        /// <summary>
        /// Rebuilds the solo and pair candidate lists for screenNo_ from the loaded files;
        /// _soloSerif must already be loaded. Without _pairSerif the pair list stays null, and the
        /// home screen then chooses solo lines only.
        /// </summary>
        public void createSceneTorkSync( int screenNo_ ) {

            // Resets the parent's voice objects before new lines are chosen.
            this.menuCmn.menuVoiceInit();

            // Both lists are rebuilt from scratch on every call.
            if( this._soloSerifList != null ) {
                this._soloSerifList.Clear(); this._soloSerifList = null;
            }
            if( this._pairSerifList != null ) {
                this._pairSerifList.Clear(); this._pairSerifList = null;
            }

            // Custom debug routes through SoloSelectDebug, which falls back to SoloSelect unless
            // its fixed coin and birthday-year checks match.
            if( !DataManager.customDebug ) {
                SoloSelect(screenNo_);
            } else {
                SoloSelectDebug(screenNo_);
            }

            // i is shared with the pushPair closure, which resets it at the start of each call.
            int i = 0;
            if( DataManager.leaderIsVoiceIchu() && this._pairSerif != null ) {
                // Copies the dictionary values so the loop can index them.
                List<global::Common.Data.Client.PairInData> tmp = new List<global::Common.Data.Client.PairInData>( this._pairSerif.pair.Values );
                this._pairSerifList = new List<global::Common.Data.Client.PairInData>();

                // Adds every pair entry whose pairId equals the given character id; a null id adds
                // nothing. Matching restarts for each call, so a character in two unit slots adds
                // its entries twice and is drawn about twice as often.
                System.Action<long?> pushPair = ( long? charaId_ ) => {
                    i = 0;
                    while( i < tmp.Count ) {
                        if( tmp[i].pairId == ( charaId_ != null ? ( long )charaId_ : -1 ) && charaId_ != null ) {
                            this._pairSerifList.Add( tmp[i] );
                        }
                        i++;
                    }
                };

                // Each of the six unit slots is checked the same way. Empty slots and the slot
                // holding the leader card are skipped, and each remaining card is mapped to its
                // character id. Example: a leader plus two other filled slots gives two pushPair
                // calls.
                global::Common.Data.Server.UnitIdData mainUnit = DataManager.mainUnit;
                if( mainUnit.card_no_1 != null && ( mainUnit.card_no_1 != mainUnit.leader_card_no ) ) {
                    pushPair(( long? )( Int32 )DataManager.cardNoToCharaInfo( mainUnit.card_no_1 ).chara_id );
                }
                if( mainUnit.card_no_2 != null && ( mainUnit.card_no_2 != mainUnit.leader_card_no ) ) {
                    pushPair( ( long? )( Int32 )DataManager.cardNoToCharaInfo( mainUnit.card_no_2 ).chara_id );
                }
                if( mainUnit.card_no_3 != null && ( mainUnit.card_no_3 != mainUnit.leader_card_no ) ) {
                    pushPair( ( long? )( Int32 )DataManager.cardNoToCharaInfo( mainUnit.card_no_3 ).chara_id );
                }
                if( mainUnit.card_no_4 != null && ( mainUnit.card_no_4 != mainUnit.leader_card_no ) ) {
                    pushPair(( long? )( Int32 )DataManager.cardNoToCharaInfo( mainUnit.card_no_4 ).chara_id );
                }
                if( mainUnit.card_no_5 != null && ( mainUnit.card_no_5 != mainUnit.leader_card_no ) ) {
                    pushPair( (long? )( Int32 )DataManager.cardNoToCharaInfo( mainUnit.card_no_5 ).chara_id );
                }
                if( mainUnit.card_no_6 != null && ( mainUnit.card_no_6 != mainUnit.leader_card_no ) ) {
                    pushPair(( long? )( Int32 )DataManager.cardNoToCharaInfo( mainUnit.card_no_6 ).chara_id );
                }
            }
            // Recorded last; torkStart needs it to choose its state machine.
            _currentScene = screenNo_;
        }
        /// <summary>
        /// Asynchronous form of createSceneTorkSync; it may also load missing pair data first, and
        /// delegate_ runs after the lists are built.
        /// </summary>
        public void createSceneTorkAsync(int screenNo_, System.Action delegate_) {
            StartCoroutine( this.CreateJsonList( screenNo_, delegate_ ));
        }

        /// <summary>
        /// Rebuilds _soloSerifList from entries whose screenId equals screenNo_ and whose tag
        /// allows them now. An empty tag always passes; tags starting with B, M or D are date
        /// checks; an entry whose tag starts with any other letter is never added. _soloSerif must
        /// be loaded.
        /// </summary>
        private void SoloSelect(int screenNo_) {
            List<global::Common.Data.Client.SoloInData> tmp = new List<global::Common.Data.Client.SoloInData>( this._soloSerif.serif.Values );
            this._soloSerifList = new List<global::Common.Data.Client.SoloInData>();
            
            for( int i = 0; i < tmp.Count; i++ ) {

                if( (long)tmp[i].screenId == screenNo_ ) {
                    
                    // The empty check comes first, so tag[0] below is only read on a non-empty
                    // tag.
                    if( tmp[i].tag == string.Empty ) {
                        this._soloSerifList.Add( tmp[i] );
                    } else if( tmp[i].tag[0] == 'B' ) {
                        // The user birthday is split on '-', and its second and third parts are
                        // parsed as mo and da. The line is added only when TimeManager.isDate(mo,
                        // da) holds.
                        string[] sps = DataManager.userData.birthday.Split( '-' );
                        int mo = int.Parse( sps[1] );
                        int da = int.Parse( sps[2] );
                        Sys.Log( "birthday:" + mo + "/" + da );
                        if( TimeManager.isDate( mo, da ) ) {
                            this._soloSerifList.Add( tmp[i] );
                        }
                    } else if( tmp[i].tag[0] == 'M' ) {
                        // Splitting a tag such as M12 on 'M' gives an empty first part and "12",
                        // so sps[1] is the number passed to isMonth.
                        string[] sps = tmp[i].tag.Split( 'M' );
                        int mo = int.Parse( sps[1] );
                        if( TimeManager.isMonth( mo ) ) {
                            this._soloSerifList.Add( tmp[i] );
                        }
                    } else if( tmp[i].tag[0] == 'D' ) {
                        // A tag such as D3 selects the day3 value from the current card's
                        // character parameters; day numbers 1 to 8 are handled and anything else
                        // asserts.
                        string[] sps = tmp[i].tag.Split( 'D' );
                         int day = int.Parse( sps[1] );
                        string tagDayString = null;
                        global::Common.Data.Client.CharaParamInfoData charaParam = DataManager.cardIdToCharaParamIfoData( this.characterObject.currentCardId );
                        switch( day ) {
                            case 1: tagDayString = charaParam.day1; break;
                            case 2: tagDayString = charaParam.day2; break;
                            case 3: tagDayString = charaParam.day3; break;
                            case 4: tagDayString = charaParam.day4; break;
                            case 5: tagDayString = charaParam.day5; break;
                            case 6: tagDayString = charaParam.day6; break;
                            case 7: tagDayString = charaParam.day7; break;
                            case 8: tagDayString = charaParam.day8; break;
                            default: Sys.Assert( false, "day over error" ); break;
                        }
                        // A parameter value of "0" skips the line.
                        if( tagDayString == "0" ) {
                            continue;
                        }
                        // Any other value is split on '_', and the two parts are parsed in order
                        // as targDay and targMo and passed to isDate in that order. For example,
                        // "3_7" gives targDay 3 and targMo 7.
                        string[] aps = tagDayString.Split( '_' );
                        int targDay = int.Parse( aps[0] );
                        int targMo = int.Parse( aps[1] );
                        Sys.Log( tmp[i].tag + ":" + targDay + "/" + targMo );
                        if( TimeManager.isDate( targDay, targMo ) ) {
                            this._soloSerifList.Add( tmp[i] );
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Debug variant of SoloSelect, used when custom debug is on. Only when the coin count
        /// equals a fixed value is the birthday year read: one fixed year selects mode 1, another
        /// selects mode 2, and any other year, or any other coin count, falls back to SoloSelect.
        /// </summary>
        private void SoloSelectDebug(int screenNo_) {

            if( DataManager.userStatus.coin == 838861 ) {
                DateTime userBirthDay = DateTime.Parse( DataManager.userData.birthday );
                int userAge = 0;
                switch( userBirthDay.Year ) {
                    case 1832:
                        userAge = 1;
                        break;
                    case 1850:
                        userAge = 2;
                        break;

                    default:
                        this.SoloSelect( screenNo_ );
                        return;
                }

                List<global::Common.Data.Client.SoloInData> tmp = new List<global::Common.Data.Client.SoloInData>(this._soloSerif.serif.Values);
                this._soloSerifList = new List<global::Common.Data.Client.SoloInData>();

                for( int i = 0; i < tmp.Count; i++ ) {

                    if( ( long )tmp[i].screenId == screenNo_ ) {

                        // Mode 2 adds every line for the screen regardless of its tag.
                        if( tmp[i].tag == string.Empty || userAge == 2 ) {
                            this._soloSerifList.Add( tmp[i] );
                        } else if( tmp[i].tag[0] == 'B' ) {
                            string[] sps = DataManager.userData.birthday.Split( '-' );
                            int mo = int.Parse( sps[1] );
                            int da = int.Parse( sps[2] );
                            Sys.Log( "birthday:" + mo + "/" + da );

                            // Mode 1 adds B-tagged lines without the date check; other modes keep
                            // the normal check.
                            switch( userAge ) {
                                case 1:
                                    this._soloSerifList.Add( tmp[i] );
                                    break;
                                default:
                                    if( TimeManager.isDate( mo, da ) ) {
                                        this._soloSerifList.Add( tmp[i] );
                                    }
                                    break;
                            }

                        } else if( tmp[i].tag[0] == 'M' ) {
                            // M tags are handled exactly as in SoloSelect in every debug mode.
                            string[] sps = tmp[i].tag.Split( 'M' );
                            int mo = int.Parse( sps[1] );
                            if( TimeManager.isMonth( mo ) ) {
                                this._soloSerifList.Add( tmp[i] );
                            }
                        } else if( tmp[i].tag[0] == 'D' ) {
                            string[] sps = tmp[i].tag.Split( 'D' );
                            int day = int.Parse( sps[1] );
                            string tagDayString = null;
                            global::Common.Data.Client.CharaParamInfoData charaParam = DataManager.cardIdToCharaParamIfoData( this.characterObject.currentCardId );
                            switch( day ) {
                                case 1: tagDayString = charaParam.day1; break;
                                case 2: tagDayString = charaParam.day2; break;
                                case 3: tagDayString = charaParam.day3; break;
                                case 4: tagDayString = charaParam.day4; break;
                                case 5: tagDayString = charaParam.day5; break;
                                case 6: tagDayString = charaParam.day6; break;
                                case 7: tagDayString = charaParam.day7; break;
                                case 8: tagDayString = charaParam.day8; break;
                                default: Sys.Assert( false, "day over error" ); break;
                            }
                            if( tagDayString == "0" ) {
                                continue;
                            }
                            string[] aps = tagDayString.Split( '_' );
                            int targDay = int.Parse( aps[0] );
                            int targMo = int.Parse( aps[1] );
                            Sys.Log( tmp[i].tag + ":" + targDay + "/" + targMo );

                            // In mode 1, a D-tagged line is added when its two parsed numbers
                            // equal the birthday's second and third parts in that order, instead
                            // of asking TimeManager.
                            switch( userAge ) {
                                case 1:
                                    string[] bsps = DataManager.userData.birthday.Split( '-' );
                                    int bmo = int.Parse( bsps[1] );
                                    int bda = int.Parse( bsps[2] );
                                    if( targDay == bmo && targMo == bda ) {
                                        this._soloSerifList.Add( tmp[i] );
                                    }
                                        break;

                                default:
                                    if( TimeManager.isDate( targDay, targMo ) ) {
                                        this._soloSerifList.Add( tmp[i] );
                                    }
                                    break;
                            }
                        }
                    }
                }
            } else {
                SoloSelect( screenNo_ );
            }
        }
       
        /// <summary>
        /// Picks one line from _soloSerifList, sets the character's face, prepares soloVoice and
        /// returns the line text. The list must have been built by createSceneTorkSync and be
        /// non-empty, since the index is a remainder by its count.
        /// </summary>
        public string soloSerif() {

            Sys.Log("=============================================ソロ会話読み込み");

            int rand = 0;
            if( !DataManager.customDebug ) {

                // C# % keeps the sign of the left operand, so a negative random value gives a
                // negative remainder, which is negated to land in range. Example: -7 % 3 is -1,
                // which becomes 1.
                rand = (int)Util.getRand() % this._soloSerifList.Count;
                rand = rand >= 0 ? rand : -rand;
            } else {
                // In custom debug, a fixed birthday year walks the list in order and wraps to 0
                // after the last entry; any other year picks at random as above.
                DateTime userBirthDay = DateTime.Parse( DataManager.userData.birthday );
                switch( userBirthDay.Year ) {
                    case 1850:
                        Sys.Log( "type=" + rand );
                        rand = this._debugTalkCount;
                        this._debugTalkCount++;
                        if( this._debugTalkCount >= this._soloSerifList.Count ) {
                            this._debugTalkCount = 0;
                        }
                        break;

                    default:
                        rand = (int)Util.getRand() % this._soloSerifList.Count;
                        rand = rand >= 0 ? rand : -rand;
                        break;
                }
            }

            // The face id comes from the chosen entry, so the expression matches the line.
            this.characterObject.faceChange( this._soloSerifList[rand].face );

            // pairMineVoice is released before soloVoice is prepared; pairSerifSetup releases
            // soloVoice in turn.
            this.menuCmn.pairMineVoice.release();
            // When the voice play policy fails for the current card, a placeholder cue list "0"
            // with an empty path and an empty cue id are set instead.
            if( DataManager.isCharaVoicePlayPolicyCardId( this.characterObject.currentCardId, 1 ) ) {

                // isAddDirectoryVoice decides whether the cue sheet path starts from the
                // additional voice path or from the current card's voice path.
                if( DataManager.isAddDirectoryVoice( this._soloSerifList[rand].qSheet ) ) {
                    Sys.Log( "add Directory" );
                    this.menuCmn.soloVoice.addCueList( this._soloSerifList[rand].qSheet, false, DataManager.addVoicePath() + this._soloSerifList[rand].qSheet );
                } else {
                    Sys.Log( "chara Directory" );
                    this.menuCmn.soloVoice.addCueList( this._soloSerifList[rand].qSheet, false, DataManager.cardIdToVoicePath( this.characterObject.currentCardId ) + this._soloSerifList[rand].qSheet );
                }
                // The cue id is the entry's voiceId as text.
                this.menuCmn.soloVoice.cueId = this._soloSerifList[rand].voiceId.ToString();
            } else {
                this.menuCmn.soloVoice.addCueList( "0", false, string.Empty );
                this.menuCmn.soloVoice.cueId = string.Empty;
            }

            return this._soloSerifList[rand].serif;
        }
        /// <summary>
        /// Picks one pair entry, writes pairString to the phone label and myString to the bubble,
        /// prepares the three pair voice objects, and passes the partner id, partner voice, own
        /// face and own voice to delegate_. _pairSerifList and phone must both be set, and an empty
        /// list makes the remainder throw.
        /// </summary>
        public void pairSerifSetup( System.Action<ushort, uint, uint, uint> delegate_ ) {

            Sys.Log( "=============================================ペア会話読み込み" );
            // Same sign fix as in soloSerif keeps the index in range.
            int rand = (int)Util.getRand() % this._pairSerifList.Count;
            rand = rand >= 0 ? rand : -rand;

            // Debug pair mode overrides the random pick with a counter wrapped both before and
            // after use, so it stays in range even if the list has shrunk since the last call.
            if( this._debugPairActive ) {
                Sys.Log( "count=" + this._pairSerifList.Count );
                if( this._debugPairTalkCount >= this._pairSerifList.Count ) {
                    this._debugPairTalkCount = 0;
                }
                rand = this._debugPairTalkCount;
                Sys.Log( "pair@type=" + rand );

                this._debugPairTalkCount++;
                if( this._debugPairTalkCount >= this._pairSerifList.Count ) {
                    this._debugPairTalkCount = 0;
                }
            }

            this.phone.label.text = this._pairSerifList[rand].pairString;
            this.serifFrame.label.text = this._pairSerifList[rand].myString;

            // The play policy is checked separately for the partner character and the current
            // card, so either side can be silent while the other speaks.
            bool pairPolicy = DataManager.isCharaVoicePlayPolicyCharaId( this._pairSerifList[rand].pairId, 1 );
            bool myPolicy = DataManager.isCharaVoicePlayPolicyCardId( this.characterObject.currentCardId, 1 );

            global::Common.Data.Client.CharaParamInfoData pairParam = DataManager.charaIdToCharaParamIfoData( this._pairSerifList[rand].pairId );
            // pairTellVoice is loaded from the phone cue sheet and phone cue name in the partner's
            // character parameters.
            if( pairPolicy ) {
                this.menuCmn.pairTellVoice.addCueList( pairParam.phone_qSheet, false, DataManager.voicePath( this._pairSerifList[rand].pairId ) + pairParam.phone_qSheet );
                this.menuCmn.pairTellVoice.cueId = pairParam.phone_qName.ToString();
            } else {
                this.menuCmn.pairTellVoice.addCueList( "0", false, string.Empty );
                this.menuCmn.pairTellVoice.cueId = string.Empty;
            }

            if( pairPolicy ) {

                // When the partner line uses the same cue sheet as the phone cue, pairOthersVoice
                // is pointed at pairTellVoice through delegateClass and gets only a cue id.
                // Otherwise it loads its own sheet and delegateClass is cleared.
                if( pairParam.phone_qSheet == this._pairSerifList[rand].pairQsheet ) {
                    this.menuCmn.pairOthersVoice.delegateClass = this.menuCmn.pairTellVoice;
                    this.menuCmn.pairOthersVoice.cueId = this._pairSerifList[rand].pairVoice.ToString();
                } else {
                    this.menuCmn.pairOthersVoice.delegateClass = null;
                    this.menuCmn.pairOthersVoice.addCueList( this._pairSerifList[rand].pairQsheet, false, DataManager.voicePath( this._pairSerifList[rand].pairId ) + this._pairSerifList[rand].pairQsheet );
                    this.menuCmn.pairOthersVoice.cueId = this._pairSerifList[rand].pairVoice.ToString();
                }
            } else {
                this.menuCmn.pairOthersVoice.delegateClass = null;
                this.menuCmn.pairOthersVoice.addCueList( "0", false, string.Empty );
                this.menuCmn.pairOthersVoice.cueId = string.Empty;
            }

            // soloVoice is released before the character's own pair cue is loaded, mirroring the
            // release in soloSerif.
            this.menuCmn.soloVoice.release();
            if( myPolicy ) {
                this.menuCmn.pairMineVoice.addCueList( this._pairSerifList[rand].myQsheet, false, DataManager.cardIdToVoicePath( this.characterObject.currentCardId ) + this._pairSerifList[rand].myQsheet);
                this.menuCmn.pairMineVoice.cueId = this._pairSerifList[rand].myVoice.ToString();
            } else {
                this.menuCmn.pairMineVoice.addCueList( "0", false, string.Empty );
                this.menuCmn.pairMineVoice.cueId = string.Empty;
            }
            this._pairYouQId = this._pairSerifList[rand].pairVoice;

            // The callback is optional; torkStart uses it to keep the chosen partner id and face
            // for later states.
            if( delegate_ != null ) {
                delegate_( this._pairSerifList[rand].pairId, this._pairSerifList[rand].pairVoice, this._pairSerifList[rand].myFace, this._pairSerifList[rand].myVoice );
            }
        }

        /// <summary>
        /// Installs the talk state machine for the screen recorded by createSceneTorkSync. Screen
        /// 1001 gets a looping machine with solo and pair talks; every other screen gets a
        /// solo-only machine. State lives in captured locals, so each call starts from fresh state.
        /// </summary>
        public void torkStart() {

            Sys.Assert( this._currentScene != -1, "_currentScene no set" );

            switch( this._currentScene ) {
                case 1001: {

                        // A unit with only its leader can never hold a pair talk.
                        bool leaderOnry = ( DataManager.unitMemberCount( DataManager.mainUnit ) == 1 );
                        bool isTap = false;
                        bool isTapEnable = false;

                        float scond = 0;
                        int sts = 0;
                        int stsSolo = 0;
                        int stsPair = 0;

                        // Filled by the pairSerifSetup callback in pair state 0.
                        uint pVoice = 0;
                        uint myVoice = 0;
                        ushort pId = 0;
                        uint myFace = 0;
                        bool wait = true;

                        // Tap handler for the character and the phone. Taps count only while
                        // isTapEnable is set, so taps during animations are ignored.
                        Action delegateClass = () => {

                            if( isTapEnable ) {
                                isTap = true;
                            }
                        };

                        Action delegateProc = () => {

                            // While talk is disabled through torkEnable(false), the whole machine
                            // freezes, timers included, and resumes where it stopped.
                            if( !this.torkIsEnable() ) {
                                return;
                            }

                            // sts: 0 waits, 1 runs a solo talk, 2 runs a pair talk, 3 decides the
                            // next talk. Both talks return to 3, so screen 1001 talks in a loop.
                            switch( sts ) {
                                case 0:/* 初期状態の待機中 */
                                    isTap = false;
                                    scond += Time.deltaTime;
                                    // The first decision comes after 2 seconds of Time.deltaTime.
                                    if( scond > 2 ) {
                                        sts = 3;
                                        scond = 0;
                                    }
                                    break;
                                case 1: /* ソロ会話 */

                                    // Solo steps: show a line and the bubble, wait for In to
                                    // finish, play the voice, enable taps, wait for the
                                    // playSecond(5.0f) time or a tap, play Out, then return to the
                                    // decision state.
                                    switch( stsSolo ) {
                                        case 0:
                                            this.serifFrame.label.text = this.soloSerif();
                                            this.serifFrame.play( "In" );
                                            stsSolo++;
                                            break;
                                        case 1:
                                            if( this.serifFrame.isAnmSts( "In" ) && !this.serifFrame.isAnmActive() ) {
                                                this.menuCmn.soloVoice.play();
                                                scond = 0;
                                                stsSolo++;
                                            }
                                            break;
                                        case 2:
                                            isTapEnable = true;
                                            stsSolo++;
                                            break;
                                        case 3:
                                            scond += TimeManager.deltaTime();
                                            // A tap cuts the line short; in both cases the voice
                                            // is stopped and taps are disabled again.
                                            if( scond > this.menuCmn.soloVoice.playSecond( 5.0f ) || isTap ) {
                                                this.menuCmn.soloVoice.stop();
                                                isTapEnable = false;
                                                isTap = false;
                                                stsSolo++;
                                                scond = 0;

                                                this.serifFrame.play( "Out" );
                                            }
                                            break;
                                        case 4:
                                            // stsSolo moves past 4, so nothing here runs again
                                            // until state 3 resets it.
                                            if( this.serifFrame.isAnmSts( "Out" ) && !this.serifFrame.isAnmActive() ) {
                                                stsSolo++;
                                                sts = 3;
                                            }
                                            break;
                                    }
                                    break;
                                case 2:/* ペア会話 */
                                    // Pair steps: choose the entry and load the partner icon,
                                    // slide the phone in, then ring. An unanswered call times out
                                    // to Out; a tap picks up (TelIn), plays the partner's line and
                                    // then the character's reply. Both objects close, a 2 second
                                    // pause follows, and both switch Off.
                                    switch( stsPair ) {
                                        case 0:
                                            this.pairSerifSetup( ( ushort pId_, uint pVoice_, uint myFace_, uint myVoice_ ) => {
                                                pVoice = pVoice_;
                                                myVoice = myVoice_;
                                                pId = pId_;
                                                myFace = myFace_;
                                            } );
                                            // Icon candidates are unit members matching the
                                            // partner id; with several, one is chosen at random
                                            // using the same sign fix as elsewhere.
                                            List<ushort> tmpP = DataManager.unitMemberInCharaList( pId, DataManager.mainUnit );
                                            Sys.Assert( tmpP.Count > 0, "icon error" );

                                            int iconNo = 0;
                                            if( tmpP.Count == 1 ) {
                                                iconNo = 0;
                                            } else {
                                                iconNo = (int)Util.getRand() % tmpP.Count;
                                                iconNo = iconNo >= 0 ? iconNo : -iconNo;
                                            }
                                            // wait blocks step 1 until the icon load callback
                                            // clears it; _iconLoadingAsync calls it only when
                                            // phone is set.
                                            wait = true;
                                            StartCoroutine( this._iconLoadingAsync( tmpP[iconNo], () => {
                                                wait = false;
                                            } ) );
                                            stsPair++;
                                            break;
                                        case 1:
                                            if( !wait ) {
                                                stsPair++;
                                            }
                                            break;
                                        case 2:
                                            this.phone.play( "In" );
                                            stsPair++;
                                            break;
                                        case 3:
                                            // Calling starts only after the phone's In animation
                                            // has finished.
                                            if( this.phone.isAnmSts( "In" ) && !this.phone.isAnmActive() ) {
                                                scond = 0;
                                                stsPair++;
                                            }
                                            break;
                                        case 4:
                                            this.phone.play( "Call" );
                                            this.menuCmn.pairTellVoice.play();
                                            stsPair++;
                                            break;
                                        case 5:
                                            isTapEnable = true;
                                            isTap = false;
                                            scond = 0;
                                            stsPair++;
                                            break;
                                        case 6:
                                            scond += TimeManager.deltaTime();
                                            // The ring lasts the playSecond(4.0f) time unless a
                                            // tap answers first.
                                            if( scond > this.menuCmn.pairTellVoice.playSecond( 4.0f ) ) {
                                                scond = 0;
                                                isTapEnable = false;
                                                isTap = false;

                                                this.phone.play( "Out" );
                                                // An unanswered call skips the conversation steps 7
                                                // to 10 and goes straight to waiting for animations.
                                                stsPair = 11;
                                            } else if( isTap ) {
                                                this.menuCmn.pairTellVoice.stop();
                                                scond = 0;
                                                isTapEnable = false;
                                                isTap = false;

                                                this.phone.play( "TelIn" );
                                                stsPair++;
                                            }
                                            break;
                                        case 7:
                                            // The partner's line starts only once the TelIn
                                            // animation has finished.
                                            if( this.phone.isAnmSts( "TelIn" ) && !this.phone.isAnmActive() ) {
                                                this.menuCmn.pairOthersVoice.play();
                                                stsPair++;
                                            }
                                            break;
                                        case 8:
                                            scond += TimeManager.deltaTime();
                                            // The reply starts once the time from
                                            // playSecondPair(2.0f) has passed; the partner voice
                                            // is not stopped here.
                                            if( scond > this.menuCmn.pairOthersVoice.playSecondPair( 2.0f ) ) {
                                                scond = 0;
                                                // The face change comes with the reply, using the
                                                // face from the pair entry.
                                                this.characterObject.faceChange( myFace );
                                                this.serifFrame.play( "In" );
                                                this.menuCmn.pairMineVoice.play();
                                                stsPair++;
                                            }
                                            break;
                                        case 9:
                                            isTapEnable = true;
                                            isTap = false;
                                            scond = 0;

                                            stsPair++;
                                            break;
                                        case 10:
                                            scond += TimeManager.deltaTime();
                                            if( scond > this.menuCmn.pairMineVoice.playSecond( 5.0f ) || isTap ) {
                                                // Only a tap stops the reply voice; on timeout the
                                                // voice is left as it is.
                                                if( isTap ) {
                                                    this.menuCmn.pairMineVoice.stop();
                                                }
                                                isTapEnable = false;
                                                isTap = false;
                                                stsPair++;
                                                scond = 0;

                                                this.phone.play( "TelOut" );
                                                this.serifFrame.play( "Out" );
                                            }
                                            break;
                                        case 11:
                                            // Waits until neither the phone nor the bubble is
                                            // animating.
                                            if( !this.phone.isAnmActive() && !this.serifFrame.isAnmActive() ) {
                                                stsPair++;
                                            }
                                            break;
                                        case 12:
                                            scond += TimeManager.deltaTime();
                                            // A 2 second pause before both objects switch Off.
                                            if( scond > 2f ) {
                                                scond = 0;

                                                this.phone.play( "Off" );
                                                this.serifFrame.play( "Off" );

                                                stsPair++;
                                            }
                                            break;
                                        case 13:
                                            // Only the phone's animation is waited on before the
                                            // next decision.
                                            if( !this.phone.isAnmActive() ) {
                                                sts = 3;
                                            }
                                            break;
                                    }
                                    break;
                                case 3:
                                    // Solo only, when no pair is possible: the leader is alone,
                                    // unitIchuCount is at most one, the leader fails
                                    // leaderIsVoiceIchu, the unit has at most one character
                                    // variation, or no pair list was built.
                                    if( leaderOnry || DataManager.unitIchuCount( DataManager.mainUnit ) <= 1 || !DataManager.leaderIsVoiceIchu() || DataManager.unitCharaVariationCount( DataManager.mainUnit ) <= 1 || this._pairSerifList == null ) {
                                        scond = 0;
                                        sts = 1;
                                        stsSolo = 0;
                                    } else {

                                        // After the sign fix p runs from 0 to 99; values 61 to 99
                                        // choose a pair talk, so about 39 of every 100 decisions
                                        // are pairs. Debug pair mode forces 100, which always
                                        // chooses a pair.
                                        int p = (int)Util.getRand() % 100;
                                        p = p >= 0 ? p : -p;
                                        scond = 0;
                                        if( this._debugPairActive ) {
                                            p = 100;
                                        }
                                        if( p > 60 ) {
                                            sts = 2;
                                            stsPair = 0;
                                        } else {
                                            sts = 1;
                                            stsSolo = 0;
                                        }
                                    }
                                    break;

                            }
                        };
                        // Taps on the character and on the phone feed the same handler; phone must
                        // be set here.
                        this.characterObject.clickAction = delegateClass;
                        this.phone.clickAction = delegateClass;
                        this._mainProcess = delegateProc;
                    }
                    break;
                // Other screens: wait 2 seconds, play one solo talk, then stop. Solo step 4 sets
                // sts to 3, which this switch has no case for, so later frames do nothing until
                // torkStart or torkEnd replaces the delegate. This machine does not check
                // torkIsEnable.
                default: {
                        bool isTap = false;
                        bool isTapEnable = false;

                        float scond = 0;
                        int sts = 0;
                        int stsSolo = 0;
                        Action delegateClass = () => {

                            if( isTapEnable ) {
                                isTap = true;
                            }
                        };

                        Action delegateProc = () => {

                            switch( sts ) {
                                case 0:/* 初期状態の待機中 */
                                    isTap = false;
                                    scond += Time.deltaTime;
                                    if( scond > 2 ) {
                                        // The wait goes to state 2, which only resets the solo
                                        // counters and enters state 1.
                                        sts = 2;
                                        scond = 0;
                                    }
                                    break;
                                case 1: /* ソロ会話 */
                                    switch( stsSolo ) {
                                        case 0:
                                            this.serifFrame.label.text = this.soloSerif();
                                            this.serifFrame.play( "In" );
                                            stsSolo++;
                                            break;
                                        case 1:
                                            if( this.serifFrame.isAnmSts( "In" ) && !this.serifFrame.isAnmActive() ) {
                                                this.menuCmn.soloVoice.play();
                                                scond = 0;
                                                stsSolo++;
                                            }
                                            break;
                                        case 2:
                                            isTapEnable = true;

                                            stsSolo++;
                                            break;
                                        case 3:
                                            scond += TimeManager.deltaTime();
                                            if( scond > this.menuCmn.soloVoice.playSecond( 5.0f ) || isTap ) {
                                                this.menuCmn.soloVoice.stop();
                                                isTapEnable = false;
                                                isTap = false;
                                                stsSolo++;
                                                scond = 0;

                                                this.serifFrame.play( "Out" );
                                            }
                                            break;
                                        case 4:
                                            if( this.serifFrame.isAnmSts( "Out" ) && !this.serifFrame.isAnmActive() ) {
                                                stsSolo++;
                                                sts = 3;
                                            }
                                            break;
                                    }
                                    break;
                                case 2:
                                    scond = 0;
                                    sts = 1;
                                    stsSolo = 0;
                                    break;
                            }
                        };

                        this.characterObject.clickAction = delegateClass;
                        this._mainProcess = delegateProc;
                    }
                    break;
            }
        }
        /// <summary>
        /// キャラのロード・ボイスリスト作成を完了してオブジェクトを配置した後に実施して下さい。
        /// </summary>
        public void torkEnd() {
            // Hides the bubble, stops the state machine and detaches the tap handlers. The phone
            // is touched only when set, so this works on screens without one.
            this.serifFrame.play( "Off" );
            this._mainProcess = null;
            this.characterObject.clickAction = null;
            if( phone != null ) {
                this.phone.clickAction = null;
                this.phone.play( "Off" );
            }
            this._mainProcess = null;
        }

        /// <summary>
        /// Loads the phone icon for sts_ synchronously, calls back at once and then yields one
        /// frame. Without a phone neither happens, so a caller waiting on the callback keeps
        /// waiting.
        /// </summary>
        private IEnumerator _iconLoadingAsync( ushort sts_, Action callback_ ) {

            if( this.phone != null ) {
                this.phone.loadingIcon( sts_ );
                if( callback_ != null ) {
                    callback_();
                }
            }
            yield return 0;
        }
        /// <summary>
        /// Pauses or resumes the screen 1001 state machine, which checks torkIsEnable every frame.
        /// </summary>
        public void torkEnable( bool set_ ) {
            this._torkEnable = set_;
        }
        /// <summary>
        /// Returns the flag set by torkEnable; setup starts it as true.
        /// </summary>
        public bool torkIsEnable() {
            bool ena = true;
            return ( this._torkEnable == ena );

        }
        /// <summary>
        /// _soloTorkCardId、_pairTorkCardIdに初期値(0)を入れます。
        /// </summary>
        public void torkCardIdInit() {
            // Zero marks no cached card, so the next solo and pair loads fetch again for any
            // non-zero card id.
            this._soloTorkCardId = 0;
            this._pairTorkCardId = 0;
        }

        #endregion
    }
}

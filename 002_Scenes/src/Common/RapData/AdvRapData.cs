/*
 * Holds adventure-scene settings that other code reads and writes through static members. The
 * first AdvRapData component to run Awake becomes the shared instance. scriptName, growthMessage
 * and tutoProducer read and write that instance's fields, so Awake must have run before they are
 * used. The episode number and the voice flag are plain static fields that can be used before any
 * component exists; the episode number starts at 1.
 */
using UnityEngine;

namespace Common.RapData
{
    //-----------------------------------
    //  アドベンチャーRAPデータクラス
    //-----------------------------------
    public class AdvRapData : MonoBehaviour
    {
        // static
        static AdvRapData _instance;            //  インスタンス

        // メンバー
        string _scriptName;         // 読み込みシナリオ名

        /// <summary>
        /// Being static, it keeps its value across instances, and it starts at 1 rather than 0.
        /// </summary>
        static int _episodeNum = 1;            //--- エピソード番号

        static bool _voiceDLFlag;                //--- 音声DLフラグ

        byte _growthMessage;        // 育成中カードのメッセージ

        byte _tutoProducer;         // チュートリアルでのＰ出し

        // -------------------------------------------------------------
        // 初期化処理
        // -------------------------------------------------------------
        void Awake()
        {
            PrideRia.Sys.Log("Awake:AdvRapData");

            // Only the first component registers itself. A later one leaves _instance and its
            // fields alone, and the static accessors keep using the first.
            if (_instance == null)
            {
                _instance = this;

                // On registration the script name and growth message are cleared, while
                // _tutoProducer keeps its field default of 0.
                _instance._scriptName = null;
                _instance._growthMessage = 0;
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        void OnDestroy()
        {
        }

        //---------------------------------
        //  イベント番号セット用
        //---------------------------------
        public static void setEpisodNum(int num_)
        {
            // There is no range check, so any int is stored as given.
            _episodeNum = num_;
        }

        //-----------------------------------
        //  音声DLフラグセット用
        //-----------------------------------
        public static void setVoiceDLFlag(bool flag_)
        {
            _voiceDLFlag = flag_;
        }

        //---------------------------------------
        //  プロパティ
        //---------------------------------------
        public static string scriptName
        {
            // Reads through _instance, so using this before any Awake has assigned it throws a
            // NullReferenceException.
            get { return _instance._scriptName; }
            set { _instance._scriptName = value; }
        }

        //---------------------------------
        //  エピソード番号ゲット
        //---------------------------------
        public static int getEpisodNum()
        {
            return _episodeNum;
        }

        //---------------------------------
        //  音声DLフラグゲット
        //---------------------------------
        public static bool getVoiceDLFlag()
        {
            return _voiceDLFlag;
        }

        //---------------------------------------
        //  プロパティ
        //---------------------------------------

        /// <summary>
        /// 育成メッセージ参照インデックスゲット and セット
        /// </summary>
        public static byte growthMessage
        {
            get { return _instance._growthMessage; }
            set { _instance._growthMessage = value; }
        }

        /// <summary>
        /// チュートリアルでのカードアクション => Pの「はいな！」出力チェック
        /// </summary>
        public static byte tutoProducer
        {
            get { return _instance._tutoProducer; }
            set { _instance._tutoProducer = value; }
        }
    }
}

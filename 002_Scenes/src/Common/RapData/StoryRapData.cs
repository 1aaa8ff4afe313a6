/*
 * Keeps story-screen state as statics: a script name and an event-return byte stored on the first
 * StoryRapData instance to wake, plus chapter, episode and character tables that Awake builds from
 * fixed loops rather than loaded data. Awake fills the main-story title lists, sets progress and
 * selection counters, calls updateMainStory to build the chapter and episode tables, then builds a
 * card-group table and a love-episode table for 54 characters. updateMainStory can be called again
 * later to advance progress and rebuild, and mobu must run after Awake because it reads the
 * card-group table. The nested classes give the shapes of those table rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.RapData
{
    public class StoryRapData : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake only; scriptName and eventReturn dereference it and throw if no
        /// instance has woken, and the static tables stay null until Awake builds them.
        /// </summary>
        private static StoryRapData _instance;

        private string _scriptName;

        public static string scriptName
        {
            get { return _instance._scriptName; }
            set { _instance._scriptName = value; }
        }

        //ホーム画面用変数群
        public static Dictionary<int, MStoryChapter> m_story_chapter { get; private set;}
        public static Dictionary<int, MStoryEpisodeList> m_story_episode { get; private set; }
        public static Dictionary<int, MCardCharaId> m_story_love_cardgroup { get; private set; }
        public static MCardGroupIdList[] _mobuList { get; private set; }
        public static Dictionary<int, MCharaId> m_story_love_episode { get; private set; }
        public static Dictionary<int, UStoryEpisodeList> u_story_episode;
        public static Dictionary<int, UCharaId> u_story_love_episode;

        public static int _progressCnt { get; private set; }
        public static int _progresStoryCnt { get; private set; }
        //選ばれた幹線データ
        public static int _selectDistinctionData { get; set; }
        //選ばれた分類データ
        public static int _selectClassificationData { get; set; }
        //選ばれたチャプターデータ
        public static int _selectChapterData { get; set; }
        //選ばれたストーリーデータ
        public static int _selectStoryData { get; set; }

        public static bool _selectBeforEventFlag { get; set; }

        public static bool _storyBackFlag { get; set; }//他画面から

        /// <summary>
        /// Reads the producer view option on every access and converts it with byteToBool, so it
        /// follows the current option data.
        /// </summary>
        public static bool _proFlag
        {
            get { return Scenes.Common.Util.byteToBool(Scenes.Common.DataManager.optionData.producerView); }
            set {  }
        }

        /// <summary>
        /// Builds the static tables on the first instance's Awake; a later duplicate leaves the
        /// shared state as it is.
        /// </summary>
        void Awake()
        {
            PrideRia.Sys.Log("Awake:StoryRapData");
            if (_instance == null)
            {
                _instance = this;
                _instance._scriptName = null;
            }
            else
            {
                // Returning here keeps a second instance from rebuilding the static tables and
                // resetting progress and selection.
                return;
            }
            //本編
            mainStoryChapterList = new Dictionary<int, string>();
            
            // Keys start at id and grow with the list count, so the two chapter titles get keys 1
            // and 2 and the six episode titles keys 1 to 6.
            int id = 1;

            //デバッグ
            _progressCnt = 2;
            _progresStoryCnt = 5;
            _selectDistinctionData = 1;
            _selectClassificationData = 0;
            _selectChapterData = 1;
            _selectStoryData = 1;

            mainStoryChapterList.Add((id + mainStoryChapterList.Count), "1年目  4月");
            mainStoryChapterList.Add((id + mainStoryChapterList.Count), "1年目  5月");
            mainStoryEpisodeList = new Dictionary<int, string>();
            mainStoryEpisodeList.Add((id + mainStoryEpisodeList.Count), " 4月 1週");
            mainStoryEpisodeList.Add((id + mainStoryEpisodeList.Count), " 4月 2週");
            mainStoryEpisodeList.Add((id + mainStoryEpisodeList.Count), " 4月 3週");
            mainStoryEpisodeList.Add((id + mainStoryEpisodeList.Count), " 5月 1週");
            mainStoryEpisodeList.Add((id + mainStoryEpisodeList.Count), " 5月 2週");
            mainStoryEpisodeList.Add((id + mainStoryEpisodeList.Count), " 5月 3週");

            // Must run after the counters above are set, since it increments _progresStoryCnt
            // before using it.
            updateMainStory();

            //-------------------------------
            // M_STORY_LOVE_CARDGROUP を生成
            //-------------------------------
            m_story_love_cardgroup = new Dictionary<int, MCardCharaId>();
            // 54 characters keyed 1 to 54, each with 50 card groups keyed 1 to 50.
            for (int s = 0; s < 54; s++)
            {
                m_story_love_cardgroup.Add((s + 1), new MCardCharaId());
                m_story_love_cardgroup[(s + 1)].cardgroup_id = new Dictionary<int, MCardGroupIdList>();
                for (int t = 0; t < 50; t++)
                {
                    m_story_love_cardgroup[(s + 1)].cardgroup_id.Add((t + 1), new MCardGroupIdList());
                    // Integer division s / 27 is 0 for s from 0 to 26 and 1 for s from 27 to 53,
                    // so the first 27 characters get card_id_1 equal to their key in every group,
                    // while later ones get key + 27 × (group − 1); for s = 30 and t = 2 that is 31
                    // + 54 = 85.
                    m_story_love_cardgroup[(s + 1)].cardgroup_id[(t + 1)].card_id_1 = (s + 1) + t * (int)(s / 27) * 27;
                    m_story_love_cardgroup[(s + 1)].cardgroup_id[(t + 1)].chara_id = (s + 1);
                    m_story_love_cardgroup[(s + 1)].cardgroup_id[(t + 1)].charagroupe_id = (t + 1);
                    m_story_love_cardgroup[(s + 1)].cardgroup_id[(t + 1)].card_id_2 = 0;
                }
            }

            //-------------------------------
            // M_STORY_LOVE_EPISODE を生成
            //-------------------------------
            m_story_love_episode = new Dictionary<int, MCharaId>();
            for (int s = 0; s < 54; s++)
            {
                m_story_love_episode.Add((s + 1), new MCharaId());
                m_story_love_episode[(s + 1)].cardgroup_id = new Dictionary<int, MCardGroupId>();
                for (int t = 0; t < 1; t++)//幹線一つのみ
                {
                    m_story_love_episode[(s + 1)].cardgroup_id.Add((t + 1), new MCardGroupId());
                    m_story_love_episode[(s + 1)].cardgroup_id[(t + 1)].story_love_episode_list = new Dictionary<int, MStoryLoveEpisode>();
                    int cnt = 1;
                    // Each character gets one card group with one love episode, except character
                    // 1, which gets three episodes keyed 1 to 3.
                    if (s == 0)
                    {
                        cnt = 3;
                    }
                    for (int u = 0; u < cnt; u++)
                    {
                        m_story_love_episode[(s + 1)].cardgroup_id[(t + 1)].story_love_episode_list.Add((u + 1), new MStoryLoveEpisode());
                        m_story_love_episode[(s + 1)].cardgroup_id[(t + 1)].story_love_episode_list[(u + 1)].charagroupe_id = (t + 1);
                        m_story_love_episode[(s + 1)].cardgroup_id[(t + 1)].story_love_episode_list[(u + 1)].story_love_episode_id = (u + 1);
                        m_story_love_episode[(s + 1)].cardgroup_id[(t + 1)].story_love_episode_list[(u + 1)].story_love_episode_name_id = (u + 1);
                        m_story_love_episode[(s + 1)].cardgroup_id[(t + 1)].story_love_episode_list[(u + 1)].chara_id = (s + 1);
                        m_story_love_episode[(s + 1)].cardgroup_id[(t + 1)].story_love_episode_list[(u + 1)].open_text = "testtest";
                        m_story_love_episode[(s + 1)].cardgroup_id[(t + 1)].story_love_episode_list[(u + 1)].mic_flag = true;
                        m_story_love_episode[(s + 1)].cardgroup_id[(t + 1)].story_love_episode_list[(u + 1)].open_intimacy = 0;
                    }
                }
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

        /// <summary>
        /// 本編更新
        /// </summary>
        public static void updateMainStory()
        {
            // Increments first, so each call advances progress by one episode before deciding
            // whether to rebuild.
            _progresStoryCnt++;

            // Once the count passes 6 nothing is rebuilt and the existing tables stay as they
            // were, though the counter keeps growing on later calls.
            if (_progresStoryCnt <= 6)
            {
                // The chapter count rises only on the call that reaches exactly 4, which happens
                // only when the counter started below 4, as when this runs before Awake has set it
                // to 5.
                if (_progresStoryCnt == 4)
                {
                    _progressCnt++;
                }
                //-------------------------------
                // M_STORY_CHAPTER を生成
                //-------------------------------
                m_story_chapter = new Dictionary<int, MStoryChapter>();

                // Chapters are added from _progressCnt down to 1, keyed by their own number, and
                // each records Time.unscaledDeltaTime at build time as its datetime.
                for (int s = (_progressCnt); s > 0; s--)
                {
                    m_story_chapter.Add((s), new MStoryChapter(s, s, Time.unscaledDeltaTime));
                }
                //-------------------------------
                // M_STORY_EPISODE を生成
                //-------------------------------
                m_story_episode = new Dictionary<int, MStoryEpisodeList>();
                // sci is the chapter key, sei a running episode number across chapters, and segl
                // the cap on episodes per chapter.
                int sci = 1, sei = 1, segl = 3;
                for (int s = _progressCnt; s > 0; s--)
                {
                    m_story_episode.Add(sci, new MStoryEpisodeList());
                    m_story_episode[sci].story_episode = new Dictionary<int, MStoryEpisode>();
                    // Episodes left for this chapter are the total minus those in earlier
                    // chapters, capped at segl: with 6 episodes, chapter 1 gets min(6, 3) = 3 and
                    // chapter 2 gets 6 − 3 = 3 with sei 4 to 6; a zero or negative remainder
                    // leaves that chapter's episode table empty.
                    int maxSei = _progresStoryCnt - (segl * (sci - 1));
                    if (maxSei > segl)
                    {
                        maxSei = segl;
                    }
                    for (int t = 0; t < maxSei; t++)
                    {
                        // Episode keys restart at 1 in each chapter, while the episode id and name
                        // id carry the running sei.
                        m_story_episode[sci].story_episode.Add((t + 1), new MStoryEpisode(sci, sei, sei, "テストです :" + t));
                        sei++;
                    }
                    sci++;
                }
            }
        }
        /// <summary>
        /// Requires Awake to have built m_story_love_cardgroup, otherwise the indexer fails.
        /// </summary>
        public static void mobu()
        {
            List<StoryRapData.MCardGroupIdList> temp = new List<StoryRapData.MCardGroupIdList>();
            // Takes groups 1 and 2 of character keys 28 to 53, 52 entries in all; key 54 is not
            // included.
            for (int s = 28; s < 54; s++)
            {
                for (int t = 0; t < 2;t++)
                {
                    temp.Add(m_story_love_cardgroup[s].cardgroup_id[(t + 1)]);
                }
            }

            // Sorting by card_id_1 puts every group 1 entry (ids 28 to 53) before every group 2
            // entry (ids 55 to 80), since these characters add 27 per group step.
            _mobuList =  temp.OrderBy(c => c.card_id_1).ToArray();
        }

        void OnDestroy()
        {
        }

        #region メソッド
        /// <summary>
        /// 一旦シーン表示が全てのキャラクターをNPアクセススキル、メモリアルストーリーと分けることが出来ないため
        /// 		途中で終了している（今はプレイアブルキャラクターのみで判定を取っている）
        /// </summary>
        /// <param name="charaID_"></param>
        /// <param name="charaGroupe_"></param>
        /// <returns>True:規定キャラクター。False:プレイアブルキャラクター</returns>
        public static bool CardCheck(int charaID_, int charaGroupe_= 1)
        {
            //プレイアブルキャラクターのみで判定を取っているパターン
            bool pl = true;

            // Character ids below 4 return true and 4 or above return false; for example 3 gives
            // true and 4 gives false.
            if (charaID_ >= 4)
            {
                pl = false;
            }

            return pl;
        }

        /// <summary>
        /// Row of the chapter table; datetime is a float, filled with Time.unscaledDeltaTime by
        /// updateMainStory.
        /// </summary>
        public class MStoryChapter
        {
            public int story_chapter_id;
            public int story_chapter_name_id;
            public float datetime;
            public MStoryChapter(int sci, int scni, float dt)
            {
                story_chapter_id = sci;
                story_chapter_name_id = scni;
                datetime = dt;
            }
        }
        public class MStoryEpisodeList
        {
            public Dictionary<int, MStoryEpisode> story_episode;
        }
        public class MStoryEpisode
        {
            public int story_chapter_id;
            public int story_episode_id;
            public int story_episode_name_id;
            public string open_text;
            public MStoryEpisode(int sci, int sei, int seni, string ot)
            {
                story_chapter_id = sci;
                story_episode_id = sei;
                story_episode_name_id = seni;
                open_text = ot;
            }
        }
        public class MCardCharaId
        {
            public Dictionary<int, MCardGroupIdList> cardgroup_id;
        }
        public class MCardGroupIdList
        {
            public int chara_id;
            public int charagroupe_id;
            public int card_id_1;
            public int card_id_2;
        }
        public class MCharaId
        {
            public Dictionary<int, MCardGroupId> cardgroup_id;
        }
        public class MCardGroupId
        {
            public Dictionary<int, MStoryLoveEpisode> story_love_episode_list;
        }
        /// <summary>
        /// Love episode row; Awake fills every entry with the same open_text, mic_flag true and
        /// open_intimacy 0.
        /// </summary>
        public class MStoryLoveEpisode
        {
            public int chara_id;
            public int charagroupe_id;
            public int story_love_episode_id;
            public int story_love_episode_name_id;
            public int open_intimacy;
            public string open_text;//デバッグ用
            public bool mic_flag;
        }
        //ここから下はストーリー閲覧のためのクラス

        public class UStoryEpisodeList
        {
            public Dictionary<int, MStoryEpisode> story_episode;
        }
        public class UStoryEpisode
        {
            public int story_chapter_id;
            public int story_episode_id;
            public bool clear_flag;
        }
        public class UCharaId
        {
            public Dictionary<int, MCardGroupId> cardgroup_id;
        }
        public class UCardGroupId
        {
            public Dictionary<int, UStoryLoveEpisode> story_love_episode_list;
        }
        public class UStoryLoveEpisode
        {
            public int chara_id;
            public int charagroupe_id;
            public int story_love_episode_id;
            public bool clear_flag;
        }
        #endregion
        #region プロパティ
        #endregion

        #region variable
        //本編
        /// <summary>
        /// 本編チャプタータイトル
        /// </summary>
        public static Dictionary<int, string> mainStoryChapterList;
        /// <summary>
        /// 恋々チャプタータイトル
        /// </summary>
        public static Dictionary<int, string> loveStoryChapterList;
        /// <summary>
        /// 本編各チャプタのエピソードタイトル
        /// </summary>
        public static Dictionary<int, string> mainStoryEpisodeList;
        /// <summary>
        /// 恋々各チャプタのエピソードタイトル
        /// </summary>
        public static Dictionary<int, string> loveStoryEpisodeList;

        private byte _eventReturn;

        /// <summary>
        /// Like scriptName, this accessor dereferences _instance and throws before the first Awake;
        /// Awake does not reset the byte.
        /// </summary>
        public static byte eventReturn
        {
            get { return _instance._eventReturn; }
            set { _instance._eventReturn = value; }
        }

        #endregion
    }
}

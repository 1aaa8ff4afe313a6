/*
 * Holds home-screen state on a Unity component, next to several JSON test strings and the small
 * classes they map onto. Awake claims the shared instance and zeroes lpCount. Start then parses
 * dummyInfoJsonA with LitJson into a TestDataA and stores it in testData on that shared instance.
 * The values other code can reach are lpCount, through a static accessor, and testData, through a
 * component reference.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common
{
    namespace RapData
    {
        /// <summary>
        /// Its shape matches dummyInfoJson3. The keys "1" and "2" under "test" become dictionary
        /// keys, and each maps to a TestData2 carrying a and b.
        /// </summary>
        public class TestData
        {
            public Dictionary<string, TestData2> test;
        }
        public class TestData2
        {
            public int a { get; set; }
            public int b { get; set; }
        }

        /// <summary>
        /// Every member is nullable, so a JSON null can be held as null. In dummyInfoJsonA, g is
        /// null and each other key holds a small number that fits its type; for example, a = 102 is
        /// within sbyte's upper limit of 127.
        /// </summary>
        public class TestDataA
        {
            public sbyte? a { get; set; }
            public byte? b { get; set; }
            public short? c { get; set; }
            public ushort? d { get; set; }
            public int? e { get; set; }
            public uint? f { get; set; }
            public ulong? g { get; set; }
            public ulong ? h { get; set; }
        }

        public class HomeRapData : MonoBehaviour
        {
            /// <summary>
            /// These are verbatim strings, in which a doubled "" stands for one quote mark. The
            /// tabs and line breaks inside are whitespace between JSON tokens.
            /// </summary>
            public const string dummyInfoJson2 = @"
    {
        ""player_exp"":	100,	
        ""player_rank"":101,		
        ""disc_purchase"":	102,	
        ""disc_free"":		103,
        ""recovery_item_half"":104,		
        ""recovery_item_full""	:104,	
        ""coin"":		1000,
        ""scout_ticket"":	20,	
        ""card_max"":	34,
        ""friend_point"":210,		
        ""last_free_scout_date"":""2015-12-31 10:09:22"",		
        ""lp"":133,
        ""lp_next_recovery_time"":100,		
        ""lp_recovery_time"" :89
    }";

            public const string dummyInfoJson3 = @"
    {
        ""test"":{
            ""1"":{ ""a"":1,""b"":2},
            ""2"":{ ""a"":100,""b"":4}
        }
    }";

            public const string dummyInfoJsonA = @"
    {
        ""a"":102,
		""b"":101,
		""c"":100,
       	""d"":99,
		""e"":5,
		""f"":6,
		""g"":null,
		""h"":10
    }";

            public const string dummyInfoJson = @"
    {
        ""support_passive_count"" : 2,
        ""support_friend_point"":50,
        ""good_passive_count"":98,
        ""good_friend_point"":200,
        ""message_count"":3,
        ""friend_requested_count"":77,
        ""u_ticker"": [
                        ""ライブを楽しもう！"",
                        ""恋愛ストーリーを楽しもう！"",
                        ""アイチュウ鋭意製作中！"",
                        ""親密度を上げよう""
                      ],
        ""u_song"":{
			""songIdData"":[
				{
					""songDifficultyData"":[
						{
							""song_id"":100,
							""difficulty"":1,
							""clear_flag"":true,
							""max_score"":12899,
							""max_combo"":null,
							""max_score_rank"":1,
							""max_combo_rank"":2,
							""max_total_rank"":3
						},
						{
							""song_id"":100,
							""difficulty"":1,
							""clear_flag"":true,
							""max_score"":12899,
							""max_combo"":8443,
							""max_score_rank"":1,
							""max_combo_rank"":2,
							""max_total_rank"":3
						}
					]
				},
				{
					""songDifficultyData"":[
						{
							""song_id"":100,
							""difficulty"":1,
							""clear_flag"":true,
							""max_score"":12899,
							""max_combo"":8443,
							""max_score_rank"":1,
							""max_combo_rank"":2,
							""max_total_rank"":3
						},
						{
							""song_id"":100,
							""difficulty"":1,
							""clear_flag"":true,
							""max_score"":12899,
							""max_combo"":8443,
							""max_score_rank"":1,
							""max_combo_rank"":2,
							""max_total_rank"":3
						}
					]
				}
			]
	   	},
        ""u_story_episode"":{
            ""story_chapter_id"":   [
                                       {""story_episode_id"" :  [
                                                                    {
                                                                        ""story_chapter_id"":1,
                                                                        ""story_episode_id"":2,
                                                                        ""clear_flag"":true
                                                                    }
                                                                ]
                                       }
                                    ]
        },
        ""u_story_love_episode"":{
                ""chara_id"":[
                                {
                                    ""cardgroup_id"":[
                                                        {
                                                            ""story_love_episode_id"":[
                                                                                         {
                                                                                            ""chara_id"":1,
                                                                                            ""cardgroup_id"":1,
                                                                                            ""story_love_episode_id"":2,
                                                                                            ""clear_flag"":false 
                                                                                         }
                                                                                      ]
                                                        }

                                                      ]
                                }
                             ]
        }
    }
    ";
            /// <summary>
            /// Points to the first component that woke. The static lpCount accessor goes through
            /// it.
            /// </summary>
            private static HomeRapData _instance = null;

            private int _lpCount;

            /// <summary>
            /// Only the first component claims _instance and resets lpCount. On any later
            /// component, Awake logs and changes nothing else.
            /// </summary>
            void Awake()
            {
                PrideRia.Sys.Log("Awake:HomeRapData");

                if (_instance == null)
                {
                    _instance = this;

                    _instance._lpCount = 0;

                }
            }
            /// <summary>
            /// Start runs on every component, including ones that did not become _instance. Each
            /// writes into _instance, so a second component would replace the first one's testData
            /// with a freshly parsed object.
            /// </summary>
            void Start()
            {
                // Traced through dummyInfoJsonA, the result holds a = 102, b = 101, c = 100, d =
                // 99, e = 5, f = 6, g = null and h = 10.
                _instance.testData = LitJson.JsonMapper.ToObject<TestDataA>(dummyInfoJsonA);
            }
            void Update()
            {

            }
            void OnDestroy()
            {

            }

            static public int lpCount
            {
                get { return _instance._lpCount; }
                set { _instance._lpCount = value; }
            }

            /// <summary>
            /// An instance property, unlike the static lpCount, so outside code needs a component
            /// reference to read it. Start fills only the copy on _instance.
            /// </summary>
            public TestDataA testData{ get; set; }
        }
    }
}

/*
 * Builds the result-screen data once a play's score has come back from the server, and sets up the
 * four rotating note lanes used during play. InGameMoveResult reads the pre-play rank and exp,
 * then hands the response's save info to DataManager. It builds rank-up and unlock text, reward
 * lines, box flags, exp and member rewards and the exp bar's segment table, all in
 * RapData.ResultRapData. It ends by moving _step to kResultFade. InitScorePositionData must run
 * before convPoint, which divides by the scale factor it stores; calcCircleXY, DuringPause and
 * LastUpSkill are small per-frame helpers.
 */
using System.Collections.Generic;
using System.Linq;
using com.adjust.sdk;
using RapData = Common.RapData;

namespace Scenes.InGame
{
	public partial class InGameMain
	{
		private partial class InGameInheritance
		{
			/// <summary>
			/// リザルトに進むための処理
			/// </summary>
			private void InGameMoveResult()
			{
				// nowRank and nowExp are read here, before dataUpdate is handed the server's save
				// info further down, and they serve as the start of the rank-up range and of the
				// exp bar.
				ushort nowRank = Common.DataManager.userStatus.player_rank;
				long nowExp = Common.DataManager.userStatus.player_exp;
				ushort rewardRank = _submitServer.responseResult.item_save_info.u_status.player_rank;
				// rankUpOpen is rebuilt on every result and keyed by the rank reached, so a rank
				// gained without unlocks has no entry.
				RapData.ResultRapData.data.rankUpOpen = new System.Collections.Generic.Dictionary<int, string>();
				string NormalOpen = Common.DataManager.mainEpisodeOpenLabelString(1, _submitServer.responseResult.item_save_info.u_status.player_rank, 0);
				System.Collections.Generic.Dictionary<ushort,System.Collections.Generic.List<string>> rankupOpen = Common.DataManager.rankUpOpenLabelString(_submitServer.responseResult.item_save_info.u_status.player_rank);
				// Example: nowRank 3 and rewardRank 5 visit i = 3 and 4, giving keys 4 and 5 where
				// rankupOpen has labels; a drop in rank or no change runs no loop.
				for (ushort i = nowRank; i < rewardRank; i++) {
					if (rankupOpen.ContainsKey(i)) 
					{
						int n = i + 1;
						RapData.ResultRapData.data.rankUpOpen.Add(i + 1, string.Empty);
						for (int p = 0; p < rankupOpen[i].Count; p++) {
							RapData.ResultRapData.data.rankUpOpen[n] = catNewLine(RapData.ResultRapData.data.rankUpOpen[n], rankupOpen[i][p]);
						}
						// NormalOpen goes only into the first rank entry that has labels and is
						// then cleared; if no entry matches, it is never shown.
						if( NormalOpen != string.Empty)
						{
							RapData.ResultRapData.data.rankUpOpen[n] = catNewLine(RapData.ResultRapData.data.rankUpOpen[n], NormalOpen);
							NormalOpen = string.Empty;
						}
					}
				}
				// Rank events fire only when the rank changed; each Adjust milestone fires only
				// when crossed from below, so going from 4 to 11 sends both.
				int rankupCount = rewardRank - nowRank;
				if (rankupCount != 0) {
					string rankstr = Common.Util.padInt2Str(rewardRank, 1);
					Common.DataManager.GrowthPushTrackEvent("PlayerLank",rankstr);
					if (nowRank < 5 && rewardRank >= 5) {
						AdjustEvent ane = new AdjustEvent("ADJUST_EVENT_TOKEN_RANK5");
						Adjust.trackEvent(ane);
					}
					if (nowRank < 10 && rewardRank >= 10) {
						AdjustEvent ane = new AdjustEvent("ADJUST_EVENT_TOKEN_RANK10");
						Adjust.trackEvent(ane);
					}
				}
				//楽曲開放
				RapData.ResultRapData.data.musicClearOpen = string.Empty;
				// musicClearOpen restarts empty and then gains one line per unlock or reward
				// through catNewLine, in the order this method reaches them.
				RapData.ResultRapData.data.musicClearOpen = catNewLine(RapData.ResultRapData.data.musicClearOpen, Common.DataManager.mainEpisodeOpenLabelString(2, RapData.InGameRapData.outside.musicData.song_id, RapData.InGameRapData.outside.musicDifficultyData.difficulty));
				Common.DataManager.openCtrlEntry(_submitServer.responseResult);
				//サーバのデータっぽく
				Common.DataManager.dataUpdate(_submitServer.responseResult.item_save_info,null);
				string songid = Common.Util.padUShort2Str(RapData.InGameRapData.outside.musicData.song_id, 1);
				string songdiff = Common.Util.padInt2Str(RapData.InGameRapData.outside.musicDifficultyData.difficulty + 1, 1);
				string RewardMessage = Common.StringIchuManager.getString(LSE.enStr.Result_Result_StoryOpen_BeltWindow);
				bool is_open = false;
				bool is_over = false;
				if( _beforeClearFlg == 0 )//ノーマルクリアが初めて
				{
					if( Common.DataManager.lowFrequencyData.m_song_normal.ContainsKey( songid ) )//表にあったら
					{
						Dictionary<string, global::Common.Data.Server.Common.SongListData> list = Common.DataManager.basicInfoData.user.u_song[songid];
						// A new difficulty entry is added only if the next index is 3 or lower;
						// e.g. difficulty 2 opens key "3" formatted by padInt2Str, while
						// difficulty 3 sets is_over.
						is_over = (RapData.InGameRapData.outside.musicDifficultyData.difficulty + 1) > 3;
						// Adding the entry to the local u_song list marks it open, so a later
						// result finds the key and shows no second message.
						if ( !list.ContainsKey(songdiff) && !is_over) {
							list.Add( songdiff, new global::Common.Data.Server.Common.SongListData());
							is_open = true;
						}
					}
					if( is_open )
					{
						// The message template is filled with the cleared difficulty's name, the
						// song title and the newly opened difficulty's name.
						RapData.ResultRapData.data.musicClearOpen = catNewLine(RapData.ResultRapData.data.musicClearOpen, Common.Util.replaceMulti( RewardMessage, 
							Common.Util.getDiffcultyName( RapData.InGameRapData.outside.musicDifficultyData.difficulty ), RapData.InGameRapData.musicTitle , 
							Common.Util.getDiffcultyName( RapData.InGameRapData.outside.musicDifficultyData.difficulty + 1 ) ));
					}
				}
				Dictionary<string, global::Common.Data.Server.Common.DailyQuestIdData> m_daily_quest = Common.DataManager.basicInfoData.master.m_daily_quest;
				Dictionary<string, global::Common.Data.Server.DailyQuestReward> reward_data = _submitServer.responseResult.daily_quest_reward_event_info;
				if( reward_data != null && reward_data.Count > 0 )
				{
					// The week group comes from whichever reward the enumerator yields first;
					// every rewarded quest is then assumed to share that week_object.
					string dayMatrix = m_daily_quest[Common.Util.padUShort2Str(Common.Util.GetEnumeratorFirst<global::Common.Data.Server.DailyQuestReward>(reward_data.Values.GetEnumerator()).daily_quest_id, 1)].week_object;
					var rewardEnumerable =
						from re in m_daily_quest.Values.Where((re) => { return re.week_object == dayMatrix; })
							orderby re.sort_no
								select re;
					// Quests of that week are listed in sort_no order, but only those present in
					// reward_data add a line, each showing the first item of its get_item_list.
					foreach( global::Common.Data.Server.Common.DailyQuestIdData re in rewardEnumerable )
					{
						string key = Common.Util.padUShort2Str(re.daily_quest_id, 1);
						if( reward_data.ContainsKey(key) )
						{
							RapData.ResultRapData.data.musicClearOpen = catNewLine(RapData.ResultRapData.data.musicClearOpen, Common.Util.daliyJsonToString(re.daily_quest_object, Common.Util.GetEnumeratorFirst<global::Common.Data.Server.Common.ItemList>(reward_data[key].info.get_item_list.Values.GetEnumerator())));
						}
					}
				}
				{
					// add_reward fills a template with the item's name, its count and its unit, in
					// that order, and appends it as a new line.
					System.Action<string, global::Common.Data.Server.Common.ItemList> add_reward = (string rep_, global::Common.Data.Server.Common.ItemList list_) => {
						List<string> label = new List<string>();
						label.Add(Common.Util.itemName(list_.type));
						label.Add(Common.Util.padUint2Str(list_.num, 1));
						label.Add(Common.Util.itemNameUnit(list_.type));
						RapData.ResultRapData.data.musicClearOpen = catNewLine(RapData.ResultRapData.data.musicClearOpen, Common.Util.replaceMulti(rep_, label.ToArray()));
					};
					{
						// Easy/hard then expert clear rewards each contribute only their first
						// item; a null list adds nothing.
						var glist = _submitServer.responseResult.easy_hard_reward_event_info.get_item_list;
						if (glist != null) {
							add_reward(Common.StringIchuManager.getString(LSE.enStr.Result_Result_Clear01_BeltWindow), Common.Util.GetEnumeratorFirst<global::Common.Data.Server.Common.ItemList>(glist.Values.GetEnumerator()));
						}
						glist = _submitServer.responseResult.expert_reward_event_info.get_item_list;
						if (glist != null) {
							add_reward(Common.StringIchuManager.getString(LSE.enStr.Result_Result_Clear02_BeltWindow), Common.Util.GetEnumeratorFirst<global::Common.Data.Server.Common.ItemList>(glist.Values.GetEnumerator()));
						}
						{
							//BOXのチェック
							{
								// Any save-info box entry of type 1 sets isOverCard; any entry of
								// another type sets isOverItem, so both can be true.
								var u_box = _submitServer.responseResult.item_save_info.u_box.list.Values.Where((re) => { return re.type== 1; });
								RapData.ResultRapData.data.isOverCard = (u_box.Count() > 0);
								{
									var u_box_i = _submitServer.responseResult.item_save_info.u_box.list.Values.Where((re) => { return re.type != 1; });
									RapData.ResultRapData.data.isOverItem = (u_box_i.Count() > 0);
									// Coin and exp amounts are the first entries of the response
									// item lists of type 2 and type 8.
									RapData.ResultRapData.data.expGetCoin = (int)GetResponseItemList(2)[0].num;
									RapData.ResultRapData.data.expGetExp = (int)GetResponseItemList(8)[0].num;
									{
										// The first three type 1 entries are paired, in order,
										// with the score, combo and total ranks, so the list needs
										// at least three members.
										System.Collections.Generic.List<global::Common.Data.Server.Common.ItemList> member_list = GetResponseItemList(1);
										RapData.ResultRapData.data.expMemberScore = SetResponseCardItem(member_list[0].id, RapData.ResultRapData.data.scoreRank.Value);
										RapData.ResultRapData.data.expMemberCombo = SetResponseCardItem(member_list[1].id, RapData.ResultRapData.data.comboRank.Value);
										RapData.ResultRapData.data.expMemberTotal = SetResponseCardItem(member_list[2].id, RapData.ResultRapData.data.totalRank.Value);
										RapData.ResultRapData.data.rankRewardWindowItem = new Dictionary<byte, Dictionary<byte, global::Common.Data.Server.Common.ItemList>>();
										// rankRewardWindowItem is recreated above and filled for
										// keys 1, 2 and 3 here.
										SetRankRewardData(1);
										SetRankRewardData(2);
										SetRankRewardData(3);
										RapData.ResultRapData.data.expRank = _submitServer.responseResult.item_save_info.u_status.player_rank;
										{
											// Thresholds run from nowRank up to one past the new
											// rank, sorted by exp; e.g. rank 3 to 4 gives ranks 3,
											// 4 and 5, three thresholds and two bar segments.
											var expRankList = Common.DataManager.lowFrequencyData.m_player_rank.Values.Where((re) => { return re.player_rank <= RapData.ResultRapData.data.expRank + 1 && re.player_rank >= nowRank; }).OrderBy((re) => { return re.player_exp; });
											{
												List<long> cacheExp = new List<long>();
												foreach (global::Common.Data.Server.PlayerRankListData re in expRankList) {
													cacheExp.Add(re.player_exp);
												}
												{
													// At rank 999 or above, thresholds come from
													// ExpLimitOverManager built from userStatus; from
													// kDefaultLimitRank upward the master list is
													// replaced by the previous rank's exp (only if the
													// rank changed) and the current exp, and the next
													// threshold is always appended.
													if( RapData.ResultRapData.data.expRank >= 999 ){
														//規格外の設定です。
														Common.ExpLimitOverManager elom = new Common.ExpLimitOverManager(Common.DataManager.userStatus.player_rank,Common.DataManager.userStatus.player_exp);
														if( nowRank >= Common.ExpLimitOverManager.kDefaultLimitRank)
														{
															cacheExp.Clear();
															if( nowRank != RapData.ResultRapData.data.expRank )
															{
																cacheExp.Add( elom.getRankExp(nowRank));
															}
															//キャッシュに現在のエクスペリエンスポイントを追加
															cacheExp.Add( elom.current );
														}
														//次の超えた経験知を追加
														cacheExp.Add( elom.next );
													}
													{
														// Each segment is the gap between neighbouring
														// thresholds, one fewer than cacheExp; e.g. [100,
														// 250, 450] gives [150, 200].
														long[] upExpTable = new long[cacheExp.Count - 1];
														for (int i = 0, n = upExpTable.Length; i < n; i++) {
															upExpTable[i] = cacheExp[i + 1] - cacheExp[i];
														}
														RapData.ResultRapData.data.expNextRankTable = upExpTable;
														RapData.ResultRapData.data.expPastRank = nowRank;
														// The bar starts this far into its first segment;
														// e.g. nowExp 180 with cacheExp[0] 100 gives 80.
														RapData.ResultRapData.data.expCurrentExp = nowExp - cacheExp[0];
														SetEventResultResponse();
														//今挑戦中のデータを初期化
														RapData.InGameRapData.bingoData = null;
														//今日の最ハイスコア・リトライ回数受け取り
														Common.DataManager.dailyUpdate(_submitServer.result.difficulty, (uint)_submitServer.result.max_score);
														string mstream = Common.Util.padUShort2Str(RapData.InGameRapData.outside.musicData.song_id, 1);
														// m_type is 1 when the song is in the normal
														// difficulty table, 2 when only in the special
														// table, and 0 otherwise, which suppresses the
														// maniac-open line.
														int m_type = 0;
														if (Common.DataManager.lowFrequencyData.m_song_difficulty_normal.ContainsKey(mstream)) {
															m_type = 1;
														} else if (Common.DataManager.basicInfoData.master.m_song_difficulty_special.ContainsKey(mstream)) {
															m_type = 2;
														}
														RapData.ResultRapData.data.isManiacReward = Common.DataManager.updateManiacClear(RapData.InGameRapData.outside.musicData.song_id, RapData.InGameRapData.outside.musicDifficultyData.difficulty, RapData.InGameRapData.maniacType, _submitServer.responseResult.maniac_clear_flag);
														if (_isManiacOpen && m_type != 0)
														{
															RapData.ResultRapData.data.musicClearOpen = catNewLine(RapData.ResultRapData.data.musicClearOpen, Common.Util.replaceMulti(Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_ManiacOpen_BeltWindow), RapData.InGameRapData.musicTitle, Common.Util.getDiffcultyName(RapData.InGameRapData.outside.musicDifficultyData.difficulty)) );
														}
														global::Common.Data.Server.Common.ItemList mfc;
														string mstr;
														if (_submitServer.responseResult.maniac_all_clear_reward_event_info != null && _submitServer.responseResult.maniac_all_clear_reward_event_info.get_item_list != null &&
															 _submitServer.responseResult.maniac_all_clear_reward_event_info.get_item_list.Count > 0)
														{
															// Only the first maniac all-clear item is shown;
															// type 1 is shown as a card with rarity, card name
															// and character name, any other type as item, count
															// and unit.
															mfc = _submitServer.responseResult.maniac_all_clear_reward_event_info.get_item_list.First().Value;
															mstr = string.Empty;
															if (mfc.type == 1) {
																// A null card id is looked up as 0.
																ushort m_id = mfc.id == null ? (ushort)0 : (ushort)mfc.id;
																global::Common.Data.Server.CardListData ccm = Common.DataManager.cardInfoM(m_id);
																mstr = Common.Util.replaceMulti(Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_ManiacClearCard_BeltWindow), Common.Util.rarityName(ccm.rarity), Common.StringIchuManager.getString(ccm.card_name_id), Common.StringIchuManager.getString(Common.DataManager.cardIdToCharaInfo(ccm.card_id).chara_name_id));
															} else {
																mstr = Common.Util.replaceMulti(Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_ManiacClear_BeltWindow), Common.Util.itemName(mfc.type), Common.Util.padUint2Str(mfc.num, 1), Common.Util.itemNameUnit(mfc.type));
															}
															RapData.ResultRapData.data.musicClearOpen = catNewLine(RapData.ResultRapData.data.musicClearOpen, mstr);
														}
														// The screen is saved as resultBackground, and
														// moving to kResultFade hands control to the result
														// fade step.
														UnityEngine.Application.CaptureScreenshot("resultBackground");
														_step = InGameConst.Step.kResultFade;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// 回転に使うやつ：使うデータの初期化
			/// </summary>
			/// <param name='modc_'>
			/// Modc_.
			/// </param>
			protected void InitScorePositionData<T>( System.Collections.Generic.List<MoveObjectDataClass> modc_ )
				where T : class, IMoveObjectComprehension , new()
			{
				//スケールチェック
				UnityEngine.GameObject tmschk = new UnityEngine.GameObject();
				tmschk.transform.parent = _anchorCenter.transform;
				_kRivision = tmschk.transform.localScale.x;
				UnityEngine.Object.Destroy(tmschk);
				{
					_moveObjectComprehension = new T[4];
					_materialTexture = new UnityEngine.Texture[3];
					for( int i = 0, n = _materialTexture.Length; i < n; i++ )
					{
						// Texture paths number from 1, so index 0 loads LineEF_ with 1 plus the
						// "0" suffix added on the next line.
						string Tval = "Data/3D/InGame/Sources/Tex/LineEF_" +Common.Util.padInt2Str( i + 1 , 1 );
						_materialTexture[i] = UnityEngine.Resources.Load< UnityEngine.Texture >( Tval + "0");
					}
					UnityEngine.Material mat = UnityEngine.Resources.Load<UnityEngine.Material>("Data/3D/InGame/Sources/Materials/Line_EF");
					int maxCount2 = Common.Util.manualCeil(_deleteTime * 1000f / 1f) + 20;
					_timeTableLimit = maxCount2 * 1;
					IMoveObjectComprehension moc = null;
					for( int i = 0 ; i < 4 ; i++ )
					{
						MoveObjectComprehension.MoveObjectStructClass cmos = new MoveObjectComprehension.MoveObjectStructClass();
						// cmax is the lane's time table size: _deleteTime in milliseconds rounded
						// up plus 20, e.g. 1.5 gives 1520, the same value stored in
						// _timeTableLimit.
						cmos.cmax = maxCount2;
						// Notes are split by track position 0 to 3 and ordered by NoteTime within each
						// track.
						var listcm = from re in modc_ where re.position == i orderby NoteTime<T>(re) select re;
						// Lanes 0 and 1 use the right-hand controls with degplus 180; lanes 2 and
						// 3 the left-hand ones with invert set; lanes 0 and 3 are the outer
						// circles, 1 and 2 the inner.
						switch( i )
						{
						case 1:
							cmos.name = "02";
							cmos.cicle = "02";
							cmos.degplus = 180f;
							cmos.sdegree = _kStartInDegree;
							cmos.circleName = "Ctrl_R_In";
							cmos.circleChildName = "Circle_R_In";
							break;
						case 0:
							cmos.name = "01";
							cmos.cicle = "01";
							cmos.degplus = 180f;
							cmos.sdegree = _kStartOutDegree;
							cmos.circleName = "Ctrl_R_Out";
							cmos.circleChildName = "Circle_R_Out";
							break;
						case 2:
							cmos.name = "03";
							cmos.cicle = "02";
							cmos.sdegree = _kStartInDegree;
							cmos.invert = true;
							cmos.circleName = "Ctrl_L_In";
							cmos.circleChildName = "Circle_L_In";
							break;
						case 3:
							cmos.name = "04";
							cmos.cicle = "01";
							// Lane 3 starts from a fixed 65 degrees rather than _kStartOutDegree,
							// which lane 0 uses.
							cmos.sdegree = 65f;
							cmos.invert = true;
							cmos.circleName = "Ctrl_L_Out";
							cmos.circleChildName = "Circle_L_Out";
							break;
						}
						// Each lane gets its own T instance; init receives the query unevaluated,
						// so the notes are filtered and sorted when the lane enumerates it.
						_moveObjectComprehension[i] = (IMoveObjectComprehension)System.Activator.CreateInstance<T>();
						moc = _moveObjectComprehension[i];
						moc.create(this, _moveObjectIconManage);
						moc.material = mat;
						moc.init(cmos, listcm);
					}
					Common.Util.getChild(_anchor3DCamera, _k3DCircleEf).SetActive(true);
					mat = null;
				}
			}

			/// <summary>
			/// バイト列をASCII文字列に変換する
			/// </summary>
			/// <param name='chars_'>
			/// Chars_.
			/// </param>
			protected string ByteToStr(byte[] chars_)
			{
				// .NET's ASCII decoding turns any byte above 0x7F into '?', so the result always
				// has one character per byte.
				return System.Text.Encoding.GetEncoding("us-ascii").GetString(chars_);
			}

			/// <summary>
			/// 自分のスケールを考慮して引数を計算する
			/// </summary>
			/// <returns>
			/// The point.
			/// </returns>
			/// <param name='i_'>
			/// I_.
			/// </param>
			protected float convPoint(float i_)
			{
				// _kRivision is the local x scale of a temporary object placed under
				// _anchorCenter; since assigning transform.parent keeps world scale, it is the
				// inverse of the anchor's scale, e.g. anchor scale 0.5 gives 2 and convPoint(10)
				// returns 5.
				return i_ / _kRivision;
			}

			/// <summary>
			/// 円計算
			/// </summary>
			/// <param name='radius_'>
			/// Radius_.
			/// </param>
			/// <param name='degree_'>
			/// Degree_.
			/// </param>
			protected void calcCircleXY(ref float x_, ref float y_, float radius_, float degree_)
			{
				// Degrees are turned into radians before the trig calls; e.g. radius 10 at 90
				// degrees gives x near 0 and y 10.
				x_ = (float)(radius_ * System.Math.Cos(0.017453292519943295 * degree_)); //System.Math.PI / 180.0
				y_ = (float)(radius_ * System.Math.Sin(0.017453292519943295 * degree_)); //System.Math.PI / 180.0
			}

			/// <summary>
			/// ポース中の処理
			/// </summary>
			protected void DuringPause()
			{
				// Both gauges keep animating while paused, so their display stays current when
				// play resumes.
				_scoreGauge.update();
				_toughnessGauge.update(1);
			}

			/// <summary>
			/// 終了まで回してから終わる
			/// </summary>
			protected bool LastUpSkill()
			{
				bool ret = false;
				// Each call moves one step: kNone starts the last score-up and returns false, kRun
				// updates the gauge until it stops drawing, and kFinish returns true; the caller
				// polls until true, which takes at least three calls.
				switch( _gskm.ignition )
				{
				case InGameConst.SkillIgnition.kNone:
					_scoreGauge.setLastScoreUp();
					_gskm.ignition = InGameConst.SkillIgnition.kRun;
					break;
				case InGameConst.SkillIgnition.kRun:
					_scoreGauge.update();
					if( !_scoreGauge.isDraw )
					{
						_gskm.ignition = InGameConst.SkillIgnition.kFinish;
					}
					break;
				case InGameConst.SkillIgnition.kFinish:
					ret = true;
					break;
				}
				return ret;
			}
		}
	}
}

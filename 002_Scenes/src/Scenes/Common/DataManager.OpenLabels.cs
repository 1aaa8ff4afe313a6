/*
 * Holds static DataManager helpers that merge a game-result payload into the cached user data and
 * build the banner texts shown after a result: rank-up unlocks, main story unlocks and love story
 * unlocks. openCtrlEntry copies the payload's nested dictionaries key by key into
 * _basicInfoData.user, creating any missing level. The label builders compare master data in
 * lowFrequencyData with user progress in userData, so both must be loaded first.
 * electionVoiceDataPath checks that a voice file pair exists and, if not, flags a lost-file check
 * and throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Common.Data.Server;
using Common.Data.Server.Common;

namespace Scenes.Common
{
	public partial class DataManager : MonoBehaviour
	{
		/// <summary>ファイルチェック用</summary>
		private static string electionVoiceDataPath(List<string> dir_, string fileName_)
		{
			string[]	arrayName = fileName_.Split ( '_' );

			// path keeps the last path a success callback reported; exists starts true and is
			// cleared by the failure callback of either file check.
			string			path		= string.Empty;
			bool			exists		= true;
			
			// acb
			fileAccessNoBuckup ( _instance._filePath, dir_, fileName_ + ".acb",
			                    new Action<string>((string path_) =>
			                    {
									// When both checks succeed, the .awb call below overwrites
									// this path; either way only the extension is stripped before
									// returning, so the result is the shared base path.
									path		= path_;
								})
								, new Action<string>( (string path_) => 
								{
									exists		= false;
								})
								, false, false );

			// awb
			fileAccessNoBuckup ( _instance._filePath, dir_, fileName_ + ".awb",
			                    new Action<string>((string path_) =>
			                    {
									path		= path_;
								})
								, new Action<string>( (string path_) => 
								{
									exists		= false;
								})
								, false, false );

			// Both the .acb and the .awb must be found; one missing file is enough to fall through
			// to the error path.
			if ( exists )
			{
				// Passing null removes the extension, e.g. ".../name.awb" becomes ".../name".
				return Path.ChangeExtension( path, null);
			}

			PrideRia.Sys.Log ( "欠損チェックを行う必要あり6" );
			// The lost-file flag is written and saved through requiredInfoUpdate before throwing,
			// so the flag persists even though the caller receives ErrorObject 800 instead of a
			// path.
			requiredInfoData.lostFileCheck	= 1;
			requiredInfoUpdate ( );

			throw new ErrorObject ( 800 );
		}

		/// <summary>オープン系コントロールのエントリ(アクト、クエスト、歌、ストーリー)</summary>
		/// <param name="setData_">ゲームリザルトデータのセットデータ</param>
		public static void openCtrlEntry( InGameResultData setData_ )
		{
			// Every block below runs only when its payload member is non-null and non-empty. It
			// writes entries one key at a time, so keys missing from the payload keep their old
			// values. The target dictionary is created only when there is something to write.
			if (setData_.u_daily_quest != null) {
				if (setData_.u_daily_quest.Count > 0) {
					foreach (KeyValuePair<string, LoginQuestData> kv in setData_.u_daily_quest) {
						if (_instance._basicInfoData.user.u_daily_quest == null)
							_instance._basicInfoData.user.u_daily_quest = new Dictionary<string, LoginQuestData> ();
						_instance._basicInfoData.user.u_daily_quest [kv.Key] = kv.Value;
					}				
					PrideRia.Sys.Log ( "デイリークエスト一覧更新" );
				}
			}
			// The payload member u_story_episode_dummy is merged into u_story_episode. Inner
			// dictionaries are merged per key rather than replaced. An outer key whose inner
			// dictionary is empty adds nothing.
			if (setData_.u_story_episode_dummy != null) {
				if (setData_.u_story_episode_dummy.Count > 0) {
					foreach (KeyValuePair<string, Dictionary<string, MainEpisodeListData>> kv1 in setData_.u_story_episode_dummy) {
						string k1 = kv1.Key;
						foreach (KeyValuePair<string, MainEpisodeListData> kv2 in kv1.Value) {
							string k2 = kv2.Key;
							if (_instance._basicInfoData.user.u_story_episode == null)
								_instance._basicInfoData.user.u_story_episode = new Dictionary<string, Dictionary<string, MainEpisodeListData>> ();
							if (!_instance._basicInfoData.user.u_story_episode.ContainsKey (k1))
								_instance._basicInfoData.user.u_story_episode [k1] = new Dictionary<string, MainEpisodeListData> ();
							_instance._basicInfoData.user.u_story_episode [k1] [k2] = kv2.Value;
						}
					}				
					PrideRia.Sys.Log ( "メインストーリー更新有り open" );
				}
			}
			// Uses the same two-level merge as above. An existing inner entry with the same key is
			// overwritten by the payload value.
			if (setData_.u_event_point != null) {
				if (setData_.u_event_point.Count > 0) {
					foreach (KeyValuePair<string, Dictionary<string, UserEventPointData>> kv1 in setData_.u_event_point) {
						string k1 = kv1.Key;
						foreach (KeyValuePair<string, UserEventPointData> kv2 in kv1.Value) {
							string k2 = kv2.Key;
							if (_instance._basicInfoData.user.u_event_point == null)
								_instance._basicInfoData.user.u_event_point = new Dictionary<string, Dictionary<string, UserEventPointData>> ();
							if (!_instance._basicInfoData.user.u_event_point.ContainsKey (k1))
								_instance._basicInfoData.user.u_event_point [k1] = new Dictionary<string, UserEventPointData> ();
							_instance._basicInfoData.user.u_event_point [k1] [k2] = kv2.Value;
						}
					}				
					PrideRia.Sys.Log ( "イベントポイント一覧更新有り" );
				}
			}
			// The reward data is three levels deep, so each missing level is created in turn
			// before the leaf value is stored.
			if (setData_.u_event_point_reward != null) {
				if (setData_.u_event_point_reward.Count > 0) {
					foreach (KeyValuePair<string, Dictionary<string, Dictionary<string, UserEventPointRewardData>>> kv1 in setData_.u_event_point_reward) {
						string k1 = kv1.Key;
						foreach (KeyValuePair<string, Dictionary<string, UserEventPointRewardData>> kv2 in kv1.Value) {
							string k2 = kv2.Key;
							foreach (KeyValuePair<string, UserEventPointRewardData> kv3 in kv2.Value) {
								string k3 = kv3.Key;
								if (_instance._basicInfoData.user.u_event_point_reward == null)
									_instance._basicInfoData.user.u_event_point_reward = new Dictionary<string, Dictionary<string, Dictionary<string, UserEventPointRewardData>>> ();
								if (!_instance._basicInfoData.user.u_event_point_reward.ContainsKey (k1))
									_instance._basicInfoData.user.u_event_point_reward [k1] = new Dictionary<string, Dictionary<string, UserEventPointRewardData>> ();
								if (!_instance._basicInfoData.user.u_event_point_reward [k1].ContainsKey (k2))
									_instance._basicInfoData.user.u_event_point_reward [k1] [k2] = new Dictionary<string, UserEventPointRewardData> ();
								_instance._basicInfoData.user.u_event_point_reward [k1] [k2] [k3] = kv3.Value;
							}
						}
					}				
					PrideRia.Sys.Log ( "イベントポイント報酬一覧" );
				}
			}
			// Shared by both event story payloads below, which merge into the same
			// u_story_event_episode. The tour-clear set runs second, so it wins when both carry
			// the same keys.
			Action<Dictionary<string, Dictionary<string, UserEventStoryData>>> vlaction = (Dictionary<string, Dictionary<string, UserEventStoryData>> data_) => {
				foreach (KeyValuePair<string, Dictionary<string, UserEventStoryData>> kv1 in data_) {
					string k1 = kv1.Key;
					foreach (KeyValuePair<string, UserEventStoryData> kv2 in kv1.Value) {
						string k2 = kv2.Key;
						if (_instance._basicInfoData.user.u_story_event_episode == null)
							_instance._basicInfoData.user.u_story_event_episode = new Dictionary<string, Dictionary<string, UserEventStoryData>> ();
						if (!_instance._basicInfoData.user.u_story_event_episode.ContainsKey (k1))
							_instance._basicInfoData.user.u_story_event_episode [k1] = new Dictionary<string, UserEventStoryData> ();
						_instance._basicInfoData.user.u_story_event_episode [k1] [k2] = kv2.Value;
					}
				}
				PrideRia.Sys.Log ( "イベントストーリー話一覧" );
			};
			if (setData_.u_story_event_episode != null) {
				if (setData_.u_story_event_episode.Count > 0) {
					vlaction (setData_.u_story_event_episode);
				}
			}
			if (setData_.u_story_event_episode_tour_clear != null) {	
				if (setData_.u_story_event_episode_tour_clear.Count > 0) {
					vlaction (setData_.u_story_event_episode_tour_clear);
				}
			}
		}

		/// <summary>ラブストーリーのアンロック文字列を取得</summary>
		/// <returns>群はアンロックだが話が未開放だった場合、空文字を返す</returns>
		/// <param name="cardlist_">カードリストを渡す</param>
		public static List<string> loveEpisodeOpenLabelString( List<long> cardlist_)
		{
			List<string> ret = new List<string> ();

			// Card numbers are resolved to a card id through cardInfo and to intimacy through
			// hardCardInfo. Cards whose label is empty are skipped, so the list can be shorter
			// than the input while keeping input order.
			cardlist_.ForEach ( (no_) => 
			{
				string str = loveEpisodeOpenLabelString(cardInfo ( no_ ).card_id, hardCardInfo ( no_ ).intimacy); 
				if(str != string.Empty)
				{
					ret.Add(str);
				}
			});
			
			return ret;
		}
		/// <summary>ラブストーリーのアンロック情報を取得</summary>
		/// <returns>カード順に1から採番したアンロック情報</returns>
		/// <param name="cardlist_">カードリストを渡す</param>
		public static Dictionary<byte, LoveStoryEpisodeListData> loveEpisodeOpenLabelDic( List<long> cardlist_)
		{
			Dictionary<byte, LoveStoryEpisodeListData> ret = new Dictionary<byte, LoveStoryEpisodeListData>();
			// Keys are numbered from 1 in card order. A card with nothing open still gets an
			// entry, because loveEpisodeOpenDic returns a freshly created empty object in that
			// case rather than null. For example, three cards give keys 1, 2 and 3.
			byte num = 1;
			cardlist_.ForEach ( (no_) => 
			                   {
				LoveStoryEpisodeListData data = loveEpisodeOpenDic(cardInfo ( no_ ).card_id, hardCardInfo ( no_ ).intimacy); 
				if(data != null)
				{
					ret.Add(num, data);
					num++;
				}
			});
			
			return ret;
		}

		/// <summary>ランクアップのアンロック文字列を取得</summary>
		/// <returns>ランクごとのアンロック文字列</returns>
		/// <param name="rank_">到達ランクを渡す</param>
		public static Dictionary<ushort, List<string>> rankUpOpenLabelString(ushort rank_)
		{
			// Each key is the rank a step starts from, and its list holds every banner line for
			// going from that rank to the next one.
			Dictionary<ushort, List<string>> dic = new Dictionary<ushort, List<string>>();
			
			//ランクアップ回避
			if(rank_ > 999)
			{
				List<string> lis = new List<string>();
				lis.Add( Util.replaceMulti( StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_Rank_BeltWindow), new string[]{Util.padInt2Str(rank_ - 1, 1), Util.padUShort2Str(rank_, 1)}));
				lis.Add(StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_LP_BeltWindow));
				dic.Add((ushort)(rank_ - 1), lis);
				
				return dic;
			}
			
			// The loop runs from the stored player_rank up to rank_ minus 1. If rank_ is not above
			// player_rank, the result is empty. For example, player rank 5 and rank_ 7 give keys 5
			// and 6, which describe 5→6 and 6→7.
			for(ushort i = userData.u_status.player_rank; i < rank_; i ++ )
			{
				List<string> tmp = new List<string>();
				//ランクアップ
				tmp.Add( StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_Rank_BeltWindow).Replace("{0}", i.ToString() ).Replace("{1}", ((int)(i+1)).ToString()));
				
				//LP上限解放
				tmp.Add(StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_LP_BeltWindow));
				// m_player_rank is keyed by the rank as a string and needs rows for both i and
				// i+1. The LP cap line appears only when lp_max differs between them.
				if(_instance._lowFrequencyData.m_player_rank[i.ToString()].lp_max != _instance._lowFrequencyData.m_player_rank[(i+1).ToString()].lp_max)
				{
					//LP上限回復
					tmp.Add(StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_LPLimit_BeltWindow).Replace("{0}", _instance._lowFrequencyData.m_player_rank[i.ToString()].lp_max.ToString()).Replace("{1}", _instance._lowFrequencyData.m_player_rank[(i+1).ToString()].lp_max.ToString()));
				}
				
				//楽曲開放
				_instance._lowFrequencyData.m_song_normal.Keys.ToList().ForEach( (k_) =>
				                                                                {
					// Songs of open type 1 whose open value is at or below the new rank and that
					// the user does not yet own count as released. Songs unlocked at earlier ranks
					// also pass this test, which is why the check below exists.
					if(_instance._lowFrequencyData.m_song_normal[k_].song_open_type == 1)
					{
						if(_instance._lowFrequencyData.m_song_normal[k_].song_open_value != null )
						{
							if(_instance._lowFrequencyData.m_song_normal[k_].song_open_value <= i + 1)
							{
								//初登場の楽曲かどうか
								if(!userData.u_song.ContainsKey(k_))
								{
									bool song = false;
									// The duplicate check scans only lists already added to dic
									// for earlier ranks, not tmp. It keeps the music-release line
									// from appearing again under a later rank.
									dic.Values.ToList().ForEach( (lis_) => 
									                            {
										//集計の方に確認
										if(lis_.Contains(StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_MusicRelease_BeltWindow)))
										{
											song = true;
										}
									});
									//解放楽曲のみを出力
									if(!song)
									{
										tmp.Add(StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_MusicRelease_BeltWindow));
									}
								}
							}
						}
					}
				});
				
				//ステージ開放
				_instance._stageData.stageList.Keys.ToList().ForEach( (k_) => 
				                                                     {
					// Stages match only when their openRank equals the new rank exactly. The
					// duplicate test compares the fully formatted text, including the stage name.
					if(_instance._stageData.stageList[k_].openRank == i + 1)
					{
						bool stage = false;
						dic.Values.ToList().ForEach( (lis_) => 
						                            {
							//集計の方に確認
							if(lis_.Contains(StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_StageRelease_BeltWindow).Replace("{0}", StringIchuManager.getString (_instance._stageData.stageList[k_].stringId)) ))
							{
								stage = true;
							}
						});
						
						//解放ステージのみを出力
						if(!stage)
						{
							tmp.Add(StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_StageRelease_BeltWindow).Replace("{0}", StringIchuManager.getString (_instance._stageData.stageList[k_].stringId)  ));
							
							//新規のみ処理する（未初期化のみ登録）
							if(!_instance._newData.newStage.ContainsKey(_instance._stageData.stageList[k_].stageNo.ToString()))
							{
								//入手日データを追加する
								_instance._newData.newStage.Add(_instance._stageData.stageList[k_].stageNo.ToString(),0);
								//追加したのでフラグを立てておく
								_instance._stageData.stageList[k_].newflg = true;
								//各種データファイルを更新する
								NewDataUpdate();
							}
						}
					}
				});
				
				//友達申請上限解放
				if(_instance._lowFrequencyData.m_player_rank[i.ToString()].friend_max != _instance._lowFrequencyData.m_player_rank[(i+1).ToString()].friend_max)
				{
					// Added only when friend_max differs between rank i and rank i+1, with the old
					// and new caps filled in.
					tmp.Add(StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_FriendLimit_BeltWindow).Replace("{0}", _instance._lowFrequencyData.m_player_rank[i.ToString()].friend_max.ToString()).Replace("{1}", _instance._lowFrequencyData.m_player_rank[(i+1).ToString()].friend_max.ToString()));
				}
				
				//トレビアンメッセージ数解放
				if(_instance._lowFrequencyData.m_player_rank[i.ToString()].good_max_number != _instance._lowFrequencyData.m_player_rank[(i+1).ToString()].good_max_number)
				{
					// Works the same way for good_max_number, showing the old and new values.
					tmp.Add(StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_TorebianLimit_BeltWindow).Replace("{0}", _instance._lowFrequencyData.m_player_rank[i.ToString()].good_max_number.ToString()).Replace("{1}", _instance._lowFrequencyData.m_player_rank[(i+1).ToString()].good_max_number.ToString()));
				}
				
				// i is different on every pass, so Add cannot hit a duplicate key here.
				dic.Add(i, tmp);
			}
			
			return dic;
		}
		
		/// <summary>メインストーリーのアンロック文字列を取得</summary>
		/// <returns>ストーリーのアンロックが無かったら、空文字を返す</returns>
		/// <param name="type_">ストーリー解放条件タイプ</param>
		/// <param name="value_">ストーリー解放条件値</param>
		/// <param name="value2_">ストーリー解放条件値2※キャラIDのみ</param>
		public static string mainEpisodeOpenLabelString(byte type_, ushort value_, ushort value2_ = 0)
		{
			// Any exception inside, such as a missing key or a failed int.Parse on a chapter key,
			// is logged and turned into an empty string.
			try{
				foreach(string ep in _instance._lowFrequencyData.m_story_episode.Keys)
				{
					foreach(string num in _instance._lowFrequencyData.m_story_episode[ep].Keys)
					{
						PrideRia.Sys.Log(ep + "章" + num + "話");
						
						// An episode the user already has is skipped if cleared. An owned episode
						// that is not cleared ends the search with an empty string, even if a
						// later episode would have matched.
						if(userData.u_story_episode.ContainsKey(ep) && userData.u_story_episode[ep].ContainsKey(num))
						{
							if(userData.u_story_episode[ep][num].clear_flag == (byte)1)
							{
								continue;
							}
							else
							{
								//スタートダッシュで引いた場合を排除（一話がまだプレイ未クリアの状態ならOpenメッセージノンアクティブ）
								return string.Empty;
							}
						}
						
						MainStoryEpisodeListData data = _instance._lowFrequencyData.m_story_episode[ep][num];
						// Only master episodes whose open type equals type_ are considered.
						if(data.story_open_type != type_)
						{
							continue;
						}
						// Chapters above _kMainStoryMax are shown as part 2 and renumbered from 1.
						// For example, chapter _kMainStoryMax+2 becomes part 2, chapter 2.
						int main = 1;
						int ep_ = int.Parse(ep);
						if(int.Parse(ep) > _kMainStoryMax)
						{
							main = 2;
							ep_ -= _kMainStoryMax; 
						}
						
						switch(type_)
						{
						// Type 1 opens when story_open_value is at or below value_. The message is
						// returned only if the user already has a chapter "1" record; otherwise an
						// empty string is returned. The first matching episode ends the search.
						case 1:
							PrideRia.Sys.Log(data.story_open_value + " <= " + value_);
							if(data.story_open_value != null && data.story_open_value <= value_)
							{
								if(!userData.u_story_episode.ContainsKey("1"))
								{
									return string.Empty;
								}
								return string.Format(StringIchuManager.getString (LSE.enStr.Result_Result_RankUp_MainStoryRelease_BeltWindow_New), main, ep_, num);
							}
							break;
							
						// Type 2 needs both values to match exactly. The first format argument is
						// the string fetched by id 102 plus value2_.
						case 2:
							PrideRia.Sys.Log(data.story_open_value + " == " + value_ + data.story_open_value_2 + " == " + value2_);
							//キャラIDが同一かどうか
							if(data.story_open_value == value_ && data.story_open_value != null)
							{
								//エピソードIDが同一かどうか
								if(data.story_open_value_2 == value2_ && data.story_open_value_2 != null)
								{
									return string.Format ( StringIchuManager.getString (LSE.enStr.Result_Result_MusicOpen_BeltWindow_New), StringIchuManager.getString (102u + value2_ ), main, ep_, num);
								}
							}
							break;
						}
					}
				}
			}catch{
				
				PrideRia.Sys.Log( "!!---Exception---!!" );
				
				return string.Empty;
			}
			
			// Reached when no episode of the given type matched.
			return string.Empty;
		}
		/// <summary>ラブストーリーのアンロック文字列を取得</summary>
		/// <returns>群はアンロックだが話が未開放だった場合、空文字を返す</returns>
		/// <param name="cardid_">Card identifier.</param>
		/// <param name="intimacy">Intimacy.</param>
		public static string loveEpisodeOpenLabelString(ushort cardid_, ushort intimacy)
		{
			string ret = string.Empty;
			// group stays 0 when the card belongs to no group, which skips the episode scan.
			ushort group = 0;
			
			// The card can match either card_id_1 or card_id_2 of a group. If several groups
			// match, the last one visited wins.
			lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()].Keys.ToList().ForEach((groupk_) => 
			                                                                                                       {
				if(lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()][groupk_].card_id_1 == cardid_)
				{
					group = lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()][groupk_].cardgroup_id;
				}
				if(lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()][groupk_].card_id_2 == cardid_ && lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()][groupk_].card_id_2 != null)
				{
					group = lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()][groupk_].cardgroup_id;
				}
			});

			if(group > 0)
			{
				lowFrequencyData.m_story_love_episode[cardInfoM( cardid_ ).chara_id.ToString()][group.ToString()].Keys.ToList().ForEach( (k_) => 
				          {
					// The episode opens when open_intimacy is at or below intimacy. The dictionary
					// variant below uses the same test.
					if(lowFrequencyData.m_story_love_episode[cardInfoM( cardid_ ).chara_id.ToString()][group.ToString()][k_].open_intimacy <= intimacy)
					{
						//未閲覧かどうか
						if(userData.u_story_love_episode.ContainsKey(cardInfoM(cardid_).chara_id.ToString() ))
						{
							// The message is produced for an episode opened by intimacy when the
							// user has no record for the character or group, or when the episode
							// is unviewed and the previous one is either unrecorded or recorded
							// and cleared. Every branch builds the same text, so repeated
							// assignment does not change the result.
							if(userData.u_story_love_episode[cardInfoM(cardid_).chara_id.ToString() ].ContainsKey(group.ToString()))
							{
								if(!userData.u_story_love_episode[cardInfoM(cardid_).chara_id.ToString() ][group.ToString()].ContainsKey(k_))
								{
									if(userData.u_story_love_episode[cardInfoM(cardid_).chara_id.ToString()][group.ToString()].ContainsKey((ushort.Parse(k_) - 1).ToString() ))
									{
										//エピソードを必ず一つづつ飛んでいくことを確認
										if(userData.u_story_love_episode[cardInfoM(cardid_).chara_id.ToString()][group.ToString()][(ushort.Parse(k_) - 1).ToString()].clear_flag == (byte)1)
										{
											// String ids are built from the character and
											// variation. For example, chara_id 3 and variation 2
											// give ids 1003001 and 2003002.
											ret = StringIchuManager.getString(LSE.enStr.Result_Result_LoveStoryRelease_BeltWindow).Replace("{0}", StringIchuManager.getString(1000001 + (uint)cardIdToCharaInfo(cardid_).chara_id * 1000 )).Replace("{1}", StringIchuManager.getString (2000000 + (uint)cardInfoM(cardid_).chara_id * 1000 + (uint)cardInfoM(cardid_).card_variation_id ));
										}
									}
									else
									{
										// The previous episode has no record at all, which is
										// treated like the start of the group.
										ret = StringIchuManager.getString(LSE.enStr.Result_Result_LoveStoryRelease_BeltWindow).Replace("{0}", StringIchuManager.getString(1000001 + (uint)cardIdToCharaInfo(cardid_).chara_id * 1000 )).Replace("{1}", StringIchuManager.getString (2000000 + (uint)cardInfoM(cardid_).chara_id * 1000 + (uint)cardInfoM(cardid_).card_variation_id ));
									}
								}
							}
							else
							{
								ret = StringIchuManager.getString(LSE.enStr.Result_Result_LoveStoryRelease_BeltWindow).Replace("{0}", StringIchuManager.getString(1000001 + (uint)cardIdToCharaInfo(cardid_).chara_id * 1000 )).Replace("{1}", StringIchuManager.getString (2000000 + (uint)cardInfoM(cardid_).chara_id * 1000 + (uint)cardInfoM(cardid_).card_variation_id ));
							}
						}
						else
						{
							ret = StringIchuManager.getString(LSE.enStr.Result_Result_LoveStoryRelease_BeltWindow).Replace("{0}", StringIchuManager.getString(1000001 + (uint)cardIdToCharaInfo(cardid_).chara_id * 1000 )).Replace("{1}", StringIchuManager.getString (2000000 + (uint)cardInfoM(cardid_).chara_id * 1000 + (uint)cardInfoM(cardid_).card_variation_id ));
						}
					}
				});
			}
			
			// Empty when no group matched, no episode is open at this intimacy, or every open
			// episode is already viewed or waiting on an uncleared predecessor.
			return ret;
		}
		
		/// <summary>ラブストーリーのアンロック情報を取得</summary>
		/// <returns>話が未開放だった場合、空のデータを返す</returns>
		/// <param name="cardid_">Card identifier.</param>
		/// <param name="intimacy">Intimacy.</param>
		public static LoveStoryEpisodeListData loveEpisodeOpenDic(ushort cardid_, ushort intimacy)
		{
			// Uses the same decision tree as the string version but returns the master episode
			// row. It starts from a new empty object, so callers get an empty object rather than
			// null when nothing opens.
			LoveStoryEpisodeListData ret = new LoveStoryEpisodeListData();
			ushort group = 0;
			
			lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()].Keys.ToList().ForEach((groupk_) => 
			                                                                                                       {
				if(lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()][groupk_].card_id_1 == cardid_)
				{
					group = lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()][groupk_].cardgroup_id;
				}
				if(lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()][groupk_].card_id_2 == cardid_ && lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()][groupk_].card_id_2 != null)
				{
					group = lowFrequencyData.m_story_love_cardgroup[cardInfoM(cardid_).chara_id.ToString()][groupk_].cardgroup_id;
				}
			});
			
			if(group > 0)
			{
				lowFrequencyData.m_story_love_episode[cardInfoM( cardid_ ).chara_id.ToString()][group.ToString()].Keys.ToList().ForEach( (k_) => 
				          {
					// The episode opens when open_intimacy is at or below intimacy.
					if(lowFrequencyData.m_story_love_episode[cardInfoM( cardid_ ).chara_id.ToString()][group.ToString()][k_].open_intimacy <= intimacy)
					{
						//未閲覧かどうか
						if(userData.u_story_love_episode.ContainsKey(cardInfoM(cardid_).chara_id.ToString() ))
						{
							if(userData.u_story_love_episode[cardInfoM(cardid_).chara_id.ToString() ].ContainsKey(group.ToString()))
							{
								if(!userData.u_story_love_episode[cardInfoM(cardid_).chara_id.ToString() ][group.ToString()].ContainsKey(k_))
								{
									if(userData.u_story_love_episode[cardInfoM(cardid_).chara_id.ToString()][group.ToString()].ContainsKey((ushort.Parse(k_) - 1).ToString() ))
									{
										//エピソードを必ず一つづつ飛んでいくことを確認
										if(userData.u_story_love_episode[cardInfoM(cardid_).chara_id.ToString()][group.ToString()][(ushort.Parse(k_) - 1).ToString()].clear_flag == (byte)1)
										{
											// The next episode after a cleared one is returned as
											// row k_ itself.
											ret = lowFrequencyData.m_story_love_episode[cardInfoM(cardid_).chara_id.ToString()][group.ToString()][k_];
										}
									}
									else
									{
										// Unlike the branch above, this returns episode "1" rather
										// than k_ when the previous episode has no record.
										ret = lowFrequencyData.m_story_love_episode[cardInfoM(cardid_).chara_id.ToString()][group.ToString()]["1"];
									}
								}
							}
							else
							{
								// The user has no record for this group, so the group's first
								// episode "1" is reported.
								ret = lowFrequencyData.m_story_love_episode[cardInfoM(cardid_).chara_id.ToString()][group.ToString()]["1"];
							}
						}
						else
						{
							// The user has no record for this character, so episode "1" of the
							// found group is reported.
							ret = lowFrequencyData.m_story_love_episode[cardInfoM(cardid_).chara_id.ToString()][group.ToString()]["1"];
						}
					}
				});
			}
			
			// If several episodes qualify, the one assigned last during the key scan is returned.
			return ret;
		}
	}
}

/*
 * Implements three nested parts of the in-game scene: the tour event's scoring and result
 * handling, a helper that sends the result or LP-use request to the server, and the timing-adjust
 * mode. InGameEventTour sends effects for its fixed element to tour objects and adds points as
 * they fire. Before sending it writes event_point and unit HP into _submitServer.result, and after
 * the response it fills the shared ResultRapData and EventRapData with points, rewards, story text
 * and tour map state. InGameSubmitServer must get init before execSubmit is polled each frame; its
 * iterator waits on NetworkManager and sets success, or isAbort from error windows.
 * InGameTimingAdjust is a per-frame state machine on _adjustStep that averages tap offsets against
 * a metronome into a delay and replays notes shifted by it.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Scenes.Common;
using Common;
using Common.Data;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network.Request;


using Common.RapData;
using Common.Util;
using Scenes.InGame;
using System.Collections;


namespace Scenes.InGame
{
  public partial class InGameMain
  {
    #region // INGAME

    //-------------------------------------------------------------------------
    //  iチュウ
    //-------------------------------------------------------------------------
    private partial class InGameEventTour : InGameEventBoost
    {
      /// <summary>
      /// Only the element whose id equals _fixElementIdx gets tour handling; every other id goes
      /// straight to the base effect. For the fixed element the point counter is raised by boost_
      /// whichever effect is shown, so the option setting changes only the visuals, never the
      /// score.
      /// </summary>
      protected override void SetEventEffect( int index_ , int id_ , bool event_ , int boost_ )
      {
        if( id_ != _fixElementIdx )
        {
          base.SetEventEffect( index_ , id_ , event_ , boost_ );
        }
        else
        {
          // チャージイベント エフェクト　無し
          if( Scenes.Common.DataManager.optionData.liveEventEffectSetting == 0 )
          {
            // With liveEventEffectSetting 0 the tour-specific effect for this slot is advanced
            // instead of the base effect.
            _objectTourEffect[ index_ ].increment();
          }
          else
          {
            base.SetEventEffect( index_ , id_ , event_ , boost_ );
          }
          // スコアアップ
          _pointClass.countUp( boost_ );
        }
      }
      
      /// <summary>
      /// Other effects at this position are played through the tour effect objects, indexed the
      /// same way as SetEventEffect.
      /// </summary>
      protected override void PlayOtherEffect( int position_ )
      {
        _objectTourEffect[ position_ ].playEffect();
      }
      
      /// <summary>
      /// Looping counterpart of SetEventEffect: the fixed element toggles the tour loop object when
      /// the effect setting is 0, and other elements always use the base loop.
      /// </summary>
      protected override void SetEventEffectLoop( int idx_ , int elements_ , bool event_ , int boost_ , bool active_ )
      {
        if( elements_ != _fixElementIdx )
        {
          base.SetEventEffectLoop( idx_ , elements_ , event_ , boost_ , active_ );
        }
        else
        {
          // サブアクション エフェクト　無し
          if( Scenes.Common.DataManager.optionData.liveEventEffectSetting == 0 )
          {
            _objectTourLoopEffect[ idx_ ].SetActive( active_ );
          }
          else
          {
            base.SetEventEffectLoop( idx_ , elements_ , event_ , boost_ , active_ );
          }
          // Points are added only when the loop is switched on, so switching it off never counts a
          // second time.
          if( active_ )
          {
            _pointClass.countUp( boost_ );
          }
        }
      }

      /// <summary>
      /// After the base group-skill animation, the toughness gauge is first lowered by the skill
      /// and then raised by the amount _gskm derives from the current toughness; the order matters
      /// because the second value is read from InGameRapData.toughness.
      /// </summary>
      protected override void PlayGropSkillAnimation()
      {
        base.PlayGropSkillAnimation();

        _toughnessGauge.calcToughnessDownSkill();
        _toughnessGauge.countUp( _gskm.skillToughnessAgain( global::Common.RapData.InGameRapData.toughness ) );
      }

      /// <summary>
      /// Builds the event point total that is sent to the server and stores its breakdown for the
      /// result screen; it has to run before the result request is submitted because it writes into
      /// _submitServer.result.
      /// </summary>
      protected override void SetEventResultValue()
      {
        // ポイント処理
        uint eventPoint     = 0;
        // Point values live in separately named fields of EventTourInfoData, so they are read by
        // reflection using names built at run time.
        Type type           = typeof( EventTourInfoData );
        // The base point field is chosen by the difficulty detail of the song being played,
        // appended as a padded string to "base_event_point_".
        string dataKeyName  = "base_event_point_" + Scenes.Common.Util.padByte2Str( global::Common.RapData.InGameRapData.outside.musicDifficultyData.difficulty_detail , 1 );
        // The base point is then scaled by baseRate as a percentage and rounded up: for example
        // 101 points at a rate of 150 gives 151.5, stored as 152, while 100 at 150 gives exactly
        // 150.
        uint musicEventPoint= (uint)type.GetField( dataKeyName ).GetValue( global::Common.RapData.EventRapData.tourInfoData );
        //是直すのは巨大なので+0.5で四捨五入ではなくCEIL
        musicEventPoint           = (uint)Scenes.Common.Util.manualCeil( musicEventPoint * ( global::Common.RapData.EventRapData.tourInGameData.baseRate / 100d ) );

        // Stays 0 when the score reaches none of the bonus thresholds.
        uint scorePoint     = 0;
        string scoreKey     = string.Empty;
        // Tiers are checked from 10 down to 1 and the loop stops at the first threshold the score
        // reaches, so the highest qualifying tier wins; for example with starts of 500000 at tier
        // 3 and 800000 at tier 4, a score of 600000 skips tier 4 and takes tier 3's bonus.
        for( int i = 10 ; i > 0 ; i-- )
        {
          scoreKey  = Scenes.Common.Util.padInt2Str( i , 1 );
          // A null threshold is treated as int.MaxValue, so an unset tier can never be reached.
          if( _scoreGauge.currentScore >= ( (int?)type.GetField( "score_bonus_start_" + scoreKey ).GetValue( global::Common.RapData.EventRapData.tourInfoData ) ?? int.MaxValue ) )
          {
            // A null bonus for a reached tier counts as 0 points.
            scorePoint = (uint)( (int?)type.GetField( "score_bonus_point_" + scoreKey ).GetValue( global::Common.RapData.EventRapData.tourInfoData ) ?? 0 );
            break;
          }
        }

        // Total sent is base plus score bonus plus the touch points collected by _pointClass
        // during play; for example 152 + 30 + 45 sends 197.
        eventPoint  = musicEventPoint + scorePoint + (uint)_pointClass.touchPoint;
        _submitServer.result.event_point  = eventPoint;
        // The remaining toughness is sent as the tour unit's HP.
        _submitServer.result.event_tour_unit_hp = (uint)_toughnessGauge.toughness;

        // ゲージ更新
        global::Common.RapData.ResultRapData.EventResultTourData tourData = new global::Common.RapData.ResultRapData.EventResultTourData();
        // The three parts are stored separately in ResultRapData.data.tour so the result screen
        // can show the breakdown; SetEventResultResponse later adds to this same object.
        tourData.basePoint      = (int)musicEventPoint;
        tourData.touchPoint     = _pointClass.touchPoint;
        tourData.scorePoint     = (int)scorePoint;
        global::Common.RapData.ResultRapData.data.tour = tourData;
      }

      /// <summary>
      /// Reads the server response after submission and fills result and event state for the result
      /// screen and the tour map; it relies on ResultRapData.data.tour having been created by
      /// SetEventResultValue.
      /// </summary>
      protected override void SetEventResultResponse()
      {
        // playMode and eventId are the string keys used to index the per-mode and per-event
        // dictionaries in the response.
        string playMode     = Scenes.Common.Util.padByte2Str( Scenes.Common.ConstManager.kEventTour , 1 );
        string eventId      = Scenes.Common.Util.padUShort2Str( global::Common.RapData.InGameRapData.eventId ?? 0, 1 );

        // An empty u_event_point makes the else branch switch the result to the default event type
        // and flag it as coming from an ended event.
        if( _submitServer.responseResult.u_event_point.Count > 0 )
        {
          // データ設定
          global::Common.RapData.ResultRapData.EventResultTourData tourData = global::Common.RapData.ResultRapData.data.tour;

          // getPoint and eventPoint come straight from the response; set() is called on the tour
          // data right after they are assigned.
          tourData.getPoint         = (int)_submitServer.responseResult.get_event_point;
          tourData.eventPoint       = (int)_submitServer.responseResult.boost_event_point;
          tourData.set();

          // 直前のポイントを格納 :この前のデータ設定しようかと思いましたけど、先にクリアイベント　ポイントいったん取らなくてはなりませんので、ここで入力させていただきます。
          uint beforePoint          = _submitServer.responseResult.u_event_point[playMode][eventId].tour_clear_event_point;
          // The gauge total is the user's event points minus the points already counted at tour
          // clear; for example 12000 total with 9000 at clear gives 3000. Both values are
          // unsigned.
          tourData.totalPoint       = _submitServer.responseResult.u_event_point[playMode][eventId].event_point - beforePoint;

          // クリア報酬を作成
          global::Common.RapData.EventRapData.tourClearReward.clear();
          // The clear reward record is reset each time and starts from the points held at tour
          // clear.
          global::Common.RapData.EventRapData.tourClearReward.point = beforePoint;

          // 報酬取得ポイントを超えているか判定する
          tourData.pointList.Add((int)tourData.totalPoint);

          // GetEventReward fills rewardDatas with rewards reached by totalPoint and sets
          // nextReward, both passed by reference.
          List<global::Common.Data.Server.EventPointRewardData> rewardDatas = new List<global::Common.Data.Server.EventPointRewardData>();
          EventPointRewardData nextReward = null;
          GetEventReward( playMode , eventId , tourData.totalPoint , ref rewardDatas , ref nextReward );

          tourData.getRewardData = rewardDatas;
          tourData.nextReward = nextReward;

          // ストーリーを解放されているか判定する
          tourData.storyOpen        = string.Empty;
          // One builder is shared by the story text here and, after clearing, by the clear story
          // text below.
          StringBuilder orString    = new StringBuilder();
          // Story text is built only when the response lists newly opened event story episodes.
          if( _submitServer.responseResult.u_story_event_episode.Count > 0 )
          {
            // レスポンス情報から格納する
            IEnumerable<global::Common.Data.Server.Common.UserEventStoryData> tIcollection = _submitServer.responseResult.u_story_event_episode[global::Common.RapData.EventRapData.tourInfoData.story_event_id.ToString()].Values.OrderBy( re => re.story_event_episode_id );
            // Each opened episode, in ascending episode id order, adds one line made from this
            // localized template with the id put in.
            string appendText = Scenes.Common.StringIchuManager.getString( LSE.enStr.Result_Result_Event_Festa_BeltWindow );
            foreach( global::Common.Data.Server.Common.UserEventStoryData d in tIcollection )
            {
              orString.AppendLine( Scenes.Common.Util.replaceMulti(  appendText , Scenes.Common.Util.padByte2Str( d.story_event_episode_id ) ) );
            }

            // The last AppendLine leaves a trailing newline, which is cut off by removing
            // Environment.NewLine's length from the end.
            string tmpStr = orString.ToString();
            tourData.storyOpen  = tmpStr.Substring( 0 , tmpStr.Length - System.Environment.NewLine.Length );
          }

          // 最終か確認する
          uint bakCheckInPoint = tourData.totalPoint; // 宝城最終以外のクリアゲージを退避
          // bakCheckInPoint keeps totalPoint for the gauge update at the end, which runs for both
          // branches; the final tour branch also creates rewards, a synthetic song entry and clear
          // counts, while the other branch only sets the map to its animation state.
          if( global::Common.RapData.EventRapData.tourIsEndFinal  )
          {
            // 順位報酬を格納
            global::Common.RapData.EventRapData.tourRankReward = new List<global::Common.Data.Server.Common.ItemList>();
            // The rank reward list is always replaced with a new one, and stays empty when the
            // all-S-clear info has no item list; items are added in seq order.
            if( _submitServer.responseResult.event_tour_all_s_clear_reward_event_info.get_item_list != null )
            {
              IEnumerable<global::Common.Data.Server.Common.ItemList> items = _submitServer.responseResult.event_tour_all_s_clear_reward_event_info.get_item_list.Values.OrderBy( re => re.seq );
              foreach( global::Common.Data.Server.Common.ItemList tItem in items )
              {
                global::Common.RapData.EventRapData.tourRankReward.Add( tItem );
              }
            }

            // サーバーから来ているヒットポイントも更新しておく（リザルト報酬付与チェックに利用する） 
            global::Common.RapData.EventRapData.tourEndData.u_event_tour_start.unit_remaining_hp = (uint)_toughnessGauge.toughness;
            // ゲームに行く直前のデータを仮作成
            IEnumerable<global::Common.Data.Server.EventTourData.EventTourSongInfo> toursongDataArray = global::Common.RapData.EventRapData.tourEndData.u_event_tour_song.Values.OrderByDescending( re => re.event_tour_song_no );
            // The song list is sorted by song number descending, so the first entry is the last
            // song of the tour.
            global::Common.Data.Server.EventTourData.EventTourSongInfo tempData = Scenes.Common.Util.GetEnumeratorFirst( toursongDataArray.GetEnumerator() );
            global::Common.Data.Server.EventTourData.EventTourSongInfo inWinData = new EventTourData.EventTourSongInfo();
            // A new song entry numbered one past the last, for example 5 after song 4, stands for
            // the song just finished, and is added under its padded number key.
            inWinData.event_tour_song_no = (byte)( tempData.event_tour_song_no + 1 );

            string songNoKey = Scenes.Common.Util.padByte2Str( inWinData.event_tour_song_no );
            // Add throws if an entry for that song number key already exists.
            global::Common.RapData.EventRapData.tourEndData.u_event_tour_song.Add( songNoKey , inWinData );
            global::Common.Data.Server.EventTourData.EventTourSongInfo data = global::Common.RapData.EventRapData.tourEndData.u_event_tour_song[ songNoKey ];
            // The entry receives the total rank from the result data, or 0 when none is set.
            data.total_rank           = (byte)( global::Common.RapData.ResultRapData.data.totalRank ?? 0 );
 
            // ゲージ更新
            global::Common.RapData.EventRapData.tourMapState = Event.Event.kTourMapStateClear;

            // クリアポイント報酬を格納
            if( _submitServer.responseResult.tour_clear_event_point_reward_event_info.Count > 0 )
            {
              // Clear point rewards are looked up in the local reward table by padded reward id;
              // ids the table does not contain are skipped.
              Dictionary<string , EventPointRewardData> resultData = Scenes.Common.Util.GetEventPointRewardData( playMode , eventId );
              // Reward ids from the response are processed in ascending order.
              IEnumerable<ushort> keyArray = _submitServer.responseResult.tour_clear_event_point_reward_event_info.Values.OrderBy( re => re.event_point_reward_id ).Select( re => re.event_point_reward_id );
              foreach( ushort key in keyArray )
              {
                songNoKey = Scenes.Common.Util.padUShort2Str( key );
                if( resultData.ContainsKey( songNoKey ) )
                {
                  global::Common.RapData.EventRapData.tourClearReward.clearReward.Add( resultData[ songNoKey ] );
                }
              }
            }

            // クリアストーリー情報を格納
            if( _submitServer.responseResult.u_story_event_episode_tour_clear.Count > 0 )
            {
              // The shared builder is emptied first so the clear story text does not include the
              // opened story lines built above.
              orString.Remove( 0 , orString.Length );
              IEnumerable<global::Common.Data.Server.Common.UserEventStoryData> tIcollection = _submitServer.responseResult.u_story_event_episode_tour_clear[global::Common.RapData.EventRapData.tourInfoData.story_event_id.ToString()].Values.OrderBy( re => re.story_event_episode_id );
              string appendText = Scenes.Common.StringIchuManager.getString( LSE.enStr.Result_Result_Event_Festa_BeltWindow );
              foreach( global::Common.Data.Server.Common.UserEventStoryData d in tIcollection )
              {
                orString.AppendLine( Scenes.Common.Util.replaceMulti( appendText , Scenes.Common.Util.padByte2Str( d.story_event_episode_id ) ) );
              }

              string tmpStr = orString.ToString();
              // As above, the trailing newline from the last AppendLine is removed before storing
              // the clear story text.
              global::Common.RapData.EventRapData.tourClearReward.clearStory = tmpStr.Substring( 0 , tmpStr.Length - System.Environment.NewLine.Length );
            }

            // 連続クリア報酬情報を格納
            if( _submitServer.responseResult.event_tour_clear_count_reward_event_info.Count > 0 )
            {
              // Clears the shared builder, which this block does not use afterwards.
              orString.Remove( 0 , orString.Length );
              IEnumerable<global::Common.Data.Server.EventTourClearReward> tIcollection = _submitServer.responseResult.event_tour_clear_count_reward_event_info.Values.OrderBy( re => re.event_point_reward_id );
              // Clear count rewards are rebuilt from scratch, adding every item of each reward in
              // ascending reward id order.
              global::Common.RapData.EventRapData.tourClearCountReward = new List<global::Common.Data.Server.Common.ItemList>();
              foreach( global::Common.Data.Server.EventTourClearReward d in tIcollection )
              {
                // Items inside one reward are added in the order the dictionary returns them.
                global::Common.RapData.EventRapData.tourClearCountReward.AddRange( d.info.get_item_list.Values );
              }
            }

            // レスポンスで利用してるのに何故かcheckDataには含まれていないので、仕方なくマニュアル実装
            if( !Scenes.Common.DataManager.basicInfoData.user.u_event_tour_clear_count.ContainsKey( eventId ) )
            {
              // The user data may have no clear count entry for this event yet, so one is created
              // with the event id before the count is copied from the response.
              EventTourClearCountInfo eventTourClearCount = new EventTourClearCountInfo();
              eventTourClearCount.event_id = global::Common.RapData.InGameRapData.eventId ?? 0;

              Scenes.Common.DataManager.basicInfoData.user.u_event_tour_clear_count.Add( eventId , eventTourClearCount );
            }
            // The response must contain a clear count entry for eventId, otherwise the indexer
            // throws.
            Scenes.Common.DataManager.basicInfoData.user.u_event_tour_clear_count[ eventId ].tour_clear_count = _submitServer.responseResult.u_event_tour_clear_count[ eventId ].tour_clear_count;
          }
          else
          {
            // Not the final stage, so the tour map plays its progress animation instead of the
            // clear state.
            global::Common.RapData.EventRapData.tourMapState = Event.Event.kTourMapStateAnimation;
          }

          // ゲージ更新
          Event.Event.updateElementData( bakCheckInPoint , global::Common.RapData.InGameRapData.eventId ?? 0 , global::Common.RapData.EventRapData.tourIsEndFinal ? "1" : "0" );
        }
        else
        {
          // With no event points returned, the result screen is switched to the default event type
          // and marked as coming from an ended event.
          global::Common.RapData.ResultRapData.data.eventType = Scenes.Common.ConstManager.kEventDefault;
          global::Common.RapData.ResultRapData.isFromEventEnd = true;
        }
      }
    }

    //-------------------------------------------------------------------------
    //  サーバー送信
    //-------------------------------------------------------------------------
    private class InGameSubmitServer
    {
      #region // TYPE

      /// <summary>
      /// Selects which request init prepares: the in-game result submission or the LP spend at game
      /// start.
      /// </summary>
      public enum eType
      {
        kResult = 0
        , kUseLp
      }


      /// <summary>
      /// States yielded by the submit iterators: kWait while the request is in flight, then
      /// kSuccess or kFaild as the final value.
      /// </summary>
      private enum response
      {
        kFaild = 0
        , kSuccess
        , kWait
      }

      #endregion

      //-----------------------------------------------------
      // PUBLIC
      //-----------------------------------------------------

      public bool success
      {
        // True only after a success callback ran; init resets it to false.
        get;
        private set;
      }

      //リザルト送信データ
      public InGameResultRequestData result
      {
        get;
        set;
      }

      //LP消費送信データ
      public InGameUseLpData useLp
      {
        get;
        set;
      }


      //リザルト通信結果データ
      public InGameResultData responseResult
      {
        get;
        private set;
      }

      /// <summary>
      /// Set by the error handlers when the user must leave the game; it is not cleared by init.
      /// </summary>
      public bool isAbort
      {
        get;
        set;
      }

      /// <summary>
      /// Must be called before execSubmit, which steps _ratorSubmit without a null check; it also
      /// creates a fresh request payload for the caller to fill before polling.
      /// </summary>
      public void init( eType type_ )
      {
        // An eType value outside the two cases leaves the iterator null.
        _ratorSubmit = null;
        switch( type_ )
        {
          case eType.kResult:
            // The iterator method body does not run until the first MoveNext in execSubmit, so
            // result can still be filled after init returns.
            _ratorSubmit = SubmitInGameResult();
            result  = new InGameResultRequestData();
            break;
          case eType.kUseLp:
            _ratorSubmit = SubmitInGameStart();
            useLp = new InGameUseLpData();
            break;
        }
        // Both flags are reset so a previous submission's outcome does not carry over.
        _seqEnd       = false;
        success       = false;
      }

      /// <summary>
      /// Polled once per frame; returns true once the iterator yields a final state other than
      /// kWait, or once the default error action has set _seqEnd.
      /// </summary>
      public bool execSubmit()
      {
        // Each call advances the request by one step; after the final value has been yielded,
        // _seqEnd is already true, so later calls keep returning true.
        if( _ratorSubmit.MoveNext() && _ratorSubmit.Current != response.kWait )
        {
          _seqEnd = true;
        }

        return _seqEnd;
      }

      /// <summary>
      /// Completion flag that can also be set directly by the default error action.
      /// </summary>
      private bool _seqEnd = false;
      /// <summary>
      /// The running submit iterator created by init.
      /// </summary>
      private IEnumerator<response> _ratorSubmit;

      /// <summary>
      /// Shows the connecting indicator, sends the result request and yields kWait until
      /// NetworkManager is no longer active, then yields kSuccess if the callback ran and kFaild
      /// otherwise.
      /// </summary>
      private IEnumerator<response> SubmitInGameResult()
      {
        // The indicator is turned off only after the wait loop ends, so it stays visible through
        // error windows and retries.
        Scenes.Common.LoadingCtlManager.connectingDraw( true );
        response res                    = response.kFaild;
        inGameResultRequest nData       = new inGameResultRequest( result );

        // The success callback stores the response for SetEventResultResponse and ends the network
        // session, which lets the wait loop below exit.
        Scenes.Common.NetworkManager.inGameResultAccess( nData,
          success_ =>
          {
            responseResult  = success_;
            success         = true;
            res             = response.kSuccess;
            Scenes.Common.NetworkManager.end();
          }
          , RequestErrorHandleAction
        );

        // Error paths that call NetworkManager.end also end this loop, leaving res at kFaild.
        while( Scenes.Common.NetworkManager.isNetworkActive() )    // リクエスト処理中待機
        {
          yield return response.kWait;
        }

        // Hides the indicator once the network is no longer active.
        Scenes.Common.LoadingCtlManager.connectingDraw( false );
        // Final state read by execSubmit to finish the sequence.
        yield return res;
      }

      /// <summary>
      /// Same flow as SubmitInGameResult, but spends LP before play starts.
      /// </summary>
      private IEnumerator<response> SubmitInGameStart()
      {
        Scenes.Common.LoadingCtlManager.connectingDraw( true );
        response res                      = response.kFaild;
        inGameStartUseLp nData            = new inGameStartUseLp( useLp );

        // On success the spent LP is applied to local user data and the request hash returned by
        // the server is stored in InGameRapData for later requests.
        Scenes.Common.NetworkManager.inGameStartUseLpAccess( nData,
          success_ =>
          {
            // ライフ更新
            Scenes.Common.DataManager.ingameLpSub( success_.u_status );
            // リクエストハッシュ格納
            global::Common.RapData.InGameRapData.requestHash = success_.hash;

            // Marks the LP spend successful and sets the final state to kSuccess.
            success           = true;
            res               = response.kSuccess;
            Scenes.Common.NetworkManager.end();
          }
          , RequestErrorHandleAction
        );

        // Waits like the result submission until the request finishes or an error path ends the
        // network.
        while( Scenes.Common.NetworkManager.isNetworkActive() )    // リクエスト処理中待機
        {
          yield return response.kWait;
        }

        Scenes.Common.LoadingCtlManager.connectingDraw( false );
        yield return res;
      }

      //-----------------------------------------------------
      // PROTECTED
      //-----------------------------------------------------
      protected void RequestErrorHandleAction( ErrorObject e_ )
      {
        // Chosen by the error action below and passed to the error window as its retry button
        // handler.
        Action retryAction;
        // リアルタイム判定済対読了アクション
        if( e_.errorType == Scenes.Common.ConstManager.kNetworkStatusCode551 )
        {
          // Status 551 gets its own error window: when it closes, the game is aborted and the
          // network session ended.
          Scenes.Common.ErrorManager.openErrorWindow( e_ ,null , null , null , () =>
          {
            isAbort = true;
            Scenes.Common.NetworkManager.end();
          } );
          return;
        }

        // Other errors are mapped by ErrorManager to an action that decides what the window's
        // button does.
        switch( Scenes.Common.ErrorManager.errorAction( e_ ) )
        {
          case Scenes.Common.ConstManager.kErrorActionTitleReturn:
            retryAction = () =>
            {
              isAbort = true;
              Scenes.Common.NetworkManager.end();
            };
            break;
          // Reconnection retries the request without ending the network session, so the wait loop
          // in the submit iterator keeps yielding kWait.
          case Scenes.Common.ConstManager.kErrorActionReconnection:
            retryAction = () =>
            {
              Scenes.Common.NetworkManager.retryIdentity();
            };
            break;

          // Any other action ends the sequence as a failure: _seqEnd makes execSubmit return true
          // and success stays false.
          default:
            retryAction = () =>
            {
              _seqEnd           = true;
              Scenes.Common.NetworkManager.end();
            };
            break;
        }
        Scenes.Common.ErrorManager.openErrorWindow( e_ , retryAction , null , null , null  );
      }
    }

    //-------------------------------------------------------------------------
    //  調整
    //-------------------------------------------------------------------------
    private partial class InGameTimingAdjust : InGameInheritance , IInGameMain
    {
      /// <summary>
      /// Cue names used for the metronome or test song, and for the loop played when retrying
      /// without the interface.
      /// </summary>
      private const string _kNamePlayName     = "1";
      private const string _kNamePlayNameLoop = "2";

      /// <summary>
      /// Extra seconds allowed after the song length before the adjust play ends and the result
      /// window opens.
      /// </summary>
      private const float _kStartSpaceTime    = 2f;
      /// <summary>
      /// Metronome interval constant; it is not read anywhere in this class.
      /// </summary>
      private const float _kMetoroSpaceTime   = 0.5f;
      /// <summary>
      /// Expected spacing between metronome taps: tap n is measured against n times 2 seconds.
      /// </summary>
      private const float _kMetoroPushTime    = 2f;
      private const float _kMetoroTouchLimit  = 8.3f;  //最後の音までに計測終了するためのアレ

      /// <summary>
      /// Only the first four taps are recorded; more taps before the limit time fail the
      /// measurement.
      /// </summary>
      private const int _kTouchMax = 4;

      /// <summary>
      /// Passed to the result window's init; only init sets it, to false.
      /// </summary>
      private bool _isStart = false;
      /// <summary>
      /// True once the game interface has been played in, so kConfirm plays it only once and kRetry
      /// picks between playing it out and restarting the loop cue.
      /// </summary>
      private bool _isUI = false;
      /// <summary>
      /// True once the song has been unpaused in the current adjust play.
      /// </summary>
      private bool _isCutPlay = false;

      /// <summary>
      /// Current state of the per-frame state machine in update; kNone idles until a callback moves
      /// it on.
      /// </summary>
      private eAdjustStep _adjustStep     = eAdjustStep.kPrepare;
      private List<ObjectPlayAnimator> _adjustInterface;
      private ObjectPlayAnimator _adjustKuma;
      private ObjectPlayAnimator _adjustTouchScreen;
      private ObjectPlayAnimator _adjustTapArea;
      private UILabel _adjustKumaText;

      /// <summary>
      /// Iterator advanced once per frame while in the kRator step.
      /// </summary>
      private IEnumerator<bool> _rator;
      private IEnumerator<bool> _ratorSub;

      private MoveObjectInputTimingAdjust _moveObjectInputAdjust;
      private ObjectHide _adjustTouchScreenHide;
      /// <summary>
      /// Offset in seconds of each recorded tap from its expected time; null entries are skipped
      /// when averaging.
      /// </summary>
      private float?[] _aryTouchTime;
      /// <summary>
      /// Averaged tap offset in seconds, clamped to between -1 and 1, used to shift notes during
      /// the adjust play.
      /// </summary>
      private float _delayAveTime           = 0f;

      private InGameTimingAdjustWindow _window;

      /// <summary>
      /// Loads the Title and Etc string categories needed by the labels and windows this mode
      /// shows, and restarts the state machine at kPrepare.
      /// </summary>
      public override void init()
      {
        StringIchuManager.loadCategory( LSE.enCategory.Title );
        StringIchuManager.loadCategory( LSE.enCategory.Etc );

        _adjustStep = eAdjustStep.kPrepare;
        _isStart    = false;
      }

      // 更新
      public override void update()
      {
        // Each frame runs the work of the current step only; steps move on by setting _adjustStep
        // here, in fade callbacks or through SetRator.
        switch( _adjustStep )
        {
          // 準備処理
          case eAdjustStep.kPrepare:
            SetPrepare();
            break;

          // 初期化後処理
          case eAdjustStep.kInit:
            AfterInit();
            break;

          // フェードアウト(暗転時に初期化する)
          case eAdjustStep.kFade:
            // The fade waits until a SoundManager instance exists, because its callback sets up
            // the cue sheet.
            if( SoundManager.instance != null )
            {
              // The stage is set up while the screen is white; the callback either starts the
              // metronome flow or opens the result window with the saved adjustment value.
              FadeManager.whiteFadeIn( () =>
              {
                _cuesheet.volume( 1 );
                // The cue length of the metronome song limits both the measurement and the adjust
                // play.
                _playTime               = _cuesheet.cueLength( _kNamePlayName );
                // isMoveAdjust starts the measurement flow directly; otherwise the saved option
                // value is shown in the window first.
                if( global::Common.RapData.MenuRapData.isMoveAdjust )
                {
                  SetRator( RatorStart( true ) );
                }
                else
                {
                  _window.init( (float)DataManager.optionData.inGameAdjust , _isStart );
                  _adjustStep             = eAdjustStep.kResult;
                }
              } , 1f );

              LoadingCtlManager.nowLoadingDraw( false );
              // kNone stops update from starting the fade again each frame while it runs.
              _adjustStep = eAdjustStep.kNone;
            }
            break;

          // メトロノーム処理
          case eAdjustStep.kPlayMetor:
            // Measurement ends when the metronome cue finishes playing or the elapsed time reaches
            // its length.
            if( _cuesheet.getPlayerState() == CriAtomExPlayer.Status.PlayEnd
                || GetTotalSeconds() >=  _playTime  )
            {
              _cuesheet.stop();

              // タップの平均計算
              float totalTouchTime    = 0f;
              float totalCount        = 0f;
              // Only recorded, non-zero offsets count toward the average; for example 0.12, -0.05,
              // 0.08 and 0 give 0.15 / 3 = 0.05.
              for( int i=0, end=_aryTouchTime.Length ; i<end ; i++ )
              {
                if( _aryTouchTime[i] != null )
                {
                  // Inside the non-null branch the null test is always false, so this is the same
                  // as a non-zero check.
                  if( _aryTouchTime[i] != 0f  || _aryTouchTime[i] == null )
                  {
                    totalTouchTime += (float)_aryTouchTime[i];
                    totalCount++;
                  }
                }
              }

              if( totalCount > 0 )
              {
                // Rounds the average to three decimals by formatting it as "0.000" and parsing it
                // back; with no counted taps the previous value is kept.
                _delayAveTime = float.Parse( ( totalTouchTime / totalCount ).ToString( "0.000" ) );
              }

              //1000分の1以上も盛るとか、ぎゃくにいみねーから制限するようにしようよー
              if(_delayAveTime < -1.000f)
                _delayAveTime = -1.000f;
              // The average is limited to one second either way, so a measured 1.4 becomes 1.000.
              if(_delayAveTime > 1.000f
                )
                _delayAveTime = 1.000f;

              // The measurement result is shown by the next iterator.
              SetRator( RatorMetroResult( ) );
            }     
            else if(_moveObjectInputAdjust.adjustUpdate())
            {
              // adjustUpdate reports a new tap; taps are numbered from 1, so tap n is stored at
              // index n - 1.
              if(_moveObjectInputAdjust.idx <= _kTouchMax)
              {
                float nowTime = (float)GetTotalSeconds();
                // Offset from the expected time n times 2 seconds: a third tap at 6.12 seconds
                // gives 0.12, and one at 5.95 gives -0.05.
                float subTime = nowTime - (float)(_moveObjectInputAdjust.idx * _kMetoroPushTime);
                // A tap sound is played at each of the first four recorded taps.
                _aryTouchTime[ _moveObjectInputAdjust.idx - 1] = subTime;
                _seAtom.Play(_kNamePlayName);
              }else{
                // A fifth or later tap before 8.3 seconds is treated as a failed measurement: the
                // failure text is shown, the song stops and the failure iterator runs.
                if(_kMetoroTouchLimit > GetTotalSeconds())
                {
                  _adjustKumaText.text = StringIchuManager.getString( LSE.enStr.Etc_Etc_TimingAdjustKuma03_Window );
                  _cuesheet.stop();
                  SetRator( RatorMetroFailed( ) );
                  _adjustStep = eAdjustStep.kRator;
                }
              }
            }
            break;

          // 調整中
          case eAdjustStep.kAdjustPlay:
            // The adjust play ends 2 seconds after the song length, then the result window opens
            // with the measured delay.
            if( GetTotalSeconds() >= _playTime + _kStartSpaceTime )
            {
              _window.init( _delayAveTime , _isStart );

              _cuesheet.stop();
              _adjustStep             = eAdjustStep.kResult;
              break;
            }

            // Elapsed time drives the note movement below; it is shifted by the delay before use.
            _keep.times = GetTotalSeconds(); // 経過時間取得

            // サウンド遅延調整
            if( _delayAveTime >= 0 )
            {
              // A non-negative delay starts the sound at once and resets the song clock a single
              // time, then moves the notes later by subtracting the delay each frame.
              if( !_isCutPlay )
              {
                _cuesheet.pause( false );   // サウンド開始
                InGameCommon.restart(); // 曲の再生時間をリセット
                _isCutPlay = true;
              }

              // For example with a delay of 0.05, notes are placed as if 0.05 seconds less time
              // had passed.
              _keep.times -= _delayAveTime;
            }
            else
            {
              // A negative delay leaves note time as is and holds the sound back until elapsed
              // time reaches the delay's size; with -0.2, sound starts at 0.2 seconds.
              if( !_isCutPlay && ( _keep.times + _delayAveTime >= 0 ) )
              {
                _cuesheet.pause( false );
                _isCutPlay = true;
              }
            }

            // Input is updated before moving objects so this frame's taps are judged against this
            // frame's positions.
            _moveObjectInput.update();  // 入力更新

            // オブジェクト移動処理
            for( _keep.i = 0 ; _keep.i < 4 ; _keep.i++ )
            {
              _moveObjectComprehension[ _keep.i ].run( _keep.times );
              _objectEffectList[ _keep.i ].playEffect();
              _objectJudgeList[ _keep.i ].playAnimation();
            }
            // Called once per frame, after all four lanes have been processed.
            _moveObjectIconManage.resetSame();

            break;

          // 結果表示
          case eAdjustStep.kResult:
            // execOpen returns true once the window has a choice; until then long presses keep
            // moving the slider.
            if( _window.execOpen() )
            {
              switch( _window.type )
              {
                // もう一度
                case InGameTimingAdjustWindow.retType.kConfirm:
                  MoveObjectReset();
                  // The game interface is played in only on the first test play.
                  if( !_isUI )
                  {
                    _gameInterface.playAll( 0 );
                    _isUI = true;
                  }
                  SetRator( RatorTestPlay()  );
                  break;

                // はなれる
                case InGameTimingAdjustWindow.retType.kRemove:
                  // ふぇーどあうとだね。
                  FadeManager.whiteFadeOut( () =>
                  {
                    global::Common.RapData.InGameRapData.classType    = ClassType.kDefault;
                    framework.fadeOutCut = true;
                    RemoveStage();
                    moveNextScene( "Etc" );
                  } , 1f );

                  // kNone keeps update idle while the fade-out runs to the scene change.
                  _adjustStep = eAdjustStep.kNone;
                  break;

                // もどる
                case InGameTimingAdjustWindow.retType.kRetry:
                  // Going back resets objects and either plays the interface out or, if it was
                  // never shown, restarts the looping cue, then measures again without the direct
                  // start.
                  MoveObjectReset();
                  // The interface is played out only if a test play showed it.
                  if( _isUI )
                  {
                    _gameInterface.playAll( 1 );
                  }
                  else
                  {
                    _cuesheet.play( _kNamePlayNameLoop , true );
                  }
                  SetRator( RatorStart( false ) );
                  break;

                // Any other window result leaves the state machine idle.
                default:
                  _adjustStep = eAdjustStep.kNone;
                  break;
              }
            }
            else
            {
              // ロングタップ処理
              if( _longPress )
              {
                // While the button stays held longer than one second, the slider moves one step
                // each frame in the held direction.
                if( _longWatch.Elapsed.TotalSeconds > 1 )
                {
                  _window.clickSliderBtn( _longPressDist );
                }
              }
            }
           
            break;

          // コルーチン呼び出し
          case eAdjustStep.kRator:
            // The active iterator advances one step per frame; its own code decides when to leave
            // this step.
            _rator.MoveNext();
            break;
        }
      }

      /// <summary>
      /// Runs the shared stage preparation, adds the timing-adjust monitor under the stage's
      /// monitor path, and moves the state machine to kInit.
      /// </summary>
      protected override void SetPrepare()
      {
        base.SetPrepare();

        // モニターを生成
        NGUITools.AddChild( GameObject.Find( _saManager.stagePath.linkMonitorPath ) , ResourceManager.load<GameObject>( "Data/UI/InGame/Monitor/Monitor_TimingAdjust" ) );

        // Advancing here keeps SetPrepare from running a second time on the next frame.
        _adjustStep   = eAdjustStep.kInit;
      }

      /// <summary>
      /// Long-press state read in the kResult step: whether a slider button is held, its direction,
      /// and the stopwatch timing the hold.
      /// </summary>
      private bool _longPress         = false;
      private bool _longPressDist     = false;
      private Stopwatch _longWatch    = null;
    }
    #endregion
  }
}

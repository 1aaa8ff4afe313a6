/*
 * Static helpers on the Event scene forward calls to the active event interface, draw the
 * background for each event scene type, read master and user event data, and load event atlases.
 * The nested EventBingo class runs the bingo event through the IEvent calls. subStart builds the
 * event data, panel manager, two sub-interfaces, window and server. subSceneInit fetches data from
 * the server on the first entry only and then shows the main interface. EventBingoServer picks one
 * of four request coroutines in init, and submit runs it. Request inputs and results are shared
 * through val.set and val.get, where cardData is keyed by place id.
 */
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.RapData;
using Common.Scroll;
using PrideRia;
using Scenes.Bg;
using Scenes.Common;
using Scenes.Menu;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FadeManager = Scenes.Common.FadeManager;

namespace Scenes.Event
{
  public partial class Event : SubMenuCommon
  {
    /********************************/
    public static void execOutClass( outClass type_ )
    {
      // The static entry points reach the scene only through _instance, so the call does nothing
      // when no Event scene exists.
      if ( _instance != null )
      { 
        // Only the tour scene type is handled. The cast through object to EventTour relies on
        // _interface being the tour interface whenever sceneType is tour.
        byte type = EventRapData.sceneType;
        switch( type )
        {
          case ConstManager.kEventSceneTypeTour:
            ( (EventTour)(object)_instance._interface ).positionMoveMap( type_ );
            break;
        }
      }
    }

    /********************************/
    public static void updateElementData( uint point_, ushort eventId_, string cf_ )
    {
      // Only a tour event records a result. A save data object keyed by the event id takes the
      // point and the cf_ string.
      if ( InGameRapData.eventType == ConstManager.kEventTour )
      {
        var data = new EventTour.EventTourSaveDataClass( eventId_ );
        data.updateTourResult( point_, cf_ );
      }
    }

    /********************************/
    public static void setBackground( byte sceneType_, bool live_ = false )
    {
      // The old background is cleared first so that only the new one is drawn. For a scene type
      // with no case, the background stays cleared, but draw is still called with the key.
      CommonBg.bgClear();

      switch( sceneType_ )
      {
        case ConstManager.kEventSceneTypeGrpFes:
          CommonBg.load( _kBackgroundNameKey, "MenuBg_3001" );
          break;

        case ConstManager.kEventSceneTypeJack:
          CommonBg.load( _kBackgroundNameKey, "MenuBg_4001" );
          break;

        case ConstManager.kEventSceneTypeTour:
        case ConstManager.kEventSceneTypeTourMap:
          // The tour map always uses MenuBg_6002. The tour uses MenuBg_6001 unless live_ is set.
          if ( sceneType_ == ConstManager.kEventSceneTypeTour && !live_ )
          {
            CommonBg.load( _kBackgroundNameKey, "MenuBg_6001" );
          }
          else
          {
            CommonBg.load( _kBackgroundNameKey, "MenuBg_6002" );
          }
          break;

        case ConstManager.kEventSceneTypeBingo:
          CommonBg.load( _kBackgroundNameKey, "MenuBg_7001" );
          break;

        case ConstManager.kEventSceneTypeElection:
          CommonBg.load( _kBackgroundNameKey, "MenuBg_8001" );
          break;
      }

      CommonBg.draw( _kBackgroundNameKey );
    }

    /********************************/
    public static bool isElectionOpen()
    {
      // The election counts as open when any master election entry has op_date at or before the
      // virtual now time. No end date is checked here.
      var time = TimeManager.virtualNowDate();
      var data = DataManager.basicInfoData.master.m_election.Values.Where( re => re.op_date <= time );
      
      return ( data.Count() > 0 );
    }

    /********************************/
    public static ushort getBingoViewCardId()
    {
      // Returns 0 when no scene instance exists. The cast assumes that the current interface is
      // EventBingo.
      ushort ret = 0;
      if ( _instance != null )
      { 
        ret = ( (EventBingo)(object)_instance._interface ).getViewCardId();
      }

      return ret;
    }

    /********************************/
    public static void setBingoMacaronPoint( uint red_, uint yellow_, uint blue_ )
    {
      // Does nothing without a scene instance. The bingo interface passes the points on only when
      // its main sub-interface is showing.
      if ( _instance != null )
      {
        ( (EventBingo)(object)_instance._interface ).setmacaronPoint( red_, yellow_, blue_ );
      }
    }

    /********************************/
    public static uint getEventPoint( string eventType_, string eventId_ )
    {
      // When the user has no entry for this type and id, GetUserEventPointData returns a new
      // default object instead of null.
      var data = Event.GetUserEventPointData( eventType_, eventId_ );
      return ( ( data == null ) ? 0 : data.event_point );
    }

    /********************************/
    public static void loadEventAtlas()
    {
      // Only the jack event loads an atlas here. The EventTimeManager type value is passed
      // straight to LoadEventAtlasTex.
      var type = EventTimeManager.getInstance().type;
      switch ( type )
      {
        case ConstManager.kEventJack:
          LoadEventAtlasTex( type );
          break;
      }
    }

    public static uint getJackConsumeFriendPt( byte difficulty_ )
    {  
      // The difficulty becomes the string key through Util.padByte2Str with width 1, and that key
      // selects the friend point cost entry in the jack config.
      return DataManager.basicInfoData.master.event_jack_config.consume_friend_point[ Util.padByte2Str( difficulty_, 1 ) ].friend_point;
    }

    public static string getJackFriendPtRateString()
    {
      // The stored rate is divided by 100 and formatted with "#.##", which shows at most two
      // decimals and no leading zero. For example, 150 gives "1.5" and 50 gives ".5".
      return ( DataManager.basicInfoData.master.event_jack_config.fp_event_point_rate / 100.0 ).ToString( "#.##" );
    }

    /********************************/
    private static ushort GetLastEventId<T>( Dictionary<string, T> data_ ) where T : EventDateInfo
    {
      T ret = null;
      ushort eventId = 0;

      // Keeps only events whose op_date has passed by virtual now and puts the newest first. The
      // first element is therefore the most recently started event.
      var range = from re in data_.Values where ( TimeManager.virtualNowDate() >= re.op_date ) orderby re.op_date descending select re;
      if ( range.Count() > 0 ) { ret = Util.GetEnumeratorFirst( range.GetEnumerator() ); }

      // Returns 0 when no event has started yet.
      if ( ret != null ) { eventId = ret.event_id; }
      return eventId;
    }

    /********************************/
    private static UserEventPointData GetUserEventPointData( string type_, string eventId_ )
    {
      // A fresh default object is returned when the user point table is null or lacks the type or
      // the event id, so callers never receive null. The table is nested, first by event type
      // string and then by event id string.
      var udata = new UserEventPointData();
      var upoint = DataManager.basicInfoData.user.u_event_point;
      if ( ( upoint != null ) && upoint.ContainsKey( type_ ) && upoint[ type_ ].ContainsKey( eventId_ ) )
      {
        udata = upoint[ type_ ][ eventId_ ];
      }
      return udata;
    }

    /********************************/
    private static void LoadEventAtlasTex( byte type_ )
    {
      // atlasName stays null for a type with no case, and that null is still passed to
      // TargetAtlasTexLoad.
      string atlasName = null;
      switch( type_ )
      {
        case ConstManager.kEventSceneTypeSign:
          atlasName = "Event_Sig";
          break;

        case ConstManager.kEventSceneTypeGrpFes:
          atlasName = "Event_Gf";
          break;

        case ConstManager.kEventSceneTypeJack:
          atlasName = "Event_Jc";
          break;

        case ConstManager.kEventSceneTypeTour:
          atlasName = "Event_Tu";
          break;

        case ConstManager.kEventSceneTypeElection:
          atlasName = "Election";
          break;

        case ConstManager.kEventSceneTypeBingo:
          atlasName = kAtlasNameBingo;
          break;
      }

      AtlasManager.TargetAtlasTexLoad( atlasName );
    }

    /***********************************************************/
    private partial class EventBingo : IEvent
    {
      /// <summary>
      /// Slot indexes into _interfaceList. The limit is the array length, so only the main and
      /// select slots exist.
      /// </summary>
      private int _kInterfaceIndexMain = 0;
      private int _kInterfaceIndexSelect = 1;
      private int _kInterfaceIndexLimit = 2;
      private IEventBingo[]         _interfaceList = null;
      /// <summary>
      /// The sub-interface that is showing now, set only by SetInterface. It is null until the
      /// first successful data fetch, which is why update checks it.
      /// </summary>
      private IEventBingo           _interface = null;
      private EventBingoWindow      _window = null;
      private EventBingoServer      _server = null;
      private EventBingoPanelManager _bingoPanel = null;
      private bool              _isMoveLive = false;
      /// <summary>
      /// Set true at the end of subSceneInit. Later entries then re-init the current interface
      /// instead of fetching again.
      /// </summary>
      private bool              _isInit = false;
      private bool              _isConditionsTypeTotalScore = false;
      private EventBingoInfoData _eventData = null;

      public Event main { get; set; }

      /********************************/
      public void subStart()
      { 
        this.main.menuCommon.fade = false;
        // Takes the current bingo event from the master table. Its event_id becomes
        // EventRapData.eventId, which the keys, the panel manager and the server all use below.
        this._eventData = this.main.GetEventData<EventBingoInfoData>( DataManager.basicInfoData.master.m_event_bingo );
        EventRapData.eventId = this._eventData.event_id;

        // Builds the string keys that the panel manager and the reward component use for this
        // event. A null event id becomes 0.
        this.main._keyEventType = Util.padByte2Str( 4, 1 );
        this.main._keyEventId = Util.padUShort2Str( EventRapData.eventId ?? 0, 1 );

        this._bingoPanel = new EventBingoPanelManager( this.main._isEventEnd, this.main._keyEventId );

        // Fills slot 0 with the main interface and slot 1 with the select interface. Each one is
        // awakened with main set to this.
        this._interfaceList = new IEventBingo[ this._kInterfaceIndexLimit ];
        this._interfaceList[ this._kInterfaceIndexMain   ] = this.GetInterfaceData<EventBingoMain>();
        this._interfaceList[ this._kInterfaceIndexSelect ] = this.GetInterfaceData<EventBingoSelect>();

        this._window = new EventBingoWindow();
        this._server = new EventBingoServer();

        // The server gets the event id. The window gets the reset coin cost, the web URL, and
        // references back to this class and to the server, so its actions can send requests.
        this._server.val.set.eventId = EventRapData.eventId ?? 0;
        this._window.necessaryCoins = this._eventData.reset_consume_coin;
        this._window.url = this._eventData.web_url;

        this._window.main = this;
        this._window.server = this._server;

        this._bingoPanel.setMemberAndRarityCondition();

        // The reward component is only awakened here. It is initialised in subSceneInit after the
        // fetch succeeds, using these keys.
        this.main._reward.awake();
      }

      /********************************/
      public IEnumerator subSceneInit()
      {
        this.main.ToggleTouch( true );
        this.main.PlayBGM();
        this.main._goTitle.SetActive( true );

        // Waits one frame after turning on touch, BGM and the title, then sets the title text and
        // the main character.
        yield return false;
        this.main.SetTitle( _kTItleNameBingo );
        this.main.MainCharacterChange( this._eventData.view_card_id );

        if ( !this._isInit )
        {
          this._server.init( EventBingoServer.eType.kGetData );
          // This must be set before submit, because the fetch success callback reads it and skips
          // storing card data when the event has ended.
          this._server.val.set.isEventEnd = this.main._isEventEnd;

          // Each submit call moves the request coroutine forward. The loop yields a frame until
          // submit reports that the request is finished.
          while( !this._server.submit() )
          {
            yield return false;
          }

          // On failure the scene returns to the title. _isInit stays false, so the next entry
          // tries the fetch again.
          if ( !this._server.success )
          {
            this.main.MoveTitle();
            yield break;
          }

          // Builds the panel textures from the cardData that the fetch stored, then makes the main
          // interface current, which also calls its init.
          this._bingoPanel.setBingoTexture( this._server.val.get.cardData );
          this.SetInterface( this._kInterfaceIndexMain );
          Event.setBackground( 5 );

          this.main._reward.init( this.main._keyEventType, this.main._keyEventId );
        }
        else
        {
          // Later entries reuse the fetched data and only re-init whichever interface was current.
          this._interface.init();
        }

        this.main.menuCommon.buttonActive( true );
        this._isInit = true;
      }

      /********************************/
      public void subDestory()
      {
        // Every interface in the list is destroyed, not only the current one.
        CommonBg.bgClear();

        for( int i = 0; i < this._interfaceList.Length; ++i )
        {
          this._interfaceList[ i ].destroy();
        }
      }

      /********************************/
      public void update()
      {
        if ( this._interface != null )
        {
          this._interface.update();
        }
      }

      /********************************/
      public IEnumerator subSceneTerminate()
      {
        // Hides the title. Without an active fade, the current interface's terminate coroutine is
        // stepped one frame at a time and then disposed by the using block.
        this.main._goTitle.SetActive( false );

        if ( !FadeManager.isFadeActive )
        {
          using ( var rator = this._interface.terminate() )
          {
            while( rator.MoveNext() )
            {
              yield return false;
            }
          }
        }
        else
        {
          // With a fade active, the panels play Out, and the character plays MoveOut only while
          // the reward is active. A frame passes before isAllAnmEnd is checked, so the animations
          // have started.
          this.main.PlayAnimation( this.main.menuCommon.statusPanel , "Out" );
          this.main.PlayAnimation( this.main.menuCommon.titlePanel  , "Out" );
          this.main.PlayAnimation( this.main.menuCommon.announcePanel , "Out" );

          if ( this.main._reward.isActive )
          {
            this.main.PlayAnimation( this.main.menuCommon.Charactor01, "MoveOut" );
          }

          yield return false;

          while( !this.main.isAllAnmEnd() )
          {
            yield return false;
          }
        
          // Reloads the leader card character with empty callbacks, then waits until resource
          // creation finishes before termination ends.
          this.main.menuCommon.character.loadingAsync( DataManager.leaderCardInfo.card_id, () =>
          {
          }, (e_) =>
          {
          });

          while( ResourceManager.isResourceCreate() )
          {
            yield return 0;
          }          
        }
      }

      /********************************/
      public void backButtonAcitonFunc()
      {
        // A false result from ToggleTouch ignores the back press. Otherwise the current interface
        // handles it.
        if ( !this.main.ToggleTouch( true ) )
        {
          return;
        }

        this._interface.backAction();
      }

      /********************************/
      public IEnumerator backInAnimation()
      {
        yield break;
      }

      /********************************/
      public ushort getViewCardId()
      {
        return this._eventData.view_card_id;
      }

      /********************************/
      public void setmacaronPoint( uint red_, uint yellow_, uint blue_ )
      {
        // Acts only when the main sub-interface is current, because only EventBingoMain takes the
        // points.
        if ( this._interface.Equals( this._interfaceList[ this._kInterfaceIndexMain ] ) )
        {
          ( (EventBingoMain)this._interface ).setMacaronPoint( red_, yellow_, blue_ );
        }
      }

      /********************************/
      private T GetInterfaceData<T>() where T : class, IEventBingo, new()
      {
        // Sets main and calls awake before the instance is stored. init runs later, each time
        // SetInterface selects it.
        T itf = new T();
        itf.main = this;
        itf.awake();

        return itf;
      }

      /********************************/
      private void SetInterface( int key_ )
      {
        // Every switch calls init again, even when switching to the same slot.
        this._interface = this._interfaceList[ key_ ]; 
        this._interface.init();
      }

      /***********************************************************/
      private class EventBingoServer : ServerConnectingBase
      {
        public enum eType
        {
          kGetData,
          kSetBingoData,
          kSendReset,
          kBingStepUp,
        }

        /********************************/
        public EventBingoServer()
        {
          // val is created here with an empty cardData, so SetBingCardData can add entries from
          // the first response onward.
          this.val = new EventBingoServerValue();
        }

        /********************************/
        public EventBingoServerValue val { get; set; }
        /// <summary>
        /// Shortcut to the fetched bingo data. It stays null until a kGetData request succeeds.
        /// </summary>
        public EventBingoData data { get { return this.val.get.data; } }

        /********************************/
        new public void init( eType type_ )
        {
          // Resets the base state and then chooses the coroutine that submit will run. The
          // coroutine is lazy, so values in val.set are read only once submit starts it.
          base.init();

          switch( type_ )
          {
            case eType.kGetData:
              this._ratorSubmit = this.RatorGetEventData();
              break;

            case eType.kSetBingoData:
              this._ratorSubmit = this.RatorSetEventData();
              break;

            case eType.kSendReset:
              this._ratorSubmit = this.RatorBingoReset();
              break;

            case eType.kBingStepUp:
              this._ratorSubmit = this.RatorBingoStepUp();
              break;
          }

          // conins is reset on every init. A reset request therefore needs its coin count set
          // after init and before submit.
          this.val.set.conins = 0;
        }

        /********************************/
        private IEnumerator<response> RatorGetEventData()
        {
          LoadingCtlManager.connectingDraw( true );
          // The result starts as kFaild and only the success callback changes it. An error handled
          // by RequestErrorHandleAction therefore leaves the request failed.
          var ret = response.kFaild;

          var act = new Action<EventBingoData>( (success_) =>
          {
            ret = response.kSuccess;

            this.val.get.data = success_;
            // When the event has ended, the fetch keeps the raw data but does not fill cardData.
            if ( !this.val.set.isEventEnd )
            {
              this.SetBingCardData( success_.u_event_bingo_card );
            }
          } );

          var req = new global::Common.Network.Request.eventBingoGetDataRequest( this.val.set.eventId );
          NetworkManager.eventBingoGetDataAccess( req, act, this.RequestErrorHandleAction );

          // Yields kWait while any network access is active. After that, the connecting indicator
          // is hidden and the final result is yielded.
          while( NetworkManager.isNetworkActive() )
          {
            yield return response.kWait;
          }

          LoadingCtlManager.connectingDraw( false );
          yield return ret;
        }

        /********************************/
        private IEnumerator<response> RatorSetEventData()
        {
          LoadingCtlManager.connectingDraw( true );
          var ret = response.kFaild;

          // venus and difficulty are ints in val.set but are sent as bytes, so only their low 8
          // bits reach the request.
          var req = new global::Common.Network.Request.eventBingoAdditionalRequest( this.val.set.eventId, (byte)this.val.set.venus, (byte)this.val.set.difficulty );
          var act = new Action<EventBingoCardDataSingle>( (success_) =>
          {
            ret = response.kSuccess;

            this.SetBingCardData( success_.u_event_bingo_card );
          } );

          NetworkManager.eventBingoAdditionalAccess( req, act, this.RequestErrorHandleAction );

          while( NetworkManager.isNetworkActive() )
          {
            yield return response.kWait;
          }

          LoadingCtlManager.connectingDraw( false );
          yield return ret;
        }

        /********************************/
        private IEnumerator<response> RatorBingoReset()
        {
          LoadingCtlManager.connectingDraw( true );
          var ret = response.kFaild;

          // Sends the venue and the coin count set by the caller.
          var req = new global::Common.Network.Request.eventBingoResetRequest( this.val.set.eventId, (byte)this.val.set.venus, this.val.set.conins );
          var act = new Action<EventBingoCardDataSingle>( (success_) =>
          {
            ret = response.kSuccess;

            // After the status update, the local card for that venue is removed. A new card for
            // that place id is added by the next response that includes it.
            DataManager.uStatusUpdate( success_.u_status );
            this.val.get.cardData.Remove( this.val.set.venus );
          } );

          NetworkManager.eventBingoResetAccess( req, act, this.RequestErrorHandleAction );

          while( NetworkManager.isNetworkActive() )
          {
            yield return response.kWait;
          }

          LoadingCtlManager.connectingDraw( false );
          yield return ret;
        }

        /********************************/
        private IEnumerator<response> RatorBingoStepUp()
        {
          LoadingCtlManager.connectingDraw( true );
          var ret = response.kFaild;

          // Requests the card at venue venus to move to nextStep.
          var req = new global::Common.Network.Request.eventBingoStepUpRequest( this.val.set.eventId, (byte)this.val.set.venus, this.val.set.nextStep );
          var act = new Action<EventBingoCardDataSingle>( (success_) =>
          {
            ret = response.kSuccess;

            // Updates the user status first and then merges the returned card data.
            DataManager.uStatusUpdate( success_.u_status );
            this.SetBingCardData( success_.u_event_bingo_card );
          } );

          NetworkManager.eventBingoStepUpAccess( req, act, this.RequestErrorHandleAction );

          while( NetworkManager.isNetworkActive() )
          {
            yield return response.kWait;
          }

          LoadingCtlManager.connectingDraw( false );
          yield return ret;
        }

        /********************************/
        private void SetBingCardData( Dictionary<string, EventBingoData.EventBingoUserCardData> data_ )
        {
          // Each place id is created on its first appearance and then re-initialised from the
          // server values. Existing entries are reused, and place ids missing from a response keep
          // their old data.
          foreach( var val in data_.Values )
          {
            if ( !this.val.get.cardData.ContainsKey( (int)val.place_id ) )
            {
              this.val.get.cardData.Add( (int)val.place_id, new EventBingoPanelManager.EventBingoPanelManagerData() );
            }

            this.val.get.cardData[ (int)val.place_id ].init( val );
          }
        }

        /***********************************************************/
        public class EventBingoServerValue
        {
          /********************************/
          public EventBingoServerValue()
          {
            // The get and set objects are created once and have private setters, so callers always
            // share the same instances.
            this.set = new EventBingoServerValueSet();
            this.get = new EventBingoServerValueGet();
            this.get.cardData = new Dictionary<int, EventBingoPanelManager.EventBingoPanelManagerData>();
          }

          public EventBingoServerValueGet get { get; private set; }
          public EventBingoServerValueSet set { get; private set; }

          /***********************************************************/
          public class EventBingoServerValueSet
          {
            /********************************/
            public EventBingoServerValueSet()
            {
            }

            /// <summary>
            /// Request inputs that the callers fill before submit. isEventEnd is read by the fetch
            /// callback.
            /// </summary>
            public int      difficulty { get; set; }
            public int      venus { get; set; }
            public uint     conins { get; set; }
            public ushort   eventId { get; set; }
            public byte     nextStep { get; set; }
            public bool     isEventEnd { get; set; }
          }

          /***********************************************************/
          public class EventBingoServerValueGet
          {
            /********************************/
            public EventBingoServerValueGet()
            {
            }

            public EventBingoData data { get; set; }
            /// <summary>
            /// Panel data keyed by place id. It is filled by SetBingCardData and shrunk by a reset.
            /// </summary>
            public Dictionary<int, EventBingoPanelManager.EventBingoPanelManagerData> cardData { get; set; }
            
          }
        }
      }

      /***********************************************************/
      private partial class EventBingoWindow : EventWindowCommon
      {
        private List<string> _listWindowKey;
        /// <summary>
        /// The window's current and pending steps, both kNone at the start.
        /// </summary>
        private step   _step = step.kNone;
        private step   _next = step.kNone;
        private windowBodyData _wbdSelectDifficulty;
        private const string _kWindowKeyVenue     = "EventBingoVenue";
        private const string _kWindowKey         = "EventBingo";  
        /// <summary>
        /// Button indexes for the venue choices start at 0, while those for the difficulty choices
        /// start at 1.
        /// </summary>
        private const int    _kActionIndexVenue1 = 0;
        private const int    _kActionIndexVenue2 = 1;
        private const int    _kActionIndexVenue3 = 2;
        private const int    _kActionIndexDiffculty1 = 1;
        private const int    _kActionIndexDiffculty2 = 2;
        private const int    _kActionIndexDiffculty3 = 3;
        private windowBodyData _wbdResetCharge;
        private windowBodyData _wbdResetShortage;
        private windowBodyData _wbdResetNoCharge;
        private windowBodyData _wbdBingoStepUp;
        private windowBodyData _wbdNoticeSetting;
        private windowBodyData _wbdDownLoadPrefab;
        private windowBodyData _wbdMovingConfirm;
        private windowBodyData _wbdMovingAlert;
        private windowBodyData _wbdLpShortage;
        private windowBodyData _wbdBingoStepUpShortage;

        /// <summary>
        /// Action tables for each window layout, keyed by button index. They stay null until the
        /// window builds them.
        /// </summary>
        private Dictionary<int, Action> _dicShut              = null;
        private Dictionary<int, Action> _dicResetChargeYesNo  = null;
        private Dictionary<int, Action> _dicCenterOk          = null;
        private Dictionary<int, Action> _dicResetNoChargeYesNo = null;
        private Dictionary<int, Action> _dicBingoStepUp       = null;
        private Dictionary<int, Action> _dicYesNo             = null;
        private Dictionary<int, Action> _dicDownLoadPrefabYesNoShut   = null;

        private string _checkKey = string.Empty;
        private bool _isFirst = false;
      }
    }
  }
}

/*
 * Runs the tour event screen. subStart loads the tour master data, builds the top, unit-select and
 * map interfaces, and wires the shared server object, the window and the save data. Only one
 * interface is current at a time: update, the back button, re-init and termination are forwarded
 * to it, and SetInterface switches between them. subSceneInit opens the map directly when
 * EventRapData.tourMapState is not the default and the event has not ended; subDestory resets that
 * static state. EventTourSaveDataClass keeps a colon-separated save string holding a fixed
 * element, a next element and point values, and writes it through DataManager after every change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ionic.Zlib;
using Common.Data.Client;
using Common.Data.Server;
using Common.RapData;
using Scenes.Common;
using Scenes.Bg;
using Scenes.Collabo;
using Scenes.Menu;

namespace Scenes.Event
{
public partial class Event : Scenes.Menu.SubMenuCommon
{
    private partial class EventTour : Event.IEvent 
    {
        public Event main
        {
            get;
            set;
        }
        
        private const string _kResourceRootPath = "Data/UI/Event/";
        
        private const string _kSECueSheetName = "Sound002_01_003_001";
        
        private const string _kSETourClear = "8_2";
        
        /// <summary>
        /// Indexes into _interfaceList; subStart fills slots 0 to 2 in this order.
        /// </summary>
        private const int _kInterfaceIndexTop = 0;
        
        private const int _kInterfaceIndexUnitSelect = 1;
        
        private const int _kInterfaceIndexMap = 2;
        
        private const int _kInterfaceIndexLimit = 3;
        
        /// <summary>
        /// Number of event_tour_place_id fields scanned when counting the map's cities.
        /// </summary>
        private const int _kCityMax = 5;
        
        private global::UnityEngine.GameObject _anchorCenter;
        
        private global::UnityEngine.GameObject _anchorRightTop;
        
        private global::UnityEngine.GameObject _anchorRightBottom;
        
        private global::Scenes.Menu.MenuGameObject _mgoMap;
        
        /// <summary>
        /// Holds the three interfaces built by subStart; _interface is only ever assigned from this
        /// list, in SetInterface.
        /// </summary>
        private Event.EventTour.IEventTour[] _interfaceList;
        
        private Event.EventTour.IEventTour _interface;
        
        private global::Common.Data.Server.EventTourInfoData _eventData;
        
        private Event.EventTour.EventTourServer _server;
        
        private Event.EventTour.EventTourWindow _window;
        
        private Event.EventTour.EventTourSaveDataClass _save;
        
        private bool _isOpenMusicList;
        
        /// <summary>
        /// Must run before subSceneInit, which reads _interfaceList and the reward panel set up
        /// here.
        /// </summary>
        public void subStart()
        {
            main._keyEventType = Scenes.Common.Util.padByte2Str(3, 1);
            this._eventData = main.GetEventData<global::Common.Data.Server.EventTourInfoData>(Scenes.Common.DataManager.basicInfoData.master.m_event_tour);
            global::Common.RapData.EventRapData.eventId = new ushort?(this._eventData.event_id);
            this._anchorCenter = Scenes.Common.Util.getChild(main._goRootObject, _kAnchorCenter);
            this._anchorRightTop = Scenes.Common.Util.getChild(main._goRootObject, _kAnchorRightTop);
            this._anchorRightBottom = Scenes.Common.Util.getChild(main._goRootObject, _kAnchorRightBottom);
            main._reward.awake();
            Scenes.Collabo.Collabo.GetInstance().initActive(main.menuCommon, false);
            string[] animationNames = main.GetAnimationNameList();
            this._mgoMap = Scenes.Common.Util.getMenuGameObject(main.SetGameObjectFromResource(_kAnchorCenter, "Event_TourMap", string.Empty), animationNames);
            // Each interface is created through GetInterfaceData, so it has main set and awake
            // called before it is used.
            this._interfaceList = new Event.EventTour.IEventTour[3];
            this._interfaceList[0] = this.GetInterfaceData<Event.EventTour.EventTourTop>();
            this._interfaceList[1] = this.GetInterfaceData<Event.EventTour.EventTourUnitSelect>();
            this._interfaceList[2] = this.GetInterfaceData<Event.EventTour.EventTourMap>();
            global::UnityEngine.Transform parent = main._goRootObject.transform.parent;
            global::UIPanel panel = parent.GetComponent<global::UIPanel>();
            panel.depth = -10;
            this._window = new Event.EventTour.EventTourWindow();
            this._window.url = this._eventData.web_url;
            this._window.musicData = main._eventMusicInfo;
            // The server object is shared: the window gets it, and its val.set receives the event
            // id, the clear count and the save object.
            this._server = new Event.EventTour.EventTourServer();
            this._window.server = this._server;
            this._server.val.set.eventId = this._eventData.event_id;
            this._server.val.setClearCount();
            // Loads or creates the tour save for this event id.
            this._save = new Event.EventTour.EventTourSaveDataClass(this._eventData.event_id);
            this._server.val.set.save = this._save;
            this._server.banner = main._bannerManager;
            Event.setBackground(3, false);
            System.Type infoType = typeof(global::Common.Data.Server.EventTourInfoData);
            // The city count reads m_event_tour at main._keyEventId, not _eventData. Each place-id
            // field holding a value counts once; for example, fields 1 to 3 set and 4 and 5 null
            // give 3. GetField must find each of the five names on EventTourInfoData, or GetValue
            // is called on null and throws.
            global::Common.Data.Server.EventTourInfoData info = Scenes.Common.DataManager.basicInfoData.master.m_event_tour[main._keyEventId];
            int cityCount = 0;
            for(int i = 1; i <= _kCityMax; i++)
            {
                string fieldName = "event_tour_place_id_" + Scenes.Common.Util.padInt2Str(i, 1);
                ushort? placeId = (ushort?)infoType.GetField(fieldName).GetValue(info);
                cityCount = cityCount + (!placeId.HasValue ? 0 : 1);
            }
            ((Event.EventTour.EventTourMap)this._interfaceList[2]).setMapCity(cityCount);
            this._isOpenMusicList = false;
        }
        
        /// <summary>
        /// When the map is already current, it is only re-initialised. Otherwise the unit list and
        /// reward panel are set up, every interface is deactivated and the starting interface is
        /// chosen.
        /// </summary>
        public System.Collections.IEnumerator subSceneInit()
        {
            main.ToggleTouch(true);
            main.PlayBGM();
            int index = 0;
            if(this._interface != null && this._interface.Equals(this._interfaceList[2]))
            {
                index = 2;
            }
            if(index == 0)
            {
                ((Event.EventTour.EventTourUnitSelect)this._interfaceList[1]).unitListInit();
                main._reward.init(main._keyEventType, main._keyEventId);
                for(int i = 0; i < this._interfaceList.Length; i++)
                {
                    this._interfaceList[i].active(false);
                }
                // The map is opened directly when tourMapState was left non-default and the event
                // is still running. A nonzero tourClearReward.point is subtracted from the shown
                // event point; for example, 1500 total with a 300 clear reward shows 1200.
                if(global::Common.RapData.EventRapData.tourMapState != Event.kTourMapStateDefault && main._isEventEnd == false)
                {
                    index = 2;
                    if(global::Common.RapData.EventRapData.tourClearReward.point != 0)
                    {
                        main._reward.setEventPoint(Event.getEventPoint(main._keyEventType, main._keyEventId) - global::Common.RapData.EventRapData.tourClearReward.point);
                    }
                }
                this.SetInterface(index);
            }
            else
            {
                this._interface.init();
            }
            main.menuCommon.buttonActive(true);
            yield break;
        }
        
        /// <summary>
        /// Without an active fade, the current interface's terminate enumerator is stepped to the
        /// end, yielding false once per step, and then disposed. With a fade, the status, title and
        /// announce panels play Out and the footer slides. One frame passes, then the loop waits
        /// until all animations and the footer have finished.
        /// </summary>
        public System.Collections.IEnumerator subSceneTerminate()
        {
            main._goTitle.SetActive(false);
            if(Scenes.Common.FadeManager.isFadeActive == false)
            {
                System.Collections.Generic.IEnumerator<bool> rator = this._interface.terminate();
                while(rator.MoveNext())
                {
                    yield return false;
                }
                rator.Dispose();
            }
            else
            {
                main.PlayAnimation(main.menuCommon.statusPanel, "Out", new string[0]);
                main.PlayAnimation(main.menuCommon.titlePanel, "Out", new string[0]);
                main.PlayAnimation(main.menuCommon.announcePanel, "Out", new string[0]);
                main.menuCommon.footerPanelSlideCtrl();
                yield return false;
                while(!(main.isAllAnmEnd() && main.menuCommon.isFooterAnimationEnd))
                {
                    yield return false;
                }
            }
            yield break;
        }
        
        /// <summary>
        /// Resets the static EventRapData fields and disposes the Collabo instance. Resetting
        /// tourMapState keeps a later subSceneInit from jumping to the map on the strength of this
        /// visit.
        /// </summary>
        public void subDestory()
        {
            Scenes.Bg.CommonBg.bgClear(false);
            global::Common.RapData.EventRapData.unitLock = false;
            global::Common.RapData.EventRapData.isNotPlusHp = false;
            global::Common.RapData.EventRapData.fixStage = -1;
            global::Common.RapData.EventRapData.stageKey = string.Empty;
            global::Common.RapData.EventRapData.isActiveCancel = false;
            global::Common.RapData.EventRapData.tourMapState = Event.kTourMapStateDefault;
            Scenes.Collabo.Collabo.GetInstance().Dispose();
        }
        
        /// <summary>
        /// Requires SetInterface to have run; before that _interface is null.
        /// </summary>
        public void update()
        {
            this._interface.update();
        }
        
        public void backButtonAcitonFunc()
        {
            // The back action only runs when ToggleTouch(true) returns true.
            if(!main.ToggleTouch(true))
            {
                return;
            }
            this._interface.backAction();
        }
        
        /// <summary>
        /// In live mode the map's animator is switched off and the map is moved to y = 50000. In
        /// any other mode the animator is re-enabled, but the position is not restored here.
        /// </summary>
        public void positionMoveMap(Event.outClass type_)
        {
            bool isLive = Event.outClass.kLive == type_;
            this._mgoMap.animator.enabled = isLive == false;
            if(isLive != false)
            {
                this._mgoMap.gameObj.transform.localPosition = new UnityEngine.Vector3(0, 50000, 0);
            }
        }
        
        /// <summary>
        /// Sets the interface's main to this EventTour before awake, so awake can already reach it.
        /// </summary>
        private T GetInterfaceData<T>()
            where T : class, Event.EventTour.IEventTour, new()
        {
            T data = new T();
            data.main = this;
            data.awake();
            return data;
        }
        
        /// <summary>
        /// The old interface is deactivated before the new one is activated and then initialised.
        /// </summary>
        private void SetInterface(int index_)
        {
            if(this._interface != null)
            {
                this._interface.active(false);
            }
            this._interface = this._interfaceList[index_];
            this._interface.active(true);
            this._interface.init();
        }
        
        /// <summary>
        /// Formats the server's clear count into the tour success string with replaceMulti. It
        /// writes the result to the clear-count label on the top interface and on the reward panel,
        /// then passes the count to initTour.
        /// </summary>
        private void SetRewardDataPtInfo()
        {
            ushort clearCount = this._server.val.get.clearCount;
            string format = Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Tour_Success);
            string[] values = new string[1];
            values[0] = Scenes.Common.Util.padUShort2Str(clearCount, 1);
            string text = Scenes.Common.Util.replaceMulti(format, values);
            string labelName = "LabelS_ClearCount";
            Scenes.Common.Util.setUILabelTextFromString(((Event.EventTour.EventTourTop)this._interfaceList[0]).mgoClearCount.gameObj, "Ctrl_ClearCount/" + labelName, text);
            Scenes.Common.Util.setUILabelTextFromString(main._reward.ctrlClearCount, labelName, text);
            main._reward.initTour(clearCount);
        }

        /// <summary>
        /// Keeps the tour element state for one event and stores it as
        /// eventId:fix:next:fixPoint:currentPoint:flag through DataManager.tourSaveUpdate after
        /// every change.
        /// </summary>
        public class EventTourSaveDataClass
        {
            private const string _kStringTrue = "1";
            private const string _kStringFalse = "0";
            private byte _fixElement = 0;
            private byte _nextElement = 0;
            private uint _fixPoint = 0;
            private uint _currentPoint = 0;
            private bool _isElementUpdate = false;
            private ushort _eventId = 0;
            private global::Common.Data.Client.TourParamData _param;
            /// <summary>
            /// Loads the existing save, or creates and seeds one when none exists. Parse overwrites
            /// _eventId with the saved id, so the comparison with eventId_ catches a save from
            /// another event and reinitialises it.
            /// </summary>
            public EventTourSaveDataClass(ushort eventId_)
            {
                PrideRia.Sys.Assert(eventId_ != 0, "event id is zero");
                this._eventId = eventId_;
                this._param = Scenes.Common.DataManager.tourSaveLoad();
                if(this._param == null)
                {
                    this._param = Scenes.Common.DataManager.tourSaveCreate();
                    this.InitUpdate();
                }
                else
                {
                    this.Parse(this._param.typeString);
                    if(this._eventId != eventId_)
                    {
                        this._eventId = eventId_;
                        this.InitUpdate();
                    }
                }
            }
            
            /// <summary>
            /// Applies a pending element change lazily. The next element becomes fixed, a new next
            /// element is drawn, the current point is copied to fixPoint, and the flag is cleared
            /// and saved. Without a pending change it only returns the fixed element.
            /// </summary>
            public byte @get()
            {
                if(this._isElementUpdate)
                {
                    this._fixElement = this._nextElement;
                    this._nextElement = this.GetNextFixElement();
                    this._isElementUpdate = false;
                    this._fixPoint = this._currentPoint;
                    this.Update();
                }
                return this._fixElement;
            }
            
            public void updateTourResult(uint point_, string cf_)
            {
                this._currentPoint = point_;
                // Only cf_ equal to "1" marks a change; any other value clears a pending one.
                this._isElementUpdate = cf_ == "1";
                this.Update();
            }
            
            public void updateTourGiveup()
            {
                // A change is pending only if the points moved since the last fix. For example,
                // fixPoint 100 with currentPoint 140 sets the flag, while 100 with 100 clears it
                // even if it was set before.
                this._isElementUpdate = this._fixPoint != this._currentPoint;
                this.Update();
            }
            
            /// <summary>
            /// Expects six colon-separated fields. Fewer fields, or a non-numeric field, make the
            /// indexing or the Parse calls throw.
            /// </summary>
            private void Parse(string param_)
            {
                string[] parts = param_.Split(':');
                this._eventId = ushort.Parse(parts[0]);
                this._fixElement = byte.Parse(parts[1]);
                this._nextElement = byte.Parse(parts[2]);
                this._fixPoint = uint.Parse(parts[3]);
                this._currentPoint = uint.Parse(parts[4]);
                this._isElementUpdate = parts[5] == "1";
            }
            
            private void InitUpdate()
            {
                // The seed is the public id plus the event id. Values above int.MaxValue are
                // reduced modulo 2147483647 so the seed fits an int; for example, 2147483650 gives
                // 3.
                uint seedSource = Scenes.Common.DataManager.userData.public_id + this._eventId;
                int seed = 0;
                if(seedSource > 2147483647u)
                {
                    seed = (int)(seedSource % 2147483647u);
                }
                else
                {
                    seed = (int)seedSource;
                }
                Scenes.Common.Util.setRandomSeed(seed);
                this._fixElement = (byte)Scenes.Common.Util.getRand(1u, 4u);
                this._nextElement = this.GetNextFixElement();
                // Both points start at 0 and no change is pending. Parse loads this string back
                // into the fields, and Update saves it.
                string initial = Scenes.Common.Util.padUShort2Str(this._eventId, 1) + ":" + Scenes.Common.Util.padByte2Str(this._fixElement, 1) + ":" + Scenes.Common.Util.padByte2Str(this._nextElement, 1) + ":0:0:0";
                this.Parse(initial);
                this.Update();
            }
            
            private void Update()
            {
                string saveString = Scenes.Common.Util.padUShort2Str(this._eventId, 1) + ":" + Scenes.Common.Util.padByte2Str(this._fixElement, 1) + ":" + Scenes.Common.Util.padByte2Str(this._nextElement, 1) + ":" + Scenes.Common.Util.padUint2Str(this._fixPoint, 1) + ":" + Scenes.Common.Util.padUint2Str(this._currentPoint, 1) + ":" + (!this._isElementUpdate ? "0" : "1");
                this._param.typeString = saveString;
                Scenes.Common.DataManager.tourSaveUpdate(this._param);
            }
            
            /// <summary>
            /// Picks the next element from 1, 2 and 3 without the current fixed one, using a
            /// System.Random seeded by the current millisecond. If _fixElement is not 1, 2 or 3,
            /// nothing is removed and all three stay possible.
            /// </summary>
            private byte GetNextFixElement()
            {
                System.Collections.Generic.List<byte> elements = new System.Collections.Generic.List<byte>();
                elements.AddRange(new byte[]{1, 2, 3});
                elements.Remove(this._fixElement);
                System.Random random = new System.Random(System.DateTime.Now.Millisecond);
                return elements[random.Next(0, elements.Count)];
            }
        }
        
        private partial class EventTourServer : Event.EventServerCommon
        {
            public EventTourServer() : 
                    base()
            {
                // Replaces the base val with the tour-specific DataClass, whose set fields
                // subStart then fills.
                this.val = new Event.EventTour.EventTourServer.DataClass();
            }
        }
        
    }
    
}
}

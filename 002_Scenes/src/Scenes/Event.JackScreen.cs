/*
 * Drives the event's jack screen: it loads the jack list and its log from the server, builds a
 * recycled scroll view of rows, and moves between the list, history, ranking and reward views.
 * Each screen change is a coroutine of `bool` steps, started with `SetRator`, that waits on
 * animations and ends by writing `_state`; button and row clicks are gated by `main.ToggleTouch`
 * and routed through the two `ClickAction` overloads. Row building reads shared state filled by
 * `RatorInit`: the server result, the card texture map and the per-song download info. That means
 * `RatorInit` must have run before `SetScrollViewData`. Friend rows borrow pooled help-animation
 * objects from `EventJackAnimatorManager`, which are handed back whenever rows are removed or the
 * view is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Scenes
{
    namespace Event
    {
        public partial class Event : Scenes.Menu.SubMenuCommon
        {
            private partial class EventJack : IEvent
            {
                private void SealManagerCancelClose()
                {
                    // Closing the seal manager without a choice sets `_state` to `kBreak`, the
                    // same value every screen coroutine in this class writes when it finishes.
                    _state = state.kBreak;
                }

                private void SealmanagerMoveShop()
                {
                    // The over-step must be chosen before `MoveOver` is called, so the move goes
                    // to the disc shop.
                    main.SetMoveOver(overStep.kBuyDisc);
                    main.MoveOver();

                    _state = state.kNone;
                }

                private void SubmitEndAction()
                {
                    // Sets `_state` to `kRator`, so the state machine goes on to the coroutine
                    // that was started alongside the submit.
                    _state = state.kRator;
                }

                private void MgoPlayAnimation(string key_, params Scenes.Menu.MenuGameObject[] args_)
                {
                    // Copying the excluded objects into a list means a call without extra
                    // arguments gets an empty array and excludes nothing. A null is only seen if a
                    // caller passes null explicitly. For example, `MgoPlayAnimation("Out",
                    // main._reward.mgoPoint)` plays "Out" on every entry of `_mgoList` except the
                    // reward point panel.
                    var _exceptionList = new List<Scenes.Menu.MenuGameObject>();
                    if (args_ != null)
                    {
                        _exceptionList.AddRange(args_);
                    }

                    for (int i = 0; i < _mgoList.Count; i++)
                    {
                        if (_exceptionList.Contains(_mgoList[i]))
                        {
                            continue;
                        }

                        main.PlayAnimation(_mgoList[i], key_);
                    }
                }

                /// <summary>
                /// Sets up or refreshes the jack list screen and plays its entrance. Server data,
                /// textures, download info and the scroll view are rebuilt only on the first run or
                /// when `EventRapData.jackDataUpdate` is set. Otherwise the existing help
                /// animations are only reset. `announce_` is false when called from
                /// `RatorMoveBack`, so returning from rewards does not rewrite the announcement.
                /// </summary>
                private System.Collections.Generic.IEnumerator<bool> RatorInit(bool announce_ = true)
                {
                    main.PlayBGM();

                    main.SetTitle(_kTitleNameTopJack);

                    // `jackDataUpdate` is cleared at the end of this coroutine, so a later call
                    // skips the reload unless the flag is set again.
                    if (!_isInit || global::Common.RapData.EventRapData.jackDataUpdate)
                    {
                        // 報酬
                        main._reward.init(main._keyEventType, main._keyEventId);

                        // サーバーデータ
                        _server.init(EventJackServer.eType.kGetData);
                        // Setting `kSubmit` and yielding once gives the state machine a frame to
                        // act on the request that `_server.init` prepared, before this coroutine
                        // starts polling the link object for the end of the exchange.
                        _state = state.kSubmit;
                        yield return false;

                        //今回のはコルーチンをしていしないとまずいっぽい
                        while(Common.Util.getCreateLinkObject().isEnd == false)
                        {
                            // Nothing below may read `_server.val` until the link object reports
                            // it has ended, because every list built next is sized from the
                            // response.
                            yield return false;
                        }

                        // 見映えのためのデータ
                        _viewActionList = new List<ActionViewClass>(_server.val.@get.data.Count);
                        {
                            // One click handler per data row, with `index` equal to the row index.
                            // `CreateScrollViewData` attaches `_viewActionList[index_]`, and
                            // `ClickAction` looks the row up again through that index.
                            int i = 0;
                            int max = _server.val.@get.data.Count;
                            while (i < max)
                            {
                                ActionViewClass _tmp = new ActionViewClass(this);
                                _tmp.index = i;

                                _viewActionList.Add(_tmp);
                                ++i;
                            }
                        }
                        
                        _panelDataClass = new EventJackPanelData(this);
                        _textList       = new Dictionary<ushort, UnityEngine.Texture    >( );
                        {
                            // 画像
                            var _tmpList = new List<ushort>();
                            // Leader cards from both the live rows and the log are gathered,
                            // because `SetPanelData` looks up `_textList` for either kind of row.
                            _tmpList.AddRange(_server.val.@get.data.Select(re => re.leader_card_id));
                            _tmpList.AddRange(_server.val.@get.log.Select (re => re.leader_card_id));

                            // `Distinct` is needed because `Dictionary.Add` throws on a repeated
                            // key. Two rows led by the same card load that texture only once.
                            var cardQuery = _tmpList.Distinct();
                            foreach (var i in cardQuery)
                            {
                                string _path = Scenes.Common.DataManager.cardIdToIconFileName(i);
                                _textList.Add(i, Common.ResourceManager.load2(_path).LoadAsset(_path) as UnityEngine.Texture);
                            }
                        }
                    
                        // 音楽DL
                        _musicDlList = new Dictionary<ushort, EventJackDownLoadInfo>();
                        {
                            // Song ids from both lists get a download entry, so
                            // `RemoveScrollViewData`, `CreateScrollViewData` and
                            // `DownLoadEndAction` can always index `_musicDlList` by a row's song
                            // id.
                            var _tmpList = new List<ushort>();
                            _tmpList.AddRange(_server.val.@get.data.Select(re => re.song_id));
                            _tmpList.AddRange(_server.val.@get.log.Select( re => re.song_id));

                            var songQuery = _tmpList.Distinct();
                            foreach (var i in songQuery)
                            {
                                // The constructor receives true when `ingameMusicFileCheck` fails
                                // for the song's padded name id, i.e. when the in-game music file
                                // check does not find it.
                                EventJackDownLoadInfo _tmp = new EventJackDownLoadInfo(
                                    !Common.ResourceManager.ingameMusicFileCheck(
                                        Common.Util.padUint2Str(Common.DataManager.songInfo(i).song_name_id,1)));

                                _musicDlList.Add(i, _tmp);
                            }
                        }
                    
                        // 見た目
                        if (!_isInit)
                        {
                            // The part keys are not in object-name order: key 2 is "Obj_05" and
                            // key 5 is "Obj_02". Key 3 is the no-data part, which is why it gets
                            // the "LabelS_NoJack" label below.
                            var    _partsList  = new Dictionary<byte, UnityEngine.GameObject>();
                            UnityEngine.GameObject _partsObj = Common.Util.getChild(_mgoJackList.gameObj, "Parts");
                            _partsList.Add(1, Common.Util.getChild(_partsObj, "Obj_01"));
                            _partsList.Add(2, Common.Util.getChild(_partsObj, "Obj_05"));
                            _partsList.Add(3, Common.Util.getChild(_partsObj, "Obj_03"));
                            _partsList.Add(4, Common.Util.getChild(_partsObj, "Obj_04"));
                            _partsList.Add(5, Common.Util.getChild(_partsObj, "Obj_02"));

                            // Key 3 is left out because the no-data part carries no card icon to
                            // set up.
                            byte[] _partsIndex = new byte[] { 1,2,4,5 };
                            var cardInfo = new Scenes.Common.CardInfoClass();
                            // The one `CardInfoClass` instance is reused for every part, and the
                            // lambda captures it. `act` is nulled after the loop.
                            Action<UnityEngine.GameObject> act = (obj_) =>
                                {
                                    var _cardInfoObj     = Common.Util.getChild(obj_, "Link_CardIcon/CardIcon_Base");
                                    var _cardInfoInfoObj = Common.Util.getChild(obj_, "Link_CardIcon/CardIcon_Info");
                                    cardInfo.set(_cardInfoInfoObj, _cardInfoObj, false);
                                };

                            for (int i = 0; i < _partsIndex.Length; ++i)
                            {
                                byte _index = _partsIndex[i];
                                main.SetIconBaseInfo(Common.Util.getChild(_partsList[_index], "Link_CardIcon"));
                                act( _partsList[_index] );
                            }
                            act = null;

                            // Part 4's help-animation child is the template that
                            // `_animManager.init` clones twelve times. It is destroyed straight
                            // after, so part 4 itself no longer carries one.
                            var origin = Common.Util.getChild(_partsList[4], _kCtrlAnim);
                            _animManager.init(origin);
                            UnityEngine.Object.DestroyImmediate(origin);

                            // The no-data text depends on whether the event has ended;
                            // `SetScrollViewData` shows that part in the same two cases: event
                            // over, or no rows.
                            Scenes.Common.Util.setUILabelTextFromId(_partsList[(byte)3], "LabelS_NoJack",
                                (main._isEventEnd)? LSE.enStr.Event_Event_Arena_Jack_NoData_End : LSE.enStr.Event_Event_Arena_Jack_NoData);
                            // スクロールビューを構築
                            _rebuilding.setData(
                                _partsList,
                                Common.Util.getChild( _mgoJackList.gameObj, _kViewCtrlPath)
                            );
                        }
                    
                        // データ表示
                        SetScrollViewData();

                        // 演出データ
                        _rebuilding.isUpdateEnabled = true;

                        // `_isInit` is set only after the one-time visual setup, so the part
                        // lookup and animation pool are built exactly once per instance.
                        _isInit = true;
                    }
                    else
                    {
                        // On a revisit without new data, every pooled animation has its animator
                        // disabled and its widgets restored to full alpha. `_animManager.play()`
                        // below turns the animators back on.
                        _animManager.reDisplay();
                    }

                    // ボタン制御
                    _buttonActionList[_kActionIndexLog].active( _server.val.@get.log.Count > 0 );

                    // Clears the flag that `ClickAction` sets when the seal manager opens.
                    _isSealManager = false;

                    // The yield lets one frame pass after the scroll view was built before the
                    // help animations start.
                    yield return false;

                    _animManager.play();

                    // While the event runs, the announcement has two lines: the total defeat count
                    // substituted into the jack text, and the open period from `op_date` to
                    // `ed_date`. After the event ends, only the end message is shown.
                    if (announce_)
                    {
                        // アナウンス
                        if (!main._isEventEnd)
                            main.SetAnnounceMultipleLine(new string[]{
                                Scenes.Common.Util.replaceMulti(
                                    Common.StringIchuManager.getString( LSE.enStr.Event_Event_Announce_Jack),
                                    new string[]{ Scenes.Common.Util.padUint2Str( _server.val.@get.totalDefat, 1) }),
                                main.GetAnnounceString( LSE.enStr.Event_Event_Announce_JackOpen, _eventData.op_date, _eventData.ed_date)
                            });
                        else
                            main.SetAnnounceTopString(string.Empty, Common.StringIchuManager.getString( LSE.enStr.Event_Event_Announce_EventEnd));
                    }

                    //--------------------
                    main.PlayAnimation(main.menuCommon.statusPanel    , "In");
                    // The common panels, and every object in `_mgoList`, start their "In"
                    // animation in the same frame. The wait loop below covers all of them.
                    main.PlayAnimation(main.menuCommon.titlePanel     , "In");
                    main.PlayAnimation(main.menuCommon.announcePanel  , "In");
                    MgoPlayAnimation("In");

                    main.menuCommon.footerPanelSlideCtrl();

                    yield return false;

                    // The loop also waits for the footer slide, because `isAllAnmEnd` alone is not
                    // used for it here.
                    while (!main.isAllAnmEnd() || !main.menuCommon.isFooterAnimationEnd)
                    {
                        yield return false;
                    }

                    // When a fade is still active, the white fade-in runs over 1.0 and the
                    // coroutine holds until its callback sets `isEnd`.
                    if (Common.FadeManager.isFadeActive)
                    {
                        bool isEnd = false;
                        Action act = () => { isEnd = true; };
                        Common.FadeManager.whiteFadeIn( act, 1.0f );

                        while (!isEnd)
                        {
                            yield return false;
                        }
                    }
                    global::Common.RapData.EventRapData.jackDataUpdate = false;
                    _state = state.kBreak;

                    yield break;
                }

                /// <summary>
                /// Switches the list to the history view: everything but the reward point panel
                /// animates out, the title changes, the scroll view is rebuilt from the log, and
                /// only the jack list animates back in.
                /// </summary>
                private System.Collections.Generic.IEnumerator<bool> RatorMoveLog()
                {
                    MgoPlayAnimation("Out", main._reward.mgoPoint);
                    yield return false;

                    while (!main.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    // 戻り
                    main.SetTitle(_kTitleNameHistory);

                    // 見映え
                    SetScrollViewData(true);

                    // ボタン
                    yield return false;
                    // Only `_mgoJackList` plays "In" here, so the other objects stay out until
                    // `RatorBackAction` brings them back.
                    main.PlayAnimation(_mgoJackList, "In");
                    yield return false;

                    while (!main.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    _state = state.kBreak;
                    yield break;
                }

                /// <summary>
                /// Reverses `RatorMoveLog`: the jack list animates out and is rebuilt from the live
                /// data, then every object in `_mgoList` plays "In".
                /// </summary>
                private System.Collections.Generic.IEnumerator<bool> RatorBackAction()
                {
                    // もどり演出
                    main.PlayAnimation(_mgoJackList, "Out");
                    yield return false;

                    while (!main.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    main.SetTitle(_kTitleNameTopJack);

                    SetScrollViewData(false);

                    yield return false;
                    MgoPlayAnimation("In");
                    yield return false;

                    while (!main.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    _state = state.kBreak;
                    yield break;
                }

                private System.Collections.Generic.IEnumerator<bool> RatorMoveRanking()
                {
                    // Unlike the log and reward moves, no object is excluded, so the whole screen
                    // animates out before leaving.
                    MgoPlayAnimation("Out");
                    yield return false;

                    while (!main.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    // ランキングの所へ
                    main.SetRanknigData( 2, _eventData.event_id, _eventData.event_name );
                    // The target is set and `_state` becomes `kNone`; this coroutine does not do
                    // the scene move itself.
                    main.SetMoveTarget(_kMoveTargetRanking);

                    // 終了
                    _state = state.kNone;
                    yield break;
                }

                /// <summary>
                /// Hands the screen to the reward view: the reward point panel stays while the rest
                /// animates out, then the reward is made active and `_state` becomes `kNone`.
                /// </summary>
                private System.Collections.Generic.IEnumerator<bool> RatorMoveReward()
                {
                    // アニメーションアウト
                    MgoPlayAnimation("Out", main._reward.mgoPoint);
                    yield return false;

                    while (!main.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    // 報酬アクティブ
                    main._reward.isActive = true;

                    _state = state.kNone;
                    yield break;
                }

                /// <summary>
                /// Comes back from the reward view. The reward's own `ratorMoveTop` runs to
                /// completion first, then `RatorInit(false)` re-enters this screen without a new
                /// announcement. Each inner enumerator is driven one step per outer yield and
                /// disposed when done.
                /// </summary>
                private System.Collections.Generic.IEnumerator<bool> RatorMoveBack()
                {
                    var rator = main._reward.ratorMoveTop();
                    while (rator.MoveNext())
                    {
                        yield return false;
                    }
                    rator.Dispose();

                    rator = RatorInit(false);
                    while (rator.MoveNext())
                    {
                        yield return false;
                    }
                    rator.Dispose();

                    // The reward is deactivated only after the jack screen has fully run its
                    // entrance.
                    main._reward.isActive = false;

                    _state = state.kBreak;
                    yield break;
                }

                private void MoveSupportCancel()
                {
                    // Cancelling the support move leaves the chosen row as it was and sets
                    // `_state` to `kBreak`.
                    _state = state.kBreak;
                }

                /// <summary>
                /// Called when the support move is confirmed. The click sound plays only for the
                /// plain LP cost and only when the support menu asks for it. The chosen song,
                /// difficulty, jack data, stage key and cost type are written into the global run
                /// data for the in-game scene.
                /// </summary>
                private void MoveSupportSuccess()
                {
                    // SE
                    if (_consumeType == jackComsumeType.kDefault && main._moveSupport.isPlaySe)
                    {
                        Scenes.Common.ResidentCueManager.clickPlay();
                    }

                    global::Common.RapData.EventRapData.eventMusic = main._eventMusicInfo.info;
                    global::Common.RapData.EventRapData.eventMusicDifficulty = main._eventMusicInfo.detail;

                    global::Common.RapData.InGameRapData.jackEncounter = _jackInGameData;
                    // The stage key is the first character of the padded string form of
                    // `stage_id`.
                    global::Common.RapData.EventRapData.stageKey = Common.Util.padUShort2Str(_jackInGameData.stage_id, 1).Substring(0, 1);
                    global::Common.RapData.EventRapData.jackConsumeType = _consumeType;

                    main.SetSupportMove();

                    _state = state.kNone;
                }

                private void DownLoadEndAction()
                {
                    // The lookup key is the song that `MoveConsumeLp` stored in
                    // `main._eventMusicInfo`. Every download marker registered for that song
                    // across visible rows is hidden, and then the entry is cleared.
                    EventJackDownLoadInfo _tmp = _musicDlList[main._eventMusicInfo.info.song_id];
                    foreach (var value in _tmp.list.Values)
                    {
                        value.SetActive(false);
                    }
                    _tmp.clear();
                }

                /// <summary>
                /// `index_` is both the slot in `_buttonActionList` and the button's `type`, so the
                /// second `ClickAction` overload can switch on it against the `_kActionIndex`
                /// constants.
                /// </summary>
                private void SetButtonActionData(UnityEngine.GameObject obj_, string path_, int index_)
                {
                    var _tmpGameObject = Common.Util.getChild(obj_, path_);
                    var _tmpClass = new ActionButtonClass(this, _tmpGameObject);
                    _tmpClass.type = index_;

                    Common.Util.attachClickEventToObject( _tmpGameObject, _tmpClass.action );

                    _buttonActionList[index_] = _tmpClass;
                }

                /// <summary>
                /// Rebuilds the recycled scroll view for either the live jack list or the log. It
                /// chooses a view type, resets pooled animations and download markers left from the
                /// old rows, then creates either one row per entry or a single empty no-data row.
                /// </summary>
                private void SetScrollViewData(bool isLog = false)
                {
                    bool _tmpIsCheck = true;
                    int _count = (isLog)?_server.val.@get.log.Count: _server.val.@get.data.Count;
                    // `isLog == _tmpIsCheck` is just `isLog`. For example, if the event has ended
                    // and there are 5 data rows, `_isHit` is false and the view becomes `kNoData`
                    // with one empty row. If `isLog` is true, the log view is built even with 0
                    // log rows, which yields `init(0)`.
                    var  _isHit = (!main._isEventEnd && _count > 0) || isLog == _tmpIsCheck;

                    // view
                    {
                        _viewType = viewType.kNoData;
                        if      (isLog)
                        {
                            _viewType = viewType.kLog;
                        }
                        else if (_count > 0 && !main._isEventEnd)
                        {
                            _viewType = viewType.kDefault;
                        }
                    }

                    // 削除するときの挙動
                    {
                        _rebuilding.callRemove = null;
                        if (_viewType == viewType.kDefault)
                        {
                            _rebuilding.callRemove = RemoveScrollViewData;
                        }
                    }

                    // 演出を初期化
                    {
                        // Every in-use help animation goes back to the pool before rows are
                        // rebuilt, since `getObject` throws if a row index is already in use.
                        _animManager.release();
                    }

                    // ダウンロード情報を初期化
                    {
                        // Each row re-registers its marker in `CreateScrollViewData`, so the old
                        // index-to-object entries are dropped first.
                        foreach (var value in _musicDlList.Values)
                        {
                            value.list.Clear();
                        }
                    }

                    // ゼロであればひとつ作る
                    if ( _isHit )
                    {
                        Action<Action<UnityEngine.GameObject, int>> _tmpAct = (act_) =>
                        {
                            // The create callback has to be set before `init` and `create`, so
                            // each row built uses the matching builder.
                            _rebuilding.callCreate = act_;
                            
                            _rebuilding.init(_count);
                            _rebuilding.create(true);
                        };

                        // めいん
                        if (!isLog)
                        {
                            _tmpAct(CreateScrollViewData);
                        }
                        else
                        {
                            _animManager.release();
                            _tmpAct(CreateScrollViewLog);
                        }
                    }
                    else
                    {// データが入って無ければ上のを呼ぶ
                        // The no-data builder does nothing; the single row exists only to show the
                        // no-data part.
                        _rebuilding.callCreate = CreateScrollViewNoData;
                        _rebuilding.init(1);
                        _rebuilding.create(true);
                    }

                    // The scroll view's collider is enabled only when real rows or a log are
                    // shown. This stops input on the empty state.
                    _rebuilding.gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = _isHit;
                }

                /// <summary>
                /// Maps a row index to the part key to show. Own rows and friend rows use different
                /// parts, in both the live list and the log, and the no-data view always gets
                /// `_kPartsIndexNoData`.
                /// </summary>
                private byte CreateScrollViewBefore(int index_)
                {
                    // 切り替わる
                    byte _returnValue = _kPartsIndexNoData;
                    if (_viewType != viewType.kNoData)
                    {
                        // ログの時は別のデータ
                        if (_viewType == viewType.kLog)
                        {
                            _returnValue = (IsDataSelf(_server.val.@get.log[index_])) ? _kPartsIndexLogSelf : _kPartsIndexLogFriend;
                        }
                        // 通常
                        else if (_viewType == viewType.kDefault)
                        {
                            _returnValue = (IsDataSelf(_server.val.@get.data[index_])) ? _kPartsIndexSelf : _kPartsIndexFriend;
                        }
                    }

                    return _returnValue;
                }

                private void RemoveScrollViewData(int index_)
                {
                    // The row's help animation, if it had one, goes back to the pool, and its
                    // download marker entry is dropped, so a recycled row index can register again
                    // without a duplicate key.
                    _animManager.removeObject(index_);

                    var _tmpInfo = _musicDlList[_server.val.@get.data[index_].song_id];
                    if (_tmpInfo.list.ContainsKey(index_))
                    {
                        _tmpInfo.list.Remove(index_);
                    }
                }

                /// <summary>
                /// スクロールビューを作る処理
                /// where : Ctrl_Link
                /// </summary>
                private void CreateScrollViewData(UnityEngine.GameObject obj_, int index_ )
                {
                    // `_panelDataClass` is shared: `init` overwrites its fields for this row, and
                    // `SetPanelData` below reads them, so the two calls must stay in this order
                    // within one row.
                    global::Common.Data.Server.EventJackInGameInfoData _tmpData = _server.val.@get.data[index_];
                    _panelDataClass.init(_tmpData);

                    var _tmpObj = Scenes.Common.Util.getChild(obj_, _kViewBasePanelPath);

                    // HP
                    var bossData = Scenes.Common.DataManager.basicInfoData.master.m_event_jack_boss[main._keyEventId]
                                                                            [Scenes.Common.Util.padByte2Str(_tmpData.difficulty, 1)]
                                                                            [Scenes.Common.Util.padByte2Str(_tmpData.event_jack_boss_id, 1)];
                    var _tmpObj2 = Common.Util.getChild(_tmpObj, "Ctrl_Gauge");
                    // The boss is looked up by event id, then difficulty, then boss id, the last
                    // two as padded strings. The gauge fill comes from `calcFillAmount` applied to
                    // the row's score and the boss score.
                    Common.Util.getChildComp<UISprite>(_tmpObj2, "Gauge").fillAmount = Common.Util.calcFillAmount(_tmpData.score, bossData.boss_score);
                    // Level marks 1 through 8 show only below the boss id. For example, boss id 3
                    // shows marks 1 and 2 and hides 3 through 8.
                    for (int i = 1; i <= 8; i++)
                    {
                        Common.Util.getChild(_tmpObj2, "Ctrl_LvMark/LvMark" + Common.Util.padInt2Str(i, 2)).SetActive( i < bossData.event_jack_boss_id );
                    }

                    // 音楽キャッシュ確認
                    var _tmpDot = _musicDlList[_tmpData.song_id];
                    var _tmpMusicObj = Common.Util.getChild(obj_, "Ctrl_MusicDl");
                    _tmpMusicObj.SetActive(_tmpDot.isDownLoad);
                    // Only shown markers are registered under the row index, so
                    // `DownLoadEndAction` hides just those.
                    if (_tmpDot.isDownLoad) { _tmpDot.list.Add(index_, _tmpMusicObj); }

                    if (!IsDataSelf(_tmpData))
                    {
                        // Only friend rows take a pooled help animation. The pool holds twelve, so
                        // more than twelve friend rows bound at once without removal would exhaust
                        // the queue.
                        var _obj = _animManager.getObject(index_, obj_);
                        var _helpObj = Common.Util.getChild(_obj, _kCtrlHelp);

                        // ラベル
                        Common.Util.setUILabelTextFromString(Common.Util.getChild(_helpObj, "Label_LP"), 
                                Common.Util.replaceMulti(_lblLpHalf, new string[]{ Common.Util.padInt2Str( Common.Util.lpHalf(Common.DataManager.songInData(_tmpData.song_id, _tmpData.difficulty).need_lp),  1) }));

                        // The LP label shows `lpHalf` of the song's `need_lp` at this difficulty.
                        // The friend-point label shows `_consumeString`.
                        Common.Util.setUILabelTextFromString(_obj, "Ctrl_FriendPt/Label_FP", _consumeString);
                    }

                    SetPanelData(obj_, _tmpObj, _lblLimitTimeData);

                    // イベントセット
                    Common.Util.attachClickEventToObject(obj_.transform.parent.gameObject, _viewActionList[index_].action);
                }

                private void CreateScrollViewLog(UnityEngine.GameObject obj_, int index_)
                {
                    var _tmpObj = Scenes.Common.Util.getChild(obj_, _kViewBasePanelPath);
                    global::Common.Data.Server.EventJackLogInfoData _tmpData = _server.val.@get.log[index_];

                    // パネルデータ
                    _panelDataClass.init(_tmpData);

                    // リザルト
                    Common.Util.getChildComp<UILabel>(_tmpObj, "Ctrl_Clear/Clear_Panel/Label_Clear").text = _tmpData.result_text;
                    // The clear label uses colour index 0 when `result_status` is 1 and index 1
                    // otherwise.
                    Common.Util.getChildComp<PrideRia.UILabelColorContainer>(_tmpObj, "Ctrl_Clear/Clear_Panel/Label_Clear").ApplyColorIndex = (_tmpData.result_status == 1) ? 0 : 1;

                    SetPanelData(obj_, _tmpObj, _lblLimitTimeLog);

                    // イベントセット
                    Common.Util.attachClickEventToObject(obj_.transform.parent.gameObject, null);
                }

                private void CreateScrollViewNoData( UnityEngine.GameObject obj_, int index_ )
                {
                }

                /// <summary>
                /// Fills the text and icon shared by live and log rows from `_panelDataClass`. The
                /// time template receives two values, the time and its label. The card texture must
                /// be in `_textList`, which `RatorInit` fills from both lists.
                /// </summary>
                private void SetPanelData(UnityEngine.GameObject obj_, UnityEngine.GameObject panelBase_, string timeLabel_)
                {
                    Common.Util.getChildComp<UILabel>( panelBase_, "Label_Name"       ).text = _panelDataClass.playerName;
                    Common.Util.getChildComp<UILabel>( panelBase_, "Label_Difficulty" ).text = _panelDataClass.diffcultyName;

                    Common.Util.getChildComp<UILabel>( panelBase_ , "Label_LimitTimeValue" )
                        .text = Scenes.Common.Util.replaceMulti(timeLabel_, new string[]{ _panelDataClass.times, _panelDataClass.label } );

                    Common.Util.getChildComp<UILabel>( panelBase_, "Label_MusicName"  ).text = _panelDataClass.musicName;

                    // アイコン
                    var _tmpCardObj = Common.Util.getChild(obj_, "Link_CardIcon/CardIcon_Base");
                    Common.Util.getChildComp<UITexture>(_tmpCardObj, "Img_Chr").mainTexture = _textList[_panelDataClass.cardId];
                    Common.Util.getChildComp<UISprite> (_tmpCardObj, "Frame").spriteName    = Scenes.Common.DataManager.cardIdToIconFrameName(_panelDataClass.cardId);
                }

                /// <summary>
                /// Handles a tap on a jack row. Taps are dropped when `ToggleTouch` refuses. The
                /// cost type is reset to `kDefault` on each tap. Your own jack goes straight to the
                /// LP cost and support move. Someone else's opens the consume window at the row's
                /// difficulty, and `_state` becomes `kWindow`.
                /// </summary>
                private void ClickAction( ActionViewClass act_)
                {
                    if (!main.ToggleTouch(true))
                    {
                        return;
                    }

                    global::Common.Data.Server.EventJackInGameInfoData _tmpData = _server.val.@get.data[act_.index];
                    _jackInGameData = _tmpData;

                    // 対戦
                    _consumeType = jackComsumeType.kDefault;
                    if (IsDataSelf(_tmpData))
                    {
                        // このまま対戦へ
                        MoveConsumeLp();
                    }
                    else
                    {
                        // 他人の場合はウィンドウを経由
                        _window.init(EventJackWindow.openType.kConsume);
                        _window.difficulty = _tmpData.difficulty;

                        _state = state.kWindow;
                    }
                }

                /// <summary>
                /// Dispatches the screen buttons by the `type` set in `SetButtonActionData`. The
                /// log, ranking and reward buttons play the click sound and start their move
                /// coroutine. The rules button opens the rules window. The sheet button runs the
                /// seal manager coroutine and marks `_isSealManager`, which `RatorInit` clears
                /// again.
                /// </summary>
                private void ClickAction( ActionButtonClass act_ )
                {
                    if (!main.ToggleTouch(true))
                    {
                        return;
                    }

                    switch (act_.type)
                    {
                        case _kActionIndexLog:
                            Scenes.Common.ResidentCueManager.clickPlay();
                            SetRator(RatorMoveLog());
                            break;

                        case _kActionIndexRule:
                            _window.init(EventJackWindow.openType.kRules);
                            _state = state.kWindow;
                            break;

                        case _kActionIndexRanking:
                            Scenes.Common.ResidentCueManager.clickPlay();
                            SetRator(RatorMoveRanking());
                            break;

                        case _kActionIndexReward:
                            Scenes.Common.ResidentCueManager.clickPlay();
                            SetRator(RatorMoveReward());
                            break;

                        case _kActionIndexSheet:
                            SetRator(_sealManager.open());
                            _isSealManager = true;
                            break;
                    }
                }

                /// <summary>
                /// A row counts as the player's own when its entering player id equals the
                /// logged-in player's id. The log overload below applies the same test.
                /// </summary>
                private bool IsDataSelf(global::Common.Data.Server.EventJackInGameInfoData tmp_)
                {
                    return tmp_.enter_player_id == Common.DataManager.userData.player_id;
                }

                private bool IsDataSelf(global::Common.Data.Server.EventJackLogInfoData tmp_)
                {
                    return tmp_.enter_player_id == Common.DataManager.userData.player_id;
                }

                /// <summary>
                /// Stores the chosen song and difficulty in `main._eventMusicInfo`, which
                /// `MoveSupportSuccess` and `DownLoadEndAction` read later. It maps the jack cost
                /// type to the support menu's cost type, with `kDefault` for any unmatched value,
                /// then runs the support menu's update coroutine.
                /// </summary>
                private void MoveConsumeLp()
                {
                    // サポートメニュー
                    main._eventMusicInfo.set(_jackInGameData.song_id, _jackInGameData.difficulty);

                    var _tmp = Event.EventMoveSupport.consumeType.kDefault;
                    switch (_consumeType)
                    {
                    case jackComsumeType.kHalf      : _tmp = EventMoveSupport.consumeType.kLpHalf;  break;
                    case jackComsumeType.kFriendPt  : _tmp = EventMoveSupport.consumeType.kFriendPt;break;
                    }
                    main._moveSupport.type = _tmp;

                    SetRator( main._moveSupport.update() );
                }

                /// <summary>
                /// Binds a button under `_mgoJackBtn` whose slot and type are `index_`.
                /// </summary>
                private void SetJackButtonAction(int index_, string path_)
                {
                    SetButtonActionData(_mgoJackBtn.gameObj, path_, index_);
                }
#region Class
                /// <summary>
                /// Pool of help-animation clones for friend rows. `_que` holds free clones and
                /// `_list` the ones in use, keyed by row index. `_runQue` holds clones waiting to
                /// be re-parented in `update`, and `_allList` keeps every clone for `play` and
                /// `reDisplay`.
                /// </summary>
                private class EventJackAnimatorManager
                {
                    private Queue<HelpAnimation> _que    = null;
                    private Dictionary<int, HelpAnimation> _list = null;
                    private Queue<HelpAnimation> _runQue = null;
                    private List<HelpAnimation> _allList = null;

                    private EventJack _main = null;

                    public EventJackAnimatorManager(EventJack main_)
                    {
                        _que    = new Queue<HelpAnimation>();
                        _list   = new Dictionary<int, HelpAnimation>();
                        _runQue = new Queue<HelpAnimation>();
                        _allList = new List<HelpAnimation>();
                        _main = main_;
                    }

                    public void init(UnityEngine.GameObject origin_)
                    {
                        // Twelve clones are made, one pool for the screen's lifetime. `RatorInit`
                        // calls this only once.
                        for (int i = 0; i < 12; ++i)
                        {
                            var _tmp = new HelpAnimation(_main, origin_);
                            _que.Enqueue(_tmp);
                            _allList.Add(_tmp);
                        }
                    }

                    /// <summary>
                    /// Takes a free clone for a row and returns its object at once. Re-parenting
                    /// onto `obj_` is deferred until the next `update`. `Dequeue` throws when all
                    /// twelve are in use, and `Add` throws if the index already holds one.
                    /// </summary>
                    public UnityEngine.GameObject getObject(int index_, UnityEngine.GameObject obj_)
                    {
                        var _tmp = _que.Dequeue();
                        _list.Add(index_, _tmp);

                        _tmp.target = obj_;
                        _runQue.Enqueue(_tmp);

                        return _tmp.obj;
                    }

                    public void removeObject(int index_)
                    {
                        // Unknown indices are ignored, because own rows and log rows never took a
                        // clone.
                        if (!_list.ContainsKey(index_))
                        {
                            return;
                        }

                        var _tmp = _list[index_];
                        // A clone goes back to the free queue and is parked away from the list.
                        _que.Enqueue(_tmp);
                        _list.Remove(index_);
                        _tmp.remove();
                    }

                    public void release()
                    {
                        // Returns every in-use clone at once. Clones still waiting in `_runQue`
                        // are not removed from it.
                        foreach (var _tmp in _list.Values)
                        {
                            _que.Enqueue( _tmp );
                            _tmp.remove();
                        }

                        _list.Clear();
                    }

                    public void play()
                    {
                        foreach (var _tmp in _allList)
                        {
                            _tmp.play();
                        }
                    }

                    public void reDisplay()
                    {
                        foreach (var _tmp in _allList)
                        {
                            _tmp.animatorEnabled(false);
                            _tmp.alpha();
                        }
                    }

                    public void update()
                    {
                        // Applies each pending `set`, attaching the clone under its row and
                        // restoring its local position and scale.
                        while (_runQue.Count > 0)
                        {
                            _runQue.Dequeue().set();
                        }
                    }

                    /// <summary>
                    /// One pooled copy of the template object. It keeps the template's local
                    /// position for placing under a row, and an off-screen position (5000, 120, 0)
                    /// for parking.
                    /// </summary>
                    private class HelpAnimation
                    {
                        public HelpAnimation(Event.EventJack main_, UnityEngine.GameObject orign_)
                        {
                            _main = main_;
                            obj   = UnityEngine.GameObject.Instantiate(orign_);
                            
                            _scale    = new UnityEngine.Vector3(1f, 1f, 1f);
                            _position = orign_.transform.localPosition;
                            _remove   = new UnityEngine.Vector3(5000f, 120f, 0f);

                            // The new clone is parked at once, under the parent of the owner's
                            // `_ctrlTrans`, so it never shows at the template's place before a row
                            // claims it.
                            remove();

                            _anim = obj.GetComponent<UnityEngine.Animator>();
                            _widget = obj.GetComponentsInChildren<UIWidget>();
                        }

                        private UnityEngine.Vector3 _position;
                        private UnityEngine.Vector3 _remove;
                        private UnityEngine.Vector3 _scale;
                        private Event.EventJack _main;
                        private UnityEngine.Animator _anim;
                        private UIWidget[] _widget;

                        public UnityEngine.GameObject obj { get; private set; }
                        public UnityEngine.GameObject target { get; set; }

                        /// <summary>
                        /// `target` must be set first; `getObject` does this before queueing.
                        /// </summary>
                        public void set()
                        {
                            obj.transform.parent        = target.transform;
                            obj.transform.localPosition = _position;
                            obj.transform.localScale    = _scale;
                        }

                        public void play()
                        {
                            animatorEnabled(true);
                            // Enables the animator before playing the `kOn` key, since `reDisplay`
                            // may have disabled it.
                            Scenes.Common.Util.playAnimation(_anim, Common.Util.AnimationKey.kOn);
                        }

                        public void remove()
                        {
                            obj.transform.parent        = _main._ctrlTrans.parent.transform;
                            obj.transform.localPosition = _remove;
                            obj.transform.localScale    = _scale;
                        }

                        public void active(bool val_)
                        {
                            obj.SetActive(val_);
                        }

                        public void animatorEnabled(bool val_)
                        {
                            _anim.enabled = val_;
                        }

                        /// <summary>
                        /// Sets every child widget's alpha to 1, so a clone reshown without
                        /// replaying its animation is fully visible.
                        /// </summary>
                        public void alpha()
                        {
                            for (int i = 0; i < _widget.Length; i++)
                            {
                                _widget[i].alpha = 1;
                            }
                        }
                    }
                }

                private partial class EventJackPanelData
                {
                    /// <summary>
                    /// The current virtual time is captured once, when the panel helper is made,
                    /// and the day label is read then too. Each `RatorInit` reload makes a new
                    /// instance, so this base time is refreshed only on reload.
                    /// </summary>
                    public EventJackPanelData (Event.EventJack main_)
                    {
                        _main = main_;
                        _baseTime = Scenes.Common.TimeManager.virtualNowTime();
                        _lblDays = Common.StringIchuManager.getString(LSE.enStr.System_Day);
                    }

                    private Event.EventJack _main;
                    private long _baseTime;
                    private string _lblDays;
                    public string playerName { get; private set; }
                    public string diffcultyName { get; private set; }
                    public string times { get; private set; }
                    public string label { get; private set; }
                    public string musicName { get; private set; }
                    public ushort cardId { get; private set; }

                    /// <summary>
                    /// Live rows pass their escape date and false as the last argument of `Create`;
                    /// log rows pass their update date and true.
                    /// </summary>
                    public void init(global::Common.Data.Server.EventJackInGameInfoData data_)
                    {
                        Create(data_.player_name, data_.difficulty, data_.song_id, data_.leader_card_id, data_.escape_date, false);
                    }

                    public void init(global::Common.Data.Server.EventJackLogInfoData data_)
                    {
                        Create(data_.player_name, data_.difficulty, data_.song_id, data_.leader_card_id, data_.up_date, true);
                    }
                }
#endregion
            }
        }
    }
}

/*
 * Provides the base for script-driven scene objects: setCommand feeds a queue of commands, each a
 * short code with up to seven untyped arguments, and update advances that queue once per frame. A
 * command that reaches the head of the queue is handed to the MoveCommand hook. It ends when
 * CommandEndCheck is called by a subclass, by an expired wait, by a finished move (Move) or by a
 * finished fade (Alpha). CommandEndCheck pops the command and starts the next one, or runs the
 * one-shot completion action when the queue drains. Waits, movement easing and fades all advance
 * by TimeManager frame deltas. The nested scriptTask instead runs its own start, per-frame and end
 * delegates each time its update is called.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using PrideRia;
using Scenes.Common;
using Ionic.Zlib;

namespace Common.Adv
{
    public class ScriptObject
    {
        public enum ExecutionState : int
        {
            kWait = 0,
            kSetup = 1,
            kRun = 2,
            kEnd = 3,
            kError = 4
        }

        public enum SoundState : int
        {
            kWait = 0,
            kPlay = 1,
            kPause = 2,
            kStop = 3
        }

        //コマンド
        protected class Command
        {
            /// <summary>
            /// Code passed to MoveCommand when this entry reaches the head of the queue.
            /// </summary>
            private short _command;
            private System.Object _obj1;
            private System.Object _obj2;
            private System.Object _obj3;
            private System.Object _obj4;
            private System.Object _obj5;
            private System.Object _obj6;
            private System.Object _obj7;

            /// <summary>
            /// Arguments are kept as untyped objects. A consumer must unbox each one to the exact
            /// type that was boxed (a boxed short read as int throws InvalidCastException).
            /// </summary>
            public Command(
                    short       command_,
                    System.Object obj1_ = null,
                    System.Object obj2_ = null,
                    System.Object obj3_ = null,
                    System.Object obj4_ = null,
                    System.Object obj5_ = null,
                    System.Object obj6_ = null,
                    System.Object obj7_ = null 
            )
            {
                this._command = command_;
                this._obj1 = obj1_;
                this._obj2 = obj2_;
                this._obj3 = obj3_;
                this._obj4 = obj4_;
                this._obj5 = obj5_;
                this._obj6 = obj6_;
                this._obj7 = obj7_;
            }

            //_コマンドゲット
            public short getCommand(){
                return this._command;
            }
            //_オブジェクト１ゲット
            public System.Object getObj1(){
                return this._obj1;
            }
            //_オブジェクト２ゲット
            public System.Object getObj2(){
                return this._obj2;
            }
            //_オブジェクト３ゲット
            public System.Object getObj3(){
                return this._obj3;
            }
            //_オブジェクト４ゲット
            public System.Object getObj4(){
                return this._obj4;
            }
            //_オブジェクト５ゲット
            public System.Object getObj5(){
                return this._obj5;
            }
            //_オブジェクト６ゲット
            public System.Object getObj6(){
                return this._obj6;
            }
            //_オブジェクト７ゲット
            public System.Object getObj7(){
                return this._obj7;
            }
        }

        //キャラクター用コマンド
        protected class ChrCommand
        {
            /// <summary>
            /// Pairs a character name with a Command; every getter except getChrName forwards to
            /// the wrapped Command.
            /// </summary>
            private string _chrName;
            private Command _command;

            public ChrCommand(
                    string      chrName_,
                    short       command_,
                    System.Object obj1_ = null,
                    System.Object obj2_ = null,
                    System.Object obj3_ = null,
                    System.Object obj4_ = null,
                    System.Object obj5_ = null,
                    System.Object obj6_ = null,
                    System.Object obj7_ = null 
            )
            {
                this._chrName = chrName_;
                this._command = new Command(command_, obj1_, obj2_, obj3_, obj4_, obj5_, obj6_, obj7_);
            }

            //_コマンドゲット
            public short getCommand(){
                return this._command.getCommand();
            }
            //_オブジェクト１ゲット
            public System.Object getObj1(){
                return this._command.getObj1();
            }
            //_オブジェクト２ゲット
            public System.Object getObj2(){
                return this._command.getObj2();
            }
            //_オブジェクト３ゲット
            public System.Object getObj3(){
                return this._command.getObj3();
            }
            //_オブジェクト４ゲット
            public System.Object getObj4(){
                return this._command.getObj4();
            }
            //_オブジェクト５ゲット
            public System.Object getObj5(){
                return this._command.getObj5();
            }
            //_オブジェクト６ゲット
            public System.Object getObj6(){
                return this._command.getObj6();
            }
            //_オブジェクト７ゲット
            public System.Object getObj7(){
                return this._command.getObj7();
            }
            //_キャラクターネームゲット
            public string getChrName(){
                return this._chrName;
            }
        }
        protected class scriptCommand
        {
            /// <summary>
            /// Same wrapper as ChrCommand but keyed by an object name; getChrName returns that
            /// object name.
            /// </summary>
            private string _objectName;
            private Command _command;

            public scriptCommand(
                    string      objectName_,
                    short       command_,
                    System.Object obj1_ = null,
                    System.Object obj2_ = null,
                    System.Object obj3_ = null,
                    System.Object obj4_ = null,
                    System.Object obj5_ = null,
                    System.Object obj6_ = null,
                    System.Object obj7_ = null 
            )
            {
                this._objectName = objectName_;
                this._command = new Command(command_, obj1_, obj2_, obj3_, obj4_, obj5_, obj6_, obj7_);
            }

            //_コマンドゲット
            public short getCommand(){
                return this._command.getCommand();
            }
            //_オブジェクト１ゲット
            public System.Object getObj1(){
                return this._command.getObj1();
            }
            //_オブジェクト２ゲット
            public System.Object getObj2(){
                return this._command.getObj2();
            }
            //_オブジェクト３ゲット
            public System.Object getObj3(){
                return this._command.getObj3();
            }
            //_オブジェクト４ゲット
            public System.Object getObj4(){
                return this._command.getObj4();
            }
            //_オブジェクト５ゲット
            public System.Object getObj5(){
                return this._command.getObj5();
            }
            //_オブジェクト６ゲット
            public System.Object getObj6(){
                return this._command.getObj6();
            }
            //_オブジェクト７ゲット
            public System.Object getObj7(){
                return this._command.getObj7();
            }
            //_キャラクターネームゲット
            public string getChrName(){
                return this._objectName;
            }
        }

        /// <summary>
        /// Self-contained unit of work driven by repeated update calls. The first call optionally
        /// creates and shows the character and runs the start action. Each call runs the update
        /// action until it returns true. Then the end action runs and the character is optionally
        /// removed.
        /// </summary>
        public class scriptTask
        {
            /// <summary>
            /// Must be set through setScriptCharacterCtrl before the first update when _makeFlag is
            /// true, because start dereferences it.
            /// </summary>
            public ScriptCharacterCtrl _scc;
            public string _objectName;
            public short _command;
            public ScriptCharacter _charObject;
            public Action _startAct;
            /// <summary>
            /// Called with false on each update; returning true finishes the task.
            /// </summary>
            public Func<bool, bool> _updateAct;
            public Action _endAct;
            public bool _makeFlag;
            public bool _removeFlag;
            public bool _startFlag;
            public bool _endFlag;
            public Animator _anime;

            /// <summary>
            /// _startFlag starts true so the start action runs on the first start call, and
            /// _endFlag starts false so update does work.
            /// </summary>
            public scriptTask(
                    string objectName_,
                    short command_,
                    ScriptCharacter charObject_,
                    Action startAct_,
                    Func<bool, bool> updateAct_,
                    Action endAct_,
                    bool makeFlag_,
                    bool removeFlag_
            )
            {
                _objectName = objectName_;
                _command = command_;
                _charObject = charObject_;
                _startAct = startAct_;
                _updateAct = updateAct_;
                _endAct = endAct_;
                _makeFlag = makeFlag_;
                _removeFlag = removeFlag_;
                _startFlag = true;
                _endFlag = false;
            }

            ~scriptTask()
            {
                _scc = null;
                _objectName = null;
                _charObject = null;
                _startAct = null;
                _updateAct = null;
                _endAct = null;
                _anime = null;
            }

            /// <summary>
            /// The make step and the start action each run at most once, since their flags are
            /// cleared after use; later calls do nothing.
            /// </summary>
            public void start()
            {
                if (_makeFlag)
                {
                    this._scc.setViewlist(_charObject);
                    this._charObject.makeObject();
                    this._makeFlag = false;
                    this._charObject.View();
                }

                if (_startFlag)
                {
                    if (_startAct != null)
                    {
                        _startAct();
                    }
                    _startFlag = false;
                }
            }

            /// <summary>
            /// Once the update action returns true, _endFlag latches and later calls return at
            /// once, so the end action and the removal run a single time. With a null update action
            /// the task never finishes.
            /// </summary>
            public void update()
            {
                if (_endFlag == false)
                {
                    // start runs before the update action on every pass, so a value the start
                    // action prepares, such as a fade rate shared through a closure, is ready when
                    // the update action first reads it.
                    start();
                    if (_updateAct != null)
                    {
                        _endFlag = _updateAct(false);
                    }

                    if (_endFlag)
                    {
                        if (_endAct != null)
                        {
                            _endAct();
                        }

                        if (_removeFlag)
                        {
                            this._charObject.removeObject();
                            this._removeFlag = false;
                        }
                    }
                }
            }

            public void setAnime(Animator anime_){
                _anime = anime_;
            }
            public void setScriptCharacterCtrl(ScriptCharacterCtrl scc_){
                _scc = scc_;
            }
        }

        
        protected const float DEFAULT_ALPHA = 1.4f;
        
        protected bool _moveFlag;

        protected bool _fadeFlag = false;
        /// <summary>
        /// When set, the fades in Alpha and alphaCtrl run six times faster, and
        /// AccelerationAndDecelerationPattern multiplies the stored move speed by six.
        /// </summary>
        protected bool _skipFlag;
        protected bool _autoFlag;
        /// <summary>
        /// Set when the queue head still has to be passed to MoveCommand; update consumes it at its
        /// start.
        /// </summary>
        protected bool _commandFlag;
        /// <summary>
        /// When set, the expiry of _waitTime ends the current command through CommandEndCheck.
        /// </summary>
        protected bool _commandCheck;
        /// <summary>
        /// update clears this at its end, so a tap set before an update is visible only during that
        /// update.
        /// </summary>
        protected bool _isTap;


        /// <summary>
        /// Target of Move and MoveCheck; only x and y are read.
        /// </summary>
        protected Rect _objePos;
        protected string _objectName;
        protected ReadBinary _readBinary;
        protected ExecutionState _state;

        protected GameObject _gameObject;
        /// <summary>
        /// Pending commands in arrival order; index 0 is the command currently running.
        /// </summary>
        protected List<Command> _command;

        protected int _accessnum;

        protected int _moveAlpha;
        protected int _autoCnt;
        /// <summary>
        /// Pattern index for AccelerationAndDecelerationPattern: 0 normal, 1 and 2 eased, 3 to 5
        /// fixed multipliers of 2, 4 and 8.
        /// </summary>
        protected int _accelerationDeceleration;
        protected List<string> _commandTask;

        protected float _alpha;
        /// <summary>
        /// A negative value means no wait is running. While it is negative, update calls
        /// updateCommand every frame. While a wait runs, updateCommand is not called at all.
        /// </summary>
        protected float _waitTime = -1;
        protected float _moveSpeed;
        /// <summary>
        /// Distance covered so far in the current move, compared with _totalAmountMovement to get
        /// the easing ratio.
        /// </summary>
        protected float _amountMovement;
        protected float _totalAmountMovement;
        /// <summary>
        /// Last frame delta applied by a wait or fade. Completion code writes -1 here to reset it.
        /// </summary>
        protected float _beforTime;

        /// <summary>
        /// Completion action, run by CommandEndCheck when the queue empties and then cleared.
        /// </summary>
        protected Action _act;

        protected bool _settingFlag;
        protected bool _nextFlag;

        //---------------
        //   Public
        //---------------
        public ScriptObject()
        {
            // The queue exists from construction, so setCommand can be called before any other
            // setup.
            _command = new List<Command>();
        }

        public virtual void update()
        {
            // Dispatch of a newly queued head happens here on the next update, not inside
            // setCommand.
            if (_commandFlag && _command.Count > 0){
                MoveCommand(_command[0].getCommand());
                _commandFlag = false;
            }

            if (_waitTime < 0)
            {
                updateCommand();
            }else{
                // The wait is reduced only when the reported delta differs from the last one
                // applied, which is kept in _beforTime.
                if (_beforTime != TimeManager.deltaTime()){
                    _waitTime -= TimeManager.deltaTime();
                    _beforTime = TimeManager.deltaTime();
                }

                // If the wait ends while _commandCheck is false, the command is not ended here.
                // _waitTime just stays negative and updateCommand resumes on the next update.
                if (_waitTime < 0 && _commandCheck)
                {
                    CommandEndCheck();
                    _beforTime = -1;
                    _commandCheck = false;
                }
            }

            _isTap = false;
        }

        ~ScriptObject()
        {
            _objectName = null;
            _readBinary = null;
            _gameObject = null;
            _command = null;
            _commandTask = null;
            _act = null;
        }

        //移動できるかどうか
        public virtual void setMoveFlag(bool moveFlag_,string moveTarget_=" ")
        {
        	_moveFlag = moveFlag_;
        }
        //動作が終わった時のアクションを設定
        public virtual void setAction(Action act_)
        {
            // CommandEndCheck runs this when the queue empties and then clears it, so one
            // registration fires at most once.
            _act = act_;
        }

        //位置設定
        public virtual void setPos(float posX_ = 0, float posY_ = 0)
        {
            // Needs _gameObject set through setGameObject first; z is always reset to 0.
            Vector3 vec = new Vector3(posX_,posY_,0);
            _gameObject.transform.localPosition = vec;
        }

        //コマンド追加
        public virtual void setCommand(
                    short   command_,
                    System.Object obj1_ = null,
                    System.Object obj2_ = null,
                    System.Object obj3_ = null,
                    System.Object obj4_ = null,
                    System.Object obj5_ = null,
                    System.Object obj6_ = null,
                    System.Object obj7_ = null 
        ){
            // Commands run strictly in queue order: one added while others are pending waits until
            // CommandEndCheck has removed everything ahead of it.
            _command.Add(new Command(command_, obj1_, obj2_, obj3_, obj4_, obj5_, obj6_, obj7_));
            // Flags dispatch only when the added command is the queue head, that is when the
            // queue was empty before.
            if(_command.Count == 1){
                _commandFlag = true;
            }
        }

        //コマンド追加
        public virtual scriptTask setCommandTask(
                    string name_,
                    short   command_,
                    System.Object obj1_ = null,
                    System.Object obj2_ = null,
                    System.Object obj3_ = null,
                    System.Object obj4_ = null,
                    System.Object obj5_ = null,
                    System.Object obj6_ = null,
                    System.Object obj7_ = null 
        )
        {
            // Queues the command like setCommand. The returned task has no character and an update
            // action that always returns false, so it never finishes; ScriptProducer overrides
            // this.
            _command.Add(new Command(command_, obj1_, obj2_, obj3_, obj4_, obj5_, obj6_, obj7_));
            if(_command.Count == 1){
                _commandFlag = true;
            }

            return new scriptTask(
                    name_,
                    command_,
                    null,
                    () => {},
                    (bool tes) => { return false; },
                    () => {},
                    false,
                    false);
        }

        //_オブジェクト名設定
        public void setObjectName(string name_)
        {
            _objectName = name_;
        }

        //_ゲームオブジェクト設定
        public void setGameObject(GameObject gameObject_)
        {
            _gameObject = gameObject_;
        }

        /// <summary>
        /// Returns the instance as an untyped object; subclasses override it.
        /// </summary>
        public virtual System.Object getMyself()
        {
            return this;
        }

        //_X位置ゲット
        public float getPosX()
        {
            return _gameObject.transform.localPosition.x;
        }

        //_Y位置ゲット
        public float getPosY()
        {
            return _gameObject.transform.localPosition.y;
        }

        //_目的X位置ゲット
        public float getObjPosX()
        {
            return _objePos.x;
        }

        //_目的Y位置ゲット
        public float getObjPosY()
        {
            return _objePos.y;
        }

        //_オブジェクト名ゲット
        public string getObjectName()
        {
            return _objectName;
        }

        //アクティブ設定
        public virtual void setActive(bool active_)
        {
            // Needs _gameObject set through setGameObject first.
            _gameObject.SetActive(active_);
        }

        /// <summary>
        /// No-op in the base; ScriptProducer overrides it to drive its panel alpha.
        /// </summary>
        public virtual void setAlpha(float alpha_)
        {
        }

        public virtual void End()
        {
            // Destroys the game object but keeps the reference; Release clears it.
            DestroyCheck(_gameObject);
        }

        public virtual void Release()
        {
            // Drops references without destroying anything. Calling Release before End leaves End
            // with a null object, so nothing gets destroyed.
            _gameObject = null;
            _act = null;
            return;
        }

        //---------------
        //   Protected
        //---------------
        //命令の最後に行う処理
        protected virtual void CommandEndCheck()
        {
            //取得したコマンドを削除
            if(_command.Count != 0){
                // Remove matches by reference because Command does not override equality, so this
                // drops exactly the head entry.
                _command.Remove(_command[0]);

                // When the last command has finished and an action is set, the queue is replaced
                // and the action runs. With no action, nothing more happens until setCommand
                // queues again.
                if(_command.Count == 0)
                {
                    //アクションがあれば設定」
                    if(_act != null)
                    {
                        if(_command != null){
                            _command.Clear();
                            _command = null;
                            _command = new List<Command>();
                        }

                        // Cleared after the call so the completion action cannot fire twice; the
                        // commands it queues go to the fresh queue.
                        _act();
                        _act = null;
                        _commandFlag = true;
                    }
                }else{
                    // The next command starts within this call, not on the next update.
                    MoveCommand(_command[0].getCommand());
                }
            }
        }

        /// <summary>
        /// Ends the move only when both coordinates equal the target exactly. MoveCheck snaps an
        /// axis onto the target once it is within one step, which makes this equality reachable.
        /// </summary>
        protected virtual void Move()
        {
            if(_gameObject.transform.localPosition.x == _objePos.x && _gameObject.transform.localPosition.y == _objePos.y)
            {
                _moveFlag = false;
                CommandEndCheck();
            }else{
                MoveCheck();
            }
        }

        /// <summary>
        /// Uses the default magnification of 2.
        /// </summary>
        protected virtual float ShakeMin(float shakeCnt_)
        {
            return ShakeMin(shakeCnt_, 2);
        }

        protected virtual float ShakeMin(float shakeCnt_, int magnification_)
        {
            // Example: count 0.3 with magnification 2 gives 0.6; count 0.5 gives 1.0, which is
            // reset to 0, so the result is always below 1.
            float shakeMin_ = shakeCnt_ * magnification_;
            
            if (shakeMin_ >= 1)
            {
                shakeMin_ = 0;
            }

            return shakeMin_;
        }

        //加速度減衰をきめる　移動スピード基準
        protected virtual float AccelerationAndDecelerationPattern(int pattern_)
        {
            // Read before the skip multiplier below. Patterns 1 and 2 therefore adjust the
            // pre-skip speed, and a pattern outside 0 to 5 returns it unchanged.
            float moveSpeed = _moveSpeed;

            if (_skipFlag)
            {
                // This multiplies the stored field, not just this call's result.
                _moveSpeed *= 6;
            }

            // Both values are made non-negative so their ratio measures progress whatever the
            // direction of travel.
            if ( _amountMovement < 0)
            {
                _amountMovement *= -1;
            }

            if ( _totalAmountMovement < 0)
            {
                _totalAmountMovement *= -1;
            }
            // The progress ratio runs from 0 to 1, which maps to a sine rising from 0 to about
            // 0.84.
            float sinVal_ = SinChenger(_amountMovement, _totalAmountMovement);

            switch (pattern_)
            {
                //normal
                case 0:
                    moveSpeed = _moveSpeed;
                    break;
                //acceleration and deceleration 1
                case 1:
                    // Decelerates near the end (sine above 0.7, ratio above about 0.78) and
                    // accelerates in the middle. Example with speed 10: sine 0.8 gives 6, sine 0.3
                    // gives 10.9, sine 0.05 keeps the stored speed. The speed never drops below 1.
                    if (sinVal_ > 0.7f)
                    {
                        moveSpeed = moveSpeed - (sinVal_ * 5);
                        if (moveSpeed < 1)
                        {
                            moveSpeed = 1;
                        }
                    }
                    else if (sinVal_ > 0.1f)
                    {
                        moveSpeed = moveSpeed + (sinVal_ * 3);
                    }
                    else
                    {
                        moveSpeed = _moveSpeed;
                    }
                    break;
                //acceleration and deceleration 2
                case 2:
                    // Slows once the sine passes 0.5 (ratio above about 0.52) and speeds up before
                    // that. Example with speed 10: sine 0.6 gives 7.6, sine 0.2 gives 10.8. The
                    // floor is 1.
                    if (sinVal_ > 0.5f)
                    {
                        moveSpeed = moveSpeed - (sinVal_ * 4);
                        if (moveSpeed < 1)
                        {
                            moveSpeed = 1;
                        }
                    }
                    else
                    {
                        moveSpeed = moveSpeed + (sinVal_ * 4);
                    }
                    break;
                //fast
                case 3:
                    // Patterns 3 to 5 reset the pattern to 0. Later frames then take case 0, which
                    // returns the stored _moveSpeed, and MoveCheck has written the multiplied
                    // speed back into it, so the multiplier persists.
                    moveSpeed = _moveSpeed * 2;
                    _accelerationDeceleration = 0;
                    break;
                //quick
                case 4:
                    moveSpeed = _moveSpeed * 4;
                    _accelerationDeceleration = 0;
                    break;
                //instantaneous
                case 5:
                    moveSpeed = _moveSpeed * 8;
                    _accelerationDeceleration = 0;
                    break;
            }
            return moveSpeed;
        }

        //アルファ
        protected virtual void Alpha(GameObject ctrl_)
        {
            // Rate in alpha units per second; negative values fade out.
            float alpha = _alpha;

            if (_skipFlag)
            {
                alpha *= 6;
            }

            // ctrl_ must carry a UIPanel, or the next lines dereference null.
            UIPanel panel = ctrl_.GetComponent(typeof(UIPanel)) as UIPanel;
            
            if (_beforTime != TimeManager.deltaTime()){
                panel.alpha += alpha * TimeManager.deltaTime();
                _beforTime = TimeManager.deltaTime();
            }
            
            // The end test uses exact equality, so it relies on the panel alpha landing exactly on
            // 1 or 0.
            if (panel.alpha == 1 || panel.alpha == 0)
            {
            	_fadeFlag = false;
            	_beforTime = -1;
                // The fade is the current command, so reaching either bound ends it and starts the
                // next one.
                CommandEndCheck();
            }
        }

        /// <summary>
        /// Reads the whole file at path into memory. FileMode.Open throws if the file does not
        /// exist, and closing the reader also closes the underlying stream.
        /// </summary>
        protected byte[] LoadBin(string path)
        {
            //binary
            FileStream fs = new FileStream(path, FileMode.Open);
            BinaryReader br = new BinaryReader(fs);
            byte[] bstr = br.ReadBytes((int)br.BaseStream.Length);
            br.Close();
            
            return bstr;
        }

        protected virtual void MoveCheck()
        {
            // The eased speed is written back into _moveSpeed, so the next frame's easing starts
            // from this frame's result.
            _moveSpeed = AccelerationAndDecelerationPattern(_accelerationDeceleration);
            // Progress grows by one step per frame and feeds the next easing ratio.
            _amountMovement += _moveSpeed;

            // An axis within one step of the target snaps onto it; otherwise it moves one step
            // toward it. Example with target x 100 and step 10: x 95 lies between 90 and 110 and
            // snaps to 100, while x 50 moves to 60.
            if (_gameObject.transform.localPosition.x > _objePos.x - _moveSpeed && _gameObject.transform.localPosition.x < _objePos.x + _moveSpeed){
                Vector3 vec = _gameObject.transform.localPosition;
                vec.x = _objePos.x;
                _gameObject.transform.localPosition = vec;
            }else{
                if (_gameObject.transform.localPosition.x > _objePos.x){
                    Vector3 vec = _gameObject.transform.localPosition;
                    vec.x -= _moveSpeed;
                    _gameObject.transform.localPosition = vec;
                }else if(_gameObject.transform.localPosition.x < _objePos.x){
                    Vector3 vec = _gameObject.transform.localPosition;
                    vec.x += _moveSpeed;
                    _gameObject.transform.localPosition = vec;
                }
            }

            // The y axis follows the same snap-or-step rule, independently of x.
            if (_gameObject.transform.localPosition.y > _objePos.y - _moveSpeed && _gameObject.transform.localPosition.y < _objePos.y + _moveSpeed){
                Vector3 vec = _gameObject.transform.localPosition;
                vec.y = _objePos.y;
                _gameObject.transform.localPosition = vec;
            }else{
                if (_gameObject.transform.localPosition.y > _objePos.y){
                    Vector3 vec = _gameObject.transform.localPosition;
                    vec.y -= _moveSpeed;
                    _gameObject.transform.localPosition = vec;
                }else if(_gameObject.transform.localPosition.y < _objePos.y){
                    Vector3 vec = _gameObject.transform.localPosition;
                    vec.y +=  _moveSpeed;
                    _gameObject.transform.localPosition = vec;
                }
            }
        }

        //_コマンドのアップ
        protected virtual void updateCommand()
        {
        }

        //_コマンドのチェック
        protected virtual void MoveCommand(short command_)
        {
        }

        /// <summary>
        /// Skips null (including Unity objects already destroyed), so it can be called repeatedly
        /// on the same reference.
        /// </summary>
        protected void DestroyCheck(GameObject obj_)
        {
            if (obj_ != null){
                GameObject.Destroy (obj_);
            }
        }

        /// <summary>
        /// Example: 50 of 100 gives sin(0.5), about 0.479.
        /// </summary>
        protected float SinChenger(float presentValue_, float maxValue_)
        {
            //Sin
            float sinVal_ = Mathf.Sin(presentValue_ / maxValue_);

            return sinVal_;
        }

        //スキップ設定
        public void setSkipFlag(bool skipFlag_)
        {
            _skipFlag = skipFlag_;
        }

        //オート設定
        public void setAutoFlag(bool autoFlag_)
        {
            _autoFlag = autoFlag_;
        }
        //オートカウント設定
        public void setAutoCnt(int cnt_)
        {
            _autoCnt = cnt_;
        }
        //オートカウントゲット
        public int getAutoCnt()
        {
            return _autoCnt;
        }

        //タップした時
        public void isTap(bool isTap_)
        {
            // The flag is cleared at the end of the next update.
            _isTap = isTap_;
        }

        /// <summary>
        /// Default reports true; subclasses can override it.
        /// </summary>
        public virtual bool voicePlay()
        {
            return true;
        }

        public virtual void scriptObjLog(string messe_)
        {

        }

        public void isNext(bool nextFlag_)
        {
            _nextFlag = nextFlag_;
        }

        public void isSetting(bool settingFlag_){
            _settingFlag = settingFlag_;
        }
    }
}

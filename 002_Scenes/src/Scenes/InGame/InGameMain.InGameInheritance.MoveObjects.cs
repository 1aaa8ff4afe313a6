/*
 * Drives the in-game tap icons. MoveObjectComprehension moves queued move objects into an active
 * list by time, places each one from a table of positions indexed by millisecond, pins type 1
 * objects at the collider point, and reports a head object that outlives the delete time as a
 * miss. Type 1 and type 2 objects are linked: a type 2 object reuses the image index of the last
 * type 1 release and, when no queued trail index exists, takes over that object's trail. The first
 * unpushed type 1 object to reach the collider is held in the shared wait data until delete clears
 * it. MoveObjectIconManage keeps a fixed pool of 30 icon GameObjects cloned from one prefab child
 * and gives each released object a character sprite, a frame sprite and a sorting order. The
 * Default, TimingAdjust and Tutorial subclasses forward the interface members to these bases.
 */
using global::Common.RapData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using Scenes.Common;
namespace Scenes.InGame
{
  public partial class InGameMain
  {
    #region class:InGameInheritance
    private partial class InGameInheritance
    {
      #region class:MoveObjectComprehension
      /// <summary>
      /// move object normal default.
      /// </summary>
      protected partial class MoveObjectComprehension
      {
        #region func:public
        /// ----------------------------------------------
        /// <summary>
        /// class移動処理。
        /// </summary>
        /// <param name="time_">時間。</param>
        public void run(double time_)
        {
          // Delete runs first, so a head object past the delete time is reported before anything
          // new is released or moved this frame.
          Delete();
          if(_queue.Count > 0){
            // At most one queued object is released per call, even if several queued times have
            // already passed; the rest follow on later calls.
            if(time_ >= _queue.Peek().times){
              _move.Add(_queue.Dequeue());
              // _k.idx indexes the object just appended; the type 2 branch below also reads the
              // object before it at _k.idx - 1.
              this._k.idx = this._move.Count - 1;
              MoveObjectDataClass moc = this._move[_k.idx];
              if(moc.type == 2){
                // A type 2 object takes the image index stored by the latest type 1 release, so
                // both show the same character.
                moc.waitImageIdx = _waitData.imageIndex;
              }
              moc.data = _manage.get(moc);
              if(moc.type == 1){
                // Only a type 1 object gets a new trail for its element, and its image index is
                // kept for the type 2 object that follows.
                moc.data.trailIdx = _circleTrail.get(moc.data.element);
                _waitData.imageIndex = moc.data.imageIdx;
              } else if(moc.type == 2){
                int queIdx = _circleTrail.getQueIndex();
                // With no queued trail index, the previous object's trail is marked for both
                // objects and handed over; the previous object gets -1 so only the new owner runs
                // it.
                if(queIdx < 0){
                  _circleTrail.setStatusBoth(_move[_k.idx - 1].data.trailIdx);
                  moc.data.trailIdx = _move[_k.idx - 1].data.trailIdx;
                  _move[_k.idx - 1].data.trailIdx = -1;
                } else {
                  moc.data.trailIdx = queIdx;
                }
              }
            }
          }
          if(_waitData.tmpData != null){
            // The held object is no longer in _move, so its progress is advanced here so that
            // delete can compare it with _stime.
            _waitData.tmpData.progress = time_ - _waitData.tmpData.times;
          }
          // The loop counter is the shared _k.i field; after a removal it is decremented so the
          // element that slides into this slot is not skipped.
          for(this._k.i = 0;this._k.i < _move.Count;this._k.i++){
            this._modcTmp = this._move[_k.i];
            // Progress is the time in seconds since the object's scheduled time.
            this._modcTmp.progress = time_ - this._modcTmp.times;
            // begin:先にcolliderまで進ませる。
            if(this._modcTmp.type == 1
              && this._modcTmp.progress >= this._main._stime){
              // moETmpSet is true when this object may leave _move: it was pushed, or it becomes
              // the held wait object. It stays false when a different unpushed object is already
              // held.
              bool moETmpSet = true;
              if(!this._modcTmp.push){
                if(this._waitData.tmpData == null){
                  this._waitData.tmpData = this._modcTmp;
                } else{
                  moETmpSet = false;
                }
              }
              if(moETmpSet)
              {
                // If the removed object was the last in the list, its trail index goes back to the
                // trail queue. Otherwise the next object's trail is set to its end status.
                this._move.RemoveAt(this._k.i);
                if(this._move.Count <= this._k.i){
                  _circleTrail.addQueIndex(_modcTmp.data.trailIdx);
                } else{
                  this._circleTrail.setStatusEnd(_move[_k.i].data.trailIdx);
                }
                this._modcTmp.data.trailIdx = -1;
                // Step back so the loop increment revisits the same index, which now holds the
                // next object.
                this._k.i--;
              }
              // The object is placed at the collider point even when it stays in _move because
              // another object is already held.
              this._modcTmp.data.trans.localPosition = this._colliderVec;
              // end:先にcolliderまで進ませる。
            } else{
              // Converts progress to whole milliseconds for the table lookup, e.g. 0.2347 s gives
              // 234.7, floored to 234; the ceil and the /1 and *1 leave that whole value
              // unchanged.
              this._modcTmp.timeKey = Common.Util.manualCeil((this._modcTmp.progress * 1000d).manualFloor()
                / 1) * 1;
              // Beyond _timeTableLimit the position is left where it was last set.
              if(this._modcTmp.timeKey <= this._main._timeTableLimit){
                this._modcTmp.data.trans.localPosition = _timeTable[_modcTmp.timeKey];
              }
            }
            // A trailIdx of -1 means the object owns no trail, which includes an object just
            // removed above.
            if(this._modcTmp.data.trailIdx > -1){
              this._circleTrail.run(this._modcTmp);
            }
          }
        }
        /// <summary>
        /// only_ set to true stops after the held object is released; otherwise the head entry of
        /// _move is also removed through DeleteEnt.
        /// </summary>
        public void delete(MoveObjectDataClass data_, bool only_ = false)
        {
          // A nonzero type ends any held wait object: its trail is deactivated, its event effect
          // loop is switched off, and its icon is hidden.
          if(data_.type != 0 && _waitData.tmpData != null){
            if(_waitData.tmpData.data.trailIdx > -1){
              _circleTrail.deactive(_waitData.tmpData.data.trailIdx);
            }
            // A type 2 object that arrives before the held object reached _stime also drops the
            // head entry of _move.
            if(data_.type == 2  && _waitData.tmpData.progress < _main._stime){
              this._move.RemoveAt(0);
            }
            _main.SetEventEffectLoop(_waitData.tmpData.position, _waitData.tmpData.data.element, _waitData.tmpData.data.eventEffect, _waitData.tmpData.data.boostPoint, false);
            _waitData.tmpData.data.obj.SetActive(false);
            // The wait data setter always accepts null, so this frees the slot for the next type 1
            // object.
            _waitData.tmpData = null;
            if(only_){return;}
          }
          DeleteEnt(data_);
        }
        /// <summary>
        /// Picks the object that input should judge next. It leaves _move as it is, but in some
        /// branches it dequeues from _queue.
        /// </summary>
        public MoveObjectDataClass getWithOutDelete(
          bool continued = false
        ){
          MoveObjectDataClass resul = _waitData.tmpData;
          if(this._move.Count > 0){
            if(resul == null){
              // Past the delete time, the head is returned only when another object follows it; a
              // lone expired head gives null.
              if(this._move[0].progress >= this._main._deleteTime){
                if(this._move.Count != 1){
                  resul = this._move[0];
                }
              } else{
                resul = this._move[0];
              }
            } else if(resul.push){
              // After the held object was pushed, the head is returned unless it is type 1. A lone
              // type 1 head makes it take the next queued object, and otherwise the second entry
              // is returned.
              resul = 
                (this._move[0].type != 1)
                ? this._move[0]
                : this._move.Count <= 1
                  ? this._queue.Dequeue()
                  : this._move[1]
              ;
            }
          } else if(!continued){
            // With nothing active and continued false, a pushed held object makes it dequeue the
            // next object, and the held object is given the queued trail index.
            if(resul != null && resul.push){
              resul = this._queue.Dequeue();
              _waitData.tmpData.data.trailIdx = _circleTrail.getQueIndex();
            }
          } else if(resul == null && _queue.Count > 0 && _queue.Peek().type == 2){
            resul = _queue.Dequeue();
          }
          return resul;
        }
        /// <summary>
        /// The held wait object must be set: it takes the queued trail index and is released
        /// through delete with only_ set to true.
        /// </summary>
        public void deleteForTypeWait()
        {
          _waitData.tmpData.data.trailIdx = _circleTrail.getQueIndex();
          delete(_waitData.tmpData, true);
        }
        #endregion

        #region public-struct
        /// <summary>
        /// Layout settings for one move path; sdegree is the start angle, and cmax is the last
        /// millisecond index of the position table.
        /// </summary>
        public class MoveObjectStructClass
        {
          public MoveObjectStructClass(){}
          public string name {
            get; set;
          }
          public string cicle {
            get; set;
          }
          public float degplus{
            get; set;
          }
          public float sdegree {
            get; set;
          }
          public bool invert {
            get; set;
          }
          public string circleName{
            get; set;
          }
          public string circleChildName {
            get; set;
          }
          public int cmax {
            get; set;
          }
        }
        #endregion

        #region call:protected:virtual
        /// ----------------------------------------------
        protected virtual void SaveQueery(IEnumerable<MoveObjectDataClass> query_){}
        /// <summary>
        /// Builds the release queue from the sequence, which is expected to be in time order
        /// because run only checks the queue's head.
        /// </summary>
        protected virtual void QueueInit(IEnumerable<MoveObjectDataClass> query_){
          _queue = new Queue<MoveObjectDataClass>(query_);
        }
        /// <summary>
        /// Replaces the queue contents with a single object; TimingAdjust uses this to replay its
        /// saved first object.
        /// </summary>
        protected virtual void QueueInit(MoveObjectDataClass queData_){
          _queue.Clear();
          _queue.Enqueue(queData_);
        }
        #endregion

        #region func:private
        /// ----------------------------------------------
        private void Delete()
        {
          // Only the head of _move is checked, so at most one expiry is reported per run.
          if(_move.Count > 0){
            MoveObjectDataClass tmpCD = this._move[0];
            if(tmpCD.progress >= this._main._deleteTime){
              if(tmpCD.type != 0
                && this._waitData.tmpData != null
                && !this._waitData.tmpData.push
              ){
                // A held object that was never pushed is reported together with the expiring head,
                // with the same judge value.
                this._main._moveObjectInput.setResult(this._waitData.tmpData, GetJudgeDataFromDelete());
              }
              this._main._moveObjectInput.setResult(tmpCD, GetJudgeDataFromDelete());
            }
          }/// END if(_move.Count > 0){
        }
        private InGameConst.Judge GetJudgeDataFromDelete()
        {
          // The result is kMiss after it has passed through skillJudgeChange.
          InGameConst.Judge resulJud = _main._gskm.skillJudgeChange(InGameConst.Judge.kMiss);
          return resulJud;
        }
        /// <summary>
        /// It always removes index 0, so tmp_ is expected to be the head of _move.
        /// </summary>
        private void DeleteEnt(MoveObjectDataClass tmp_){
          // Without icon data, the queued trail index is deactivated instead, if one exists.
          if(tmp_.data == null){
            int queIndex = _circleTrail.getQueIndex();
            if(queIndex > -1){
              _circleTrail.deactive(queIndex);
            }
            return;
          }
          if(tmp_.data.trailIdx > -1){
            _circleTrail.deactive(tmp_.data.trailIdx);
          }
          tmp_.data.obj.SetActive(false);
          this._move.RemoveAt(0);
        }
        /// <summary>
        /// Fills _timeTable with one position per millisecond from 0 to cmax, plus a matching
        /// rotation for the trail. The angle grows linearly, e.g. degreePlus 90 at index 500 gives
        /// sdegree + 45.
        /// </summary>
        private void ThreadTableCreate()
        {
          this._timeTable = new Vector2[this._threadData.data.cmax + 1];
          Quaternion[] qt = new Quaternion[this._threadData.data.cmax + 1];
          float movex = 0.0f;
          float movey = 0.0f;
          int index = 0;
          for(int i = 0;i <= this._threadData.data.cmax;i++){
            movex = movey = 0.0f;
            index = 1 * i;
            this._main.calcCircleXY(
              ref movex, ref movey
              , this._threadData.radius
              , this._threadData.data.sdegree + (this._threadData.degreePlus * (index / 1000f)));
            // The ref locals write straight into the array slots.
            ref Vector2 vec = ref this._timeTable[index];
            vec = new Vector2(this._threadData.ci.x + movex ,this._threadData.ci.y + movey);
            ref Quaternion q = ref qt[index];
            // The trail rotation about z starts at sd and moves by degreeSecond per second in the
            // same way.
            q = Quaternion.Euler(0,0,this._threadData.sd + (this._threadData.degreeSecond * (index / 1000f)));
          }
          this._circleTrail.setTalbe(qt);
          qt = null;
          // The thread data is cleared after use, so the table can be built only once for each set
          // of thread data.
          this._threadData = null;
        }
        #endregion

        #region structure
        /// <summary>
        /// variable in statement.
        /// </summary>
        private class MoveObjectKeepData
        {
          public Vector2 vec2;
          /// <summary>
          /// i and idx hold the loop counter and the newest index for run. They are kept in fields
          /// rather than locals.
          /// </summary>
          public int i;
          public int max;
          public int objLimitIdx;
          public int idx;
        }
        /// <summary>
        /// Holds the wait object shared across frames, together with the image index passed from a
        /// type 1 object to the type 2 object that follows.
        /// </summary>
        private class MoveObjectWaitEndData
        {
          private MoveObjectDataClass _data;
          public MoveObjectWaitEndData(){
            this._data = null;
          }
          public MoveObjectDataClass tmpData {
            get{
              return this._data;
            }
            set{
              // A non-null value is stored only while the slot is empty, so the first holder wins
              // until the slot is set to null.
              if(value != null){
                if(this._data == null){
                  this._data = value;
                }
              } else{
                this._data = value;
              }
            }
          }
          public int imageIndex {
            get; set;
          }
          public bool isLast {
            get; set;
          }
        }
        /// <summary>
        /// Inputs for ThreadTableCreate: radius, circle centre ci, degrees per second for position
        /// and rotation, start angle sd, and path settings.
        /// </summary>
        private class MoveObjectThreadData
        {
          public MoveObjectThreadData(){}
          public float radius {
            get; set;
          }
          public float degreePlus {
            get; set;
          }
          public float degreeSecond {
            get; set;
          }
          public float sd {
            get; set;
          }
          public Vector2 ci {
            get; set;
          }
          public MoveObjectStructClass data {
            get; set;
          }
        }
        #endregion /// END structure
      }// END class:MoveObjectComprehension
      #endregion

      #region class:MoveObjectComprehensionDefault
      /// <summary>
      /// Exposes the base behaviour unchanged through the interface; each member forwards to the
      /// base.
      /// </summary>
      protected class MoveObjectComprehensionDefault : MoveObjectComprehension,IMoveObjectComprehension
      {
        void IMoveObjectComprehension.create(InGameInheritance main_, IMoveObjectIconManage manage_)
        {
          create(main_, manage_);
        }
        void IMoveObjectComprehension.init(MoveObjectComprehension.MoveObjectStructClass data_, IEnumerable<MoveObjectDataClass> query_)
        {
          init(data_, query_);
        }
        void IMoveObjectComprehension.run(double time_)
        {
          run(time_);
        }
        void IMoveObjectComprehension.delete(MoveObjectDataClass data_, bool only_)
        {
          delete(data_, only_);
        }
        MoveObjectDataClass IMoveObjectComprehension.getWithOutDelete(bool continued)
        {
          return getWithOutDelete(continued);
        }
        void IMoveObjectComprehension.deleteForTypeWait()
        {
          deleteForTypeWait();
        }
        double IMoveObjectComprehension.getFirstTimes()
        {
          return getFirstTimes();
        }
        Material IMoveObjectComprehension.material {
          get{
            return this.material;
          }
          set{
            this.material = value;
          }
        }
        MoveObjectDataClass IMoveObjectComprehension.waitData {
          get{
            return this.waitData;
          }
          set{
            this.waitData = value;
          }
        }
        bool IMoveObjectComprehension.isThreadEnd {
          get{
            return this.isThreadEnd;
          }
        }
      }
      #endregion

      #region class:MoveObjectComprehensionTimingAdjust
      protected class MoveObjectComprehensionTimingAdjust : MoveObjectComprehension, IMoveObjectComprehension
      {
        /// <summary>
        /// The single object saved from the initial query so that reset can queue it again.
        /// </summary>
        private MoveObjectDataClass _queData;
        protected override void SaveQueery(IEnumerable<MoveObjectDataClass> query_)
        {
          // Keeps the element that Common.Util.GetEnumeratorFirst returns from the query's
          // enumerator.
          _queData = Common.Util.GetEnumeratorFirst<MoveObjectDataClass>(query_.GetEnumerator());
        }
        /// <summary>
        /// Empties the queue and queues the saved object again, so the same object can be replayed.
        /// </summary>
        public void reset()
        {
          this.QueueInit(_queData);
        }
        #region interface:IMoveObjectComprehension
        void IMoveObjectComprehension.create(InGameInheritance main_, IMoveObjectIconManage manage_)
        {
          create(main_, manage_);
        }
        void IMoveObjectComprehension.init(MoveObjectComprehension.MoveObjectStructClass data_, IEnumerable<MoveObjectDataClass> query_)
        {
          init(data_, query_);
        }
        void IMoveObjectComprehension.run(double time_)
        {
          run(time_);
        }
        void IMoveObjectComprehension.delete(MoveObjectDataClass data_, bool only_)
        {
          delete(data_, only_);
        }
        MoveObjectDataClass IMoveObjectComprehension.getWithOutDelete(bool continued)
        {
          return getWithOutDelete(continued);
        }
        void IMoveObjectComprehension.deleteForTypeWait()
        {
          deleteForTypeWait();
        }
        double IMoveObjectComprehension.getFirstTimes()
        {
          return getFirstTimes();
        }
        Material IMoveObjectComprehension.material {
          get{
            return this.material;
          }
          set{
            this.material = value;
          }
        }
        MoveObjectDataClass IMoveObjectComprehension.waitData {
          get{
            return this.waitData;
          }
          set{
            this.waitData = value;
          }
        }
        bool IMoveObjectComprehension.isThreadEnd {
          get{
            return this.isThreadEnd;
          }
        }
        #endregion
      }
      #endregion

      #region class:MoveObjectComprehensionTutorial
      /// <summary>
      /// Adds tutorial helpers that act on the head of _move on top of the forwarding interface
      /// members.
      /// </summary>
      protected class MoveObjectComprehensionTutorial : MoveObjectComprehension, InGameMain.InGameInheritance.IMoveObjectComprehension
      {
        #region tutorialMethod
        public void tutorialFirstObjectCenter()
        {
          // Pins the head object at the collider point; _move must not be empty.
          this._move[0].data.trans.localPosition = this._colliderVec;
        }
        public void tutorialFirstObjectDelete()
        {
          MoveObjectDataClass tmpCD = this._move[0];
          // Reports the head as kPerfect directly, without applying the skill judge change used
          // for misses.
          _main._moveObjectInput.setResult(tmpCD, InGameConst.Judge.kPerfect);
        }
        public bool tutorialFirstObjectTimeOver()
        {
          bool resul = false;
          if(this._move.Count > 0){
            // True once the head reaches _stime; an empty list gives false.
            resul = this._move[0].progress >= this._main._stime;
          }
          return resul;
        }
        #endregion

        #region interface:IMoveObjectComprehension
        void IMoveObjectComprehension.create(InGameInheritance main_, IMoveObjectIconManage manage_)
        {
          create(main_, manage_);
        }
        void IMoveObjectComprehension.init(MoveObjectComprehension.MoveObjectStructClass data_, IEnumerable<MoveObjectDataClass> query_)
        {
          init(data_, query_);
        }
        void IMoveObjectComprehension.run(double time_)
        {
          run(time_);
        }
        void IMoveObjectComprehension.delete(MoveObjectDataClass data_, bool only_)
        {
          delete(data_, only_);
        }
        MoveObjectDataClass IMoveObjectComprehension.getWithOutDelete(bool continued)
        {
          return getWithOutDelete(continued);
        }
        void IMoveObjectComprehension.deleteForTypeWait()
        {
          deleteForTypeWait();
        }
        double IMoveObjectComprehension.getFirstTimes()
        {
          return getFirstTimes();
        }
        Material IMoveObjectComprehension.material {
          get{
            return this.material;
          }
          set{
            this.material = value;
          }
        }
        MoveObjectDataClass IMoveObjectComprehension.waitData {
          get{
            return this.waitData;
          }
          set{
            this.waitData = value;
          }
        }
        bool IMoveObjectComprehension.isThreadEnd {
          get{
            return this.isThreadEnd;
          }
        }
        #endregion
      }
      #endregion /// END : protected class MoveObjectComprehensionTutorial

      #region class:MoveObjectIconManage
      /// <summary>
      /// Owns the icon pool, the per-character images and the random image picker. create must run
      /// before init.
      /// </summary>
      protected class MoveObjectIconManage
      {
        /// <summary>
        /// Start of the sorting order, which counts down as icons are handed out.
        /// </summary>
        public const int kDefaultLayer = 6000;
        private const int _kIconMax = 30;
        protected InGameMain.InGameInheritance _main;
        private MoveObjectIconData[] _objectList;
        protected MoveObjectIconImageData[] _imageList;
        private MoveObjectIconRandom _rdm;
        /// <summary>
        /// _idx is the round-robin start for pool searches; _layer is the next sorting order to
        /// use.
        /// </summary>
        private int _idx,_layer;
        private Quaternion _quaDef,_quaRev;
        public System.Action<int, MoveObjectIconImageData> eventAct {
          get; set;
        }
        public void create(InGameInheritance main_)
        {
          this._main = main_;
          this._objectList = new MoveObjectIconData[_kIconMax];
          // One image entry for each character, indexed from 0.
          this._imageList = new MoveObjectIconImageData[main_._charCount];
          this._rdm = new MoveObjectIconRandom(this._imageList.Length);
          this._quaDef = new Quaternion(0.0f,0.0f,0.0f,0.0f);
          this._quaRev = new Quaternion(0.0f, 0.0f, 180.0f, 0.0f);
          this._layer = kDefaultLayer;
        }
        public void init()
        {
          MoveObjectIconData objData = null;
          GameObject resource_icon = Common.ResourceManager.load<GameObject>("Data/UI/InGame/InGame_TapIcon_New");
          // The prefab is instantiated under the 3D camera anchor, and one named child serves as
          // the template for every icon.
          GameObject instanceTapIconLayer = NGUITools.AddChild(this._main._anchor3DCamera,resource_icon);
          GameObject resource_child = instanceTapIconLayer.getChild(_kUICenterTapIcon);
          const float kScale = 130.0f;
          Vector3 startScale = Vector3.zero;
          startScale.Set(kScale,kScale,0.0f);
          // Root scale 130; character, frame and effect children are scaled 0.8, 1 and 1.3 unless
          // a subclass changes the character scale.
          Vector3 chrscale = this.GetDefaultChrVector();
          Vector3 framescale = new Vector3(1.0f, 1.0f, 0.0f); ;
          Vector3 effectscale = new Vector3(1.3f, 1.3f, 0.0f);
          for(int i = 0;i < _kIconMax;i++){
            this._objectList[i] = new MoveObjectIconData();
            objData = this._objectList[i];
            objData.obj = NGUITools.AddChild(instanceTapIconLayer,resource_child);
            objData.trans = objData.obj.transform;
            objData.chr = objData.obj.getChildComp<SpriteRenderer>("Chr");
            objData.frame = objData.obj.getChildComp<SpriteRenderer>("Frame");
            objData.effect = objData.obj.getChildComp<SpriteRenderer>("FrameEf");
            objData.chr.transform.localScale = chrscale;
            objData.frame.transform.localScale = framescale;
            objData.effect.transform.localScale = effectscale;
            objData.obj.transform.localScale = startScale;
            objData.idx = i;
            objData.obj.SetActive(false);
            // Icons start inactive and parked far off-screen until get takes them.
            objData.trans.localPosition = new Vector3(0.0f,100000.0f,0.0f);
          }
          // The template child is destroyed after cloning, so only the 30 pool icons remain under
          // the layer.
          NGUITools.DestroyImmediate(resource_child);
          // SetImageData invokes eventAct for each image, so eventAct must be assigned before init
          // runs.
          this.SetImageData();
          this._idx = 0;
        }
        public MoveObjectIconData get(MoveObjectDataClass data_)
        {
          int max = _kIconMax;
          // Scans at most 30 slots from _idx for an inactive icon. E.g. with _idx 28, slots 28 and
          // 29 active and slot 0 inactive, slot 0 is taken. If every icon is active, the scan ends
          // back at the start slot and reuses that active icon.
          while(max > 0)
          {
            if(!this._objectList[this._idx].obj.activeInHierarchy){
              break;
            }
            max--;
            if(++this._idx >= _kIconMax){this._idx = 0;}
          }
          MoveObjectIconData resul = this._objectList[this._idx];
          resul.obj.SetActive(true);
          resul.trailIdx = -1;
          // A type 2 object reuses its paired image. Other types draw a random image, which stays
          // the same while the previous draw was made with same set.
          if(data_.type == 2){
            resul.imageIdx = data_.waitImageIdx;
          } else{
            resul.imageIdx = _rdm.get(data_.same);

          }
          MoveObjectIconImageData idataTmp = this._imageList[resul.imageIdx];
          resul.chr.sprite = idataTmp.character;
          /// frame
          FrameSet(data_, resul, idataTmp);
          // The next search starts after the slot just used.
          if(++this._idx >= _kIconMax){this._idx = 0;}
          idataTmp = null;
          return resul;
        }
        public MoveObjectIconData get(int idx_)
        {
          return _objectList[idx_];
        }
        public void resetSame()
        {
          // Clears the lock, so the next random draw picks a new image.
          _rdm.reset();
        }
        /// <summary>
        /// Cuts the icon sprites out of the shared render texture using rectangles read from the
        /// TapIconXml asset, then builds one image entry per character.
        /// </summary>
        protected virtual void SetImageData()
        {
          string rootPath = "Documents";
          Texture2D tex = new Texture2D(512, 512, TextureFormat.ARGB32, false);
          SetTexture(ref tex);
          // The render texture reference is cleared once its pixels are copied into tex.
          InGameRapData.outside.renderTex = null;
          TextAsset xmlAsset = UnityEngine.Object.Instantiate<TextAsset>(Resources.Load<TextAsset>(rootPath + "/InGame/xml/TapIconXml"));
          XmlDocument doc = new XmlDocument();
          // A null resolver stops the XML document from fetching external resources.
          doc.XmlResolver = null;
          doc.LoadXml(xmlAsset.text);
          XmlNodeList imgList = doc.GetElementsByTagName("img");
          Dictionary<string, Sprite> spriteList = new Dictionary<string, Sprite>();
          XmlNode node;
          string name;
          int left, top, width, height;
          for(int i = 0;i < imgList.Count;i++){
            node = imgList.Item(i);
            // Each img node needs name, left, top, width and height children. A repeated name
            // makes Dictionary.Add throw.
            name = node["name"].InnerText;
            left = int.Parse(node["left"].InnerText);
            top = int.Parse(node["top"].InnerText);
            width = int.Parse(node["width"].InnerText);
            height = int.Parse(node["height"].InnerText);
            spriteList.Add(name, Sprite.Create(tex, new Rect(left, top, width, height), new Vector2(0.5f, 0.5f)));
          }
          ReplaceTexture(ref spriteList);
          MoveObjectIconImageData imageData = null;
          Dictionary<int, string> sdPosition = _main.GetSdPosition(_main.GetPositionKeyEvenOdd(), _main._charCount);
          for(int i = 1, max = this._imageList.Length;i <= max;i++){
            int idx = i - 1;
            this._imageList[idx] = new MoveObjectIconImageData();
            imageData = this._imageList[idx];
            imageData.character = spriteList["Chr" + Common.Util.padInt2Str(i, 2)];
            // The position value is read as a number and shifted to zero-based.
            imageData.kissIndex = int.Parse(sdPosition[i]) - 1;
            string frameKey = string.Empty;
            string syncKey = string.Empty;
            int element = GetCharElement(idx);
            // Elements 1 to 3 map to frame keys 01 to 03 and sync keys 11 to 13. Any other element
            // leaves both keys empty, so the lookups use the bare prefixes.
            switch(element){
              case 3:
                frameKey = "03";
                syncKey = "13";
                break;
              case 2:
                frameKey = "02";
                syncKey = "12";
                break;
              case 1:
                frameKey = "01";
                syncKey = "11";
                break;
            }
            imageData.frame = spriteList["Frame" + frameKey];
            imageData.frameSync = spriteList["Frame" + syncKey];
            imageData.element = element;
            imageData.framePress = spriteList["FrameEf" + frameKey];
            imageData.framePressSync = spriteList["FrameEf" + syncKey];
            // Hands each finished image entry to the callback with its zero-based index.
            eventAct(idx, imageData);
          }
          spriteList = null;
        }
        protected virtual Vector3 GetDefaultChrVector()
        {
          Vector3 resul = Vector3.zero;
          resul.Set(0.8f, 0.8f, 0.0f);
          return resul;
        }
        /// <summary>
        /// Decodes the shared render texture's PNG bytes into the new texture.
        /// </summary>
        protected virtual void SetTexture(ref Texture2D texture_)
        {
          texture_.LoadImage(InGameRapData.outside.renderTex.EncodeToPNG());
        }
        /// <summary>
        /// Hook for subclasses to change the sprite set before images are assigned; the base does
        /// nothing.
        /// </summary>
        protected virtual void ReplaceTexture(ref Dictionary<string, Sprite> splist_){}
        /// <summary>
        /// Type 0 objects use the frame renderer and all other types use the effect renderer; only
        /// the chosen renderer is shown.
        /// </summary>
        protected virtual void FrameSet(MoveObjectDataClass data_, MoveObjectIconData tmp_, MoveObjectIconImageData image_)
        {
          SpriteRenderer target = null;
          bool isFrame = false;
          // Without same, the plain sprite is used; with same, sync chooses the sync variant.
          if(!data_.same){
            if(data_.type == 0){
              target = tmp_.frame;
              target.sprite = image_.frame;
              isFrame = true;
            } else{
              target = tmp_.effect;
              target.sprite = image_.framePress;
              isFrame = false;
            }
          } else{
            if(data_.type == 0){
              isFrame = true;
              target = tmp_.frame;
            } else{
              isFrame = false;
              target = tmp_.effect;
            }
            if(data_.sync){
              target.sprite = isFrame ? image_.frameSync : image_.framePressSync;
            } else{
              target.sprite = isFrame ? image_.frame : image_.framePress;
            }
          }
          tmp_.frame.gameObject.SetActive(isFrame);
          tmp_.effect.gameObject.SetActive(!isFrame);
          // Positions 2 and 3 use the _quaRev rotation and every other position uses _quaDef.
          target.transform.localRotation = (data_.position != 2 && data_.position != 3) ? this._quaDef : this._quaRev;
          // The element is stored zero-based, so image element 1 becomes 0.
          tmp_.element = image_.element - 1;
          tmp_.kissIndex = image_.kissIndex;
          tmp_.eventEffect = image_.eventEffect;
          tmp_.boostPoint = image_.boostPoint;
          // Type 2 icons sort 20 and 19 above the current layer. Other icons take the next two
          // lower orders, e.g. from 6000 the frame gets 5999 and the character 5998, so later
          // icons draw beneath earlier ones.
          if(data_.type == 2){
            target.sortingOrder = this._layer + 20;
            tmp_.chr.sortingOrder = this._layer + 19;
          } else{
            target.sortingOrder = --this._layer;
            tmp_.chr.sortingOrder = --this._layer;
          }
        }
        private int GetCharElement(int index_)
        {
          // The element comes from skillAll applied to the card type of the card at this index.
          return _main._gskm.skillAll(InGameRapData.cardInfo[index_][InGameConst.cardInfoKey.kCardType]);
        }
        #region structure
        /// <summary>
        /// move simple object element info.
        /// </summary>
        public class MoveObjectIconData
        {
          /// <summary>
          /// A trailIdx of -1 marks an icon with no trail.
          /// </summary>
          public MoveObjectIconData(){
            this.trailIdx = -1;
            this.boostPoint = 0;
          }
          public GameObject obj {
            get; set;
          }
          public Transform trans {
            get; set;
          }
          public SpriteRenderer frame {
            get; set;
          }
          public SpriteRenderer chr {
            get; set;
          }
          public SpriteRenderer effect {
            get; set;
          }
          public int idx {
            get; set;
          }
          public int trailIdx {
            get; set;
          }
          public int element {
            get; set;
          }
          public bool eventEffect {
            get; set;
          }
          public int kissIndex {
            get; set;
          }
          public int imageIdx {
            get; set;
          }
          public int boostPoint {
            get; set;
          }
        }/// END move simple object element info.
        /// <summary>
        /// Sprites and attributes for one character, built once in SetImageData and shared by every
        /// icon that shows that character.
        /// </summary>
        public class MoveObjectIconImageData{
          public MoveObjectIconImageData(){}
          public Sprite character {
            get; set;
          }
          public Sprite frame {
            get; set;
          }
          public Sprite frameSync {
            get; set;
          }
          public int element {
            get; set;
          }
          public Sprite framePress {
            get; set;
          }
          public Sprite framePressSync {
            get; set;
          }
          public int kissIndex {
            get; set;
          }
          public bool eventEffect {
            get; set;
          }
          public int boostPoint {
            get; set;
          }
        }
        /// <summary>
        /// create iconindex next rand.
        /// </summary>
        private class MoveObjectIconRandom
        {
          /// <summary>
          /// _list is the draw bag. _before is the last result and _idx the last drawn value.
          /// _idxAdd is a value held back from a refill, and _add says it must be returned to the
          /// bag.
          /// </summary>
          private List<int> _list;
          private int[] _data;
          private int _before;
          private bool _same, _del, _add;
          private int _idx,_idxAdd;
          /// <summary>
          /// _data holds the values 0 to max_ - 1 that refill the bag.
          /// </summary>
          public MoveObjectIconRandom(int max_)
          {
            this._data = new int[max_];
            this._list = new List<int>(this._data.Length + 1);
            for(int i = 0;i < this._data.Length;i++){
              this._data[i] = i;
            }
            this._del = false;this._add = false;this._idx = -1;
          }
          /// <summary>
          /// Draws without replacement, so every value comes up once per round.
          /// </summary>
          public int get(bool same_)
          {
            // While the last draw was made with same_ true, the same value is returned until
            // reset.
            if(!_same){
              // A value held back at the last refill goes back into the bag before the next draw.
              if(_add && _list.Count > 0){
                _list.Add(_idxAdd);
                _add = false;
              }
              init();
              int i = (int)Common.Util.getRand(0u, (uint)_list.Count);
              this._before = _list[i];
              _list.RemoveAt(i);
              // _del notes that this draw emptied the bag, so the next refill can hold back this
              // value.
              _del = _list.Count < 1;
              _idx = _before;
              _same = same_;
            }
            return _before;
          }
          public void reset()
          {
            _same = false;
          }
          /// <summary>
          /// Refills an empty bag. If the last draw emptied it and there is more than one value,
          /// the last value is held back for one draw so it cannot repeat at once. E.g. with values
          /// 0, 1, 2 ending on 0, the next draw comes from 1 and 2, and 0 returns afterwards.
          /// </summary>
          private void init()
          {
            if(this._list.Count < 1){
              _list.AddRange(_data);
              if(_del && _list.Count > 1){
                // Right after the refill, position _idx holds value _idx, so this removes the last
                // drawn value.
                _list.RemoveAt(_idx);
                _idxAdd = _idx;
                _add = true;
              }
            }
          }

        }/// END create iconindex next rand.
        #endregion
      }
      #endregion

      #region class:MoveObjectIconManageDefault
      /// <summary>
      /// Exposes the base pool unchanged through the interface; each member forwards to the base.
      /// </summary>
      protected class MoveObjectIconManageDefault : MoveObjectIconManage, IMoveObjectIconManage
      {
        void IMoveObjectIconManage.create(InGameInheritance main_)
        {
          create(main_);
        }
        void IMoveObjectIconManage.init()
        {
          init();
        }
        void IMoveObjectIconManage.resetSame()
        {
          resetSame();
        }
        MoveObjectIconManage.MoveObjectIconData IMoveObjectIconManage.get(MoveObjectDataClass data_)
            {
          return get(data_);
        }
        MoveObjectIconManage.MoveObjectIconData IMoveObjectIconManage.get(int idx_)
        {
          return get(idx_);
        }
        System.Action<int, MoveObjectIconManage.MoveObjectIconImageData> IMoveObjectIconManage.eventAct {
          get{
            return eventAct;
          }
          set{
            eventAct = value;
          }
        }
      }
      #endregion

      #region class:MoveObjectIconManageTimingAdjust
      protected partial class MoveObjectIconManageTimingAdjust : MoveObjectIconManage, IMoveObjectIconManage
      {

      }
      #endregion
    }
    #endregion
  }
}

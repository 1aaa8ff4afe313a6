/*
 * Sets up one moving-object lane of the play field from scene objects and the lane's data. create
 * must run first; it stores the owner and the icon manager and allocates the containers. material
 * must be set before init, because init copies it into the trail. init finds the lane's tap area
 * and circle collider, derives start angles and per-time rotation rates from their geometry and
 * _main._stime, and rotates the 3D circle effect to its start angle. It then builds the queue, the
 * trail and the thread data before calling ThreadTableCreate.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Common.Data.Server.Common;
using Scenes.Common;
using UnityEngine;
using Common.Network.Request;
using Common.Data.Server;

using Common.Scroll;

using Common.RapData;
using Scenes.InGame;
using Scenes.Menu;

namespace Scenes.InGame
{
    public partial class InGameMain
    {  
        private partial class InGameInheritance
        {
            protected partial class MoveObjectComprehension
            {
                //参照用の取得
                protected InGameInheritance _main;
                private IMoveObjectIconManage _manage;
                private Vector2[] _timeTable;
                private Quaternion _syncRotation;
                
                private MoveObjectKeepData _k;
                
                private Queue<MoveObjectDataClass> _queue;
                
                protected List<MoveObjectDataClass> _move;


                private MoveObjectDataClass _modcTmp;

                /// <summary>
                /// 座標計算用のローカル変数
                /// </summary>
                protected Vector3 _colliderVec;

                /// <summary>
                /// 残像処理
                /// </summary>
                private MoveObjectCircleTrail _circleTrail;

                private MoveObjectWaitEndData _waitData;

                #region スレッド条件
                /// <summary>
                /// スレッド
                /// </summary>
                private System.Threading.Thread _thread;

                private MoveObjectThreadData _threadData;
                #endregion
                public MoveObjectComprehension()
                {

                }

                public Material material { get; set; }

                /// <summary>
                /// 待機用データ
                /// </summary>
                public MoveObjectDataClass waitData 
                {
                    // Both accessors go through _waitData, which exists only after create; before
                    // that they throw NullReferenceException.
                    get
                    {
                        return _waitData.tmpData;
                    }
                    set
                    {
                        _waitData.tmpData = value;
                    }
                }

                public bool isThreadEnd
                {
                    get
                    {
                        return true;
                    }
                }



                //データーコンテナと、待機リストのベースを生成したら、あとはデータ交換のみになるが。
                public void create(InGameMain.InGameInheritance main_, IMoveObjectIconManage manage_)
                {
                    //参照用の取得
                    _main = main_;
                    _manage = manage_;
                    _k = new MoveObjectKeepData();
                    _move = new List<MoveObjectDataClass>(32);

                    _waitData = new MoveObjectWaitEndData();
                }

                public void init(MoveObjectStructClass data_, IEnumerable<MoveObjectDataClass> query_)
                {
                    // The tap area and the circle line are found by names built from data_.name
                    // and data_.cicle, so the scene must contain children with those names.
                    UnityEngine.GameObject tap = _main._anchorCenter.getChild("InGame_TapArea/InGame_TapArea/TapArea" + data_.name);
                    UnityEngine.GameObject col = _main._anchorCenter.getChild("CircleLine" + data_.cicle);
                    Vector2 ci = col.GetComponent<CircleCollider2D>().offset;
                    float fRadius = col.GetComponent<CircleCollider2D>().radius;
                    float fx = (float)(fRadius * Math.Cos((Math.PI / 180.0) * (double)data_.sdegree));
                    float fy = (float)(fRadius * Math.Sin((Math.PI / 180.0) * (double)data_.sdegree));
                    UnityEngine.Vector3 v = tap.transform.position;
                    // Angle in degrees from the collider centre, passed through convPoint, to the
                    // tap area, plus data_.degplus. Math.Atan returns values from -90 to 90, so
                    // the point's quadrant is lost. Equal x values give plus or minus 90 through a
                    // float division by zero.
                    float degreeSE = (float)(Math.Atan((v.y - _main.convPoint(ci.y)) / (v.x - _main.convPoint(ci.x))) * (180.0 / Math.PI)) + data_.degplus;
                    // Rotation rate from the start angle to that angle over _main._stime; with
                    // sdegree 30, degreeSE 90 and _stime 2 it is 30 per unit of _stime.
                    float degreePlus = (degreeSE - data_.sdegree) / _main._stime;
                    this._colliderVec = tap.transform.localPosition;
                    /*転向、転出で計算を区切る。*/
                    int n = data_.invert ? -1 : 1;
                    // n is -1 for an inverted lane and 1 otherwise, and flips the sign of the
                    // terms below; sd is the start angle measured from _kStartInDegree.
                    float sd = (data_.sdegree - _kStartInDegree);
                    // Angle of the tap area on the circle, taken from its local x over the radius
                    // and scaled from pi to _kCircleEfMaxDegree. x must lie within plus or minus
                    // fRadius, or Asin gives NaN. With x at half the radius Asin is pi/6, so st is
                    // a sixth of _kCircleEfMaxDegree times -n.
                    double st = Math.Asin((double)tap.transform.localPosition.x / fRadius) * _kCircleEfMaxDegree / System.Math.PI * (n * -1);
                    // -0.5 times the share of _kCircleEfMaxDegree left after st and sd. Divided by
                    // _stime, it becomes the rate passed to MoveObjectCircleTrail.
                    float degreeDif = (float)(-0.5 * (((double)_kCircleEfMaxDegree - (st - sd * -1 * n)) / (double)_kCircleEfMaxDegree));

                    //同期
                    UnityEngine.GameObject ce = _main._anchor3DCamera.getChild("3D_CircleEf/" + data_.circleName);
                    // The circle effect is rotated about z to sd before the trail is initialized
                    // on it.
                    ce.transform.rotation = Quaternion.Euler(0.0f, 0.0f, sd);
                    float degreeSecond = (float)((((double)_kCircleEfMaxDegree - st) * n - sd) / _main._stime);
                    // Inverted lanes get a half-turn sync rotation; all other lanes get none.
                    _syncRotation = Quaternion.Euler(0.0f, 0.0f, data_.invert ? 180.0f : 0.0f);
  
                    // query_ is enumerated by QueueInit, by SaveQueery and again by the trail, so
                    // it must give the same items each time it is read.
                    QueueInit(query_);
                    SaveQueery(query_);
                    _circleTrail = new MoveObjectCircleTrail(_main,degreeDif / _main._stime);
                    _circleTrail.material = material;
                    string tocp = data_.circleChildName + "/" + data_.circleChildName;
                    _circleTrail.init(ce, query_, tocp);

                    // The geometry computed above is stored in _threadData before
                    // ThreadTableCreate is called.
                    _threadData = new MoveObjectThreadData();
                    _threadData.ci = ci;
                    _threadData.data = data_;
                    _threadData.degreePlus = degreePlus;
                    _threadData.degreeSecond = degreeSecond;
                    _threadData.radius = fRadius;
                    _threadData.sd = sd;
                    ThreadTableCreate();
                }

                /// <summary>
                /// 最初の秒数
                /// </summary>
                /// <returns></returns>
                public double getFirstTimes()
                {
                    // Peek throws InvalidOperationException on an empty queue, so at least one
                    // object must be queued.
                    return _queue.Peek().times;
                }

                

            }
        }
    }
}

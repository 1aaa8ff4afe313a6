/*
 * Collects the animators of the play-field UI and 3D parts so they can be played or switched off
 * as a group. The constructor gathers the four 3D tap areas and six fixed parts into _animList. In
 * blind maniac mode it also adds the blind cover and its cloud animators. It then plays key 4 on
 * every entry of _animList. playAll and animationEnabled walk the whole of _animList, so entries
 * added later by animationAddList or maniacBlindAddList are covered from then on.
 */
using System.Collections.Generic;
using Scenes.Common;
using UnityEngine;
using System.Linq;
using Common;
using Common.Network.Request;
using Common.Data.Server;
using Common.Data.Server.Common;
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
            protected class ObjectGameInterface
            {
                private List<ObjectPlayAnimator> _animList;




                private ObjectPlayAnimator _animEventFestival;
                private ObjectPlayAnimator _animEventFestivalPoint;

                /// <summary>
                /// Indices of _animList that animationEnabled does not switch off.
                /// </summary>
                private List<int> _existsList;





                private List<ObjectPlayAnimator> _animManiacList;
                private Animator _animManiac;
                
                
                
                public ObjectGameInterface(InGameMain.InGameInheritance main_)
                {
                    _animList = new List<ObjectPlayAnimator>();
                    _animManiacList = new List<ObjectPlayAnimator>();
                    
                    for (var i = 1; i <= 4; ++i)
                    {
                        _animList.Add(new ObjectPlayAnimator(main_._anchor3DCamera.getChild("3D_TapArea/Area" + Util.padInt2Str(i, 2)).GetComponent<Animator>()));
                    }
                    // After the four tap areas, indices 4 to 9 hold, in order, the parts named by
                    // _kUITopPanel1, _kUICenterPanel2, _kUITopScoreGauge, _kUITopHpGauge,
                    // _k3DRailCircle and _kUIRightPauseBtn.
                    _animList.Add(new ObjectPlayAnimator(main_._anchorTop.getChild(_kUITopPanel1).GetComponent<Animator>()));
                    _animList.Add(new ObjectPlayAnimator(main_._anchorCenter.getChild(_kUICenterPanel2).GetComponent<Animator>()));
                    _animList.Add(new ObjectPlayAnimator(main_._anchorTop.getChild(_kUITopScoreGauge).GetComponent<Animator>()));
                    _animList.Add(new ObjectPlayAnimator(main_._anchorTop.getChild(_kUITopHpGauge).GetComponent<Animator>()));
                    _animList.Add(new ObjectPlayAnimator(main_._anchor3DCamera.getChild(_k3DRailCircle).GetComponent<Animator>()));
                    _animList.Add(new ObjectPlayAnimator(main_._anchorRightTop.getChild(_kUIRightPauseBtn).GetComponent<Animator>()));
                    
                    _existsList = new List<int>();

                    if (main_._maniac.isTypeBlind)
                    {
                        // The blind prefab is instantiated under the 3D camera anchor, and only
                        // its Ctrl_Move animator is kept.
                        _animManiac = NGUITools.AddChild(main_._anchor3DCamera,
                            ResourceManager.load<GameObject>("Data/3D/InGame/InGame_Blind")).getChild("Ctrl_Move").GetComponent<Animator>();

                        // Every child of the left and right cloud groups becomes a player, with
                        // names numbered from i + 1, so a group with 3 children yields clouds 1 to
                        // 3. Each cloud sprite gets sorting order 7000.
                        var tend = new string[] { "Ctrl_L_Cloud", "Ctrl_R_Cloud" };
                        for (int k = 0; k < tend.Length; ++k)
                        {
                            var tObj = _animManiac.gameObject.getChild(tend[k]);
                            for (int i = 0; i < tObj.transform.childCount; ++i)
                            {
                                int n = i + 1;
                                var add = new ObjectPlayAnimator(tObj.getChild("Ctrl_Cloud_" + Util.padInt2Str(n, 2)).GetComponent<Animator>());
                                add.obj.getChildComp<SpriteRenderer>("Ctrl_Act/InGame_Blind_" + Util.padInt2Str(n, 2)).sortingOrder = 7000;
                                _animManiacList.Add(add);
                            }
                        }
                        main_._maniac.playBlindAnimation(_animManiac);
                    }


                    //これはデフォルトである。
                    playAll(4);
                }

                public bool skip { get; set; }

                /// <summary>
                /// すべてのアニメーションを再生する。
                /// </summary>
                /// <param name="key_">アニメーションのキー</param>
                public void playAll(int key_)
                {
                    // Enables each animator before playing, since animationEnabled may have turned
                    // it off.
                    for (var i = 0; i < _animList.Count; ++i)
                    {
                        _animList[i].anim.enabled = true;
                        _animList[i].play(key_);
                    }
                }

                /// <summary>
                /// Turns off every animator whose index is not in _existsList; listed entries keep
                /// their current state.
                /// </summary>
                public void animationEnabled()
                {
                    
                    for (int i = 0; i < _animList.Count; ++i)
                    {
                        if (!_existsList.Contains(i))
                        {
                            _animList[i].anim.enabled = false;
                        }
                    }
                }

                /// <summary>
                /// Appends an animator and plays key 1 on it at once; unlike playAll, this does not
                /// set enabled.
                /// </summary>
                public void animationAddList(GameObject obj_)
                {
                    _animList.Add(new ObjectPlayAnimator(obj_.GetComponent<Animator>()));
                    _animList[_animList.Count - 1].play(1);
                }

                /// <summary>
                /// Enables and starts key 0 on each cloud. When the mode is not blind the list is
                /// empty, so nothing happens.
                /// </summary>
                public void maniacBlindPlayIn()
                {
                    for (int i = 0; i < _animManiacList.Count; ++i)
                    {
                        _animManiacList[i].anim.enabled = true;
                        _animManiacList[i].play(0);

                    }
                }

                

                /// <summary>
                /// Appends the cloud players to _animList, so later playAll and animationEnabled
                /// calls include them; calling this twice adds them twice.
                /// </summary>
                public void maniacBlindAddList()
                {
                    _animList.AddRange(_animManiacList);
                }
            }
        }
    }
}

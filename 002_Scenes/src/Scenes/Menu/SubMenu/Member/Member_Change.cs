/*
 * Runs the card change result as one coroutine that advances a step each time it is stepped, and
 * each wait below is a loop that yields false until a callback flag or a state check allows it to
 * go on. It fades to white, fills root._server.change with the base card, the material card and
 * the new card id (awakeCardId), and sets _process to kSubmit. It then waits for the change voice
 * download and the Out animations, loads the lesson stage and builds the effect objects. After the
 * fade in, it plays the card animations, which a touch can skip, then the rarity message, sound
 * and voice. After a tap it shows the new card's info and runs RatorResultAfter. It fades out,
 * removes the base and material cards from local data and every unit, rebuilds the SD model and
 * unit list, and ends with ResultEndNext.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Common.Data.Server.Common;
using Common.Data.Client;

namespace Scenes.Menu.SubMenu.Member
{
    public partial class Member
    {
        // 超える
        private partial class MemberChange : MemberSC
        {
            /// <summary>
            /// 限界突破結果
            /// </summary>
            /// <returns></returns>
            private IEnumerator<bool> RatorChangeResult()
            {
                // 画面フェードアウト（フェードが完全に終わるまで待つ）
                bool fadeIn = false;
                // The callback sets fadeIn, and the loop below polls it, so nothing further runs
                // until the one-second white fade has finished.
                FadeManager.whiteFadeOut(delegate() { fadeIn = true; }, 1f);
                while (!fadeIn)
                {
                    yield return false;
                }

                // The BGM stays stopped for the whole effect and restarts with track "1" only
                // after the tap wait ends.
                root.menuCommon.bgm.stop();

                // init runs first and the change fields are filled after it, so they land in the
                // request prepared for kChange.
                root._server.init(MemberSubmitServer.submitType.kChange);
                
                root._server.change.baseCard = (ulong)_valClass.getCardNo;
                root._server.change.materialCard = (ulong)_valClass.getChangeTarget;
                // awake_card_id is nullable and null becomes 0; this id then drives the new card's
                // texture, rarity, voice check and SD rebuild below.
                root._server.change.awakeCardId = DataManager.cardInfo(_valClass.getCardNo).awake_card_id ?? 0;

                // The coroutine sets kSubmit and yields, and it only continues when it is stepped
                // again.
                _process = Process.kSubmit;
                yield return false;

                // 変化ボイスのダウンロードが終わるまで待つ
                if (DataManager.isCharaVoicePlayPolicyCharaId(DataManager.cardInfo(_valClass.getCardNo).chara_id, (int)global::Common.Data.Server.Common.CharaInfo.PlayPolicy.Seen))
                {
                    // The download runs only when the card's character has the Seen play policy;
                    // the callback clears isDownload, which starts as true.
                    bool isDownload = true;
                    VoiceCtlManager.changeVoiceDownload(DataManager.cardNoToChangeVoice(_valClass.getCardNo), delegate() { isDownload = false; });
                    while (isDownload)
                    {
                        yield return false;
                    }
                }

                // All Out animations start together, and isAllAnmEnd below waits for every one of
                // them.
                root.PlayAnimation(root.menuCommon.titlePanel, "Out");
                root.PlayAnimation(root.menuCommon.statusPanel, "Out");
                root.PlayAnimation(root.menuCommon.announcePanel, "Out");
                ListAnimation("Out");
                root.menuCommon.allFooterPanel.play("Off");
                root.menuCommon.allFooterPanel.setAnimSts("Off");

                // The yield gives the animations started above a step to begin before isAllAnmEnd
                // is checked.
                yield return false;
                while (!root.isAllAnmEnd())
                {
                    yield return false;
                }
                // フェードの準備が完了するまで待つ
                StageAnimationManager stm = new StageAnimationManager();
                // The stage loads over several steps and isAdd is polled; its stagePath is then
                // used to find the Lesson object that parents the effects.
                stm.addStage(kLessonStageName);
                while (!stm.isAdd)
                {
                    yield return false;
                }

                #region  演出で使うもの

                bool isTouch = false;
                string ePath = "Data/Effect/Change/";
                // Every effect prefab is added under path, so hiding path after the tap wait
                // removes them all from view at once.
                GameObject path = GameObject.Find(stm.stagePath.mainRootPath + "/Lesson");

                //演出の最初の奴
                GameObject start = NGUITools.AddChild(path, ResourceManager.load(ePath + "Chenge_Start") as GameObject);

                //演出開始時
                ResidentCueManager.menuSePlay("18");

                // 演出で必要なカード情報
                CardStatus cs = DataManager.cardInfo(_valClass.getCardNo);
                GameObject skipPrefab = null;
                Animator skipAnim = null;

                // 演出で必要なカード画像
                Texture tex = root.GetAssetBandleTexture(DataManager.cardIdTo512ImgFileName(cs.card_id));

                // 演出で必要なAnimatorの一覧
                List<Animator> animList = new List<Animator>();

                // 演出で必要なオブジェクト
                GameObject objChenge_Card01;
                GameObject objChenge_Card02;

                // The left card half gets the pre-change card texture on both of its meshes;
                // setting sharedMaterial changes the material for every renderer that shares it.
                objChenge_Card01 = NGUITools.AddChild(path, ResourceManager.load(ePath + "Change_Card01L") as GameObject);
                Util.getChildComp<MeshRenderer>(objChenge_Card01, "Card_L").sharedMaterial.mainTexture = tex;
                Util.getChildComp<MeshRenderer>(objChenge_Card01, "Card_L/Card_L2").sharedMaterial.mainTexture = tex;
                // animList collects the Animators of both halves, and the first phase ends only
                // when all of them finish or the screen is touched.
                animList.Add(objChenge_Card01.GetComponent<Animator>());
                objChenge_Card02 = NGUITools.AddChild(path, ResourceManager.load(ePath + "Change_Card02R") as GameObject);
                Util.getChildComp<MeshRenderer>(objChenge_Card02, "Card_R").sharedMaterial.mainTexture = tex;
                Util.getChildComp<MeshRenderer>(objChenge_Card02, "Card_R/Card_R2").sharedMaterial.mainTexture = tex;
                animList.Add(objChenge_Card02.GetComponent<Animator>());

                // The skip prefab gets the same card texture but stays inactive with its Animator
                // disabled, so it does not play unless a touch skips.
                skipPrefab = NGUITools.AddChild(path, ResourceManager.load(ePath + "Change_Card_Skip") as GameObject);
                Util.getChildComp<MeshRenderer>(skipPrefab, "Card_M_Skip").sharedMaterial.mainTexture = tex;
                skipAnim = skipPrefab.GetComponent<Animator>();
                skipPrefab.SetActive(false);
                skipAnim.enabled = false;

                // 演出で必要な変化後のオブジェクト
                SpriteStduioManager sutd = null;
                SpriteStduioManager sutd02 = null;

                GameObject nextCardFlashEf = null;

                string next_sep = string.Empty;
                // tex is reused for the post-change card image, which goes on the middle card.
                tex = root.GetAssetBandleTexture(DataManager.cardIdTo512ImgFileName(root._server.change.awakeCardId));
                GameObject chengeCardM = NGUITools.AddChild(path, ResourceManager.load(ePath + "Change_Card03M") as GameObject);
                chengeCardM.transform.localPosition = new Vector3(0, 0, -20);
                Util.getChildComp<MeshRenderer>(chengeCardM, "Card_M").sharedMaterial.mainTexture = tex;

                // The sprite-studio message objects are parented to the 3D view camera rather than
                // to path.
                GameObject camera3D = GameObject.Find(MenuCmnConst.k3DViewPath);

                string path2 = "Data/SS/Change/Change_Message/Change/Prefab/";

                // Only HN, RR, UR and GR (the rarities of a changed card) are handled; any other rarity leaves sutd and
                // nextCardFlashEf null, and they are used without a check further down.
                switch (DataManager.cardInfoM(root._server.change.awakeCardId).rarity)
                {
                    case (byte)ConstManager.rare.kHN:
                        // For each rarity, the flash effect goes under path, the message under
                        // camera3D, and a matching skip flash under skipPrefab; next_sep picks the
                        // sound played with the message.
                        nextCardFlashEf = NGUITools.AddChild(path, ResourceManager.load(ePath + "Change_EF_HiNormal") as GameObject);
                        sutd = new SpriteStduioManager(NGUITools.AddChild(camera3D, ResourceManager.load<GameObject>(path2 + "Change_HiNormal")));
                        next_sep = "11";

                        NGUITools.AddChild(skipPrefab, ResourceManager.load(ePath + "Change_EF_HiNormal_Skip") as GameObject);
                        break;
                    case (byte)ConstManager.rare.kRR:
                        nextCardFlashEf = NGUITools.AddChild(path, ResourceManager.load(ePath + "Change_EF_DoubleRare") as GameObject);
                        sutd = new SpriteStduioManager(NGUITools.AddChild(camera3D, ResourceManager.load<GameObject>(path2 + "Change_DoubleRare")));
                        next_sep = "12";

                        NGUITools.AddChild(skipPrefab, ResourceManager.load(ePath + "Change_EF_DoubleRare_Skip") as GameObject);
                        break;
                    case (byte)ConstManager.rare.kUR:
                        nextCardFlashEf = NGUITools.AddChild(path, ResourceManager.load(ePath + "Change_EF_UltraRare") as GameObject);
                        sutd = new SpriteStduioManager(NGUITools.AddChild(camera3D, ResourceManager.load<GameObject>(path2 + "Change_UltraRare")));
                        next_sep = "13";

                        NGUITools.AddChild(skipPrefab, ResourceManager.load(ePath + "Change_EF_UltraRare_Skip") as GameObject);
                        break;
                    case (byte)ConstManager.rare.kGR:
                        nextCardFlashEf = NGUITools.AddChild(path, ResourceManager.load(ePath + "Change_EF_God") as GameObject);
                        sutd = new SpriteStduioManager(NGUITools.AddChild(camera3D, ResourceManager.load<GameObject>(path2 + "Cange_GodRare")));
                        next_sep = "13";

                        NGUITools.AddChild(skipPrefab, ResourceManager.load(ePath + "Change_EF_God_Skip") as GameObject);
                        break;
                    default:
                        break;
                }
                // sutd02 is built for every rarity and set to loop, but it only plays when the new
                // card's max_awake_flag is 1.
                sutd02 = new SpriteStduioManager(NGUITools.AddChild(camera3D, ResourceManager.load<GameObject>(path2 + "Cange_MaxChange")));
                sutd02.isLoop = true;

                #endregion

                // 画面暗転開始（フェードが完全に終わるまで待つ）
                fadeIn = false;
                // The fade in reveals the stage with every effect object already in place.
                FadeManager.whiteFadeIn(delegate() { fadeIn = true; }, 1f);
                while (!fadeIn)
                {
                    yield return false;
                }
                // アニメーション待ち
                while (true)
                {
                    // The touch is sampled once per step, and a touch ends this loop even while
                    // animations are still running.
                    isTouch = root.IsTouchScreen();
                    #region カードアニメーション
                    for (int i = 0; i < animList.Count; i++)
                    {
                        AnimatorStateInfo animinfo = animList[i].GetCurrentAnimatorStateInfo(0);
                        // A normalizedTime of 1 or more means the layer 0 state has finished a
                        // pass. That Animator is removed and i-- keeps the index on the element
                        // that moved down; for example, with [A, B], A finishing at i=0 makes i
                        // -1, so B is checked next at 0.
                        if (animinfo.normalizedTime >= 1.0f)
                        {
                            animList.RemoveAt(i);
                            i--;
                        }
                    }
                    if (animList.Count < 1 || isTouch)
                    {
                        //アニメーション終了
                        break;
                    }
                    #endregion
                    yield return false;
                }
                // isTouch keeps its value from the last iteration, so a touch in the same step
                // that the last animation finished also takes the skip path.
                if (isTouch)
                {
                    for (int i = 0; i < animList.Count; i++)
                    {
                        // Only Animators still in animList are hidden here; finished ones were
                        // removed from the list and stay visible.
                        animList[i].gameObject.SetActive(false);
                    }
                    start.SetActive(false);
                    nextCardFlashEf.SetActive(false);
                    // The skip prefab is enabled only now, and the yield gives its Animator a step
                    // to start before its state is read.
                    skipPrefab.SetActive(true);
                    skipAnim.enabled = true;
                    yield return false;
                    while (true)
                    {
                        AnimatorStateInfo animinfo = skipAnim.GetCurrentAnimatorStateInfo(0);
                        // This check uses > 1 where the loop above uses >= 1; a touch also ends
                        // the skip animation early.
                        if (animinfo.normalizedTime > 1.0f || root.IsTouchScreen())
                        {
                            // 再生終了
                            break;
                        }
                        yield return false;
                    }
                }
                // The rarity message and its sound play on both the normal and the skip path.
                sutd.play(false);
                ResidentCueManager.menuSePlay(next_sep);
                // haveCardList is read by afterCard's string form, so the card returned by the
                // server must already be in that list here.
                if (DataManager.haveCardList[root._server.change.afterCard.ToString()].max_awake_flag == 1)
                {
                    sutd02.play(false);
                    ResidentCueManager.menuSePlay("6");
                }

                string sep = string.Empty;
                // The voice plays only for a non-mob character with the Seen policy, and only when
                // both the .acb and the .awb file exist under addVoicePath.
                if (DataManager.cardIdToCharaInfo(root._server.change.awakeCardId).mob_chara_flag == 0 &&
                    DataManager.isCharaVoicePlayPolicyCardId(root._server.change.awakeCardId, (int)global::Common.Data.Server.Common.CharaInfo.PlayPolicy.Seen))
                {
                    PlayVoiceData addvoice = DataManager.cardIdToChangeVoice(root._server.change.awakeCardId);

                    // sep is set before the file check, so removeCueList at the end runs whenever
                    // this branch was entered.
                    sep = addvoice.cueSheetName;

                    if (System.IO.File.Exists(DataManager.addVoicePath() + sep + ".acb") && System.IO.File.Exists(DataManager.addVoicePath() + sep + ".awb"))
                    {
                        // An already registered cue sheet is reused; otherwise the sheet is added
                        // here and removed after the info panel closes.
                        CueSheet sheet = SoundManager.checkCueList(sep);

                        if (sheet == null)
                        {
                            sheet = SoundManager.addCueList(sep, false, addvoice.cueSheetFullPath);
                        }

                        sheet.play(addvoice.cueName, true);
                    }
                }
                // One frame passes first so the tap that ended the skip is not counted here.
                yield return false;
                // This loop does not end on a touch held over from the previous wait.
                while (true)
                {
                    // Reads raw input instead of IsTouchScreen; only a touch or click that begins
                    // in this frame ends the wait.
                    if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
                    {
                        //タッチされるまで待つ
                        break;
                    }

                    yield return false;
                }
                // After the tap, the sounds stop, both sprite managers are destroyed and the whole
                // effect tree is hidden before the info panel opens.
                ResidentCueManager.menuSeStop();
                sutd.destory();
                sutd02.destory();
                path.SetActive(false);

                root._menuCardInfo.isHaveCard(root._server.change.isNew);

                ResidentCueManager.clickPlay();
                root.menuCommon.bgm.play("1");

                bool info = false;
                // func is the info panel callback; it sets info only when ToggleTouch(true)
                // returns true, and otherwise the press is ignored.
                System.Action func = delegate()
                {
                    if (!root.ToggleTouch(true))
                    {
                        return;
                    }
                    ResidentCueManager.clickPlay();
                    info = true;
                };
                fadeIn = false;
                // A null afterCard is shown as card 0; fadeIn is set by the last callback once the
                // panel has finished opening.
                root._menuCardInfo.InfoIn(5030, (root._server.change.afterCard ?? 0), 1, func, null, null, null, delegate { fadeIn = true; });
                while (!fadeIn)
                {
                    yield return false;
                }
                // Touch is turned off after the panel is open, and the coroutine then waits for
                // func to set info.
                root.ToggleTouch(false);
                while (!info)
                {
                    yield return false;
                }
                // RatorResultAfter runs nested, and each of its steps becomes one yield of this
                // coroutine.
                IEnumerator<bool> r = RatorResultAfter();
                while (r.MoveNext()) yield return false;

                fadeIn = false;
                FadeManager.whiteFadeOut(delegate() { fadeIn = true; }, 1f);
                while (!fadeIn)
                {
                    yield return false;
                }
                // The stage is removed only once the screen is fully white again.
                ResourceManager.removeStage();

                // あとしまつ
                DataManager.removeCharaCard((long)root._server.change.baseCard);
                // The ulong request ids are cast back to long; each card is dropped from the owned
                // card data and from all units.
                DataManager.allUnitMemberRemove((long)root._server.change.baseCard);
                
                DataManager.removeCharaCard((long)root._server.change.materialCard);
                DataManager.allUnitMemberRemove((long)root._server.change.materialCard);

                fadeIn = false;
                // The info panel's Out animation must finish before the voice and scene cleanup
                // below.
                root._menuCardInfo.InfoOut("Out", delegate() { fadeIn = true; });
                while (!fadeIn)
                {
                    yield return false;
                }

                stm = null;

                if (sep != string.Empty)
                {
                    // The cue sheet for the change voice is released only after its panel has
                    // closed.
                    SoundManager.removeCueList(sep);
                }

                // SD用テクスチャとモデルの再生成(アイテムトップシーン)
                root.SetCharacterTextureAndSdFromId(root._server.change.awakeCardId);

                //特別に
                root.SetUnitSetList();
                 
                // ここでジャンクコレクト
                System.GC.Collect();

                // メンバートップへ
                ResultEndNext();
            }
        }
    }
}

/*
 * Part of MenuCmnCardInfo holds the nested SelectiveGift's teardown and its per-index button
 * wiring. CardInfoCmn builds the card-info scroll view. Start finds the scene objects and loads
 * the profile and CardPanel03 prefabs into the Obj01 template. It places a copy of that template
 * under Link_Obj, then scrollsetup fills the profile labels and clones Link_Obj into five
 * ScrollObject slots. Each frame, Update shows or hides each slot's parts by where it sits against
 * the panel's clip area. InfoStatus picks which panel and info pair of the template is active.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Common.Data.Server.Common;
using Common.Scroll;
using UnityEngine;
using Scenes.Common;
using Scenes.Menu.SubMenu.Shop;
using GameCommonData = Common.Data;
using Common.Data.Client;

namespace Scenes.Menu.CommonMenu
{
    public sealed partial class MenuCmnCardInfo : MonoBehaviour
    {
        /// <summary>
        /// 交換カード詳細
        /// </summary>
        private partial class SelectiveGift : InfoCmn, ICardInfo
        {
            private enum CardHaveState
            {
                kNotPossUnregistered,    // 未登録　5枚所持
                kNotPoss,                // 5枚未満の未所持
                kPossession,             // 所持（未活性）

            }

            private enum CardChangeState
            {
                kNotChange,  // 未交換
                kChangeDone, // 交換済み 5枚所持
                kMaxChange,  // 交換限界
            }

            /// <summary>
            /// Undoes what the gift view changed. The lists are null-checked, so this can run even
            /// if they were never built. _hiddenObjectList, _scoutObject and _maxIcon have no check
            /// and must be set before this is called.
            /// </summary>
            public void Terminate()
            {
                CmnTerminate();

                if (_cardStatusList != null)
                {
                    _cardStatusList.Clear();
                    _cardStatusList = null;
                }

                if (_cardidList != null)
                {
                    _cardidList.Clear();
                    _cardidList = null;
                }

                if (_cardImage != null)
                {
                    _cardImage.Clear();
                    _cardImage = null;
                }

                // Objects the view hid are shown again, and the card panel's BoxCollider under the
                // scout object is turned back on.
                for (int i = 0; i < _hiddenObjectList.Count; ++i)
                {
                    _hiddenObjectList[i].SetActive(true);
                }
                _scoutObject.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)/Panel").GetComponent<BoxCollider>().enabled = true;

                _scoutObject.transform.FindChild("Obj/Ctrl_AlbumReward2").gameObject.SetActive(false);
                // Puts the max icon back to its default sprite and hides it, so the next view
                // starts from a known state.
                _maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
                _maxIcon.SetActive(false);
            }

            /// <summary>
            /// Acts only when tabManager has an entry for the current scroll index; any other index
            /// does nothing.
            /// </summary>
            public void Update(int scrollNow_)
            {
                if (tabManager.ContainsKey(scrollNow_))
                {
                    if (main.nowInfo)
                    {
                        // The lambdas capture scrollNow_ and read _cardidList only when clicked.
                        // The card id is therefore the list element at that index at click time.
                        // The first argument is true for the skill window and false for the group
                        // skill window.
                        tabManager[scrollNow_].btn1.Click();
                        tabManager[scrollNow_].skillBtn.UniClick(() => {
                            SkillWindow(true, _cardidList.ElementAt(scrollNow_), 1);
                        });
                        tabManager[scrollNow_].groupSkillBtn.UniClick(() => {
                            SkillWindow(false, _cardidList.ElementAt(scrollNow_), 1);
                        });
                    }
                    else
                    {
                        // コールバックの再設定
                        tabManager[scrollNow_].btn1.Click(() => { });
                        // With nowInfo off, the callbacks are swapped for no-ops so earlier
                        // handlers no longer fire.
                        tabManager[scrollNow_].skillBtn.UniClick(() => { }, string.Empty);
                        tabManager[scrollNow_].groupSkillBtn.UniClick(() => { }, string.Empty);
                    }

                    tabManager[scrollNow_].UpdateBtnTab();

                    if (tabManager[scrollNow_].nowNoTouch)
                    {
                        // SelectiveGift is not a MonoBehaviour, so the coroutine runs on the host
                        // component main.
                        main.StartCoroutine(tabManager[scrollNow_].NoTouchReset());
                    }
                }
            }
        }

        /// <summary>
        /// Contract between MenuCmnCardInfo and its detail views. main is the host component,
        /// Update receives the current scroll index, and Terminate releases what the view set up.
        /// </summary>
        private interface ICardInfo
        {
            MenuCmnCardInfo main { get; set; }
            void Init();
            void ScrollSet(int scrollNum_, GameObject obj_);
            void Update(int scrollNow_);
            void Terminate();
        }
    }

    public class CardInfoCmn : MonoBehaviour
    {
        /// <summary>
        /// Slot index to ScrollObject, filled for keys 0 to 4 by scrollsetup, scanned every frame
        /// by Update and cleared in OnDestroy.
        /// </summary>
        Dictionary<int, ScrollObject> _objDic;
        /// <summary>
        /// UIPanel of the Scroll View; Update reads its clip offset and width.
        /// </summary>
        UIPanel _panel;

        /// <summary>
        /// Path fragments: FindChild paths are built as info plus one of the profile names.
        /// resource is the Resources.Load folder prefix.
        /// </summary>
        private string info = "Ctrl_info_Link/";
        private string player = "MenuCmn_PlayerProfile";
        private string user = "MenuCmn_UserProfile";
        private string chr = "MenuCmn_ChrProfile";
        private string card = "MenuCmn_CardStatus";

        private string resource = "/Data/UI/MenuCmn/";

        private void Awake()
        {
            PrideRia.Sys.Log("Awake:CardInfoCmn");
        }

        private void Start()
        {
            string menuPanel = "MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo";

            List<string> list = new List<string>();
            list.Add(MenuCmnConst.kCardInfoOff);
            list.Add(MenuCmnConst.kCardInfoIn);
            list.Add(MenuCmnConst.kCardInfoOn);
            list.Add(MenuCmnConst.kCardInfoOut);

            cardInfoPanel = new MenuGameObject(menuPanel, list);

            _objDic = new Dictionary<int, ScrollObject>();

            // GameObject.Find only returns active objects, so this whole hierarchy must be active
            // when Start runs.
            _ctlLink = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo/Scroll View/Ctrl_Link");
            _linkObj = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo/Scroll View/Ctrl_Link/Link_Obj");
            _parts = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo/Parts");
            _obj01 = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo/Parts/Obj01");
            _scrollView = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo/Scroll View");
            _panel = _scrollView.GetComponent<UIPanel>();

            GameObject playerObj = Resources.Load(resource + player) as GameObject;
            GameObject cardObj   = Resources.Load(resource + "MenuCmn_CardPanel03") as GameObject;
            // This local info hides the string field of the same name for the rest of Start.
            GameObject info      = _obj01.transform.FindChild("Ctrl_info_Link").gameObject;
            GameObject panel     = _obj01.transform.FindChild("Ctrl_panel_Link").gameObject;

            // Instantiated copies get a "(Clone)" suffix. The renames keep the names that
            // InfoStatus and InfoFalse look up by path.
            NGUITools.AddChild(info, playerObj).name = player;
            NGUITools.AddChild(panel, cardObj).name = "MenuCmn_CardPanel03";

            // The template copy is named "p", the same child name that scrollsetup passes to each
            // ScrollObject.
            UnityEngine.Object linkObj = NGUITools.AddChild(_linkObj, _obj01);
            linkObj.name = "p";

            // Slots are cloned while Link_Obj is still active, so the clones start active. Only
            // the source object is hidden afterwards.
            scrollsetup();
            _linkObj.SetActive(false);

            _parts.SetActive(false);
        }

        private void Update()
        {
            Vector3 scroolPos = _scrollView.transform.position;
            float x = scroolPos.x;
            float y = _scrollView.transform.position.y;

            // 当たり判定の左上の点
            float pos1X = _panel.clipOffset.x;
            float pos1Y = _panel.clipOffset.y;

            // クリッピング大きさ
            float wight = _panel.width;
            float height = _panel.height;

            // Visible range of a slot center x is clipOffset.x minus half the width up to
            // clipOffset.x plus 1.5 widths. Example: width 800 and offset 0 keep x from -400 to
            // 1200 active; x = -401 is hidden.
            foreach(ScrollObject obj in _objDic.Values)
            {
                if (obj.x + (wight * 0.5f) - pos1X >= 0 && obj.x - (wight * 0.5f) - pos1X <= wight)
                {
                    obj.partsActive(true);
                }
                else
                {
                    obj.partsActive(false);
                }
            }
        }

        private void OnDestroy()
        {
            // Drops the references; Start must have run first, since _objDic is used without a
            // check.
            cardInfoPanel = null;
            _objDic.Clear();
            _objDic = null;
        }

        /// <summary>
        /// Stores the owning MenuCmn; nothing else in this class reads it.
        /// </summary>
        public void setup(MenuCmn parent_)
        {
            _parent = parent_;
        }

        public void scrollsetup()
        {
            // Fixed count of five slots, keyed 0 to 4. Each slot's name is its index as text.
            // PlayerProfile rewrites the labels on Link_Obj before every clone, so each copy
            // carries the current values.
            for (int i = 0; i < 5; i++)
            {
                PlayerProfile();

                GameObject obj = NGUITools.AddChild(_ctlLink, _linkObj);
                _objDic[i] = new ScrollObject(obj, i.ToString(), "p");
            }
        }

        /// <summary>
        /// 表示する Window の設定
        /// </summary>
        /// <param name="Scenes_"></param>
        public void InfoStatus(uint Scenes_)
        {
            // Everything is hidden first, so only the chosen pair is shown. Any value other than 0
            // to 3 leaves all of them hidden.
            InfoFalse();

            switch (Scenes_)
            {
                case 0:
                    // カード情報
                    _obj01.transform.FindChild("Ctrl_panel_Link/MenuCmn_CardPanel01").gameObject.SetActive(true);
                    _obj01.transform.FindChild(info + card).gameObject.SetActive(true);
                    break;
                case 1:
                    // キャラ情報
                    _obj01.transform.FindChild("Ctrl_panel_Link/MenuCmn_CardPanel02").gameObject.SetActive(true);
                    _obj01.transform.FindChild(info + chr).gameObject.SetActive(true);
                    break;
                case 2:
                    // ユーザプロフィール
                    PlayerProfile();

                    _obj01.transform.FindChild("Ctrl_panel_Link/MenuCmn_CardPanel02").gameObject.SetActive(true);
                    _obj01.transform.FindChild(info + user).gameObject.SetActive(true);
                    break;
                case 3:
                    // 自分のプレイヤープロフィール
                    PlayerProfile();

                    _obj01.transform.FindChild("Ctrl_CardPos").gameObject.SetActive(true);
                    _obj01.transform.FindChild("Ctrl_panel_Link/MenuCmn_CardPanel03").gameObject.SetActive(true);
                    _obj01.transform.FindChild(info + player).gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Hides every panel and info child that InfoStatus can turn on, including Ctrl_CardPos.
        /// </summary>
        private void InfoFalse()
        {
            _obj01.transform.FindChild("Ctrl_panel_Link/MenuCmn_CardPanel01").gameObject.SetActive(false);
            _obj01.transform.FindChild(info + card).gameObject.SetActive(false);

            _obj01.transform.FindChild("Ctrl_panel_Link/MenuCmn_CardPanel02").gameObject.SetActive(false);
            _obj01.transform.FindChild(info + chr).gameObject.SetActive(false);

            _obj01.transform.FindChild("Ctrl_panel_Link/MenuCmn_CardPanel02").gameObject.SetActive(false);
            _obj01.transform.FindChild(info + user).gameObject.SetActive(false);

            _obj01.transform.FindChild("Ctrl_CardPos").gameObject.SetActive(false);      
            _obj01.transform.FindChild("Ctrl_panel_Link/MenuCmn_CardPanel03").gameObject.SetActive(false);
            _obj01.transform.FindChild(info + player).gameObject.SetActive(false);
        }

        /// <summary>
        /// Fills the profile labels under Link_Obj from DataManager. The ranking label is always
        /// cleared to an empty string.
        /// </summary>
        private void PlayerProfile()
        {
            _linkObj.transform.FindChild("Ctrl_CardPos").gameObject.SetActive(false);

            // Each count is the number of entries in the normal plus special song lists for one
            // level, 1 to 4. For example, 3 normal and 2 special at level 1 give easy = 5.
            uint easy = 0;
            DataManager.normalSongList(1).ForEach(s => ++easy);
            DataManager.specialSongList(1).ForEach(s => ++easy);
            
            uint normal = 0;
            DataManager.normalSongList(2).ForEach(s => ++normal);
            DataManager.specialSongList(2).ForEach(s => ++normal);
            
            uint hard = 0;
            DataManager.normalSongList(3).ForEach(s => ++hard);
            DataManager.specialSongList(3).ForEach(s => ++hard);

            uint expert = 0;
            DataManager.normalSongList(4).ForEach(s => ++expert);
            DataManager.specialSongList(4).ForEach(s => ++expert);

            _linkObj.transform.FindChild(info + player + "/01_ChrName_Panel/LabelS_UserName").GetComponent<UILabel>().text = DataManager.userData.player_name;
            _linkObj.transform.FindChild(info + player + "/02_Ranking_Panel/LabelS_RankingValue").GetComponent<UILabel>().text = string.Empty;
            _linkObj.transform.FindChild(info + player + "/03_UesrId_Panel/LabelS_Id").GetComponent<UILabel>().text = DataManager.userData.player_id.ToString();
            _linkObj.transform.FindChild(info + player + "/04_ClearSong_Panel/Diff_Easy/LabelS_EasyValue").GetComponent<UILabel>().text = easy.ToString();
            _linkObj.transform.FindChild(info + player + "/04_ClearSong_Panel/Diff_Normal/LabelS_NormalValue").GetComponent<UILabel>().text = normal.ToString();
            _linkObj.transform.FindChild(info + player + "/04_ClearSong_Panel/Diff_Hard/LabelS_HardValue").GetComponent<UILabel>().text = hard.ToString();
            _linkObj.transform.FindChild(info + player + "/04_ClearSong_Panel/Diff_Expert/LabelS_ExpertValue").GetComponent<UILabel>().text = expert.ToString();
            _linkObj.transform.FindChild(info + player + "/05_Introduction_Panel/LabelS_Testimonials").GetComponent<UILabel>().text = DataManager.userData.self_introduction;
            _linkObj.transform.FindChild(info + player + "/06_GameStart_Panel/LabelS_GameStartDate").GetComponent<UILabel>().text = DataManager.userData.in_date.ToString();
        }

        /// <summary>
        /// Built in Start from the card-info path and the four state constants, and set to null in
        /// OnDestroy.
        /// </summary>
        public MenuGameObject cardInfoPanel { get; private set; }

        private MenuCmn  _parent     { get; set; }
        private GameObject _ctlLink     { get; set;  }
        private GameObject _linkObj     { get; set;  }
        private GameObject _parts     { get; set;  }
        private GameObject _obj01     { get; set;  }
        private GameObject _scrollView     { get; set;  }
    }
}

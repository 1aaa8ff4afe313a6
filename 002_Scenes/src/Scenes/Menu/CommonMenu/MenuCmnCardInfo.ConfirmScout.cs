/*
 * Two nested card-info views of MenuCmnCardInfo. ConfirmScout's Terminate drops its cached lists
 * and puts the shared tab and scout objects back to a fixed active state, while Update rebinds the
 * tab buttons for the card at the current scroll index, or makes them inert when main.nowInfo is
 * false. Friend's Init builds its friend list, either by matching main.friendid public IDs against
 * four DataManager friend lists or by taking main.friend as is. It then sets main.scrollMax from
 * that list and loads one texture per friend, keyed by public_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Server.Common;
using Scenes.Common;
using UnityEngine;


namespace Scenes.Menu.CommonMenu
{
	public sealed partial class MenuCmnCardInfo : MonoBehaviour
    {
    private partial class ConfirmScout : InfoCmn, ICardInfo
    {
        private enum CardHaveState
        {
            kNotPossUnregistered = 0,//未イチズ
            kNotPoss,//未所持
            kPossession//所持
        }

        private enum CardChangeState
        {
            kNotChange = 0,
            kChangeDone,
            kMaxChange
        }

        /// <summary>
        /// CmnTerminate runs first, then each collection is cleared and set to null, so the lists
        /// must be rebuilt before Update can use cardidList again.
        /// </summary>
        public void Terminate()
        {
            CmnTerminate();
            if (this.cardStatusList != null)
            {
                this.cardStatusList.Clear();
                this.cardStatusList = null;
            }
            if (this.cardidList != null)
            {
                this.cardidList.Clear();
                this.cardidList = null;
            }
            if (this.cardImage != null)
            {
                this.cardImage.Clear();
                this.cardImage = null;
            }


            // FindChild returns null for a path that does not exist, so a changed prefab hierarchy
            // makes these lines throw rather than skip.
            this.tab1Object.transform.FindChild("Btn_Share").gameObject.SetActive(true);
            this.tab1Object.transform.FindChild("Btn_Switching").gameObject.SetActive(true);
            this.tab1Object.transform.FindChild("LabelS_ChrProfile").gameObject.SetActive(true);

            this.scoutObject.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_ChrProfile(Clone)").gameObject.SetActive(true);
            this.scoutObject.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)/TitlePanel02").gameObject.SetActive(true);
            this.scoutObject.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)/Panel").GetComponent<BoxCollider>().enabled = true;

            this.scoutObject.transform.FindChild("Obj/Ctrl_AlbumReward2").gameObject.SetActive(false);
            this._maxIcon.SetActive(false);


            // The sprite name is set after the icon is hidden, so the next display starts from
            // this sprite.
            this._maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
        }

        /// <summary>
        /// Nothing happens for a scroll index that has no tabManager entry.
        /// </summary>
        public void Update( int scrollNow_ )
        {
            if( tabManager.ContainsKey(scrollNow_) )
            {
                if( main.nowInfo ) {
                    tabManager[scrollNow_].btn1.Click(null);
                    // The lambdas capture scrollNow_ and read cardidList when clicked, so
                    // ElementAt throws if the list has fewer than scrollNow_ + 1 entries at that
                    // time; true opens the skill window and false the group skill window.
                    tabManager[scrollNow_].skillBtn.UniClick( () => { SkillWindow(true, cardidList.ElementAt(scrollNow_), 1); } );
                    tabManager[scrollNow_].groupSkillBtn.UniClick( () => { SkillWindow(false, cardidList.ElementAt(scrollNow_), 1); } );
                }
                else {
                    // 何もしない
                    tabManager[scrollNow_].btn1.Click(()=>{});
                    // Empty callbacks replace the earlier handlers, so the buttons stay clickable
                    // but do nothing.
                    tabManager[scrollNow_].skillBtn.UniClick( () => {} );
                    tabManager[scrollNow_].groupSkillBtn.UniClick( () => {} );
                }

                tabManager[scrollNow_].UpdateBtnTab();
                if (tabManager[scrollNow_].nowNoTouch) 
                {
                    // The reset coroutine is started on main.
                    main.StartCoroutine( tabManager[scrollNow_].NoTouchReset() );
                }
            }
        }
    }
    private partial class Friend : InfoCmn, ICardInfo
    {
        private GameObject tab2Object;
        private GameObject _maxIcon;

        public bool friendMax;
        public List<uint> friendnolist;

        public List<FriendListInfoData> friendList;
        
        public Dictionary<uint, Texture> cardImage;

        /// <summary>
        /// cardImage is replaced on every call, so textures from an earlier Init are no longer held
        /// here.
        /// </summary>
        public void Init()
        {
            CmnInit();
            cardImage = new Dictionary<uint, Texture>();
            if (main.friendid != null)
            {
                friendList = new List<FriendListInfoData>();
                // Order follows main.friendid, then lists 1 to 4; a friend found in several lists
                // is added once per list.
                main.friendid.ForEach(fd_ =>
                {
                    if (DataManager.friendList(1) != null)
                    {
                        DataManager.friendList(1).Values.ToList().ForEach(f_ => { if (f_.public_id == fd_) { friendList.Add(f_); } });
                    }
                    if (DataManager.friendList(2) != null)
                    {
                        DataManager.friendList(2).Values.ToList().ForEach(f_ => { if (f_.public_id == fd_) { friendList.Add(f_); } });
                    }
                    if (DataManager.friendList(3) != null)
                    {
                        DataManager.friendList(3).Values.ToList().ForEach(f_ => { if (f_.public_id == fd_) { friendList.Add(f_); } });
                    }
                    if (DataManager.friendList(4) != null)
                    {
                        DataManager.friendList(4).Values.ToList().ForEach(f_ => { if (f_.public_id == fd_) { friendList.Add(f_); } });
                    }
                });
                // An empty result is only logged, so main.scrollMax becomes 0 and no images load.
                if (friendList.Count < 1)
                {
                    PrideRia.Sys.Log("NoFriendError");
                }

            }
            else
            {
                // This assigns the same List object, so later changes to main.friend show up here
                // too.
                friendList = main.friend;
            }
            main.scrollMax = friendList.Count;
            foreach (FriendListInfoData f in friendList)
            {
                string f_ = DataManager.cardIdTo512ImgFileName(f.card.card_id);
                Texture c_img = ResourceManager.load2(f_).LoadAsset(f_, typeof(Texture)) as Texture;
                // Dictionary.Add throws on a repeated key, so each public_id may appear only once
                // in friendList.
                cardImage.Add(f.public_id, c_img);
            }
        }
    }
    }
}

/*
 * Supports the card info screen with two views: a friend's cards and a list of card ids. For the
 * friend view, CollectFriendInfo gathers matching entries into friendList, Update wires the
 * controls of the tab at the current scroll position to the entry at that same index, and
 * Terminate tears the state down and restores shared UI objects. For the card-id view, Init copies
 * the id list from main, sets the scroll range and preloads one texture per id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Common.Data.Client;
using Common.Data.Server.Common;

namespace Scenes.Menu.CommonMenu
{
    public sealed partial class MenuCmnCardInfo : MonoBehaviour
    {
        private partial class Friend : InfoCmn, ICardInfo
        {
            public MenuCmnCardInfo main { get; set; }

            /// <summary>
            /// Each collection is cleared before being nulled, so later calls that use friendList
            /// or cardImage will fail until they are reassigned.
            /// </summary>
            public void Terminate()
            {
                CmnTerminate();
                if (friendnolist != null)
                {
                    friendnolist.Clear();
                    friendnolist = null;
                }
                if (friendList != null)
                {
                    friendList.Clear();
                    friendList = null;
                }
                if (cardImage != null)
                {
                    cardImage.Clear();
                    cardImage = null;
                }


                // The experience panel and the max icon are reset to their visible and default
                // state for the next view that opens.
                tab2Object.transform.FindChild("10_CardExp_Panel").gameObject.SetActive(true);
                _maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
                _maxIcon.SetActive(false);

            }


            /// <summary>
            /// friendList must already exist. Lists 1 to 4 are scanned in order, and a null list is
            /// skipped. A matching entry is added once for each list it appears in.
            /// </summary>
            void CollectFriendInfo(uint fd_)//FriendListInfoData
            {
                if (DataManager.friendList(1) != null)
                {
                    DataManager.friendList(1).Values.ToList().ForEach(f_ =>
                    {
                        if (f_.public_id == fd_) friendList.Add(f_);
                    });
                }
                if (DataManager.friendList(2) != null)
                {
                    DataManager.friendList(2).Values.ToList().ForEach(f_ =>
                    {
                        if (f_.public_id == fd_) friendList.Add(f_);
                    });
                }
                if (DataManager.friendList(3) != null)
                {
                    DataManager.friendList(3).Values.ToList().ForEach(f_ =>
                    {
                        if (f_.public_id == fd_) friendList.Add(f_);
                    });
                }
                if (DataManager.friendList(4) != null)
                {
                    DataManager.friendList(4).Values.ToList().ForEach(f_ =>
                    {
                        if (f_.public_id == fd_) friendList.Add(f_);
                    });
                }
            }
            /// <summary>
            /// The scroll index doubles as the friendList index, so tab N must show friend entry N.
            /// </summary>
            public void Update(int scrollNow_)
            {
                if (tabManager.ContainsKey(scrollNow_))
                {
                    tabManager[scrollNow_].btn1.Click();
                    tabManager[scrollNow_].btn2.Click();

                    // The lambdas read friendList when the button is clicked, not when it is
                    // bound, so they see the list's contents at tap time.
                    tabManager[scrollNow_].skillBtn.UniClick(
                        () => SkillWindow(true, friendList.ElementAt(scrollNow_).card.card_id, friendList.ElementAt(scrollNow_).card.skill_level)
                    );
                    tabManager[scrollNow_].groupSkillBtn.UniClick(
                        () => SkillWindow(false, friendList.ElementAt(scrollNow_).card.card_id, friendList.ElementAt(scrollNow_).card.skill_level)
                    );

                    // Without an enlarged card, tapping the card position opens it. With one
                    // showing, a tap on the animated card closes it instead.
                    if (!main._imgCard)
                    {
                        tabManager[scrollNow_].cardPos.UniClick(
                            () => main.StartCoroutine(main.CardAnim("In", friendList.ElementAt(scrollNow_).card.card_id))
                        );
                    }
                    else
                    {
                        //タップした時の共通アクション（in/outボタン）
                        main._animcard.GetComponent<MenuButtonClickAction>().clickAction(() =>
                        {
                            main.StartCoroutine(main.CardAnim("Out"));
                        });

                    }
                    tabManager[scrollNow_].UpdateBtnTab();

                    // The reset coroutine runs on main, the MonoBehaviour, so that it can be
                    // started from this nested class.
                    if (tabManager[scrollNow_].nowNoTouch) main.StartCoroutine(tabManager[scrollNow_].NoTouchReset());
                }
            }
        }

        private partial class CardId : InfoCmn, ICardInfo
        {
            GameObject _maxIcon;

            Dictionary<int, bool> voice;
            Dictionary<ushort, Texture> cardImage;
            public List<ushort> cardIdList;

            public void Init()
            {
                CmnInit();
                voice = new Dictionary<int, bool>();
                cardImage = new Dictionary<ushort, Texture>();
                // This assigns a reference, so cardIdList is the same list object as main.cardid.
                cardIdList = main.cardid;
                main.scrollMax = cardIdList.Count;
                foreach (var cid in cardIdList)
                {
                    string iName = DataManager.cardIdTo512ImgFileName(cid);
                    Texture i = ResourceManager.load2(iName).LoadAsset(iName, typeof(Texture)) as Texture;
                    // Dictionary.Add throws on a repeated id, so ids {5, 5} would fail on the
                    // second 5.
                    cardImage.Add(cid, i);
                }


            }
        }
    }
}

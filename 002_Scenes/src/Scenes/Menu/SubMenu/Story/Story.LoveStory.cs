/*
 * Builds the love story screen for the selected character and chapter group under
 * Story_Love3.gameObj. It fills in the chapter's card icons, the title, the new or complete
 * marker, and a column of episode slots under Link_Episode1, Link_Episode2 and so on. Each slot
 * gets a click handler. Playable slots start an episode through AdvRapData,
 * StoryRapData._selectStoryData and _comFlag, either directly or after a voice download window
 * whose close callback calls voiceDL. Locked slots open a "NotHaveLove" or similar window that
 * explains how the episode opens. Before makeLoveStory runs, _selectChara and _selectGroupeID must
 * already point at entries in _loveStoryCardGroup and _loveStoryEpisode, and
 * _userLoveStoryEpisode, _newFlag and _compFlag must be set.
 */
namespace Scenes.Menu.SubMenu.Story {
    using System.Collections.Generic;
    using global::Common.Data;
    using global::Common.Data.Client;
    using global::Common.Data.Server;
    using global::Common.RapData;
    using UnityEngine;

    public partial class Story : SubMenuBase {

        /// <summary>
        /// Works in four stages: card icons for the chapter, the title label, the new or complete
        /// marker, then episode slots. Episode data is read from _userLoveStoryEpisode, which holds
        /// the player's entries with clear_flag, and from _loveStoryEpisode, which holds every
        /// episode with open_intimacy. All dictionaries are keyed by numbers turned into strings,
        /// so a missing character, group or episode number makes the indexer throw.
        /// </summary>
        private void makeLoveStory() {
            // Ctrl_Panel is deactivated before its children are configured, and this method does
            // not activate it again.
            Story_Love3.gameObj.transform.FindChild("Ctrl_Panel").gameObject.SetActive(false);
            // Indexing by the selected character throws if _loveStoryCardGroup has no entry for
            // it, so the selection must be valid before this call.
            Dictionary<string, LoveStoryChapterListData> loveStory = this._loveStoryCardGroup[this._selectChara.ToString()];
            GameObject obj2;
            GameObject obj3;
            // Two layouts follow. When the chapter's second card differs from its first, the two
            // linked icons and the connector are shown and Link_CardIcon3 is hidden; when both ids
            // are equal, only Link_CardIcon3 is shown with the first card. A missing second id
            // counts as different from the first, so the pair layout is used with the second slot
            // empty.
            if (loveStory[this._selectGroupeID.ToString()].card_id_2 != this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1) {
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Link_CardIcon1").gameObject.SetActive(true);
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Link_CardIcon2").gameObject.SetActive(true);
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/CardIcon").gameObject.SetActive(true);
                // NGUITools.AddChild creates a fresh CardIcon_Base copy under Link_CardIcon1, and
                // its Img_Chr texture and Frame sprite are then filled for card_id_1.
                obj2 = NGUITools.AddChild(Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Link_CardIcon1").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                // The same icon file name is used twice: once to load the asset bundle through
                // load2, and once as the asset name inside that bundle.
                obj2.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1)).LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture;
                obj2.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                loveStory = this._loveStoryCardGroup[this._selectChara.ToString()];
                int index = this._selectGroupeID;
                // card_id_2 is a nullable ushort, so this null check is what makes the later
                // .Value reads safe; with no second card, Link_CardIcon2 stays active but gets no
                // icon.
                if (loveStory[index.ToString()].card_id_2 != null) {
                    loveStory = this._loveStoryCardGroup[this._selectChara.ToString()];
                    index = this._selectGroupeID;
                    ushort? nullable = loveStory[index.ToString()].card_id_2;
                    // The second icon is built only when isHadCard returns true for card_id_2;
                    // otherwise its slot is left empty.
                    if (Scenes.Common.DataManager.isHadCard(nullable.Value)) {
                        obj2 = NGUITools.AddChild(Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Link_CardIcon2").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                        UITexture chr = obj2.transform.FindChild("Img_Chr").GetComponent<UITexture>();
                        loveStory = this._loveStoryCardGroup[this._selectChara.ToString()];
                        index = this._selectGroupeID;
                        nullable = loveStory[index.ToString()].card_id_2;
                        AssetBundle bundle = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(nullable.Value));
                        loveStory = this._loveStoryCardGroup[this._selectChara.ToString()];
                        index = this._selectGroupeID;
                        nullable = loveStory[index.ToString()].card_id_2;
                        chr.mainTexture = bundle.LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(nullable.Value), typeof(Texture)) as Texture;
                        obj2.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                    }
                }
                // In the pair layout, the single-card slot is hidden so that only Link_CardIcon1,
                // Link_CardIcon2 and CardIcon remain.
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Link_CardIcon3").gameObject.SetActive(false);
            } else {
                // Both card ids are equal here, so a single icon for card_id_1 goes into
                // Link_CardIcon3.
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Link_CardIcon3").gameObject.SetActive(true);
                obj3 = NGUITools.AddChild(Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Link_CardIcon3").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                obj3.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1)).LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture;
                obj3.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                // These three hides mirror the SetActive(true) calls of the pair layout, so the
                // two layouts never show at the same time.
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Link_CardIcon1").gameObject.SetActive(false);
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Link_CardIcon2").gameObject.SetActive(false);
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/CardIcon").gameObject.SetActive(false);
            }
            // The title always comes from card_id_1's card_name_id, whichever layout was chosen
            // above.
            Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/LabelS_Title").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString(Scenes.Common.DataManager.cardInfoM(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1).card_name_id);
            // _newFlag takes precedence over _compFlag: a new chapter plays NewIcon_On and hides
            // IconComp even if _compFlag is also set.
            if (this._newFlag) {
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel").transform.FindChild("IconComp").transform.gameObject.SetActive(false);
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
            } else if (this._compFlag) {
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel").transform.FindChild("IconComp").transform.gameObject.SetActive(true);
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
            } else {
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                Story_Love3.gameObj.transform.FindChild("Ctrl_Panel").transform.FindChild("IconComp").transform.gameObject.SetActive(false);
            }
            // flag2 records whether any playable slot was built, and num is the 1-based
            // Link_Episode slot that the next slot goes into. Each loop pass advances num once,
            // and a locked next-episode slot advances it one extra time.
            bool flag2 = false;
            int num = 1;
            // Both levels are checked with ContainsKey before the loop. If the player has no
            // entries for this character or group, the loop is skipped and the fallback at the end
            // builds slot 1.
            if (this._userLoveStoryEpisode.ContainsKey(this._selectChara.ToString()) && this._userLoveStoryEpisode[this._selectChara.ToString()].ContainsKey(this._selectGroupeID.ToString())) {
                int i;
                // The loop walks from the highest user episode number down to 1, so slot 1 holds
                // the newest episode. Keys are read as i, i-1 and i-2, so the user entries are
                // expected to be numbered "1" to Count without gaps.
                for (i = this._userLoveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()].Count; i > 0; i--) {
                    // flag3 decides whether episode i gets a playable slot. It starts true and
                    // only the check below can clear it, so episode 1 is always playable when the
                    // loop runs.
                    bool flag3 = true;
                    // Only episodes above 1 have a predecessor to compare with; episode 1 goes to
                    // the else-if branch further down.
                    if (i > 1) {
                        // Episode i is locked when it and episode i-1 both have clear_flag 0. For
                        // example, with entries 1:cleared, 2:0, 3:0, episode 3 is locked and
                        // episode 2 is playable.
                        if ((this._userLoveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()][i.ToString()].clear_flag == 0) && (this._userLoveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()][(i - 1).ToString()].clear_flag == 0)) {
                            flag3 = false;
                        } else if (this._loveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()].Count != i) {
                            if (!this._userLoveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()].ContainsKey((i + 1).ToString())) {
                                // A Story_LoveEpisode copy is added under the current slot. The
                                // following FindChild paths rely on that copy being named
                                // Story_LoveEpisode(Clone).
                                NGUITools.AddChild(Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).gameObject, Scenes.Common.ResourceManager.load("Data/UI/Story/Story_LoveEpisode") as GameObject);
                                // The locked slot is labelled with the next episode number; for i
                                // = 3 it reads 4.
                                Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_LabelS/LabelS_EpisodeNum").GetComponent<UILabel>().text = (i + 1).ToString();
                                // Locked slots never show the microphone icon or the new
                                // animation.
                                Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_Sprite/IconMike").gameObject.SetActive(false);
                                Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                                // Color index 1 is set on every locked slot built in this method;
                                // playable slots leave the index as it is.
                                Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_Sprite").GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
                                // The slot may already have a UIButton, for example from an
                                // earlier build, so one is added only when GetComponent finds
                                // none.
                                UIButton component = Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).GetComponent<UIButton>();
                                if (component == null) {
                                    component = Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).gameObject.AddComponent<UIButton>();
                                }
                                // The button is re-enabled through a fresh GetComponent, so a
                                // button that was previously disabled responds again.
                                Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).GetComponent<UIButton>().enabled = true;
                                // White hover, disabled and pressed colors keep the slot's look
                                // from changing when it is touched.
                                component.hover = new Color(1f, 1f, 1f);
                                component.disabledColor = new Color(1f, 1f, 1f);
                                component.pressed = new Color(1f, 1f, 1f);
                                // Clearing onClick first stops handlers from an earlier build
                                // piling up on the same button.
                                component.onClick.Clear();
                                // i and num are declared outside the loop body, so a delegate that
                                // captured them directly would see their final values. These
                                // per-pass copies fix the episode and slot for this button.
                                int loveNum = i;
                                int cnt = num;
                                // The window body prefab is loaded when the slot is built, and the
                                // delegate only reuses the loaded reference.
                                GameObject linkWin = Scenes.Common.ResourceManager.load("Data/UI/Story/Story_LinkWinM") as GameObject;
                                // Clicking a locked next-episode slot opens the "NotHaveLove"
                                // window, which shows the card name, the episode number and its
                                // open_intimacy, plus card icons.
                                EventDelegate.Add(component.onClick, delegate () {
                                    // Touch input is blocked while the window opens; the close
                                    // callback passed to boxOpenId12 below releases it again.
                                    Scenes.Common.NoTouchManager.noTouchEnable(true);
                                    Scenes.Common.ResidentCueManager.commonSePlay(3);
                                    string windowName = "NotHaveLove";
                                    string title = Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_Story_LoveStory_WindowTitle);
                                    GameObject body = linkWin;
                                    Scenes.Common.WindowManager.scrollType scroll = default(Scenes.Common.WindowManager.scrollType);
                                    // The only button entry, key 4, just closes the window by
                                    // name; the name must match windowName so that close finds it.
                                    Dictionary<int, System.Action> dicButton = new Dictionary<int, System.Action> {
                        {
                            4,
                            delegate{
                                Scenes.Common.WindowManager.close("NotHaveLove");
                            }
                        }
                    };
                                    // The window is opened before its body is filled, because
                                    // bodyObject("NotHaveLove") below looks up the body of this
                                    // open window.
                                    Scenes.Common.WindowManager.boxOpenId12(windowName, title, body, scroll, dicButton, delegate {
                                        Scenes.Common.NoTouchManager.noTouchEnable(false);
                                    }, null);
                                    // The template's {0}, {1} and {2} are replaced by text
                                    // replacement. For loveNum 3, {1} becomes 4 and {2} is the
                                    // open_intimacy of master episode "4", which must exist in
                                    // _loveStoryEpisode.
                                    Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Label_Open").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_Story_FavorabilityRatingOpen_Window).Replace("{0}", Scenes.Common.StringIchuManager.getString(Scenes.Common.DataManager.cardInfoM(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1).card_name_id)).Replace("{1}", (loveNum + 1).ToString()).Replace("{2}", this._loveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()][(loveNum + 1).ToString()].open_intimacy.ToString());
                                    // An icon copy is always added under Panel01 first; whether
                                    // Panel01 is shown is decided below.
                                    GameObject icon = NGUITools.AddChild(Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01/Link_CardIcon").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                                    // Two different card ids mean the window shows the pair panels
                                    // and hides Panel03; equal ids use Panel03 alone.
                                    if (this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1 != this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2) {
                                        // Only the locked slot in the first position shows the
                                        // first card in Panel01; slots further down hide Panel01.
                                        if (cnt == 1) {
                                            Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(true);
                                            icon.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1)).LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture;
                                            icon.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                                        } else {
                                            Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(false);
                                        }
                                        // Panel02 is shown even when card_id_2 is null or the
                                        // second card fails isHadCard; it then simply has no new
                                        // icon.
                                        Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02").gameObject.SetActive(true);
                                        // The same null check and isHadCard gate as the screen
                                        // icons above decide whether a second icon is added in the
                                        // window.
                                        if (this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2 != null) {
                                            Dictionary<string, LoveStoryChapterListData> dictionary = this._loveStoryCardGroup[this._selectChara.ToString()];
                                            int index = this._selectGroupeID;
                                            ushort? nullable = dictionary[index.ToString()].card_id_2;
                                            if (Scenes.Common.DataManager.isHadCard(nullable.Value)) {
                                                icon = NGUITools.AddChild(Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02/Link_CardIcon").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                                                UITexture texture = icon.transform.FindChild("Img_Chr").GetComponent<UITexture>();
                                                dictionary = this._loveStoryCardGroup[this._selectChara.ToString()];
                                                index = this._selectGroupeID;
                                                nullable = dictionary[index.ToString()].card_id_2;
                                                AssetBundle bundle = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(nullable.Value));
                                                dictionary = this._loveStoryCardGroup[this._selectChara.ToString()];
                                                index = this._selectGroupeID;
                                                nullable = dictionary[index.ToString()].card_id_2;
                                                texture.mainTexture = bundle.LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(nullable.Value), typeof(Texture)) as Texture;
                                                icon.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                                            }
                                        }
                                        // Panel03 is reserved for the single-card case, so the
                                        // pair case hides it.
                                        Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03").gameObject.SetActive(false);
                                    } else {
                                        Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(false);
                                        Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02").gameObject.SetActive(false);
                                        Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03").gameObject.SetActive(true);
                                        icon = NGUITools.AddChild(Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03/Link_CardIcon").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                                        icon.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1)).LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture;
                                        icon.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                                    }
                                });
                                // The extra slot used by the locked next episode is counted here,
                                // so episode i lands in the following slot.
                                num++;
                            }
                        }
                    } else if ((this._loveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()].Count != i) && !this._userLoveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()].ContainsKey((i + 1).ToString())) {
                        // This block builds the same locked next-episode slot as the i > 1 branch
                        // above, with i = 1.
                        NGUITools.AddChild(Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).gameObject, Scenes.Common.ResourceManager.load("Data/UI/Story/Story_LoveEpisode") as GameObject);
                        // With i = 1 the label reads 2.
                        Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_LabelS/LabelS_EpisodeNum").GetComponent<UILabel>().text = (i + 1).ToString();
                        Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_Sprite/IconMike").gameObject.SetActive(false);
                        Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                        Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_Sprite").GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
                        UIButton button2 = Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).GetComponent<UIButton>();
                        if (button2 == null) {
                            button2 = Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).gameObject.AddComponent<UIButton>();
                        }
                        Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).GetComponent<UIButton>().enabled = true;
                        button2.hover = new Color(1f, 1f, 1f);
                        button2.disabledColor = new Color(1f, 1f, 1f);
                        button2.pressed = new Color(1f, 1f, 1f);
                        // onClick is cleared before the single handler is added, as in the other
                        // slots.
                        button2.onClick.Clear();
                        // Per-pass copies, so that this button's window uses episode 1 and the
                        // slot number current at this point.
                        int loveNum = i;
                        int cnt = num;
                        GameObject linkWin = Scenes.Common.ResourceManager.load("Data/UI/Story/Story_LinkWinM") as GameObject;
                        // This handler opens the same "NotHaveLove" window as the earlier locked
                        // next-episode slot, filled the same way.
                        EventDelegate.Add(button2.onClick, delegate () {
                            Scenes.Common.NoTouchManager.noTouchEnable(true);
                            Scenes.Common.ResidentCueManager.commonSePlay(3);
                            string windowName = "NotHaveLove";
                            string title = Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_Story_LoveStory_WindowTitle);
                            GameObject body = linkWin;
                            Scenes.Common.WindowManager.scrollType scroll = default(Scenes.Common.WindowManager.scrollType);
                            Dictionary<int, System.Action> dicButton = new Dictionary<int, System.Action> {
                        {
                            4,
                            delegate{
                                Scenes.Common.WindowManager.close("NotHaveLove");
                            }
                        }
                    };
                            Scenes.Common.WindowManager.boxOpenId12(windowName, title, body, scroll, dicButton, delegate {
                                Scenes.Common.NoTouchManager.noTouchEnable(false);
                            }, null);
                            // Here loveNum is 1, so {1} becomes 2 and {2} is the open_intimacy of
                            // master episode "2".
                            Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Label_Open").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_Story_FavorabilityRatingOpen_Window).Replace("{0}", Scenes.Common.StringIchuManager.getString(Scenes.Common.DataManager.cardInfoM(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1).card_name_id)).Replace("{1}", (loveNum + 1).ToString()).Replace("{2}", this._loveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()][(loveNum + 1).ToString()].open_intimacy.ToString());
                            GameObject icon = NGUITools.AddChild(Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01/Link_CardIcon").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                            if (this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1 != this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2) {
                                // cnt is 1 only when this locked slot is the first slot in the
                                // column, which happens when the user has exactly one episode
                                // entry.
                                if (cnt == 1) {
                                    Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(true);
                                    icon.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1)).LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture;
                                    icon.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                                } else {
                                    Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(false);
                                }
                                Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02").gameObject.SetActive(true);
                                // The second icon again depends on card_id_2 being present and
                                // isHadCard returning true.
                                if (this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2 != null) {
                                    Dictionary<string, LoveStoryChapterListData> dictionary = this._loveStoryCardGroup[this._selectChara.ToString()];
                                    int index = this._selectGroupeID;
                                    ushort? nullable = dictionary[index.ToString()].card_id_2;
                                    if (Scenes.Common.DataManager.isHadCard(nullable.Value)) {
                                        icon = NGUITools.AddChild(Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02/Link_CardIcon").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                                        UITexture texture = icon.transform.FindChild("Img_Chr").GetComponent<UITexture>();
                                        dictionary = this._loveStoryCardGroup[this._selectChara.ToString()];
                                        index = this._selectGroupeID;
                                        nullable = dictionary[index.ToString()].card_id_2;
                                        AssetBundle bundle = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(nullable.Value));
                                        dictionary = this._loveStoryCardGroup[this._selectChara.ToString()];
                                        index = this._selectGroupeID;
                                        nullable = dictionary[index.ToString()].card_id_2;
                                        texture.mainTexture = bundle.LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(nullable.Value), typeof(Texture)) as Texture;
                                        icon.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                                    }
                                }
                                // The pair case hides Panel03, as in the other windows.
                                Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03").gameObject.SetActive(false);
                            } else {
                                Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(false);
                                Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02").gameObject.SetActive(false);
                                Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03").gameObject.SetActive(true);
                                icon = NGUITools.AddChild(Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03/Link_CardIcon").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                                icon.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1)).LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture;
                                icon.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                            }
                        });
                        // Advances past the locked slot so that episode 1 goes into the next one.
                        num++;
                    }
                    // A playable slot for episode i is built at the current num.
                    if (flag3) {
                        // Once any playable slot exists, the fallback locked slot after the loop
                        // is skipped.
                        flag2 = true;
                        // Unlike locked slots, this one does not set a color index or turn the new
                        // animation off; the new icon is only turned on further down when it
                        // applies.
                        NGUITools.AddChild(Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).gameObject, Scenes.Common.ResourceManager.load("Data/UI/Story/Story_LoveEpisode") as GameObject);
                        UIButton button3 = Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).GetComponent<UIButton>();
                        if (button3 == null) {
                            button3 = Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).gameObject.AddComponent<UIButton>();
                        }
                        Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).GetComponent<UIButton>().enabled = true;
                        button3.hover = new Color(1f, 1f, 1f);
                        button3.disabledColor = new Color(1f, 1f, 1f);
                        button3.pressed = new Color(1f, 1f, 1f);
                        // Clearing keeps exactly one handler on a button that may be reused from
                        // an earlier build.
                        button3.onClick.Clear();
                        // loveNum fixes the episode number for this button's delegate, because i
                        // keeps changing after this pass.
                        int loveNum = i;
                        // Card parameters for card_id_1 give up to three story numbers that carry
                        // voice.
                        CardParamInfoData card = Scenes.Common.DataManager.cardIdToCardParamIfoData(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                        // voice ends up true when episode i matches any of the three love story
                        // numbers.
                        bool voice = false;
                        // For example, if love_02_story is 4 and i is 4, case 2 sets num5 to 4 and
                        // voice becomes true. A story number of 0 never matches, because i is at
                        // least 1.
                        for (int j = 1; j <= 3; j++) {
                            uint num5 = 0;
                            switch (j) {
                                case 1:
                                    num5 = card.love_01_story;
                                    break;

                                case 2:
                                    num5 = card.love_02_story;
                                    break;

                                case 3:
                                    num5 = card.love_03_story;
                                    break;
                            }
                            // int i and uint num5 are compared after both are widened to long, so
                            // the match is numeric.
                            if (i == num5) {
                                voice = true;
                            }
                        }
                        // The microphone icon on the slot reflects whether this episode is one of
                        // the card's voiced stories.
                        if (voice) {
                            Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_Sprite/IconMike").gameObject.SetActive(true);
                        } else {
                            Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_Sprite/IconMike").gameObject.SetActive(false);
                        }
                        // The click handler either starts the episode right away or first asks
                        // about the voice download; both routes set the episode number and
                        // _comFlag.
                        EventDelegate.Add(button3.onClick, delegate () {
                            bool btnDL;
                            // The episode starts directly when the episode has no voice or when
                            // OptionalIdVoice returns true for the card.
                            if (Scenes.Common.DataManager.OptionalIdVoice(card.card_id) || !voice) {
                                PrideRia.Sys.Log("ボイスあり");
                                // Touch stays blocked after this direct start, because this
                                // handler does not release it.
                                Scenes.Common.NoTouchManager.noTouchEnable(true);
                                // Common cue 7 is played on the direct start, while the locked
                                // slots play cue 3.
                                Scenes.Common.ResidentCueManager.commonSePlay(7);
                                // The episode number goes to both AdvRapData and
                                // StoryRapData._selectStoryData, so code reading either one sees
                                // the same episode.
                                AdvRapData.setEpisodNum(loveNum);
                                StoryRapData._selectStoryData = loveNum;
                                // Menu buttons are switched off and _comFlag is set; the code that
                                // reacts to _comFlag then handles the episode start.
                                this.menuCommon.buttonActive(false);
                                this._comFlag = true;
                                // The direct start always passes true to setVoiceDLFlag, whereas
                                // the window route passes the user's choice through voiceDL.
                                AdvRapData.setVoiceDLFlag(true);
                            } else {
                                PrideRia.Sys.Log("ボイスなし");
                                Scenes.Common.NoTouchManager.noTouchEnable(true);
                                // btnDL starts false, so closing the window without key 8 starts
                                // the episode without the voice download.
                                btnDL = false;
                                string windowName = "NotVoiceLove";
                                string title = Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_Story_VoiceDownload_WindowTitle);
                                string message = Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_Story_VoiceDownload_Window);
                                Scenes.Common.WindowManager.scrollType scroll = default(Scenes.Common.WindowManager.scrollType);
                                // Key 8 sets btnDL to true and key 0x10 sets it to false. Both
                                // then close "NotVoiceLove", which triggers the close callback
                                // below.
                                Dictionary<int, System.Action> dicButton = new Dictionary<int, System.Action> {
                        {
                            8,
                            delegate{
                                btnDL = true;
                                Scenes.Common.WindowManager.close("NotVoiceLove");
                            }
                        },
                        {
                            0x10,
                            delegate{
                                btnDL = false;
                                Scenes.Common.WindowManager.close("NotVoiceLove");
                            }
                        }
                    };
                                // The close callback finishes the start: it keeps touch blocked,
                                // stores the episode number as the direct path does, turns menu
                                // buttons off, and calls voiceDL with the captured btnDL.
                                Scenes.Common.WindowManager.boxOpenId12(windowName, title, message, scroll, dicButton, delegate {
                                    Scenes.Common.NoTouchManager.noTouchEnable(true);
                                    AdvRapData.setEpisodNum(loveNum);
                                    StoryRapData._selectStoryData = loveNum;
                                    this.menuCommon.buttonActive(false);
                                    this.voiceDL(btnDL);
                                }, null, null);
                            }
                        });
                        // A playable slot's label is its own episode number i; locked next-episode
                        // slots show i + 1 instead.
                        Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_LabelS/LabelS_EpisodeNum").GetComponent<UILabel>().text = i.ToString();
                        // The New animation plays on this episode only when the chapter is new and
                        // this episode's clear_flag is 0. The ContainsKey checks repeat the guard
                        // before the loop.
                        if (this._userLoveStoryEpisode.ContainsKey(this._selectChara.ToString()) && this._userLoveStoryEpisode[this._selectChara.ToString()].ContainsKey(this._selectGroupeID.ToString()) && this._userLoveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()].ContainsKey(i.ToString()) && (this._userLoveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()][i.ToString()].clear_flag == 0) && this._newFlag) {
                            Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
                        }
                    } else {
                        // flag5 marks a locked episode whose slot is skipped entirely.
                        bool flag5 = false;
                        // When i >= 3 and episode i-2 is also uncleared, episode i gets no slot,
                        // so only one locked slot shows above a run of uncleared episodes.
                        if (i >= 3) {
                            if (this._userLoveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()][(i - 2).ToString()].clear_flag == 0) {
                                flag5 = true;
                                // The decrement cancels the num++ at the end of this pass, so the
                                // skipped episode uses no slot. For example, num 2 becomes 1 and
                                // then 2 again.
                                num--;
                            }
                        }
                        // Otherwise episode i gets a locked slot, labelled i and styled like the
                        // other locked slots.
                        if (!flag5) {
                            NGUITools.AddChild(Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).gameObject, Scenes.Common.ResourceManager.load("Data/UI/Story/Story_LoveEpisode") as GameObject);
                            Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_LabelS/LabelS_EpisodeNum").GetComponent<UILabel>().text = i.ToString();
                            Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_Sprite/IconMike").gameObject.SetActive(false);
                            Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                            Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_Sprite").GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
                            UIButton button4 = Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).GetComponent<UIButton>();
                            if (button4 == null) {
                                button4 = Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).gameObject.AddComponent<UIButton>();
                            }
                            Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).GetComponent<UIButton>().enabled = true;
                            button4.hover = new Color(1f, 1f, 1f);
                            button4.disabledColor = new Color(1f, 1f, 1f);
                            button4.pressed = new Color(1f, 1f, 1f);
                            button4.onClick.Clear();
                            // The delegate below needs the episode number for its message, so this
                            // pass's value is copied here.
                            int loveNum = i;
                            // linkWin is loaded here but not used by this handler, which passes a
                            // text message instead of a body object.
                            GameObject linkWin = Scenes.Common.ResourceManager.load("Data/UI/Story/Story_LinkWinM") as GameObject;
                            EventDelegate.Add(button4.onClick, delegate () {
                                Scenes.Common.NoTouchManager.noTouchEnable(true);
                                Scenes.Common.ResidentCueManager.commonSePlay(3);
                                string windowName = "NotHaveLove";
                                string title = Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_Story_LoveStory_WindowTitle);
                                // The message names the card and the episode before the previous
                                // one. For loveNum 4, {1} becomes 3, since episodes 4 and 3 are
                                // both uncleared here.
                                string message = Scenes.Common.StringIchuManager.getString(LSE.enStr.Adv_Adv_NextStory_Next).Replace("{0}", Scenes.Common.StringIchuManager.getString(Scenes.Common.DataManager.cardInfoM(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1).card_name_id)).Replace("{1}", (loveNum - 1).ToString());
                                Scenes.Common.WindowManager.scrollType scroll = default(Scenes.Common.WindowManager.scrollType);
                                Dictionary<int, System.Action> dicButton = new Dictionary<int, System.Action> {
                        {
                            4,
                            delegate{
                                Scenes.Common.WindowManager.close("NotHaveLove");
                            }
                        }
                    };
                                // This boxOpenId12 call passes a string message and one extra
                                // null, unlike the body-object calls used for the intimacy
                                // windows.
                                Scenes.Common.WindowManager.boxOpenId12(windowName, title, message, scroll, dicButton, delegate {
                                    Scenes.Common.NoTouchManager.noTouchEnable(false);
                                }, null, null);
                            });
                        }
                    }
                    // Each loop pass takes one slot, except when flag5 cancelled it or a locked
                    // next-episode slot took an extra one.
                    num++;
                }
            }
            // flag2 stays false only when the loop did not run, because every pass that reaches i
            // = 1 builds a playable slot. num is therefore 1 here, and the locked slot for episode
            // 1 goes into Link_Episode1.
            if (!flag2) {
                GameObject linkWin = Scenes.Common.ResourceManager.load("Data/UI/Story/Story_LinkWinM") as GameObject;
                NGUITools.AddChild(Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).gameObject, Scenes.Common.ResourceManager.load("Data/UI/Story/Story_LoveEpisode") as GameObject);
                // The label shows num, which here is episode 1.
                Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_LabelS/LabelS_EpisodeNum").GetComponent<UILabel>().text = num.ToString();
                Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_Sprite/IconMike").gameObject.SetActive(false);
                Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString() + "/Story_LoveEpisode(Clone)/Ctrl_Sprite").GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
                UIButton button = Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).GetComponent<UIButton>();
                if (button == null) {
                    button = Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).gameObject.AddComponent<UIButton>();
                }
                Story_Love3.gameObj.transform.FindChild("Link_Episode" + num.ToString()).GetComponent<UIButton>().enabled = true;
                button.hover = new Color(1f, 1f, 1f);
                button.disabledColor = new Color(1f, 1f, 1f);
                button.pressed = new Color(1f, 1f, 1f);
                // Clearing onClick keeps this fallback from stacking handlers if the screen is
                // built again.
                button.onClick.Clear();
                // The delegate captures num by reference; num is not changed after this point, so
                // it reads 1.
                EventDelegate.Add(button.onClick, delegate () {
                    Scenes.Common.NoTouchManager.noTouchEnable(true);
                    Scenes.Common.ResidentCueManager.commonSePlay(3);
                    string windowName = "NotHaveLove";
                    string title = Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_Story_LoveStory_WindowTitle);
                    GameObject body = linkWin;
                    Scenes.Common.WindowManager.scrollType scroll = default(Scenes.Common.WindowManager.scrollType);
                    Dictionary<int, System.Action> dicButton = new Dictionary<int, System.Action> {
                {
                    4,
                    delegate{
                        Scenes.Common.WindowManager.close("NotHaveLove");
                    }
                }
            };
                    Scenes.Common.WindowManager.boxOpenId12(windowName, title, body, scroll, dicButton, delegate {
                        Scenes.Common.NoTouchManager.noTouchEnable(false);
                    }, null);
                    // {1} becomes num, which is 1, and {2} is the open_intimacy of master episode
                    // "1"; _loveStoryEpisode must hold that key.
                    Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Label_Open").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_Story_FavorabilityRatingOpen_Window).Replace("{0}", Scenes.Common.StringIchuManager.getString(Scenes.Common.DataManager.cardInfoM(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1).card_name_id)).Replace("{1}", num.ToString()).Replace("{2}", this._loveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()][num.ToString()].open_intimacy.ToString());
                    GameObject icon = NGUITools.AddChild(Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01/Link_CardIcon").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                    // The icon panels follow the same card_id_1 and card_id_2 rules as the locked
                    // next-episode windows inside the loop.
                    if (this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1 != this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2) {
                        // num is 1 whenever this fallback is built, so this branch always shows
                        // card_id_1 in Panel01.
                        if (num == 1) {
                            Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(true);
                            icon.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1)).LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture;
                            icon.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                        } else {
                            Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(false);
                        }
                        Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02").gameObject.SetActive(true);
                        // The second icon appears only when card_id_2 is present and isHadCard
                        // returns true for it.
                        if (this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2 != null) {
                            Dictionary<string, LoveStoryChapterListData> dictionary = this._loveStoryCardGroup[this._selectChara.ToString()];
                            int index = this._selectGroupeID;
                            ushort? nullable = dictionary[index.ToString()].card_id_2;
                            if (Scenes.Common.DataManager.isHadCard(nullable.Value)) {
                                icon = NGUITools.AddChild(Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02/Link_CardIcon").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                                UITexture texture = icon.transform.FindChild("Img_Chr").GetComponent<UITexture>();
                                dictionary = this._loveStoryCardGroup[this._selectChara.ToString()];
                                index = this._selectGroupeID;
                                nullable = dictionary[index.ToString()].card_id_2;
                                AssetBundle bundle = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(nullable.Value));
                                dictionary = this._loveStoryCardGroup[this._selectChara.ToString()];
                                index = this._selectGroupeID;
                                nullable = dictionary[index.ToString()].card_id_2;
                                texture.mainTexture = bundle.LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(nullable.Value), typeof(Texture)) as Texture;
                                icon.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                            }
                        }
                        Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03").gameObject.SetActive(false);
                    } else {
                        Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(false);
                        Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02").gameObject.SetActive(false);
                        Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03").gameObject.SetActive(true);
                        icon = NGUITools.AddChild(Scenes.Common.WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03/Link_CardIcon").gameObject, Scenes.Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                        icon.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1)).LoadAsset(Scenes.Common.DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture;
                        icon.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = Scenes.Common.DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
                    }
                });
            }
        }

        /// <summary>
        /// Starts the love episode chosen in the voice download window: true downloads the
        /// episode's voices with it, false plays it without them.
        /// </summary>
        private void voiceDL(bool download_) {
            // The choice from the "NotVoiceLove" window goes to AdvRapData as is; the direct-start
            // path always passes true.
            AdvRapData.setVoiceDLFlag(download_);
            // _comFlag is set here just as on the direct-start path, so both routes end in the
            // same state after the episode number has been stored.
            this._comFlag = true;
        }
    }
}

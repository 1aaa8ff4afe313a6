/*
 * Runs the member sub-menu. It preloads card icon and SD textures and group logos, then builds one
 * screen object per slot of `_interfaceList` and makes one of them the current screen in
 * `_interface`. Calls arrive in order: `subStart` creates the title and scroll links, the
 * `subSceneInit` coroutine fills the caches and screens, and `subSceneStartFunc` starts
 * `ProcessMain`, which updates the current screen every frame. Screens share the texture caches,
 * sort states and unit card lists kept here. Termination animates the UI out, terminates every
 * screen and releases the caches. `ProcessMain` stops once `_interface` becomes null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu.Member;
using static LSE;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Data.Client;
using Common.RapData;
using Common.Scroll;

namespace Scenes.Menu.SubMenu.Member
{
	public partial class Member : SubMenuCommon
	{
		public const string kLessonStageName = "Stage_Lessons000";
		/// <summary>
		/// Indices into `_interfaceList`. `_kInterfaceLimit` (9) sizes that array, so valid screens
		/// are 0 through 8.
		/// </summary>
		private const int _kInterfaceTop = 0;
        private const int _kInterfaceTeam = 1;
		private const int _kInterfaceLesson = 2;
		private const int _kInterfaceChange = 3;
		private const int _kInterfaceGraduate = 4;
		private const int _kInterfaceAffiliation = 5;
		private const int _kInterfaceAlbum = 6;
        private const int _kInterfaceGroup = 7;
        private const int _kInterfaceSupport = 8;
        private const int _kInterfaceLimit = 9;
        private const string _kAnchorBottom = "AnchorBottom";
        private const string _kAnchorCenter = "AnchorCenter";
        private const string _kAnchorLeftTop = "AnchorLeftTop";
        private const string _kAnchorRightTop = "AnchorRightTop";
        private const string _kAnchorRight = "AnchorRight";
        private const string _kAnchorRightBottom = "AnchorRightBottom";
        private const string _kAnchorTop = "AnchorTop";
		private const string _kAnchorLeft = "AnchorLeft";
		/// <summary>
		/// Indices into `_sortList`, which `subStart` creates with seven entries, matching
		/// `_kSortIndexLimit`.
		/// </summary>
		private const int _kSortIndexTeam = 0;
		private const int _kSortIndexLesson = 1;
		private const int _kSortIndexChange = 2;
		private const int _kSortIndexGraduate = 3;
		private const int _kSortIndexAffiliation = 4;
		private const int _kSortIndexAlbum = 5;
        private const int _kSortIndexSupport = 6;
        private const int _kSortIndexLimit = 7;
        /// <summary>
        /// Number of card slots per unit. Slots are read by reflection for field numbers 1 through
        /// 6 inclusive.
        /// </summary>
        private const int _kTeamMax = 6;
		/// <summary>
		/// Group logos are loaded for keys 1 through 9, and key 0 is added as null.
		/// </summary>
		private const int _kGroupMax = 9;
		private const byte _kSortNoSkill = 8;
		private const byte _kSortNoIntimacy = 9;
		private const byte _kSortNoGroup = 10;
		private const byte _kSortNoGet = 11;
		private const byte _kSortNoUse = 12;
		private const int _kSortAlbumAll = 0;
		private const int _kSortAlbumLvMax = 1;
		private const int _kSortAlbumIntimacyMax = 2;
		private const int _kSortAlbumWild = 3;
		private const int _kSortAlbumPop = 4;
		private const int _kSortAlbumCool = 5;
		private const int _kSortAlbumIsChange = 6;
		private const int _kSortAlbumIsGet = 7;
		private const int _kSortAlbumLimit = 8;
		/// <summary>
		/// Compared with `DataManager.tutorialId`. Termination checks only the Change and Scout
		/// values to decide whether to request a fade.
		/// </summary>
		private const int _kTutorialIdLesson = 3;
		private const int _kTutorialIdChange = 4;
        private const int _kTutorialIdScout = 5;
        private const int _kTutorialIdTeam = 7;

        /// <summary>
        /// Cache keyed by card id. Key 0 holds the placeholder card image, which
        /// `SetBaseIconFrameTexture` uses for empty slots.
        /// </summary>
        private Dictionary<ushort, Member.CacheStruct> _characterTexture;
        private Dictionary<ushort, Texture> _groupTexture;
        private MenuGameObject _mgoTop;
        /// <summary>
        /// One screen object per interface index, all built during init. `_interface` points at the
        /// one currently updated by `ProcessMain`.
        /// </summary>
        private Member.IMember[] _interfaceList;
        private Member.IMember _interface;
        private GameObject _mainObject;
        private GameObject _goBeforeTitleObject;
        /// <summary>
        /// Remembers whether `ToggleTouch` last enabled touch blocking, so that repeated enable
        /// requests are refused.
        /// </summary>
        private bool _boolActionActive;
        private Member.MemberCardInfoClass _cardInfo;
        private Member.MemberScrollViewList _scrollViewList;
        private Member.SortStruct[] _sortList;
        /// <summary>
        /// Card numbers used in any unit slot, and card numbers used as unit leaders. Each list
        /// holds each number at most once; `SetUnitSetList` rebuilds both.
        /// </summary>
        private List<long?> _unitCardNoList;
        private List<long?> _unitCardNoLeaderList;
        private Member.MemberSubmitServer _server;
        private MenuCmnCardInfo _menuCardInfo;
        /// <summary>
        /// Unit number and slot card numbers copied from the user's card unit lock record during
        /// init. Both stay 0 and empty when there is no record.
        /// </summary>
        private byte _tourLockUnitNo;
        private List<long?> _tourLockList;
        /// <summary>
        /// Used with `MemberTeam.getUnitIdDataFieldName` to read `UnitIdData` slot fields by name
        /// through reflection.
        /// </summary>
        private Type _unitDataType = typeof(UnitIdData);

        public Member()
        {
        }

        public override void subStart()
		{
            // The title prefab is parented under the common menu title panel. All its children are
            // hidden so that `SetTitle` can later show exactly one.
            _mainObject = Util.getChild(base.gameObject, _kRoot);
			_goTitle = NGUITools.AddChild(GameObject.Find("MenuCmn/" + MenuCmnConst.kTitlePanelLinkPath), ResourceManager.load<GameObject>("Data/UI/Member/Member_TitleName"));
			for (int i = 0, imax = _goTitle.transform.childCount; i < imax; i++)
			{
				_goTitle.transform.GetChild(i).gameObject.SetActive(false);
			}
			this._goBeforeTitleObject = null;
			// Registers the scroll link objects of the member list and the group card list with
			// the link helper, passing different counts for each.
			Util.getCreateLinkObject().SetRe(2400, Util.getChild(_mainObject, "AnchorLeftTop/Member_List_New/Ctrl_ScrollView/Scroll View/Ctrl_Link"), true);
            Util.getCreateLinkObject().SetRe(100, Util.getChild(_mainObject, "AnchorCenter/Member_07GroupCard/Ctrl_ScrollView/Scroll View/Ctrl_Link"), true);
            // Seven sort states, each starting as `(2, 0)`. The entry at index 5
            // (`_kSortIndexAlbum`) then gets order 1 instead.
            this._sortList = new Member.SortStruct[7];
            for (int i = 0; i < this._sortList.Length; i++)
            {
                // Taken by ref so the new struct value is written into the array element itself
                // rather than into a copy.
                ref Member.SortStruct sort = ref this._sortList[i];
                sort = new Member.SortStruct(2, 0);
            }
            this._sortList[5].order = 1;
        }

        public override IEnumerator subSceneInit()
        {
            // Blocks touch for the whole init. `subSceneTerminate` and the back button use the
            // same toggle.
            ToggleTouch(true);
            menuCommon.bgm.addBgmCueList("Sound001_02_002_002");
            menuCommon.bgm.play("1");
            this._characterTexture = new Dictionary<ushort, Member.CacheStruct>();
            this._groupTexture = new Dictionary<ushort, Texture>();
            this._unitCardNoList = new List<long?>();
            this._unitCardNoLeaderList = new List<long?>();
            LoadingCtlManager.nowLoadingLightDraw(true);
            long? cno = 0L;
            // Shares one SD texture per character id between non-unique cards during the preload.
            // It is cleared once the loop ends.
            Dictionary<ushort, Texture> sdList = new Dictionary<ushort, Texture>();
            // Preloads textures for every card sitting in any unit slot, spread over frames. A
            // slot whose card is already cached is skipped without a yield. A newly loaded card
            // yields once, and so does an empty slot.
            foreach (UnitIdData data in DataManager.unitList.Values)
            {
                for (int j = 1; j <= _kTeamMax; j++)
                {
                    cno = (long?)this._unitDataType.GetField(MemberTeam.getUnitIdDataFieldName(j)).GetValue(data);
                    if (cno.HasValue && !this.SetCharacterTextureAndSdFromNo(cno, sdList))
                    {
                        continue;
                    }
                    yield return false;
                }
            }
            // Placeholder image for key 0, used when a slot has no card.
            Member.CacheStruct renull = new Member.CacheStruct(ResourceManager.load<Texture>("Data/Img/Card01/Card01_000_000"));
            this._characterTexture.Add(0, renull);
            for (int i = 1; i <= _kGroupMax; i++)
            {
                // One group logo per group number, loaded from an asset bundle. The result may be
                // null if the bundle is missing. Each load yields once.
                this._groupTexture.Add((ushort)i, this.GetAssetBandleTexture("UnitLogo01_" + Util.padInt2Str(i, 3)));
                yield return false;
            }
            // Key 0 maps to no logo.
            this._groupTexture.Add(0, null);
            sdList.Clear();
            LoadingCtlManager.nowLoadingLightDraw(false);
            this._cardInfo = new Member.MemberCardInfoClass(this);
            this._server = new Member.MemberSubmitServer();
            this._menuCardInfo = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo").GetComponent<MenuCmnCardInfo>();
            this._tourLockList = new List<long?>();
            this._tourLockUnitNo = 0;
            // Copies the lock record's unit number and each filled slot's card number. Empty slots
            // are skipped, so `_tourLockList` may hold fewer than six entries.
            if (DataManager.userData.u_card_unit_lock != null)
            {
                this._tourLockUnitNo = DataManager.userData.u_card_unit_lock.unit_no;
                Type t = typeof(CardUnitLockData);
                for (int i = 1; i <= _kTeamMax; i++)
                {
                    long? val = (long?)t.GetField(MemberTeam.getUnitIdDataFieldName(i)).GetValue(DataManager.userData.u_card_unit_lock);
                    if (val.HasValue)
                    {
                        this._tourLockList.Add(val);
                    }
                }
            }
            this.SetUnitSetList();
            this._interfaceList = new Member.IMember[_kInterfaceLimit];
            // Before the tutorial ends, the first four screens use tutorial variants. Slots 4
            // through 8 are the same in both cases.
            if (!DataManager.isTutorialEnd())
            {
                this._interfaceList[_kInterfaceTop] = this.GetInterfaceData<Member.MemberTutorialTop>();
                this._interfaceList[_kInterfaceTeam] = this.GetInterfaceData<Member.MemberTutorialTeam>();
                this._interfaceList[_kInterfaceLesson] = this.GetInterfaceData<Member.MemberTutorialLesson>();
                this._interfaceList[_kInterfaceChange] = this.GetInterfaceData<Member.MemberTutorialChange>();
            }
            else
            {
                this._interfaceList[_kInterfaceTop] = this.GetInterfaceData<Member.MemberTop>();
                this._interfaceList[_kInterfaceTeam] = this.GetInterfaceData<Member.MemberTeam>();
                this._interfaceList[_kInterfaceLesson] = this.GetInterfaceData<Member.MemberLesson>();
                this._interfaceList[_kInterfaceChange] = this.GetInterfaceData<Member.MemberChange>();
            }
            this._interfaceList[_kInterfaceGraduate] = this.GetInterfaceData<Member.MemberGraduate>();
            this._interfaceList[_kInterfaceAffiliation] = this.GetInterfaceData<Member.MemberAffiliation>();
            this._interfaceList[_kInterfaceAlbum] = this.GetInterfaceData<Member.MemberAlbum>();
            this._interfaceList[_kInterfaceGroup] = this.GetInterfaceData<Member.MemberGroup>();
            this._interfaceList[_kInterfaceSupport] = this.GetInterfaceData<Member.MemberSupport>();
            this._scrollViewList = new Member.MemberScrollViewList(this);
            // Maps screen keys to their one-line announcement text. `MemberTop` gets an empty
            // string.
            Dictionary<string, string> announceStringList = new Dictionary<string, string>();
            announceStringList.Add("MemberTop", string.Empty);
            announceStringList.Add("MemberTeam", StringIchuManager.getString(enStr.Member_Member_Announce_TeamOrchestrate01));
            announceStringList.Add("MemberTeamList", StringIchuManager.getString(enStr.Member_Member_Announce_IchuSelect01));
            announceStringList.Add("MemberLessonSelect", StringIchuManager.getString(enStr.Member_Member_Announce_Lesson01));
            announceStringList.Add("MemberLessonView", StringIchuManager.getString(enStr.Member_Member_Announce_Lesson02));
            announceStringList.Add("MemberLessonTarget", StringIchuManager.getString(enStr.Member_Member_Announce_Lesson04));
            announceStringList.Add("MemberLessonDecide", StringIchuManager.getString(enStr.Member_Member_Announce_Lesson03));
            announceStringList.Add("MemberChangeSelect", StringIchuManager.getString(enStr.Member_Member_Announce_Change01));
            announceStringList.Add("MemberChangeView", StringIchuManager.getString(enStr.Member_Member_Announce_Change02));
            announceStringList.Add("MemberChangeTarget", StringIchuManager.getString(enStr.Member_Member_Announce_Change04));
            announceStringList.Add("MemberChangeDecide", StringIchuManager.getString(enStr.Member_Member_Announce_Change03));
            announceStringList.Add("MemberGraduate", StringIchuManager.getString(enStr.Member_Member_Announce_Graduation01));
            announceStringList.Add("MemberAffiliation", StringIchuManager.getString(enStr.Member_Member_Announce_AffiliationIchu01));
            announceStringList.Add("MemberAlbum", StringIchuManager.getString(enStr.Member_Member_Announce_Album01));
            announceStringList.Add("MemberGroupTop", StringIchuManager.getString(enStr.Member_Member_Announce_GroupList01));
            announceStringList.Add("MemberGroupList", StringIchuManager.getString(enStr.Member_Member_Announce_Group01));
            announceStringList.Add("MemberGroupGetList", StringIchuManager.getString(enStr.Member_Member_Announce_Group02));
            announceStringList.Add("MemberSupport", StringIchuManager.getString(enStr.Member_Member_Announce_Support));
            menuCommon.oneLineInfoEntry(announceStringList, null);
            // Waits one frame after creating the screens, then builds the team and group lists and
            // finishes the scroll view setup.
            yield return null;
            ((Member.MemberTeam)this._interfaceList[_kInterfaceTeam]).unitListInit();
            ((Member.MemberGroup)this._interfaceList[_kInterfaceGroup]).groupListInit();
            this._scrollViewList.after();
            // Every screen starts deactivated, so only the one passed to `SetInterface` is
            // initialised.
            for (int i = 0; i < this._interfaceList.Length; i++)
            {
                this._interfaceList[i].deActive();
            }
            // Chooses the opening screen from the jump flag: 1 opens Lesson, 2 Graduate, 3 Team,
            // and any other value Top.
            int idx = _kInterfaceTop;
            if (MemberRapData.memberJumpFlag == 1)
            {
                idx = _kInterfaceLesson;
            }
            else if (MemberRapData.memberJumpFlag == 2)
            {
                idx = _kInterfaceGraduate;
            }
            else if (MemberRapData.memberJumpFlag == 3)
            {
                idx = _kInterfaceTeam;
            }
            // Passes `clear = false`, so opening on Top here does not clear new-card marks.
            this.SetInterface(idx, false);
            // The flag is reset so the next entry opens Top unless it is set again.
            MemberRapData.memberJumpFlag = 0;
            menuCommon.buttonActive(true);
            yield return null;
            yield break;
        }

		public override void subSceneStartFunc()
		{
			// Starts the per-frame loop only after init has finished, since the loop needs
			// `_interface` to be set.
			base.StartCoroutine(this.ProcessMain());
		}

		/// <summary>
		/// Calls `update` on whichever screen is current each frame. The loop ends the first frame
		/// `_interface` is null, which happens at the end of `subSceneTerminate`.
		/// </summary>
		private IEnumerator ProcessMain()
		{
			while (true)
			{
				if (this._interface != null)
				{
					this._interface.update();
				}
				else
				{
					break;
				}
				yield return null;
			}
			yield break;
		}

		/// <summary>
		/// Steps through `subSceneTerminate` one frame per step, ignoring its yielded values, and
		/// removes the stage only after it has finished.
		/// </summary>
		public override IEnumerator sceneTerminate()
		{
			IEnumerator rator = subSceneTerminate();
			while (rator.MoveNext())
			{
				yield return null;
			}
			ResourceManager.removeStage();
			yield break;
		}

		/// <summary>
		/// Order matters. The current screen finishes its pending work, a white fade runs on error,
		/// UI out animations play and are awaited, and only then are the screens terminated and the
		/// caches released.
		/// </summary>
		public override IEnumerator subSceneTerminate()
		{
			ToggleTouch(true);
			IEnumerator<bool> rator = null;
			// The current screen's terminate preparation is drained to the end, yielding each
			// frame, before anything is torn down.
			rator = this._interface.terminatePrepare();
			while (rator.MoveNext())
			{
				yield return false;
			}
			rator.Dispose();
			// After a server abort or a card info error, runs a one-second white fade-out unless a
			// fade is already active, and disables the menu's own fade.
			if (this._server.isAbort || this._menuCardInfo.ReturnError())
			{
				if (!FadeManager.isFadeActive)
				{
					menuCommon.isFadeDisabled = true;
					bool fend = false;
					Action fact = delegate() { fend = true; };
					FadeManager.whiteFadeOut(fact, 1f);
					while (!fend)
					{
						yield return null;
					}
					fact = null;
				}
			}
			this._interface.uiOut();
			this._scrollViewList.uiOut();
			this.MoveSubSceneOutAnimation();
			// `end` starts true and is cleared only while the card info panel plays its out
			// animation, so the wait below does not block when the panel is hidden.
			bool end = true;
			Action act = null;
			if (this._menuCardInfo.IsActive())
			{
				end = false;
                act = delegate() { end = true; };
				this._menuCardInfo.InfoOut(_kAnimationOut, act);
			}
			// Waits until every out animation has ended and the card info callback, if any, has
			// fired.
			while (!isAllAnmEnd() || !end)
			{
				yield return null;
			}
			act = null;
			this._interface.newFlgBreak();
			// Every screen is terminated, not just the current one, because all were built during
			// init.
			for (int i = 0, max = this._interfaceList.Length; i < max; i++)
			{
				this._interfaceList[i].terminate();
			}
			this._scrollViewList.terminate();
			this._goTitle.SetActive(false);
			this._characterTexture.Clear();
			this._characterTexture = null;
			this._groupTexture.Clear();
			this._groupTexture = null;
			this._mgoTop = null;
			this._interfaceList = null;
			this._interface = null;
			this._cardInfo = null;
			this._scrollViewList = null;
			this._unitCardNoList.Clear();
			this._unitCardNoList = null;
			this._unitCardNoLeaderList.Clear();
			this._unitCardNoLeaderList = null;
			this._server = null;
			this._menuCardInfo = null;
			this._tourLockList.Clear();
			this._tourLockList = null;
			// During the Change or Scout tutorial, asks the menu to fade on leaving.
			if (!DataManager.isTutorialEnd())
			{
				if (DataManager.tutorialId == _kTutorialIdChange || DataManager.tutorialId == _kTutorialIdScout)
				{
					menuCommon.fade = true;
				}
			}
			// Touch blocking ends up enabled after this call regardless of what `ToggleTouch`
			// applied.
			ToggleTouch(false);
			NoTouchManager.noTouchEnable(true);
			yield break;
		}

		public override void backButtonAcitonFunc()
		{
			// The back action is forwarded only when touch blocking could be newly enabled.
			// Presses while it is already on, or during a click action, are ignored.
			if (!ToggleTouch(true))
			{
				return;
			}
			this._interface.backAction();
		}

		/// <summary>
		/// Creates a screen, gives it this menu as `root` and calls `awake` before it is stored in
		/// `_interfaceList`.
		/// </summary>
		private T GetInterfaceData<T>() where T : class, Member.IMember, new()
		{
			T t = new T();
			t.root = this;
			t.awake();
			return t;
		}

		/// <summary>
		/// Animation keys in the order off, on, in, out.
		/// </summary>
		private string[] GetAnimationKey()
		{
			return new string[]
			{
				_kAnimationOff,
				_kAnimationOn,
				_kAnimationIn,
				_kAnimationOut
			};
		}

		/// <summary>
		/// Returns true only when a change was applied. Enabling while `_boolActionActive` is
		/// already true is refused; for example, `ToggleTouch(true)` twice returns true and then
		/// false. Disabling is always applied unless the click panel is open. The result is forced
		/// to false while a click action is running, even if the change was applied.
		/// </summary>
		private bool ToggleTouch(bool active_)
		{
			bool flag = false;
			if (!menuCommon.status.isClickPanel)
			{
				if ((active_ && !this._boolActionActive) || !active_)
				{
					this._boolActionActive = active_;
					NoTouchManager.noTouchEnable(active_);
					flag = true;
				}
			}
			if (menuCommon.isClickAction)
			{
				flag = false;
			}
			return flag;
		}

		/// <summary>
		/// Makes the given screen current and initialises it. Only a switch to Top with `clear`
		/// left true clears the new-card marks.
		/// </summary>
		private void SetInterface(int index_, bool clear = true)
		{
			this._interface = this._interfaceList[index_];
			this._interface.init();
			if (clear && index_ == _kInterfaceTop)
			{
				DataManager.NewCardNoClear();
			}
		}

		/// <summary>
		/// Hides the previously shown title child and shows the child with the given name.
		/// </summary>
		private void SetTitle(string titleName_)
		{
			if (this._goBeforeTitleObject != null)
			{
				this._goBeforeTitleObject.SetActive(false);
			}
			this._goBeforeTitleObject = Util.getChild(this._goTitle, titleName_);
			this._goBeforeTitleObject.SetActive(true);
			this._goTitle.SetActive(true);
		}

		/// <summary>
		/// A null card number falls back to frame `CardIcon_Frame_0` and the key 0 placeholder.
		/// Otherwise the card's texture must already be cached, or the dictionary indexer throws.
		/// </summary>
		private void SetBaseIconFrameTexture(GameObject obj_, long? cardNo_)
		{
			ushort num = 0;
			string text = "CardIcon_Frame_0";
			if (cardNo_.HasValue)
			{
				CardStatus cardStatus = DataManager.cardInfo(cardNo_);
				num = cardStatus.card_id;
				text = DataManager.cardIdToIconFrameName(num);
			}
			Util.getChildComp<UISprite>(obj_, "Frame").spriteName = text;
			Util.getChildComp<UITexture>(obj_, "Img_Chr").mainTexture = this._characterTexture[num].icon;
		}

		/// <summary>
		/// Returns false for a null number or a card id that is already cached, and true only when
		/// new textures were loaded. The preload loop relies on this result to decide whether to
		/// yield.
		/// </summary>
		private bool SetCharacterTextureAndSdFromNo(long? cardNo_, Dictionary<ushort, Texture> sdList_ = null)
		{
			if (!cardNo_.HasValue)
			{
				return false;
			}
			CardStatus cardInfo = DataManager.cardInfo(cardNo_);
			if (this._characterTexture.ContainsKey(cardInfo.card_id))
			{
				return false;
			}
			this.SetCharacterTextureAndSd(cardInfo, sdList_);
			return true;
		}

		/// <summary>
		/// Same as the number-based loader, but starts from a card id instead of an owned card
		/// number.
		/// </summary>
		private bool SetCharacterTextureAndSdFromId(ushort cardId_, Dictionary<ushort, Texture> sdList_ = null)
		{
			CardStatus cardInfo = DataManager.cardIdToInfo(cardId_);
			if (this._characterTexture.ContainsKey(cardInfo.card_id))
			{
				return false;
			}
			this.SetCharacterTextureAndSd(cardInfo, sdList_);
			return true;
		}

		/// <summary>
		/// Loads the card's icon and its SD texture and caches both under the card id. Callers
		/// check the key first, because `Dictionary.Add` throws on a duplicate.
		/// </summary>
		private void SetCharacterTextureAndSd(CardStatus tmp_, Dictionary<ushort, Texture> sdList_ = null)
		{
			string text = DataManager.cardIdToIconFileName(tmp_.card_id);
			ushort chara_id = DataManager.cardInfoM(tmp_.card_id).chara_id;
			string text2 = DataManager.cardIdToSdChrUiFileName(tmp_.card_id);
			Texture sd = null;
			// Non-unique SD images are shared per character id through `sdList_` when one is
			// given. Unique SD images, or calls without a list, load their own texture.
			if (!DataManager.cardIdToIsUniqueSdChr(tmp_.card_id) && sdList_ != null)
			{
				if (!sdList_.ContainsKey(chara_id))
				{
					sdList_.Add(chara_id, this.GetAssetBandleTexture(text2));
				}
				sd = sdList_[chara_id];
			}
			else
			{
				sd = this.GetAssetBandleTexture(text2);
			}
			Member.CacheStruct value = new Member.CacheStruct(this.GetAssetBandleTexture(text), sd);
			this._characterTexture.Add(tmp_.card_id, value);
		}

		/// <summary>
		/// Returns null when the bundle is not found, so callers may cache null textures.
		/// </summary>
		private Texture GetAssetBandleTexture(string key_)
		{
			Texture result = null;
			AssetBundle assetBundle = ResourceManager.load2(key_);
			if (assetBundle != null)
			{
				result = (assetBundle.LoadAsset(key_, typeof(Texture)) as Texture);
			}
			return result;
		}

		/// <summary>
		/// Rebuilds both card lists from every unit. A card placed in several units appears once.
		/// </summary>
		private void SetUnitSetList()
		{
			this._unitCardNoList.Clear();
			this._unitCardNoLeaderList.Clear();
			foreach (UnitIdData unitIdData in DataManager.unitList.Values)
			{
				for (int i = 1; i <= _kTeamMax; i++)
				{
					long? num = (long?)this._unitDataType.GetField(MemberTeam.getUnitIdDataFieldName(i)).GetValue(unitIdData);
					if (num.HasValue)
					{
						if (!this._unitCardNoList.Contains(num))
						{
							this._unitCardNoList.Add(num);
						}
					}
				}
				long? leader_card_no = unitIdData.leader_card_no;
				if (leader_card_no.HasValue)
				{
					if (!this._unitCardNoLeaderList.Contains(unitIdData.leader_card_no))
					{
						this._unitCardNoLeaderList.Add(unitIdData.leader_card_no);
					}
				}
			}
		}

		/// <summary>
		/// Shows the user's current coin count, then the cost through `SetCoinInfoNeed`.
		/// </summary>
		private void SetCoinInfo(GameObject obj_, uint val_)
		{
			Util.setUILabelTextFromString(obj_, "Ctrl_Info01/LabelS_CoinValue", Util.padUint2Str(DataManager.userStatus.coin, 1));
			this.SetCoinInfoNeed(obj_, val_);
		}

		/// <summary>
		/// Writes the cost and picks color index 0 when affordable or 1 when not. With 500 coins
		/// and a cost of 300, the result is true and index 0.
		/// </summary>
		private bool SetCoinInfoNeed(GameObject obj_, uint val_)
		{
			bool result = this.IsCoinOverNeedCoin(val_);
			GameObject child = Util.getChild(obj_, "Ctrl_Info02/LabelS_CostCoinValue");
			child.GetComponent<UILabel>().text = Util.padUint2Str(val_, 1);
			PrideRia.UILabelColorContainer component = child.GetComponent<PrideRia.UILabelColorContainer>();
			int applyColorIndex;
			if (result)
			{
				applyColorIndex = 0;
			}
			else
			{
				applyColorIndex = 1;
			}
			component.ApplyColorIndex = applyColorIndex;
			return result;
		}

		/// <summary>
		/// Equality counts as enough, so 300 coins cover a cost of 300.
		/// </summary>
		private bool IsCoinOverNeedCoin(uint val_)
		{
			return DataManager.userStatus.coin >= val_;
		}

		/// <summary>
		/// Reports a release: the first touch ending on touch devices, otherwise the left mouse
		/// button going up this frame.
		/// </summary>
		private bool IsTouchScreen()
		{
			bool result = false;
			if (Input.touchCount > 0)
			{
				result = (Input.GetTouch(0).phase == TouchPhase.Ended);
			}
			else
			{
				result = Input.GetMouseButtonUp(0);
			}
			return result;
		}

		private void MoveHome()
		{
			this.menuCommon.subSceneChange(_kBackHome, false, false);
		}

        private partial class MemberScrollViewList
        {
            /// <summary>
            /// Scroll view mode indices 0 through 6; `_kMSIntefaceLimit` (7) gives their count.
            /// </summary>
            public const int kMSIntefaceTeam = 0;
            public const int kMSIntefaceLesson = 1;
            public const int kMSIntefaceChange = 2;
            public const int kMSIntefaceGraduate = 3;
            public const int kMSIntefaceAffiliation = 4;
            public const int kMSIntefaceAlbum = 5;
            public const int kMSIntefaceSuporrt = 6;

            private const int _kMSIntefaceLimit = 7;
            private const string _kMSLinkObjectName = "Link_CardIcon01";
            private const string _kMSCtrlBtnUpName = "Ctrl_UpBtn";
            private const string _kMSCtrlBtnDownName = "Ctrl_Down";
            /// <summary>
            /// Extraction type indices 0 through 3, with `_kMSExtractionTypeLimit` as the count.
            /// </summary>
            private const int _kMSExtractionTypeIchu = 0;
            private const int _kMSExtractionTypeMob = 1;
            private const int _kMSExtractionTypeMaterial = 2;
            private const int _kMSExtractionTypeAll = 3;
            private const int _kMSExtractionTypeLimit = 4;
            /// <summary>
            /// Indices 0 through 7 for the action classes: four tabs, the extraction window, sort
            /// order, and view up and down.
            /// </summary>
            private const int _kMSActionClassIndexTab1 = 0;
            private const int _kMSActionClassIndexTab2 = 1;
            private const int _kMSActionClassIndexTab3 = 2;
            private const int _kMSActionClassIndexTab4 = 3;
            private const int _kMSActionClassIndexExtWindow = 4;
            private const int _kMSActionClassIndexSortOrder = 5;
            private const int _kMSActionClassIndexViewUp = 6;
            private const int _kMSActionClassIndexViewDown = 7;
            private const int _kMSActionClassIndexLimit = 8;
            private const int _kBaseHeight = 460;
            private const int _kBaseDownBtnY = -153;

            /// <summary>
            /// Back-reference to the owning menu, passed in by its constructor during
            /// `subSceneInit`.
            /// </summary>
            private Member _main;
            private MenuGameObject _mgo;
            private ScrollViewCustomOmitHorizontalRe _omitRe;
            private Member.MemberScrollViewList.IMemberScrollViewList[] _interfaceList;
            private Member.MemberScrollViewList.IMemberScrollViewList _interface;
            private Member.IMember _use;
            private Member.MemberScrollViewList.ViewProcess _process;
            private IEnumerator<bool> _rator;
            private IEnumerator<bool> _ratorNext;
            private Member.MemberScrollViewList.MemberScrollViewListActionClass[] _actionClassList;
            private List<MenuButtonClickEventDelegate> _actionMenuButtonClickList;
            private Member.MemberScrollViewList.ExtTabStruct[] _goExtPanelList;
            private List<Member.MemberScrollViewList.MemberScrollViewListIconData> _texListIconData;
            private Texture _texDefaultIcon;
            private IEnumerator<bool> _ratorTexutre;
            private Dictionary<ushort, Texture> _texFinList;
            private Member.MemberScrollViewList.MemberScrollViewListWindow _sortWindow;
            /// <summary>
            /// Per-key inner action objects for the scroll view list.
            /// </summary>
            private Dictionary<int, Member.MemberScrollViewList.MemberScrollViewListSC.MemberScrollViewLisInnerActionClass> _viewActionList;
            private int _beforeHeight;
        }
    }
}

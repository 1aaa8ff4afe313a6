/*
 * Runs the team-formation screen of the member submenu. Each IEnumerator<bool> method is a
 * coroutine that advances one frame per yield and ends by setting _process, and sets _rator too
 * when another coroutine follows. The two ClickAction overloads handle taps on card slots and on
 * the team buttons, and decide which coroutine or window runs next. Team contents live in
 * DataManager.unitList entries keyed by padded unit number. Their six member slots are read and
 * written by reflection through root._unitDataType and getUnitIdDataFieldName(1..6), alongside
 * leader_card_no. UnitListCreate rebuilds one team panel from that data, and RatorSubmitTeamCommit
 * sends the result to the server when leaving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Common;
using Common.Data.Server;
using Common.Scroll;


namespace Scenes.Menu.SubMenu.Member
{
	public partial class Member : SubMenuCommon
	{		
		// 編成画面
		private partial class MemberTeam : MemberSC
		{	
			/// <summary>
			/// 表示切替
			/// type_:ENTER_VIEW_TEAM_FROM(表示切替処理)の場合 0
			/// type_:ENTER_VIEW_TEAM_FROM_CODE_ADJUST(デッキコードでのキャラ入れ替え)の場合 2
			/// type_:ENTER_VIEW_TEAM_FROM_RECOVERY(リカバリー時は前画面へ戻りたいのでstackの状態は保ったまま)の場合 ENTER_VIEW_TEAM_FROM_RECOVERY
			/// </summary>
			/// <param name='type_'>
			/// 表示切替の種別
			/// </param>
			protected virtual IEnumerator<bool> RatorViewChangeProcess(int type_)
			{
				// List可視
				ListActive(true);
				// 矢印アニメーション
				Util.playAnimation(this._animArrow, Util.AnimationKey.kOn);

				// Only types 0 and 2 edit the team data and rebuild the panel; any other value
				// skips straight to the title, the list animation and the waits below.
				switch(type_)	{
				case 0 :
				case 2 :

					if(type_ == 0) {
						// 選択中のキャラのテクスチャに変更
						this.root.SetCharacterTextureAndSdFromNo(this._valClass.getCardNo);
					}

					var unit = DataManager.unitList[Util.padInt2Str(this._valClass.giveUnitDataNo)];

					//選択インデックスを検索

					int lidx = 0;
					// Finds the 1-based slot whose card equals leader_card_no. lidx stays 0 when
					// there is no leader or no slot holds it. For example, a leader held in slot 3
					// gives lidx 3.
					if(unit.leader_card_no != null){
						for(int i = 1; i <= 6; ++i){
							long? card_no = (long?)this.root._unitDataType.GetField(getUnitIdDataFieldName(i)).GetValue(unit);
							if(card_no != null && (card_no == unit.leader_card_no)){
								lidx = i;
								break;
							}
						}
					}

					// For type 2, a replacement leader is chosen only when the leader's card no
					// longer sits in any slot.
					if(type_ == 2) {
						if (lidx == 0) {
							// リーダー入替

							// 右上->左上->右下->左下(右上からの場合は、右上,左上,右下,左下,中央)
							var set_list = new List<int>{4, 3, 5, 2, 6, 1};

							// The order list and idx go to SetRefLeaderChange, which receives idx
							// by reference.
							int idx = 0;
							SetRefLeaderChange (unit, set_list, ref idx);
						}
					} else {
						// The chosen card becomes leader when the team has none, or when the slot
						// being overwritten held the leader. With giveUnitDataIndex 3 and lidx 3,
						// the new card inherits the leadership.
						if(lidx == 0 || lidx == this._valClass.giveUnitDataIndex) {
							// リーダー未設定の場合は、先頭に指定する。
							// リーダー変更の場合も先頭に指定する。
							unit.leader_card_no = this._valClass.getCardNo;
						}

						// 入れ替え
						this.root._unitDataType.GetField(getUnitIdDataFieldName(this._valClass.giveUnitDataIndex)).SetValue(unit, this._valClass.getCardNo);
					}

					// Buttons and the panel are rebuilt after the data edit, so the "In" animation
					// shows the new slots.
					SetTeamDispersionButton();
					UnitListCreate(this._valClass.giveUnitDataNo, this._valClass.unitObject);
					yield return false;
					break;
				}
				yield return false;
				
				// タイトル
				this.root.SetTitle(_kTitle);
				
				// アニメーション開始
				ListAnimation("In");

				// ボトムメニュー
				root.menuCommon.footerPanelSlideCtrl();

				// 両アニメ待ち
				yield return false;
				while(!this.root.isAllAnmEnd()) yield return false;
				
				// アナウンス
				SetAnnounce();
				
				// _actionList is 0-based while slots are 1-based, hence the -1. The edited slot
				// plays the change-in animation until its normalizedTime passes 1, then switches
				// to the steady On state.
				if(type_ == 0)	{
					// リーダーキャラクターのアニメーションを再生
					var act = this._actionList[GetCurrentCenterObject().GetInstanceID()][this._valClass.giveUnitDataIndex - 1];
					act.anim.Play(_kSdAnimationChangeIn);
					yield return false;

					// 音鳴らす
					ResidentCueManager.commonSePlay(7);

					while(act.anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)	{
						yield return false;
					}
					
					act.anim.Play(_kSdAnimationOn);
				}

				// 表示されたのでタップ可能に
				this._isCenter = true;
				// 先頭にデータが戻されている場合もあるのでデフォルト処理をして終了
				this._process = Process.kBreak;
				yield break;
			}

			/// <summary>
			/// 編成を確定して編成トップへ戻る
			/// </summary>
			/// <returns>The stat.</returns>
			private IEnumerator<bool> RatorBackAction()
			{
				// Commits with tutorial flag 0 and steps the commit coroutine until it finishes.
				var rator = this.RatorSubmitTeamCommit(0);
				while(rator.MoveNext()) yield return false;
				// Current holds the last value the commit yielded, which is true only from its
				// success branch. On failure the commit has already set _process, so the screen is
				// not left.
				if(!rator.Current) yield break;
				rator.Dispose();
				
				this.ButtonActionRelease();

				//アニメーションをアウトにする
				this.ListAnimation("Out");
				// The announce panel slides out together with the list, and both are awaited
				// through isAllAnmEnd.
				root.PlayAnimation(this.root.menuCommon.announcePanel, "Out");
				yield return false;

				// アニメーション待ち
				while(!this.root.isAllAnmEnd()) yield return false;
				
				// 編成トップへ
				this.root.SetInterface(0, this._isNewFlgBreak);
				// The list is hidden only after SetInterface has switched to the formation top.
				ListActive(false);
				yield break;
			}

			/// <summary>
			/// Polls submit() once per frame until it reports done. On failure, an abort sends the
			/// user to the title with _process kNone; any other failure returns kBreak and stays on
			/// the screen. On success the unit set list is refreshed and true is yielded, which
			/// callers read through Current.
			/// </summary>
			protected IEnumerator<bool> RatorSubmitTeamCommit(byte tutorial_)
			{
				// 編成状態更新(チュートリアl時はチュートリアルの終了処理も行う)
				this.root._server.init(MemberSubmitServer.submitType.kTeam);
				this.root._server.isTeamToutorialEnd = tutorial_;
				while(!this.root._server.submit())
				{
					yield return false;
				}

				if(!this.root._server.success)
				{
					if(this.root._server.isAbort)
					{
						this.root.MoveTitle();
						this._process = Process.kNone;
					}
					else
					{
						this._process = Process.kBreak;
					}
					yield break;
				}
				else
				{
					this.root.SetUnitSetList();
					yield return true;
				}
			}
			
			/// <summary>
			/// Swaps two slots of the same team: both play change-out, then play change-in while
			/// textures, frame icons and slot fields are exchanged. Both use the unit looked up
			/// from before_.unitNo.
			/// </summary>
			private IEnumerator<bool> RatorPositionChange(MemberTeamActionClass before_, MemberTeamActionClass after_)
			{
				before_.anim.Play(_kSdAnimationChangeOut);
				after_.anim.Play(_kSdAnimationChangeOut);
				yield return false;
				
				// The wait ends once either animation's normalizedTime passes 1.
				while(
					(before_.anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f) &&
					(after_.anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
					)
				{
					yield return false;
				}
				
				before_.anim.Play(_kSdAnimationChangeIn);
				after_.anim.Play(_kSdAnimationChangeIn);
				
				// All four textures are read before any assignment, so neither side is overwritten
				// before it is copied.
				var bsdtex = before_.sdTexture.mainTexture;
				var bgptex = before_.gpTexture.mainTexture;
				var asdtex = after_.sdTexture.mainTexture;
				var agptex = after_.gpTexture.mainTexture;
				before_.sdTexture.mainTexture = asdtex;
				before_.gpTexture.mainTexture = agptex;
				after_.sdTexture.mainTexture = bsdtex;
				after_.gpTexture.mainTexture = bgptex;
				var unit = DataManager.unitList[Util.padInt2Str(before_.unitNo)];
				//機能追加により分離
				var bcno = this.GetCardNoFromActionClass(before_, unit);
				this.root.SetBaseIconFrameTexture(after_.pbase, bcno);
				var acno = this.GetCardNoFromActionClass(after_, unit);
				this.root.SetBaseIconFrameTexture(before_.pbase, acno);
				
				// 編成状態更新
				this.root._unitDataType.GetField(getUnitIdDataFieldName(before_.memberIndex)).SetValue(unit, acno);
				this.root._unitDataType.GetField(getUnitIdDataFieldName(after_.memberIndex)).SetValue(unit, bcno);

				// カード情報 & リーダーアイコン表示切替
				int id = GetCurrentCenterObject().GetInstanceID();
				// Refreshes all six slots of the centred panel. The leader icon is shown where the
				// card equals leader_card_no, so the marker follows the card to its new slot.
				long? cno = 0;
				for(int i = 1; i <= 6; i++)
				{
					var act = this._actionList[id][i - 1];
					cno = this.GetCardNoFromActionClass(act, unit);

					act.leaderObject.SetActive((unit.leader_card_no != null) && (unit.leader_card_no == cno));

					this.root._cardInfo.set(act.pinfo, act.pbase);
					if(cno != null) SetIconDisplay(cno);
					this.root._cardInfo.select(true);
				}
								
				yield return false;
				while(
					(before_.anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f) &&
					(after_.anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f))
				{
					yield return false;
				}
				
				before_.anim.Play(_kSdAnimationOn);
				after_.anim.Play(_kSdAnimationOn);
				// Clearing the stored first selection makes the next position tap start a new
				// pair.
				this._selectBeforeAction = null;
				this._process = Process.kBreak;
				yield break;
			}
			
			private IEnumerator<bool> RatorTeamDispersion()
			{
				// Every slot starts change-out, and slot 0's animation alone is used as the timing
				// reference.
				var id = GetCurrentCenterObject().GetInstanceID();
				var max = this._actionList[id].Count;
				MemberTeamActionClass tmp = null;
				for (int i = 0; i < max; i++) this._actionList[id][i].anim.Play(_kSdAnimationChangeOut);
				
				yield return false;
				tmp = this._actionList[id][0];
				
				while(tmp.anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
				{
					yield return false;
				}
				
				//機能追加により分離
				var data = DataManager.unitList[Util.padInt2Str(this._warpUnit.getScrollPos())];
				// Empties all six slots and the leader, and resets the name to GetDefaultTeamName
				// for that unit number.
				for(int i = 1; i <= 6; i++){
					this.root._unitDataType.GetField(getUnitIdDataFieldName(i)).SetValue(data, null);
				}
				data.leader_card_no = null;
				data.unit_name = GetDefaultTeamName(data.unit_no);

				// 再生成
				UnitListCreate(tmp.unitNo, tmp.unitObject);

				for (int i = 0; i < max; i++) this._actionList[id][i].anim.Play(_kSdAnimationOn);
				
				// ボタン一覧のみ再作成
				this.SetTeamDispersionButton();
				
				this._process = Process.kBreak;
				yield break;
			}
			
			/// <summary>
			/// 自動編成
			/// </summary>
			/// <returns>The stat.</returns>
			virtual protected IEnumerator<bool> RatorTeamAuto()
			{
				//自動表示のためリーダーが既に解除されているかチェック
				long? oldNo = DataManager.mainUnit.leader_card_no;

				// AutoSelect fills the team at the current scroll position, using the window's
				// entElement. The new slot cards then have their textures loaded through
				// SetCharacterTextureAndSdFromNo.
				var unitNo = this._warpUnit.getScrollPos();
				SortManager.instance.AutoSelect((byte)unitNo, (uint)this._window.entElement);
				var data = DataManager.unitList[Util.padInt2Str(unitNo)];
				for(int i = 1; i <= 6; i++){
					root.SetCharacterTextureAndSdFromNo((long?)this.root._unitDataType.GetField(getUnitIdDataFieldName(i)).GetValue(data));
				}
				
				var obj = this.GetCurrentCenterObject();
				var list = this._actionList[obj.GetInstanceID()];
				for (int i = 0; i < list.Count; i++) {
					// While isAuto is set, UnitListCreate skips SetSdCharacter, so the old SD
					// images stay up while the result window is open.
					list[i].isAuto = true;
				}
				UnitListCreate(unitNo, this._warpUnit.getCenterObject());
				this.SetTeamDispersionButton();
				
				//通常のウィンドウ表示
				this._window.init(StringIchuManager.getString(LSE.enStr.Member_Member_Auto_BeltWindow));
				while (!this._window.openWindow()) yield return false;

				//元に戻す
				MemberTeamActionClass tmp = null;
				// Slot 0 is the timing reference for the change-out wait.
				tmp = list[0];
				for (int i = 0; i < list.Count; i++) {
					list[i].isAuto = false;
					list[i].anim.Play(_kSdAnimationChangeOut);
				}
				yield return false;
				
				// 音鳴らす
				ResidentCueManager.commonSePlay(7);

				while(tmp.anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
				{
					yield return false;
				}

				for (int i = 0; i < list.Count; i++) {
					tmp = list[i];
					// New SD images are assigned while the characters are between change-out and
					// change-in, so the swap is hidden.
					this.SetSdCharacter(obj, tmp, this.GetCardNoFromActionClass(tmp, data));
					tmp.isAuto = false;
					tmp.anim.Play(_kSdAnimationChangeIn);
				}
				yield return false;

				// tmp is now the last slot, and its change-in is the one awaited.
				while(tmp.anim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
				{
					yield return false;
				}

				for (int i = 0; i < list.Count; i++) list[i].anim.Play(_kSdAnimationOn);
				
				//戻り先の処理
				this._process = Process.kBreak;

				// oldNo was read before AutoSelect. If the main unit was auto-filled and its
				// leader changed, SupportNotice(true) runs.
				if (unitNo == DataManager.mainUnit.unit_no) {
					//ウィンドウでも自動設定を反映したいのでユニット変更時に追加、自動設定以外では常にリーダー先頭なので変更前にリーダーが入っている場合で
					if (oldNo != DataManager.mainUnit.leader_card_no) {
						SupportNotice (true);
					}
				}
			}
			
			/// <summary>
			/// カード情報表示
			/// </summary>
			/// <returns>The stat.</returns>
			private IEnumerator<bool> RatorCardInfo(int unitNo_, long cno_)
			{
				// 一覧を非表示にする
				this.ListAnimation("Out");
				// Waits for the list's "Out" animation before opening the card info.
				yield return false;
				
				while(!this.root.isAllAnmEnd())
				{
					yield return false;
				}

				//各ユニットに該当するキャラのカード№を収集
				List<long> list = new List<long>();
				var unit = DataManager.unitList[Util.padInt2Str(unitNo_)];
				
				// Collects the team's filled slots in slot order and drops empty ones. Slots 1, 3
				// and 4 filled give a three-entry list.
				for (int i = 1; i <= 6; i++) {
					long? val = (long?)this.root._unitDataType.GetField (getUnitIdDataFieldName (i)).GetValue (unit);
					if (val != null) {
						if (val != null){
							list.Add ((long)val);
						}
					}
				}
				
				// CardOrganizationInfo calls act when it is ready, and the loop below polls the
				// captured flag once per frame.
				bool end = false;
				Action act = delegate() {
					end = true;
				};

				this.root._menuCardInfo.CardOrganizationInfo (list, cno_, act, CardInfoFavoAction);

				while(!end) yield return false;
				act = null;
				this.root.ToggleTouch(false);

				// kInfo leaves the card info open, and RatorReturnCardInfo later closes it.
				this._process = Process.kInfo;
				yield break;
			}
			
			/// <summary>
			/// カード情報表示から戻る
			/// </summary>
			/// <returns>The stat.</returns>
			private IEnumerator<bool> RatorReturnCardInfo()
			{
				bool end = false;
				Action act = delegate() {
					end = true;
				};
				// InfoOut signals its end through act, and only then does the list animate back
				// in.
				this.root._menuCardInfo.InfoOut(null, act);
				while(!end) yield return false;

				// 一覧を表示させる
				this.ListAnimation("In");
				yield return false;
				
				while(!this.root.isAllAnmEnd())
				{
					yield return false;
				}
				this._process = Process.kBreak;
				yield break;
			}

			//サポート通知ウィンドウを表示する
			private IEnumerator<bool> RatorSupportNotice(){
				// Opens the notice window and sets supportInfoWindowFinishLooking to 1, then saves
				// the option data with optionUpdate. It yields nothing.
				this._window.init(MemberTeamWindow.openType.kSuportNotice);
				this._process = Process.kWindow;
				DataManager.optionData.supportInfoWindowFinishLooking = 1;
				DataManager.optionUpdate();
				yield break;
			}

			/// <summary>
			/// Fills the panel obj_ for unit idx_ and rebinds the six action objects of that panel
			/// in _actionList, keyed by the instance id of its "Obj01" child.
			/// </summary>
			private void UnitListCreate(int idx_, GameObject obj_)
			{
				var chiObj = Util.getChild(obj_, "Obj01");
				var data = DataManager.unitList[Util.padInt2Str(idx_)];
				string nos = string.Empty;
				long? cno = null;
				
				// 背景区分ごとに更新する
				SetUnitName(chiObj, data.unit_name);
				
				var select = Util.getChild(chiObj, _kSelectTeam);
				// Only the selection marker whose two-digit index equals unit_no is active, so
				// unit_no 3 lights the "03" marker.
				for(int i = 1; i <= 6; i++)
				{
					Util.getChild(select, Util.replaceMulti(_kSelectBasePath, Util.padInt2Str(i, 2))).SetActive(data.unit_no == i);
				}
				// The main-team marker follows main_unit_flag == 1.
				Util.getChild(select, "SelectMain").SetActive(data.main_unit_flag == 1);
				
				var status = Util.getChild(chiObj, "Ctrl_Status");
				Util.setUILabelTextFromString(status, "WildPanel/LabelS_WildValue",	Util.padUint2Str	(DataManager.groupTotalWild	(data)));
				Util.setUILabelTextFromString(status, "PopPanel/LabelS_PopValue",	Util.padUint2Str	(DataManager.groupTotalPop	(data)));
				Util.setUILabelTextFromString(status, "CoolPanel/LabelS_CoolValue",	Util.padUint2Str	(DataManager.groupTotalCool	(data)));
				Util.setUILabelTextFromString(status, "HpPanel/LabelS_HpValue",		Util.padUint2Str	(DataManager.groupTotalHp	(data)));

				// For the tour-locked team, the tour panel and mask collider are enabled and slot
				// button scaling is turned off.
				bool isTour = this.root._tourLockUnitNo == data.unit_no;
				Util.getChild(chiObj, _kTeamTourPanelName).SetActive(isTour);
				// Scrollの移動コリジョンが有効な為
				Util.getChildComp<BoxCollider>(chiObj, "Member_01TourTeamMask/TeamPanel_Mask").enabled = isTour;

				var list = this._actionList[chiObj.GetInstanceID()];
				MemberTeamActionClass tmp = null;
				for(int i = 1; i <= 6; i++)
				{	
					cno 	= (long?)this.root._unitDataType.GetField(getUnitIdDataFieldName(i)).GetValue(data);
					nos 	= Util.padInt2Str(i, 2);

					// 対象に該当する参照を求める
					GameObject pin = null, pchr = null;
					GameObject obtn = null, oco = null;
					this.GetCardInfoObject(chiObj, nos, out pin, out obtn, out pchr, out oco);
					
					obtn.GetComponent<UIButtonScale>().enabled = !isTour;
					this.root.SetBaseIconFrameTexture(pchr, cno);
					root._cardInfo.set(oco, pchr);
					
					// Slot i uses action object i-1 and is rebound to this unit and panel each
					// rebuild.
					tmp = list[i - 1];
					tmp.setUnitNum(idx_);
					tmp.unitObject = obj_;
					tmp.pinfo  = oco;
					tmp.pbase = pchr;
					var del = Util.attachClickEventToObject(obtn, tmp.action);
					// A delegate is recorded in _delegateList only once, even though rebuilds
					// attach it again.
					if(!this._delegateList.Contains(del)) this._delegateList.Add(del);

					tmp.leaderObject = Util.getChild(pin, "Ctrl_Leader/LeaderIcon" + nos);
					tmp.leaderObject.SetActive((data.leader_card_no != null) && (data.leader_card_no == cno));

					// カードが空の場合はカード情報を初期化しておく
					EventDelegate.Callback ecb = null;
					// Only filled slots get a long-press callback and icon data; an empty slot
					// gets a null callback and a cleared selection.
					if(cno != null){
						SetIconDisplay(cno);
						ecb = tmp.longPress;
					}
					else {
						root._cardInfo.select(true);
					}
					Util.attachLongPressEventToObject(obtn, ecb);

					// direct後はそこで制御される為不要
					if (!(tmp.isAuto)) {
						// Auto formation sets the SD images itself, so they are skipped while
						// isAuto is true.
						SetSdCharacter (chiObj, tmp, cno);
					}
				}
				SetGroupSkillData(chiObj, data);

				// スクロールの中心座標更新
				this._slider = Util.getComponentToObject<ScrollViewSliderClicker>(chiObj.transform.parent.gameObject);
				this._slider.getColliderInit();
			}

			private void SetUnitName(GameObject obj_, string txt_){
				Util.setUILabelTextFromString(obj_, "LabelS_TeamName", txt_);
			}

			/// <summary>
			/// Writes level, rarity, awakening, intimacy and favourite into root._cardInfo, which
			/// must already point at the target slot through a prior set call. haveCardList is
			/// keyed by the card number as a string.
			/// </summary>
			private void SetIconDisplay(long? cno_){
				var key = cno_.ToString();

				var info = DataManager.haveCardList[key];
				var cinfo = DataManager.cardInfo(cno_);		
				this.root._cardInfo.level(info.card_level);
				this.root._cardInfo.rankMark(cinfo.rarity);
				this.root._cardInfo.maxChange(cinfo.card_type, info.max_awake_flag);
				this.root._cardInfo.intimacy(cinfo.card_type, info.card_id, info.intimacy);
				this.root._cardInfo.favo(info.favorite_flag);
			}

			/// <summary>
			/// An empty slot keeps cid and gid at 0 and a null click callback, so it shows the
			/// index-0 textures and does nothing on tap. A null group_id also falls back to 0.
			/// </summary>
			private void SetSdCharacter(GameObject obj_, MemberTeamActionClass actmp_, long? cno_)
			{
				ushort cid = 0;
				ushort gid = 0;
				EventDelegate.Callback eccb = null;

				if(cno_  != null)
				{
					var cinfo = DataManager.cardInfo(cno_);
					cid = cinfo.card_id;
					eccb = actmp_.actionSd;
					gid = DataManager.charaInfoM(cinfo.chara_id).group_id ?? 0;
				}

				// SDキャラ関連
				var nos 		= Util.padInt2Str(actmp_.memberIndex, 2);
				// The path uses the two-digit memberIndex, so memberIndex 4 addresses
				// "Ctrl_SdChr04Pos".
				var sdObjPath 	= Util.replaceMulti("Ctrl_SdChr/Ctrl_SdChr{0}Pos/Move_SdChrUI", nos) + "/Img_SdChrUI" + nos;
				actmp_.sdTexture = Util.getChildComp<UITexture>(obj_, sdObjPath);
				actmp_.sdTexture.mainTexture = this.root._characterTexture[cid].sd;
				Util.attachClickEventToObject(Util.getChild(obj_, sdObjPath), eccb);
				actmp_.gpTexture = Util.getChildComp<UITexture>(obj_, Util.replaceMulti("Ctrl_SdChr/Ctrl_SdChr{0}Pos/Ctrl_UnitLogo{0}", nos) + "/Img_UnitLogo01");
				actmp_.gpTexture.mainTexture = this.root._groupTexture[gid];
			}
			
			/// <summary>
			/// Sets the group skill logo and label from the leader. With no leader the label is
			/// empty. A full group gets the OK text with colour index 1. Otherwise colour index 0
			/// is used with either the no-skill text (shortage below 1) or the trigger text with
			/// the shortage inserted, so a shortage of 2 embeds "2".
			/// </summary>
			private void SetGroupSkillData(GameObject obj_, UnitIdData data_)
			{
				int shortageCnt = 0;
				Action<int> act = (shortage_) => shortageCnt = shortage_;

				ushort gid	= 0;
				var ctrlGs	= Util.getChild(obj_, "Ctrl_GroupSkill");
				// 初期表示はデフォルトカラー
				var lbl = StringIchuManager.getString(LSE.enStr.Member_Member_GroupSkillOK);
				int idx = 1;

				if(data_.leader_card_no != null)
				{
					gid = DataManager.cardNoToCharaInfo(data_.leader_card_no).group_id ?? 0;

					if(DataManager.isGroupFullMember(data_, act) == false)
					{
						idx = 0;

						if(shortageCnt < 1)
						{
							lbl = StringIchuManager.getString(LSE.enStr.Member_Member_NoGroupSkill);
						}
						else
						{
							// 不足値を埋め込み
							lbl = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Member_Member_GroupSkillTrigger), new string[]{Util.padInt2Str(shortageCnt)});
						}
					}
				}
				else
				{
					lbl = string.Empty;
				}
				
				Util.getChildComp<UITexture>(ctrlGs, "Ctrl_UnitLogo/Img_UnitLogo01").mainTexture = this.root._groupTexture[gid];
				var obj = Util.getChild(ctrlGs, "LabelS_GroupSkill");
				obj.GetComponent<UILabel>().text = lbl;
				obj.GetComponent<PrideRia.UILabelColorContainer>().ApplyColorIndex = idx;
				// Actionに循環参照が生じるのでクリア
				act = null;
			}
			
			private void ClickAction(MemberTeamActionClass act_)
			{
				//チュートリアルクエスト中の選択を制御
				if(this._isCenter == false || this.root._tourLockUnitNo == act_.unitNo) return;
				if(this.root.ToggleTouch(true) == false) return;
				
				switch(act_.type)
				{
				// Stores the target unit, slot and panel in _valClass for the list view and the
				// view-change coroutine that follow.
				case StepAction.kSelect :
					
					// 切替アニメ終了後の処理例文を造る
					this._valClass.giveUnitDataNo 	= act_.unitNo;
					this._valClass.giveUnitDataIndex= act_.memberIndex;
					this._valClass.unitObject 		= act_.unitObject;

					this.ClickActionSetRator(RatorListView());
					this._isNewFlgBreak = true;

					ResidentCueManager.clickPlay();
					break;

				// Works in two taps toggled by _isFirstSelect. The first tap masks and remembers a
				// slot. A second tap on the same slot just deselects it. A tap on another slot
				// starts RatorPositionChange. If both slots are empty it returns before toggling,
				// so the first selection stays.
				case StepAction.kPosition :

					// 演出で待たない為
					this._process = Process.kBreak;

					// カード情報初期化
					var cno = this.GetCardNoFromActionClass(act_);
					if(this._isFirstSelect == false)
					{
						this.root._cardInfo.set(act_.pinfo, act_.pbase);
						if(cno != null) SetIconDisplay(cno);
						this.root._cardInfo.mask();
						this._selectBeforeAction = act_;

						ResidentCueManager.clickPlay();
					}
					else
					{
						if(this._selectBeforeAction.memberIndex == act_.memberIndex)
						{
							this.root._cardInfo.set(act_.pinfo, act_.pbase);
							if(cno != null) SetIconDisplay(cno);
							this.root._cardInfo.select(true);
							ResidentCueManager.clickPlay();
						}
						else
						{
							var scno = GetCardNoFromActionClass(this._selectBeforeAction);
							if(scno == null && cno == null) return;
							
							this._rator = this.RatorPositionChange(this._selectBeforeAction, act_);
							this._process = Process.kRator;

							ResidentCueManager.commonSePlay(9);
						}
					}
					this._isFirstSelect = !this._isFirstSelect;
					break;

				case StepAction.kLeader :
					{
						this._process = Process.kBreak;
						var cno_ = this.GetCardNoFromActionClass(act_);
						// An empty slot cannot become leader.
						if(cno_ == null) return; //空なら選択不可能
						var data = DataManager.unitList[Util.padInt2Str(act_.unitNo)];
						
						var base_ = this.GetCurrentCenterObject();
						var id = base_.GetInstanceID();
						long? lcno = 0;
						for(int i = 0; i < 6; i++)
						{
							var tmp = this._actionList[id][i];
							lcno = this.GetCardNoFromActionClass(tmp, data);
							tmp.leaderObject.SetActive((lcno != null) && (lcno == cno_ ));
						}
						
						// isInMain records whether this card was already the leader before the
						// update.
						bool isInMain = data.leader_card_no == cno_;
						//リーダーを更新
						data.leader_card_no = cno_;
						
						// リーダーが変更された場合組合せる物が変化する
						this.SetGroupSkillData(base_, data);

						//自身のセリフ、アニメ
						act_.isSePlay = false;
						act_.actionSd();

						this.root.ToggleTouch(false);
						// Leaves leader mode by pressing the stored button again with the sound
						// off. ToggleTouch(false) runs first, and the nested call begins with a
						// ToggleTouch(true) check.
						this.ClickAction(this._buttonAction, false);

						//リーダー選択を実行する
						ResidentCueManager.commonSePlay(7);
							
						//リーダー設定リストに表示されているかメインユニットならコメント表示
						if(act_.unitNo == DataManager.mainUnit.unit_no && isInMain == false) SupportNotice(false);   

					}
					break;
					
				case StepAction.kInfo :
					ResidentCueManager.clickPlay();
					// An empty slot passes card number 0.
					this._rator = RatorCardInfo(act_.unitNo, this.GetCardNoFromActionClass(act_) ?? 0);
					this._process = Process.kRator;
					break;
				}
			}
			
			private void ClickAction(MemberTeamButtonActionClass act_, bool isSe_ = true)
			{
				if (this._isCenter == false) return;
				if(this.root.ToggleTouch(true) == false) return;
				// The team is taken from the scroll position of _warpUnit.
				var data = DataManager.unitList[Util.padInt2Str(this._warpUnit.getScrollPos())]; // warpから取らないとだめ
				string str = string.Empty;
				switch(act_.type)
				{
				// A main team needs a leader. Otherwise the main flag moves from the old main unit
				// to this one and _mainUnitNo follows it. All three outcomes end in a message
				// window.
				case 0: // メインチーム設定
					ResidentCueManager.clickPlay();

					str = string.Empty;
					if(data.leader_card_no == null)
					{
						str = StringIchuManager.getString(LSE.enStr.Member_Member_Error_Main_BeltWindow);
					}
					else
					{
						if(this._mainUnitNo == data.unit_no)
						{
							str = StringIchuManager.getString(LSE.enStr.Member_Member_AlreadySetUp_BeltWindow);
						}
						else
						{
							DataManager.unitList[Util.padInt2Str(this._mainUnitNo)].main_unit_flag = 0;
							data.main_unit_flag = 1;
							this._mainUnitNo = data.unit_no;
							str = StringIchuManager.getString(LSE.enStr.Member_Member_MainSetUp_BeltWindow);
							this._windowEndAction = WindowClosedActionMain;
						}
					}
					
					this._window.init(str);
					this._process = Process.kWindow;
					break;
					
				case 1: // リーダー選択
				case 2: // リーダー選択解除
					// isSecond flips on each press. Entering the mode disables scrolling, shows
					// the balloon and stores the button. Leaving it re-enables scrolling, clears
					// the stored button and resets _isFirstSelect.
					if(data.leader_card_no != null)
					{
						// 切替
						this.SwitchChangeAction(act_.isSecond, act_.type);
						// スプライト変更
						act_.spriteChange();
						// リスト関連操作制御
						this._warpUnit.scrollView.GetComponent<UIScrollView>().enabled = act_.isSecond;

						if(act_.isSecond == false)
						{
							act_.playFukidashi(this._linkFukidasiObject);
							this._buttonAction = act_;

							ResidentCueManager.clickPlay();
						}
						else
						{
							act_.fukidashiDestruct();
							this._buttonAction = null;
							this._isFirstSelect = false;
							if(isSe_) ResidentCueManager.cancellPlay();
						}
						act_.isSecond = !act_.isSecond;
						this._process = Process.kBreak;
					}
					else
					{
						// Without a leader, a message window opens using a string id chosen by the
						// button type.
						uint id = 0;
						if(act_.type == 1) id = 28129u;
						else if(act_.type == 2) id = 28130u;

						this._window.init(StringIchuManager.getString(id));
						this._process = Process.kWindow;
					}
					break;
					
				case 3: // 編成解除
					// The main team cannot be dispersed, so an error window opens instead.
					if(DataManager.unitList[Util.padInt2Str(this._warpUnit.getScrollPos())].main_unit_flag == 1)
					{// エラーウィンドウ
						this._window.init(MemberTeamWindow.openType.kDispersionError);
					}
					else
					{// 通常ウィンドウ
						this._window.init(MemberTeamWindow.openType.kDispersion);
						this._windowEndAction = WindowClosedActionDispersion;
					}
					
					this._process = Process.kWindow;
					break;
					
				case 4:
					this._window.init(MemberTeamWindow.openType.kAuto);
					this._windowEndAction = WindowClosedActionAuto;
					this._process = Process.kWindow;
					break;

				case 5: // 編成名変更
					this._window.init(MemberTeamWindow.openType.kChangeName);
					this._windowEndAction = WindowClosedChangeName;
					this._process = Process.kWindow;
					break;
				}
			}
			
			private void SetAnnounce()
			{
				// Runs once the entry animations have finished.
				this.root.menuCommon.oneLineInfoPlay(kAnnounceKeyMain);
			}
		}
	}
}

/*
 * Sits between SubMenuBase and the concrete menu screens. It gives empty implementations of the
 * abstract hooks, string constants for NGUI object paths, animation state names and card-icon
 * parts, and helpers that wire click handlers, build scroll-view rows and attach card-icon
 * prefabs. Each button helper destroys any existing MenuButtonClickEventDelegate before adding a
 * new one; Unity defers Destroy to the end of the frame. isAbort is reset by MoveTitle and by the
 * request error handler, and set by the abort dialog callbacks, so derived screens can check it
 * after a failed request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server = global::Common.Data.Server;
using Scenes.Common;

namespace Scenes.Menu
{
	public class SubMenuCommon : SubMenuBase
	{
		#region check params

		//アニメーションタグ
		protected const string _kAnimationOff      = "Off";
		/// <summary>
		/// State names compared with MenuGameObject._animSts and passed to PlayAnimation.
		/// </summary>
		protected const string _kAnimationOn       = "On";
		protected const string _kAnimationIn       = "In";
		protected const string _kAnimationOut      = "Out";
		protected const string _kAnimationClose    = "Close";
		protected const string _kAnimationMoveIn   = "MoveIn";
		protected const string _kAnimationMoveR    = "MoveR";
        protected const string _kAnimationMoveL    = "MoveL";
        protected const string _kAnimationMoveOut  = "MoveOut";
        protected const string _kAnimationLoop     = "Loop";
		protected const string _kAnimationInOut    = "InOut";

		//汎用位置
		protected const string _kRoot              = "UI Root/UICamera";
		/// <summary>
		/// Anchor paths are built on _kRoot; for example, _kAnchorCenter is "UI
		/// Root/UICamera/AnchorCenter".
		/// </summary>
		protected const string _kAnchorCenter      = _kRoot + "/AnchorCenter";
		protected const string _kAnchorLeftTop     = _kRoot + "/AnchorLeftTop";
		protected const string _kAnchorRightTop    = _kRoot + "/AnchorRightTop";

		//スクロールビューのパーツ名
		protected const string _kScrollViewPartsName  = "Obj_01";
		protected const string _kScrollViewPartsName2 = "Obj_02";
		protected const string _kScrollViewPartsName3 = "Obj_03";
		//プレファブ名
		protected const string _kScrollViewViewPath = "Ctrl_ScrollView";
		protected const string _kScrollBarPath = "ScrollBar";
		/// <summary>
		/// These strings compose to "Ctrl_ScrollView/ScrollView/Ctrl_Link" and "Parts/Obj_01", both
		/// relative to the mainPath_ passed to SetScrollViewPanel.
		/// </summary>
		protected const string _kScrollViewPath     = _kScrollViewViewPath + "/ScrollView/Ctrl_Link";
		protected const string _kScrollViewPartsPath= "Parts/" + _kScrollViewPartsName;
		protected const string _kScrollViewLinkObj  = "Link_Obj";

		//カードアイコン関連
		//_prefab
		protected const string _kLinkCardIcon = "Link_CardIcon";
		protected const string _kCardIconBase = "CardIcon_Base";
		//_prefab/CardIcon_Info
		protected const string _kCardIconInfo     = "CardIcon_Info";
		protected const string _kCardInfoValueLabel = "Ctrl_ValueLabel";
		protected const string _kCardInfoSkill      = "Ctrl_Skill";
		protected const string _kCardInfoType       = "Ctrl_Type";
		protected const string _kCardInfoRarityIcon = "Ctrl_RarityIcon";
		protected const string _kCardInfoRarityMark = "Ctrl_RarityMark";
		protected const string _kCardInfoSet        = "Ctrl_Set";
		protected const string _kCardInfoSelectIcon = "Ctrl_SelectIcon";
		protected const string _kCardInfoLock       = "Ctrl_Lock";
		protected const string _kCardInfoUnitLogo   = "Ctrl_UnitLogo";
		protected const string _kCardInfoSelect     = "Ctrl_Select";
		protected const string _kCardInfoMask       = "Ctrl_Mask";
		protected const string _kCardInfoNew        = "Ctrl_New";
		protected const string _kCardInfoMaxChange  = "Ctrl_MaxChang";
		protected const string _kCardInfoChangeMax  = "Ctrl_ChangeMax";
		protected const string _kCardInfoLoveMax    = "Ctrl_LoveMax";
		protected const string _kCardInfoTour       = "Ctrl_Tour";
		protected const string _kCardInfoTapPt      = "Ctrl_TapPt";
		protected const string _kCardInfoBadge       = "Ctrl_Badge";
		protected const string _kCardInfoSupport       = "Ctrl_Support";
		protected const string _kCardInfoUniqueSdLE = "Ctrl_SdChrLE";
		protected const string _kCardInfoUniqueSdGR = "Ctrl_SdChrGR";

		//ラベル汎用の表示文字列
		protected const string _kLblLevel = "Lv.";
		protected const string _kLblHP    = "HP ";

		protected const string _kBackHome =  "Home";

		protected const int _kWaitLimit = 10 * 1000;

		#endregion check params

		#region Set UI
		/// <summary>
		/// Lists 17 of the card-info child names; RarityMark, Support and the two Sd entries are
		/// not in it.
		/// </summary>
		protected string[] _iconInfoList = new string[]{
			_kCardInfoValueLabel,
			_kCardInfoSkill,
			_kCardInfoType,
			_kCardInfoRarityIcon,
			_kCardInfoSet,
			_kCardInfoSelectIcon,
			_kCardInfoLock,
			_kCardInfoUnitLogo,
			_kCardInfoSelect,
            _kCardInfoMask,
            _kCardInfoNew,
            _kCardInfoMaxChange,
            _kCardInfoChangeMax,
            _kCardInfoLoveMax,
            _kCardInfoTour ,
            _kCardInfoTapPt,
            _kCardInfoBadge,
		};

		protected UnityEngine.GameObject _goTitle;

		// それぞれのサブシーンのシーン遷移の時だけ呼ばれる初期化関数
		public override void subSceneStartFunc (){}

		/// <summary>
		/// Empty overrides, so derived screens only override the hooks they need.
		/// </summary>
		public override void subStart() {}
		public override void subDestroy() {}
		public override void subSceneEndFunc(){}

		/// <summary>
		/// args_ fill the returned delegate's parameters in order, so their count and order must
		/// match the target method's parameters.
		/// </summary>
		protected void AddUIButton(GameObject obj_, string childPath_, string methodName_,params object[] args_)
		{
			var temp = AddUIButtonEvent(obj_, childPath_, methodName_);

			for(int i = 0, iMax = args_.Length; i < iMax; ++i)
			{
				var arg = temp.parameters [i];
				arg.value = args_[i];
			}

			return;
		}

		protected void AddUIButton(UnityEngine.GameObject obj_, string methodName_ ,params object[] args_)
		{
			var temp = AddUIButtonEvent(obj_, methodName_);

			for(int i = 0, iMax = args_.Length; i < iMax; ++i)
			{
				var arg = temp.parameters[i];
				arg.value = args_ [i];
			}

			return;
		}

		/// <summary>
		/// Passes act_ and the whole args_ array as exactly two parameters, for a target method
		/// that takes those two arguments.
		/// </summary>
		protected void AddUIButton(GameObject obj_, string childPath_, string methodName_, object act_, object[] args_)
		{
			var temp = AddUIButtonEvent(obj_, childPath_, methodName_);

			temp.parameters[0].value = act_;
			temp.parameters[1].value = args_;

			return;

		}

		/// <summary>
		/// Creates an EventDelegate that calls methodName_ on this script, and attaches it to a new
		/// click component on the child at childPath_. If the child is missing, FindChild returns
		/// null and the call throws.
		/// </summary>
		protected EventDelegate AddUIButtonEvent(GameObject obj_, string childPath_, string methodName_)
		{
			DelUIButtonEvent(obj_, childPath_);

			var e              = new EventDelegate();
			e.target           = this;
			e.methodName       = methodName_;
			obj_.transform.FindChild(childPath_).gameObject.AddComponent<MenuButtonClickEventDelegate>().onClick.Add(e);

			return e;
		}

		protected EventDelegate AddUIButtonEvent(GameObject obj_, string methodName_)
		{
			DelUIButtonEvent(obj_);

			var e          = new EventDelegate();
			e.target       = this;
			e.methodName   = methodName_;
			obj_.AddComponent<MenuButtonClickEventDelegate>().onClick.Add(e);

			return e;

		}

		/// <summary>
		/// Looks the component up twice, once to test for it and once to destroy it.
		/// </summary>
		protected void DelUIButtonEvent(GameObject obj_, string childPath_)
		{
			if(Common.Util.getChildComp<MenuButtonClickEventDelegate>(obj_, childPath_) != null)
			{
				UnityEngine.Object.Destroy(Common.Util.getChildComp<MenuButtonClickEventDelegate>(obj_, childPath_));
			}

			return;
		}

		protected void DelUIButtonEvent(GameObject obj_)
		{
			if (obj_.GetComponent<MenuButtonClickEventDelegate>() != null)
			{
				UnityEngine.Object.Destroy(obj_.GetComponent<MenuButtonClickEventDelegate>());
			}

			return;
		}

		/*スクロールビューの作成
		 * 
   		 * 　mainPath_：スクロールビューのパス
		 * 　max_：項目数最大
		 * 
		 * GameObject[] return_：生成したオブジェクトのリストが戻り。
		 * 
		 * なお、Ctrl_Linkの直下に表示されます。
		 */
		protected virtual GameObject[] SetScrollViewPanel(string mainPath_, int max_,params object[] args_)
		{
			//パーツのロード
			GameObject partsObj = UnityEngine.GameObject.Find(mainPath_ + "/" + _kScrollViewPartsPath);

			//リンクの生成
			var targetPath      = mainPath_ + "/" + _kScrollViewPath;
			// Link_Obj acts as the row template; it must already exist under Ctrl_Link.
			var linkObj         = UnityEngine.GameObject.Find(targetPath + "/" + _kScrollViewLinkObj);
			// A copy of the Parts/Obj_01 template becomes a child of Link_Obj, so every cloned row
			// carries it.
			NGUITools.AddChild(linkObj, partsObj).name = _kScrollViewPartsName;

			//コンテンツの生成
			List<GameObject> objList = new List<GameObject>();
			var targetObj            = UnityEngine.GameObject.Find(targetPath);
			GameObject child;
			// Each pass clones Link_Obj under Ctrl_Link and hands the row index to
			// SetScrollViewChild. With max_ = 3 the rows get indices 0, 1 and 2; with max_ <= 0
			// the returned array is empty.
			for (int i = 0; i < max_; i ++)
			{
				//オブジェクト追加
				child      = NGUITools.AddChild(targetObj, linkObj);
				child.name = _kScrollViewLinkObj;
				SetScrollViewChild(child, i, args_);

				objList.Add (child);
			}

			// The parts template is hidden and the Link_Obj template destroyed, so only the clones
			// remain visible.
			partsObj.SetActive(false);
			UnityEngine.Object.Destroy(linkObj);

			return objList.ToArray();
		}

		/// <summary>
		/// Per-row hook, called with each new row, its index and the args_ given to
		/// SetScrollViewPanel.
		/// </summary>
		protected virtual void SetScrollViewChild(GameObject obj_, int i, object[] arg_){}

		//カードアイコンのベース取得
		protected GameObject GetIconBase()
		{
			// Resources.Load returns null if no asset exists at this path.
			return UnityEngine.Resources.Load<UnityEngine.GameObject>("Data/UI/CardIcon/CardIcon_Base");
		}

		//カードアイコンの情報取得
		protected GameObject GetIconInfo()
		{
			return UnityEngine.Resources.Load<UnityEngine.GameObject>("Data/UI/CardIcon/CardIcon_Info");
		}

		//カードアイコンのベースと情報を追加
		protected void SetIconBaseInfo(GameObject target_)
		{
			// Base first, then info, with each copy renamed to match _kCardIconBase and
			// _kCardIconInfo.
			NGUITools.AddChild(target_, GetIconBase()).name = _kCardIconBase;
			NGUITools.AddChild(target_, GetIconInfo()).name = _kCardIconInfo;
		}
		#endregion Set UI

		/// <summary>
		/// Read by derived screens to decide whether a failed request should stop.
		/// </summary>
		protected bool isAbort;

		protected void MoveTitle()
		{
            isAbort = false;
            menuCommon.subSceneEndNextSceneIs("Title");
        }

		/// <summary>
		/// Brings Charactor01 back in when returning to the top screen, choosing the animation from
		/// its tracked _animSts.
		/// </summary>
		protected void SetTopCharAnimation()
		{
            // If the Animator is already in the Chr01_Off state but _animSts disagrees, _animSts
            // is set to Off and Out is requested.
            if (menuCommon.Charactor01.animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Chr01_Off") && menuCommon.Charactor01._animSts != _kAnimationOff)
            {
                menuCommon.Charactor01._animSts = _kAnimationOff;
                PlayAnimation(menuCommon.Charactor01, _kAnimationOut);
            }

            // From MoveL or MoveIn the character plays MoveR; otherwise In is played unless the
            // state is already In, On or MoveR.
            if (menuCommon.Charactor01._animSts == _kAnimationMoveL || menuCommon.Charactor01._animSts == _kAnimationMoveIn)
            {
                PlayAnimation( menuCommon.Charactor01, _kAnimationMoveR);
            }
            else
            {
                PlayAnimation(menuCommon.Charactor01, _kAnimationIn, new string[] { _kAnimationOn, _kAnimationMoveR });
            }

			return;
		}

		/*通信エラー処理*/
		protected void RequestErrorHandleAction(Common.ErrorObject e_)
		{
			System.Action button01 = null;
			isAbort = false;
			//HTTP Statusを受け取ったら
			if( e_.errorType == 551 )
			{
				// Error type 551 only gets a close action, which sets isAbort and ends the network
				// session.
				Common.ErrorManager.openErrorWindow( e_, null, null, null, () =>
				{
					isAbort = true;
					Common.NetworkManager.end();
				} );
			}
			else
			//HTTP Status以外
			{
				// Action 1 aborts, action 2 retries with the same request identity, and any other
				// action ends the session without setting isAbort.
				switch( Common.ErrorManager.errorAction( e_ ) )
				{
				//中断
				case 1: {
					button01 = new System.Action( () =>
					{
						isAbort = true;
						Common.NetworkManager.end();
					});
				}break;

				//リトライ
				case 2: {
					button01 = new System.Action( () =>
					{
						Common.NetworkManager.retryIdentity();
					});

				}break;

				default: {
					button01 = new System.Action( () =>
					{
						Common.NetworkManager.end();
						}
					);
				}break;
				}
				Common.ErrorManager.openErrorWindow( e_, button01, null, null, null );
			}
		}

	}
}

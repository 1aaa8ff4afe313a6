/*
 * Runs a single loading overlay as three separate state machines that advance once per frame: the
 * now-loading image, the communicating image, and the background alpha. The private setters and
 * the public fade calls only move a machine to its starting step and switch the object on. Update
 * then plays the animator clips and waits for them. DispNowLoading also polls the scene and asset
 * bundle managers when IsValidNowLoading is set, which shows the now-loading image while either
 * manager reports loading or IsLoadingManual is true.
 */
using UnityEngine;

/// <summary>
/// ロードマネージャー.
/// </summary>
namespace PrideRia
{
	public class LoadingManager : MonoBehaviour
	{

		private const string NOW_LOADING_FADE_IN_ANIM_NAME = "Cmn_Fade01_In";
		private const string NOW_LOADING_FADE_OUT_ANIM_NAME = "Cmn_Fade01_Out";
		private const string COMM_IN_ANIM_NAME = "Cmn_Scale02_In";
		private const string COMM_OUT_ANIM_NAME = "Cmn_Scale02_Out";

		// Berapc化するとインスペクタが表示されないので、とりあえずPublicにしておく.
		[SerializeField]
		public GameObject NowLoading;		///< ロード中画像リサイズ時親オブジェクト.
		[SerializeField]
		public GameObject Communicating;	///< 通信中画像.
		[SerializeField]
		public GameObject LoadingBg;		///< ロード背景色。


		private UIWidget m_wdgtLoadingBg;	///<ロード中背景色UIWidget.

		private Animator m_animatorNowLoading;	///< アニメーター.
		private Animator m_animatorComm;	///< アニメーター.

		private enProcLoadingAnim m_procLoadingAnim;///< ローディング中画像推移.
		private enProcCommAnim m_procCommAnim;	///< 通信中画像推移.

		private OrientationActiveSetting m_oasNowLoading;
		private OrientationActiveSetting m_oasLoadingBg;

		private float m_deltaAlphaLoadingBg;///< ロード背景色1フレームの増減値.
		/// <summary>
		/// FadeIn and FadeOut mean "step the alpha every Update"; None means DispLoadingBg does
		/// nothing.
		/// </summary>
		enProcLoadingBg m_procLoadingBg;///< ロード背景色用シーケンス.

		/// <summary>
		/// ロード中アニメーション用シーケンス.
		/// </summary>
		private enum enProcLoadingAnim
		{
			None = 0,	///< なし.
			FadeInInit,	///< フェードイン初期化.
			FadeIn,		///< フェードイン中.
			Run,		///< 表示中.
			FadeOutInit,///< フェードアウト初期化.
			FadeOut,	///< フェードアウト中.
		}

		/// <summary>
		/// 通信中アニメーション用シーケンス.
		/// </summary>
		private enum enProcCommAnim
		{
			None = 0,	///< なし.
			PlayInAnimInit,	///< インアニメーション初期化.
			PlayInAnim,		///< インアニメーション中.
			Run,			///< 表示中.
			PlayOutAnimInit,///< アウトアニメーション初期化.
			PlayOutAnim,	///< アウトアニメーション中.
		}

		/// <summary>
		/// ロード背景色用シーケンス.
		/// </summary>
		private enum enProcLoadingBg
		{
			None = 0,		///< なし.
			FadeIn,			///< フェードイン中.
			FadeOut			///< フェードアウト中.
		}



		/// <summary>
		/// ロード中画像(ローディング画像やロード中アニメ)をアクティブにするかどうか?
		/// </summary>
		public bool ActiveLoadingScene
		{
			private set
			{
				if(this.gameObject.activeSelf != value)
				{
					this.gameObject.SetActive(value);
				}
			}

			get
			{
				return gameObject.activeSelf;
			}
		}

		/// <summary>
		/// ロード中表示がすぐに必要かどうか.
		///	基本的には、画面を暗転させてから行うためtrue、特殊なロード画面ならfalseにする.
		/// </summary>
		public bool IsValidNowLoading{ set; get;}

		/// <summary>
		/// ロード中画像（ロード中アニメのみ）をアクティブにするかどうか?
		/// </summary>
		public bool ActiveNowLoading
		{
			private set
			{
				if (value)
				{
					// Only None and the fade-out steps (the values above Run) restart the fade-in.
					// Setting true again while fading in or running changes nothing, which matters
					// because DispNowLoading assigns this every frame.
					if (enProcLoadingAnim.Run < m_procLoadingAnim ||
						enProcLoadingAnim.None == m_procLoadingAnim)
					{
						m_procLoadingAnim = enProcLoadingAnim.FadeInInit;
						NowLoading.SetActive(true);
						m_oasNowLoading.IsInnerActive = true;
					}
				}
				else
				{
					// Only FadeInInit through Run switch to fade-out. Both checks depend on the
					// declared order of enProcLoadingAnim.
					if (enProcLoadingAnim.Run >= m_procLoadingAnim && 
						enProcLoadingAnim.None != m_procLoadingAnim)
					{
						m_procLoadingAnim = enProcLoadingAnim.FadeOutInit;
						NowLoading.SetActive(true);
						m_oasNowLoading.IsInnerActive = true;
					}
				}
			}

			get
			{
				// Stays true through the whole fade-out and turns false only when DispNowLoading
				// has reached None and hidden the object.
				return (enProcLoadingAnim.None != m_procLoadingAnim);
			}
		}


		/// <summary>
		/// 通信中画像をアクティブにするかどうか?
		/// </summary>
		public bool ActiveCommunicating
		{
			private set
			{
				if (value)
				{
					// Uses the same rules as ActiveNowLoading, based on the declared order of
					// enProcCommAnim.
					if (enProcCommAnim.Run < m_procCommAnim ||
						enProcCommAnim.None == m_procCommAnim)
					{
						m_procCommAnim = enProcCommAnim.PlayInAnimInit;
						Communicating.SetActive(true);
					}
				}
				else
				{
					if (enProcCommAnim.Run >= m_procCommAnim &&
						enProcCommAnim.None != m_procCommAnim)
					{
						m_procCommAnim = enProcCommAnim.PlayOutAnimInit;
						Communicating.SetActive(true);
					}
				}
			}

			get
			{
				return (enProcCommAnim.None != m_procCommAnim);
			}
		}

		public void SetVisibleCommunicating( bool isVisible )
		{
			ActiveCommunicating = isVisible;
		}

		/// <summary>
		/// ローディング画面を手動管理する（シーン読み込み完了後に表示許可を出す場合等）
		/// </summary>
		public bool IsLoadingManual{set; get;}

		/// <summary>
		/// Startが実行されたかどうか？
		/// </summary>
		public bool IsStarted { private set; get; }

		private static LoadingManager m_instance;	///< インスタンス.

		/// <summary>
		/// 起動時実行.
		/// </summary>
		private void Awake()
		{
			// The first instance becomes the one GetInstance returns. A later instance still runs
			// the rest of Awake, but it never replaces the first.
			Sys.Assert( (m_instance == null), "LoadingManager.Awake(), m_instance != null" );

			if (m_instance == null) {
				m_instance  = this;

			}

			IsLoadingManual = false;
			IsStarted = false;

			m_procLoadingAnim = enProcLoadingAnim.None;
			m_procCommAnim = enProcCommAnim.None;
			m_procLoadingBg = enProcLoadingBg.None;

			m_animatorNowLoading = NowLoading.GetComponent<Animator>();
			// The communicating animator lives on the first child of Communicating, not on
			// Communicating itself.
			m_animatorComm = Communicating.transform.GetChild(0).GetComponent<Animator>();

			m_deltaAlphaLoadingBg = 0.0f;
		}

		/// <summary>
		/// 起動しそしてコントローラの有効化時に実行.
		/// </summary>
		private void Start()
		{
			// All states are still None here, so these setters and the DispNowLoading call below
			// change nothing and never touch m_oasNowLoading, which is fetched after them.
			ActiveLoadingScene = true;
			ActiveNowLoading = false;
			ActiveCommunicating = false;
			IsValidNowLoading = false;
			// Startを先行させるため、Startさせる
			DispNowLoading();

			IsStarted = true;

			m_wdgtLoadingBg = LoadingBg.GetComponent<UIWidget>();
			m_oasNowLoading = NowLoading.GetComponent<OrientationActiveSetting>();
			m_oasLoadingBg = LoadingBg.GetComponent<OrientationActiveSetting>();

			// All three images start hidden; the setters and FadeInLoadingBg switch them back on.
			NowLoading.SetActive( false );
			Communicating.SetActive( false );
			LoadingBg.SetActive( false );
		}

		/// <summary>
		/// フレーム毎の計算.
		/// </summary>
		private void Update()
		{
			// Each machine moves at most one step per frame. For example, FadeInInit plays the
			// clip on one frame and FadeIn is checked from the next.
			DispNowLoading();
			DispCommunicating();
			DispLoadingBg();
		}

		/// <summary>
		/// ロード画面の状態を変更を行う.
		/// </summary>
		private void DispNowLoading()
		{
			// #41047 読み込み時に必ず1フレーム飛んでStart～DispLoadingが動いてしまうようになったので、
			// ローディング開始中は処理を行わないようにする
			// オススメレスポンス的にローディング中は余計な処理を回したくないので…
			if( IsValidNowLoading )
			{
				// isPermitVisible is true if either manager reports loading or IsLoadingManual is
				// set.
				bool isLoadingScene = SceneTransitionManager.GetInstance().IsNowLoading();

				bool isLoadingAssetBundle = AssetBundleManager.GetInstance().IsLoadingNow;

				bool isPermitVisible = ( isLoadingScene || isLoadingAssetBundle || IsLoadingManual );

				if( isPermitVisible )
				{
					Sys.Log( "isLoadingScene : " + isLoadingScene );
					Sys.Log( "isLoadingAssetBundle : " + isLoadingAssetBundle );
					Sys.Log( "IsLoadingManual : " + IsLoadingManual );
				}
				
				// Whenever IsValidNowLoading is true, the visibility follows the polled state
				// every frame.
				ActiveNowLoading = isPermitVisible;
			}

			if (ActiveNowLoading)
			{
				switch (m_procLoadingAnim)
				{
				case enProcLoadingAnim.FadeInInit:
					m_animatorNowLoading.Play(NOW_LOADING_FADE_IN_ANIM_NAME);
					// Moves to the next enum value, here FadeIn. This depends on the declared
					// order.
					m_procLoadingAnim = (enProcLoadingAnim)((int)m_procLoadingAnim + 1);
					break;
				case enProcLoadingAnim.FadeIn:
					AnimatorStateInfo animFadeIn = m_animatorNowLoading.GetCurrentAnimatorStateInfo(0);
					// The step waits until the animator reports the fade-in clip as its current
					// state, then refreshes the widget and moves to Run.
					if (animFadeIn .IsName(NOW_LOADING_FADE_IN_ANIM_NAME))
					{
						NowLoading.GetComponent<UIWidget>().Invalidate(true);
						m_procLoadingAnim = (enProcLoadingAnim)((int)m_procLoadingAnim + 1);
					}
					break;
				case enProcLoadingAnim.Run:
					break;
				case enProcLoadingAnim.FadeOutInit:
					m_animatorNowLoading.Play(NOW_LOADING_FADE_OUT_ANIM_NAME);
					m_procLoadingAnim = (enProcLoadingAnim)((int)m_procLoadingAnim + 1);
					break;
				case enProcLoadingAnim.FadeOut:
					// Hides the image as soon as the animator reports the fade-out state, without
					// checking normalizedTime.
					if (m_animatorNowLoading.GetCurrentAnimatorStateInfo(0).IsName(NOW_LOADING_FADE_OUT_ANIM_NAME))
					{
						// FadeOut実行中は、OrientationControlを止める事でちらつき回避
						m_oasNowLoading.IsInnerActive = false;
						NowLoading.SetActive( false );
						m_procLoadingAnim = enProcLoadingAnim.None;
					}
					break;
				default:
					break;
				}
			}
        }

		/// <summary>
		/// 通信中表示の状態かどうかを変更する.
		/// </summary>
		private void DispCommunicating()
		{
			if (ActiveCommunicating)
			{
				switch (m_procCommAnim)
				{
				case enProcCommAnim.PlayInAnimInit:
					m_animatorComm.Play(COMM_IN_ANIM_NAME);
					m_procCommAnim = (enProcCommAnim)((int)m_procCommAnim + 1);
					break;
				case enProcCommAnim.PlayInAnim:
					AnimatorStateInfo animInfoIn = m_animatorComm.GetCurrentAnimatorStateInfo(0);
					if (animInfoIn .IsName(COMM_IN_ANIM_NAME))
					{
						AnimatorStateInfo animCurNormalizedtime = m_animatorComm.GetCurrentAnimatorStateInfo(0);
						// A normalizedTime of 1 or more means the clip has played through once, so
						// Run is reached only after the whole in-animation.
						if (animCurNormalizedtime.normalizedTime >= 1.0f)
						{
							m_procCommAnim = (enProcCommAnim)((int)m_procCommAnim + 1);
						}
					}
					break;
				case enProcCommAnim.PlayOutAnimInit:
					m_animatorComm.Play(COMM_OUT_ANIM_NAME);
					m_procCommAnim = (enProcCommAnim)((int)m_procCommAnim + 1);
					break;
				case enProcCommAnim.PlayOutAnim:
					AnimatorStateInfo animInfoOut = m_animatorComm.GetCurrentAnimatorStateInfo(0);
					if (animInfoOut .IsName(COMM_OUT_ANIM_NAME))
					{
						AnimatorStateInfo animCurNormalizedtime = m_animatorComm.GetCurrentAnimatorStateInfo(0);
						if (animCurNormalizedtime.normalizedTime >= 1.0f)
						{
							m_procCommAnim = enProcCommAnim.None;
							Communicating.SetActive( false );
						}
					}
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// ローディング背景色の計算.
		/// </summary>
		private void DispLoadingBg()
		{
			if( m_procLoadingBg == enProcLoadingBg.None )
			{
				return;
			}

			float nowAlpha;

			switch( m_procLoadingBg )
			{
			case enProcLoadingBg.FadeIn:
				// Example: FadeInLoadingBg(30) gives a step of about 0.033, so from alpha 0 the
				// background reaches 1, clamped, after about 30 frames and the machine returns to
				// None.
				nowAlpha = m_wdgtLoadingBg .alpha + m_deltaAlphaLoadingBg;
				if( nowAlpha >= 1.0f )
				{
					nowAlpha = 1.0f;
					m_procLoadingBg = enProcLoadingBg.None;
				}
				m_wdgtLoadingBg .alpha = nowAlpha;
				break;

			case enProcLoadingBg.FadeOut:
				nowAlpha = m_wdgtLoadingBg .alpha - m_deltaAlphaLoadingBg;
				if( nowAlpha <= 0.0f )
				{
					// At 0 the background is hidden and its IsInnerActive flag is cleared, so
					// OrientationControl keeps it inactive.
					nowAlpha = 0.0f;
					m_procLoadingBg = enProcLoadingBg.None;
					LoadingBg .SetActive( false );
					m_oasLoadingBg.IsInnerActive = false;
				}
				m_wdgtLoadingBg .alpha = nowAlpha;
				break;
			}
		}

		/// <summary>
		/// 読み込み画面の黒背景をフェードインさせて表示する.
		/// </summary>
		/// <param name="frame">何フレームでフェードさせるか.</param>
		public void FadeInLoadingBg( int frame )
		{
			LoadingBg .SetActive( true );
			// FadeIn実行中は、OrientationControlを止める事で、Statsが表示されなくなる事回避
			m_oasLoadingBg.IsInnerActive = true;

			if( frame > 0 )
			{
				// A frame count of 0 or below gives a step of 1, so the fade finishes on the next
				// Update.
				m_deltaAlphaLoadingBg = 1.0f / frame;
			}
			else
			{
				m_deltaAlphaLoadingBg = 1.0f;
			}

			m_procLoadingBg = enProcLoadingBg.FadeIn;
		}

		/// <summary>
		/// 読み込み画面の黒背景をフェードアウトさせて非表示にする.
		/// </summary>
		/// <param name="frame">何フレームでフェードさせるか.</param>
		public void FadeOutLoadingBg( int frame )
		{
			if( frame > 0 )
			{
				m_deltaAlphaLoadingBg = 1.0f / frame;
			}
			else
			{
				m_deltaAlphaLoadingBg = 1.0f;
			}

			// Unlike FadeInLoadingBg, this neither switches LoadingBg on nor sets IsInnerActive.
			// It fades from whatever alpha the widget has now.
			m_procLoadingBg = enProcLoadingBg.FadeOut;
		}

		/// <summary>
		/// 自分のインスタンスを取得する.
		/// </summary>
		/// <returns></returns>
		public static LoadingManager GetInstance()
		{
			return m_instance;
		}

		/// <summary>
		/// ロード背景色のUIWidget.
		/// </summary>
		/// <value>The load bg user interface widget.</value>
		public UIWidget LoadingBgUIWidget{
			get
			{
				return m_wdgtLoadingBg;
			}
		}
	}
}

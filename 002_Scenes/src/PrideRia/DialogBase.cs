/*
 * Runs a dialog's whole life as a state machine that moves forward frame by frame in Update. Start
 * adds the dialog to a shared static stack and applies the settings given earlier through
 * SetSettingParams. It then lays out the window, attaches the body, raises panel depths above
 * other dialogs and picks the first step. Update moves on one step per frame, or when an animation
 * reaches its end, and calls the abstract hooks that subclasses implement. Across stacked dialogs
 * only one dim filter is meant to show: opening over a visible filter hides the lower one, and
 * closing hands the filter back to the nearest lower dialog that uses one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrideRia
{
    public abstract class DialogBase : MonoBehaviour
    {
        /// <summary>
        /// Order matters: Update moves most steps on with m_step++, so each Start value must stay
        /// directly before its Playing values, and subclasses compare steps against Display.
        /// </summary>
        protected enum enStep
        {
            None,

            StartOpenFilterAnim,    //フィルターのみ開くアニメーション開始
            PlayingOpenFilterAnim,  //フィルターのみ開くアニメーション再生中

            StartOpenDialogAnim,    //ダイアログ開くアニメーション開始
            PlayingOpenDialogAnimFirst, //ダイアログ開くアニメーション再生中(一番最初の１フレームだけ)
            PlayingOpenDialogAnim,  //ダイアログ開くアニメーション再生中
            Display,                //表示中

            StartCloseDialogAnim,   //ダイアログ閉じるアニメーション開始
            PlayingCloseDialogAnimFirst, //ダイアログ閉じるアニメーション再生中(一番最初の１フレームだけ)
            PlayingCloseDialogAnim, //ダイアログ閉じるアニメーション再生中

            StartCloseFilterAnim,    //フィルターのみ閉じるアニメーション開始
            PlayingCloseFilterAnim,  //フィルターのみ閉じるアニメーション再生中

            Fin,                    //おわり
        }

        public enum enDialogType
        {
            None,
            Box,
            Belt,
        }

        public enum enFilterColor
        {
            Dark,
            Thin,
            Clear,
        }

#region ====================プロパティ====================
    public GameObject DialogObj;
    public GameObject FilterObj;

    public Animator DialogAnimator;

    public UIPanel BasePanel;
    public UISprite BaseSprite;

    /// <summary>
    /// ウインドウの中の部分の親Transform　BP
    /// </summary>
    /// <value>The body parent.</value>
    public Transform BodyParent;

    /// <summary>
    /// ダイアログの描画順繰り上げる数(アドレス)
    /// すでに存在するダイアログの各パネルの描画順比重を加えて、ダイアログの描画順が被らないように調整する。
    /// </summary>
    public int AddDepth;

    /// <summary>
    /// 既存のUI含む最大描画順*BasePanel描画順 10
    /// </summary>
    public int MaxDepth;

    /// <summary>
    /// 既存のUI含む最大描画順* 100
    /// DialogManager.MaxDrawDepthから継承される
    /// </summary>
    public int MaxDepthOtherDialog;

    public Animator FilterAnimator;

    public WidgetColorContainer FilterColors;

    /// <summary>
    /// A hash plus a random offset, made in MakeHandle during Awake; when closing finishes, the
    /// dialog manager is told to drop this dialog by this value.
    /// </summary>
    public int Handle { get; private set; }

    protected enStep m_step;
    protected enDialogType DialogType;

	protected GameObject m_body;

    protected enStep Step
    {
        get { return m_step; }
    }
#endregion ====================プロパティ ====================


    /// <summary>
    /// Stored by SetSettingParams and read once in Start; without it Start leaves the step at None
    /// and the opening steps never begin.
    /// </summary>
    private DialogBaseSettingParams m_settingParams;

#region ==================== アニメーション名 ====================
    public const string WINDOW_ANIM_OFF = "Window_Base_Off";
    public const string WINDOW_ANIM_IN  = "Window_Base_In";
    public const string WINDOW_ANIM_OUT = "Window_Base_Out";
    public const string WINDOW_ANIM_INOUT = "Window_Base_InOut";
    
    public const string FILTER_ANIM_IN	= "Window_Filter_In";
    public const string FILTER_ANIM_OUT = "Window_Filter_Out";
    public const string FILTER_ANIM_ON	= "Window_Filter_On";

#endregion ==================== アニメーション名 ====================


    /// <summary>
    /// Dialogs in Start order; the last entry counts as the topmost. An entry is removed when
    /// closing finishes and again in OnDestroy, where a second removal finds nothing and does
    /// nothing.
    /// </summary>
    protected static List<DialogBase> s_dialogList = new List<DialogBase>();// かぶせられてるかみ見分けるのに使う


    private enFilterColor m_filterColor;
    /// <summary>
    /// Clear is the only color that means no filter; Dark, the Awake default, and Thin both count
    /// as using one.
    /// </summary>
    public bool IsUseFilter
    {
        get { return ((m_filterColor != enFilterColor.Clear) == true); }
    }

    /// <summary>
    /// Set when this dialog opened over a visible filter; tells the open step to hide the visible
    /// filter of the nearest dialog below so only one filter shows.
    /// </summary>
    private bool m_isPrevFilterOff = false; //ダイアログ閉じた際にフィルターアニメーションその1を再生したか


    //================================
    // 初期化
    //================================
    protected virtual void Awake()
    {
        // Because this is cleared here, settings must be supplied after Awake and before Start,
        // for example right after instantiation.
        m_settingParams = null;

        m_step = enStep.None;
        this.AddDepth = 0;
        this.MaxDepth = 0;
        this.MaxDepthOtherDialog = 0;

        m_isPrevFilterOff = false;

        m_filterColor = enFilterColor.Dark;

		m_canSetupBody = false;
 
		// OnAwake runs before MakeHandle so that a subclass can set DialogType, which picks the
		// suffix in the object's name.
		OnAwake();

        MakeHandle();

        this.gameObject.SetActive(true);// if でアクティブから始める場合にはStartを経由するのでStartで実行

    }

    protected bool m_canSetupBody;
    
    protected virtual void Start()
    {
		s_dialogList.Add( this );

        if ( m_settingParams != null )
        {
            ReflectSettingParams( m_settingParams );
            m_settingParams = null;

			SetForm();
			
			// From here on SetBody attaches a body at once instead of leaving it for Start.
			m_canSetupBody = true;
			if( m_body != null ) // SetFormが入ってるからここで行っても問題ないはず
			{
				// A body passed in earlier through SetBody is attached here, unless it already
				// sits under BodyParent.
				if( m_body.transform.parent != this.BodyParent )
				{
					SetupBody();
				}
			}


            SetDrawPriority();

            if ( IsUseFilter == true )
            {
                bool isDrawfilter = false;
                // Checks every earlier dialog for an active filter. This dialog was just appended,
                // so it is the last entry and is skipped. Example: with [A (filter on), B], B
                // finds A's filter and takes the else branch.
                for ( int i = 0; i < s_dialogList.Count-1; i++ ) // 一番最後は今含まれないので -1
                {
                    if ( s_dialogList[i].FilterObj.activeSelf == true )
                    {
                        isDrawfilter = true;
                    }
                }

                if ( isDrawfilter == false )
                {
                    // No filter is showing yet, so the filter fades in first and the dialog opens
                    // after it.
                    m_step = enStep.StartOpenFilterAnim;
                }
                else
                {
                    // A filter is already showing, so this dialog's filter appears at once in its
                    // on state with no fade. The flag makes the open step hide the lower dialog's
                    // filter.
                    this.FilterObj.SetActive( true );
                    this.FilterAnimator.Play( FILTER_ANIM_ON );

                    m_isPrevFilterOff = true;

                    m_step = enStep.StartOpenDialogAnim;
                }
            }
            else
            {
                m_step = enStep.StartOpenDialogAnim;
            }
        }

		OnStart();
    }


    protected virtual void OnDestroy()
    {
        s_dialogList.Remove( this );
        BasePanel = null;
        BaseSprite = null;
    }

    //================================
    // 更新
    //================================
    protected virtual void Update()
    {
        // 状態毎の処理
        switch ( m_step )
        {
        //========== フィルターのみ開く ==========
        case enStep.StartOpenFilterAnim:
            this.FilterObj.SetActive( true );
            this.FilterAnimator.Play( FILTER_ANIM_IN );

            // Each Start case fires its animation once and moves to the next Playing step, which
            // runs on the next frame.
            m_step++;
            break;
        case enStep.PlayingOpenFilterAnim:
            {
                var stateInfo = this.FilterAnimator.GetCurrentAnimatorStateInfo( 0 );
                // normalizedTime reaches 1.0 once layer 0's current state has played through one
                // time; the step waits until then.
                if ( stateInfo.normalizedTime >= 1.0f )
                {
                    m_step++;
                }
            }
            break;


        //========== ダイアログ開く ==========
        case enStep.StartOpenDialogAnim:
            this.DialogAnimator.Play( WINDOW_ANIM_IN );
			OnExecOnOpenAnimStart();

            if ( m_isPrevFilterOff == true )
            {
                m_isPrevFilterOff = false;

                //===== 上のダイアログのフィルターを消す =====
                int prevDialogIndex = s_dialogList.IndexOf( this ) - 1;
                while ( prevDialogIndex >= 0 && s_dialogList[prevDialogIndex].FilterObj.activeSelf == false ) { prevDialogIndex--; }
                if ( prevDialogIndex >= 0 )
                {
                    var prevDialog = s_dialogList[prevDialogIndex];
                    var filterObj = prevDialog.FilterObj;
                    filterObj.SetActive( false );
                }
            }

            m_step++;
            break;
        // The First steps give subclasses a hook that runs exactly one frame after Play.
        case enStep.PlayingOpenDialogAnimFirst:
            OnExecOnOpenAnimStartNextFrame();
            m_step++;
            break;
        case enStep.PlayingOpenDialogAnim:
            {
                var stateInfo = this.DialogAnimator.GetCurrentAnimatorStateInfo( 0 );
                if ( stateInfo.normalizedTime >= 1.0f )
                {
                    OnExecOnOpenAnimFinish();
                    m_step++;
                }
            }
            break;
        case enStep.Display:
            break;

        //========== ダイアログ閉じる ==========
        case enStep.StartCloseDialogAnim:
            this.DialogAnimator.Play( WINDOW_ANIM_OUT );
			OnExecOnCloseAnimStart();
            m_step++;
            break;
        case enStep.PlayingCloseDialogAnimFirst:
            OnExecOnCloseAnimStartNextFrame();
            m_step++;
            break;
        case enStep.PlayingCloseDialogAnim:
            {
                var stateInfo = this.DialogAnimator.GetCurrentAnimatorStateInfo( 0 );
                if ( stateInfo.normalizedTime >= 1.0f )
                {
                    if ( this.IsUseFilter == true )
                    {
                        int restDialogIndex;
                        // Searches down from Count-2, the entry just below this dialog when it is
                        // topmost, for the nearest dialog that uses a filter by its color setting,
                        // not by whether its filter is active.
                        for ( restDialogIndex = (s_dialogList.Count - 2); restDialogIndex >= 0; restDialogIndex-- )
                        {
                            if ( s_dialogList[restDialogIndex].IsUseFilter == true )
                            {
                                break;
                            }
                        }

                        if ( restDialogIndex >= 0 )
                        {
                            var restDialog = s_dialogList[restDialogIndex];
                            var filterObj = restDialog.FilterObj;
                            // Shows that dialog's filter again with no fade. Its animator is
                            // reached through the DialogBase on the filter object's parent, so
                            // FilterObj is expected to be a direct child of its dialog.
                            filterObj.SetActive( true );

                            Transform restParentTransform = filterObj.transform.parent;
                            restParentTransform.GetComponent<DialogBase>().FilterAnimator.Play( FILTER_ANIM_ON );

                            s_dialogList.Remove( this );
                            DialogManager.GetInstance().RemoveDialogInDictionaryDialog( this.Handle );

							OnExecOnCloseAnimFinish();
                            // A lower dialog takes over the filter and there is no fade-out, so
                            // this dialog is destroyed at once and the step drops to None.
                            Object.Destroy( this.gameObject );
                            m_step = enStep.None;
                        }
                        else
                        {
                            // No lower dialog uses a filter, so this one fades its own filter out
                            // before it finishes.
                            m_step = enStep.StartCloseFilterAnim;
                        }
                    }
                    else
                    {
                        s_dialogList.Remove( this );
                        DialogManager.GetInstance().RemoveDialogInDictionaryDialog( this.Handle ); 

						OnExecOnCloseAnimFinish();
                        // Destruction waits for the Fin step on the next frame.
                        m_step = enStep.Fin;
                    }
                }
            }
            break;

        //========== フィルターのみ閉じる ==========
        case enStep.StartCloseFilterAnim:
            this.FilterAnimator.Play( FILTER_ANIM_OUT );
            m_step++;
            break;
        case enStep.PlayingCloseFilterAnim:
            {
                var stateInfo = this.FilterAnimator.GetCurrentAnimatorStateInfo( 0 );
                if ( stateInfo.normalizedTime >= 1.0f )
                {
                    s_dialogList.Remove( this );
                    DialogManager.GetInstance().RemoveDialogInDictionaryDialog( this.Handle );

					OnExecOnCloseAnimFinish();

                    m_step++;
                }
            }
            break;

        //========== おわり ==========
        case enStep.Fin:
            Object.Destroy( this.gameObject );
            m_step = enStep.None;
            break;
        }

		// OnUpdate runs every frame after the step handling, including frames where the step is
		// None.
		OnUpdate();
    }


    /// <summary>
    /// ハンドル作成
    /// </summary>
    public int MakeHandle()
    {
        // Random.Range with ints leaves out the upper bound, so the offset runs from 0 to 999998.
        // Example: hash 1000 plus offset 42 gives Handle 1042, which a belt names
        // Dialog_1042(Belt).
        this.Handle = this.GetHashCode() + Random.Range( 0, 999999 );
        string prop = string.Empty;

        switch ( this.DialogType )
        {
            case enDialogType.Box:
                prop = "(Box)";
                break;
            case enDialogType.Belt:
                prop = "(Belt)";
                break;
        }

        this.gameObject.name = string.Format( "Dialog_{0}" + prop, this.Handle );
        return this.Handle;
    }

    /// <summary>
    /// Subclasses override this to read their own settings; the base applies only the filter color.
    /// </summary>
    protected virtual void ReflectSettingParams( DialogBaseSettingParams settingParams )
    {
        this.SetFilterColor( settingParams.FilterColor );
    }

    public void SetSettingParams( DialogBaseSettingParams settingParams )
    {
        m_settingParams = settingParams;
    }


    /// <summary>
    /// ダイアログのDepthを変更する、(下ごしらえ)
    /// </summary>
    private void SetDrawPriority()
    {
        // Shifts every panel under this dialog by the same offset, so the dialog draws above
        // MaxDepthOtherDialog and keeps its inner order. Example: filter depth 5 and
        // MaxDepthOtherDialog 30 give AddDepth 30 - 5 + 2 = 27, so depths 5 and 8 become 32 and
        // 35. If the filter already reaches MaxDepthOtherDialog, AddDepth stays at 0.
        UIPanel panel = FilterObj.GetComponent<UIPanel>();
        if ( panel.depth < this.MaxDepthOtherDialog )
        {
            int depthMargin = 2;
            AddDepth = this.MaxDepthOtherDialog - panel.depth + depthMargin;
        }

        var panelObjs = new List<GameObject>();
        Convenience.GetChildObjectAtTypeRecursive( "UIPanel", this.gameObject, ref panelObjs );
        // MaxDepth ends as the highest shifted depth, or 0 when no depth is above 0.
        int maxDepth = 0;
        foreach ( var panelObj in panelObjs )
        {
            var childPanel = panelObj.GetComponent<UIPanel>();
            childPanel.depth += AddDepth;

            if ( maxDepth < childPanel.depth )
            {
                maxDepth = childPanel.depth;
            }
        }

        MaxDepth = maxDepth;
    }

    public void SetFilterColor( enFilterColor filterCol = enFilterColor.Dark )
    {
        m_filterColor = filterCol;
        // The enum value serves as the color index: Dark 0, Thin 1, Clear 2.
        FilterColors.ApplyColorIndex = (int)m_filterColor;
    }


    public abstract void OnAwake();
    public abstract void OnStart();
    public abstract void OnUpdate();

    public abstract void OnExecOnOpenAnimStart();
    public abstract void OnExecOnOpenAnimStartNextFrame();
    public abstract void OnExecOnOpenAnimFinish();

    public abstract void OnExecOnCloseAnimStart();
    public abstract void OnExecOnCloseAnimStartNextFrame();
    public abstract void OnExecOnCloseAnimFinish();

    public abstract void SetForm();

    public abstract class DialogBaseSettingParams
    {
        public enFilterColor FilterColor;
    }

    /// <summary>
    /// BPにセットする
    /// </summary>
    public virtual void SetBody( GameObject bodyObj )
    {
        m_body = bodyObj;

        // Until Start has applied settings and built the form, the body is only stored; Start
        // attaches it later.
        if( m_canSetupBody == true )
        {
            SetupBody();
        }
    }


    protected virtual void SetupBody()
    {
        // The body is reparented and its local position, rotation and scale are reset, so it sits
        // at BodyParent's origin.
        m_body.SetActive( true );
        m_body.transform.parent = this.BodyParent;
        m_body.transform.localPosition = Vector3.zero;
        m_body.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f ); // かならずY軸回転は0にすること
        m_body.transform.localScale    = Vector3.one;
    }



    /// <summary>
    /// ダイアログで表示しているオブジェクトを取得する。
    /// </summary>
    public GameObject GetBody()
    {
        return m_body;
    }

    public abstract void Close();

}
} // namespace PrideRia

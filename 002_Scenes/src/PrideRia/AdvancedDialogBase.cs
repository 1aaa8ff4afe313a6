/*
 * Base MonoBehaviour for dialogs, run by a step machine that moves through its states once per
 * frame: fade in an optional dark filter, play the window open animation, display, play the close
 * animation, then fade the filter out or hand it back to a lower dialog, and destroy. Every dialog
 * registers in one static list in Start order, and the list's last entry counts as the topmost.
 * Settings must be passed with SetSettingParams before Start runs. Start applies them, sizes the
 * form through the subclass, parents the body, raises panel depths and picks the first step.
 * Subclasses supply the animation hooks, SetForm and Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrideRia
{
    /// <summary>
    /// ダイアログ基底クラス
    /// </summary>
    public abstract class AdvancedDialogBase : MonoBehaviour
    {
        /// <summary>
        /// MakeHandle uses this value to add "(Box)" or "(Belt)" to the object name, and None adds
        /// nothing.
        /// </summary>
        public enum enDialogType
        {
            None = 0,
            Box = 1,
            Belt = 2,
        }

        /// <summary>
        /// The numeric value becomes FilterColors.ApplyColorIndex, so reordering these members
        /// changes which color is applied. Clear turns IsUseFilter off.
        /// </summary>
        public enum enFilterColor
        {
            Dark = 0,
            Thin,
            Clear,
        };

        public abstract class DialogBaseSettingParams
        {
            public enFilterColor FilterColor;
        }

        /// <summary>
        /// Update moves forward with m_step++, so the order of declaration is the order of play.
        /// Inserting a member between two steps adds it to the sequence.
        /// </summary>
        protected enum enStep
        {
            None = 0,
            StartOpenFilterAnim,
            PlayingOpenFilterAnim,
            StartOpenDialogAnim,
            PlayingOpenDialogAnimFirst,
            PlayingOpenDialogAnim,
            Display,

            StartCloseDialogAnim,
            PlayingCloseDialogAnimFirst,
            PlayingCloseDialogAnim,
            StartCloseFilterAnim,
            PlayingCloseFilterAnim,

            Fin
        }

        /// <summary>
        /// These are Animator state names passed to Animator.Play, and they must match the states
        /// in the dialog and filter controllers.
        /// </summary>
        public const string WINDOW_ANIM_OFF = "Window_Base_Off";
        public const string WINDOW_ANIM_IN = "Window_Base_In";
        public const string WINDOW_ANIM_OUT = "Window_Base_Out";
        public const string WINDOW_ANIM_INOUT = "Window_Base_InOut";

        public const string FILTER_ANIM_IN = "Window_Filter_In";
        public const string FILTER_ANIM_OUT = "Window_Filter_Out";
        public const string FILTER_ANIM_ON = "Window_Filter_On";

        public GameObject DialogObj;
        public GameObject FilterObj;

        public Animator DialogAnimator;
        public UIPanel BasePanel;
        public UISprite BaseSprite;
        public Transform BodyParent;

        /// <summary>
        /// AddDepth is added to the depth of every UIPanel under the dialog, and MaxDepth records
        /// the highest depth that results. Awake sets MaxDepthOtherDialog to 0, so a caller must
        /// set it between Awake and Start for this dialog to draw above the others.
        /// </summary>
        public int AddDepth;
        public int MaxDepth;
        public int MaxDepthOtherDialog;

        public Animator FilterAnimator;
        public WidgetColorContainer FilterColors;

        /// <summary>
        /// Set by MakeHandle and used to remove this dialog from the manager's dictionary when it
        /// closes.
        /// </summary>
        public int Handle { get; private set; }
        protected enStep m_step;
        protected enStep Step { get { return m_step; } }

        protected enDialogType DialogType;
        protected GameObject m_body;
        /// <summary>
        /// Kept only from SetSettingParams until Start, which applies it and then clears it.
        /// </summary>
        private DialogBaseSettingParams m_settingParams;

        private enFilterColor m_filterColor;
        /// <summary>
        /// Set when this dialog opens over a filter that is already visible. StartOpenDialogAnim
        /// then hides that lower filter, so only one filter shows.
        /// </summary>
        private bool m_isPrevFilterOff;

        /// <summary>
        /// Stays false until Start has applied the settings. Before that, SetBody only stores the
        /// body, and Start parents it later.
        /// </summary>
        protected bool m_canSetupBody;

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
        public abstract void Close();

        /// <summary>
        /// Shared by all dialogs and ordered by Start call, so the last entry is the newest dialog
        /// and the one on top.
        /// </summary>
        protected static List<AdvancedDialogBase> s_dialogList = new List<AdvancedDialogBase>();

        protected virtual void Awake()
        {
            if (gameObject.name.Contains("(Preview)"))
            {
                string initName = gameObject.name.Replace("(Preview)", string.Empty);
                PrideRia.Sys.LogError(initName + "プレハブがPreviewモードになっています。Productモードに設定し直してください");
            }

            m_settingParams = null;
            m_step = enStep.None;
            AddDepth = 0;
            MaxDepth = 0;
            MaxDepthOtherDialog = 0;
            m_isPrevFilterOff = false;
            m_filterColor = enFilterColor.Dark;
            m_canSetupBody = false;

            // OnAwake runs before MakeHandle so that the DialogType a subclass sets there appears
            // in the object name.
            OnAwake();
            MakeHandle();

            gameObject.SetActive(true);
        }
        protected virtual void Start()
        {
            // Adding the dialog here and not in Awake makes the list follow Start order, which the
            // topmost checks depend on.
            s_dialogList.Add(this);

            // If no settings were passed, m_step stays None and the dialog never opens.
            if (m_settingParams != null)
            {
                ReflectSettingParams(m_settingParams);
                m_settingParams = null;
                SetForm();

                m_canSetupBody = true;
                // A body given before Start is parented now. It is skipped if it already sits
                // under BodyParent.
                if (m_body != null && m_body.transform.parent != BodyParent) { SetupBody(); }

                SetDrawPriority();

                if (IsUseFilter)
                {
                    // 以前のダイアログが見えていたら、消す
                    bool hasFilter = false;
                    // The last entry, this dialog itself, is left out. With the list [A, B, this],
                    // only A and B are checked.
                    for (int i = 0; i < s_dialogList.Count - 1; i++)
                    {
                        if (s_dialogList[i].FilterObj.activeSelf) { hasFilter = true; break; }
                    }

                    // When a lower filter is visible, this dialog's filter is shown at once in its
                    // ON state with no fade, and the filter steps are skipped.
                    if (hasFilter)
                    {
                        FilterObj.SetActive(true);
                        FilterAnimator.Play(FILTER_ANIM_ON);
                        m_isPrevFilterOff = true;
                        m_step = enStep.StartOpenDialogAnim;
                    }
                    else
                    {
                        m_step = enStep.StartOpenFilterAnim;
                    }
                }
                else
                {
                    m_step = enStep.StartOpenDialogAnim;
                }
            }

            OnStart();
        }

		protected virtual void OnDestroy(){

			// Remove does nothing if a close step already took the dialog out, and it keeps a
			// dialog destroyed outside the close sequence from staying in the list.
			s_dialogList.Remove(this);
			BasePanel	= null;
			BaseSprite	= null;

		}

        protected virtual void Update()
        {
            // The Start steps act on one frame and move on. The Playing steps wait until
            // normalizedTime on layer 0 reaches 1, which means the first pass of the animation is
            // done. OnUpdate runs after the switch on every frame.
            switch (m_step)
            {
                // オープン（フィルターがある場合）
                case enStep.StartOpenFilterAnim:
                    FilterObj.SetActive(true);
                    FilterAnimator.Play(FILTER_ANIM_IN);
                    m_step++;
                    break;
                case enStep.PlayingOpenFilterAnim:
                    AnimatorStateInfo afi = FilterAnimator.GetCurrentAnimatorStateInfo(0);
                    if (afi.normalizedTime >= 1f) { m_step++; }
                    break;

                // オープン
                case enStep.StartOpenDialogAnim:
                    DialogAnimator.Play(WINDOW_ANIM_IN);
                    OnExecOnOpenAnimStart();
                    // The lower filter is hidden on the same frame the open animation starts,
                    // after this dialog's own filter has been turned on in Start.
                    if (m_isPrevFilterOff)
                    {
                        m_isPrevFilterOff = false;

                        // Hides the visible filter of the nearest dialog below, which was kept until
                        // this dialog's own filter was showing.
                        int hideDialogIndex = s_dialogList.IndexOf(this) - 1;
                        // The search walks down past dialogs whose filter is off. With [A (on), B
                        // (off), this], it starts at B, stops at A, and hides A's filter.
                        while (hideDialogIndex >= 0 && !s_dialogList[hideDialogIndex].FilterObj.activeSelf) { hideDialogIndex--; }
                        if (hideDialogIndex >= 0)
                        {
                            GameObject dialogFilterObj = s_dialogList[hideDialogIndex].FilterObj;
                            dialogFilterObj.SetActive(false);
                        }
                    }
                    m_step++;
                    break;
                case enStep.PlayingOpenDialogAnimFirst:
                    // Runs one frame after WINDOW_ANIM_IN was played.
                    OnExecOnOpenAnimStartNextFrame();
                    m_step++;
                    break;
                case enStep.PlayingOpenDialogAnim:
                    {
                        AnimatorStateInfo info = DialogAnimator.GetCurrentAnimatorStateInfo(0);
                        if (info.normalizedTime >= 1f)
                        {
                            OnExecOnOpenAnimFinish();
                            m_step++;
                        }
                    }
                    break;

                // 表示
                case enStep.Display:
                    break;

                // クローズ
                case enStep.StartCloseDialogAnim:
                    DialogAnimator.Play(WINDOW_ANIM_OUT);
                    OnExecOnCloseAnimStart();
                    m_step++;
                    break;
                /* 以下はStartCloseDialogAnimで処理を終わらせずにクローズアニメーションの開始を遅延処理したいケースでクローズアニメーションの開始を呼び出しシーケンスとして利用できるように作られている */
                case enStep.PlayingCloseDialogAnimFirst:
                    OnExecOnCloseAnimStartNextFrame();
                    m_step++;
                    break;
                case enStep.PlayingCloseDialogAnim:
                    {
                        AnimatorStateInfo infoDlg = DialogAnimator.GetCurrentAnimatorStateInfo(0);
                        if (infoDlg.normalizedTime >= 1f)
                        {
                            // 下位のダイアログ有ればフィルターのアニメーションを再生
                            if (IsUseFilter)
                            {
                                // The search starts at Count - 2, the entry below this one when
                                // this dialog is last, and looks for the nearest dialog below that
                                // uses a filter. With [A (Clear), B (Dark), this], it stops at i =
                                // 1.
                                int i = s_dialogList.Count - 2;
                                for (; 0 <= i; i--)
                                {
                                    // フィルターが有る（true）ダイアログに当たった場合はループを抜ける
                                    if (s_dialogList[i].IsUseFilter) { break; }
                                }

                                // フィルター有のダイアログが見つかった場合、そのフィルターを再表示して破棄
                                if (0 <= i)
                                {
                                    GameObject dialogFilterObj = s_dialogList[i].FilterObj;
                                    dialogFilterObj.SetActive(true);

                                    // The dialog is found through the filter's parent transform,
                                    // so FilterObj is expected to be a direct child of its
                                    // dialog's GameObject.
                                    AdvancedDialogBase dialogFilter = dialogFilterObj.transform.parent.GetComponent<AdvancedDialogBase>();
                                    dialogFilter.FilterAnimator.Play(FILTER_ANIM_ON);

                                    // 破棄
                                    s_dialogList.Remove(this);									
									AdvancedDialogManager.GetInstance ().RemoveDialogInDictionaryDialog( Handle );

                                    OnExecOnCloseAnimFinish();

                                    Destroy(gameObject);
                                    // Resetting to None keeps later frames from running the close
                                    // steps or Destroy again.
                                    m_step = enStep.None;
                                }
                                else { m_step = enStep.StartCloseFilterAnim; }
                            }
                            else
                            {
                                // With no filter, cleanup happens now and the Fin step destroys
                                // the object on the next frame.
                                s_dialogList.Remove(this);
                                AdvancedDialogManager.GetInstance ().RemoveDialogInDictionaryDialog( Handle );
                                OnExecOnCloseAnimFinish();
                                m_step = enStep.Fin;
                            }
                        }
                        break;
                    }

                // クローズ（フィルターがある場合）
                case enStep.StartCloseFilterAnim:
                    FilterAnimator.Play(FILTER_ANIM_OUT);
                    m_step++;
                    break;
                case enStep.PlayingCloseFilterAnim:
                    AnimatorStateInfo afo = FilterAnimator.GetCurrentAnimatorStateInfo(0);
                    if (afo.normalizedTime >= 1f)
                    {
                        // 破棄
                        s_dialogList.Remove(this);
                        AdvancedDialogManager.GetInstance ().RemoveDialogInDictionaryDialog( Handle );

                        OnExecOnCloseAnimFinish();

                        // Moves to Fin, which destroys the object on the next frame.
                        m_step++;
                    }
                    break;

                case enStep.Fin:
                    Destroy(gameObject);
                    m_step = enStep.None;
                    break;
            }

            OnUpdate();
        }

        /// <summary>Dialog識別用ハンドルの作成</summary>
        public int MakeHandle()
        {
            // Random.Range with int arguments excludes the maximum, so 0 to 999998 is added. A
            // hash of 1000 plus 42 gives the handle 1042 and the name "Dialog_1042(Belt)".
            Handle = GetHashCode() + UnityEngine.Random.Range(0, 999999);

            string type = string.Empty;
            switch (DialogType)
            {
                case enDialogType.Box: type = "(Box)"; break;
                case enDialogType.Belt: type = "(Belt)"; break;
            }

            gameObject.name = string.Format("Dialog_{0}" + type, Handle);
            
            return Handle;
        }

        /// <summary>オープン前に渡されてくる各種設定の反映処理</summary>
        protected virtual void ReflectSettingParams(DialogBaseSettingParams settingParams)
        {
            // Subclass overrides call this base version first and then read their own settings.
            SetFilterColor(settingParams.FilterColor);
        }

        /// <summary>各種設定の反映処理</summary>
        public void SetSettingParams(DialogBaseSettingParams settingParams) { m_settingParams = settingParams; }

        /// <summary>Panelへの描画プライオリティー設定処理</summary>
        private void SetDrawPriority()
        {
            // If the filter panel is below MaxDepthOtherDialog, the shift lifts it two above. With
            // a filter depth of 5 and a MaxDepthOtherDialog of 20, AddDepth is 17 and the filter
            // moves to 22. Otherwise AddDepth keeps its current value, 0 unless it was set from
            // outside.
            UIPanel filterPanel = FilterObj.GetComponent<UIPanel>();
            if (filterPanel.depth < MaxDepthOtherDialog)
            {
                AddDepth = MaxDepthOtherDialog - filterPanel.depth + 2;
            }

            List<GameObject> panelObjList = new List<GameObject>();
            Convenience.GetChildObjectAtTypeRecursive(typeof(UIPanel).Name, gameObject, ref panelObjList);

            // Because this starts at 0, MaxDepth is never below 0, even when every panel depth is
            // negative.
            int maxDepth = 0;
            foreach (GameObject panelObj in panelObjList)
            {
                UIPanel panel = panelObj.GetComponent<UIPanel>();
                panel.depth += AddDepth;

                if (maxDepth < panel.depth) { maxDepth = panel.depth; }
            }

            MaxDepth = maxDepth;
        }
		
		/// <summary>背景色設定処理</summary>
		public void SetFilterColor( enFilterColor filterCol = enFilterColor.Dark ) {
			m_filterColor = filterCol;
			FilterColors.ApplyColorIndex = (int)m_filterColor;
		}

        /// <summary>Bodyの設定処理</summary>
        public virtual void SetBody(GameObject bodyObj)
        {
            m_body = bodyObj;
            // Before Start only the reference is kept. After Start the body is parented
            // immediately.
            if (m_canSetupBody) { SetupBody(); }
        }

        /// <summary>Bodyの設定処理（実処理）</summary>
        protected virtual void SetupBody()
        {
            // Resetting the local transform puts the body at BodyParent's origin with no rotation
            // and unit scale.
            m_body.SetActive(true);
            m_body.transform.parent = BodyParent;
            m_body.transform.localPosition = Vector3.zero;
            m_body.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            m_body.transform.localScale = Vector3.one;
        }

        public GameObject GetBody()
        {
            return ( m_body );
        }

        public bool IsUseFilter { get { return (m_filterColor != enFilterColor.Clear); } }
    }
}

/*
 * A belt dialog that closes itself after a delay, on a screen tap, or both, and only while it is
 * the topmost entry in the shared dialog list. Its sprite and panel sizes come from
 * DialogBeltKindAry, at the index given in the settings. When the close sequence finishes, the
 * base class calls OnExecOnCloseAnimFinish, which invokes the optional ClosedEvent.
 */
using System;
using UnityEngine;

namespace PrideRia
{
    /// <summary>
    /// 帯ダイアログクラス
    /// </summary>
    public class AdvancedDialogBelt : AdvancedDialogBase
    {
        /// <summary>
        /// Any settings passed to this dialog must be of this type, because ReflectSettingParams
        /// casts them. By default the dialog closes after 2 seconds and also closes on a tap.
        /// </summary>
        public class DialogBeltSettingParams : DialogBaseSettingParams
        {
            public int DialogBeltTypeIndex;         // DialogKindAryのインデックス値
            public bool IsAutoClose = true;         // 自動クローズの設定
            public bool IsTouchClose = true;        // タッチクローズの設定
            public float DisplayTime = 2f;          // 自動で閉じる際の表示時間
            public DelegateMethodType.DelegateCallback_NoReturnArg0 ClosedEvent;       // クローズ後、即座に呼ばれるコールバック処理
        }

        [Serializable]
        public class DialogBeltType
        {
            public string Brief;
            public int BaseSpriteWidth;
            public int BaseSpriteHeight;
            public Rect PanelRect;
        }

        private DialogBeltSettingParams m_dialogBeltSettingParam;

        /// <summary>
        /// Set in Awake, so DisplayTime counts from creation and includes the open animation.
        /// </summary>
        private float m_beginTime;
        private bool m_isClosed;

        // 全種類のダイアログサイズ
        public DialogBeltType[] DialogBeltKindAry;

        public override void OnAwake()
        {
            DialogType = enDialogType.Belt;

            m_beginTime = Time.time;
            m_isClosed = false;
        }
        public override void OnStart() { }

        public override void OnUpdate()
        {
            // Once Close has been requested, the timer and tap checks stop, so Close is not
            // requested again.
            if (m_isClosed) { return; }

            // 自動クローズ
            if (m_dialogBeltSettingParam.IsAutoClose
                && Time.time - m_beginTime > m_dialogBeltSettingParam.DisplayTime
                && AdvancedDialogBase.s_dialogList[AdvancedDialogBase.s_dialogList.Count - 1].gameObject == gameObject)
            {
                Close();
                m_isClosed = true;
            }

            // タッチクローズ
            if (m_dialogBeltSettingParam.IsTouchClose
                && InputAssist.IsTouchReleaseScreen()
                && AdvancedDialogBase.s_dialogList[AdvancedDialogBase.s_dialogList.Count - 1].gameObject == gameObject)
            {
                Close();
                m_isClosed = true;
            }
        }

        public override void OnExecOnOpenAnimStart() { }
        public override void OnExecOnOpenAnimStartNextFrame() { }
        public override void OnExecOnOpenAnimFinish() { }

        public override void OnExecOnCloseAnimStart() { }
        public override void OnExecOnCloseAnimStartNextFrame() { }
        public override void OnExecOnCloseAnimFinish()
        {
            if (m_dialogBeltSettingParam.ClosedEvent != null) { m_dialogBeltSettingParam.ClosedEvent(); }
        }

        /// <summary>ダイアログサイズなどをダイアログタイプに対応させる処理</summary>
        public override void SetForm()
        {
            UIPanel panel = BodyParent.GetComponent<UIPanel>();

            int kindIdx = m_dialogBeltSettingParam.DialogBeltTypeIndex;
            // The index must fall within DialogBeltKindAry. For example, with 3 entries the valid
            // range is 0 to 2.
            Sys.Assert(0 <= kindIdx && kindIdx < DialogBeltKindAry.Length, "指定したダイアログボックスタイプは定義されていません");

            DialogBeltType kind = DialogBeltKindAry[kindIdx];
            BaseSprite.width = kind.BaseSpriteWidth;
            BaseSprite.height = kind.BaseSpriteHeight;
            panel.SetRect(kind.PanelRect.x, kind.PanelRect.y, kind.PanelRect.width, kind.PanelRect.height);
        }

        /// <summary>ダイアログの表示内容（Body）を設定する処理</summary>
        public override void SetBody(GameObject bodyObj)
        {
            base.SetBody(bodyObj);
        }

        /// <summary>オープン前に渡されてくる各種設定の反映処理</summary>
        protected override void ReflectSettingParams(DialogBaseSettingParams settingParams)
        {
            base.ReflectSettingParams(settingParams);

            // A settings object of any other type throws InvalidCastException here.
            m_dialogBeltSettingParam = (DialogBeltSettingParams)settingParams;
        }

        /// <summary>クローズ</summary>
        public override void Close()
        {
            // Steps up to Display, None included, jump to the close animation, so an open
            // animation still playing is cut short. Later steps ignore the call, so a second Close
            // does nothing.
            if (m_step <= enStep.Display) { m_step = enStep.StartCloseDialogAnim; }
        }
    }
}

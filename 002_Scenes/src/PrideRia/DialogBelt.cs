/*
 * Builds a belt-shaped dialog on top of the base state machine. Settings given before Start pick a
 * size entry from DialogBeltKindAry for SetForm. They also decide whether the belt closes on a
 * timer, on a screen touch release, or both. Either way it closes only while it is the last entry
 * of the shared dialog list. The optional ClosedEvent runs once the base finishes the closing
 * sequence.
 */
using UnityEngine;

//===========================================================
// タッチレスポンスチェックを行う
//===========================================================
namespace PrideRia
{
    public class DialogBelt : DialogBase
    {
        public DialogBelt()
        {}

        public class DialogBeltSettingParams : DialogBaseSettingParams
        {
            public int DialogBeltTypeIndex;
            public bool IsAutoClose     = true;
            public bool IsTouchClose    = true;
            public float DisplayTime    = 2.0f;

			public PrideRia.DelegateMethodType.DelegateCallback_NoReturnArg0 ClosedEvent;
        }

        private DialogBeltSettingParams m_dialogBeltSettingParam;


        /// <summary>
        /// Set in OnAwake, so DisplayTime counts from instantiation and includes the opening
        /// animation.
        /// </summary>
        private float m_beginTime;
        private bool m_isClosed;

        [System.Serializable]
        public class DialogBeltType
        {
            public string Brief;
            public int BaseSpriteWidth;
            public int BaseSpriteHeight;
            public Rect PanelRect;
        };

        public DialogBeltType[] DialogBeltKindAry;

        //=======================================
        // 初期化
        //=======================================
        public override void OnAwake()
        {
            this.DialogType = enDialogType.Belt;

            m_beginTime = Time.time;
            m_isClosed = false;
        }
        public override void OnStart()
        {
        }


        //=======================================
        // 更新
        //=======================================
        public override void OnUpdate()
        {
            // Once a close has been requested, this flag stops further Close calls.
            if ( m_isClosed == true )        return;

            // Example: Awake at 10.0 s with DisplayTime 2.0 closes on the first frame after 12.0 s
            // in which this belt is topmost. If another dialog is stacked on it, the close waits
            // until that dialog leaves the list.
            if ( m_dialogBeltSettingParam.IsAutoClose == true && (Time.time - m_beginTime > m_dialogBeltSettingParam.DisplayTime) &&
                ( DialogBase.s_dialogList[DialogBase.s_dialogList.Count-1].gameObject == this.gameObject ) )
            {
                this.Close();
                m_isClosed = true;
            }

            if ( m_dialogBeltSettingParam.IsTouchClose == true )
            {
                // Touch closing also requires this belt to be topmost, so a tap meant for a dialog
                // above it does not close it.
                if ( InputAssist.IsTouchReleaseScreen() == true &&
                     ( DialogBase.s_dialogList[DialogBase.s_dialogList.Count-1].gameObject == this.gameObject ) )
                {
                    this.Close();
                    m_isClosed = true;
                }
            }
        }


        public override void OnExecOnOpenAnimStart()        {}
        public override void OnExecOnOpenAnimStartNextFrame() {}

        public override void OnExecOnOpenAnimFinish()       {}


        public override void OnExecOnCloseAnimStart()        {}
        public override void OnExecOnCloseAnimStartNextFrame() {}

        public override void OnExecOnCloseAnimFinish()
        {
			if( m_dialogBeltSettingParam.ClosedEvent != null )
			{
				m_dialogBeltSettingParam.ClosedEvent(); // 閉まったときに呼んでほしい処理
			}
		}



        //=======================================
        // 適用するもの
        //=======================================
        public override void SetForm()
        {
            var panel = BodyParent.GetComponent<UIPanel>();

            int kind = m_dialogBeltSettingParam.DialogBeltTypeIndex;

            // DialogBeltTypeIndex must be a valid index into DialogBeltKindAry.
            Sys.Assert( (0 <= kind && kind < DialogBeltKindAry.Length), "指定したダイアログボックスタイプは定義されていません" );

            DialogBeltType dialogBeltType = DialogBeltKindAry[kind];

            this.BaseSprite.width  = dialogBeltType.BaseSpriteWidth;
            this.BaseSprite.height = dialogBeltType.BaseSpriteHeight;

            Rect area = dialogBeltType.PanelRect;
            panel.SetRect( area.x, area.y, area.width, area.height );
        }

        /// <summary>
        /// ウインドウのなかに置くオブジェクトをセットする
        /// </summary>
        public override void SetBody( GameObject bodyObj )
        {
            base.SetBody( bodyObj );
        }




        protected override void ReflectSettingParams( DialogBaseSettingParams settingParams )
        {
            base.ReflectSettingParams( settingParams );

            // Any other settings type fails this explicit cast with an InvalidCastException.
            m_dialogBeltSettingParam = (DialogBeltSettingParams)settingParams;
        }



        public override void Close()
        {
            // Allowed from None through Display, so a close requested during the opening animation
            // switches straight to the closing animation. Later steps are already closing and are
            // left as they are.
            if ( this.Step <= enStep.Display )
            {
                this.m_step = enStep.StartCloseDialogAnim;
            }
        }
    
    }
} // namespace PrideRia

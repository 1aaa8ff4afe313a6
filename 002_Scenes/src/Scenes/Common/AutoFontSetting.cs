/*
 * Replaces the bitmap font of the UILabel on the same GameObject with ResourceManager.iChuFont01
 * when the component starts. If AutoFontSettingDisable disables this component in Awake, Unity
 * skips its Start and the label keeps its own font.
 */
namespace Scenes.Common {
    using UnityEngine;
    using PrideRia;
    using System;

    #region Class

    ///////////////////////////////////////////////////////////////////////////////
    // クラス名 : AutoFontSetting
    // 概要     : 自動的Font設定スクリプト
    ///////////////////////////////////////////////////////////////////////////////
    public class AutoFontSetting : MonoBehaviour
    {

        #region Enum

        /////<summary>
        /////タイプ:FontNameが利用できないフォント
        /////</summary>
        public enum FontType
        {
            ///<summary>
            ///別のフォント
            ///</summary>
            eFont01,
            eFont02,
        }

        #endregion

        #region Variable

        [SerializeField]
        public FontType fontType;

        private UILabel _label;

        #endregion

        #region Unity

        /// <summary>
        /// 初期化
        /// </summary>
        void Awake()
        {
        }

        /// <summary>
        /// 開始
        /// </summary>
        void Start()
        {

            // Needs a UILabel on the same GameObject; without one, _label is null and the
            // assignment below throws.
            _label = GetComponent<UILabel>();


            UIFont font = ResourceManager.iChuFont01;

            // Checks that ResourceManager has a font ready before it replaces the label's own.
            Sys.Assert(font != null, "font is null");

            _label.bitmapFont = font;

        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
        }

        /// <summary>
        /// 開放処理
        /// </summary>
        void OnDestroy()
        {
        }

        #endregion

    }

    #endregion

}

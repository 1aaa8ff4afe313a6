/*
 * Switches off an AutoFontSetting on the same GameObject during Awake, so a label can opt out of
 * the automatic font swap.
 */
namespace Scenes.Common {
    using UnityEngine;

    #region Class

    ///////////////////////////////////////////////////////////////////////////////
    // クラス名 : AutoFontSettingDisable
    // 概要     : 自動的Font設定外すスクリプト
    ///////////////////////////////////////////////////////////////////////////////
    public class AutoFontSettingDisable : MonoBehaviour
    {
        #region Variable

        private AutoFontSetting _autoFontSetting;

        #endregion

        #region Unity
        /// <summary>
        /// 初期化
        /// </summary>
        void Awake()
        {
            // For objects loaded together, every Awake runs before any Start, so disabling here
            // stops AutoFontSetting.Start from running.
            _autoFontSetting = GetComponent<AutoFontSetting>();
            // With no AutoFontSetting present, the component does nothing.
            if (_autoFontSetting != null)
            {
                _autoFontSetting.enabled = false;
            }
        }

        /// <summary>
        /// 開始
        /// </summary>
        void Start()
        {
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

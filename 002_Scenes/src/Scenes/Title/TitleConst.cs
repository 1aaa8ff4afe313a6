using UnityEngine;

namespace Scenes.Title
{
    // Title定数
    public sealed class TitleConst
    {
        /// <summary>
        /// タイトル警告くま - 通常アクセス
        /// </summary>
        static public readonly string kAnchorBottom =
            "UI Root/UICamera/AnchorBottom";

        /// <summary>
        /// Scene paths to the NGUI-style anchor objects under the 2D UI root; changing the
        /// hierarchy needs matching changes here.
        /// </summary>
        static public readonly string kAnchorCenter =
            "UI Root/UICamera/AnchorCenter";

        static public readonly string kAnchorLeft =
            "UI Root/UICamera/AnchorLeft";

        static public readonly string kAnchorLeftBottom =
            "UI Root/UICamera/AnchorLeftBottom";

        static public readonly string kAnchorLeftTop =
            "UI Root/UICamera/AnchorLeftTop";

        static public readonly string kAnchorRight =
            "UI Root/UICamera/AnchorRight";

        static public readonly string kAnchorRightBottom =
            "UI Root/UICamera/AnchorRightBottom";

        static public readonly string kAnchorRightTop =
            "UI Root/UICamera/AnchorRightTop";

        static public readonly string kAnchorTop =
            "UI Root/UICamera/AnchorTop";

        /// <summary>
        /// The same anchors under the 3D UI root. These must stay in step with the 2D list above.
        /// </summary>
        static public readonly string kAnchorBottom3d =
            "UI Root_3D/UICamera/AnchorBottom";

        static public readonly string kAnchorCenter3d =
            "UI Root_3D/UICamera/AnchorCenter";

        static public readonly string kAnchorLeft3d =
            "UI Root_3D/UICamera/AnchorLeft";

        static public readonly string kAnchorLeftBottom3d =
            "UI Root_3D/UICamera/AnchorLeftBottom";

        static public readonly string kAnchorLeftTop3d =
            "UI Root_3D/UICamera/AnchorLeftTop";

        static public readonly string kAnchorRight3d =
            "UI Root_3D/UICamera/AnchorRight";

        static public readonly string kAnchorRightBottom3d =
            "UI Root_3D/UICamera/AnchorRightBottom";

        static public readonly string kAnchorRightTop3d =
            "UI Root_3D/UICamera/AnchorRightTop";

        /// <summary>
        /// Animation state names come in sets of In/Off/On/Out for each title element and must
        /// match the state names in the animator.
        /// </summary>
        static public readonly string kAnchorTop3d =
            "UI Root_3D/UICamera/AnchorTop";

        /// <summary>
        /// タイトル警告くま - 警告くま - 登場
        /// </summary>
        static public readonly string kTitleWarningkumaIn =
            "Warning_In";

        /// <summary>
        /// タイトル警告くま - 警告くま - 非表示待機
        /// </summary>
        static public readonly string kTitleWarningkumaOff =
            "Warning_Off";

        /// <summary>
        /// タイトル警告くま - 警告くま - 表示
        /// </summary>
        static public readonly string kTitleWarningkumaOn =
            "Warning_On";

        /// <summary>
        /// タイトル警告くま - 警告くま - 退場
        /// </summary>
        static public readonly string kTitleWarningkumaOut =
            "Warning_Out";

        /// <summary>
        /// タイトル警告くま - TouchScreen - 登場
        /// </summary>
        static public readonly string kTitleTouchIn =
            "Touch_In";

        /// <summary>
        /// タイトル警告くま - TouchScreen - 非表示待機
        /// </summary>
        static public readonly string kTitleTouchOff =
            "Touch_Off";

        /// <summary>
        /// タイトル警告くま - TouchScreen - 表示
        /// </summary>
        static public readonly string kTitleTouchOn =
            "Touch_On";

        /// <summary>
        /// タイトル警告くま - TouchScreen - 退場
        /// </summary>
        static public readonly string kTitleTouchOut =
            "Touch_Out";

        /// <summary>
        /// タイトル警告くま - Info - 登場
        /// </summary>
        static public readonly string kTitleInfoIn =
            "Info_In";

        /// <summary>
        /// タイトル警告くま - Info - 非表示待機
        /// </summary>
        static public readonly string kTitleInfoOff =
            "Info_Off";

        /// <summary>
        /// タイトル警告くま - Info - 表示
        /// </summary>
        static public readonly string kTitleInfoOn =
            "Info_On";

        /// <summary>
        /// タイトル警告くま - Info - 退場
        /// </summary>
        static public readonly string kTitleInfoOut =
            "Info_Out";

        /// <summary>
        /// タイトル警告くま - 警告テキスト - 登場
        /// </summary>
        static public readonly string kTitleWarningTxtIn =
            "Warning_In";

        /// <summary>
        /// タイトル警告くま - 警告テキスト - 非表示待機
        /// </summary>
        static public readonly string kTitleWarningTxtOff =
            "Warning_Off";

        /// <summary>
        /// タイトル警告くま - 警告テキスト - 表示
        /// </summary>
        static public readonly string kTitleWarningTxtOn =
            "Warning_On";

        /// <summary>
        /// タイトル警告くま - 警告テキスト - 退場
        /// </summary>
        static public readonly string kTitleWarningTxtOut =
            "Warning_Out";

        /// <summary>
        /// タイトル警告くま - ロゴ - 登場
        /// </summary>
        static public readonly string kTitleLogoIn =
            "Logo_In";

        /// <summary>
        /// タイトル警告くま - ロゴ - 非表示待機
        /// </summary>
        static public readonly string kTitleLogoOff =
            "Logo_Off";

        /// <summary>
        /// タイトル警告くま - ロゴ - 表示
        /// </summary>
        static public readonly string kTitleLogoOn =
            "Logo_On";

        /// <summary>
        /// タイトル警告くま - ロゴ - 退場
        /// </summary>
        static public readonly string kTitleLogoOut =
            "Logo_Out";

        /// <summary>
        /// タイトル警告くま - 背景 - 登場
        /// </summary>
        static public readonly string kTitleBgIn =
            "Bg_In";

        /// <summary>
        /// タイトル警告くま - 背景 - 非表示待機
        /// </summary>
        static public readonly string kTitleBgOff =
            "Bg_Off";

        /// <summary>
        /// タイトル警告くま - 背景 - 表示
        /// </summary>
        static public readonly string kTitleBgOn =
            "Bg_On";

        /// <summary>
        /// タイトル警告くま - 背景 - 退場
        /// </summary>
        static public readonly string kTitleBgOut =
            "Bg_Out";

        /// <summary>
        /// タイトル警告くま - 星パーティクル登場
        /// </summary>
        static public readonly string kTitleStarIn =
            "Title_Star_In";

        /// <summary>
        /// タイトル警告くま - 星パーティクル非表示待機
        /// </summary>
        static public readonly string kTitleStarOff =
            "Title_Star_Off";

        /// <summary>
        /// TouchScreen表示までの秒
        /// </summary>
        public const float kWarningTime =
            8000.00f / 1000.00f;
    }

}

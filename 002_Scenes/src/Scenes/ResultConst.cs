/// <summary>
/// リザルトの定数
/// </summary>

namespace Scenes
{
	namespace Menu
	{
		namespace SubMenu
		{
			namespace Result
			{
				/// <summary>
				/// Every member is nested in this static class, so callers write
				/// ResultConst.windowStatus and similar.
				/// </summary>
				public static class ResultConst
				{
					/// <summary>
					/// 好感度ウインドウステータス
					/// </summary>
					public enum windowStatus
					{
						kNone	= 0, // 動作なし
						kInit		, // 初期化
						kOpen		, // 開く演出
						kNext		, // 次へ
						kResult		, // 結果
						kSuccess	, // 成功
						kFailed		, // 失敗
					}

					/// <summary>
					/// 好感度進行ステータス
					/// </summary>
					public enum favorable
					{
						kPre	= 0,	// 前演出有り
						kDispFavo,		// 好感度UP表示
						kOpenStory,		// シナリオ解禁
						kWait,			// 待ち
						kNone,			// なし
					}

					/// <summary>
					/// 好感度構造体のキー
					/// </summary>
					public enum favoKey
					{
						kCardId = 0,
						kCardKind,
						kCardElement,
						kCardLeader,
						kGetFavo,
						kCurrentFavo,
						kPastFavo,
						kCurrentOpenFavo,
						kNextOpenFavo,
						kCurrentTitle,
						kPastTitle,
					}

					/// <summary>
					/// 好感度ウインドウの子オブジェクト名前
					/// </summary>
					public enum favoMember{
						/// <summary>
						/// The values match the child order 0 to 6, so a child can be looked up by
						/// its integer value.
						/// </summary>
						kHeart2 = 0,
						kHeart3 = 1,
						kHeart4 = 2,
						kGage = 3,
						kObjNew = 4,
						kObjUp = 5,
						kObjOpen = 6,
					}
				}
			} // Result
		} // SubMenu
	} // Menu
} // Scenes

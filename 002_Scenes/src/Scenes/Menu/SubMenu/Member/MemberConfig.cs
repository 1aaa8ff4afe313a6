namespace Scenes.Menu.SubMenu.Member
{
	/// <summary>
	/// メンバー画面の共通定義
	/// </summary>
	public static class MemberConfig
	{
		/// <summary>
		/// 一覧を閉じた後の画面（MemberSC.viewChangeProcessへ渡す値）
		/// </summary>
		public enum kAction
		{
			kLessonCardTarget = 1,		// 教習画面
			kCharaKanri = 3,			// トップ（キャラ管理）へ戻る
		}

		/// <summary>
		/// MemberScrollViewList._actionClassListの番号
		/// </summary>
		public enum kButtonActionClass
		{
			extraction = 4,				// 絞り込みウィンドウ
			sortToggle = 5,				// 並び順切替
		}
	}

	/// <summary>
	/// 教習一覧のステップ（MemberLesson.ValueClass.step）
	/// </summary>
	public enum LessonProcess
	{
		kSelect = 0,					// 教習するカードの選択
		kTarget = 2,					// 素材カードの選択
	}

	/// <summary>
	/// 一覧のソート番号（SortManagerのkCom_*と同じ値）。レベル表示のGraduateMax*はこの一覧のソートに無い
	/// </summary>
	public enum LessonSortType
	{
		kRarity = 1,
		kLevelDown = 2,
		kType = 3,
		kPlan = 4,						// Wild
		kPopular = 5,					// Pop
		kAllRound = 6,					// Cool
		kPhysical = 7,					// HP
		kSkill = 8,
		kIntimacy = 9,
		kSchoolYear = 10,				// Group
		kGraduateMaxLevelUp = 13,
		kGraduateMaxLevelDown = 14,
	}

	/// <summary>
	/// 絞り込みタブの表示段階（タブ番号と同じ：素材タブは2、全てタブは3）
	/// </summary>
	public enum ListMemberProcess
	{
		kMaterial = 2,
		kAll = 3,
	}

	/// <summary>
	/// 教習画面のボタン種別（MemberLesson.ClickActionのtype）
	/// </summary>
	public enum ModeButtonType
	{
		Back = 1,						// 素材の解除
		ViewChange = 3,					// 育成
	}

	public static class iChuCommon
	{
		public static class MemberSuportSortWindow
		{
			/// <summary>
			/// アルバムのソート番号（MemberScrollViewListAlbum.SetSortのcase）
			/// </summary>
			public enum sortType
			{
				id,
				rarity,
				intimacy,
				elementsLovely,
				elementscCool,
				elementsPop,
				winner,
				get,
			}
		}
	}
}

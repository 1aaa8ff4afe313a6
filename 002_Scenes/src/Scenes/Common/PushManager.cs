namespace Scenes.Common
{
	/// <summary>
	/// Push and review-request state: the limits the server sends (GM_REVIEW_SETTING) and the flags
	/// of this run. Until the server sends limits they are 0, so no review is asked for.
	/// </summary>
	public static class PushManager
	{
		/// <summary>
		/// 起動系抽選の制限 (launches counted before a review is asked for)
		/// </summary>
		public static uint gwBootMaxCount;

		/// <summary>
		/// 抽選回数の制限 (times a review is asked for at most)
		/// </summary>
		public static uint gwDrawMaxCount;

		/// <summary>
		/// This run's launch is already counted.
		/// </summary>
		public static bool gwBootAddFlg;

		/// <summary>
		/// The growth data was missing at the title, so no review is asked for in this run.
		/// </summary>
		public static bool gwGrowthErrorFlg;
	}
}

namespace Common.Define
{
	/// <summary>
	/// 常駐SEのキュー名（ResidentCueManager.commonSePlay）
	/// </summary>
	public static class SOUND_COMMON
	{
		public const string PURCHASE = "PURCHASE";		// 購入完了
	}
}

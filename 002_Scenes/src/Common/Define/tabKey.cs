namespace Common.Define
{
	/// <summary>
	/// カード詳細のタブ番号（SetTabBtn が 1 と 2 を切り替える）
	/// </summary>
	public enum tabKey
	{
		PROFILE = 1,
		CARDSTATUS = 2
	}
}

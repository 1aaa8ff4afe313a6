namespace Common.Define
{
	/// <summary>
	/// フレンド承認状態（FriendListInfoData.friend_status の値）。1 がフレンド。
	/// </summary>
	public enum FriendStatusType
	{
		NONE,
		FRIEND,
		APPLY,
		WAIT,
		REJECT
	}
}

/// <summary>
/// メニュー移動の列挙型
/// </summary>


namespace AnimationOrTween
{
	/// <summary>
	/// Reverse and Forward are -1 and 1, so they differ only in sign, with Toggle at 0.
	/// </summary>
	public enum Direction
	{
		Reverse = -1, // 反対に再生
		Toggle = 0, // 現状に合わせて逆振る舞い
		Forward = 1, // 指定した振る舞い
	}

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	public enum EnableCondition
	{
		DoNothing = 0, // そのままで
		EnableThenPlay = 1, // 有効にしてから
		IgnoreDisabledState = 2, // 無視して
	}

	public enum DisableCondition
	{
		/// <summary>
		/// These use the same numbers as Direction: -1 pairs with Reverse, 1 with Forward, and 0
		/// never disables.
		/// </summary>
		DisableAfterReverse = -1, // Reverse後に無効に
		DoNotDisable = 0, // 無効にならない
		DisableAfterForward = 1, // Forward後に無効に
	}
}

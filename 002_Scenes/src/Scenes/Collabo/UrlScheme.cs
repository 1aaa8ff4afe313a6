// Stand-in for the native URL-scheme bridge that opens the collaboration partner's app; no other app is here, so the request is only logged.

/// <summary>
/// URLSchemeで外部アプリを開くブリッジ.
/// </summary>
public static class UrlScheme
{
	/// <summary>
	/// コラボ先のアプリを開く.
	/// </summary>
	public static void openAppHandlerCollabo()
	{
		PrideRia.Sys.Log("UrlScheme:openAppHandlerCollabo");
	}
}

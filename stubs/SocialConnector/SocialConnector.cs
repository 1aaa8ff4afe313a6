// Stand-in for the SocialConnector plug-in: the device's share sheet, not rebuilt. It keeps everything it was asked to share.
using System.Collections.Generic;

public static class SocialConnector
{
	/// <summary>Every Share call (url and image path null when not given), oldest first.</summary>
	public static readonly List<(string text, string url, string textureUrl)> shares = new List<(string text, string url, string textureUrl)>();

	public static void Share(string text, string url = null, string textureUrl = null)
	{
		shares.Add((text, url, textureUrl));
	}
}

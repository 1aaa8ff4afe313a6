// Stand-in for the Lobi SDK: the game community service, not rebuilt. It keeps the name of every request it was asked for.
using System.Collections.Generic;

public static class Lobi
{
	/// <summary>The name of every request made so far, oldest first.</summary>
	public static readonly List<string> requests = new List<string>();

	/// <summary>Opens the official community.</summary>
	public static void officialCommunityHandler()
	{
		requests.Add("officialCommunityHandler");
	}
}

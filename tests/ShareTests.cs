/*
 * Checks that a scout share passes its text, an empty second value and the cached result image
 * path to the share sheet, while a ranking share passes only its text.
 */
using Scenes.Common;
using UnityEngine;
using Xunit;

public class ShareTests
{
	[Fact]
	public void SharesHandTheTextAndTheScoutImageToTheShareSheet()
	{
		Game.Start();
		// Cleared first so that shares recorded by earlier tests don't count toward the two
		// expected below.
		SocialConnector.shares.Clear();
		bool ended = false;
		ShareManager.scoutShare("scout", () => ended = true);
		ShareManager.rankingShare("ranking");
		// The scout share ends through its callback, so the wait needs both that callback and two
		// recorded shares.
		Assert.True(Game.RunUntil(() => ended && SocialConnector.shares.Count == 2));
		Assert.Contains(("scout", "", Application.temporaryCachePath + "/scoreResult.jpg"), SocialConnector.shares);
		Assert.Contains(("ranking", null, null), SocialConnector.shares);
	}
}

/*
 * Picks the games client by runtime: a dummy client inside the Unity editor, otherwise the Android
 * client.
 */
namespace GooglePlayGames
{
    using GooglePlayGames.Android;
    using GooglePlayGames.BasicApi;
    using UnityEngine;

    internal class PlayGamesClientFactory
    {
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            if (Application.isEditor)
            {
                return new DummyClient();
            }

            return new AndroidClient();
        }
    }
}

// Stand-in for the Google Play Games plug-in's client types (GooglePlayGames.BasicApi and .Android) that the copied factory names: sign-in and games services, not rebuilt; the clients hold nothing and do nothing.
namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
	}

	/// <summary>The client off the device.</summary>
	public class DummyClient : IPlayGamesClient
	{
	}
}

namespace GooglePlayGames.Android
{
	/// <summary>The client on an Android device.</summary>
	public class AndroidClient : GooglePlayGames.BasicApi.IPlayGamesClient
	{
	}
}

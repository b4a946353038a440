// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): a sign-in service that is not reachable here.
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		/// <summary>
		/// No sign-in happens in this stub, so this always returns an empty string rather than a
		/// server auth code.
		/// </summary>
		public string GetServerAuthCode()
		{
			return "";
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder AddOauthScope(string scope)
			{
				return this;
			}

			public Builder RequestServerAuthCode(bool forceRefresh)
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

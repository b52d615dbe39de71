// Stand-in for the Google Play Games plugin (GooglePlayGames.BasicApi.PlayGamesClientConfiguration):
// a plain replacement so the game's scripts run without Play services. The stand-in's saved games
// are always on, so the configuration holds nothing.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		PlayGamesClientConfiguration()
		{
		}

		public class Builder
		{
			public Builder EnableSavedGames()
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

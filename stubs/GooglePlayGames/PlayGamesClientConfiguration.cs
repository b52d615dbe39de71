// Stand-in for the Google Play Games plugin (GooglePlayGames.BasicApi.PlayGamesClientConfiguration):
// a plain replacement so the game's scripts run without Play services.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		internal readonly bool savedGamesEnabled;

		PlayGamesClientConfiguration(bool savedGamesEnabled)
		{
			this.savedGamesEnabled = savedGamesEnabled;
		}

		public class Builder
		{
			bool savedGames;

			public Builder EnableSavedGames()
			{
				savedGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration(savedGames);
			}
		}
	}
}

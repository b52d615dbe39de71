// Stand-in for the Google Play Games plugin's saved games (GooglePlayGames.BasicApi.SavedGame): a
// plain replacement so the game's scripts run without Play services. Saves are kept in memory for
// the run (PlayGamesTestControl.Saves); every call answers at once through its callback, and
// fails while the player is not signed in.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success,
		AuthenticationError
	}

	public enum SelectUIStatus
	{
		SavedGameSelected,
		UserClosedUI
	}

	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime
	}

	public interface ISavedGameMetadata
	{
		string Filename { get; }
	}

	// Nothing reads a save's description or played time, so the update keeps neither.
	public class SavedGameMetadataUpdate
	{
		public class Builder
		{
			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
			{
				return this;
			}

			public Builder WithUpdatedDescription(string newDescription)
			{
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate();
			}
		}
	}

	public interface ISavedGameClient
	{
		// The source is the game's own GooglePlayGames.BasicApi.DataSource (declared in src, which
		// the stand-ins cannot name); the stand-in has one store, so it does not change the answer.
		void OpenWithAutomaticConflictResolution(string filename, Enum source,
			ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
			byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
			bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
	}

	class SavedGameMetadata : ISavedGameMetadata
	{
		public string Filename { get; private set; }

		internal SavedGameMetadata(string filename)
		{
			Filename = filename;
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi.SavedGame;

	class SavedGameClient : ISavedGameClient
	{
		readonly PlayGamesPlatform platform;

		internal SavedGameClient(PlayGamesPlatform platform)
		{
			this.platform = platform;
		}

		// Opens the named save, or creates it empty.
		public void OpenWithAutomaticConflictResolution(string filename, Enum source,
			ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!platform.signedIn)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			if (!PlayGamesTestControl.Saves.ContainsKey(filename))
				PlayGamesTestControl.Saves[filename] = new byte[0];
			callback(SavedGameRequestStatus.Success, PlayGamesTestControl.MetadataOf(filename));
		}

		// Stores a copy of the bytes under the save's name.
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
			byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!platform.signedIn)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			PlayGamesTestControl.Saves[metadata.Filename] = (byte[])updatedBinaryData.Clone();
			callback(SavedGameRequestStatus.Success, PlayGamesTestControl.MetadataOf(metadata.Filename));
		}

		// Answers a copy of the stored bytes (empty for a save never written).
		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (!platform.signedIn)
			{
				completedCallback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			byte[] data;
			if (!PlayGamesTestControl.Saves.TryGetValue(metadata.Filename, out data))
				data = new byte[0];
			completedCallback(SavedGameRequestStatus.Success, (byte[])data.Clone());
		}

		// The player picks the first existing save; with none (or not signed in) the screen is
		// closed.
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
			bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			if (platform.signedIn)
			{
				foreach (string name in PlayGamesTestControl.Saves.Keys)
				{
					callback(SelectUIStatus.SavedGameSelected, PlayGamesTestControl.MetadataOf(name));
					return;
				}
			}
			callback(SelectUIStatus.UserClosedUI, null);
		}
	}
}

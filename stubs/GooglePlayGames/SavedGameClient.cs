// Stand-in for the Google Play Games saved-games client: each save is a file in the "savedgames" subfolder
// of the PlayerPrefs folder; every call answers at once through its callback.
using System;
using System.IO;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public class SavedGameMetadata
    {
        public string Filename { get; }
        public bool IsOpen { get; }

        public SavedGameMetadata(string filename, bool isOpen)
        {
            Filename = filename;
            IsOpen = isOpen;
        }
    }

    public class SavedGameClient
    {
        private readonly PlayGamesPlatform platform;

        internal SavedGameClient(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        private static string PathOf(SavedGameMetadata metadata) => Path.Combine(UnityEngine.PlayerPrefs.Folder, "savedgames", metadata.Filename);

        // NotAuthorized unless saved games may be used; InternalError for a closed or missing metadata.
        private ResponseStatus Check(SavedGameMetadata metadata)
        {
            if (!platform.SavedGamesAllowed)
                return ResponseStatus.NotAuthorized;
            return metadata != null && metadata.IsOpen ? ResponseStatus.Success : ResponseStatus.InternalError;
        }

        public void OpenWithAutomaticConflictResolution(string filename, Action<ResponseStatus, SavedGameMetadata> callback)
        {
            if (!platform.SavedGamesAllowed)
                callback(ResponseStatus.NotAuthorized, null);
            else
                callback(ResponseStatus.Success, new SavedGameMetadata(filename, true));
        }

        // A save never written reads as no bytes.
        public void ReadBinaryData(SavedGameMetadata metadata, Action<ResponseStatus, byte[]> callback)
        {
            ResponseStatus status = Check(metadata);
            if (status != ResponseStatus.Success)
                callback(status, null);
            else
                callback(status, File.Exists(PathOf(metadata)) ? File.ReadAllBytes(PathOf(metadata)) : new byte[0]);
        }

        // Writes the data; the answered metadata is closed, as after a commit.
        public void CommitUpdate(SavedGameMetadata metadata, byte[] data, Action<ResponseStatus, SavedGameMetadata> callback)
        {
            ResponseStatus status = Check(metadata);
            if (status != ResponseStatus.Success)
            {
                callback(status, null);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(metadata)));
            File.WriteAllBytes(PathOf(metadata), data ?? new byte[0]);
            callback(status, new SavedGameMetadata(metadata.Filename, false));
        }
    }
}

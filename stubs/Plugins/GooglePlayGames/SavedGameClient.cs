// Stand-in for the Google Play Games plug-in's saved games (cloud save). The bytes are kept in a file
// <filename>.cloud in Application.persistentDataPath; the signed-in player is required.
using System;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success, TimeoutError, InternalError, AuthenticationError, BadInputError }

	public class SavedGameClient
	{
		readonly ILocalUser user;

		public SavedGameClient(ILocalUser user) { this.user = user; }

		static string PathOf(string filename)
		{
			return Path.Combine(UnityEngine.Application.persistentDataPath, filename + ".cloud");
		}

		/// <summary>
		/// Takes a file name and writes a local file, calling back before returning, unlike Google
		/// Play Games, whose CommitUpdate takes opened game metadata and uploads to cloud storage.
		/// </summary>
		public void CommitUpdate(string filename, byte[] data, Action<SavedGameRequestStatus> callback)
		{
			SavedGameRequestStatus status = SavedGameRequestStatus.Success;
			if (!user.authenticated) status = SavedGameRequestStatus.AuthenticationError;
			else if (string.IsNullOrEmpty(filename) || data == null) status = SavedGameRequestStatus.BadInputError;
			else
			{
				Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
				File.WriteAllBytes(PathOf(filename), data);
				Console.WriteLine("[cloud] saved " + filename + " (" + data.Length + " bytes)");
			}
			if (callback != null) callback(status);
		}

		public void ReadBinaryData(string filename, Action<SavedGameRequestStatus, byte[]> callback)
		{
			SavedGameRequestStatus status = SavedGameRequestStatus.Success;
			byte[] data = null;
			if (!user.authenticated) status = SavedGameRequestStatus.AuthenticationError;
			else if (string.IsNullOrEmpty(filename) || !File.Exists(PathOf(filename))) status = SavedGameRequestStatus.BadInputError;
			else
			{
				data = File.ReadAllBytes(PathOf(filename));
				Console.WriteLine("[cloud] loaded " + filename + " (" + data.Length + " bytes)");
			}
			if (callback != null) callback(status, data);
		}
	}
}

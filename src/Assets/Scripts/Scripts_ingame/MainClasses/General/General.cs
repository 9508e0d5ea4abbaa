/*
 * Each file method first turns its name into a full path with GetPath. Reading a missing file
 * gives null, and removing one does nothing.
 */
using UnityEngine;
using System.IO;

namespace Tools
{
	// Logging and the small files the game keeps under Application.persistentDataPath.
	public static class General
	{
		public static void DebugLog(string message)
		{
			Debug.Log(message);
		}

		public static string ReadFile(string name)
		{
			string path = GetPath(name);
			if (!File.Exists(path))
			{
				return null;
			}
			return File.ReadAllText(path);
		}

		public static void WriteFile(string name, string data, bool append)
		{
			string path = GetPath(name);
			// Creates any missing parent folders first, so a name with subfolders can be written.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			if (append)
			{
				File.AppendAllText(path, data);
			}
			else
			{
				File.WriteAllText(path, data);
			}
		}

		public static void RemoveAFile(string name)
		{
			string path = GetPath(name);
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		private static string GetPath(string name)
		{
			return Path.Combine(Application.persistentDataPath, name);
		}
	}
}

// Stand-in for UnityEngine.Application, Time, Screen, Debug, RuntimePlatform and UnityException (Unity 4 API).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		// Settable so that the start can run the game as the Android player.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; } = "";
		public static int targetFrameRate { get; set; } = -1;

		// The last URL the game asked the system to open (nothing is opened).
		public static string lastOpenedURL { get; private set; }

		// Deferred to the end of the current frame; outside a frame, at once.
		public static void LoadLevel(string name)
		{
			PlayerLoop.LoadLevel(name);
		}

		internal static void SetLoadedLevel(int index, string name)
		{
			loadedLevel = index;
			loadedLevelName = name;
		}

		// The folder named by MOTM_DATA_PATH, else ./MotMData.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("MOTM_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Directory.GetCurrentDirectory(), "MotMData");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
		}

		internal static void Reset()
		{
			loadedLevel = 0;
			loadedLevelName = "";
			lastOpenedURL = null;
		}
	}

	public static class Time
	{
		internal static double s_Time;
		internal static int s_FrameCount;
		static float s_DeltaTime;
		static float s_UnscaledDeltaTime;
		static float s_TimeScale = 1f;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float dt)
		{
			s_UnscaledDeltaTime = dt;
			s_DeltaTime = dt * s_TimeScale;
			s_Time += s_DeltaTime;
			s_FrameCount++;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_FrameCount = 0;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_TimeScale = 1f;
		}
	}

	public static class Screen
	{
		static int s_Width = 1024;
		static int s_Height = 768;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }

		/// <summary>
		/// The fullscreen argument is ignored. The width and height are only stored, starting at
		/// 1024 by 768, and Screen.width and height report them back, whereas Unity's report the
		/// real display.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}
	}

	// Unity's console: here Console.Error.
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
		}
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}

		public UnityException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}

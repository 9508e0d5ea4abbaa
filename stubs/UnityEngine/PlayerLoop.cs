// Stand-in for Unity's player loop: the frame (Start, Update, coroutines, Invoke, LateUpdate, destruction, level load), driven by the start and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		sealed class Level
		{
			internal int buildIndex;
			internal Action build;
		}

		static readonly Dictionary<string, Level> s_Levels = new Dictionary<string, Level>();
		static readonly List<Exception> s_Exceptions = new List<Exception>();
		static string s_PendingLevel;
		static bool s_InFrame;

		// Every exception thrown by a script's message, Update, coroutine or Invoke, in order.
		public static List<Exception> Exceptions { get { return s_Exceptions; } }

		// The level table: Application.LoadLevel(name) destroys what is not kept, runs build and sends OnLevelWasLoaded(buildIndex).
		public static void AddLevel(string name, int buildIndex, Action build)
		{
			Level level = new Level();
			level.buildIndex = buildIndex;
			level.build = build;
			s_Levels[name] = level;
		}

		// Destroys every object and clears time, exceptions, input and a pending level load (the level table stays).
		public static void Reset()
		{
			Scene.Clear();
			Resources.Clear();
			Time.Reset();
			Input.Reset();
			s_Exceptions.Clear();
			s_PendingLevel = null;
			s_InFrame = false;
			Application.Reset();
		}

		// One frame of dt unscaled seconds.
		public static void Step(float dt = 1f / 30f)
		{
			Step(dt, null);
		}

		// One frame in which the touch messages of events are delivered before Update, as NGUI's and Unity's input does.
		public static void Step(float dt, Action events)
		{
			if (s_InFrame)
			{
				throw new InvalidOperationException("PlayerLoop.Step called from inside a frame.");
			}
			s_InFrame = true;
			try
			{
				Time.Advance(dt);
				Input.BeginFrame();
				foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
				{
					if (!mb.m_Started && mb.m_Awoken && IsRunning(mb))
					{
						Scene.CallStart(mb);
					}
				}
				if (events != null)
				{
					events();
				}
				foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
				{
					if (mb.m_Started && IsRunning(mb))
					{
						Scene.SendTo(mb, "Update");
					}
				}
				Coroutines.Tick();
				Coroutines.TickInvokes();
				foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
				{
					if (mb.m_Started && IsRunning(mb))
					{
						Scene.SendTo(mb, "LateUpdate");
					}
				}
				Scene.FlushDestroyed();
				Input.EndFrame();
				if (s_PendingLevel != null)
				{
					string level = s_PendingLevel;
					s_PendingLevel = null;
					LoadLevelNow(level);
				}
			}
			finally
			{
				s_InFrame = false;
			}
		}

		// Steps until that much unscaled time has passed.
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			double elapsed = 0;
			while (elapsed < seconds - 1E-06)
			{
				Step(dt);
				elapsed += dt;
			}
		}

		static bool IsRunning(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
		}

		internal static void Report(Exception e)
		{
			Debug.LogException(e);
			s_Exceptions.Add(e);
		}

		// Inside a frame the load waits for the frame's end, as Unity's LoadLevel does; outside one it happens at once.
		internal static void LoadLevel(string name)
		{
			if (s_InFrame)
			{
				s_PendingLevel = name;
			}
			else
			{
				s_InFrame = true;
				try
				{
					LoadLevelNow(name);
				}
				finally
				{
					s_InFrame = false;
				}
			}
		}

		static void LoadLevelNow(string name)
		{
			Level level;
			if (name == null || !s_Levels.TryGetValue(name, out level))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Scene.DestroyForLoad();
			Application.SetLoadedLevel(level.buildIndex, name);
			Scene.s_Loading++;
			try
			{
				level.build();
			}
			catch (Exception e)
			{
				Report(e);
			}
			finally
			{
				Scene.s_Loading--;
			}
			Scene.WakeAll();
			foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
			{
				if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
				{
					Scene.SendTo(mb, "OnLevelWasLoaded", level.buildIndex, true);
				}
			}
			Scene.FlushDestroyed();
		}
	}
}

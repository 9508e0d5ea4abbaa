// Stand-in for the Unity player on a device: starts the game-server stand-in, loads the first level and feeds touches (commands) to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace UnityPlayer
{
	// What `dotnet run --project stubs/UnityPlayer` does, for the tests to drive the same way: Start, Command per line, Stop.
	public class Game
	{
		const int StartFrames = 10;
		const int DragFrames = 6;

		GameServer m_Server;
		int m_ExceptionsSeen;

		public int ServerPort { get; private set; }
		public bool Quit { get; private set; }

		// Starts the game-server stand-in on a free loopback port with that data folder, points the game's server link at it,
		// runs the game as the Android player, loads PlayerLogin and runs a few frames. Returns what was printed.
		public string Start(string serverDataDir)
		{
			PlayerLoop.Reset();
			m_ExceptionsSeen = 0;
			Quit = false;
			m_Server = new GameServer(serverDataDir);
			ServerPort = m_Server.Start(0);
			Environment.SetEnvironmentVariable("MOTM_SERVER_HOST", "127.0.0.1:" + ServerPort);
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("MOTM_DATA_PATH")))
			{
				Environment.SetEnvironmentVariable("MOTM_DATA_PATH", Path.GetFullPath("MotMData"));
			}
			Application.platform = RuntimePlatform.Android;
			Levels.Register();

			StringBuilder output = new StringBuilder();
			Guard(output, () =>
			{
				Application.LoadLevel("PlayerLogin");
				for (int i = 0; i < StartFrames; i++)
				{
					PlayerLoop.Step();
				}
			});
			return output.ToString();
		}

		public void Stop()
		{
			if (m_Server != null)
			{
				m_Server.Stop();
				m_Server = null;
			}
		}

		// Reads commands until quit or the end of the input, writing what each prints.
		public void Run(TextReader input, TextWriter output)
		{
			string line;
			while (!Quit && (line = input.ReadLine()) != null)
			{
				// The echo goes out first, so that what the engine logs while the command runs comes after it.
				output.Write(Echo(line));
				output.Flush();
				output.Write(Execute(line));
				output.Flush();
			}
		}

		// Runs one command line: echoed as "> command", then its output, one frame, and every new exception of the game.
		public string Command(string line)
		{
			return Echo(line) + Execute(line);
		}

		static bool IsCommand(string text)
		{
			return text.Length > 0 && !text.StartsWith("#");
		}

		static string Echo(string line)
		{
			string text = line.Trim();
			return IsCommand(text) ? "> " + text + "\n" : string.Empty;
		}

		string Execute(string line)
		{
			string text = line.Trim();
			if (!IsCommand(text))
			{
				return string.Empty;
			}
			StringBuilder output = new StringBuilder();
			string rest;
			string verb = FirstToken(text, out rest).ToLowerInvariant();
			if (verb == "quit")
			{
				Quit = true;
				Stop();
				return output.ToString();
			}
			Guard(output, () =>
			{
				switch (verb)
				{
				case "press":
					Press(rest, output);
					break;
				case "tap":
					Tap(rest, output);
					break;
				case "drag":
					Drag(rest, output);
					break;
				case "type":
					TypeText(rest, output);
					break;
				case "wait":
					Wait(rest, output);
					break;
				case "show":
					Show(rest, output);
					break;
				case "level":
					Level(rest, output);
					break;
				default:
					output.Append("unknown command: ").Append(verb).Append('\n');
					break;
				}
				PlayerLoop.Step();
			});
			return output.ToString();
		}

		// ---- commands ----

		// The frame in which a touch's messages are delivered, inside the frame as Unity's input is.
		const float Frame = 1f / 30f;

		// NGUI's touch on a button: OnPress(true), a frame, OnPress(false), OnClick.
		void Press(string args, StringBuilder output)
		{
			GameObject go = Target("press", args, output);
			if (go == null)
			{
				return;
			}
			PlayerLoop.Step(Frame, delegate { go.SendMessage("OnPress", true); });
			PlayerLoop.Step(Frame, delegate { go.SendMessage("OnPress", false); go.SendMessage("OnClick"); });
		}

		// A touch on a 3D object with a collider: OnMouseDown, a frame, OnMouseUp, OnMouseUpAsButton.
		void Tap(string args, StringBuilder output)
		{
			GameObject go = Target("tap", args, output);
			if (go == null)
			{
				return;
			}
			PlayerLoop.Step(Frame, delegate { go.SendMessage("OnMouseDown"); });
			PlayerLoop.Step(Frame, delegate { go.SendMessage("OnMouseUp"); go.SendMessage("OnMouseUpAsButton"); });
		}

		// The pointer goes down on FROM, moves over a few frames (first over FROM, then over TO) and is released on TO:
		// Input and Physics.Raycast report it; NGUI's messages go as UICamera sends them (OnPress, OnDrag to FROM, OnDrop to TO).
		void Drag(string args, StringBuilder output)
		{
			List<string> names = Tokens(args);
			if (names.Count != 2)
			{
				output.Append("drag: FROM and TO expected (quote a name with spaces)\n");
				return;
			}
			float[] across = new float[2];
			GameObject from = FindActive(PointOn(names[0], out across[0]));
			GameObject to = FindActive(PointOn(names[1], out across[1]));
			if (from == null || to == null)
			{
				output.Append("drag: no active object ").Append(from == null ? names[0] : names[1]).Append('\n');
				return;
			}
			if (!Touchable(from, "drag", output))
			{
				return;
			}
			// Nothing is drawn: an object's screen position is its world x, y in pixels (kept apart, so that the pointer moves).
			Vector3 start = ScreenPoint(from, across[0]);
			Vector3 end = ScreenPoint(to, across[1]);
			if (Vector3.Distance(start, end) < 1f)
			{
				end.x += 10f;
			}
			Input.SetPointer(start, from);
			Input.SetButton(true);
			PlayerLoop.Step(Frame, delegate { from.SendMessage("OnPress", true); });
			Vector3 last = start;
			for (int i = 1; i <= DragFrames; i++)
			{
				Vector3 position = Vector3.Lerp(start, end, (float)i / (DragFrames + 1));
				Input.SetPointer(position, i <= DragFrames / 2 ? from : to);
				Vector2 delta = new Vector2(position.x - last.x, position.y - last.y);
				last = position;
				PlayerLoop.Step(Frame, delegate { from.SendMessage("OnDrag", delta); });
			}
			Input.SetPointer(end, to);
			Vector2 rest = new Vector2(end.x - last.x, end.y - last.y);
			PlayerLoop.Step(Frame, delegate { from.SendMessage("OnDrag", rest); });
			// The button goes up in a frame of its own, which the scripts' Update sees before NGUI's release messages.
			Input.SetButton(false);
			PlayerLoop.Step(Frame);
			PlayerLoop.Step(Frame, delegate { to.SendMessage("OnDrop", from); from.SendMessage("OnPress", false); });
		}

		// NAME@F is the point F of the way across the widget on NAME (0 its left edge, 1 its right edge); NAME alone is its middle.
		static string PointOn(string name, out float across)
		{
			int mark = name.LastIndexOf('@');
			if (mark > 0 && float.TryParse(name.Substring(mark + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out across))
			{
				return name.Substring(0, mark);
			}
			across = 0.5f;
			return name;
		}

		// The screen position of that point of the object (a widget's pivot is its centre).
		static Vector3 ScreenPoint(GameObject go, float across)
		{
			Vector3 point = go.transform.position;
			if (across != 0.5f)
			{
				point = go.transform.TransformPoint(new Vector3((across - 0.5f) * go.GetComponentsInChildren<UIWidget>(true)[0].width, 0f, 0f));
			}
			return new Vector3(point.x, point.y, 0f) * Input.PixelsPerUnit;
		}

		// Puts TEXT (the rest of the line) in the UIInput on NAME (or the first one under it).
		void TypeText(string args, StringBuilder output)
		{
			string text;
			string name = FirstToken(args, out text);
			GameObject go = FindActive(name);
			if (go == null)
			{
				output.Append("type: no active object ").Append(name).Append('\n');
				return;
			}
			UIInput[] inputs = go.GetComponentsInChildren<UIInput>(true);
			if (inputs.Length == 0)
			{
				output.Append("type: no UIInput on ").Append(name).Append('\n');
				return;
			}
			inputs[0].value = text;
		}

		void Wait(string args, StringBuilder output)
		{
			float seconds;
			if (!float.TryParse(args.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
			{
				output.Append("wait: SECONDS expected\n");
				return;
			}
			PlayerLoop.Run(seconds);
		}

		// Each active label under NAME (or in the whole scene), in scene order, as "path: text".
		void Show(string args, StringBuilder output)
		{
			string name = Unquote(args.Trim());
			List<GameObject> objects;
			if (name.Length == 0)
			{
				objects = SceneOrder();
			}
			else
			{
				GameObject top = FindActive(name);
				if (top == null)
				{
					output.Append("show: no active object ").Append(name).Append('\n');
					return;
				}
				objects = new List<GameObject>();
				AddTree(top, objects);
			}
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (UILabel label in go.GetComponentsInChildren<UILabel>(false))
				{
					if (label.gameObject == go && label.enabled)
					{
						output.Append(PathOf(go)).Append(": ").Append((label.text ?? "").Replace("\n", "\\n")).Append('\n');
					}
				}
			}
		}

		void Level(string args, StringBuilder output)
		{
			string name = Unquote(args.Trim());
			if (Array.IndexOf(Levels.Names, name) < 0)
			{
				output.Append("level: no level ").Append(name).Append(" (").Append(string.Join(", ", Levels.Names)).Append(")\n");
				return;
			}
			Application.LoadLevel(name);
		}

		// ---- objects ----

		// The object of a press/tap: NAME [Script]; NAME may hold spaces (or be quoted), a last word that is not part of it names the script.
		GameObject Target(string command, string args, StringBuilder output)
		{
			List<string> words = Tokens(args);
			if (words.Count == 0)
			{
				output.Append(command).Append(": NAME expected\n");
				return null;
			}
			Type script = null;
			GameObject go = FindActive(string.Join(" ", words.ToArray()));
			if (go == null && words.Count > 1)
			{
				string last = words[words.Count - 1];
				words.RemoveAt(words.Count - 1);
				go = FindActive(string.Join(" ", words.ToArray()));
				script = LevelBuilder.ScriptType(last);
				if (go != null && script == null)
				{
					output.Append(command).Append(": no script ").Append(last).Append(" in the game\n");
					return null;
				}
			}
			if (go == null)
			{
				output.Append(command).Append(": no active object ").Append(string.Join(" ", Tokens(args).ToArray())).Append('\n');
				return null;
			}
			if (script != null)
			{
				go.GetComponent(script);
			}
			return Touchable(go, command, output) ? go : null;
		}

		// A touch reaches an object as the camera's ray does: not through a switched-off collider.
		static bool Touchable(GameObject go, string command, StringBuilder output)
		{
			foreach (Collider collider in go.GetComponentsInChildren<Collider>(true))
			{
				if (collider.gameObject == go && !collider.enabled)
				{
					output.Append(command).Append(": ").Append(go.name).Append(" has its collider switched off\n");
					return false;
				}
			}
			return true;
		}

		// The active object of that name, first in scene order; a '/'-path from any active object of its first name.
		// Unlike GameObject.Find, it makes nothing.
		public static GameObject FindActive(string name)
		{
			// NAME#N is the Nth of several active objects of that name or path (the clones of a list), in scene order.
			int nth;
			int mark = name.LastIndexOf('#');
			if (mark > 0 && int.TryParse(name.Substring(mark + 1), out nth))
			{
				name = name.Substring(0, mark);
			}
			else
			{
				nth = 1;
			}
			string[] parts = name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				return null;
			}
			foreach (GameObject go in SceneOrder())
			{
				if (go.name == parts[0] && go.activeInHierarchy && (!name.StartsWith("/") || go.transform.parent == null))
				{
					foreach (GameObject found in Walk(go, parts, 1))
					{
						if (--nth == 0)
						{
							return found;
						}
					}
				}
			}
			return null;
		}

		static IEnumerable<GameObject> Walk(GameObject go, string[] parts, int index)
		{
			if (index == parts.Length)
			{
				yield return go;
				yield break;
			}
			foreach (Transform child in go.transform)
			{
				if (child.name == parts[index] && child.gameObject.activeInHierarchy)
				{
					foreach (GameObject found in Walk(child.gameObject, parts, index + 1))
					{
						yield return found;
					}
				}
			}
		}

		// Every object, the roots in the order they were made, each followed by its children (depth first).
		public static List<GameObject> SceneOrder()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in SceneObjects())
			{
				if (go != null && go.transform.parent == null)
				{
					AddTree(go, list);
				}
			}
			return list;
		}

		static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform)
			{
				AddTree(child.gameObject, list);
			}
		}

		// The engine offers no public list of its objects (Unity's Object.FindObjectsOfType); it keeps them in the
		// internal UnityEngine.Scene.objects, read here.
		static readonly FieldInfo s_SceneObjects = typeof(GameObject).Assembly.GetType("UnityEngine.Scene")
			.GetField("objects", BindingFlags.Static | BindingFlags.NonPublic);

		static GameObject[] SceneObjects()
		{
			return ((List<GameObject>)s_SceneObjects.GetValue(null)).ToArray();
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
			{
				path = t.name + "/" + path;
			}
			return path;
		}

		// ---- output ----

		// Runs a step of the start; an exception that escapes the game's own handling is reported as the engine reports
		// the game's; then every exception not printed yet is listed, one line each.
		void Guard(StringBuilder output, Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				PlayerLoop.Exceptions.Add(e);
			}
			List<Exception> exceptions = PlayerLoop.Exceptions;
			if (m_ExceptionsSeen > exceptions.Count)
			{
				m_ExceptionsSeen = 0;
			}
			for (; m_ExceptionsSeen < exceptions.Count; m_ExceptionsSeen++)
			{
				Exception e = exceptions[m_ExceptionsSeen];
				output.Append("! ").Append(e.GetType().Name).Append(": ").Append(e.Message.Replace("\n", " ")).Append('\n');
			}
		}

		// ---- words ----

		static string FirstToken(string text, out string rest)
		{
			text = text.TrimStart();
			int end;
			string token;
			if (text.StartsWith("\""))
			{
				end = text.IndexOf('"', 1);
				if (end < 0)
				{
					end = text.Length;
				}
				token = text.Substring(1, end - 1);
				end = Math.Min(end + 1, text.Length);
			}
			else
			{
				end = 0;
				while (end < text.Length && !char.IsWhiteSpace(text[end]))
				{
					end++;
				}
				token = text.Substring(0, end);
			}
			rest = end < text.Length ? text.Substring(end + 1) : string.Empty;
			return token;
		}

		static List<string> Tokens(string text)
		{
			List<string> tokens = new List<string>();
			string rest = text.Trim();
			while (rest.Length > 0)
			{
				tokens.Add(FirstToken(rest, out rest));
				rest = rest.Trim();
			}
			return tokens;
		}

		static string Unquote(string text)
		{
			return text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
		}
	}
}

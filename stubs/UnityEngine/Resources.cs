// Stand-in for UnityEngine.Resources and TextAsset (Unity 4 API): shipped data files as TextAssets, blank placeholders for art.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;

		internal TextAsset(string name, string text)
		{
			this.name = name;
			m_Text = text;
		}

		public string text { get { return m_Text; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		static string Folder { get { return Path.Combine(System.AppContext.BaseDirectory, "Resources"); } }

		// The shipped data file Resources/<path>.json or .txt as a TextAsset; else a blank placeholder object (a prefab, not in the scene)
		// named after the path's last part. The same path gives the same asset.
		public static Object Load(string path)
		{
			Object asset;
			if (s_Loaded.TryGetValue(path, out asset) && !Object.IsNull(asset))
			{
				return asset;
			}
			asset = LoadText(path);
			if (asset == null)
			{
				GameObject placeholder = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				placeholder.m_IsAsset = true;
				asset = placeholder;
			}
			s_Loaded[path] = asset;
			return asset;
		}

		internal static TextAsset LoadText(string path)
		{
			foreach (string extension in new string[] { ".json", ".txt" })
			{
				string file = Path.Combine(Folder, path + extension);
				if (File.Exists(file))
				{
					return new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
				}
			}
			return null;
		}

		internal static void Clear()
		{
			s_Loaded.Clear();
		}
	}
}

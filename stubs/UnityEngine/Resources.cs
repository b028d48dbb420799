// Stand-in for the Unity engine's Resources: Load gives a TextAsset read from
// <output folder>/Resources/<path> (or <path>.<any extension>); null when there is none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class TextAsset : Object
	{
		string _text;

		public TextAsset(string text)
		{
			_text = text;
		}

		public string text { get { return _text; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(_text); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			if (_loaded.TryGetValue(path, out o))
				return o;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!File.Exists(file))
			{
				string dir = Path.GetDirectoryName(file);
				string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*") : new string[0];
				if (found.Length == 0)
					return null;
				Array.Sort(found, StringComparer.Ordinal);
				file = found[0];
			}
			// Any file becomes a TextAsset here, whatever its extension; Unity loads a file as the
			// asset type it was imported as, such as a texture.
			o = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
			return _loaded[path] = o;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}
}

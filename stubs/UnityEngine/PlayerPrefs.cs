// Stand-in for the Unity engine's PlayerPrefs: ints, floats and strings by key, kept in
// prefs.json in the data folder (Application.persistentDataPath), written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values != null)
					return _values;
				_values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
					{
						foreach (JsonProperty p in doc.RootElement.EnumerateObject())
						{
							int i;
							if (p.Value.ValueKind == JsonValueKind.String)
								_values[p.Name] = p.Value.GetString();
							else if (p.Value.TryGetInt32(out i))
								_values[p.Name] = i;
							else
								_values[p.Name] = p.Value.GetSingle();
						}
					}
				}
				return _values;
			}
		}

		/// <summary>
		/// Forgets the values read, so the next use reads the file again (StubHost.Reset).
		/// </summary>
		internal static void Reload() { _values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}


		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }


		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}
	}
}

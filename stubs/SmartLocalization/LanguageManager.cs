// Stand-in for the SmartLocalization library: the languages are the files in Resources/Localization
// (<code>.json: {"nativeName", "englishName", "texts": {key: text}}), read through Resources.Load;
// "tr" is loaded first. A missing key gives the key itself, so it shows on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
		public string englishName;
		public string nativeName;
	}

	public class LanguageManager
	{
		static LanguageManager _instance;
		List<SmartCultureInfo> _languages = new List<SmartCultureInfo>();
		Dictionary<string, string> _texts = new Dictionary<string, string>();

		public static LanguageManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new LanguageManager();
					_instance.ChangeLanguage("tr");
				}
				return _instance;
			}
		}

		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

		LanguageManager()
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization");
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.json") : new string[0];
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				JsonElement root = Load(Path.GetFileNameWithoutExtension(file));
				_languages.Add(new SmartCultureInfo {
					languageCode = Path.GetFileNameWithoutExtension(file),
					nativeName = root.GetProperty("nativeName").GetString(),
					englishName = root.GetProperty("englishName").GetString() });
			}
		}

		static JsonElement Load(string code)
		{
			return JsonDocument.Parse(((TextAsset)Resources.Load("Localization/" + code)).text).RootElement;
		}

		public List<SmartCultureInfo> GetSupportedLanguages()
		{
			return _languages;
		}

		/// <summary>The device's language (the process's UI culture) when a file exists for it, else null.</summary>
		public SmartCultureInfo GetDeviceCultureIfSupported()
		{
			return _languages.Find(l => l.languageCode == CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
		}

		public void ChangeLanguage(SmartCultureInfo culture)
		{
			ChangeLanguage(culture.languageCode);
		}

		public void ChangeLanguage(string languageCode)
		{
			SmartCultureInfo culture = _languages.Find(l => l.languageCode == languageCode);
			if (culture == null)
			{
				Debug.LogError("[localization] unsupported language " + languageCode);
				return;
			}
			_texts.Clear();
			foreach (JsonProperty p in Load(languageCode).GetProperty("texts").EnumerateObject())
			{
				_texts[p.Name] = p.Value.GetString();
			}
			CurrentlyLoadedCulture = culture;
		}

		public string GetTextValue(string key)
		{
			string text;
			return _texts.TryGetValue(key, out text) ? text : key;
		}
	}
}

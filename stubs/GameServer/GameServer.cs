// Stand-in for the game's own server (not rebuilt), answering WWW in-process:
// host db.game.example: api/sohbet.aspx keeps the chat in chat.json and api/KelimeOner.aspx the
// suggested words in suggestions.json (both in Application.persistentDataPath);
// host game.example: levels/level_<n>.json answers the shipped Levels/tr/Level_<n>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GameServer
{
	static class Server
	{
		static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>One chat message as kept in chat.json and sent in "Table".</summary>
		class Message
		{
			public int id;
			public int level_no;
			public string nick;
			public string fbId;
			public string message;
			public string date;
		}

		class Suggestion
		{
			public string onerilenKelime;
			public string aciklama;
		}

		[ModuleInitializer]
		internal static void Register()
		{
			StubHost.Web["db.game.example"] = Db;
			StubHost.Web["game.example"] = (url, form) => {
				Match m = Regex.Match(url, @"/levels/level_(\d+)\.json$");
				TextAsset level = m.Success ? Resources.Load("Levels/tr/Level_" + m.Groups[1].Value) as TextAsset : null;
				return level != null ? level.text : null;
			};
		}

		static string Db(string url, Dictionary<string, string> form)
		{
			if (url.EndsWith("/api/sohbet.aspx"))
			{
				List<Message> chat = Read<Message>("chat.json");
				int level = int.Parse(form["level_no"]);
				if (!string.IsNullOrEmpty(form["message"]))
				{
					chat.Add(new Message { id = chat.Count > 0 ? chat[chat.Count - 1].id + 1 : 1, level_no = level, nick = form["nick"],
						fbId = form["fbid"], message = form["message"], date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
					Write("chat.json", chat);
				}
				int last = int.Parse(form["last_message_id"]);
				return JsonSerializer.Serialize(new { successful = 1, Table = chat.FindAll(c => c.level_no == level && c.id > last) }, _options);
			}
			if (url.EndsWith("/api/KelimeOner.aspx"))
			{
				List<Suggestion> list = Read<Suggestion>("suggestions.json");
				list.Add(new Suggestion { onerilenKelime = form["onerilenKelime"], aciklama = form["aciklama"] });
				Write("suggestions.json", list);
				Console.WriteLine("[server] suggestion: " + form["onerilenKelime"] + " - " + form["aciklama"]);
				return "{\"successful\":1}";
			}
			return null;
		}

		static List<T> Read<T>(string file)
		{
			string path = Path.Combine(Application.persistentDataPath, file);
			return File.Exists(path) ? JsonSerializer.Deserialize<List<T>>(File.ReadAllText(path), _options) : new List<T>();
		}

		static void Write<T>(string file, List<T> list)
		{
			File.WriteAllText(Path.Combine(Application.persistentDataPath, file), JsonSerializer.Serialize(list, _options));
		}
	}
}

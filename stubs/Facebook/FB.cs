// Stand-in for the Facebook SDK (sign-in and social service, not rebuilt): it answers from the
// store "facebook.json" in Application.persistentDataPath, written with DefaultStore when missing:
//   "me": the id of the player who logs in; "users": id -> name; "friends": the player's friends' ids;
//   "scores": id -> score (the level reached); "requests": app requests {id, from, to, data, message},
//   "me/apprequests" lists those to "me", FB.AppRequest adds "r<n>_<to>" from "me" for each receiver.
// Callbacks arrive on a later frame (StubHost.Post); a request goes with the token of the moment it is
// made, and posting a score needs publish_actions; pictures are served by host graph.facebook.example.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET, POST, DELETE }

	public enum OGActionType { SEND, ASKFOR, TURN }

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface IGraphResult : IResult { }

	public interface ILoginResult : IResult { }

	public interface IAppRequestResult : IResult { }

	class Result : IGraphResult, ILoginResult, IAppRequestResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class Utilities
	{
		public static string ToCommaSeparateList(this IEnumerable<string> list)
		{
			return string.Join(",", list);
		}
	}

	public static class FB
	{
		const string DefaultStore = @"{
	""me"": ""1000"",
	""users"": { ""1000"": ""Oyuncu"", ""2001"": ""Ayşe"", ""2002"": ""Mehmet"", ""2003"": ""Zeynep"" },
	""friends"": [ ""2001"", ""2002"", ""2003"" ],
	""scores"": { ""2001"": 3, ""2002"": 5 },
	""requests"": [
		{ ""id"": ""r1_1000"", ""from"": ""2001"", ""to"": ""1000"", ""data"": ""life_request"", ""message"": ""Bana bir can gönderir misin?"" },
		{ ""id"": ""r2_1000"", ""from"": ""2002"", ""to"": ""1000"", ""data"": ""life_response"", ""message"": ""Sana bir can gönderdim."" }
	]
}";
		static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly JsonSerializerOptions _fileOptions = new JsonSerializerOptions(_options) { WriteIndented = true };

		class Store
		{
			public string me;
			public Dictionary<string, string> users;
			public List<string> friends;
			public Dictionary<string, int> scores;
			public List<Request> requests;
		}

		class Request
		{
			public string id, from, to, data, message;
		}

		[ModuleInitializer]
		internal static void RegisterPictureHost()
		{
			StubHost.Web["graph.facebook.example"] = (url, form) => url.EndsWith("/picture.png") ? "picture " + url : null;
		}

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(Action onInitComplete, Action<bool> onHideUnity = null, string authResponse = null)
		{
			StubHost.Post(() => {
				IsInitialized = true;
				if (onInitComplete != null)
					onInitComplete();
			});
		}

		public static void ActivateApp()
		{
			// App events are not recorded.
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		/// <summary>Logs in the store's "me" and grants the permissions asked, keeping those granted before.</summary>
		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Answer(callback, () => {
				Store s = Load();
				var granted = new List<string>(IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : new string[0]);
				foreach (string p in permissions ?? new string[0])
					if (!granted.Contains(p))
						granted.Add(p);
				AccessToken.CurrentAccessToken = new AccessToken { UserId = s.me, Permissions = granted };
				Console.WriteLine("[fb] logged in as " + s.users[s.me] + " (" + granted.ToCommaSeparateList() + ")");
				return JsonSerializer.Serialize(new { user_id = s.me, granted_permissions = granted }, _options);
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			Console.WriteLine("[fb] logged out");
		}

		/// <summary>Sent with the token of the moment it is called; a score is posted only with publish_actions.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			AccessToken token = AccessToken.CurrentAccessToken;
			Answer(callback, () => {
				if (token == null)
					throw new Exception("not logged in");
				Store s = Load();
				string[] path = query.TrimStart('/').Split('?')[0].Split('/');
				string id = path[0] == "me" ? s.me : path[0];
				string edge = path.Length > 1 ? path[1] : null;
				object answer;
				if (method == HttpMethod.DELETE && edge == null)
				{
					if (s.requests.RemoveAll(r => r.id == id) == 0)
						throw new Exception("no request " + id);
					answer = new { success = true };
				}
				else if (method == HttpMethod.POST && edge == "scores")
				{
					if (!new List<string>(token.Permissions).Contains("publish_actions"))
						throw new Exception("(#200) Requires extended permission: publish_actions");
					s.scores[id] = int.Parse(formData["score"]);
					Console.WriteLine("[fb] score of " + s.users[id] + ": " + s.scores[id]);
					answer = new { success = true };
				}
				else if (id == "app" && edge == "scores")
				{
					var data = new List<object>();
					foreach (string u in new List<string>(s.friends) { s.me })
						if (s.scores.ContainsKey(u))
							data.Add(new { score = s.scores[u], user = new { id = u, name = s.users[u] } });
					answer = new { data = data };
				}
				else if (edge == "apprequests")
				{
					var data = new List<object>();
					foreach (Request r in s.requests)
						if (r.to == id)
							data.Add(new { id = r.id, from = new { id = r.from, name = s.users[r.from] }, data = r.data, message = r.message });
					answer = new { data = data };
				}
				else if (edge == "picture")
					answer = new { data = new { url = "http://graph.facebook.example/" + id + "/picture.png", is_silhouette = false } };
				else if (edge == null && s.users.ContainsKey(id))
					answer = new { name = s.users[id], id = id };
				else
					throw new Exception("unsupported query " + method + " " + query);
				if (method != HttpMethod.GET)
					Save(s);
				return JsonSerializer.Serialize(answer, _options);
			});
		}

		/// <summary>Stores a request from "me" to each id in to, or to every friend when to is null.</summary>
		public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Answer(callback, () => {
				if (!IsLoggedIn)
					throw new Exception("not logged in");
				Store s = Load();
				var ids = new List<string>();
				foreach (string u in to ?? s.friends)
					if (!string.IsNullOrEmpty(u))
						ids.Add(u);
				int n = 1;
				while (s.requests.Exists(r => r.id.StartsWith("r" + n + "_")))
					n++;
				foreach (string u in ids)
					s.requests.Add(new Request { id = "r" + n + "_" + u, from = s.me, to = u, data = data, message = message });
				Save(s);
				Console.WriteLine("[fb] request \"" + title + "\" to " + string.Join(",", ids) + ": " + message);
				return JsonSerializer.Serialize(new { request = "r" + n, to = ids }, _options);
			});
		}

		/// <summary>Does the work on the next frame and hands the answer, or the error it raised, to the callback.</summary>
		static void Answer<T>(FacebookDelegate<T> callback, Func<string> work) where T : IResult
		{
			StubHost.Post(() => {
				var result = new Result();
				try
				{
					result.RawResult = work();
				}
				catch (Exception e)
				{
					result.Error = e.Message;
				}
				if (callback != null)
					callback((T)(object)result);
			});
		}

		static string StorePath
		{
			get { return Path.Combine(Application.persistentDataPath, "facebook.json"); }
		}

		static Store Load()
		{
			if (!File.Exists(StorePath))
				File.WriteAllText(StorePath, DefaultStore);
			return JsonSerializer.Deserialize<Store>(File.ReadAllText(StorePath), _options);
		}

		static void Save(Store s)
		{
			File.WriteAllText(StorePath, JsonSerializer.Serialize(s, _fileOptions));
		}
	}
}

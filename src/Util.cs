using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Facebook helpers: the life request's ids, picture queries and result parsing, and logging.
/// </summary>
public static class Util
{
	public const string LIFE_OBJECT_ID = "life";
	public const string LIFE_REQUEST = "life_request";
	public const string LIFE_RESPONSE = "life_response";

	public static string GetPictureURL(string id, int? width = null, int? height = null)
	{
		string url = "/" + id + "/picture?type=square&redirect=false";
		if (width != null)
			url += "&width=" + width;
		if (height != null)
			url += "&height=" + height;
		return url;
	}

	/// <summary>
	/// The picture query answers {"data":{"url":...}}.
	/// </summary>
	public static string DeserializePictureURLString(string raw)
	{
		Dictionary<string, object> data = (Dictionary<string, object>)((Dictionary<string, object>)Json.Deserialize(raw))["data"];
		return data["url"] as string;
	}

	/// <summary>
	/// The scores query answers {"data":[{"score":..,"user":{..}}, ..]}.
	/// </summary>
	public static List<object> DeserializeScores(string raw)
	{
		return ((Dictionary<string, object>)Json.Deserialize(raw))["data"] as List<object>;
	}

	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}

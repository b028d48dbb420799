// Stand-in for the JSONObject library the scripts use to read JSON: parsing is handed to
// System.Text.Json. Text that is not JSON gives an empty object; a missing key gives null.
using System.Linq;
using System.Text.Json;

public class JSONObject
{
	JsonElement _element;

	public JSONObject(string json)
	{
		try
		{
			_element = JsonDocument.Parse(json).RootElement;
		}
		catch (System.Exception)
		{
		}
	}

	JSONObject(JsonElement element)
	{
		_element = element;
	}

	public JSONObject this[string key]
	{
		get
		{
			JsonElement value;
			return _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out value) ? new JSONObject(value) : null;
		}
	}

	public JSONObject this[int index]
	{
		get { return new JSONObject(_element[index]); }
	}

	public int Count
	{
		get
		{
			if (_element.ValueKind == JsonValueKind.Array)
				return _element.GetArrayLength();
			return _element.ValueKind == JsonValueKind.Object ? _element.EnumerateObject().Count() : 0;
		}
	}

	public string str
	{
		get { return _element.ValueKind == JsonValueKind.String ? _element.GetString() : null; }
	}

	public float n
	{
		get { return _element.ValueKind == JsonValueKind.Number ? _element.GetSingle() : 0f; }
	}

	public override string ToString()
	{
		return _element.ValueKind == JsonValueKind.Undefined ? "null" : _element.GetRawText();
	}
}

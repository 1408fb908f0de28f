// Stand-in of the Boomlagoon JSON library: JSONObject hands on to System.Text.Json.
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		JsonElement _root;

		JSONObject(JsonElement root)
		{
			_root = root;
		}

		public static JSONObject Parse(string text)
		{
			try
			{
				JsonElement root = JsonDocument.Parse(text).RootElement;
				return root.ValueKind == JsonValueKind.Object ? new JSONObject(root) : null;
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public bool ContainsKey(string key)
		{
			return _root.TryGetProperty(key, out _);
		}

		public double GetNumber(string key)
		{
			return _root.GetProperty(key).GetDouble();
		}

		public string GetString(string key)
		{
			return _root.GetProperty(key).GetString();
		}
	}
}

// Stand-in for MiniJSON (the small JSON parser for Unity, not available here); LitJson does the parsing.
using System;
using System.Collections.Generic;
using LitJson;

namespace MiniJSON
{
	public static class Json
	{
		// JSON text to List<object>, Dictionary<string, object>, string, long, double, bool or null,
		// as MiniJSON gives; null for empty or malformed text.
		public static object Deserialize(string json)
		{
			if (string.IsNullOrWhiteSpace(json)) return null;
			JsonData data;
			// Wrapped in an array so that a top-level scalar or null parses too.
			try { data = JsonMapper.ToObject("[" + json + "]"); }
			catch (Exception) { return null; }
			return data.Count == 1 ? ToPlain(data[0]) : null;
		}

		static object ToPlain(JsonData d)
		{
			if (d == null) return null;
			switch (d.GetJsonType())
			{
			case JsonType.Object:
				var dict = new Dictionary<string, object>();
				foreach (string key in d.Keys) dict[key] = ToPlain(d[key]);
				return dict;
			case JsonType.Array:
				var list = new List<object>();
				for (int i = 0; i < d.Count; i++) list.Add(ToPlain(d[i]));
				return list;
			case JsonType.String: return (string)d;
			case JsonType.Int: return (long)(int)d;
			case JsonType.Long: return (long)d;
			case JsonType.Double: return (double)d;
			case JsonType.Boolean: return (bool)d;
			default: return null;
			}
		}
	}
}

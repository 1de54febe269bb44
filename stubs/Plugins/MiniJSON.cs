// Stand-in for the MiniJSON plugin: Json.Deserialize/Serialize handed on to System.Text.Json.
// Whole numbers come back as long, others as double, objects as Dictionary<string,object>, arrays as List<object>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace MiniJSON
{
	/// <summary>
	/// Enums are written below as their numbers, while MiniJSON's serializer writes an enum through
	/// ToString, as its name in quotes.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(ToPlain(obj));
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						dict[p.Name] = ToObject(p.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(ToObject(item));
					}
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
					{
						return l;
					}
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		static object ToPlain(object obj)
		{
			if (obj == null || obj is string || obj is bool || obj is IConvertible && !(obj is Enum))
			{
				return obj;
			}
			if (obj is Enum)
			{
				return Convert.ToInt64(obj, CultureInfo.InvariantCulture);
			}
			IDictionary dict = obj as IDictionary;
			if (dict != null)
			{
				Dictionary<string, object> result = new Dictionary<string, object>();
				foreach (DictionaryEntry entry in dict)
				{
					result[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToPlain(entry.Value);
				}
				return result;
			}
			IEnumerable items = obj as IEnumerable;
			if (items != null)
			{
				List<object> list = new List<object>();
				foreach (object item in items)
				{
					list.Add(ToPlain(item));
				}
				return list;
			}
			return obj.ToString();
		}
	}
}

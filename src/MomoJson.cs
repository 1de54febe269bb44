// The game's JSON mapper on top of MiniJSON: an object's public fields to JSON and back (nested objects and lists included).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

public static class MomoJson
{
	/// <summary>JSON text of an object: its public instance fields by name; lists and arrays as arrays.</summary>
	public static string Stringify(object obj)
	{
		return MiniJSON.Json.Serialize(ToTree(obj));
	}

	/// <summary>
	/// A T built from a MiniJSON tree (Dictionary&lt;string,object&gt;, List&lt;object&gt;, long, double, string, bool):
	/// each public field takes the value of its name; fields without a value keep their defaults.
	/// </summary>
	public static T ParseJSONObject<T>(object tree)
	{
		return (T)FromTree(tree, typeof(T));
	}

	static object ToTree(object obj)
	{
		if (obj == null || obj is string || obj is bool || obj is Enum || obj.GetType().IsPrimitive || obj is decimal)
		{
			return obj;
		}
		IEnumerable items = obj as IEnumerable;
		if (items != null)
		{
			List<object> list = new List<object>();
			foreach (object item in items)
			{
				list.Add(ToTree(item));
			}
			return list;
		}
		Dictionary<string, object> fields = new Dictionary<string, object>();
		foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			fields[f.Name] = ToTree(f.GetValue(obj));
		}
		return fields;
	}

	static object FromTree(object value, Type type)
	{
		if (value == null)
		{
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
		if (type == typeof(object) || type.IsInstanceOfType(value) && !(value is IList))
		{
			return value;
		}
		if (type.IsEnum)
		{
			string name = value as string;
			return name != null ? Enum.Parse(type, name, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
		}
		if (type == typeof(string))
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		if (type.IsPrimitive || type == typeof(decimal))
		{
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
		if (type.IsArray)
		{
			IList source = (IList)value;
			Type element = type.GetElementType();
			Array array = Array.CreateInstance(element, source.Count);
			for (int i = 0; i < source.Count; i++)
			{
				array.SetValue(FromTree(source[i], element), i);
			}
			return array;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			Type element = type.GetGenericArguments()[0];
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object item in (IList)value)
			{
				list.Add(FromTree(item, element));
			}
			return list;
		}
		Dictionary<string, object> fields = (Dictionary<string, object>)value;
		object obj = Activator.CreateInstance(type, true);
		foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object fieldValue;
			if (fields.TryGetValue(f.Name, out fieldValue))
			{
				f.SetValue(obj, FromTree(fieldValue, f.FieldType));
			}
		}
		return obj;
	}
}

// Stand-in for the Boomlagoon JSON library's JSON object: keyed values, typed getters, a parser and a compact serializer.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Boomlagoon.JSON
{
	public class JsonObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		private readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		public JsonObject()
		{
		}

		/// <summary>
		/// An object of string values, one for each entry.
		/// </summary>
		public JsonObject(Dictionary<string, string> strings)
		{
			if (strings != null)
			{
				foreach (KeyValuePair<string, string> pair in strings)
				{
					values[pair.Key] = pair.Value;
				}
			}
		}

		public void Add(string key, JSONValue value)
		{
			values[key] = value ?? JSONValue.Null();
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		public JSONValue GetValue(string key)
		{
			JSONValue value;
			values.TryGetValue(key, out value);
			return value;
		}

		/// <summary>
		/// A missing key gives an empty string; a value that is not a string gives null.
		/// </summary>
		public string GetString(string key)
		{
			JSONValue value = GetValue(key);
			return value == null ? string.Empty : value.Str;
		}

		/// <summary>
		/// A missing key or a value that is not a number gives NaN.
		/// </summary>
		public double GetNumber(string key)
		{
			JSONValue value = GetValue(key);
			return value != null && value.Type == JSONValueType.NUMBER ? value.Number : double.NaN;
		}

		/// <summary>
		/// Exact for integral numbers up to 64 bits; a missing key gives 0.
		/// </summary>
		public long GetLong(string key)
		{
			JSONValue value = GetValue(key);
			return value == null ? 0L : value.Long;
		}

		public JsonObject GetObject(string key)
		{
			JSONValue value = GetValue(key);
			return value == null ? null : value.Obj;
		}

		public JSONArray GetArray(string key)
		{
			JSONValue value = GetValue(key);
			return value == null ? null : value.Array;
		}

		public bool GetBoolean(string key)
		{
			JSONValue value = GetValue(key);
			return value != null && value.Boolean;
		}

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return values.GetEnumerator();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONValue> pair in values)
			{
				if (!first)
				{
					sb.Append(',');
				}
				first = false;
				JSONValue.WriteString(sb, pair.Key);
				sb.Append(':');
				pair.Value.Write(sb);
			}
			sb.Append('}');
		}

		/// <summary>
		/// Reads a JSON text whose top level is an object. Invalid text gives null and logs an error.
		/// </summary>
		public static JsonObject Parse(string jsonString)
		{
			if (string.IsNullOrEmpty(jsonString))
			{
				return null;
			}
			JsonReader reader = new JsonReader(jsonString);
			try
			{
				reader.SkipSpace();
				JsonObject result = reader.ReadObject();
				reader.SkipSpace();
				if (!reader.AtEnd)
				{
					throw new System.FormatException("text after the end of the object at " + reader.Position);
				}
				return result;
			}
			catch (System.FormatException e)
			{
				Debug.LogError("JsonObject.Parse: " + e.Message);
				return null;
			}
		}
	}
}

// Stand-in for the Boomlagoon JSON library's JSONValue: one JSON value; numbers keep their text so 64-bit integers stay exact.
using System.Globalization;
using System.Text;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; set; }
		public double Number { get; set; }
		public JsonObject Obj { get; set; }
		public JSONArray Array { get; set; }
		public bool Boolean { get; set; }

		// The number as it was read or written, so that Long and Ulong are exact.
		private string numberText;

		/// <summary>
		/// This constructor is private here; Boomlagoon's JSONValue has a public constructor taking
		/// a JSONValueType.
		/// </summary>
		private JSONValue(JSONValueType type)
		{
			Type = type;
		}

		internal static JSONValue Null()
		{
			return new JSONValue(JSONValueType.NULL);
		}

		internal static JSONValue FromNumberText(string text)
		{
			JSONValue value = new JSONValue(JSONValueType.NUMBER);
			value.numberText = text;
			value.Number = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
			return value;
		}

		public long Long
		{
			get
			{
				long result;
				if (numberText != null && long.TryParse(numberText, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				{
					return result;
				}
				if (Type == JSONValueType.STRING && long.TryParse(Str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				{
					return result;
				}
				return Type == JSONValueType.NUMBER ? (long)Number : 0L;
			}
		}

		public ulong Ulong
		{
			get
			{
				ulong result;
				if (numberText != null && ulong.TryParse(numberText, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				{
					return result;
				}
				return unchecked((ulong)Long);
			}
		}

		public static implicit operator JSONValue(string str)
		{
			JSONValue value = new JSONValue(JSONValueType.STRING);
			value.Str = str;
			return value;
		}

		public static implicit operator JSONValue(double number)
		{
			JSONValue value = new JSONValue(JSONValueType.NUMBER);
			value.Number = number;
			return value;
		}

		public static implicit operator JSONValue(long number)
		{
			JSONValue value = new JSONValue(JSONValueType.NUMBER);
			value.Number = number;
			value.numberText = number.ToString(CultureInfo.InvariantCulture);
			return value;
		}

		public static implicit operator JSONValue(JsonObject obj)
		{
			JSONValue value = new JSONValue(obj == null ? JSONValueType.NULL : JSONValueType.OBJECT);
			value.Obj = obj;
			return value;
		}

		public static implicit operator JSONValue(JSONArray array)
		{
			JSONValue value = new JSONValue(array == null ? JSONValueType.NULL : JSONValueType.ARRAY);
			value.Array = array;
			return value;
		}

		public static implicit operator JSONValue(bool boolean)
		{
			JSONValue value = new JSONValue(JSONValueType.BOOLEAN);
			value.Boolean = boolean;
			return value;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal void Write(StringBuilder sb)
		{
			switch (Type)
			{
				case JSONValueType.STRING:
					if (Str == null)
					{
						sb.Append("null");
					}
					else
					{
						WriteString(sb, Str);
					}
					break;
				case JSONValueType.NUMBER:
					if (numberText != null)
					{
						sb.Append(numberText);
					}
					else if (double.IsNaN(Number) || double.IsInfinity(Number))
					{
						sb.Append("null");
					}
					else
					{
						// Numbers are written in the invariant culture and round-trip format, and
						// NaN or infinity as null; Boomlagoon's JSONValue writes Number.ToString()
						// in the current culture.
						sb.Append(Number.ToString("R", CultureInfo.InvariantCulture));
					}
					break;
				case JSONValueType.OBJECT:
					Obj.Write(sb);
					break;
				case JSONValueType.ARRAY:
					Array.Write(sb);
					break;
				case JSONValueType.BOOLEAN:
					sb.Append(Boolean ? "true" : "false");
					break;
				default:
					sb.Append("null");
					break;
			}
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			// Quotes, backslashes and control characters are escaped here; Boomlagoon's JSONValue
			// only wraps the text in quotes.
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}
	}
}

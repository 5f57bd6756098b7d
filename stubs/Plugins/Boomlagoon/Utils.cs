// Stand-in for the game's Boomlagoon.JSON.Utils: writes non-ASCII characters as \uXXXX text escapes and reads them back.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Boomlagoon.JSON
{
	public static class Utils
	{
		public static string EncodeNonAsciiCharacters(string value)
		{
			if (value == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder();
			foreach (char c in value)
			{
				if (c > 127)
				{
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		public static string DecodeEncodedNonAsciiCharacters(string value)
		{
			if (value == null)
			{
				return null;
			}
			return Regex.Replace(value, @"\\u([0-9a-fA-F]{4})", m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToString());
		}
	}
}

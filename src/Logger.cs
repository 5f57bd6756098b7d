using UnityEngine;
	public class ErrorWithKind
	{
		public string Message;
		public ErrorKind ErrorKind;
	}

	/// <summary>
	/// Keeps a short list of recent messages next to the Unity log.
	/// </summary>
	public static class Logger
	{
        public static bool DebugLogEnabled = false;

		public static System.Collections.Generic.List<ErrorWithKind> errors = new System.Collections.Generic.List<ErrorWithKind> ();

		public static void LogError (string s)
		{
			AddError (s, ErrorKind.Error);
			Debug.LogError (s);
		}
		public static void e (string s)
		{
			AddError (s, ErrorKind.Error);
			Debug.LogError (s);
		}



		public static void Log (string s)
		{
			AddError (s, ErrorKind.Debug);
			Debug.Log (s);
		}
		public static void d (string s)
		{
			AddError (s, ErrorKind.Debug);
			Debug.Log (s);
		}
		public static void w (string s)
		{
			AddError (s, ErrorKind.Warning);
			Debug.LogWarning (s);
		}
		public static void LogWarning (string s)
		{
			AddError (s, ErrorKind.Warning);
			Debug.LogWarning (s);
		}



        static void AddError (string s, ErrorKind kind)
		{
			// The list is trimmed before adding, so it holds at most 11 entries: trimmed to 10,
			// then one more.
			while (errors.Count > 10)
			{
				errors.RemoveAt (0);
			}
			// Only an exact repeat of the last message is skipped. The same text after a different
			// message is stored again.
			if (errors.Count == 0 || errors[errors.Count - 1].Message != s)
			{
				errors.Add (new ErrorWithKind
				{
					Message = s,
					ErrorKind = kind
				});
			}
		}

        public static object describe(byte[] data) {
            return new object();
        }
	}

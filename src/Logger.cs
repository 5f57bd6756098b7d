/*
 * Wraps Unity's Debug logging so each message is also kept, with its kind, in a short in-memory
 * list of recent entries. The one-letter methods do exactly what their long-named counterparts do.
 */
using UnityEngine;
	public class ErrorWithKind
	{
		public string Message;
		public ErrorKind ErrorKind;
	}

	public static class Logger
	{
        public static bool DebugLogEnabled = false;

		public static System.Collections.Generic.List<ErrorWithKind> errors = new System.Collections.Generic.List<ErrorWithKind> ();

		public static void LogError (string message)
		{
			AddError (message, ErrorKind.Error);
			Debug.LogError (message);
		}
		public static void e (string message)
		{
			AddError (message, ErrorKind.Error);
			Debug.LogError (message);
		}



		public static void Log (string message)
		{
			AddError (message, ErrorKind.Debug);
			Debug.Log (message);
		}
		public static void d (string message)
		{
			AddError (message, ErrorKind.Debug);
			Debug.Log (message);
		}
		public static void w (string message)
		{
			AddError (message, ErrorKind.Warning);
			Debug.LogWarning (message);
		}
		public static void LogWarning (string message)
		{
			AddError (message, ErrorKind.Warning);
			Debug.LogWarning (message);
		}



        static void AddError (string message, ErrorKind kind)
		{
			// Trims to 10 before adding, so the list holds at most 11 entries, and the oldest go
			// first.
			while (errors.Count > 10)
			{
				errors.RemoveAt (0);
			}
			// Only consecutive duplicates are skipped: "x" twice stores one entry, but "x", "y",
			// "x" stores three. Every message still reaches the Unity console.
			if (errors.Count == 0 || errors[errors.Count - 1].Message != message)
			{
				errors.Add (new ErrorWithKind
				{
					Message = message,
					ErrorKind = kind
				});
			}
		}

        public static object describe(byte[] data) {
            return new object();
        }
	}

// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIContent, GUIStyle, GUISkin, Event): nothing is drawn; controls answer the player's queued commands and the last pass can be listed.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }

		// What the player sees and names: the text, else the image's name.
		internal string Caption
		{
			get
			{
				if (!string.IsNullOrEmpty(text))
				{
					return text;
				}
				return (object)image != null ? image.name : "";
			}
		}
	}

	public sealed class GUIStyle
	{
		public int fontSize;
	}

	public sealed class GUISkin : ScriptableObject
	{
	}

	public sealed class GUILayoutOption
	{
	}

	public sealed class Event
	{
		static Event s_Current = new Event();

		public int button;
		public EventType type = EventType.Repaint;

		// Never null: the one event of the current OnGUI pass.
		public static Event current
		{
			get { return s_Current; }
			set { s_Current = value ?? new Event(); }
		}
	}

	public static class GUI
	{
		struct Command
		{
			public string caption;
			public string text;
			public int button;
			public bool isType;
		}

		static readonly List<Command> s_Pending = new List<Command>();
		static List<string> s_Drawing = new List<string>();
		static List<string> s_LastDrawn = new List<string>();
		static List<string> s_Captions = new List<string>();
		static List<string> s_LastCaptions = new List<string>();
		static string s_PreviousCaption;
		// How often each caption was drawn in this pass, labels apart: the n-th repeat (from 1) is named "CAPTION#n".
		static readonly Dictionary<string, int> s_Seen = new Dictionary<string, int>();

		public static GUISkin skin;
		public static Color backgroundColor = Color.white;

		// What the last completed pass drew, one line a control ("Button: Save", "Toggle: Admin [x]").
		public static IList<string> LastDrawn
		{
			get { return s_LastDrawn.AsReadOnly(); }
		}

		// The captions (with their repeat numbers) of the last completed pass's controls, that a TextField can follow.
		public static IList<string> LastCaptions
		{
			get { return s_LastCaptions.AsReadOnly(); }
		}

		// The next pass presses the Button, flips the Toggle or selects the SelectionGrid entry with
		// that caption (button 1 = right mouse button, as Event.current.button tells); "CAPTION#n"
		// names the n-th repeat of a caption drawn more than once (the cells' "" buttons: "#5").
		public static void Press(string caption, int button = 0)
		{
			s_Pending.Add(new Command { caption = caption ?? "", button = button });
		}

		// The next pass's TextField drawn right after the control with that caption returns text.
		public static void Type(string caption, string text)
		{
			s_Pending.Add(new Command { caption = caption ?? "", text = text ?? "", isType = true });
		}

		// Called by the player loop before the frame's OnGUI calls.
		public static void BeginFrame()
		{
			s_Drawing = new List<string>();
			s_Captions = new List<string>();
			s_PreviousCaption = null;
			s_Seen.Clear();
			Event.current = new Event();
		}

		// Called by the player loop after the frame's OnGUI calls. Commands that a pass with
		// controls did not match are dropped; with no controls drawn they wait for the next pass.
		public static void EndFrame()
		{
			if (s_Drawing.Count > 0)
			{
				s_Pending.Clear();
				s_LastDrawn = s_Drawing;
				s_LastCaptions = s_Captions;
			}
			else
			{
				s_LastDrawn = new List<string>();
				s_LastCaptions = new List<string>();
			}
			s_Drawing = new List<string>();
		}

		// The caption with its repeat number in this pass, for controls drawn more than once.
		static string Named(string kind, string caption)
		{
			caption = caption ?? "";
			int seen;
			s_Seen.TryGetValue(Key(kind, caption), out seen);
			return seen > 0 ? caption + "#" + seen : caption;
		}

		static bool TakePress(string caption)
		{
			for (int i = 0; i < s_Pending.Count; i++)
			{
				if (!s_Pending[i].isType && s_Pending[i].caption == (caption ?? ""))
				{
					Event.current.button = s_Pending[i].button;
					Event.current.type = EventType.MouseUp;
					s_Pending.RemoveAt(i);
					return true;
				}
			}
			return false;
		}

		static void Record(string kind, string caption, string line)
		{
			s_Drawing.Add(kind + ": " + line);
			s_Captions.Add(caption ?? "");
			s_PreviousCaption = caption ?? "";
		}

		// Labels, buttons and toggles answer to their caption with its repeat number; the count goes on.
		static void RecordNamed(string kind, string named, string caption, string suffix)
		{
			Record(kind, named, named + suffix);
			Count(kind, caption);
		}

		static void Count(string kind, string caption)
		{
			int seen;
			s_Seen.TryGetValue(Key(kind, caption), out seen);
			s_Seen[Key(kind, caption)] = seen + 1;
		}

		static string Key(string kind, string caption)
		{
			return (kind == "Label" ? "Label:" : "") + (caption ?? "");
		}

		internal static bool DoButton(string text)
		{
			string named = Named("Button", text);
			bool pressed = TakePress(named);
			RecordNamed("Button", named, text, "");
			return pressed;
		}

		internal static void DoLabel(string caption)
		{
			RecordNamed("Label", Named("Label", caption), caption, "");
		}

		internal static bool DoToggle(bool value, string text)
		{
			string named = Named("Toggle", text);
			if (TakePress(named))
			{
				value = !value;
			}
			RecordNamed("Toggle", named, text, value ? " [x]" : " [ ]");
			return value;
		}

		internal static string DoTextField(string text)
		{
			for (int i = 0; i < s_Pending.Count; i++)
			{
				if (s_Pending[i].isType && s_Pending[i].caption == s_PreviousCaption)
				{
					text = s_Pending[i].text;
					s_Pending.RemoveAt(i);
					break;
				}
			}
			Record("TextField", text, text);
			return text;
		}

		// Its entries are numbered by their repeats as buttons are (the editor's second target item: "Mega#1").
		internal static int DoSelectionGrid(int selected, string[] captions)
		{
			string[] named = captions.Select(c => Named("Grid", c)).ToArray();
			for (int i = 0; i < captions.Length; i++)
			{
				if (TakePress(named[i]))
				{
					selected = i;
					break;
				}
			}
			StringBuilder line = new StringBuilder();
			for (int i = 0; i < captions.Length; i++)
			{
				line.Append(i > 0 ? "|" : "").Append(i == selected ? "[" + named[i] + "]" : named[i]);
				Count("Grid", captions[i]);
			}
			Record("Grid", null, line.ToString());
			return selected;
		}

		internal static string Caption(Texture image)
		{
			return new GUIContent(image).Caption;
		}

		public static bool Button(Rect position, string text) { return DoButton(text); }
		public static void Label(Rect position, GUIContent content) { DoLabel(content != null ? content.Caption : ""); }
		public static bool Toggle(Rect position, bool value, string text) { return DoToggle(value, text); }
		public static string TextField(Rect position, string text) { return DoTextField(text); }

		public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount)
		{
			string[] captions = new string[content.Length];
			for (int i = 0; i < content.Length; i++)
			{
				captions[i] = content[i] != null ? content[i].Caption : "";
			}
			return DoSelectionGrid(selected, captions);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public static class GUILayout
	{
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DoButton(text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.DoLabel(text ?? ""); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.DoLabel(text ?? ""); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.DoToggle(value, text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.DoTextField(text); }

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			string[] captions = new string[texts.Length];
			for (int i = 0; i < texts.Length; i++)
			{
				captions[i] = texts[i] ?? "";
			}
			return GUI.DoSelectionGrid(selected, captions);
		}

		public static int SelectionGrid(int selected, Texture[] images, int xCount, params GUILayoutOption[] options)
		{
			string[] captions = new string[images.Length];
			for (int i = 0; i < images.Length; i++)
			{
				captions[i] = GUI.Caption(images[i]);
			}
			return GUI.DoSelectionGrid(selected, captions);
		}
	}
}

// Stand-in for the Unity engine's player loop: runs frames, registers and fills scenes and prefabs from component types, and feeds input (used by the start and the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static float FrameTime = 1f / 30f;
		static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
		public static int ScreenWidth = 1280;
		public static int ScreenHeight = 720;
		// The machine's language, as the culture reads it from LC_ALL or LANG; one the enum lacks is Unknown.
		public static SystemLanguage SystemLanguage = Enum.TryParse(CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
		public static string LastOpenedUrl;
		public static bool QuitRequested;
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// Element providers for lists (and single fields) whose element type needs data; consulted before the fill rules.
		public static readonly Dictionary<Type, Func<IEnumerable>> Providers = new Dictionary<Type, Func<IEnumerable>>();

		// Which declaring types have their public fields filled (default: every type outside the engine stand-in).
		public static Func<Type, bool> FillFieldsOf = t => t.Assembly != typeof(Object).Assembly;

		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static readonly Dictionary<Type, Type[]> concrete = new Dictionary<Type, Type[]>();

		// The player's data folder (Application.dataPath); setting it reloads PlayerPrefs from there.
		public static string DataPath
		{
			get { return dataPath; }
			set
			{
				dataPath = value;
				PlayerPrefs.Load();
			}
		}

		public static void Register<T>(Func<IEnumerable<T>> provider)
		{
			Providers[typeof(T)] = () => provider();
		}

		public static void RegisterScene(string name, params Type[] rootComponentTypes)
		{
			Engine.scenes.Add(new KeyValuePair<string, Type[]>(name, rootComponentTypes));
		}

		// As above, with what the scene's editor settings add to the made roots (components on the same object, wired events), before they wake.
		public static void RegisterScene(string name, Action<List<GameObject>> compose, params Type[] rootComponentTypes)
		{
			RegisterScene(name, rootComponentTypes);
			Engine.composers[name] = compose;
		}

		public static void LoadScene(int index)
		{
			Application.LoadLevel(index);
		}

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
		}

		public static void Reset()
		{
			Engine.ResetAll();
			pendingKeys.Clear();
			Input.keys.Clear();
			Input.mouse = new Vector3(0, 0, 0);
			for (int i = 0; i < 3; i++)
			{
				Input.buttons[i] = false;
			}
			Application.logCallback = null;
			LastOpenedUrl = null;
			QuitRequested = false;
			Exceptions.Clear();
			PlayerPrefs.Load();
		}

		// Every live object of the scene (not prefabs), roots and children, in hierarchy order.
		public static List<GameObject> SceneObjects
		{
			get { return Engine.SceneObjects().ToList(); }
		}

		/// <summary>
		/// No FixedUpdate is sent in this loop, unlike Unity, which calls it before Update; each
		/// frame here also lasts exactly FrameTime.
		/// </summary>
		public static void Step()
		{
			Engine.time += FrameTime;
			Engine.frameCount++;
			Input.keys.Clear();
			Input.keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
			Engine.RunStarts();
			Engine.Broadcast("Update", true);
			Engine.RunInvokes();
			Engine.RunCoroutines();
			Engine.Broadcast("LateUpdate", true);
			// Every started, active and enabled behaviour gets OnBecameVisible once, with or
			// without a renderer or camera, unlike Unity, which sends it only for renderers that a
			// camera starts to see.
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
			{
				if (!mb.visibleSent && mb.started && mb.isActiveAndEnabled)
				{
					mb.visibleSent = true;
					Engine.CallMessage(mb, "OnBecameVisible", null);
				}
			}
			GUI.BeginFrame();
			try
			{
				Engine.Broadcast("OnGUI", true);
			}
			finally
			{
				GUI.EndFrame();
			}
			Engine.RunDestroys();
			Engine.RunSceneLoads();
			Input.keys.Clear();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		public static void Quit()
		{
			if (!QuitRequested)
			{
				QuitRequested = true;
				Engine.Broadcast("OnApplicationQuit", false);
				PlayerPrefs.Save();
			}
		}

		public static void PressKey(KeyCode key)
		{
			pendingKeys.Add(key);
		}

		public static Vector3 ScreenPositionOf(GameObject go)
		{
			Camera cam = Camera.main;
			return cam == null ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : cam.WorldToScreenPoint(go.transform.position);
		}

		// Input reaches objects inside a frame, after the Start of the objects made since the last one (Unity's frame order).
		public static void StartPending()
		{
			Engine.RunStarts();
		}

		public static void Tap(GameObject go)
		{
			Input.mouse = ScreenPositionOf(go);
			Input.buttons[0] = true;
			// The object gets OnMouseDown directly, collider or not, unlike Unity, which casts a
			// ray from the camera and needs a collider under the pointer.
			go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			Step();
			go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			Input.buttons[0] = false;
			Step();
		}

		// A press on the object, the pointer moved by screenDelta (pixels, y up) over a few frames, and a release; the pointer stays where it ended.
		public static void Drag(GameObject go, Vector3 screenDelta)
		{
			const int steps = 5;
			Vector3 start = ScreenPositionOf(go);
			Input.mouse = start;
			Input.buttons[0] = true;
			go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			Step();
			for (int i = 1; i <= steps; i++)
			{
				Input.mouse = start + screenDelta * ((float)i / steps);
				if (go)
				{
					// OnMouseDrag is sent only on the five frames that move the pointer, unlike
					// Unity, which sends it on every frame the button stays held after the press.
					go.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
				}
				Step();
			}
			if (go)
			{
				go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			}
			Input.buttons[0] = false;
			Step();
		}

		// ---- scene and prefab content ----

		// Makes one object carrying componentType, its public fields filled as the editor would have set them; a scene object is activated at once.
		public static Component MakeObject(Type componentType, bool asPrefab)
		{
			Component c;
			Engine.deferring++;
			try
			{
				c = Build(componentType, asPrefab);
			}
			finally
			{
				Engine.deferring--;
			}
			if (!asPrefab)
			{
				Engine.Sync(c.gameObject);
			}
			return c;
		}

		internal static Component Build(Type componentType, bool asPrefab)
		{
			return MakeChild(componentType, componentType.Name, asPrefab, null, 0, new List<Type>());
		}

		static Component MakeChild(Type type, string name, bool asPrefab, Transform parent, int depth, List<Type> path)
		{
			GameObject go = NewObject(name, asPrefab, parent);
			Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
			List<Type> inner = new List<Type>(path) { type };
			foreach (Component added in go.components.ToArray())
			{
				if (!(added is Transform))
				{
					Fill(added, go.transform, depth, inner);
				}
			}
			return c;
		}

		static GameObject NewObject(string name, bool asPrefab, Transform parent)
		{
			if (asPrefab || parent == null)
			{
				Engine.makingAssets += asPrefab ? 1 : 0;
				try
				{
					return new GameObject(name);
				}
				finally
				{
					Engine.makingAssets -= asPrefab ? 1 : 0;
				}
			}
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go;
		}

		static bool IsList(Type t, out Type element)
		{
			element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			return element != null;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static Type[] ConcreteTypes(Type baseType)
		{
			if (!concrete.TryGetValue(baseType, out Type[] types))
			{
				types = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
				{
					try
					{
						return a.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						return e.Types.Where(t => t != null).ToArray();
					}
				}).Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && baseType.IsAssignableFrom(t)).OrderBy(t => t.FullName, StringComparer.Ordinal).ToArray();
				concrete[baseType] = types;
			}
			return types;
		}

		// Fills the null public fields of target (a component, a ScriptableObject or a [Serializable] object).
		static void Fill(object target, Transform owner, int depth, List<Type> path)
		{
			for (Type t = target.GetType(); t != null && FillFieldsOf(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					object value = f.GetValue(target);
					object made = Make(f.FieldType, f.Name, value, owner, depth, path);
					if (made != null)
					{
						f.SetValue(target, made);
					}
				}
			}
		}

		static object Make(Type type, string name, object current, Transform owner, int depth, List<Type> path)
		{
			bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || owner == null;
			bool isList = IsList(type, out Type element);
			if (isList ? current != null && ((IList)current).Count > 0 : current != null)
			{
				return null;
			}
			if (type == typeof(string))
			{
				return "";
			}
			if (Providers.TryGetValue(isList ? element : type, out Func<IEnumerable> provider))
			{
				List<object> items = provider().Cast<object>().ToList();
				return isList ? MakeList(type, element, items) : items.FirstOrDefault();
			}
			if (isList)
			{
				List<object> items = new List<object>();
				if (depth < 6 && typeof(Component).IsAssignableFrom(element) && !path.Contains(element) && ConcreteTypes(element).Any(c => c != element))
				{
					List<Type> inner = new List<Type>(path) { element };
					foreach (Type c in ConcreteTypes(element))
					{
						if (!path.Contains(c))
						{
							items.Add(MakeChild(c, c.Name, true, null, depth + 1, inner));
						}
					}
				}
				else if (depth < 6 && !path.Contains(element) && (IsSerializableClass(element) || (typeof(ScriptableObject).IsAssignableFrom(element) && !element.IsAbstract)))
				{
					items.Add(Make(element, element.Name, null, owner, depth, path));
				}
				return MakeList(type, element, items);
			}
			if (type == typeof(Texture) || type == typeof(Texture2D))
			{
				return new Texture2D(100, 100) { name = name };
			}
			if (type == typeof(Sprite))
			{
				return Sprite.Blank(name);
			}
			if (type == typeof(AudioClip) || type == typeof(Material) || type == typeof(Shader))
			{
				Object art = (Object)Activator.CreateInstance(type, true);
				art.name = name;
				return art;
			}
			if (depth >= 6 || path.Contains(type))
			{
				return null;
			}
			if (type == typeof(GameObject))
			{
				return NewObject(name, prefab, owner);
			}
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour))
			{
				return MakeChild(type, name, prefab, owner, depth + 1, path);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
			{
				ScriptableObject so = Engine.NewScriptable(type);
				so.name = name;
				Fill(so, null, depth + 1, new List<Type>(path) { type });
				Engine.CallMessage(so, "Awake", null);
				Engine.CallMessage(so, "OnEnable", null);
				return so;
			}
			if (IsSerializableClass(type) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object o = Activator.CreateInstance(type);
				Fill(o, owner, depth + 1, new List<Type>(path) { type });
				return o;
			}
			return null;
		}

		static object MakeList(Type listType, Type element, List<object> items)
		{
			items = items.Where(i => i != null && element.IsInstanceOfType(i)).ToList();
			if (listType.IsArray)
			{
				Array a = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					a.SetValue(items[i], i);
				}
				return a;
			}
			IList list = (IList)Activator.CreateInstance(listType);
			foreach (object i in items)
			{
				list.Add(i);
			}
			return list;
		}
	}
}

// Stand-in for the Unity engine's core: the object registry, lifecycle messages in Unity's order, coroutines, Invoke, destruction, cloning and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class PendingInvoke
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static readonly List<KeyValuePair<string, Type[]>> scenes = new List<KeyValuePair<string, Type[]>>();
		internal static readonly Dictionary<string, Action<List<GameObject>>> composers = new Dictionary<string, Action<List<GameObject>>>();
		internal static string sceneName = "";
		internal static int sceneIndex = -1;
		internal static int pendingLoad = -1;
		internal static AsyncOperation pendingOp;
		internal static double time;
		internal static double levelLoadTime;
		internal static int frameCount;
		internal static int makingAssets;
		internal static int deferring;
		const double Epsilon = 1e-6;

		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform), typeof(GameObject) };

		// ---- messages ----

		internal static MethodInfo Method(Type type, string name, bool withArg)
		{
			(Type, string, bool) key = (type, name, withArg);
			if (methods.TryGetValue(key, out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? candidates.FirstOrDefault();
				if (found != null)
				{
					break;
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object CallMessage(object target, string name, object arg)
		{
			MethodInfo m = Method(target.GetType(), name, arg != null);
			if (m == null)
			{
				return null;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			Player.Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- registry ----

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
			}
			else if (c is Camera cam)
			{
				cameras.Add(cam);
			}
		}

		internal static ScriptableObject NewScriptable(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			scriptables.Add(so);
			return so;
		}

		internal static GameObject GameObjectOf(Object o)
		{
			return o is GameObject g ? g : o is Component c ? c.go : null;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.asset && !root.destroyed)
				{
					foreach (GameObject g in root.Subtree(true))
					{
						yield return g;
					}
				}
			}
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
			{
				foreach (ScriptableObject so in scriptables.ToArray())
				{
					if (!so.destroyed && type.IsInstanceOfType(so))
					{
						yield return so;
					}
				}
			}
			foreach (GameObject g in SceneObjects())
			{
				if (!g.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(g))
				{
					yield return g;
				}
				foreach (Component c in g.components.ToArray())
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}

		// ---- lifecycle ----

		internal static void Sync(GameObject go)
		{
			if (deferring > 0)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				SyncComponent(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Sync(child.go);
			}
		}

		internal static void SyncComponent(Component c)
		{
			if (deferring > 0 || !(c is MonoBehaviour mb) || mb.destroyed)
			{
				return;
			}
			if (mb.go.live && !mb.awoken)
			{
				mb.awoken = true;
				CallMessage(mb, "Awake", null);
			}
			bool on = mb.go.live && mb.enabledValue && !mb.destroyed;
			if (on && !mb.onEnabled)
			{
				mb.onEnabled = true;
				CallMessage(mb, "OnEnable", null);
			}
			else if (!on && mb.onEnabled)
			{
				mb.onEnabled = false;
				CallMessage(mb, "OnDisable", null);
			}
			if (!mb.go.live)
			{
				StopCoroutines(mb, co => true);
			}
		}

		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
				{
					mb.started = true;
					if (CallMessage(mb, "Start", null) is IEnumerator e)
					{
						StartCoroutine(mb, e, "Start");
					}
				}
			}
		}

		internal static void Broadcast(string message, bool needStarted)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if ((mb.started || !needStarted) && mb.isActiveAndEnabled && Method(mb.GetType(), message, false) != null)
				{
					CallMessage(mb, message, null);
				}
			}
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null)
			{
				return null;
			}
			if (owner.destroyed || !owner.go.live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				bool moved;
				try
				{
					moved = co.routine.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					moved = false;
				}
				if (!moved || co.done)
				{
					Finish(co);
					foreach (Coroutine waiting in coroutines.ToArray())
					{
						if (waiting.waitFor == co && !waiting.done)
						{
							Advance(waiting);
						}
					}
					return;
				}
				object y = co.routine.Current;
				co.waitFor = null;
				co.waitFrame = frameCount + 1;
				co.waitUntil = 0;
				if (y is WaitForSeconds w)
				{
					co.waitUntil = time + w.seconds;
				}
				else if (y is IEnumerator nested)
				{
					co.waitFor = StartCoroutine(co.owner, nested, null);
				}
				else if (y is Coroutine || y is WWW || y is AsyncOperation)
				{
					co.waitFor = y;
				}
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			if (frameCount < co.waitFrame || time + Epsilon < co.waitUntil)
			{
				return false;
			}
			switch (co.waitFor)
			{
				case Coroutine c:
					return c.done;
				case WWW www:
					// Once its frame and time are due, a WWW wait ends after this call whatever
					// state the download is in, and the coroutine resumes; Unity resumes it only
					// when the download is done, with no time limit.
					www.Wait(TimeSpan.FromSeconds(30));
					return true;
				case AsyncOperation op:
					return op.done;
			}
			return true;
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && Ready(co))
				{
					Advance(co);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner == (object)owner && which(co))
				{
					Finish(co);
				}
			}
		}

		internal static void RunInvokes()
		{
			foreach (PendingInvoke i in invokes.Where(i => i.at <= time + Epsilon).OrderBy(i => i.at).ToArray())
			{
				if (invokes.Remove(i) && !i.owner.destroyed)
				{
					CallMessage(i.owner, i.method, null);
				}
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + t));
		}

		internal static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> d in destroyQueue.Where(d => d.Value <= time + Epsilon).ToArray())
			{
				destroyQueue.Remove(d);
				if (!d.Key.destroyed)
				{
					DestroyNow(d.Key);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject g)
			{
				DestroyGameObject(g);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.go.components.Remove(c);
			}
			else
			{
				if (obj is ScriptableObject so)
				{
					CallMessage(so, "OnDisable", null);
					CallMessage(so, "OnDestroy", null);
					scriptables.Remove(so);
				}
				obj.destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.onEnabled)
				{
					mb.onEnabled = false;
					CallMessage(mb, "OnDisable", null);
				}
				if (mb.awoken)
				{
					CallMessage(mb, "OnDestroy", null);
				}
				StopCoroutines(mb, co => true);
				invokes.RemoveAll(i => i.owner == (object)mb);
				behaviours.Remove(mb);
			}
			if (c is Camera cam)
			{
				cameras.Remove(cam);
			}
			c.destroyed = true;
		}

		static void DestroyGameObject(GameObject g)
		{
			if (g.destroyed)
			{
				return;
			}
			List<GameObject> all = g.Subtree(true).ToList();
			foreach (GameObject o in all)
			{
				o.dying = true;
			}
			foreach (GameObject o in all)
			{
				foreach (Component c in o.components.ToArray())
				{
					DestroyComponent(c);
				}
				o.destroyed = true;
			}
			Transform parent = g.transform.parentValue;
			if (parent != null)
			{
				parent.children.Remove(g.transform);
			}
			else
			{
				roots.Remove(g);
			}
		}

		// ---- cloning ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject src = GameObjectOf(original);
			if (src == null)
			{
				Object copy = original is Material m ? new Material(m) : original.ShallowCopy();
				if (copy is ScriptableObject so)
				{
					scriptables.Add(so);
				}
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone;
			deferring++;
			try
			{
				clone = CloneTree(src, null, map, pairs);
				clone.name = src.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs)
				{
					CopyFields(p.Key, p.Value, map, 0);
					if (p.Key is Behaviour b)
					{
						((Behaviour)p.Value).enabledValue = b.enabledValue;
					}
				}
				if (position.HasValue)
				{
					clone.transform.position = position.Value;
				}
				if (rotation.HasValue)
				{
					clone.transform.rotation = rotation.Value;
				}
			}
			finally
			{
				deferring--;
			}
			Sync(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(src.name);
			clone.asset = false;
			clone.activeValue = src.activeValue;
			clone.layer = src.layer;
			clone.tag = src.tag;
			map[src] = clone;
			map[src.transform] = clone.transform;
			clone.transform.localPosition = src.transform.localPosition;
			clone.transform.localRotation = src.transform.localRotation;
			clone.transform.localScale = src.transform.localScale;
			if (parent != null)
			{
				roots.Remove(clone);
				clone.transform.parentValue = parent;
				parent.children.Add(clone.transform);
			}
			foreach (Component component in src.components)
			{
				if (component is Transform || component.destroyed)
				{
					continue;
				}
				Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
				componentCopy.go = clone;
				clone.components.Add(componentCopy);
				Register(componentCopy);
				map[component] = componentCopy;
				pairs.Add(new KeyValuePair<Component, Component>(component, componentCopy));
			}
			foreach (Transform child in src.transform.children.ToArray())
			{
				CloneTree(child.go, clone.transform, map, pairs);
			}
			return clone;
		}

		static readonly object Fresh = new object();

		// Copies every instance field (public and private) below the engine's own bookkeeping; references into the clone are re-pointed.
		static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			Type type = src.GetType();
			if (!copied.TryGetValue(type, out FieldInfo[] fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && !engineBases.Contains(t); t = t.BaseType)
				{
					// Unity's Instantiate copies only public fields and those marked
					// SerializeField; here private unmarked fields and auto-property backing
					// fields are copied too, and only NonSerialized ones are left out.
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false)));
				}
				copied[type] = fields = list.ToArray();
			}
			foreach (FieldInfo f in fields)
			{
				object v = CopyValue(f.GetValue(src), map, depth);
				// Fresh marks a value of a type this copy does not handle, such as a Dictionary.
				// If the clone's own initialiser set that field, the clone keeps that value. If it
				// left the field null, the clone shares the original's object. In Unity, such a
				// field stays as the initialiser left it, null included.
				if (v == Fresh)
				{
					if (f.GetValue(dst) != null)
					{
						continue;
					}
					v = f.GetValue(src);
				}
				f.SetValue(dst, v);
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType)
			{
				return v;
			}
			if (v is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			// A method of a script inside the copy is called on the copy's script, as the editor's wiring is.
			if (v is Delegate d)
			{
				Delegate result = null;
				foreach (Delegate part in d.GetInvocationList())
				{
					result = Delegate.Combine(result, part.Target is Object target && map.TryGetValue(target, out Object copy) ? Delegate.CreateDelegate(part.GetType(), copy, part.Method) : part);
				}
				return result;
			}
			Type type = v.GetType();
			if (depth > 8)
			{
				return v;
			}
			if (v is Array a)
			{
				Array arrayCopy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object element = CopyValue(a.GetValue(i), map, depth + 1);
					arrayCopy.SetValue(element == Fresh ? a.GetValue(i) : element, i);
				}
				return arrayCopy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList listCopy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
				{
					object element = CopyValue(item, map, depth + 1);
					listCopy.Add(element == Fresh ? item : element);
				}
				return listCopy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !(v is IEnumerable))
			{
				object objectCopy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, objectCopy, map, depth + 1);
				return objectCopy;
			}
			return Fresh;
		}

		// ---- scenes ----

		internal static int SceneIndex(string name)
		{
			return scenes.FindIndex(s => s.Key == name);
		}

		internal static void RequestLoad(int index, AsyncOperation op)
		{
			if (index < 0 || index >= scenes.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				if (op != null)
				{
					op.done = true;
				}
				return;
			}
			pendingLoad = index;
			pendingOp = op;
		}

		// At the end of a frame: an async load gains progress up to 0.9 and waits for allowSceneActivation.
		internal static void RunSceneLoads()
		{
			if (pendingLoad < 0)
			{
				return;
			}
			// Progress moves by a fixed 0.3 per call (0.3, 0.6, 0.9) rather than with real loading
			// as in Unity. So the scene activates at the fourth call at the earliest, and only
			// once allowSceneActivation is true.
			if (pendingOp != null && (pendingOp.progressValue < 0.9f || !pendingOp.allowSceneActivation))
			{
				pendingOp.progressValue = Math.Min(0.9f, pendingOp.progressValue + 0.3f);
				return;
			}
			int index = pendingLoad;
			AsyncOperation op = pendingOp;
			pendingLoad = -1;
			pendingOp = null;
			LoadSceneNow(index);
			if (op != null)
			{
				op.progressValue = 1f;
				op.done = true;
			}
		}

		internal static void LoadSceneNow(int index)
		{
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.asset && !root.keep)
				{
					DestroyGameObject(root);
				}
			}
			sceneIndex = index;
			sceneName = scenes[index].Key;
			levelLoadTime = time;
			List<GameObject> made = new List<GameObject>();
			deferring++;
			try
			{
				foreach (Type t in scenes[index].Value)
				{
					made.Add(Player.Build(t, false).gameObject);
				}
				Action<List<GameObject>> compose;
				if (composers.TryGetValue(sceneName, out compose))
				{
					compose(made);
				}
				// A scene whose built objects include no Camera gets a Main Camera at (0, 0, -10)
				// here; Unity loads a scene with only the objects saved in it and adds none.
				if (!made.Any(g => g.GetComponent<Camera>() != null))
				{
					GameObject cam = new GameObject("Main Camera");
					cam.tag = "MainCamera";
					cam.AddComponent<Camera>();
					cam.transform.position = new Vector3(0, 0, -10);
					made.Insert(0, cam);
				}
			}
			finally
			{
				deferring--;
			}
			foreach (GameObject g in made)
			{
				Sync(g);
			}
		}

		internal static void ResetAll()
		{
			foreach (GameObject root in roots.ToArray())
			{
				DestroyGameObject(root);
			}
			foreach (ScriptableObject so in scriptables)
			{
				so.destroyed = true;
			}
			roots.Clear();
			behaviours.Clear();
			cameras.Clear();
			scriptables.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			composers.Clear();
			sceneName = "";
			sceneIndex = -1;
			pendingLoad = -1;
			pendingOp = null;
			time = 0;
			levelLoadTime = 0;
			frameCount = 0;
			makingAssets = 0;
			deferring = 0;
		}
	}
}

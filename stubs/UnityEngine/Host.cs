// Stand-in for the Unity engine (UnityEngine): the player loop, scenes, cloning and input that the host plays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Each Frame advances the clock by this fixed step instead of real elapsed time, so Run(1)
		/// at the default 0.05 runs 20 frames.
		/// </summary>
		public static float step = 0.05f;
		public static List<string> guiBoxes = new List<string>();
		public static event Action afterUpdate;

		internal static double now;
		internal static int frameCount;
		internal static GameObject pendingOwner;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Component> held = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static int building;
		internal static string pendingLevel;

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally
			{
				if (--building == 0) WakeHeld();
			}
		}

		static void WakeHeld()
		{
			while (held.Count > 0)
			{
				var batch = new HashSet<Component>(held, ReferenceEqualityComparer.Instance);
				held.Clear();
				foreach (Component c in batch) c.held = false;
				// Awake and OnEnable run object by object in ascending id order here; Unity sets
				// no fixed order across GameObjects.
				foreach (GameObject g in batch.Select(c => c.go).Distinct().OrderBy(g => g.id).ToList())
					foreach (Component c in g.components.ToArray())
						if (batch.Contains(c)) Refresh(c);
			}
		}

		/// <summary>
		/// Tears down and rebuilds at once from a registered build action; Unity's
		/// SceneManager.LoadScene finishes on the next frame. Roots whose kept flag is set are not
		/// destroyed.
		/// </summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (Transform root in roots.ToArray())
				if (!root.go.kept) DestroyNow(root.go);
			Build(build);
		}

		public static void Frame()
		{
			frameCount++;
			now += step;
			Input.BeginFrame();
			Component[] all = components.ToArray();
			foreach (Component c in all)
			{
				var mb = c as MonoBehaviour;
				if (mb == null || !mb.live || mb.started) continue;
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator routine && mb.live) mb.StartCoroutine(routine);
			}
			// Only Start, Update, Invoke targets, coroutines, afterUpdate handlers and OnGUI run
			// in a frame; LateUpdate and FixedUpdate, which Unity calls, never run here.
			foreach (Component c in all)
				if (c is MonoBehaviour mb && mb.live && mb.started) Call(mb, "Update");
			foreach (var inv in invokes.Where(i => i.Item3 <= now + 1e-6).OrderBy(i => i.Item3).ToList())
			{
				invokes.Remove(inv);
				if (!inv.Item1.destroyed) Call(inv.Item1, inv.Item2);
			}
			foreach (Coroutine co in coroutines.ToArray())
				if (co.Ready) co.Step();
			if (afterUpdate != null)
				foreach (Action a in afterUpdate.GetInvocationList().Cast<Action>())
				{
					try { a(); }
					catch (Exception e) { LogException(e); }
				}
			guiBoxes.Clear();
			// OnGUI runs once per frame here, while Unity calls it for each GUI event, so at least
			// for layout and repaint.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb.live) Call(mb, "OnGUI");
			while (doomed.Count > 0)
			{
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		public static void Run(float seconds)
		{
			double end = now + seconds;
			while (now < end - 1e-6) Frame();
		}

		public static void TouchDown(Vector2 screen) => Input.Touch(screen, true, false);
		public static void TouchMove(Vector2 screen) => Input.Touch(screen, false, false);
		public static void TouchUp(Vector2 screen) => Input.Touch(screen, false, true);

		public static void Tap(GameObject go)
		{
			Camera cam = Camera.main;
			if (cam == null) throw new InvalidOperationException("Tap needs an active camera tagged MainCamera");
			Collider2D col = go.GetComponent<Collider2D>();
			Vector2 screen = cam.WorldToScreenPoint(col != null ? col.bounds.center : go.transform.position);
			TouchDown(screen);
			Frame();
			TouchUp(screen);
			Frame();
		}

		/// <summary>
		/// Sends OnTriggerEnter straight to every awake behaviour of the object without any physics
		/// contact; in Unity the message comes from the physics step.
		/// </summary>
		public static void Trigger(GameObject go, Collider other)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awake && !mb.destroyed) Call(mb, "OnTriggerEnter", other);
		}

		public static void Quit()
		{
			var behaviours = components.OfType<MonoBehaviour>().Where(b => b.awake && b.go.activeInHierarchy).ToList();
			foreach (MonoBehaviour b in behaviours)
				if (!b.destroyed) Call(b, "OnApplicationPause", true);
			foreach (MonoBehaviour b in behaviours)
				if (!b.destroyed) Call(b, "OnApplicationQuit");
		}

		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Coroutine co in coroutines) co.done = true;
			objects.Clear();
			components.Clear();
			roots.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			held.Clear();
			scenes.Clear();
			guiBoxes.Clear();
			building = 0;
			pendingLevel = null;
			Input.Clear();
		}

		public static GameObject Find(string name) => objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		internal static Component Attach(GameObject g, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("Can't add component of type " + type.Name);
			GameObject previous = pendingOwner;
			pendingOwner = g;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { pendingOwner = previous; }
			c.go = g;
			g.components.Add(c);
			components.Add(c);
			if (building > 0)
			{
				c.held = true;
				held.Add(c);
			}
			return c;
		}

		internal static void RefreshTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Refresh(c);
			foreach (Transform child in g.transform.children.ToArray()) RefreshTree(child.go);
		}

		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.held || c.go == null) return;
			bool active = c.go.activeInHierarchy;
			if (!active && c is MonoBehaviour m) StopCoroutines(m);
			var b = c as Behaviour;
			if (b == null) return;
			if (active && !c.awake)
			{
				c.awake = true;
				Call(c, "Awake");
			}
			bool want = c.awake && !c.destroyed && c.go.activeInHierarchy && b.enabledFlag;
			if (want == c.live) return;
			c.live = want;
			Call(c, want ? "OnEnable" : "OnDisable");
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine co in coroutines.Where(co => co.owner == b).ToList()) co.Stop();
		}

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (!doomed.Any(o => ReferenceEquals(o, obj))) doomed.Add(obj);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.go);
				Drop(g.transform.Siblings, g.transform);
				foreach (Component c in g.components.ToArray()) DestroyNow(c);
				Drop(objects, g);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour m) StopCoroutines(m);
				if (c.live)
				{
					c.live = false;
					Call(c, "OnDisable");
				}
				if (c.awake) Call(c, "OnDestroy");
				Drop(c.go.components, c);
				Drop(components, c);
				invokes.RemoveAll(i => ReferenceEquals(i.Item1, c));
				if (c is MonoBehaviour m2) StopCoroutines(m2);
			}
			o.destroyed = true;
		}

		internal static void Drop<T>(List<T> list, T item) where T : class => list.RemoveAll(x => ReferenceEquals(x, item));

		internal static MethodInfo Method(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			Type[] args = name == "OnApplicationPause" ? new[] { typeof(bool) } : name == "OnTriggerEnter" ? new[] { typeof(Collider) } : Type.EmptyTypes;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
			return methods[key] = found;
		}

		internal static object Call(Component c, string name, params object[] args)
		{
			if (!(c is MonoBehaviour)) return null;
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return null;
		}

		internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

		internal static Object Clone(Object original, Transform parent)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if (source == null) throw new NotSupportedException("Only game objects and components can be instantiated");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Build(() =>
			{
				GameObject copy = CloneTree(source, parent, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, 0);
			});
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, selfActive = source.selfActive };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = Attach(copy, c.GetType());
				if (c is Behaviour b) ((Behaviour)cc).enabledFlag = b.enabledFlag;
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.go, copy.transform, map);
			return copy;
		}

		static readonly object skip = new object();

		static bool Engine(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

		static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value;
					if (Engine(t))
					{
						if (!f.FieldType.IsValueType && f.FieldType != typeof(string) && !typeof(Object).IsAssignableFrom(f.FieldType)) continue;
						value = f.GetValue(source);
						if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
					}
					else
					{
						if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
						value = CopyValue(f.GetValue(source), f.FieldType, map, depth);
						if (value == skip) continue;
					}
					f.SetValue(target, value);
				}
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
				return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type.IsValueType && Engine(type))
				return value;
			if (depth > 10 || typeof(Delegate).IsAssignableFrom(type)) return skip;
			// A null field of a serializable class stays null in the copy here, while Unity's
			// serializer, which keeps no null for such classes, gives the clone a new instance.
			if (value == null) return type.IsValueType ? skip : null;
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				var source = (Array)value;
				Array copy = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object v = CopyValue(source.GetValue(i), element, map, depth + 1);
					if (v != skip) copy.SetValue(v, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object v = CopyValue(item, element, map, depth + 1);
					list.Add(v == skip ? null : v);
				}
				return list;
			}
			if (!type.IsDefined(typeof(SerializableAttribute), false) || type.IsAbstract || type.IsInterface) return skip;
			object result = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, result, type, map, depth + 1);
			return result;
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public string name
		{
			get { return this is Component c && c.go != null ? c.go.name : objectName; }
			set { if (this is Component c && c.go != null) c.go.name = value; else objectName = value; }
		}

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Host.Destroy(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			// On a child object this marks its root as kept, whereas Unity applies
			// DontDestroyOnLoad only to root objects and warns otherwise.
			GameObject go = target as GameObject ?? (target as Component)?.go;
			if (go == null) return;
			Transform t = go.transform;
			while (t.parentT != null) t = t.parentT;
			t.go.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		/// <summary>
		/// Only components are searched, so asking for GameObject finds nothing here, unlike Unity.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Host.components.Where(c => !c.destroyed && c.go.activeInHierarchy).OfType<T>().ToArray();

		public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, selfActive = true;
		public string tag = "Untagged";
		public Transform transform { get; }


		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = (Transform)Host.Attach(this, typeof(Transform));
			Host.roots.Add(transform);
		}

		public bool activeSelf => selfActive;
		public bool activeInHierarchy => selfActive && !destroyed && (transform.parentT == null || transform.parentT.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			Host.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = Host.Attach(this, type);
			Host.Refresh(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.go, includeInactive, found);
		}

		/// <summary>
		/// Any tag string is accepted, and a tag that no active object carries gives null, whereas
		/// Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) =>
			Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awake, live, held;

		public Component() { go = Host.pendingOwner; }

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer => go.GetComponent<Renderer>();
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set { enabledFlag = value; Host.Refresh(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (destroyed || go == null || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			Host.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.Stop();
		}

		public void StopAllCoroutines() => Host.StopCoroutines(this);

		public void Invoke(string methodName, float time)
		{
			if (Host.Method(GetType(), methodName) == null)
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			else
				Host.invokes.Add(Tuple.Create(this, methodName, Host.now + time));
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		readonly List<Coroutine> waiters = new List<Coroutine>();
		internal bool done;
		int stepFrame;
		double waitUntil;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready => !done && Host.frameCount > stepFrame && (waitFor == null || waitFor.done) && Host.now >= waitUntil - 1e-6;

		internal void Step()
		{
			stepFrame = Host.frameCount;
			waitFor = null;
			waitUntil = 0;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Host.LogException(e); more = false; }
			if (done) return;
			if (!more)
			{
				Stop();
				foreach (Coroutine w in waiters.ToArray())
					if (w.waitFor == this && !w.done) w.Step();
				return;
			}
			switch (routine.Current)
			{
				case WaitForSeconds w: waitUntil = Host.now + w.seconds; break;
				case Coroutine c: Wait(c); break;
				case IEnumerator e: Wait(owner.StartCoroutine(e)); break;
			}
		}

		void Wait(Coroutine c)
		{
			if (c == null || c.done) return;
			waitFor = c;
			c.waiters.Add(this);
		}

		internal void Stop()
		{
			done = true;
			Host.coroutines.Remove(this);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos, localScl = Vector3.one;
		Quaternion rot = Quaternion.identity;

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			Vector3 wp = position, ws = lossyScale;
			Host.Drop(Siblings, this);
			parentT = p;
			Siblings.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Host.RefreshTree(go);
		}

		internal List<Transform> Siblings => parentT != null ? parentT.children : Host.roots;
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		/// <summary>
		/// Rotation is stored on its own and never affects position or children. In Unity a
		/// parent's rotation moves its children, and SetParent keeps world rotation.
		/// </summary>
		public Quaternion rotation { get { return rot; } set { rot = value; } }
		public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.position + Vector3.Scale(parentT.lossyScale, localPos); }
			set
			{
				if (parentT == null) { localPos = value; return; }
				Vector3 d = value - parentT.position, s = parentT.lossyScale;
				localPos = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public int GetSiblingIndex() => Siblings.FindIndex(t => ReferenceEquals(t, this));

		public void SetSiblingIndex(int index)
		{
			List<Transform> s = Siblings;
			Host.Drop(s, this);
			s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}

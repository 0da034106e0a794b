// Stand-in for the game engine's object model (UnityEngine namespace): objects with the engine's
// "fake null", game objects, components, the transform hierarchy, MonoBehaviour messages and
// coroutines. Written from the calls in src/. The Engine class at the bottom is the small host
// interface: register scenes and prefabs, build them, run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;
		internal readonly int mId = ++sNextId;
		internal bool mDestroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.mDestroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool aa = Alive(a), ba = Alive(b);
			if (!aa || !ba) return !aa && !ba;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return mId; }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.transform.root.gameObject.mKeep = true;
		}
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = (GameObject)Engine.Instantiate(original);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.Objects())
				if (go.activeInHierarchy)
					foreach (Component c in go.mComponents)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mKeep;
		internal Func<GameObject> mPrefabBuilder;
		public int layer;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			transform.mGameObject = this;
			mComponents.Add(transform);
			if (inScene) Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy { get { return mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == mActiveSelf) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			bool now = activeInHierarchy;
			if (was && !now) Engine.OnDeactivated(this);
			else if (!was && now) Engine.OnActivated(this);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.mGameObject = this;
			mComponents.Add(c);
			Engine.OnComponentAdded(c);
			return c;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in mComponents) if (c is T && !c.mDestroyed) return (T)(object)c;
			return default(T);
		}
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// With no method of that name on any component, this stub does nothing silently, while the
		/// engine's SendMessage by default logs a "has no receiver" error.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in mComponents.ToArray())
				if (c is MonoBehaviour && !c.mDestroyed) Engine.Invoke(c, methodName, value, true);
		}

		/// <summary>Finds an active object by name; "A/B" means a B whose parent is named A.</summary>
		public static GameObject Find(string name)
		{
			// The leading slash is trimmed, so "/A/B" matches a B under an A at any depth; in the
			// engine a leading slash requires A to be a root object.
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.Objects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		bool mEnabled = true;
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public AudioSource audio { get { return mGameObject.audio; } }
		public Renderer renderer { get { return mGameObject.renderer; } }
		public void SendMessage(string methodName, object value = null) { mGameObject.SendMessage(methodName, value); }
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (this is MonoBehaviour && mGameObject.activeInHierarchy && ((MonoBehaviour)this).mAwoken)
					Engine.Invoke(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class Behaviour : Component { }

	public class Coroutine
	{
		internal MonoBehaviour mOwner;
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal object mWait;
		internal float mWaitUntil;
		internal bool mDone;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mStarted;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				// Keeps the world position and rotation, as the engine does.
				Vector3 pos = position;
				Quaternion rot = rotation;
				if (mParent != null) mParent.mChildren.Remove(this);
				mParent = value;
				if (value != null) value.mChildren.Add(this);
				position = pos;
				rotation = rot;
			}
		}
		public Transform root { get { return mParent == null ? this : mParent.root; } }
		public int childCount { get { return mChildren.Count(c => !c.mDestroyed); } }

		public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 l = rotation.inverse * (p - position);
			return new Vector3(s.x != 0 ? l.x / s.x : 0, s.y != 0 ? l.y / s.y : 0, s.z != 0 ? l.z / s.z : 0);
		}
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : mParent.rotation.inverse * value; }
		}

		/// <summary>Direct children only, active or not.</summary>
		public Transform FindChild(string name) { return Find(name); }
		/// <summary>
		/// Only a direct child with exactly this name is found, so a name containing '/' finds
		/// nothing here; the engine's Transform.Find reads such a name as a path down through
		/// descendants.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform c in mChildren) if (!c.mDestroyed && c.name == name) return c;
			return null;
		}
		public IEnumerator GetEnumerator() { return mChildren.Where(c => !c.mDestroyed).ToList().GetEnumerator(); }
	}

	/// <summary>
	/// The engine's part, run by the host: scenes and prefabs registered by name, the object list,
	/// the lifecycle in the engine's order, coroutines, deferred destroys and level loads.
	/// </summary>
	public static class Engine
	{
		static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> sPrefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> sPrefabHandles = new Dictionary<string, GameObject>();
		static List<GameObject> sObjects = new List<GameObject>();
		static List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
		static List<Component> sBuilding;
		static string sPendingLevel;
		static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

		public static void RegisterScene(string name, Action build) { sScenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { sPrefabs[path] = build; sPrefabHandles.Remove(path); }

		/// <summary>Clears every object, coroutine and registration (a fresh engine for a new run).</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects())
				if (go.transform.parent == null) DestroyNow(go);
			sScenes.Clear(); sPrefabs.Clear(); sPrefabHandles.Clear();
			sObjects = new List<GameObject>(); sCoroutines = new List<Coroutine>(); sDestroys.Clear();
			sPendingLevel = null; sBuilding = null;
			Time.Reset(); Input.Reset(); Application.Reset();
		}

		internal static IEnumerable<GameObject> Objects() { return sObjects.Where(o => !o.mDestroyed).ToList(); }
		internal static void Register(GameObject go) { sObjects.Add(go); }

		internal static GameObject PrefabHandle(string path)
		{
			if (!sPrefabs.ContainsKey(path)) return null;
			GameObject handle;
			if (!sPrefabHandles.TryGetValue(path, out handle))
			{
				handle = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
				handle.mPrefabBuilder = sPrefabs[path];
				sPrefabHandles[path] = handle;
			}
			return handle;
		}

		internal static Object Instantiate(Object original)
		{
			GameObject prefab = original as GameObject;
			// Only objects from RegisterPrefab can be copied in this stub; any other object, even
			// a live scene object the engine would clone, throws NotSupportedException.
			if (prefab == null || prefab.mPrefabBuilder == null)
				throw new NotSupportedException("Instantiate: only registered prefabs can be copied here");
			GameObject go = Build(prefab.mPrefabBuilder);
			go.name = prefab.name + "(Clone)";
			return go;
		}

		/// <summary>Builds objects first, then runs Awake and OnEnable on the active ones, in creation order.</summary>
		public static T Build<T>(Func<T> build)
		{
			List<Component> outer = sBuilding;
			List<Component> mine = new List<Component>();
			sBuilding = mine;
			T result;
			try { result = build(); }
			finally { sBuilding = outer; }
			foreach (Component c in mine)
				if (c is MonoBehaviour && !c.mDestroyed && c.gameObject.activeInHierarchy) Wake((MonoBehaviour)c);
			return result;
		}

		internal static void OnComponentAdded(Component c)
		{
			if (sBuilding != null) sBuilding.Add(c);
			else if (c is MonoBehaviour && c.gameObject.activeInHierarchy) Wake((MonoBehaviour)c);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.mAwoken)
			{
				b.mAwoken = true;
				Invoke(b, "Awake", null, false);
			}
			if (b.enabled && !b.mDestroyed && b.gameObject.activeInHierarchy) Invoke(b, "OnEnable", null, false);
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject root)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			Collect(root.transform, list);
			return list;
		}
		static void Collect(Transform t, List<MonoBehaviour> list)
		{
			if (t.mDestroyed) return;
			list.AddRange(t.gameObject.mComponents.OfType<MonoBehaviour>().Where(c => !c.mDestroyed));
			foreach (Transform c in t.mChildren.ToArray()) if (c.gameObject.mActiveSelf) Collect(c, list);
		}

		internal static void OnActivated(GameObject go)
		{
			foreach (MonoBehaviour b in Behaviours(go).ToList())
				if (!b.mDestroyed && b.gameObject.activeInHierarchy) Wake(b);
		}

		internal static void OnDeactivated(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectAll(go.transform, list);
			foreach (MonoBehaviour b in list)
			{
				sCoroutines.RemoveAll(c => c.mOwner == b);
				if (b.mAwoken && b.enabled && !b.mDestroyed) Invoke(b, "OnDisable", null, false);
			}
		}
		static void CollectAll(Transform t, List<MonoBehaviour> list)
		{
			list.AddRange(t.gameObject.mComponents.OfType<MonoBehaviour>().Where(c => !c.mDestroyed));
			foreach (Transform c in t.mChildren.ToArray())
				if (!c.mDestroyed && c.gameObject.mActiveSelf) CollectAll(c, list);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (!sMethods.TryGetValue((type, name), out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				sMethods[(type, name)] = m;
			}
			return m;
		}

		/// <summary>Calls a message method; an int parameter gets the value as int, a missing one its default.</summary>
		internal static bool Invoke(Component target, string name, object value, bool withArg)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (!withArg || value == null) args[0] = ps[0].HasDefaultValue ? ps[0].DefaultValue : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
				else if (pt == typeof(int) && !(value is int)) args[0] = Convert.ToInt32(Math.Round(Convert.ToDouble(value)));
				else if (pt == typeof(float) && !(value is float)) args[0] = Convert.ToSingle(value);
				else args[0] = value;
			}
			try
			{
				object r = m.Invoke(target, args);
				if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				// As the engine does: the exception is logged and the frame goes on.
				Debug.LogError(target.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.mOwner = owner;
			co.mStack.Push(routine);
			Advance(co);
			if (!co.mDone) sCoroutines.Add(co);
			return co;
		}

		// Runs the coroutine until it yields something to wait for, or ends.
		static void Advance(Coroutine co)
		{
			while (co.mStack.Count > 0)
			{
				IEnumerator top = co.mStack.Peek();
				if (!top.MoveNext()) { co.mStack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.mStack.Push((IEnumerator)y); continue; }
				co.mWait = y;
				if (y is WaitForSeconds) co.mWaitUntil = Time.time + ((WaitForSeconds)y).mSeconds;
				return;
			}
			co.mDone = true;
		}

		static bool Ready(Coroutine co)
		{
			if (co.mWait is WaitForSeconds) return Time.time >= co.mWaitUntil - 1e-5f;
			if (co.mWait is WWW) return ((WWW)co.mWait).isDone;
			return true;
		}

		internal static void ScheduleDestroy(Object obj, float t) { sDestroys.Add(new KeyValuePair<Object, float>(obj, t <= 0 ? -1 : Time.time + t)); }

		/// <summary>
		/// No OnDestroy message is ever sent here, only OnDisable; the engine also calls OnDestroy
		/// on each MonoBehaviour of a destroyed object.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj.mDestroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) OnDeactivated(go);
				MarkDestroyed(go.transform);
				if (go.transform.parent != null) go.transform.parent.mChildren.Remove(go.transform);
				sObjects.RemoveAll(o => o.mDestroyed);
			}
			else if (obj is Component)
			{
				Component c = (Component)obj;
				if (c is MonoBehaviour && c.mGameObject.activeInHierarchy && c.enabled) Invoke(c, "OnDisable", null, false);
				sCoroutines.RemoveAll(co => co.mOwner == c);
				c.mDestroyed = true;
				c.mGameObject.mComponents.Remove(c);
			}
			else obj.mDestroyed = true;
		}
		static void MarkDestroyed(Transform t)
		{
			t.gameObject.mDestroyed = true;
			foreach (Component c in t.gameObject.mComponents) c.mDestroyed = true;
			foreach (Transform child in t.mChildren) MarkDestroyed(child);
		}

		public static void LoadLevel(string name)
		{
			// An unregistered name throws here; the engine instead logs an error that the level is
			// not in the build settings and keeps running.
			if (!sScenes.ContainsKey(name)) throw new ArgumentException("No scene registered as " + name);
			sPendingLevel = name;
		}

		/// <summary>Destroys what is not kept and builds the named scene now (the host's first load).</summary>
		public static void LoadLevelNow(string name)
		{
			foreach (GameObject go in Objects())
				if (go.transform.parent == null && !go.mKeep) DestroyNow(go);
			sCoroutines.RemoveAll(c => !c.mOwner || c.mOwner.mDestroyed);
			Application.sLoadedLevelName = name;
			Debug.Log("[engine] scene loaded: " + name);
			Build<object>(() => { sScenes[name](); return null; });
		}

		static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			return Objects().Where(o => o.activeInHierarchy)
				.SelectMany(o => o.mComponents.OfType<MonoBehaviour>()).Where(b => !b.mDestroyed && b.enabled).ToList();
		}

		/// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines, destroys, level load.</summary>
		public static void Step()
		{
			Time.Advance();
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour b in LiveBehaviours())
				{
					if (b.mStarted || b.mDestroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
					b.mStarted = true;
					again = true;
					Invoke(b, "Start", null, false);
				}
			}
			// FixedUpdate and the physics step run exactly once per frame while timeScale is
			// nonzero; the engine runs them zero or more times per frame, as many as the elapsed
			// time fills fixed timesteps.
			if (Time.timeScale != 0)
			{
				foreach (MonoBehaviour b in LiveBehaviours())
					if (b.mStarted && !b.mDestroyed && b.enabled && b.gameObject.activeInHierarchy) Invoke(b, "FixedUpdate", null, false);
				Physics.Step();
			}
			foreach (MonoBehaviour b in LiveBehaviours())
				if (b.mStarted && !b.mDestroyed && b.enabled && b.gameObject.activeInHierarchy) Invoke(b, "Update", null, false);
			foreach (Coroutine co in sCoroutines.ToList())
			{
				if (co.mDone || !sCoroutines.Contains(co)) continue;
				if (!co.mOwner || !co.mOwner.gameObject.activeInHierarchy) { sCoroutines.Remove(co); continue; }
				if (!Ready(co)) continue;
				Advance(co);
				if (co.mDone) sCoroutines.Remove(co);
			}
			foreach (KeyValuePair<Object, float> d in sDestroys.ToList())
			{
				if (d.Value >= 0 && d.Value > Time.time + 1e-5f) continue;
				sDestroys.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
			if (sPendingLevel != null)
			{
				string level = sPendingLevel;
				sPendingLevel = null;
				LoadLevelNow(level);
			}
		}

		/// <summary>Runs frames for that much game time (unscaled, so a paused game still advances its menus).</summary>
		public static void RunFor(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.FRAME));
			for (int i = 0; i < frames; i++) Step();
		}
	}
}

// Stands in for the Unity engine's player loop: the scene's objects, Awake/OnEnable/Start/Update,
// coroutines, Invoke, SendMessage, Destroy, Instantiate, scene loading, and the blank scene that
// stands for the scene data which is not here (design.md, "The blank scene").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	/// <summary>How the blank scene fills one serialized field ("Type.field"), as the Player names it.</summary>
	public sealed class BlankSpec
	{
		/// <summary>Array length; 0 means the default (the scene's instances, or one per stage).</summary>
		public int Length;
		/// <summary>The field is a prefab: its blank objects are assets, outside the scene.</summary>
		public bool Prefab;
		/// <summary>The scene leaves the field empty.</summary>
		public bool Unset;
		/// <summary>Components the blank object holds, by element index.</summary>
		public Func<int, Type[]> Components;
		/// <summary>Inspector values set on the field's component (the Transform for a GameObject), by element index.</summary>
		public Action<Component, int> Setup;
	}

	public static class Engine
	{
		/// <summary>
		/// Each Step moves game time on by exactly this much, a thirtieth of a second, unlike
		/// Unity, where deltaTime follows how long a frame really took.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public const int MaxWireDepth = 5;

		public static int DefaultArrayLength = 11;
		public static readonly Dictionary<string, BlankSpec> Blanks = new Dictionary<string, BlankSpec>();
		/// <summary>Component types that only the objects the scene names hold: GetComponent on a blank object gives null.</summary>
		public static readonly HashSet<Type> NamedOnly = new HashSet<Type>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Builds scene `index` (Application.LoadLevel); set by the Player.</summary>
		public static Action<int> LoadScene;
		public static bool QuitRequested;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> s_routines = new List<Routine>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Component> s_sceneComponents = new List<Component>();
		static readonly Dictionary<Component, List<Component>> s_wiredUnder = new Dictionary<Component, List<Component>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool s_loading;
		static int s_loadLevel = -1;
		static int s_placed;
		internal static int s_frame;

		// ---------------------------------------------------------------- scene

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static GameObject[] Objects()
		{
			s_objects.RemoveAll(go => go.m_destroyed);
			return s_objects.ToArray();
		}

		/// <summary>Ends the running game: every object goes, time and input start again.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (go.m_transform.m_parent == null) Remove(go, false);
			s_objects.Clear();
			s_behaviours.Clear();
			s_routines.Clear();
			s_invokes.Clear();
			s_destroy.Clear();
			s_sceneComponents.Clear();
			s_wiredUnder.Clear();
			Blanks.Clear();
			NamedOnly.Clear();
			Exceptions.Clear();
			QuitRequested = false;
			s_loadLevel = -1;
			s_placed = 0;
			s_frame = 0;
			Time.Reset();
			Input.EndFrame();
			Random.seed = 1;
			Resources.Reset();
			PlayerPrefs.Load();
		}

		/// <summary>Starts building a scene: components added until EndScene wake only then.</summary>
		public static void BeginScene() { s_loading = true; }

		/// <summary>A scene object: blank, named, at the root.</summary>
		public static GameObject SceneObject(string name)
		{
			GameObject go = new GameObject(name);
			go.m_blank = true;
			return go;
		}

		/// <summary>Wires every scene component's unset fields, then wakes them in the order they were added.</summary>
		public static void EndScene()
		{
			Component[] scene = s_sceneComponents.ToArray();
			foreach (Component c in scene) Wire(c, c.GetType(), c.gameObject, 0);
			s_loading = false;
			foreach (Component c in scene) WakeWithWired(c);
			foreach (GameObject go in Objects()) Wake(go);
			Time.LevelLoaded();
		}

		static void WakeWithWired(Component c)
		{
			List<Component> under;
			if (s_wiredUnder.TryGetValue(c, out under))
				foreach (Component d in under.ToArray()) WakeWithWired(d);
			Behaviour b = c as Behaviour;
			if (b != null && c.gameObject.activeInHierarchy) Awaken(b);
		}

		static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray())
				if (c is Behaviour) Awaken((Behaviour)c);
		}

		// ---------------------------------------------------------------- components

		internal static Component Create(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (c is MonoBehaviour) s_behaviours.Add((MonoBehaviour)c);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type, bool blank)
		{
			return AddComponent(go, type, blank, 0);
		}

		static Component AddComponent(GameObject go, Type type, bool blank, int depth)
		{
			if (type == typeof(Transform)) return go.transform;
			Component c = Create(go, type);
			if (s_loading && !blank && !go.m_asset && type.Assembly != typeof(Engine).Assembly) s_sceneComponents.Add(c);
			if (blank || go.m_blank) c.BlankDefaults();
			if (blank && depth <= MaxWireDepth) Wire(c, type, go, depth);
			if (c is Collider2D && go.m_blank && !go.m_asset) PlaceApart(go);
			if (!s_loading && c is Behaviour && go.activeInHierarchy) Awaken((Behaviour)c);
			return c;
		}

		/// <summary>GetComponent on a blank object: the component it would have held, added now.</summary>
		internal static Component AddBlankComponent(GameObject go, Type type)
		{
			// Unlike Unity's GetComponent, which never adds a component, this creates the missing
			// Renderer on a blank object and picks its type from what the object already holds: a
			// TextMesh gives a MeshRenderer, a ParticleSystem a ParticleSystemRenderer, and
			// anything else a SpriteRenderer.
			if (type == typeof(Renderer))
				type = go.GetComponents<TextMesh>().Length > 0 ? typeof(MeshRenderer)
					: go.GetComponents<ParticleSystem>().Length > 0 ? typeof(ParticleSystemRenderer) : typeof(SpriteRenderer);
			else if (type == typeof(Collider2D)) type = typeof(BoxCollider2D);
			if (type.IsAbstract || NamedOnly.Contains(type) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			return AddComponent(go, type, true, 0);
		}

		internal static GameObject BlankChild(GameObject owner, string name)
		{
			GameObject go = new GameObject(name, owner.m_asset);
			go.m_blank = true;
			go.m_transform.m_parent = owner.m_transform;
			owner.m_transform.m_children.Add(go.m_transform);
			return go;
		}

		static void PlaceApart(GameObject go)
		{
			go.transform.position = new Vector3(-3000f - (s_placed % 40) * 8f, -3000f - (s_placed / 40) * 8f, 0f);
			s_placed++;
		}

		// ---------------------------------------------------------------- the blank scene

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) yield return f;
		}

		static bool IsRecord(Type t)
		{
			return !typeof(Object).IsAssignableFrom(t) && !t.IsPrimitive && !t.IsEnum && t != typeof(string)
				&& t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(Engine).Assembly;
		}

		static BlankSpec Spec(Type type, string field)
		{
			BlankSpec spec;
			return Blanks.TryGetValue(type.Name + "." + field, out spec) ? spec : null;
		}

		/// <summary>Fills the unset serialized fields of target (a component or a serializable record).</summary>
		static void Wire(object target, Type type, GameObject owner, int depth)
		{
			// Unity keeps a field as the scene saved it, so an unassigned reference stays null and
			// an empty array stays empty. Here each null reference gets a blank object and each
			// null or empty array is refilled, unless the field's BlankSpec marks it Unset.
			foreach (FieldInfo f in SerializedFields(type))
			{
				BlankSpec spec = Spec(type, f.Name);
				if (spec != null && spec.Unset) continue;
				object value = f.GetValue(target);
				Type ft = f.FieldType;
				if (ft.IsArray)
				{
					Array a = value as Array;
					if (a == null || a.Length == 0) f.SetValue(target, BlankArray(ft.GetElementType(), f.Name, owner, depth, spec, target));
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (value == null) f.SetValue(target, Activator.CreateInstance(ft));
				}
				else if (typeof(Object).IsAssignableFrom(ft))
				{
					if ((Object)value == null) f.SetValue(target, BlankValue(ft, f.Name, owner, depth, spec, 0, target));
				}
				else if (ft.IsValueType && IsRecord(ft))
				{
					object boxed = value;
					Wire(boxed, ft, owner, depth + 1);
					f.SetValue(target, boxed);
				}
				else if (value == null && (ft == typeof(string) || ft == typeof(AnimationCurve) || IsRecord(ft)))
					f.SetValue(target, BlankValue(ft, f.Name, owner, depth, spec, 0, target));
			}
		}

		static Array BlankArray(Type element, string name, GameObject owner, int depth, BlankSpec spec, object target)
		{
			List<Component> held = typeof(Component).IsAssignableFrom(element) ? SceneInstances(element) : new List<Component>();
			// For example, an empty field of a component array type with no BlankSpec length and
			// three live scene components of that type becomes those three components, in the
			// order they were added. With none in the scene, it becomes DefaultArrayLength (11)
			// blank elements.
			int length = spec != null && spec.Length > 0 ? spec.Length : held.Count > 0 ? held.Count : DefaultArrayLength;
			Array array = Array.CreateInstance(element, length);
			for (int i = 0; i < length; i++)
				array.SetValue(i < held.Count ? held[i] : BlankValue(element, name + "[" + i + "]", owner, depth, spec, i, target), i);
			return array;
		}

		static List<Component> SceneInstances(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in s_sceneComponents)
				if (type.IsInstanceOfType(c) && c.Alive) list.Add(c);
			return list;
		}

		static object BlankValue(Type type, string name, GameObject owner, int depth, BlankSpec spec, int index, object target)
		{
			if (type == typeof(string)) return "";
			if (type == typeof(AnimationCurve)) return new AnimationCurve();
			if (IsRecord(type))
			{
				object record = Activator.CreateInstance(type, true);
				if (depth < MaxWireDepth) Wire(record, type, owner, depth + 1);
				return record;
			}
			if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
			{
				if (typeof(Component).IsAssignableFrom(type) && spec == null)
				{
					// Only a component of that very type: a base-class field (ObjectBase) is an object of its own.
					if (type.Assembly != typeof(Engine).Assembly)
						foreach (Component c in owner.m_components)
							if (c.GetType() == type) return c;
					foreach (Component c in SceneInstances(type))
						if (c.GetType() == type) return c;
				}
				if (depth >= MaxWireDepth) return null;
				GameObject go = spec != null && spec.Prefab ? new GameObject(name, true) : BlankChild(owner, name);
				go.m_blank = true;
				if (spec != null && spec.Components != null)
					foreach (Type t in spec.Components(index)) AddComponent(go, t, true, depth + 1);
				Component result = type == typeof(GameObject) ? go.transform : FindOrAdd(go, type, depth + 1);
				Component owning = target as Component;
				if (owning != null && result != null)
				{
					if (!s_wiredUnder.ContainsKey(owning)) s_wiredUnder[owning] = new List<Component>();
					s_wiredUnder[owning].AddRange(go.m_components);
				}
				if (spec != null && spec.Setup != null && result != null) spec.Setup(result, index);
				return type == typeof(GameObject) ? (object)go : result;
			}
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		static Component FindOrAdd(GameObject go, Type type, int depth)
		{
			foreach (Component c in go.m_components)
				if (type.IsInstanceOfType(c)) return c;
			if (type == typeof(Renderer)) type = typeof(SpriteRenderer);
			else if (type == typeof(Collider2D)) type = typeof(BoxCollider2D);
			return type.IsAbstract ? null : AddComponent(go, type, true, depth);
		}

		// ---------------------------------------------------------------- activation

		internal static void Awaken(Behaviour b)
		{
			if (b.m_awoken || !b.Alive) return;
			b.m_awoken = true;
			if (b is MonoBehaviour) Call((MonoBehaviour)b, "Awake");
			if (b.m_enabled && b.Alive && b.gameObject.activeInHierarchy) Enabled(b, true);
		}

		static void Enabled(Behaviour b, bool on)
		{
			if (b is MonoBehaviour) Call((MonoBehaviour)b, on ? "OnEnable" : "OnDisable");
			else b.OnEnabledChanged(on);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_enabled == value) return;
			b.m_enabled = value;
			if (!s_loading && b.m_awoken && b.gameObject.activeInHierarchy) Enabled(b, value);
		}

		static void Subtree(Transform t, List<GameObject> list)
		{
			list.Add(t.m_gameObject);
			foreach (Transform child in t.m_children) Subtree(child, list);
		}

		static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			Subtree(go.m_transform, list);
			List<KeyValuePair<GameObject, bool>> states = new List<KeyValuePair<GameObject, bool>>();
			foreach (GameObject o in list) states.Add(new KeyValuePair<GameObject, bool>(o, o.activeInHierarchy));
			return states;
		}

		static void Transition(List<KeyValuePair<GameObject, bool>> before)
		{
			if (s_loading) return;
			foreach (KeyValuePair<GameObject, bool> s in before)
			{
				GameObject go = s.Key;
				bool now = go.activeInHierarchy;
				if (now == s.Value) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || !b.Alive) continue;
					if (now)
					{
						if (!b.m_awoken) Awaken(b);
						else if (b.m_enabled) Enabled(b, true);
					}
					else
					{
						if (b.m_awoken && b.m_enabled) Enabled(b, false);
						if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null, null);
					}
				}
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_activeSelf == value) return;
			List<KeyValuePair<GameObject, bool>> before = ActiveStates(go);
			go.m_activeSelf = value;
			Transition(before);
		}

		internal static void Reparent(Transform t, Transform parent)
		{
			if (t.m_parent == parent) return;
			List<KeyValuePair<GameObject, bool>> before = ActiveStates(t.m_gameObject);
			if (t.m_parent != null) t.m_parent.m_children.Remove(t);
			t.m_parent = parent;
			if (parent != null) parent.m_children.Add(t);
			Transition(before);
		}

		// ---------------------------------------------------------------- destroy

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null) return;
			// The object stays in play, with its Update, Invoke and coroutines still running,
			// until the end of the first Step whose Time.time has reached this entry. Unity
			// destroys a zero-delay object once the current Update loop ends.
			s_destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) Remove(go, true);
			else if (c != null && !(c is Transform)) RemoveComponent(c, true);
			else if ((object)obj != null) obj.m_destroyed = true;
		}

		static void Remove(GameObject go, bool callbacks)
		{
			if (go.m_destroyed) return;
			foreach (Transform child in go.m_transform.m_children.ToArray()) Remove(child.m_gameObject, callbacks);
			foreach (Component c in go.m_components.ToArray()) RemoveComponent(c, callbacks);
			go.m_destroyed = true;
			if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
		}

		static void RemoveComponent(Component c, bool callbacks)
		{
			if (c.m_destroyed) return;
			Behaviour b = c as Behaviour;
			if (callbacks && b != null && b.m_awoken)
			{
				if (b.m_enabled && b.gameObject.activeInHierarchy) Enabled(b, false);
				if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnDestroy");
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, null, null);
				CancelInvoke(mb, null);
			}
			c.m_destroyed = true;
			if (!(c is Transform)) c.gameObject.m_components.Remove(c);
		}

		// ---------------------------------------------------------------- instantiate

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) return original.Copy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(source, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				p.Key.CopyTo(p.Value);
				if (p.Key is MonoBehaviour)
					foreach (FieldInfo f in SerializedFields(p.Key.GetType()))
						f.SetValue(p.Value, Remap(f.GetValue(p.Key), map));
			}
			copy.name = source.name + "(Clone)";
			copy.m_transform.position = position ?? source.m_transform.position;
			copy.m_transform.rotation = rotation ?? source.m_transform.rotation;
			copy.m_transform.localScale = source.m_transform.localScale;
			foreach (KeyValuePair<GameObject, bool> s in ActiveStates(copy)) Wake(s.Key);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.m_blank = source.m_blank;
			copy.m_activeSelf = source.m_activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			foreach (Component c in source.m_components)
			{
				if (!c.Alive) continue;
				Component d = c is Transform ? copy.m_transform : Create(copy, c.GetType());
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in source.m_transform.m_children)
			{
				GameObject childCopy = CloneTree(child.m_gameObject, map, pairs);
				childCopy.m_transform.m_parent = copy.m_transform;
				copy.m_transform.m_children.Add(childCopy.m_transform);
			}
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array a = value as Array;
			if (a != null)
			{
				Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			if (IsRecord(type))
			{
				object record = type.IsValueType ? value : Activator.CreateInstance(type, true);
				foreach (FieldInfo f in SerializedFields(type)) f.SetValue(record, Remap(f.GetValue(value), map));
				return record;
			}
			return value;
		}

		// ---------------------------------------------------------------- calls by name

		static MethodInfo Method(Type type, string name, int args)
		{
			(Type, string, int) key = (type, name, args);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && (args < 0 ? true : m.GetParameters().Length == args)) { found = m; break; }
			s_methods[key] = found;
			return found;
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			return null;
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name, 0);
			if (m == null) return;
			object result = Call(mb, m, null);
			if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, null);
		}

		static readonly Action s_noUpdate = delegate { };

		static bool HasUpdate(MonoBehaviour mb)
		{
			if (mb.m_update == null)
			{
				MethodInfo m = Method(mb.GetType(), "Update", 0);
				mb.m_update = m == null ? s_noUpdate : (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
			}
			return mb.m_update != s_noUpdate;
		}

		/// <summary>Update, through a delegate made once per component: it runs every frame.</summary>
		static void Update(MonoBehaviour mb)
		{
			try
			{
				mb.m_update();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		internal static object CallByName(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = value == null ? Method(mb.GetType(), name, 0) : Method(mb.GetType(), name, 1);
			if (m == null && value == null) m = Method(mb.GetType(), name, -1);
			if (m == null) return null;
			return Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.Alive) continue;
				MethodInfo m = Method(mb.GetType(), name, 0) ?? Method(mb.GetType(), name, 1) ?? Method(mb.GetType(), name, -1);
				if (m == null) continue;
				received = true;
				int n = m.GetParameters().Length;
				if (n == 0) Call(mb, m, null);
				else if (n == 1) Call(mb, m, new object[] { value });
				else Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": it takes " + n + " parameters");
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		// ---------------------------------------------------------------- coroutines and Invoke

		sealed class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator first;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public readonly Coroutine handle = new Coroutine();
			public object wait;
			public int waitFrame;
			public float until;
		}

		sealed class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float due;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine();
			r.owner = mb;
			r.name = name;
			r.first = routine;
			r.stack.Push(routine);
			s_routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static void Advance(Routine r)
		{
			while (!r.handle.m_done)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					r.handle.m_done = true;
					return;
				}
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) r.handle.m_done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					r.stack.Push((IEnumerator)y);
					continue;
				}
				r.wait = y;
				r.waitFrame = s_frame;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) r.until = Time.time + w.m_seconds;
				return;
			}
		}

		static bool Ready(Routine r)
		{
			if (r.handle.m_done || r.wait is WaitForEndOfFrame || s_frame <= r.waitFrame) return false;
			if (r.wait is WaitForSeconds) return Time.time >= r.until;
			if (r.wait is Coroutine) return ((Coroutine)r.wait).m_done;
			return true;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name, IEnumerator routine)
		{
			foreach (Routine r in s_routines)
				if (r.owner == (object)mb && (name == null || r.name == name) && (routine == null || r.first == routine))
					r.handle.m_done = true;
		}

		internal static void Invoke(MonoBehaviour mb, string name, float time)
		{
			Invocation i = new Invocation();
			i.owner = mb;
			i.name = name;
			i.due = Time.time + time;
			s_invokes.Add(i);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			s_invokes.RemoveAll(i => i.owner == (object)mb && (name == null || i.name == name));
		}

		// ---------------------------------------------------------------- frames

		static bool Runs(MonoBehaviour mb)
		{
			return mb.m_awoken && mb.m_enabled && mb.Alive && mb.gameObject.activeInHierarchy;
		}

		/// <summary>Runs one frame: Start, Update, Invoke, coroutines, end of frame.</summary>
		public static void Step()
		{
			// Unlike Unity's loop, a frame here calls no FixedUpdate, LateUpdate, OnGUI or other
			// rendering callbacks. The Destroy queue and a pending level load are handled only
			// after the end-of-frame coroutines.
			s_frame++;
			Time.Advance(FrameTime);
			MonoBehaviour[] all = s_behaviours.ToArray();
			foreach (MonoBehaviour mb in all)
				if (!mb.m_started && Runs(mb))
				{
					mb.m_started = true;
					Call(mb, "Start");
				}
			foreach (MonoBehaviour mb in all)
				if (mb.m_started && HasUpdate(mb) && Runs(mb)) Update(mb);
			foreach (Invocation i in s_invokes.ToArray())
				if (i.due <= Time.time && s_invokes.Remove(i) && i.owner.Alive)
					CallByName(i.owner, i.name, null);
			foreach (Routine r in s_routines.ToArray())
				if (Ready(r)) Advance(r);
			foreach (Routine r in s_routines.ToArray())
				if (!r.handle.m_done && r.wait is WaitForEndOfFrame) Advance(r);
			foreach (KeyValuePair<Object, float> d in s_destroy.ToArray())
				if (d.Value <= Time.time && s_destroy.Remove(d)) DestroyNow(d.Key);
			s_routines.RemoveAll(r => r.handle.m_done);
			s_behaviours.RemoveAll(mb => mb.m_destroyed);
			if (s_loadLevel >= 0)
			{
				int level = s_loadLevel;
				s_loadLevel = -1;
				foreach (GameObject go in s_objects.ToArray())
					if (go.m_transform.m_parent == null && !go.m_keepOnLoad) Remove(go, true);
				s_sceneComponents.Clear();
				s_wiredUnder.Clear();
				if (LoadScene != null) LoadScene(level);
			}
			PlayerPrefs.Flush();
			Input.EndFrame();
		}

		/// <summary>Runs frames for that much game time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		internal static void LoadLevel(int index) { s_loadLevel = index; }

		internal static void Quit()
		{
			if (QuitRequested) return;
			// Unity's player also runs OnDisable and OnDestroy when the application quits. Here
			// only OnApplicationQuit runs, at once, on each MonoBehaviour still alive that has had
			// Awake, and no object is removed. Run then stops stepping.
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.Alive && mb.m_awoken) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			QuitRequested = true;
		}
	}
}

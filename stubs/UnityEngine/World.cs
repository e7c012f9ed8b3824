// Part of the Unity 4 engine stand-in: the one static world (frame loop, scenes, lifecycle, messages, Invoke, coroutines, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; }

	static class World
	{
		internal class Inv { public MonoBehaviour owner; public string method; public float time, repeat; public bool off; }
		internal class Co { public MonoBehaviour owner; public string name; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public Coroutine waitFor, handle = new Coroutine(); public int frame; }

		internal static readonly object NoValue = new object();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<Co> coroutines = new List<Co>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static bool building, running;
		internal static int loadedLevel = -1, pendingLevel = -1;
		// Before Host.Start and while a scene builder runs, Awake and OnEnable wait.
		static bool Deferred { get { return building || !running; } }

		internal static void Clear()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			objects.Clear(); destroyQueue.Clear(); pending.Clear(); invokes.Clear(); coroutines.Clear();
			scenes.Clear(); resources.Clear();
			building = running = false;
			loadedLevel = pendingLevel = -1;
		}

		// ---- lifecycle ----
		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			Defaults(b);
			if (Deferred) pending.Add(b); else Sync(b);
		}

		internal static void Sync(MonoBehaviour b)
		{
			if (b.destroyed || Deferred) return;
			if (!b.gameObject.activeInHierarchy)
			{
				if (b.live) { b.live = false; Call(b, "OnDisable"); }
				StopCoroutines(b, null);
				return;
			}
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			bool want = !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
			if (want != b.live) { b.live = want; Call(b, want ? "OnEnable" : "OnDisable"); }
		}

		internal static void SyncTree(GameObject go)
		{
			if (Deferred) return;
			foreach (MonoBehaviour b in Behaviours(go)) Sync(b);
		}

		static List<MonoBehaviour> Behaviours(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in go.comps) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (Transform t in go.transform) list.AddRange(Behaviours(t.gameObject));
			return list;
		}

		static List<MonoBehaviour> AllBehaviours(Predicate<MonoBehaviour> which)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects) foreach (Component c in g.comps)
				if (c is MonoBehaviour && which((MonoBehaviour)c)) list.Add((MonoBehaviour)c);
			return list;
		}

		static void WakePending()
		{
			MonoBehaviour[] list = pending.ToArray();
			pending.Clear();
			foreach (MonoBehaviour b in list) Sync(b);
			foreach (MonoBehaviour b in AllBehaviours(b => true)) Sync(b);
		}

		internal static IEnumerable<Object> Live(Type type)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.comps.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- reflection calls and messages ----
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1 && seen.Add(m.GetBaseDefinition())) list.Add(m);
			return methodCache[key] = list.ToArray();
		}

		// The method that a message with this value reaches: one parameter that takes the value, else none.
		static MethodInfo Fit(MonoBehaviour b, string name, object value)
		{
			MethodInfo[] ms = Methods(b.GetType(), name);
			if (value != NoValue)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
				}
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		internal static object Call(MonoBehaviour b, string name) { bool found; return Call(b, name, NoValue, out found); }
		internal static object Call(MonoBehaviour b, string name, object value) { bool found; return Call(b, name, value, out found); }
		internal static object Call(MonoBehaviour b, string name, object value, out bool found)
		{
			MethodInfo m = Fit(b, name, value);
			found = m != null;
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static void Send(GameObject go, string name, object value, SendMessageOptions options, bool broadcast)
		{
			// Unity sends no messages to inactive objects.
			if (go == null || !go.activeInHierarchy) return;
			int received = SendTo(go, name, value, broadcast);
			if (received == 0 && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static int SendTo(GameObject go, string name, object value, bool broadcast)
		{
			int n = 0;
			foreach (Component c in go.comps.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				bool found;
				object result = Call(b, name, value, out found);
				if (found) n++;
				if (result is IEnumerator && go.activeInHierarchy) StartCoroutine(b, (IEnumerator)result, null);
			}
			if (broadcast)
				foreach (Transform t in go.transform) if (t.gameObject.activeInHierarchy) n += SendTo(t.gameObject, name, value, true);
			return n;
		}

		internal static void SendAll(string name, object value)
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed) Send(g, name, value, SendMessageOptions.DontRequireReceiver, false);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour b, string name, float time, float repeat)
		{
			invokes.Add(new Inv { owner = b, method = name, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour b, string name)
		{
			foreach (Inv i in invokes) if (i.owner == (object)b && (name == null || i.method == name)) i.off = true;
			invokes.RemoveAll(i => i.off);
		}

		static void RunInvokes()
		{
			List<Inv> due = invokes.FindAll(i => i.time <= Time.time);
			due.Sort((a, c) => a.time.CompareTo(c.time));
			foreach (Inv i in due)
			{
				if (i.off) continue;
				if (i.owner.destroyed || i.repeat < 0) { i.off = true; invokes.Remove(i); }
				else i.time += i.repeat;
				if (i.owner.destroyed) continue;
				bool found;
				Call(i.owner, i.method, NoValue, out found);
				if (!found) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			if (!b.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Co c = new Co { owner = b, name = name };
			c.stack.Push(routine);
			coroutines.Add(c);
			Resume(c);
			return c.handle;
		}

		internal static void StopCoroutines(MonoBehaviour b, string name)
		{
			foreach (Co c in coroutines.ToArray()) if (c.owner == (object)b && (name == null || c.name == name)) End(c);
		}

		static void End(Co c) { c.handle.done = true; coroutines.Remove(c); }

		static void Resume(Co c)
		{
			c.frame = Time.frameCount;
			c.waitFor = null;
			while (c.stack.Count > 0 && !c.handle.done)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogError(ex); End(c); return; }
				if (c.handle.done) return;
				if (!more) { c.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine) c.waitFor = (Coroutine)y;
				// Any yielded value other than an IEnumerator or a Coroutine, null included, only
				// makes the routine wait for the next frame's RunCoroutines. Unity's
				// WaitForSeconds, WaitForFixedUpdate and WaitForEndOfFrame each wait for their own
				// moment instead.
				return;
			}
			End(c);
		}

		static void RunCoroutines()
		{
			foreach (Co c in coroutines.ToArray())
			{
				if (c.handle.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { End(c); continue; }
				if (c.frame == Time.frameCount || (c.waitFor != null && !c.waitFor.done)) continue;
				Resume(c);
			}
		}

		// ---- Destroy ----
		static void FlushDestroys()
		{
			for (int k = 0; k < destroyQueue.Count; k++)
			{
				Object o = destroyQueue[k];
				if (o is GameObject) Kill((GameObject)o);
				else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
				else if (o is Component) KillComponent((Component)o, true);
				else o.destroyed = true;
			}
			destroyQueue.Clear();
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed || g.asset) return;
			foreach (Transform t in g.transform) Kill(t.gameObject);
			foreach (Component c in g.comps.ToArray()) KillComponent(c, false);
			g.destroyed = true;
			objects.Remove(g);
			if (g.transform.parent != null) g.transform.parent.kids.Remove(g.transform);
		}

		static void KillComponent(Component c, bool alone)
		{
			if (c.destroyed || c.gameObject.asset) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.live) { b.live = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
				CancelInvokes(b, null);
				StopCoroutines(b, null);
			}
			c.destroyed = true;
			if (alone) c.gameObject.comps.Remove(c);
		}

		// ---- scenes and frames ----
		internal static void Load(int index, bool first)
		{
			pendingLevel = -1;
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null && !g.keep) Kill(g);
			loadedLevel = index;
			building = true;
			try { scenes[index].Value(); }
			finally { building = false; }
			WakePending();
			if (!first) SendAll("OnLevelWasLoaded", index);
		}

		internal static void Frame()
		{
			Time.frameCount++;
			// Time.deltaTime and Time.now advance by timeScale/60 and Time.real by 1/60 each
			// frame, whatever time really passed, whereas Unity measures the elapsed time; at a
			// timeScale of 0.5, deltaTime here is 1/120.
			Time.deltaTime = Time.timeScale / 60f;
			Time.now += Time.timeScale / 60.0;
			Time.real += 1 / 60.0;
			for (int pass = 0; pass < 10; pass++)
			{
				List<MonoBehaviour> todo = AllBehaviours(b => b.live && !b.started);
				if (todo.Count == 0) break;
				foreach (MonoBehaviour b in todo)
				{
					if (!b.live || b.started || b.destroyed) continue;
					b.started = true;
					IEnumerator routine = Call(b, "Start") as IEnumerator;
					if (routine != null) StartCoroutine(b, routine, null);
				}
			}
			foreach (MonoBehaviour b in AllBehaviours(b => b.live && b.started)) if (b.live && !b.destroyed) Call(b, "Update");
			RunInvokes();
			RunCoroutines();
			// Physics.Step is called exactly once per frame, after Update, invokes and coroutines,
			// whereas Unity steps physics on its fixed timestep before Update, zero or more times
			// in a frame.
			Physics.Step();
			foreach (MonoBehaviour b in AllBehaviours(b => b.live && b.started)) if (b.live && !b.destroyed) Call(b, "LateUpdate");
			FlushDestroys();
			if (pendingLevel >= 0) Load(pendingLevel, false);
			Input.EndFrame();
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			// An original that is neither a GameObject nor a Component comes back as the same
			// object, not a copy, whereas Unity's Instantiate copies any Object.
			if (src == null) return original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject root = CloneTree(src, null, map, made);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			foreach (Component c in made) Added(c);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> made)
		{
			GameObject g = new GameObject(s.name);
			g.layer = s.layer;
			g.active = s.active;
			Transform t = g.transform, st = s.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) { t.par = parent; parent.kids.Add(t); }
			map[s] = g;
			map[st] = t;
			foreach (Component c in s.comps)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				made.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st) CloneTree(child.gameObject, t, map, made);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			// Every writable instance field declared below MonoBehaviour, Behaviour or Component
			// is copied, private and non-serialized ones included. Remap shares any other
			// reference value rather than copying it. Unity copies only the fields its serializer
			// handles and copies serializable class values by value.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour) ((Behaviour)to).on = ((Behaviour)from).on;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object mapped;
			if (v == null || v is string) return v;
			if (map.TryGetValue(v, out mapped)) return mapped;
			Array a = v as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(Remap(item, map));
				return list;
			}
			return v;
		}

		// Unity's serializer gives public strings, arrays and lists an empty value.
		static void Defaults(MonoBehaviour b)
		{
			foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.GetValue(b) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(b, "");
				else if (t.IsArray) f.SetValue(b, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(b, Activator.CreateInstance(t));
			}
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type found;
			if (typeCache.TryGetValue(name, out found)) return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return typeCache[name] = t;
			}
			return null;
		}
	}
}

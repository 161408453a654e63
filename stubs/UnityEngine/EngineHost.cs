// Stands in for the Unity engine: the player loop, scenes, messages, cloning and destruction,
// driven by the host and tests through the static EngineHost class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<InvokeTimer> invokes = new List<InvokeTimer>();
		internal static int building;
		static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
		static readonly List<(string name, bool additive)> pendingLoads = new List<(string, bool)>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<(int, int)> touching = new HashSet<(int, int)>();
		internal static string activeScene = "";

		internal class InvokeTimer { public MonoBehaviour owner; public string method; public double at; public float repeat; }

		/// <summary>When true (default) an exception from a game message or coroutine is rethrown;
		/// when false it is printed as "Exception in Type.Method: message" with its stack, and the frame goes on.</summary>
		public static bool ThrowErrors = true;

		// ================= host API =================
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}
		public static IEnumerable<string> SceneNames { get { return sceneOrder; } }
		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		/// <summary>An immediate single load.</summary>
		public static void LoadScene(string name) { DoLoad(name, false); DrainAdditive(); }

		public static IReadOnlyList<GameObject> AllObjects { get { return objects.Where(o => !o.destroyed).ToList(); } }
		public static GameObject FindAny(string name) { return objects.FirstOrDefault(o => !o.destroyed && o.name == name); }
		public static string ActiveSceneName { get { return activeScene; } }

		public static void SetAxis(string axis, float v) { Input.axes[axis] = v; }
		public static void PressButton(string name) { Input.pendingPresses.Add(name); }
		public static void SetMouse(Vector3 pos) { Input.mousePos = pos; }
		public static void MouseDown() { Input.mouseQueue.Enqueue(true); }
		public static void MouseUp() { Input.mouseQueue.Enqueue(false); }
		public static void SetAcceleration(Vector3 a) { Input.accel = a; }

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
			pendingDestroys.Clear(); pendingLoads.Clear(); touching.Clear();
			building = 0; activeScene = "";
			Time.timeD = 0; Time.realD = 0; Time.frameCount = 0; Time._timeScale = 1f;
			Input.Reset();
			PlayerPrefs.Clear();
			Random.InitState(0);
		}

		public static void Frame(int n = 1)
		{
			for (int i = 0; i < n; i++) OneFrame();
		}

		static void OneFrame()
		{
			Time.frameCount++;
			Time.timeD += Time.deltaTime;
			Time.realD += Time.frameStep;
			Input.BeginFrame();

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && !b.started && Runs(b))
				{
					b.started = true;
					if (Call(b, "Start", null) is IEnumerator e && Runs(b)) b.StartCoroutine(e);
				}
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runs(b)) Call(b, "Update", null);
			foreach (Coroutine c in coroutines.ToArray())
				if (c.Ready()) c.Step();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runs(b)) Call(b, "LateUpdate", null);
			RunInvokes();
			Physics.CheckTriggers(touching);
			RunDestroys();
			// loads asked for during this frame; a single load asked for by the new scene's Awake waits a frame
			var loads = pendingLoads.ToArray();
			pendingLoads.Clear();
			foreach (var l in loads) DoLoad(l.name, l.additive);
		}

		static void RunDestroys()
		{
			foreach (var d in pendingDestroys.ToArray())
				if (d.at <= Time.timeD + 1e-6)
				{
					pendingDestroys.Remove(d);
					DestroyNow(d.obj, true);
				}
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b._enabled && b.gameObject.activeInHierarchy; }

		static void RunInvokes()
		{
			foreach (InvokeTimer t in invokes.ToArray())
			{
				if (!invokes.Contains(t) || t.at > Time.timeD + 1e-6) continue;
				if (t.owner.destroyed) { invokes.Remove(t); continue; }
				if (t.repeat > 0) t.at += t.repeat; else invokes.Remove(t);
				CallWith(t.owner, t.method, null, false);
			}
		}

		// ================= scenes =================
		internal static void RequestLoad(string name, bool additive) { pendingLoads.Add((name, additive)); }

		static void DrainAdditive()
		{
			for (int i = 0; i < pendingLoads.Count; i++)
				if (pendingLoads[i].additive)
				{
					var l = pendingLoads[i];
					pendingLoads.RemoveAt(i);
					DoLoad(l.name, true);
					i = -1;
				}
		}

		static void DoLoad(string name, bool additive)
		{
			if (name == null || !scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyNow(go, true);
				pendingDestroys.RemoveAll(d => d.obj.destroyed);
				activeScene = name;
			}
			building++;
			try { build(); }
			finally { building--; }
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy) AwakeObject(go);
			if (!additive)
			{
				int index = SceneIndex(name);
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.destroyed && b.gameObject.activeInHierarchy) CallWith(b, "OnLevelWasLoaded", index, false);
			}
			// objects destroyed during Awake (duplicate singletons) go before any Start
			RunDestroys();
			DrainAdditive();
		}

		// ================= activation =================
		static void AwakeObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed || !go.activeInHierarchy) continue;
				if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			}
		}

		static IEnumerable<GameObject> ActiveSubtree(GameObject go)
		{
			if (go.destroyed || !go._activeSelf) yield break;
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				foreach (GameObject g in ActiveSubtree(c.gameObject)) yield return g;
		}

		internal static void Activated(GameObject go)
		{
			if (building > 0) return;
			foreach (GameObject g in ActiveSubtree(go).ToArray()) if (g.activeInHierarchy) AwakeObject(g);
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (GameObject g in ActiveSubtree(go).ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour b && !b.destroyed)
						foreach (Coroutine co in coroutines.ToArray()) if (co.owner == b) co.Stop();
		}

		internal static void ComponentAdded(Component c)
		{
			if (building == 0 && c is MonoBehaviour && c.gameObject.activeInHierarchy) AwakeObject(c.gameObject);
		}

		// ================= destruction =================
		internal static void DestroyLater(Object obj, float delay)
		{
			if (obj == null) return;
			pendingDestroys.Add((obj, Time.timeD + Math.Max(0f, delay)));
		}

		internal static void DestroyNow(Object obj, bool messages)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				if (messages)
					foreach (GameObject g in all)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour b && !b.destroyed && b.awoken) Call(b, "OnDestroy", null);
				if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
				go.transform._parent = null;
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) Forget(c);
					objects.Remove(g);
				}
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component comp)
			{
				if (messages && comp is MonoBehaviour b && !b.destroyed && b.awoken) Call(b, "OnDestroy", null);
				comp.gameObject.components.Remove(comp);
				Forget(comp);
			}
			else obj.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform c in go.transform.children) Collect(c.gameObject, all);
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b)
			{
				behaviours.Remove(b);
				coroutines.RemoveAll(co => { if (co.owner == b) { co.done = true; return true; } return false; });
				invokes.RemoveAll(t => t.owner == b);
			}
		}

		// ================= messages =================
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == argCount && !mi.ContainsGenericParameters) { m = mi; break; }
			if (m == null && argCount == 1) m = FindMethod(type, name, 0);
			methodCache[key] = m;
			return m;
		}

		internal static bool HasMethod(Type type, string name, int argCount) { return FindMethod(type, name, argCount) != null; }

		/// <summary>Calls a message with no argument; returns its result, or null when the method is missing.</summary>
		internal static object Call(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return null;
			return Invoke(b, m, m.GetParameters().Length == 0 ? null : args);
		}

		/// <summary>Calls a method by name with one optional argument (used by SendMessage, Invoke, StartCoroutine(string)).</summary>
		internal static object CallWith(MonoBehaviour b, string name, object value, bool withArg)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 1);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
				args = new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			return Invoke(b, m, args);
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e, b.GetType().Name + "." + m.Name);
				return null;
			}
		}

		internal static void Report(Exception e, string where)
		{
			if (ThrowErrors) ExceptionDispatchInfo.Capture(e).Throw();
			Console.Out.WriteLine("Exception in " + where + ": " + e.Message);
			Console.Out.WriteLine(e.StackTrace);
		}

		internal static bool Send(GameObject go, string method, object value)
		{
			if (go.destroyed || !go.activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && FindMethod(b.GetType(), method, 1) != null)
				{
					got = true;
					CallWith(b, method, value, true);
				}
			return got;
		}

		// ================= Instantiate =================
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> all = new List<GameObject>();
			Collect(src, all);
			foreach (GameObject g in all)
			{
				GameObject c = g.transform is RectTransform ? new GameObject(g.name, typeof(RectTransform)) : new GameObject(g.name);
				c.tag = g.tag; c._activeSelf = g._activeSelf;
				map[g] = c;
				map[g.transform] = c.transform;
				for (int i = 1; i < g.components.Count; i++)
				{
					Component oc = g.components[i];
					Component nc = (Component)Activator.CreateInstance(oc.GetType(), true);
					nc.gameObject = c;
					c.components.Add(nc);
					if (nc is MonoBehaviour mb) behaviours.Add(mb);
					map[oc] = nc;
				}
			}
			foreach (GameObject g in all)
			{
				GameObject c = (GameObject)map[g];
				Transform ot = g.transform, nt = c.transform;
				nt._localPosition = ot._localPosition; nt._localRotation = ot._localRotation; nt._localScale = ot._localScale;
				if (ot is RectTransform ort && nt is RectTransform nrt)
				{
					nrt.sizeDelta = ort.sizeDelta;
				}
				if (g != src)
				{
					nt._parent = (Transform)map[ot._parent];
					nt._parent.children.Add(nt);
				}
				for (int i = 1; i < g.components.Count; i++) CopyFields(g.components[i], (Component)map[g.components[i]], map);
			}
			GameObject root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			Transform rt = root.transform;
			if (parent != null)
			{
				rt._parent = parent;
				parent.children.Add(rt);
			}
			if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
			else if (parent == null || worldStays) { rt.position = src.transform.position; rt.rotation = src.transform.rotation; }
			if (building == 0 && root.activeInHierarchy) Activated(root);
			return (Object)map[original];
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] FieldsOf(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// Every instance field declared below MonoBehaviour is copied to the clone, including
			// private fields without SerializeField, NonSerialized fields and delegates, whose
			// targets are moved to the matching cloned object. Unity's Instantiate copies only
			// serialized fields and leaves the others as the clone's constructor and field
			// initializers set them.
			foreach (FieldInfo f in FieldsOf(from.GetType())) f.SetValue(to, MapValue(f.GetValue(from), map));
			if (from is Behaviour fb) ((Behaviour)to)._enabled = fb._enabled;
		}

		// [Serializable] data classes and UnityEvents are copied for the clone, as the engine's serializer
		// would; other plain objects are shared.
		static bool DeepCopied(Type t)
		{
			if ((t.Namespace ?? "").StartsWith("System") || typeof(YieldInstruction).IsAssignableFrom(t)) return false;
			for (Type b = t; b != null; b = b.BaseType)
				if (b.Namespace == "UnityEngine.Events") return true;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object MapValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Object) return v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Type) return v;
			if (t.IsValueType) return v;
			if (v is Delegate d)
			{
				Delegate result = null;
				foreach (Delegate part in d.GetInvocationList())
				{
					Delegate p = part;
					if (part.Target != null && map.TryGetValue(part.Target, out object nt))
						p = Delegate.CreateDelegate(part.GetType(), nt, part.Method);
					result = Delegate.Combine(result, p);
				}
				return result;
			}
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(MapValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) nl.Add(MapValue(o, map));
				return nl;
			}
			if (!DeepCopied(t)) return v;
			object copy = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = copy;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, MapValue(f.GetValue(v), map));
			return copy;
		}
	}
}

// Stand-in for the engine's inner loop, which Unity keeps out of sight: the list of live objects,
// the MonoBehaviour life cycle (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy, found by reflection, private ones too), coroutines, Invoke, deferred Destroy,
// Instantiate (a copy of the whole tree, references inside it pointed at the copies), scene loads,
// and the "scene building" filler: when a component is added outside a copy, its null fields that
// a scene or prefab would have set (public or [SerializeField], of a GameObject or a concrete
// Component type) get a new child object named after the field holding such a component; arrays,
// lists, strings and [Serializable] classes get an empty value, as Unity's loader gives them.
// The filler goes three levels deep at most (a panel, its sub-panel, an item icon in that with its
// pictures), and never makes a component of a type that it is filling already (a field pointing
// back at its owner stays null). The host drives all this through UnityEngine.StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static int creatingAssets;
		static int cloning;
		static int fillDepth;
		const int MaxFillDepth = 3;
		static readonly List<Type> filling = new List<Type>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> assets = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static Scene activeScene = new Scene(0, "", -1);
		internal static readonly Scene dontDestroyScene = new Scene(-1, "DontDestroyOnLoad", -1);

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
			public float repeat;
		}

		// ---- objects ----

		internal static void Register(GameObject g)
		{
			g.sceneOf = activeScene;
			if (g.isAsset) assets.Add(g); else objects.Add(g);
		}

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in objects) if (!g.destroyed) l.Add(g);
			return l;
		}

		internal static List<GameObject> Roots(Scene scene)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in objects)
				if (!g.destroyed && g.transform.parentOf == null && g.sceneOf.handle == scene.handle) l.Add(g);
			return l;
		}

		internal static int RootIndex(Transform t)
		{
			int i = 0;
			foreach (GameObject g in objects)
			{
				if (g.transform == t) return i;
				if (g.transform.parentOf == null && !g.destroyed) i++;
			}
			return 0;
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactiveAndAssets)
		{
			List<Object> found = new List<Object>();
			List<GameObject> all = LiveObjects();
			if (includeInactiveAndAssets) all.AddRange(assets);
			foreach (GameObject g in all)
			{
				if (!includeInactiveAndAssets && !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string rootName = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject g in LiveObjects())
				{
					if (g.transform.parentOf != null || g.name != rootName) continue;
					Transform t = cut < 0 ? g.transform : g.transform.Find(path.Substring(cut + 1));
					if (t != null && t.gameObjectOf.activeInHierarchy) return t.gameObjectOf;
				}
				return null;
			}
			foreach (GameObject g in LiveObjects()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		internal static List<T> Collect<T>(Transform root, Type type, bool includeInactive, bool deep)
		{
			List<T> l = new List<T>();
			CollectInto(root, type, includeInactive, deep, l);
			return l;
		}

		static void CollectInto<T>(Transform t, Type type, bool includeInactive, bool deep, List<T> l)
		{
			GameObject g = t.gameObjectOf;
			if (deep && !includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add((T)(object)c);
			if (!deep) return;
			foreach (Transform child in t.children) CollectInto(child, type, includeInactive, true, l);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (g == null) return;
			GameObject root = g.transform.root.gameObjectOf;
			root.dontDestroyOnLoad = true;
			SetScene(root.transform, dontDestroyScene);
		}

		static void SetScene(Transform t, Scene scene)
		{
			t.gameObjectOf.sceneOf = scene;
			foreach (Transform c in t.children) SetScene(c, scene);
		}

		// ---- components and life cycle ----

		internal static Component AddComponent(GameObject g, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return g.transform;
			if (cloning == 0)
				foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
						if (req != null && g.GetComponent(req) == null) AddComponent(g, req);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectOf = g;
			g.components.Add(c);
			if (cloning > 0) return c;
			Fill(c);
			Behaviour b = c as Behaviour;
			if (b != null && !g.isAsset && g.activeInHierarchy)
			{
				Awake(b);
				if (b.enabledFlag && !b.destroyed) Enable(b);
			}
			return c;
		}

		static void Awake(Behaviour b)
		{
			b.awoken = true;
			CallMethod(b, "Awake", null, false);
		}

		static void Enable(Behaviour b)
		{
			b.onEnableCalled = true;
			CallMethod(b, "OnEnable", null, false);
		}

		static void Disable(Behaviour b)
		{
			b.onEnableCalled = false;
			CallMethod(b, "OnDisable", null, false);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledFlag == value) return;
			b.enabledFlag = value;
			if (b.gameObjectOf == null || b.gameObjectOf.isAsset || !b.awoken || !b.gameObjectOf.activeInHierarchy) return;
			if (value && !b.onEnableCalled) Enable(b);
			else if (!value && b.onEnableCalled) Disable(b);
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.activeSelfFlag == value) return;
			bool was = g.activeInHierarchy;
			g.activeSelfFlag = value;
			if (g.isAsset || cloning > 0) return;
			if (was != g.activeInHierarchy) Propagate(g, !was);
		}

		internal static void HierarchyChanged(GameObject g, bool wasActive)
		{
			if (g.isAsset || cloning > 0) return;
			if (wasActive != g.activeInHierarchy) Propagate(g, !wasActive);
		}

		static void Propagate(GameObject g, bool nowActive)
		{
			if (g.destroyed) return;
			foreach (Component c in new List<Component>(g.components))
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed) continue;
				if (nowActive)
				{
					if (!g.activeInHierarchy) return;
					if (!b.awoken) Awake(b);
					if (b.enabledFlag && !b.onEnableCalled && !b.destroyed && g.activeInHierarchy) Enable(b);
				}
				else
				{
					if (b.onEnableCalled) Disable(b);
					StopAllCoroutines(b as MonoBehaviour);
				}
			}
			foreach (Transform child in g.transform.ChildrenCopy())
				if (child.gameObjectOf.activeSelfFlag) Propagate(child.gameObjectOf, nowActive);
		}

		// ---- the filler that stands in for a scene file ----

		static void Fill(Component c)
		{
			if (fillDepth >= MaxFillDepth) return;
			Type own = c.GetType();
			filling.Add(own);
			try { FillFields(c, own); }
			finally { filling.RemoveAt(filling.Count - 1); }
		}

		static void FillFields(Component c, Type own)
		{
			foreach (FieldInfo f in SerializedFields(own, true))
			{
				if (f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				if (f.IsDefined(typeof(HideInInspector), true)) continue;
				object value = null;
				if (ft == typeof(GameObject))
					value = NewChild(c, f.Name).gameObjectOf;
				else if (typeof(Transform).IsAssignableFrom(ft))
					value = NewChild(c, f.Name);
				else if (typeof(Component).IsAssignableFrom(ft))
				{
					if (ft.IsAbstract || ft.ContainsGenericParameters || filling.Exists(t => ft.IsAssignableFrom(t))) continue;
					Transform child = NewChild(c, f.Name);
					fillDepth++;
					try { value = AddComponent(child.gameObjectOf, ft); }
					finally { fillDepth--; }
				}
				else
					value = EmptyValue(ft);
				if (value != null) f.SetValue(c, value);
			}
		}

		static Transform NewChild(Component owner, string name)
		{
			bool asset = owner.gameObjectOf.isAsset;
			if (asset) creatingAssets++;
			try
			{
				GameObject g = new GameObject(name);
				g.transform.SetParent(owner.transform, false);
				return g.transform;
			}
			finally { if (asset) creatingAssets--; }
		}

		static object EmptyValue(Type t)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(t);
			return null;
		}

		/// <summary>The fields Unity would serialize: public or [SerializeField], not static, readonly or
		/// [NonSerialized], of a type Unity can serialize. The game's own classes only, when gameOnly.</summary>
		static List<FieldInfo> SerializedFields(Type type, bool gameOnly)
		{
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				if (gameOnly && t.Assembly == typeof(Engine).Assembly) break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (!IsSerializable(f.FieldType)) continue;
					l.Add(f);
				}
			}
			return l;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			// Here an array or List whose element is itself an array or List counts as
			// serializable, so nested containers are copied; Unity's serializer skips jagged
			// arrays and nested lists altogether.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
			if (t.IsGenericType && t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObjectOf : null);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			if (src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root;
			int savedAssets = creatingAssets;
			creatingAssets = 0;
			cloning++;
			try
			{
				List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
				root = CloneTree(src, null, map, pairs);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
				root.transform.SetParent(parent, worldPositionStays && parent != null);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
			}
			finally
			{
				cloning--;
				creatingAssets = savedAssets;
			}
			if (root.activeInHierarchy) Propagate(root, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(src.name);
			map[src] = g;
			g.activeSelfFlag = src.activeSelfFlag;
			g.layer = src.layer;
			g.tag = src.tag;
			if (parent != null) g.transform.SetParent(parent, false);
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component d = c is Transform ? g.transform : AddComponent(g, c.GetType());
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
				if (c is Behaviour) ((Behaviour)d).enabledFlag = ((Behaviour)c).enabledFlag;
			}
			foreach (Transform child in src.transform.children)
				if (!child.gameObjectOf.destroyed) CloneTree(child.gameObjectOf, g.transform, map, pairs);
			return g;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType(), false))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (depth > 7) return null;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) copy.Add(CopyValue(e, map, depth + 1));
				return copy;
			}
			object c = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in SerializedFields(t, false)) f.SetValue(c, CopyValue(f.GetValue(v), map, depth + 1));
			return c;
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				List<GameObject> all = new List<GameObject>();
				Subtree(g, all);
				foreach (GameObject x in all)
					foreach (Component c in x.components.ToArray())
						if (c is Behaviour && ((Behaviour)c).onEnableCalled) Disable((Behaviour)c);
				foreach (GameObject x in all)
					foreach (Component c in x.components.ToArray())
						ComponentGone(c);
				if (g.transform.parentOf != null) g.transform.parentOf.children.Remove(g.transform);
				foreach (GameObject x in all)
				{
					x.destroyed = true;
					foreach (Component c in x.components) c.destroyed = true;
					objects.Remove(x);
					assets.Remove(x);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				// Destroying a Transform silently does nothing in this stub; Unity refuses it too,
				// but logs an error telling you to destroy the GameObject instead.
				if (comp is Transform) return;
				if (comp is Behaviour && ((Behaviour)comp).onEnableCalled) Disable((Behaviour)comp);
				ComponentGone(comp);
				comp.gameObjectOf.components.Remove(comp);
				comp.destroyed = true;
				return;
			}
			obj.destroyed = true;
		}

		static void ComponentGone(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (b.awoken && !b.destroyed) CallMethod(b, "OnDestroy", null, false);
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null) return;
			StopAllCoroutines(m);
			invokes.RemoveAll(e => e.owner == (object)m);
		}

		static void Subtree(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform c in g.transform.children) Subtree(c.gameObjectOf, into);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.gameObjectOf.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.lastStepFrame = Time.frameCount;
			co.waitingOn = null;
			while (!co.finished)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is CustomYieldInstruction || y is Coroutine || y is WaitForEndOfFrame || y is AsyncOperation)
				{
					co.waitingOn = y;
					return;
				}
				if (y is WaitForSeconds)
				{
					co.waitingOn = y;
					co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
					return;
				}
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				// Any other yielded value resumes on the next frame after Update here,
				// WaitForFixedUpdate included; Unity resumes a WaitForFixedUpdate right after the
				// next physics step.
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.finished = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			object w = co.waitingOn;
			if (w == null) return co.lastStepFrame != Time.frameCount;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			if (w is Coroutine) return ((Coroutine)w).finished;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return false;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.finished || co.owner.destroyed || !co.owner.gameObjectOf.activeInHierarchy) continue;
				bool ready = endOfFrame ? co.waitingOn is WaitForEndOfFrame : !(co.waitingOn is WaitForEndOfFrame) && Ready(co);
				if (ready) Step(co);
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, object routine)
		{
			if (routine == null) return;
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && (co == routine || co.routine == routine)) Finish(co);
		}

		internal static void StopCoroutine(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && co.methodName == methodName) Finish(co);
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			if ((object)owner == null) return;
			foreach (Coroutine co in coroutines.ToArray())
				if ((object)co.owner == owner) Finish(co);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => (object)e.owner == owner && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(e => (object)e.owner == owner && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e) || Time.time < e.at) continue;
				if (e.owner.destroyed) { invokes.Remove(e); continue; }
				if (e.repeat > 0f) e.at += e.repeat; else invokes.Remove(e);
				CallMethod(e.owner, e.method, null, false);
			}
		}

		// ---- reflection calls ----

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a method by name (private ones too) and returns what it returned; a method
		/// that throws has its exception written to the console, as Unity does. An IEnumerator from a
		/// Start or message method runs as a coroutine.</summary>
		internal static object CallMethod(object target, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, withArg ? 1 : 0);
			if (m == null && withArg) m = FindMethod(target.GetType(), name, 0);
			if (m == null) return null;
			object result;
			try { result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			if (name == "Start" && result is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)result, null);
			return result;
		}

		/// <summary>
		/// A method that no component has is silently skipped here; Unity's SendMessage, with its
		/// default RequireReceiver option, logs an error when nothing receives the message.
		/// </summary>
		internal static void SendMessage(GameObject g, string method, object value, bool withArg)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
				{
					object r = CallMethod(c, method, value, withArg);
					if (r is IEnumerator && method != "Start") StartCoroutine((MonoBehaviour)c, (IEnumerator)r, method);
				}
		}

		// ---- the frame ----

		static List<Behaviour> ActiveBehaviours()
		{
			List<Behaviour> l = new List<Behaviour>();
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (c is Behaviour && !c.destroyed && ((Behaviour)c).enabledFlag && ((Behaviour)c).awoken) l.Add((Behaviour)c);
			}
			return l;
		}

		static void CallEach(List<Behaviour> list, string method)
		{
			foreach (Behaviour b in list)
				if (!b.destroyed && b.enabledFlag && b.started && b.gameObjectOf.activeInHierarchy) CallMethod(b, method, null, false);
		}

		internal static void RunFrame(float step)
		{
			// What a tap or the host destroyed between frames goes first: Unity takes a tap in a
			// frame's update, at whose end that frame's destroys are done.
			DestroyDue();
			Time.Advance(step);
			SceneManager.RunPendingLoad();
			foreach (Behaviour b in ActiveBehaviours())
				if (!b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; CallMethod(b, "Start", null, false); }
			List<Behaviour> live = ActiveBehaviours();
			// FixedUpdate runs exactly once per frame in this stub, whatever the step; Unity runs
			// it on its own fixed time step, zero, one or several times in a frame.
			CallEach(live, "FixedUpdate");
			CallEach(live, "Update");
			RunInvokes();
			RunCoroutines(false);
			CallEach(live, "LateUpdate");
			RunCoroutines(true);
			DestroyDue();
			Input.EndFrame();
		}

		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> p in pendingDestroy.ToArray())
				if (p.Value <= Time.time) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
		}

		/// <summary>Destroys every scene object not kept by DontDestroyOnLoad (on a scene load).</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parentOf == null && !g.dontDestroyOnLoad) DestroyNow(g);
		}

		internal static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parentOf == null) DestroyNow(g);
			foreach (GameObject g in assets.ToArray()) if (!g.destroyed && g.transform.parentOf == null) DestroyNow(g);
			objects.Clear();
			assets.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			cloning = 0;
			fillDepth = 0;
			filling.Clear();
			creatingAssets = 0;
			activeScene = new Scene(0, "", -1);
		}
	}
}

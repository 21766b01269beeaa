// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject. Objects live in a plain list kept by Engine (Core/Engine.cs); components are
// found by type; Instantiate copies a whole tree (see Engine.Clone); Destroy runs at the frame's end.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public class Object
	{
		static int nextInstanceID = 1;
		readonly int instanceID = nextInstanceID++;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return instanceID; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed;
			bool yNull = (object)y == null || y.destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return (object)exists != null && !exists.destroyed; }
		public override bool Equals(object other) { Object o = other as Object; return (other == null || o != null) && this == o; }
		public override int GetHashCode() { return instanceID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Instantiate(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, true, position, rotation); }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Engine.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Engine.Instantiate(original, parent, true, position, rotation); }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, so assets are destroyed either way; in Unity,
		/// destroying an asset without passing true logs an error and leaves it in place.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindObjects(type, false)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.FindObjects(typeof(T), false)) list.Add((T)o);
			return list.ToArray();
		}
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Engine.FindObjects(type, false)).ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isAsset;
		internal bool dontDestroyOnLoad;
		internal SceneManagement.Scene sceneOf;
		Transform transformOf;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.creatingAssets > 0;
			// Every new GameObject gets a RectTransform here, unlike Unity, which gives a plain
			// Transform unless the object is created for UI.
			transformOf = new RectTransform();
			transformOf.gameObjectOf = this;
			this.components.Add(transformOf);
			Engine.Register(this);
			if (components != null)
				foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return transformOf; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }
		public SceneManagement.Scene scene { get { return sceneOf; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformOf; t != null; t = t.parentOf)
					if (!t.gameObjectOf.activeSelfFlag) return false;
				return true;
			}
		}
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) { Engine.SetActive(this, value); }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (!c.destroyed && c is T) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}
		public T[] GetComponents<T>() { List<T> l = new List<T>(); GetComponents(l); return l.ToArray(); }
		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in components) if (!c.destroyed && c is T) results.Add((T)(object)c);
		}
		public Component[] GetComponents(Type type) { return Engine.Collect<Component>(transformOf, type, false, false).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> l = Engine.Collect<T>(transformOf, typeof(T), includeInactive, true);
			return l.Count > 0 ? l[0] : default(T);
		}
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> l = Engine.Collect<Component>(transformOf, type, includeInactive, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Collect<T>(transformOf, typeof(T), includeInactive, true).ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(Engine.Collect<T>(transformOf, typeof(T), includeInactive, true)); }
		public void GetComponentsInChildren<T>(List<T> result) { GetComponentsInChildren(false, result); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Engine.Collect<Component>(transformOf, type, includeInactive, true).ToArray(); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = transformOf; t != null; t = t.parentOf)
			{
				if (!t.gameObjectOf.activeInHierarchy) continue;
				T c = t.gameObjectOf.GetComponent<T>();
				if (c != null && !(c is Object && !(Object)(object)c)) return c;
			}
			return default(T);
		}
		/// <summary>
		/// This Type overload checks parents without skipping inactive objects, unlike the generic
		/// overload above and unlike Unity, which returns only components on active objects.
		/// </summary>
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transformOf; t != null; t = t.parentOf)
			{
				Component c = t.gameObjectOf.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			for (Transform t = transformOf; t != null; t = t.parentOf)
				if (includeInactive || t.gameObjectOf.activeInHierarchy) l.AddRange(t.gameObjectOf.GetComponents<T>());
			return l.ToArray();
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }
		/// <summary>
		/// options is ignored in this stub, so RequireReceiver and DontRequireReceiver act alike;
		/// in Unity, RequireReceiver logs an error when no component has the method.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true); }
		/// <summary>
		/// options is ignored here as well, so no error follows from a missing receiver on account
		/// of RequireReceiver, as it would in Unity.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false); }
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// options is only passed on to the children and never read, whereas Unity uses it to
		/// decide whether a missing receiver is an error.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, parameter, parameter != null);
			foreach (Transform child in transformOf.ChildrenCopy()) child.gameObjectOf.BroadcastMessage(methodName, parameter, options);
		}

		/// <summary>The active object of that name, or that path ("a/b/c") from a root.</summary>
		public static GameObject Find(string name) { return Engine.FindGameObject(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.LiveObjects()) if (g.activeInHierarchy && g.tag == tag) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in Engine.LiveObjects()) if (g.activeInHierarchy && g.tag == tag) l.Add(g);
			return l.ToArray();
		}
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			// Only a MeshRenderer is added in this stub; Unity's primitives also get a MeshFilter
			// holding the shape's mesh and, for all but Quad, a matching collider.
			GameObject g = new GameObject(type.ToString());
			g.AddComponent<MeshRenderer>();
			return g;
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectOf;

		public GameObject gameObject { get { return gameObjectOf; } }
		public Transform transform { get { return gameObjectOf == null ? null : gameObjectOf.transform; } }
		public override string name { get { return gameObjectOf == null ? base.name : gameObjectOf.name; } set { if (gameObjectOf != null) gameObjectOf.name = value; else base.name = value; } }
		public string tag { get { return gameObjectOf.tag; } set { gameObjectOf.tag = value; } }
		public bool CompareTag(string tag) { return gameObjectOf.tag == tag; }

		public T GetComponent<T>() { return gameObjectOf.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectOf.GetComponent(type); }
		public Component GetComponent(string type) { return gameObjectOf.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObjectOf.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { gameObjectOf.GetComponents(results); }
		public Component[] GetComponents(Type type) { return gameObjectOf.GetComponents(type); }
		public T GetComponentInChildren<T>() { return gameObjectOf.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectOf.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type t) { return gameObjectOf.GetComponentInChildren(t); }
		public Component GetComponentInChildren(Type t, bool includeInactive) { return gameObjectOf.GetComponentInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObjectOf.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectOf.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { gameObjectOf.GetComponentsInChildren(includeInactive, result); }
		public void GetComponentsInChildren<T>(List<T> result) { gameObjectOf.GetComponentsInChildren(false, result); }
		public Component[] GetComponentsInChildren(Type t) { return gameObjectOf.GetComponentsInChildren(t, false); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return gameObjectOf.GetComponentsInChildren(t, includeInactive); }
		public T GetComponentInParent<T>() { return gameObjectOf.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type t) { return gameObjectOf.GetComponentInParent(t); }
		public T[] GetComponentsInParent<T>() { return gameObjectOf.GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return gameObjectOf.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObjectOf.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectOf.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectOf.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObjectOf.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { gameObjectOf.BroadcastMessage(methodName, parameter); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awoken;
		internal bool started;
		internal bool onEnableCalled;

		public bool enabled { get { return enabledFlag; } set { Engine.SetEnabled(this, value); } }
		public bool isActiveAndEnabled { get { return enabledFlag && gameObjectOf != null && gameObjectOf.activeInHierarchy && awoken; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = (IEnumerator)Engine.CallMethod(this, methodName, value, value != null);
			return Engine.StartCoroutine(this, routine, methodName);
		}
		[Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }
		public void StopAllCoroutines() { Engine.StopAllCoroutines(this); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.CallMethod(o, "Awake", null, false);
			Engine.CallMethod(o, "OnEnable", null, false);
			return o;
		}
	}

	/// <summary>What a coroutine yields to wait for the next frame's update phase.</summary>
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal int lastStepFrame;
		internal bool finished;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}
}

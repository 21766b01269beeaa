// Stand-in for UnityEngine.SceneManagement: no scene files exist, so a scene is what the host
// registered for its name (StandIn.Host.RegisterScene: a build action that creates the scene's
// root objects). Loading one destroys the previous scene's objects (not those kept by
// DontDestroyOnLoad) and runs the build action at the start of the next frame, as Unity loads.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly int m_Handle;
		readonly string m_Name;
		readonly int m_BuildIndex;

		internal Scene(int handle, string name, int buildIndex) { m_Handle = handle; m_Name = name; m_BuildIndex = buildIndex; }

		public int handle { get { return m_Handle; } }
		public string name { get { return m_Name; } }
		public int buildIndex { get { return m_BuildIndex; } }
		/// <summary>
		/// The path is built from the name under a fixed folder in this stub, while Unity gives the
		/// scene asset's real path in the project.
		/// </summary>
		public string path { get { return "Assets/Scenes/" + m_Name + ".unity"; } }
		public bool isLoaded { get { return m_Handle != 0 || m_Name.Length > 0; } }
		public bool IsValid() { return m_Name != null; }
		public int rootCount { get { return Engine.Roots(this).Count; } }
		public GameObject[] GetRootGameObjects() { return Engine.Roots(this).ToArray(); }

		public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
		public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Handle == m_Handle; }
		public override int GetHashCode() { return m_Handle; }
	}

	public static class SceneManager
	{
		internal static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
		static string pendingName;
		static AsyncOperation pendingOperation;
		static int nextHandle = 1;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		/// <summary>
		/// This stub always returns 1, unlike Unity, whose count grows with each scene loaded
		/// additively.
		/// </summary>
		public static int sceneCount { get { return 1; } }
		public static int sceneCountInBuildSettings { get { return registered.Count; } }

		public static Scene GetActiveScene() { return Engine.activeScene; }
		/// <summary>
		/// This stub ignores the index and returns the active scene for any value, while Unity
		/// returns the loaded scene at that index.
		/// </summary>
		public static Scene GetSceneAt(int index) { return Engine.activeScene; }
		public static Scene GetSceneByName(string name) { return Engine.activeScene.name == name ? Engine.activeScene : default(Scene); }

		static int IndexOf(string name)
		{
			for (int i = 0; i < registered.Count; i++) if (registered[i].Key == name) return i;
			return -1;
		}

		static string NameOf(int index)
		{
			if (index < 0 || index >= registered.Count) throw new ArgumentException("Scene with build index " + index + " was not registered by the host.");
			return registered[index].Key;
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
		/// <summary>
		/// The mode is ignored here. Every load replaces the scene as Single does, and sceneLoaded
		/// always reports Single, whereas Unity's Additive keeps the loaded scenes and adds the new
		/// one.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (IndexOf(sceneName) < 0)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it was not registered by the host.");
				return;
			}
			pendingName = sceneName;
			pendingOperation = null;
		}
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			LoadScene(sceneName, mode);
			if (pendingName == null) return null;
			pendingOperation = new AsyncOperation();
			pendingOperation.heldProgress = 0.9f;
			return pendingOperation;
		}

		/// <summary>Runs a requested load (called by the frame loop, or at once by the host).
		/// An async load waits while its allowSceneActivation is false.</summary>
		internal static void RunPendingLoad()
		{
			if (pendingName == null) return;
			if (pendingOperation != null && !pendingOperation.allowSceneActivation) return;
			string name = pendingName;
			AsyncOperation op = pendingOperation;
			pendingName = null;
			pendingOperation = null;
			LoadNow(name);
			if (op != null) op.SetDone();
		}

		internal static void LoadNow(string name)
		{
			Scene old = Engine.activeScene;
			Engine.UnloadScene();
			if (old.isLoaded && sceneUnloaded != null) sceneUnloaded(old);
			Engine.activeScene = new Scene(nextHandle++, name, IndexOf(name));
			Time.levelLoadTime = Time.time;
			if (activeSceneChanged != null) activeSceneChanged(old, Engine.activeScene);
			registered[IndexOf(name)].Value();
			if (sceneLoaded != null) sceneLoaded(Engine.activeScene, LoadSceneMode.Single);
		}

		internal static void Register(string name, Action build)
		{
			int i = IndexOf(name);
			if (i >= 0) registered[i] = new KeyValuePair<string, Action>(name, build);
			else registered.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static void Reset()
		{
			registered.Clear();
			pendingName = null;
			pendingOperation = null;
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
		}
	}
}

// The host's handle on the Unity stand-in (no Unity counterpart): what the player program and the
// tests call to play Unity's part.
//   Host.RegisterScene(name, build)  what a scene holds: build creates its root objects (the order
//                                    of registration gives the build indexes);
//   Host.LoadScene(name)             loads a registered scene at once;
//   Host.RunFrame() / RunFrames(n)   one frame (or n): what was destroyed between frames goes,
//                                    Time advances by FrameStep, then Start,
//                                    FixedUpdate, Update, Invoke, coroutines, LateUpdate,
//                                    end-of-frame coroutines and deferred Destroy run;
//   Host.FrameLock                   held over each frame (RunFrame);
//   Host.Reset()                     forgets every object, scene, prefab, time and input state;
//   Host.ResourcesRoot, PersistentDataPath, StreamingAssetsPath: the folders the game reads;
//   Host.RegisterPrefab(path, build) a prefab for Resources.Load and asset bundles;
//   Host.RegisterPrefabRule(folder, rule) how the prefabs of a folder are built, from their names;
//   Host.PlaceBehaviour(animator, type, state) a state machine behaviour on a state of its controller;
//   Host.PlaceEvent(animator, function, state) an animation event on a state's clip of its controller;
//   Host.Click(target), PressKey/ReleaseKey, Touch: taps and keys.
using System;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		/// <summary>Seconds of game time per frame (30 frames a second by default).</summary>
		public static float FrameStep { get; set; } = 1f / 30f;

		public static string ResourcesRoot { get { return Resources.RootPath; } set { Resources.RootPath = value; } }
		public static string PersistentDataPath { get { return Application.persistentDataPath; } set { Application.persistentDataPath = value; } }
		public static string StreamingAssetsPath { get { return Application.streamingAssetsPath; } set { Application.streamingAssetsPath = value; } }
		public static RuntimePlatform Platform { get { return Application.platform; } set { Application.platform = value; } }
		public static string Version { get { return Application.version; } set { Application.version = value; } }
		public static NetworkReachability InternetReachability { get { return Application.internetReachability; } set { Application.internetReachability = value; } }
		public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }

		public static void RegisterScene(string name, Action build) { SceneManager.Register(name, build); }

		/// <summary>Loads the scene at once: the old scene's objects go, the build action runs.</summary>
		public static void LoadScene(string name)
		{
			SceneManager.LoadScene(name);
			SceneManager.RunPendingLoad();
		}

		/// <summary>Held over each frame: another thread that shares the game's data takes it to run between frames.</summary>
		public static readonly object FrameLock = new object();

		public static void RunFrame() { lock (FrameLock) Engine.RunFrame(FrameStep); }
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }

		/// <summary>Runs frames until the condition holds or maxFrames ran; true if it held.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				RunFrame();
			}
			return condition();
		}

		/// <summary>Creates a prefab (an object outside the scene: no life cycle runs on it, Find does not see
		/// it) that Resources.Load and asset bundles hand out under that path or its last name.</summary>
		public static GameObject RegisterPrefab(string path, Action<GameObject> build)
		{
			Engine.creatingAssets++;
			try
			{
				GameObject g = new GameObject(System.IO.Path.GetFileNameWithoutExtension(path));
				if (build != null) build(g);
				AssetFactory.prefabs[path] = g;
				return g;
			}
			finally { Engine.creatingAssets--; }
		}

		/// <summary>How the prefabs under that folder ("PrefabLoader") that nobody registered are built:
		/// at the first load of folder/name, rule(name) gives the build (null: a blank object).</summary>
		public static void RegisterPrefabRule(string folder, Func<string, Action<GameObject>> rule) { AssetFactory.prefabRules[folder] = rule; }

		/// <summary>Places a state machine behaviour of that kind on a state of the animator's controller
		/// asset, as the editor does: the named state, or the entry state when none is named; there it
		/// sees that state alone.</summary>
		public static void PlaceBehaviour(Animator animator, Type behaviour, string state) { animator.Place(behaviour, state); }

		/// <summary>Places an animation event on the clip of a state of the animator's controller asset, as
		/// the editor does: the named state, or the entry state when none is named; when that state plays
		/// out, it calls that function on the components of the animator's object, after those placed before.</summary>
		public static void PlaceEvent(Animator animator, string function, string state) { animator.PlaceEvent(function, state); }

		/// <summary>A tap on that object: pointer down, up and click reach its handlers (a Button's
		/// onClick among them), as the event system sends them.</summary>
		public static void Click(GameObject target)
		{
			PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition, pointerPress = target, clickCount = 1 };
			ExecuteEvents.Execute<IPointerDownHandler>(target, data, ExecuteEvents.pointerDownHandler);
			ExecuteEvents.Execute<IPointerUpHandler>(target, data, ExecuteEvents.pointerUpHandler);
			ExecuteEvents.Execute<IPointerClickHandler>(target, data, ExecuteEvents.pointerClickHandler);
		}
		public static void Click(Component target) { Click(target.gameObject); }

		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void ReleaseKey(KeyCode key) { Input.Release(key); }
		public static void SetMousePosition(Vector2 position) { Input.mousePosition = position; }
		public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }

		/// <summary>One finger touching at a point with that phase, for the next frame.</summary>
		public static void Touch(Vector2 position, TouchPhase phase)
		{
			Input.mousePosition = position;
			Input.SetTouches(new[] { new UnityEngine.Touch { position = position, phase = phase, tapCount = 1 } });
			if (phase == TouchPhase.Began) Input.Press(KeyCode.Mouse0);
			if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) Input.Release(KeyCode.Mouse0);
		}

		/// <summary>Forgets everything between tests: objects (destroyed with their OnDestroy),
		/// scenes, prefabs, coroutines, time, input and the cached PlayerPrefs (the file stays).</summary>
		public static void Reset()
		{
			Engine.Reset();
			SceneManager.Reset();
			AssetFactory.prefabs.Clear();
			AssetFactory.prefabRules.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			SystemInfo.Reset();
		}
	}
}

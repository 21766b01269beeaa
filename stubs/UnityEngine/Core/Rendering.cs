// Stand-in for Unity's rendering, legacy animation, audio and physics components: each holds its
// state (what plays, colours, sorting, velocities, collider shapes) and draws, sounds and simulates
// nothing; Physics2D overlap queries test the colliders' boxes and circles in the scene. The
// Animator is in Animator.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Elapsed play time for legacy animations, particle systems and audio sources is worked out
	/// from Time.time against the moment Play was called, and Physics2D queries check each collider
	/// in the scene against a point, box or circle in turn.
	/// </summary>
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool pixelPerfect { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
		public bool isRootCanvas { get { Transform p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent) { Canvas c = t.GetComponent<Canvas>(); if (c != null) root = c; }
				return root;
			}
		}
		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
	}

	public sealed class CanvasRenderer : Component
	{
		float alphaOf = 1f;
		Color colorOf = Color.white;
		public bool cull { get; set; }
		public void SetAlpha(float alpha) { alphaOf = alpha; }
		public float GetAlpha() { return alphaOf; }
		public void SetColor(Color color) { colorOf = color; }
		public Color GetColor() { return colorOf; }
		public void Clear() { }
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = Color.black;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The enabled camera tagged MainCamera (else the first enabled camera), or null.</summary>
		public static Camera main
		{
			get
			{
				// With no enabled camera tagged MainCamera this falls back to the first enabled
				// camera, unlike Unity, which returns null.
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
		/// <summary>
		/// In this stub this is always the main camera, unlike Unity, where it is the camera
		/// currently rendering and usually null outside rendering.
		/// </summary>
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }

		// An orthographic view: the screen's height spans 2 * orthographicSize world units about the camera.
		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
		/// <summary>
		/// Always orthographic here: orthographic, fieldOfView and rect are ignored, unlike Unity,
		/// which projects in perspective when orthographic is false and maps into the viewport
		/// rect. For example, with size 5 and a 1080-pixel-high screen, one world unit is 108
		/// pixels.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.TransformPoint(new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, position.z));
		}
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), transform.forward); }
		public void Render() { }
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 origin { get; set; }
		/// <summary>
		/// Setting this keeps the vector as given, unlike Unity's Ray, whose setter normalizes it;
		/// only the constructor normalizes here.
		/// </summary>
		public Vector3 direction { get; set; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public static class RectTransformUtility
	{
		/// <summary>The screen point in the rectangle's local space (a screen-space overlay canvas: the
		/// screen's pixels are world units when no camera is given).</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
			localPoint = rect.InverseTransformPoint(world);
			// Always true in this stub, unlike Unity, which returns false when the ray from the
			// screen point cannot reach the rectangle's plane.
			return true;
		}
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			// The rectangle is ignored and the point is not projected onto its plane, unlike
			// Unity.
			worldPoint = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
			return true;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 local;
			ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local);
			return rect.rect.Contains(local);
		}
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint); }
	}

	public class Renderer : Component
	{
		Material[] materialsOf = new Material[0];

		public bool enabled { get; set; } = true;
		/// <summary>
		/// Only checks enabled and active here, unlike Unity, where this tells whether any camera
		/// sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Material material
		{
			get { if (materialsOf.Length == 0) return null; if (materialsOf[0] != null && !materialsOf[0].name.EndsWith("(Instance)")) { materialsOf[0] = new Material(materialsOf[0]); materialsOf[0].name += " (Instance)"; } return materialsOf[0]; }
			set { materialsOf = new[] { value }; }
		}
		public Material sharedMaterial { get { return materialsOf.Length == 0 ? null : materialsOf[0]; } set { materialsOf = new[] { value }; } }
		/// <summary>
		/// Hands out the stored array itself and makes no instances, unlike Unity, which returns a
		/// fresh array of instanced materials.
		/// </summary>
		public Material[] materials { get { return materialsOf; } set { materialsOf = value ?? new Material[0]; } }
		public Material[] sharedMaterials { get { return materialsOf; } set { materialsOf = value ?? new Material[0]; } }
		/// <summary>
		/// A zero-size box at the position, unlike Unity, which gives the world bounds of what is
		/// drawn.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		public Mesh sharedMesh { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = sprite == null ? Vector3.zero : sprite.bounds.size;
				return new Bounds(transform.position, Vector3.Scale(s, transform.lossyScale));
			}
		}
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
		/// <summary>
		/// Replaces the points, so positionCount becomes the array's length, unlike Unity, which
		/// leaves positionCount as it is.
		/// </summary>
		public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public void Clear() { }
	}

	// ---- Animation ----

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
		internal readonly List<KeyValuePair<string, AnimationCurve>> curves = new List<KeyValuePair<string, AnimationCurve>>();

		/// <summary>Keeps the curve (nothing animates properties here); a longer curve lengthens the clip.</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add(new KeyValuePair<string, AnimationCurve>(relativePath + "/" + type.Name + "." + propertyName, curve));
			if (curve.length > 0) length = Mathf.Max(curves.Count == 1 ? 0f : length, curve[curve.length - 1].time);
		}
		public void ClearCurves() { curves.Clear(); }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer, StopAll = 4 }

	public sealed class AnimationState
	{
		internal float startTime;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get { return (Time.time - startTime) * speed; } set { startTime = Time.time - value / Mathf.Max(speed, 0.0001f); } }
		public float length { get { return clip == null ? 1f : clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		public WrapMode wrapMode { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
	}

	/// <summary>The legacy animation player: clips are named; Play starts one, which ends after its length.</summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return playing != null && (playing.wrapMode == WrapMode.Loop || wrapMode == WrapMode.Loop || playing.time < playing.length); } }
		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			AnimationState s;
			if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
			return s;
		}
		public void AddClip(AnimationClip clip, string newName) { State(newName).clip = clip; }
		public void RemoveClip(string clipName) { states.Remove(clipName); }
		public int GetClipCount() { return states.Count; }
		public AnimationClip GetClip(string name) { AnimationState s; return states.TryGetValue(name, out s) ? s.clip : null; }
		public bool Play() { return Play(clip == null ? "" : clip.name); }
		public bool Play(string animation)
		{
			// An unknown name gets a new empty state and the call returns true, unlike Unity,
			// which returns false when there is no clip to play.
			playing = State(animation);
			if (playing.clip == null && clip != null && clip.name == animation) playing.clip = clip;
			playing.startTime = Time.time;
			playing.enabled = true;
			return true;
		}
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		/// <summary>
		/// Starts at once with no fade, unlike Unity's blend over fadeLength.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		/// <summary>
		/// Plays at once, unlike Unity, which waits for the current animation to end.
		/// </summary>
		public AnimationState PlayQueued(string animation) { Play(animation); return playing; }
		public bool IsPlaying(string name) { return isPlaying && playing.name == name; }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing != null && playing.name == name) playing = null; }
		public void Rewind() { if (playing != null) playing.startTime = Time.time; }
		public void Sample() { }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }
	}

	[Serializable]
	public struct Keyframe
	{
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	/// <summary>A curve through its keys, straight between them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		readonly List<Keyframe> keyList = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { if (keys != null) keyList.AddRange(keys); keyList.Sort((a, b) => a.time.CompareTo(b.time)); }
		public Keyframe[] keys { get { return keyList.ToArray(); } set { keyList.Clear(); keyList.AddRange(value); } }
		public int length { get { return keyList.Count; } }
		public Keyframe this[int index] { get { return keyList[index]; } }
		/// <summary>
		/// A key at a time that already has one is still added here, unlike Unity, which adds
		/// nothing and returns -1.
		/// </summary>
		public int AddKey(float time, float value) { keyList.Add(new Keyframe(time, value)); keyList.Sort((a, b) => a.time.CompareTo(b.time)); return keyList.FindIndex(k => k.time == time); }
		/// <summary>
		/// Tangents are ignored, unlike Unity's curve evaluation, which uses them.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keyList.Count == 0) return 0f;
			if (time <= keyList[0].time) return keyList[0].value;
			for (int i = 1; i < keyList.Count; i++)
				if (time <= keyList[i].time)
				{
					Keyframe a = keyList[i - 1], b = keyList[i];
					return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
				}
			return keyList[keyList.Count - 1].value;
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd)); }
		/// <summary>
		/// Gives a straight line here, unlike Unity's smoothed ease in and out.
		/// </summary>
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) { return Linear(timeStart, valueStart, timeEnd, valueEnd); }
	}

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	/// <summary>A colour ramp through its keys, straight between them.</summary>
	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
		public Color Evaluate(float time)
		{
			Color c = colorKeys.Length == 0 ? Color.white : colorKeys[colorKeys.Length - 1].color;
			for (int i = 0; i < colorKeys.Length; i++)
				if (time <= colorKeys[i].time)
				{
					c = i == 0 ? colorKeys[0].color : Color.Lerp(colorKeys[i - 1].color, colorKeys[i].color, (time - colorKeys[i - 1].time) / (colorKeys[i].time - colorKeys[i - 1].time));
					break;
				}
			float a = alphaKeys.Length == 0 ? 1f : alphaKeys[alphaKeys.Length - 1].alpha;
			for (int i = 0; i < alphaKeys.Length; i++)
				if (time <= alphaKeys[i].time)
				{
					a = i == 0 ? alphaKeys[0].alpha : Mathf.Lerp(alphaKeys[i - 1].alpha, alphaKeys[i].alpha, (time - alphaKeys[i - 1].time) / (alphaKeys[i].time - alphaKeys[i - 1].time));
					break;
				}
			c.a = a;
			return c;
		}
	}

	// ---- Particles ----

	public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
	public enum ParticleSystemSimulationSpace { Local, World, Custom }
	public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
	public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }

	[Serializable]
	public struct MinMaxCurve
	{
		public ParticleSystemCurveMode mode { get; set; }
		public float constant { get; set; }
		public float constantMin { get; set; }
		public float constantMax { get; set; }
		public MinMaxCurve(float constant) : this() { this.constant = constant; constantMin = constantMax = constant; }
		public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; constant = max; }
		/// <summary>
		/// Gives the constant whatever the mode, unlike Unity, which evaluates the curves or a
		/// random value in range.
		/// </summary>
		public float Evaluate(float time) { return constant; }
		public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
	}

	[Serializable]
	public struct MinMaxGradient
	{
		public ParticleSystemGradientMode mode { get; set; }
		public Color color { get; set; }
		public Color colorMin { get; set; }
		public Color colorMax { get; set; }
		public Gradient gradient { get; set; }
		public MinMaxGradient(Color color) : this() { this.color = color; colorMin = colorMax = color; }
		public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; this.gradient = gradient; }
		public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
	}

	/// <summary>A particle system that emits nothing: it keeps its settings and whether it plays; a
	/// non-looping one stops by itself after its duration.</summary>
	public sealed class ParticleSystem : Component
	{
		internal float durationOf = 5f;
		internal bool loopOf = true;
		internal MinMaxGradient startColorOf = new MinMaxGradient(Color.white);
		internal MinMaxCurve startSizeOf = 1f;
		internal MinMaxCurve startSpeedOf = 5f;
		internal MinMaxCurve startLifetimeOf = 5f;
		internal MinMaxCurve startDelayOf = 0f;
		internal MinMaxCurve startRotationOf = 0f;
		internal float simulationSpeedOf = 1f;
		internal bool playOnAwakeOf = true;
		internal ParticleSystemSimulationSpace simulationSpaceOf;
		internal int maxParticlesOf = 1000;
		internal bool emissionEnabled = true;
		internal MinMaxCurve rateOverTimeOf = 10f;
		internal bool shapeEnabled = true;
		internal float shapeRadius = 1f;
		internal float shapeAngle = 25f;
		bool playing;
		bool paused;
		float startedAt;

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public float duration { get { return ps.durationOf; } set { ps.durationOf = value; } }
			public bool loop { get { return ps.loopOf; } set { ps.loopOf = value; } }
			public MinMaxGradient startColor { get { return ps.startColorOf; } set { ps.startColorOf = value; } }
			public MinMaxCurve startSize { get { return ps.startSizeOf; } set { ps.startSizeOf = value; } }
			public MinMaxCurve startSpeed { get { return ps.startSpeedOf; } set { ps.startSpeedOf = value; } }
			public MinMaxCurve startLifetime { get { return ps.startLifetimeOf; } set { ps.startLifetimeOf = value; } }
			public MinMaxCurve startDelay { get { return ps.startDelayOf; } set { ps.startDelayOf = value; } }
			public MinMaxCurve startRotation { get { return ps.startRotationOf; } set { ps.startRotationOf = value; } }
			public float simulationSpeed { get { return ps.simulationSpeedOf; } set { ps.simulationSpeedOf = value; } }
			public bool playOnAwake { get { return ps.playOnAwakeOf; } set { ps.playOnAwakeOf = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return ps.simulationSpaceOf; } set { ps.simulationSpaceOf = value; } }
			public int maxParticles { get { return ps.maxParticlesOf; } set { ps.maxParticlesOf = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return ps.rateOverTimeOf; } set { ps.rateOverTimeOf = value; } }
		}

		public struct ShapeModule
		{
			readonly ParticleSystem ps;
			internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.shapeEnabled; } set { ps.shapeEnabled = value; } }
			public float radius { get { return ps.shapeRadius; } set { ps.shapeRadius = value; } }
			public float angle { get { return ps.shapeAngle; } set { ps.shapeAngle = value; } }
		}

		public MainModule main { get { return new MainModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public float duration { get { return durationOf; } }
		public bool loop { get { return loopOf; } set { loopOf = value; } }
		public Color startColor { get { return startColorOf.color; } set { startColorOf = value; } }
		public float startSize { get { return startSizeOf.constant; } set { startSizeOf = value; } }
		public float startSpeed { get { return startSpeedOf.constant; } set { startSpeedOf = value; } }
		public float startLifetime { get { return startLifetimeOf.constant; } set { startLifetimeOf = value; } }
		public float startDelay { get { return startDelayOf.constant; } set { startDelayOf = value; } }
		public float playbackSpeed { get { return simulationSpeedOf; } set { simulationSpeedOf = value; } }
		public bool playOnAwake { get { return playOnAwakeOf; } set { playOnAwakeOf = value; } }
		/// <summary>
		/// Always 0 here, as no particles are ever made; Unity counts the living ones.
		/// </summary>
		public int particleCount { get { return 0; } }
		public int maxParticles { get { return maxParticlesOf; } set { maxParticlesOf = value; } }
		public float time { get { return playing ? (Time.time - startedAt) * simulationSpeedOf : 0f; } set { startedAt = Time.time - value; } }
		public bool isPlaying { get { return playing && !paused && (loopOf || time < durationOf + startDelayOf.constant); } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !isPlaying && !paused; } }
		public bool isEmitting { get { return isPlaying && emissionEnabled; } }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { if (!p.paused) p.startedAt = Time.time; p.playing = true; p.paused = false; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = false; p.paused = false; } }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { Stop(withChildren); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.paused = true; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = true; p.paused = true; p.startedAt = Time.time - t; } }
		/// <summary>
		/// Makes no particles, unlike Unity.
		/// </summary>
		public void Emit(int count) { }
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
		public float lengthScale { get; set; } = 2f;
		public float velocityScale { get; set; }
		public Material trailMaterial { get; set; }
	}

	// ---- Audio ----

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	/// <summary>A sound source that plays in silence: a clip plays for its length (or, looping, until stopped).</summary>
	public sealed class AudioSource : Behaviour
	{
		bool playingFlag;
		float startedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float spatialBlend { get; set; }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
		public float time { get { return playingFlag ? Time.time - startedAt : 0f; } set { startedAt = Time.time - value; } }
		public bool isPlaying { get { return playingFlag && (loop || (clip != null && time < clip.length)); } }

		public void Play() { playingFlag = true; startedAt = Time.time; }
		/// <summary>
		/// The delay is ignored and play starts now, unlike Unity, which waits that many samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { playingFlag = true; startedAt = Time.time + delay; }
		/// <summary>
		/// Makes no sound and leaves isPlaying and time unchanged, whereas Unity plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { playingFlag = false; }
		/// <summary>
		/// startedAt stays put, so after UnPause the paused span counts toward time, unlike Unity,
		/// which resumes where it paused.
		/// </summary>
		public void Pause() { playingFlag = false; }
		public void UnPause() { playingFlag = true; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	// ---- Physics ----

	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal virtual bool Overlaps(Vector2 min, Vector2 max) { return false; }
		internal virtual bool OverlapsCircle(Vector2 center, float radius) { return false; }
		public Bounds bounds { get { return Box(); } }
		internal virtual Bounds Box() { return new Bounds(transform.position + (Vector3)offset, Vector3.zero); }
		public bool OverlapPoint(Vector2 point) { return Overlaps(point, point); }
		/// <summary>Whether another active collider on those layers overlaps this one's box.</summary>
		public bool IsTouchingLayers(int layerMask)
		{
			Bounds b = Box();
			foreach (Collider2D c in FindObjectsOfType<Collider2D>())
				if (c != this && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(b.min, b.max)) return true;
			return false;
		}
		public bool IsTouchingLayers() { return IsTouchingLayers(Physics2D.AllLayers); }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Bounds Box()
		{
			Vector3 s = transform.lossyScale;
			return new Bounds(transform.position + Vector3.Scale((Vector3)offset, s), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
		}
		internal override bool Overlaps(Vector2 min, Vector2 max)
		{
			Bounds b = Box();
			return b.min.x <= max.x && b.max.x >= min.x && b.min.y <= max.y && b.max.y >= min.y;
		}
		internal override bool OverlapsCircle(Vector2 center, float radius)
		{
			Bounds b = Box();
			Vector2 nearest = new Vector2(Mathf.Clamp(center.x, b.min.x, b.max.x), Mathf.Clamp(center.y, b.min.y, b.max.y));
			return (nearest - center).sqrMagnitude <= radius * radius;
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		Vector2 Center { get { return transform.position + Vector3.Scale((Vector3)offset, transform.lossyScale); } }
		internal override Bounds Box() { float r = WorldRadius; return new Bounds(Center, new Vector3(r * 2f, r * 2f, 0f)); }
		internal override bool Overlaps(Vector2 min, Vector2 max)
		{
			Vector2 c = Center;
			Vector2 nearest = new Vector2(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y));
			return (nearest - c).sqrMagnitude <= WorldRadius * WorldRadius;
		}
		internal override bool OverlapsCircle(Vector2 center, float r) { float d = WorldRadius + r; return (Center - center).sqrMagnitude <= d * d; }
	}

	/// <summary>A 2D body that holds its velocity and forces; nothing moves it (no simulation runs).</summary>
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public RigidbodyType2D bodyType { get; set; }
		public bool simulated { get; set; } = true;
		public bool freezeRotation { get; set; }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.eulerAngles = new Vector3(0f, 0f, value); } }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime; }
		public void AddTorque(float torque) { angularVelocity += torque / mass; }
		public void AddTorque(float torque, ForceMode2D mode) { angularVelocity += torque / mass; }
		public void MovePosition(Vector2 position) { this.position = position; }
		public void MoveRotation(float angle) { rotation = angle; }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		static List<Collider2D> Colliders(int layerMask)
		{
			List<Collider2D> l = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if ((layerMask & (1 << c.gameObject.layer)) != 0) l.Add(c);
			return l;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) { return Colliders(layerMask).FindAll(c => c.OverlapsCircle(point, radius)).ToArray(); }
		public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { Collider2D[] a = OverlapCircleAll(point, radius, layerMask); return a.Length > 0 ? a[0] : null; }
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB) { return OverlapAreaAll(pointA, pointB, DefaultRaycastLayers); }
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
		{
			Vector2 min = Vector2.Min(pointA, pointB), max = Vector2.Max(pointA, pointB);
			return Colliders(layerMask).FindAll(c => c.Overlaps(min, max)).ToArray();
		}
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return Colliders(layerMask).Find(c => c.Overlaps(point, point)); }

		/// <summary>The nearest collider along the ray, sampled in small steps over the distance.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, 1000f, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		/// <summary>
		/// The ray is tested at 201 evenly spaced points, so colliders thinner than a step can be
		/// missed: over 10 units a step is 0.05. The normal is always the reversed ray direction,
		/// unlike Unity's surface normal.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			if (float.IsInfinity(distance)) distance = 1000f;
			Vector2 d = direction.normalized;
			List<Collider2D> all = Colliders(layerMask);
			const int steps = 200;
			for (int i = 0; i <= steps; i++)
			{
				float t = distance * i / steps;
				Vector2 p = origin + d * t;
				foreach (Collider2D c in all)
					if (c.Overlaps(p, p)) return new RaycastHit2D { collider = c, point = p, distance = t, fraction = distance == 0f ? 0f : t / distance, normal = -d };
			}
			return new RaycastHit2D();
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// A zero-size box at the position, unlike Unity's world bounds of the collider shape.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / mass : force / mass * Time.fixedDeltaTime; }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 connectedAnchor { get; set; }
		public Vector3 axis { get; set; } = Vector3.right;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	/// <summary>3D physics: no 3D colliders are simulated; rays hit nothing.</summary>
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
	}

	public enum LightType { Spot, Directional, Point }

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}
}

namespace UnityEngine.Audio
{
	/// <summary>A mixer's output group, as an AudioSource names it.</summary>
	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
	}

	public class AudioMixer : Object
	{
		readonly System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();
		/// <summary>
		/// Any name is accepted and true returned, unlike Unity, which returns false for a
		/// parameter the mixer does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}

namespace UnityEngine.Assertions
{
	/// <summary>Checks that log a failed assertion as Unity's do in a development build.</summary>
	public static class Assert
	{
		public static void IsTrue(bool condition) { IsTrue(condition, null); }
		public static void IsTrue(bool condition, string message) { if (!condition) Debug.LogError("Assertion failed. " + message); }
		public static void IsFalse(bool condition) { IsTrue(!condition, null); }
		public static void IsFalse(bool condition, string message) { IsTrue(!condition, message); }
		public static void IsNotNull(object value) { IsNotNull(value, null); }
		public static void IsNotNull(object value, string message) { IsTrue(value != null && !(value is Object && !(Object)value), message); }
		public static void IsNull(object value) { IsTrue(value == null || (value is Object && !(Object)value), null); }
		public static void AreEqual<T>(T expected, T actual) { IsTrue(Equals(expected, actual), "Expected " + expected + ", was " + actual); }
		public static void AreNotEqual<T>(T expected, T actual) { IsTrue(!Equals(expected, actual), "Both were " + actual); }
	}
}

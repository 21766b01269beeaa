// Stand-in for Unity's Animator (Mecanim) and the state machine behaviours on its states. No
// animator controller asset exists here (no transitions or clips), so the animator is plain: it
// keeps its parameters, holds the behaviours that the code asks it for (one of each kind per
// animator, made when first asked for, as the controller asset made for the animator would hold
// them), and plays each state it is sent to out at once, having no clip: the entry state when the
// animator is enabled, a state given to Play or CrossFade, and the state that a trigger leads to. A
// state played is run at the animator's update of that frame (after the behaviours' Update): its
// behaviours see it entered (OnStateEnter), at its end (OnStateUpdate, normalizedTime 1) and left
// (OnStateExit). Which state a behaviour asked for sits on is written in the controller asset alone,
// so each of those sees every state played. A behaviour that the host places on a named state of
// the controller asset (Host.PlaceBehaviour) sees that state alone; copies of the animator share
// the asset and so its placed behaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];

		/// <summary>The behaviours placed on the asset's states, each with its state's name.</summary>
		internal readonly List<KeyValuePair<string, StateMachineBehaviour>> placed = new List<KeyValuePair<string, StateMachineBehaviour>>();

		/// <summary>The events of the states' clips, each a function's name with its state's name, in the clips' order.</summary>
		internal readonly List<KeyValuePair<string, string>> events = new List<KeyValuePair<string, string>>();
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
	}

	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public struct AnimatorStateInfo
	{
		internal string stateName;
		internal bool playedOut;
		internal float spd;

		public bool IsName(string name) { return stateName != null && (stateName == name || stateName.EndsWith("." + name) || name.EndsWith("." + stateName)); }
		public bool IsTag(string tag) { return false; }
		public int fullPathHash { get { return Animator.StringToHash(stateName ?? ""); } }
		public int shortNameHash { get { return Animator.StringToHash(stateName ?? ""); } }
		public int nameHash { get { return fullPathHash; } }
		public int tagHash { get { return 0; } }
		/// <summary>1 once the state has played out (at once: it has no clip), 0 before.</summary>
		public float normalizedTime { get { return playedOut ? 1f : 0f; } }
		public float length { get { return 0f; } }
		public float speed { get { return spd; } }
		public float speedMultiplier { get { return 1f; } }
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}

	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public AnimatorControllerParameterType type { get; set; }
		public int nameHash { get { return Animator.StringToHash(name); } }
	}

	/// <summary>An animator with no controller asset: parameters are kept; the behaviours asked
	/// for are held; each state played (the entry state on enabling, Play, a trigger) plays out at
	/// the animator's next update, its behaviours told of its entry, end and exit.</summary>
	public class Animator : Behaviour
	{
		/// <summary>The name the entry state is known by (the controller asset names it).</summary>
		const string EntryState = "Entry";

		readonly Dictionary<int, object> values = new Dictionary<int, object>();
		readonly Dictionary<int, string> names = new Dictionary<int, string>();
		readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		readonly List<string> toPlay = new List<string>();
		string current;
		bool currentPlayedOut;

		[SerializeField] RuntimeAnimatorController m_Controller;

		/// <summary>The controller asset (none unless one is given); a copy of the animator keeps it.</summary>
		public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public bool isInitialized { get { return gameObject.activeInHierarchy; } }
		public int layerCount { get { return 1; } }
		public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }
		/// <summary>The parameters set so far (no controller asset declares any).</summary>
		public AnimatorControllerParameter[] parameters
		{
			get
			{
				List<AnimatorControllerParameter> l = new List<AnimatorControllerParameter>();
				foreach (KeyValuePair<int, object> p in values)
				{
					string n;
					names.TryGetValue(p.Key, out n);
					l.Add(new AnimatorControllerParameter { name = n ?? p.Key.ToString(), type = p.Value is bool ? AnimatorControllerParameterType.Bool : p.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Float });
				}
				return l.ToArray();
			}
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}

		int Key(string name) { int k = StringToHash(name); names[k] = name; return k; }
		string Name(int id) { string n; return names.TryGetValue(id, out n) ? n : id.ToString(); }
		T Get<T>(int id) { object v; return values.TryGetValue(id, out v) && v is T ? (T)v : default(T); }

		// ---- playing ----

		// Called by the frame loop as for any behaviour: enabling plays the entry state again,
		// disabling drops what was to play; the states sent this frame play at its late update.
		void OnEnable() { current = null; toPlay.Clear(); toPlay.Add(EntryState); }
		void OnDisable() { toPlay.Clear(); current = null; }
		void LateUpdate() { PlayOut(); }

		/// <summary>Sends the animator to a state (it plays at the next update), if it is running.</summary>
		void Send(string state)
		{
			if (isActiveAndEnabled) toPlay.Add(state);
		}

		void PlayOut()
		{
			while (toPlay.Count > 0 && isActiveAndEnabled)
			{
				string state = toPlay[0];
				toPlay.RemoveAt(0);
				values.Remove(StringToHash(state));
				current = state;
				currentPlayedOut = false;
				StateMachineBehaviour[] seeing = Seeing(state);
				foreach (StateMachineBehaviour b in seeing)
					b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
				if (current != state) continue;
				currentPlayedOut = true;
				if (m_Controller != null)
				{
					foreach (KeyValuePair<string, string> e in m_Controller.events.ToArray())
						if (e.Key == state) Engine.SendMessage(gameObject, e.Value, null, false);
				}
				foreach (StateMachineBehaviour b in seeing)
					b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
				foreach (StateMachineBehaviour b in seeing)
					b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
			}
		}

		/// <summary>The behaviours that see a state played: those asked for, and those placed on that state.</summary>
		StateMachineBehaviour[] Seeing(string state)
		{
			List<StateMachineBehaviour> l = new List<StateMachineBehaviour>(behaviours);
			if (m_Controller != null)
			{
				foreach (KeyValuePair<string, StateMachineBehaviour> p in m_Controller.placed)
					if (p.Key == state) l.Add(p.Value);
			}
			return l.ToArray();
		}

		/// <summary>Places a behaviour of that kind on a state of the controller asset (made when the
		/// animator has none): the named state, or the entry state when none is named.</summary>
		internal void Place(Type behaviour, string state)
		{
			if (m_Controller == null) m_Controller = new RuntimeAnimatorController();
			m_Controller.placed.Add(new KeyValuePair<string, StateMachineBehaviour>(state ?? EntryState, (StateMachineBehaviour)ScriptableObject.CreateInstance(behaviour)));
		}

		/// <summary>Places an event calling that function on a state's clip of the controller asset (made
		/// when the animator has none): the named state, or the entry state when none is named.</summary>
		internal void PlaceEvent(string function, string state)
		{
			if (m_Controller == null) m_Controller = new RuntimeAnimatorController();
			m_Controller.events.Add(new KeyValuePair<string, string>(state ?? EntryState, function));
		}

		/// <summary>Plays what was sent to the animator now (the manual update).</summary>
		public void Update(float deltaTime) { PlayOut(); }

		public void SetTrigger(string name) { values[Key(name)] = true; Send(name); }
		public void SetTrigger(int id) { values[id] = true; Send(Name(id)); }
		public void ResetTrigger(string name) { ResetTrigger(Key(name)); }
		public void ResetTrigger(int id) { values[id] = false; toPlay.Remove(Name(id)); }
		public void SetBool(string name, bool value) { values[Key(name)] = value; }
		public void SetBool(int id, bool value) { values[id] = value; }
		public bool GetBool(string name) { return Get<bool>(Key(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetInteger(string name, int value) { values[Key(name)] = value; }
		public void SetInteger(int id, int value) { values[id] = value; }
		public int GetInteger(string name) { return Get<int>(Key(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		public void SetFloat(string name, float value) { values[Key(name)] = value; }
		public void SetFloat(int id, float value) { values[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { values[Key(name)] = value; }
		public float GetFloat(string name) { return Get<float>(Key(name)); }
		public float GetFloat(int id) { return Get<float>(id); }

		public void Play(string stateName) { Send(stateName); }
		public void Play(string stateName, int layer) { Send(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { Send(stateName); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { Send(Name(stateNameHash)); }
		public void CrossFade(string stateName, float transitionDuration) { Send(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Send(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Send(stateName); }
		public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Send(stateName); }
		public bool HasState(int layerIndex, int stateID) { return true; }
		/// <summary>Back to the entry state, which plays again.</summary>
		public void Rebind() { current = null; toPlay.Clear(); Send(EntryState); }
		public string GetLayerName(int layerIndex) { return "Base Layer"; }
		public int GetLayerIndex(string layerName) { return 0; }
		public float GetLayerWeight(int layerIndex) { return 1f; }
		public void SetLayerWeight(int layerIndex, float weight) { }
		public bool IsInTransition(int layerIndex) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateName = current, playedOut = current != null && currentPlayedOut, spd = speed };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

		// ---- the behaviours ----

		/// <summary>The behaviour of that kind that this animator holds, made when first asked for.</summary>
		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			foreach (StateMachineBehaviour b in behaviours)
				if (b is T) return (T)b;
			T made = (T)ScriptableObject.CreateInstance(typeof(T));
			behaviours.Add(made);
			return made;
		}

		/// <summary>The behaviours of that kind that this animator holds (one, made when first asked for).</summary>
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			GetBehaviour<T>();
			List<T> l = new List<T>();
			foreach (StateMachineBehaviour b in behaviours)
				if (b is T) l.Add((T)b);
			return l.ToArray();
		}
	}

	/// <summary>Code attached to an animator state, called by the Animator as each state it holds is played.</summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}
}

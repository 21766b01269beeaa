// Stand-in for UnityEngine.EventSystems: UIBehaviour (the base of the UI components, with Unity's
// overridable life-cycle methods), the event system, pointer event data, the handler interfaces and
// ExecuteEvents, which sends an event to the handlers on an object (StandIn.Host.Click uses it:
// nothing here casts rays from the screen).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
		public bool IsDestroyed() { return this == null; }
		protected virtual void OnRectTransformDimensionsChange() { }
		protected virtual void OnTransformParentChanged() { }
		protected virtual void OnCanvasGroupChanged() { }
		protected virtual void OnValidate() { }
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem currentSystem;
		GameObject selected;

		/// <summary>The enabled event system; one is made (kept across scenes) when there is none, since
		/// the scene file that would hold it does not exist.</summary>
		public static EventSystem current
		{
			get
			{
				if (currentSystem == null)
				{
					GameObject g = new GameObject("EventSystem");
					DontDestroyOnLoad(g);
					currentSystem = g.AddComponent<EventSystem>();
				}
				return currentSystem;
			}
			set { currentSystem = value; }
		}
		/// <summary>
		/// Each enabling makes this system current, so the newest enabled one wins, and disabling
		/// it does not clear current. Unity keeps a list of enabled systems and treats the first of
		/// them as current.
		/// </summary>
		protected override void OnEnable() { currentSystem = this; }
		public GameObject currentSelectedGameObject { get { return selected; } }
		public GameObject firstSelectedGameObject { get; set; }
		public bool sendNavigationEvents { get; set; } = true;
		public int pixelDragThreshold { get; set; } = 10;
		/// <summary>
		/// This stub always returns false, while Unity reports true while SetSelectedGameObject is
		/// running.
		/// </summary>
		public bool alreadySelecting { get { return false; } }
		/// <summary>
		/// This only records the object. No OnDeselect goes to the old selection and no OnSelect to
		/// the new one, unlike Unity, which sends both.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { this.selected = selected; }
		/// <summary>False: the host's taps go to objects directly, never through a screen position.</summary>
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
		/// <summary>
		/// This only empties the list, so no hit is ever reported. Unity fills it from every active
		/// raycaster.
		/// </summary>
		public void RaycastAll(PointerEventData eventDataPosition, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
	}

	public abstract class BaseInputModule : UIBehaviour { }
	public class StandaloneInputModule : BaseInputModule { }
	public abstract class BaseRaycaster : UIBehaviour { }

	public abstract class AbstractEventData
	{
		protected bool m_Used;
		public virtual void Reset() { m_Used = false; }
		public virtual void Use() { m_Used = true; }
		public virtual bool used { get { return m_Used; } }
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem system;
		public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
		public GameObject selectedObject { get { return system == null ? null : system.currentSelectedGameObject; } set { if (system != null) system.SetSelectedGameObject(value); } }
		/// <summary>
		/// This stub always returns null, while Unity returns the event system's current input
		/// module.
		/// </summary>
		public BaseInputModule currentInputModule { get { return null; } }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
		public BaseRaycaster module;
		public float distance;
		public int depth;
		public Vector3 worldPosition;
		public Vector2 screenPosition;
		public bool isValid { get { return gameObject != null; } }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public enum FramePressState { Pressed, Released, PressedAndReleased, NotChanged }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 scrollDelta { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public bool eligibleForClick { get; set; }
		public bool dragging { get; set; }
		public bool useDragThreshold { get; set; }
		public InputButton button { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject rawPointerPress { get; set; }
		public GameObject lastPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public Camera enterEventCamera { get { return null; } }
		public Camera pressEventCamera { get { return null; } }
		public List<GameObject> hovered = new List<GameObject>();
		public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
		public bool IsScrolling() { return scrollDelta.sqrMagnitude > 0f; }
	}

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 moveVector { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, e) => h.OnPointerEnter((PointerEventData)e); } }
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, e) => h.OnPointerExit((PointerEventData)e); } }
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, e) => h.OnPointerDown((PointerEventData)e); } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, e) => h.OnPointerUp((PointerEventData)e); } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, e) => h.OnPointerClick((PointerEventData)e); } }
		public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, e) => h.OnBeginDrag((PointerEventData)e); } }
		public static EventFunction<IDragHandler> dragHandler { get { return (h, e) => h.OnDrag((PointerEventData)e); } }
		public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, e) => h.OnEndDrag((PointerEventData)e); } }
		public static EventFunction<IDropHandler> dropHandler { get { return (h, e) => h.OnDrop((PointerEventData)e); } }
		public static EventFunction<IScrollHandler> scrollHandler { get { return (h, e) => h.OnScroll((PointerEventData)e); } }
		public static EventFunction<ISubmitHandler> submitHandler { get { return (h, e) => h.OnSubmit(e); } }

		/// <summary>Sends the event to each active and enabled handler on the object; true if one took it.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			bool handled = false;
			foreach (T h in target.GetComponents<T>())
			{
				Behaviour b = h as Behaviour;
				if (b != null && !b.isActiveAndEnabled) continue;
				try { functor(h, eventData); }
				catch (Exception e) { Debug.LogException(e); }
				handled = true;
			}
			return handled;
		}

		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			// Any handler of that kind counts here, even a disabled one, unlike Unity, which looks
			// only for active and enabled handlers. CanHandleEvent below works the same way.
			for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T>() != null) return t.gameObject;
			return null;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return go != null && go.GetComponent<T>() != null; }
	}
}

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Forwards the pointer press and release to events set in the inspector, such as the energy
/// tooltip show and close.
/// </summary>
public class UI_ResourcesTooltipArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public UnityEvent onPointerDown;
	public UnityEvent onPointerUp;

	void IPointerDownHandler.OnPointerDown (PointerEventData eventData)
	{
		onPointerDown.Invoke ();
	}

	void IPointerUpHandler.OnPointerUp (PointerEventData eventData)
	{
		onPointerUp.Invoke ();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

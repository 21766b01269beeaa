/*
 * Opens the chat pop-up only when a press on this object is released at the same screen position
 * where it began, so a drag does not open it.
 */
using Dorvimex.Game.Photon.Operations;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

public class QuickWindowHandler : MonoBehaviour, UnityEngine.EventSystems.IEventSystemHandler, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler
{
	Vector3 mousePos;
	void UnityEngine.EventSystems.IPointerDownHandler.OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		mousePos = Input.mousePosition;
	}
	void UnityEngine.EventSystems.IPointerUpHandler.OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
	{
		// Unity's Vector3 equality tolerates tiny differences, so only a pointer that has
		// essentially not moved counts as a tap.
		if (mousePos == Input.mousePosition)
		{
			UI_ChatSystemPopUp.Instance.Show(true);
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}

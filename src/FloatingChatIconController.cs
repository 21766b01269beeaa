/*
 * A draggable chat icon that toggles the chat popup when clicked and drifts to the nearer side
 * edge when not being dragged. While dragging, the icon follows the mouse in its parent's local
 * space. At other times Update eases it toward the left or right edge of a screenWidth by
 * screenHeight area, with y clamped inside it. The static Instance is whichever copy woke last.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class FloatingChatIconController : MonoBehaviour, IPointerClickHandler, IDragHandler, IBeginDragHandler, IEndDragHandler {

	public GameObject redSpot;

	/// <summary>
	/// Treated as the size of the parent's local space, centred on zero. For example, a width of
	/// 1136 and an icon width of 100 give x limits of ±518.
	/// </summary>
	public float screenWidth = 1136;
	public float screenHeight = 640;

	private bool isDragging = false;

	private Vector2 xRange
	{
		get
		{
			float width = (screenWidth - GetComponent<RectTransform> ().sizeDelta.x) * 0.5f;
			return new Vector2(-width, width);
		}
	}

	private Vector2 yRange
	{
		get
		{
			float height = (screenHeight - GetComponent<RectTransform> ().sizeDelta.y) * 0.5f;
			return new Vector2(-height, height);
		}
	}

	private static FloatingChatIconController _instance;

	public static FloatingChatIconController Instance {
		get {
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector2 pos;
		// Uses Input.mousePosition and Camera.main rather than the event's own position and
		// camera.
		RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform.parent, Input.mousePosition, Camera.main, out pos);
		transform.localPosition = pos;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isDragging = false;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// The drag flag is cleared in OnEndDrag, so a click is ignored only while a drag is under
		// way.
		if (!isDragging) 
		{
			redSpot.SetActive (false);

			if(UI_ChatSystemPopUp.Instance.m_isShow)
			{
				UI_ChatSystemPopUp.Instance.Hide (true);
			}
			else
			{
				UI_ChatSystemPopUp.Instance.Show (true);
			}

		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		isDragging = true;
	}

	// Update is called once per frame
	void Update () 
	{
		if (!isDragging) 
		{
			Vector3 endPos = Vector3.zero;
			// The side is chosen by the sign of x, and x = 0 goes to the left edge.
			if(transform.localPosition.x <= 0)
			{
				endPos = new Vector3(xRange.x, Mathf.Clamp(transform.localPosition.y, yRange.x, yRange.y), 0);
			}
			else
			{
				endPos = new Vector3(xRange.y, Mathf.Clamp(transform.localPosition.y, yRange.x, yRange.y), 0);
			}

			if(endPos != transform.localPosition)
			{
				if((endPos - transform.localPosition).magnitude > 0.01f)
				{
					// Each frame it covers a deltaTime*5 fraction of the remaining distance, so
					// the motion slows near the edge. It snaps once within 0.01.
					transform.localPosition = Vector3.Lerp(transform.localPosition, endPos, Time.deltaTime * 5.0f);
				}
				else
				{
					transform.localPosition = endPos;
				}
			}
		}
	}

	public void SetActive(bool isActive)
	{
		GetComponent<Image> ().enabled = isActive;
		redSpot.GetComponent<Image> ().enabled = isActive;
	}

	/// <summary>
	/// The red spot is only turned on while the popup is hidden. Clicking the icon turns it off.
	/// </summary>
	public void SetRedSpotActive()
	{
		if (!UI_ChatSystemPopUp.Instance.m_isShow) 
		{
			redSpot.SetActive(true);
		}
	}
}

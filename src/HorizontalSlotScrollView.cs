/*
 * Keeps a horizontally scrolling ScrollRect whose content has a GridLayoutGroup, and works out the
 * content x at which a given cell is centred, plus the x half a cell pitch to either side. The
 * ScrollRect and the grid are fetched on first use and cached. The pointer callbacks toggle
 * isDragging, and onPointerUp reads the content position, the scroll velocity and the deceleration
 * rate.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class HorizontalSlotScrollView : MonoBehaviour {

	// scrollRect
	private ScrollRect _scrollRect;
	public ScrollRect scrollRect{
		get{
			if(_scrollRect == null)
			{
				_scrollRect = GetComponent<ScrollRect>();
			}
			return _scrollRect;
		}
	}

	// content
	private GridLayoutGroup _gridLayoutGroup;
	public GridLayoutGroup gridLayoutGroup{
		get{
			if(_gridLayoutGroup == null)
			{
				_gridLayoutGroup = scrollRect.content.GetComponent<GridLayoutGroup>();
			}
			return _gridLayoutGroup;
		}
	}

	private int currentIndex = 0;


	/// <summary>
	/// float.MinValue means not yet computed; on first read the getter stores 1 divided by the
	/// natural log of the ScrollRect's deceleration rate.
	/// </summary>
	private float _lnDecelerationRate = float.MinValue;

	public float lnDecelerationRate {
		get{
			if(_lnDecelerationRate == float.MinValue)
			{
				_lnDecelerationRate = 1.0f/ Mathf.Log(scrollRect.decelerationRate);
			}
			return _lnDecelerationRate;
		}
	}

	// use for calulate the velocity of the scrollView
	private bool isDragging = false;


	// Use this for initialization
	void Start () {
		currentIndex = 0;
	}
	// ==============================
	// call back when scroll table changed
	// ==============================
	public void onValueChange_ScrollRect(Vector2 v2)
	{
	}

	public void onPointerDown()
	{
		isDragging = true;
	}
	// call back when drag end
	public void onPointerUp()
	{
		isDragging = false;

		float offsetX = gridLayoutGroup.transform.localPosition.x + 0.5f*gridLayoutGroup.cellSize.x;
		float vBegin = scrollRect.velocity.x;
		float d = 0.0f;
		if(scrollRect.inertia)
		{
			d = scrollRect.decelerationRate;
			Debug.Log("current DR ="+scrollRect.decelerationRate);
		}
		float t = -1.0f * vBegin * lnDecelerationRate;

	}


	/// <summary>
	/// Content x that centres cell index, moving left one pitch (cell width plus spacing) per
	/// index; with cell 100 and spacing 10, index 2 gives -220.
	/// </summary>
	public float middlePosition(int index)
	{
		return -1*index*(gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x);
	}
	public float mostLeftPosition(int index)
	{
		// Half a pitch to the right of middlePosition; with the numbers above, index 2 gives -165
		// here and -275 from mostRightPosition.
		return middlePosition(index) + +0.5f *(gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x);
	}
	public float mostRightPosition(int index)
	{
		return middlePosition(index) + -0.5f *(gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x);
	}

}

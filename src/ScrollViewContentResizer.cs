/*
 * Fits this RectTransform's height to its children. resize() only sets a flag, so several calls in
 * one frame cost one pass in the next Update. When checkVertical is on, that pass sets the height
 * to the lowest child bottom edge and keeps the width.
 */
using UnityEngine;

public class ScrollViewContentResizer : MonoBehaviour 
{

    public bool checkVertical = false;
    private bool shouldResize = false;
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (shouldResize)
        {
            shouldResize = false;
            if (checkVertical)
            {
                float maxHeight = 0;
                for (int i = 0; i < transform.childCount; ++i)
                {
                    Transform childTransform = transform.GetChild(i);
                    RectTransform childRect = childTransform.GetComponent<RectTransform>();
                    if (childRect != null)
                    {
                        // The bottom edge is the negated anchored y plus the height, so y = -120
                        // with height 80 gives 200. With no children the height becomes 0.
                        float height = -1f * childRect.anchoredPosition.y + childRect.sizeDelta.y;
                        if (height > maxHeight)
                        {
                            maxHeight = height;
                        }
                    }
                }
                RectTransform myRect = this.GetComponent<RectTransform>();
                myRect.sizeDelta = new Vector2(myRect.sizeDelta.x, maxHeight);
            }
        }
	}

    public void resize()
    {
        shouldResize = true;
    }
}

/*
 * Base class for scroll-list rows. InitializeSItem stores the row's index and a click delegate. A
 * pointer click passes both the index and the row's GameObject to that delegate, and the delegate
 * is dropped when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;









public abstract class ScrollViewSingleItem : MonoBehaviour, IPointerClickHandler
{



    public delegate void OnClick(int index, GameObject item);
    public OnClick m_onClick;


    public int m_Index;
    private RectTransform m_rectTransform;

    /// <summary>
    /// The RectTransform is looked up on first access and cached for later calls.
    /// </summary>
    public RectTransform GetRectTransform
    {
        get
        {
            if (m_rectTransform == null)
                m_rectTransform = this.gameObject.GetComponent<RectTransform>();
            return m_rectTransform;
        }
        set
        {
            if (m_rectTransform == null)
                m_rectTransform = this.gameObject.GetComponent<RectTransform>();
            m_rectTransform = value;
        }
    }
    public virtual void InitializeSItem(int sItemIndex, OnClick sItemOnClick)
    {
        m_Index = sItemIndex;
        m_onClick = sItemOnClick;
    }
    /// <summary>
    /// Clearing the delegate on destroy lets this row stop holding a reference to the list's
    /// handler.
    /// </summary>
    void OnDestroy()
    {
        m_onClick = null;
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (m_onClick != null)
            m_onClick(m_Index, this.gameObject);
    }
}

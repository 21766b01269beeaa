using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Tool tip s item.
/// </summary>
public abstract class ToolTipSItem : ScrollViewSingleItem, IPointerDownHandler, IPointerUpHandler, IDragHandler {

    #region 自訂義Delegate
    /// <summary>
    /// Handlers receive the row's GameObject and its index in the list.
    /// </summary>
    public delegate void OnPointerDownAction(GameObject itemObj, int index);
    public delegate void OnPointerUpAction(GameObject itemObj, int index);
    #endregion // 自訂義Delegate 

    #region Delegate 參考
    public OnPointerUpAction PointerUpAction;
    public OnPointerDownAction PointerDownAction;
    #endregion // Delegate 參考

    /// <summary>
    /// Sets the action.
    /// </summary>
    /// <param name="_pointerDownAction">Pointer down action.</param>
    /// <param name="_pointerUpAction">Pointer up action.</param>
    public virtual void SetAction(OnPointerDownAction _pointerDownAction, OnPointerUpAction _pointerUpAction) {
        PointerUpAction = _pointerUpAction;
        PointerDownAction = _pointerDownAction;
    }

    /// <summary>
    /// Raises the pointer up event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerUp(PointerEventData eventData) {
        if (PointerUpAction != null) {
            PointerUpAction(gameObject, m_Index);
        }
    }

    /// <summary>
    /// Raises the pointer down event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerDown(PointerEventData eventData) {
        if (PointerDownAction != null) {
            PointerDownAction(gameObject, m_Index);
        }
    }

    /// <summary>
    /// This empty drag handler still takes the drag, so scrolling does not start on a tooltip item.
    /// </summary>
    public void OnDrag(PointerEventData eventData) {

    }

}

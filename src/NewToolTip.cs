using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shared tooltip layer of the main UI. It holds one child per content kind
/// (NewToolTipContent_Item, _Monster, ...); a caller takes the content with getContent, fills its
/// data and calls Show with the rect it points at and the sides to try in order. Only one content
/// is shown at a time, and closeAll hides it again (callers do so on pointer up).
/// </summary>
public class NewToolTip : MonoBehaviour
{
    public static NewToolTip instance;

    private Dictionary<Type, NewToolTipContent> m_contentTable = new Dictionary<Type, NewToolTipContent>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Collects the contents placed under this object and hides them all.
    /// </summary>
    public void initialize()
    {
        m_contentTable.Clear();
        foreach (NewToolTipContent content in this.GetComponentsInChildren<NewToolTipContent>(true))
        {
            if (!m_contentTable.ContainsKey(content.GetType()))
            {
                m_contentTable.Add(content.GetType(), content);
            }
        }
        closeAll();
    }

    /// <summary>
    /// The content of the given kind. One that is not under this object yet is loaded from the
    /// prefab named after its class and kept for the next calls.
    /// </summary>
    public T getContent<T>() where T : NewToolTipContent
    {
        NewToolTipContent content;
        if (m_contentTable.TryGetValue(typeof(T), out content) && content != null)
        {
            return (T)content;
        }

        GameObject contentObj = UI_PrefabLoader.Load(typeof(T).Name);
        if (contentObj == null)
        {
            contentObj = new GameObject(typeof(T).Name, typeof(RectTransform));
        }
        contentObj.transform.SetParent(this.transform, false);
        T newContent = contentObj.GetComponent<T>();
        if (newContent == null)
        {
            newContent = contentObj.AddComponent<T>();
        }
        contentObj.SetActive(false);
        m_contentTable[typeof(T)] = newContent;
        return newContent;
    }

    /// <summary>
    /// Shows the content beside target: the first side in the list where the whole content fits
    /// inside this layer is taken; when none fits, the last side in the list is used.
    /// </summary>
    public void Show(RectTransform target, NewToolTipContent content, List<ToolTipSide> sides)
    {
        closeAll();

        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        content.transform.SetParent(this.transform, false);
        content.transform.SetAsLastSibling();
        content.gameObject.SetActive(true);
        content.refresh();

        RectTransform layerRect = this.GetComponent<RectTransform>();
        RectTransform contentRect = content.rectTransform;
        if (layerRect == null || contentRect == null || target == null)
        {
            return;
        }

        Rect bounds = layerRect.rect;

        // The target's corners in this layer's own space.
        Vector3[] corners = new Vector3[4];
        target.GetWorldCorners(corners);
        Vector2 targetMin = this.transform.InverseTransformPoint(corners[0]);
        Vector2 targetMax = targetMin;
        for (int i = 1; i < corners.Length; i++)
        {
            Vector2 local = this.transform.InverseTransformPoint(corners[i]);
            targetMin = Vector2.Min(targetMin, local);
            targetMax = Vector2.Max(targetMax, local);
        }
        Vector2 targetCenter = (targetMin + targetMax) * 0.5f;
        Vector2 size = contentRect.rect.size;

        Vector2 center = bounds.center;
        for (int i = 0; i < sides.Count; i++)
        {
            center = getSideCenter(sides[i], targetMin, targetMax, targetCenter, size, bounds);
            if (isInside(center, size, bounds))
            {
                break;
            }
        }

        // rect is measured from the pivot, so its centre is subtracted to land the content's
        // centre on the chosen point.
        Vector2 offset = contentRect.rect.center;
        contentRect.localPosition = new Vector3(center.x - offset.x, center.y - offset.y, 0f);
    }

    /// <summary>
    /// Hides every content.
    /// </summary>
    public void closeAll()
    {
        foreach (NewToolTipContent content in m_contentTable.Values)
        {
            if (content != null && content.gameObject.activeSelf)
            {
                content.gameObject.SetActive(false);
            }
        }
    }

    private Vector2 getSideCenter(ToolTipSide side, Vector2 targetMin, Vector2 targetMax, Vector2 targetCenter, Vector2 size, Rect bounds)
    {
        switch (side)
        {
            case ToolTipSide.Right:
                return new Vector2(targetMax.x + size.x * 0.5f, targetCenter.y);
            case ToolTipSide.Left:
                return new Vector2(targetMin.x - size.x * 0.5f, targetCenter.y);
            case ToolTipSide.Top:
                return new Vector2(targetCenter.x, targetMax.y + size.y * 0.5f);
            case ToolTipSide.Bottom:
                return new Vector2(targetCenter.x, targetMin.y - size.y * 0.5f);
            case ToolTipSide.CenterOfRect:
                return targetCenter;
            default:
                return bounds.center;
        }
    }

    private bool isInside(Vector2 center, Vector2 size, Rect bounds)
    {
        return center.x - size.x * 0.5f >= bounds.xMin
            && center.x + size.x * 0.5f <= bounds.xMax
            && center.y - size.y * 0.5f >= bounds.yMin
            && center.y + size.y * 0.5f <= bounds.yMax;
    }
}

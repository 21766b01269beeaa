/*
 * Blocks UI raycasts on this element everywhere except inside a rectangular hole, so clicks inside
 * the hole reach what lies beneath. Start turns transparentRect into normalized bounds and passes
 * them to a mask material, and IsRaycastLocationValid tests each point against the same bounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomRaycastFilter : MonoBehaviour, ICanvasRaycastFilter {

    public RectTransform transparentRect;
    /// <summary>
    /// These are the normalized hole bounds. While both corners stay at the centre, the strict test
    /// below never matches, so no point passes through.
    /// </summary>
    private Vector2 blankMin = new Vector2(0.5f, 0.5f);
    private Vector2 blankMax = new Vector2(0.5f, 0.5f);
    private Material mat;

    // Use this for initialization
    void Start()
    {
        Image selfImageCmp = this.gameObject.GetComponent<Image>();
        if (transparentRect != null)
        {
            RectTransform rect = (RectTransform)this.transform;

            Matrix4x4 m = rect.localToWorldMatrix;
            Rect r = rect.rect;
            float x0 = m.MultiplyPoint(r.min).x;

            // Each offset is divided by this rect's size. For example, width 200 with offsetMin.x
            // 50 gives 0.25, and offsetMax.x -50 gives 1 - 0.25 = 0.75.
            blankMin = new Vector2(Mathf.Clamp01(transparentRect.offsetMin.x / rect.rect.width), Mathf.Clamp01(transparentRect.offsetMin.y / rect.rect.height));
            blankMax = new Vector2(Mathf.Clamp01(1 + (transparentRect.offsetMax.x) / rect.rect.width), Mathf.Clamp01(1 + (transparentRect.offsetMax.y) / rect.rect.height));

            // The placeholder only marks the hole, so it is hidden once its bounds are captured.
            transparentRect.gameObject.SetActive(false);
        }

        if (selfImageCmp != null)
        {
            mat = new Material(Shader.Find("Custom/TutorialMask"));
            mat.color = new Color(0, 0, 0, 0);

            mat.SetFloat("_MinX", blankMin.x);
            mat.SetFloat("_MinY", blankMin.y);
            mat.SetFloat("_MaxX", blankMax.x);
            mat.SetFloat("_MaxY", blankMax.y);

            selfImageCmp.material = mat;
        }
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        RectTransform rect = (RectTransform)this.transform;
        Vector2 out_pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, sp, eventCamera, out out_pos);

        Vector2 normalizePoint = GetNormalizePointInRect(out_pos);

        //自身矩形，内部挖的透明矩形，中间透明矩形范围内，返回false-raycasting无效
        if (normalizePoint.x > blankMin.x && normalizePoint.x < blankMax.x && normalizePoint.y > blankMin.y && normalizePoint.y < blankMax.y)
        {
            return false;
        }
        return true;
    }

    private Vector2 GetNormalizePointInRect(Vector2 point)
    {
        RectTransform rect = (RectTransform)this.transform;
        // Local points are measured from the pivot, so adding the pivot moves 0 to the left edge:
        // width 200, pivot 0.5 and x -100 give -0.5 + 0.5 = 0.
        float resultx =  Mathf.Clamp01((point.x) / rect.rect.width + rect.pivot.x);
        float resulty =  Mathf.Clamp01((point.y) / rect.rect.height + rect.pivot.y);
        return new Vector2(resultx, resulty);


    }
}

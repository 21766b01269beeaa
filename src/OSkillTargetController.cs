/*
 * Places skill-target markers that follow a transform, either a single point or a horizontal area.
 * Each Show method hides the other marker first, so only one marker is visible after any call.
 * Hide clears both follow targets and moves both markers to x = -100.
 */
using UnityEngine;
using UnityEngine.UI;

public class OSkillTargetController : MonoBehaviour
{
    public TargetFollow targetArea;

    public TargetFollow targetPoint;

    /// <summary>
    /// When no color is passed, default(Color) is (0, 0, 0, 0), so the point image becomes fully
    /// transparent.
    /// </summary>
    public void ShowSingleTarget(Transform anchor, int layerOrder, float offset = 0f, Color color = default(Color))
    {
        targetArea.gameObject.SetActive(value: false);
        targetPoint.GetComponent<Image>().color = color;
        targetPoint.m_followTarget = anchor;
        targetPoint.m_followOffset = new Vector3(offset, 0f, 0f);
        targetPoint.GetComponent<Canvas>().sortingOrder = layerOrder;
        targetPoint.gameObject.SetActive(value: true);
    }

    public void ShowAreaTarget(Transform anchor, float range, float offset = 0f)
    {
        targetPoint.gameObject.SetActive(value: false);
        targetArea.m_followTarget = anchor;
        targetArea.m_followOffset = new Vector3(offset, 0f, 0f);
        // Only the width is set from range; the height is kept.
        targetArea.GetComponent<RectTransform>().sizeDelta = new Vector2(range, targetArea.GetComponent<RectTransform>().sizeDelta.y);
        targetArea.gameObject.SetActive(value: true);
    }

    public void Hide()
    {
        targetArea.gameObject.SetActive(value: false);
        targetPoint.gameObject.SetActive(value: false);
        targetArea.m_followTarget = null;
        targetPoint.m_followTarget = null;
        targetArea.transform.localPosition = new Vector3(-100f, targetArea.transform.localPosition.y, targetArea.transform.localPosition.z);
        targetPoint.transform.localPosition = new Vector3(-100f, targetArea.transform.localPosition.y, targetArea.transform.localPosition.z);
    }
}

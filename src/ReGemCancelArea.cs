/*
 * Provides a UI area that cancels the gem line being drawn when the pointer enters it and the
 * controller allows interaction. It registers itself as the static instance and starts with
 * pointer hits turned off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ReGemCancelArea : MonoBehaviour, IPointerEnterHandler {
		
    public Image areaImage;

    static ReGemCancelArea _instance;
    public static ReGemCancelArea Instance {
        get {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        SetAreaEnable(false);
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isPlayerInteractble)
        {
            ReGemController.Instance.cancelGemLine();
        }
    }

    /// <summary>
    /// With raycastTarget off the image gets no pointer events, so OnPointerEnter cannot fire.
    /// </summary>
    public void SetAreaEnable(bool isEnable)
    {
        areaImage.raycastTarget = isEnable;
    }
}

/*
 * Drives a chapter bonus bar made of an outer frame and an inner fill with a shine overlay, and
 * keeps the fill and the shine at equal size and fill amount.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChapterBonusBar : MonoBehaviour {

    const float IN_OUT_IMAGE_DIFFER = 4;

    public Image outImage, insideImage, shineImage;

    public void setWidth(float width) {
        // Below 4 the inner width, always 4 less than the outer, would be negative; a width of 100
        // gives inner 96.
        if (width < IN_OUT_IMAGE_DIFFER) {
            return;
        }

        outImage.rectTransform.sizeDelta = new Vector2(width, outImage.rectTransform.sizeDelta.y);

        insideImage.rectTransform.sizeDelta = new Vector2(width - IN_OUT_IMAGE_DIFFER, insideImage.rectTransform.sizeDelta.y);
        shineImage.rectTransform.sizeDelta = insideImage.rectTransform.sizeDelta;
    }

    public void setFillAmount(float fill) {
        insideImage.fillAmount = Mathf.Clamp01(fill);
        shineImage.fillAmount = Mathf.Clamp01(fill);
    }

    public IEnumerator setFillAmountWithAnimation(float fill) {
        // Adds 0.02 per frame until the inner fill reaches the target capped at 1, and never
        // lowers it.
        while (insideImage.fillAmount < Mathf.Min(fill, 1f)) {
            yield return 0;
            insideImage.fillAmount += 0.02f;
            shineImage.fillAmount += 0.02f;
        }
    }
}

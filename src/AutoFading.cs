/*
 * Fades a list of sprite renderers in and out over this component's lifetime. They stay
 * transparent until startAppearTime, ramp up over appearTime until startFadingTime, then ramp down
 * over fadingTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoFading : MonoBehaviour {
    public float startAppearTime;
    public float appearTime;

    public float startFadingTime = 1;
    public float fadingTime = 0.2f;

    private float aliveTime;
    public List<SpriteRenderer> renderers = new List<SpriteRenderer>();

    void Start() {
        setAlpha(0);
    }

    void Update() {
        aliveTime += Time.deltaTime;

        if (aliveTime <= startAppearTime) {
            // wait and wait		
            setAlpha(0);
        } else if (aliveTime > startAppearTime && aliveTime <= startFadingTime) {
            //appear
            var appeared = (aliveTime - startAppearTime) / appearTime;
            // Lerp clamps the fraction, so alpha holds at 1 once appearTime has passed. Example:
            // startAppearTime 0, appearTime 0.5 and aliveTime 0.25 give alpha 0.5.
            var appearAlpha = Mathf.Lerp(0, 1, appeared);
            setAlpha(appearAlpha);
        } else if (aliveTime > (startFadingTime)) {
            //fading
            var fading = (aliveTime - startFadingTime) / fadingTime;
            // Fading always lerps from 1, whatever alpha the appear phase reached.
            var fadingLAlpha = Mathf.Lerp(1, 0, fading);
            setAlpha(fadingLAlpha);
        } else {
            setAlpha(1);
        }
    }

    void setAlpha(float alpha) {
        foreach (var render in renderers) {
            // Only alpha changes; each renderer keeps its RGB.
            render.color = new Color(render.color.r, render.color.g, render.color.b, alpha);
        }
    }
}

/*
 * Sets the color of a MaskableGraphic on the same object to a blend of color0 and color1 by value
 * (0 gives color0, 1 gives color1, 0.5 halfway). It does this once at Start, and every frame while
 * keepUpdate is set. The component disables itself if no graphic is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorLerpController : MonoBehaviour {

    public Color color0;
    public Color color1;

    [Range(0, 1)]
    public float value;

    public Color currentColor {
        get {
            return Color.Lerp(color0, color1, value);
        }
    }

    public bool keepUpdate;

    private MaskableGraphic graphic;
    void Start() {
        graphic = GetComponent<MaskableGraphic>();
        if(graphic == null) {
            enabled = false;
            return;
        }

        graphic.color = currentColor;
    }
    void Update() {
        if(graphic != null && keepUpdate) {
            graphic.color = currentColor;
        }
    }
}

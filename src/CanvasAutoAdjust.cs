using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fits the UI to screens wider or narrower than the reference resolution. If the aspect ratios are
/// exactly equal, nothing changes.
/// </summary>
[RequireComponent(typeof(Canvas))]
[RequireComponent(typeof(CanvasScaler))]
public class CanvasAutoAdjust : MonoBehaviour {

	public bool adjustOnAwake = true;

	private void Awake() {
		if(adjustOnAwake) {
			adjust();
		}
	}
	
	private void Start() {
	}
	
	private void Update() {
	}
	
	public void adjust() {
		Canvas thisCanvas = GetComponent<Canvas>();
		if(thisCanvas.renderMode == RenderMode.WorldSpace) {
			CanvasScaler thisCanvasScaler = GetComponent<CanvasScaler>();
			// Example: reference 1280x720 gives about 1.78; a 1024x768 screen gives about 1.33, so
			// a world-space canvas is scaled by about 0.75.
			float canvasSizeRatio = thisCanvasScaler.referenceResolution.x / thisCanvasScaler.referenceResolution.y;
			float screenSizeRatio = (float)Screen.width / (float)Screen.height;
			if(screenSizeRatio > canvasSizeRatio) {
				// move to up down to left and right
			} else if(screenSizeRatio < canvasSizeRatio) {
				//concern for left and right to up down
				transform.localScale *= screenSizeRatio /canvasSizeRatio ;
			}
		} else if(thisCanvas.renderMode == RenderMode.ScreenSpaceOverlay) {
			// On wider screens it matches height (1); on narrower screens it matches width (0), so
			// the reference area always fits inside the screen.
			CanvasScaler thisCanvasScaler = GetComponent<CanvasScaler>();
			float canvasSizeRatio = thisCanvasScaler.referenceResolution.x / thisCanvasScaler.referenceResolution.y;
			float screenSizeRatio = (float)Screen.width / (float)Screen.height;
			if(screenSizeRatio > canvasSizeRatio) {
				// move to up down to left and right
				thisCanvasScaler.matchWidthOrHeight = 1f;
			} else if(screenSizeRatio < canvasSizeRatio) {
				//concern for left and right to up down
				thisCanvasScaler.matchWidthOrHeight = 0f;
			}
		}
	}
}

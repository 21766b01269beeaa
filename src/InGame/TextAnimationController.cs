/*
 * Counts a number from its last value toward a target and writes prefix, formatted number and
 * suffix into the SplitText on the same object. Call setTextValue to set a target, then SyncUpdate
 * every frame; SyncUpdate also starts SplitText pulses when the count crosses set steps. splitText
 * is fetched in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace InGame
{
	[RequireComponent(typeof(SplitText))]
	public class TextAnimationController : MonoBehaviour {

		private SplitText splitText;

		public string prefix = string.Empty;
		public string stringFormat = "0.00";
		public string suffix = "%";

		private float startValue = 0.0f;
		private float currentValue = 0.0f;
		private float targetValue = 0.0f;

		public float speed = 0.5f;


		/// <summary>
		/// Per entry, x is the step size, y the pulse time and z the pulse scale.
		/// </summary>
		public List<Vector3> enlargeParamList = new List<Vector3>();

		void Start () {
			splitText = gameObject.GetComponent<SplitText> ();
		}


		public void SyncUpdate(float deltaTime)
		{
			if (currentValue != targetValue || targetValue == 0) {
				
				float previousValue = currentValue;
				float diff = targetValue - startValue;
				// Linear step covering the start-to-target distance in speed seconds: from 0 to
				// 100 with speed 0.5, each second adds 200, so 100 is reached after 0.5 s and then
				// clamped.
				currentValue += ( diff ) * deltaTime / speed;

				if (diff > 0.0f) {
					currentValue = (currentValue > targetValue) ? targetValue : currentValue;
				} else {
					currentValue = (currentValue < targetValue) ? targetValue : currentValue;
				}


				splitText.valueText = prefix + currentValue.ToString (stringFormat) + suffix;


				// Enlarge Check
				if (targetValue > 0) {
					foreach (var item in enlargeParamList) {
						float unit = item.x;
						int lastUnit = Mathf.FloorToInt (previousValue / unit);
						int currentUnit = Mathf.FloorToInt (currentValue / unit);
						// A change in floor(value / x) means a multiple of x was crossed, such as
						// 980 to 1020 with x 1000; only the first matching entry fires.
						if (currentUnit != lastUnit) {
							enlargeEffect (item);
							break;
						}

					}
				}
			}

		}

		public void setTextValue(float _targetValue)
		{
			startValue = currentValue;
			targetValue = _targetValue;
		}

		// SUPPORT ENLARGE
		public void enlargeEffect(Vector3 v3)
		{
			splitText.enlargeEffect (v3.y,v3.z);
		}
	}
}

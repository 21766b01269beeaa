/*
 * Shows a string one character per Text slot, right-aligned, and can pulse the scale of all slots.
 * The owner calls SyncUpdate every frame. It redraws the slots only when valueText differs from
 * the last string drawn, and it advances any running enlarge effect.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace InGame
{
	public class SplitText : MonoBehaviour {

		public List<Text> CharList;

		/// <summary>
		/// Last string drawn; it starts different from valueText's default, so the first SyncUpdate
		/// redraws.
		/// </summary>
		private string _valueText = "xxxx";
		public string valueText = string.Empty;

		private float enlargeTime = 0.8f;
		private float enlargeScale = 1.2f;

		public bool displayZero = false;

		// use for enlarge effect
		private bool enlargePlaying = false;
		private float currentEnlargeTime = 0.0f;

		void Start () {
		}

		public void SyncUpdate(float deltaTime)
		{
			if (_valueText != valueText)
			{
				_valueText = valueText;
				fillAllCharacterIfPossible ();
			}


			// Enlarge Effect
			if (enlargePlaying) 
			{
				currentEnlargeTime += deltaTime;

				// Triangle curve: 0 at the start, 1 halfway, 0 at the end. With enlargeTime 0.8
				// and enlargeScale 1.2, t=0.2 gives ratio 0.5 and scale 1.1, and t=0.4 gives 1.2.
				float ratio = 1.0f - Mathf.Abs (currentEnlargeTime - enlargeTime / 2.0f) / (enlargeTime / 2.0f);
				setScale (1.0f + (enlargeScale - 1.0f) * ratio);

				if (currentEnlargeTime > enlargeTime) {
					enlargePlaying = false;
					setScale (1.0f);
				}
			}
		}

		// TextFiller
		private void fillAllCharacterIfPossible()
		{

			// PadLeft 
			string paddedString = _valueText.Trim();

			// Left-pads to the slot count so the last character lands in the last slot: "42" in
			// four slots becomes "  42". A longer string is not cut, so only its first
			// CharList.Count characters are shown.
			paddedString	=	paddedString.PadLeft (CharList.Count, ' ');
			if(!displayZero)
			{
				if(_valueText.Trim() == "0")
				{
					paddedString = string.Empty;
					paddedString = paddedString.PadLeft (CharList.Count, ' ');
				}
			}


			for (int i = 0; i < CharList.Count; i++) {
				// A space, from padding or inside the value, hides its slot instead of drawing a
				// blank.
				if (paddedString [i] == ' ') {
					CharList [i].enabled = false;
				} else {
					CharList [i].enabled = true;
					CharList [i].text = paddedString [i].ToString ();
				}

			}
		}


		public void enlargeEffect(float newEnlargeTime = 0.8f, float newEnlargeScale = 1.2f)
		{
			// While a pulse runs, only a larger scale replaces the parameters, and elapsed time is
			// kept, so the pulse goes on along the new curve.
			if (enlargePlaying) {
				if (newEnlargeScale > enlargeScale)
				{
					enlargeTime = newEnlargeTime;
					enlargeScale = newEnlargeScale;
					enlargePlaying = true;
				}
				
			} else {
				enlargeTime = newEnlargeTime;
				enlargeScale = newEnlargeScale;
				enlargePlaying = true;
				currentEnlargeTime = 0.0f;
				setScale (1.0f);
			}

		}

		private void setScale(float value)
		{
			for (int i = 0; i < CharList.Count; i++) {
				CharList [i].transform.localScale = new Vector3 (value, value, value);
			}
		}
	}
}

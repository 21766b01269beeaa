/*
 * Three button handlers check whether the text in InputFieldInstance parses as an int, and write
 * "Wrong format." into Name when it does not.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetCharacterName : MonoBehaviour {

	public Text InputFieldInstance;
	public Text Name;
	public void GetName(){
		int temp;
		// Empty text, letters or values beyond int range, such as "3000000000", make TryParse
		// return false.
		bool ret = int.TryParse(InputFieldInstance.text, out temp);
		if (ret == true) {
		} else {
			Name.text = "Wrong format.";
		}
	}

	public void GetENName(){
		int temp;
		bool ret = int.TryParse(InputFieldInstance.text, out temp);
		if (ret == true) {
		} else {
			Name.text = "Wrong format.";
		}


	}

	public void GetJPName(){
		int temp;
		bool ret = int.TryParse(InputFieldInstance.text, out temp);
	    if (ret == true) {
	} else {
			Name.text = "Wrong format.";
		}
	
	}

	
}

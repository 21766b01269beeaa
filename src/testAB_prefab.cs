using UnityEngine;
using UnityEngine.UI;

public class testAB_prefab : MonoBehaviour {
	public GameObject testGOBJ;
	public Image image;
	private int counter = 0;
	// Use this for initialization
	void Start () {
		if (testGOBJ != null) {

		}
		if (image != null) {

		}
	}
	
	// Update is called once per frame
	void Update () {
		if (counter < 10) {
		}

		// The first check sees counter before this increment, the later two after it.
		counter++;

		if (counter < 50) {
		}

		if (counter < 60) {
		}
	}
}

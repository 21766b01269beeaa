using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On Start, logs to the shared test Text and puts the "rabbit" sprite from the test bundle on a
/// scene Image.
/// </summary>
public class testAB_iosPrefabScript : MonoBehaviour {
	private int counter = 0;
	// Use this for initialization
	void Start () {
		testAB_ios.Print ("script_start");

		GameObject o = GameObject.Find ("testAssetBundle/BG/BackGround/Front/ContentBackground").gameObject;
		Image i = o.GetComponent<Image> ();



		i.sprite = DorvimexAssetBundleReader.LoadAsset<Sprite> ("rabbit", string.Empty, testAB_ios.bundleName);




	}
	
	// Update is called once per frame
	void Update () {
		// Logs only for counter values 0, 1 and 2, but counter still grows every frame.
		if (counter < 3) {
			testAB_ios.Print ("script_update" + counter);

		}

		counter++;
	}
}

/*
 * Starts loading an asset bundle in Start and logs each step into a shared on-screen Text. When
 * the loader's callback fires, it loads and instantiates a prefab from that bundle.
 */
using UnityEngine;
using UnityEngine.UI;

public class testAB_ios : MonoBehaviour {
	public static string bundleName = "AB_ios_ScriptTest.unity3d";
	/// <summary>
	/// Static, so other scripts such as the instantiated prefab's can append through Print.
	/// </summary>
	private static Text printText;
	// Use this for initialization
	void Start () {
		printText = GameObject.Find ("testAssetBundle/Text/Text").GetComponent<Text> ();

		StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundle (bundleName, 1, 0, false,AB_callBack,null));
		Print ("startLoadAB");
		
	}

	public static void Print(string input){
		if (printText != null) {
			printText.text += "   ";
			printText.text += input;
		}

	}


	void AB_callBack (string bName) {
		Print ("loadAB_finished");

		GameObject o = DorvimexAssetBundleReader.LoadAsset<GameObject> ("iosPrefab",string.Empty, bundleName);
		GameObject ins = Instantiate (o);


	}

	
	// Update is called once per frame
	void Update () {
	
	}
}

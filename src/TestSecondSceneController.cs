using UnityEngine;
using UnityEngine.UI;

public class TestSecondSceneController : MonoBehaviour {
	public Image img;
	// Use this for initialization
	void Start () {
		Sprite s = DorvimexAssetBundleReader.LoadAsset<Sprite>("Qpic5","Assets/Media/UI/{0}.png", "UI_bundle.unity3d");
		// img must be set in the Inspector; a null sprite leaves the Image blank.
		img.sprite = s;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

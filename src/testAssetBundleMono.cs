/*
 * Starts loading the resource panel bundle in Start, then polls in Update until assets can be
 * loaded from the bundles. Each group of UI panels is instantiated once its assets are available.
 * Two flags stop each group from loading again after it succeeds, so LoadAsset is called every
 * frame only until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class testAssetBundleMono : MonoBehaviour {
	private uint crc = 0;
	private string bundleName = "UI_Canvas_HeroList.unity3d";
	private int bundleVersion = 1;
	private AssetBundle ab;
	private string editorFormat = "Assets/GameData/testBundle/shero3";
	/// <summary>
	/// Set once the hero-list group has been instantiated; isD2 does the same for the resource
	/// panel.
	/// </summary>
	private bool isD = false;
	private bool isD2 = false;
	// Use this for initialization
	void Start () {

		StartCoroutine(	DorvimexAssetBundleReader.LoadAssetBundle ("UI_Canvas_ResourcePanel.unity3d", bundleVersion, crc, false, null, null));

	}
	
	// Update is called once per frame
	void Update () {

		if (!isD) {
			Sprite bg6 = DorvimexAssetBundleReader.LoadAsset<Sprite> ("shero6", editorFormat, "UI_Others.unity3d");
			Sprite h33 = DorvimexAssetBundleReader.LoadAsset<Sprite> ("shero4", editorFormat, bundleName);
			// These two sprites act as a readiness check: the group goes ahead only when a sprite
			// from UI_Others and one from bundleName are both non-null; otherwise Update tries
			// again next frame.
			if (bg6 != null && h33 != null) {
				Sprite bg = DorvimexAssetBundleReader.LoadAsset<Sprite> ("sHeroList_BG", editorFormat, bundleName);
				Sprite h3 = DorvimexAssetBundleReader.LoadAsset<Sprite> ("shero6", editorFormat, bundleName);
				Sprite h2 = DorvimexAssetBundleReader.LoadAsset<Sprite> ("layer05", editorFormat, bundleName);
				Sprite h = DorvimexAssetBundleReader.LoadAsset<Sprite> ("layer01_02", editorFormat, bundleName);

				GameObject panel_HeroList = DorvimexAssetBundleReader.LoadAsset<GameObject> ("Canvas_HeroList", editorFormat, bundleName);
				GameObject panel_GameHall = DorvimexAssetBundleReader.LoadAsset<GameObject> ("Canvas_GameHall", editorFormat, bundleName);
				GameObject panel_ExtendPanel = DorvimexAssetBundleReader.LoadAsset<GameObject> ("Canvas_ExtendPanel", editorFormat, bundleName);
				GameObject panel_HeroDetail = DorvimexAssetBundleReader.LoadAsset<GameObject> ("Canvas_HeroDetail", editorFormat, bundleName);
				if (panel_HeroList != null || panel_HeroList != null) {
					GameObject panel_HeroList_instance = GameObject.Instantiate (panel_HeroList);
				}
				if (panel_GameHall != null || panel_GameHall != null) {
					GameObject panel_GameHall_instance = GameObject.Instantiate (panel_GameHall);
				}
				if (panel_ExtendPanel != null || panel_ExtendPanel != null) {
					GameObject panel_ExtendPanel_instance = GameObject.Instantiate (panel_ExtendPanel);
				}
				if (panel_HeroDetail != null || panel_HeroDetail != null) {
					GameObject panel_HeroDetail_instance = GameObject.Instantiate (panel_HeroDetail);
				}

				isD = true;
			}
		}
		if (!isD2) {
			// This is the bundle that Start began loading, and the null check below makes Update
			// retry every frame while this returns null.
			GameObject panel_ResourcePanel = DorvimexAssetBundleReader.LoadAsset<GameObject> ("Canvas_ResourcePanel", editorFormat, "UI_Canvas_ResourcePanel.unity3d");
			if (panel_ResourcePanel != null) {
				GameObject panel_ResourcePanel_instance = GameObject.Instantiate (panel_ResourcePanel);
				
				// GameObject.Find returns null when no Canvas_ChatSystem/Text object exists, and
				// the GetComponent call on that null then throws before isD2 is set.
				GameObject.Find ("Canvas_ChatSystem/Text").GetComponent<Text> ().text = "QQQQQQQQQQ";
				isD2 = true;
			}
		}

	}
}

/*
 * Counts collected cubes per index and turns every ten cubes of one kind into a 10% damage bonus.
 * OnGetCube sends a pickup to all players through a buffered Photon RPC in coop fights, or calls
 * PunGetCube directly otherwise. PunGetCube raises the count, animates the labels, refreshes the
 * text and passes every ratio to ReGemController.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LittleCubeManager : MonoBehaviour {

	static LittleCubeManager m_instance;
	public static LittleCubeManager Instance {
		get {return m_instance;}
	}

	public List<GameObject> contents = new List<GameObject>(); // the content to trigger animation
	public List<Text> textList = new List<Text>(); // the text to show the amount
	public List<Text> damageList = new List<Text>();
	public List<Sprite> cubeSpriteList = new List<Sprite>();



	Dictionary<int, int> cubeCountDic = new Dictionary<int, int> ();	// cubeId to amount


	void Awake() {
		m_instance = this;
	}

	void Start() {
		foreach (GameObject obj in contents) {
			obj.SetActive (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight);
		}
	}


	public void Reset() {
		cubeCountDic = new Dictionary<int, int> ();
		UpdateUI ();
	}

	public void OnGetCube(LittleCubeController cube) {
		int index = cube.Index;
		if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight) {
			GetComponent<PhotonView> ().RPC ("PunGetCube", PhotonTargets.AllBuffered, new object[] {
				index
			});
		} else {
			PunGetCube (index);
		}
	}

	[PunRPC]
	public void PunGetCube(int cubeIndex) {
		// Indices outside either label list are dropped before anything is counted.
		if (cubeIndex < 0 || cubeIndex >= textList.Count || cubeIndex >= damageList.Count) {
			return;
		}
		float originDamageRatio = GetDamageUpRatioByIndex (cubeIndex);
		if (!cubeCountDic.ContainsKey (cubeIndex)) {
			cubeCountDic.Add (cubeIndex, 0);
		}
		cubeCountDic [cubeIndex]++;
		float newDamageRatio = GetDamageUpRatioByIndex (cubeIndex);
		textList [cubeIndex].GetComponent<Animator> ().SetTrigger ("Up");
		// The damage label animates only when the count reaches a new multiple of ten, because
		// only then does the ratio change.
		if (newDamageRatio != originDamageRatio) {
			damageList [cubeIndex].GetComponent<Animator> ().SetTrigger ("Up");
		}
		UpdateUI ();
		BattleContorller.Instance.CubeCount++;
	}


	void UpdateUI() {
		Dictionary<int, float> dic = new Dictionary<int, float> ();
		foreach (KeyValuePair<int, int> pair in cubeCountDic) {
			if (pair.Key < textList.Count) {
				textList [pair.Key].text = "x " + pair.Value;
				damageList [pair.Key].text = GetDamageUpRatioByIndex (pair.Key).ToString("F1");
			}
			dic.Add (pair.Key, GetDamageUpRatioByIndex (pair.Key));
		}
		if (ReGemController.Instance != null) {
			ReGemController.Instance.UpdateGemBonus (dic);
		}
	}

	public float GetDamageUpRatioByIndex(int index) {
		if (!cubeCountDic.ContainsKey (index)) {
			return 1;
		}
		// Integer division already floors the result: 25 cubes give 25/10 = 2, so the ratio is 1 +
		// 2 * 0.1 = 1.2. An index that has never been collected gives 1.
		return 1 + Mathf.Floor (cubeCountDic [index] / 10) * 0.1f;
	}
}

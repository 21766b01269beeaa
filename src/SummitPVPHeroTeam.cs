/*
 * Holds one summit team's hero panels and, every frame, shows the sum of their typed fight power,
 * skipping null panels.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SummitPVPHeroTeam : MonoBehaviour {

	public List<FakeHeroPanel> heroes = new List<FakeHeroPanel>();
	public Text battlePowerText;

	// Use this for initialization
	void Start() {

	}

	// Update is called once per frame
	void Update() {
		if (heroes.Count > 0) {
			int sum = 0;
			foreach (FakeHeroPanel fhp in heroes) {
				if (fhp != null) {
					// int.Parse throws on empty or non-numeric text.
					int temp = int.Parse(fhp.inputFightPower.text);
					sum += temp;
				}
				battlePowerText.text = sum.ToString();
			}
		}
	}
}

/*
 * Shows a summit series' round strip. WinLoseTag hides or shows one result badge.
 * SummitWaveController keeps the current round index, stamps a win or lose tag on that round and
 * moves on, then highlights the next round's number in white while the others return to yellow.
 * Init resets the strip to round 0 with all tags hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class WinLoseTag{
	public GameObject obj;
	public Text tagText;
	public Image tagImage;

	public void Init() {
		obj.SetActive(false);
	}

	public void Show(Sprite tagSprite, string text) {
		tagImage.sprite = tagSprite;
		tagText.text = text;
		obj.SetActive(true);
	}
}

public class SummitWaveController : MonoBehaviour {

	public Sprite winTagSprite;
	public Sprite loseTagSprite;

	public List<Text> numTextList = new List<Text>();

	public List<WinLoseTag> tagList = new List<WinLoseTag>();

	int currentRound;

	public void Init() {
		currentRound = 0;
		foreach (WinLoseTag tag in tagList) {
			tag.Init();
		}
		foreach (Text text in numTextList){
			text.color = new Color(0.98039216f , 0.92156863f , 0.3647059f);
		}
		numTextList[currentRound].color = Color.white;
	}

	public void Win() {
		tagList[currentRound].Show(winTagSprite, PanelContentExcelManager.GetContentText("SummitPVPTag_Win"));
		currentRound++;
		foreach (Text text in numTextList){
			text.color = new Color(0.98039216f , 0.92156863f , 0.3647059f);
		}
		// Win and Lose expect the current round to still be within tagList; after the last round,
		// no number stays highlighted.
		if (currentRound < numTextList.Count) {
			numTextList[currentRound].color = Color.white;
		}
	}

	public void Lose() {
		tagList[currentRound].Show(loseTagSprite, PanelContentExcelManager.GetContentText("SummitPVPTag_Lose"));
		currentRound++;
		foreach (Text text in numTextList){
			text.color = new Color(0.98039216f , 0.92156863f , 0.3647059f);
		}
		if (currentRound < numTextList.Count) {
			numTextList[currentRound].color = Color.white;
		}
	}

}

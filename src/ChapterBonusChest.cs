using UnityEngine;
using Dorvimex.Game.Entity;

/// <summary>
/// One chest on a chapter's star bar: closed while its stars are not reached, ready to open once
/// they are, and opened once its bonus has been taken.
/// </summary>
public class ChapterBonusChest : MonoBehaviour {
	public RectTransform rectTransform;
	public GameObject closedChest, readyChest, openedChest;

	public ChapterBonusExcelEntity chapterBonusData;

	public void setData(ChapterBonusExcelEntity data, bool isAqurie, bool haveChest) {
		chapterBonusData = data;
		openedChest.SetActive (isAqurie);
		readyChest.SetActive (!isAqurie && haveChest);
		closedChest.SetActive (!isAqurie && !haveChest);
	}
}

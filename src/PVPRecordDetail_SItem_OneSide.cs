/*
 * Fills one side of a battle detail row: the win or lose banner and text, the player's icon, name
 * and level, and one hero slot for each given hero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class PVPRecordDetail_SItem_OneSide : MonoBehaviour {
	public Image imgWinLoseBanner;
	public Text txtWinLoseText;
	public Image imgPlayerIcon;
	public Text txtPlayerName;
	public Text txtPlayerLevel;
	public Sprite winBanner;
	public Sprite loseBanner;
	public List<RealHeroObject> heroObjects = new List<RealHeroObject>();

	public void init(bool isWin, PlayerPartialData pData, List<PartialHeroData> heroes)
	{
		if (isWin) {
			// Win
			imgWinLoseBanner.sprite = winBanner;
			txtWinLoseText.text = PanelContentExcelManager.GetContentText("Summit_Record_Win");
		} else {
			// Lose
			imgWinLoseBanner.sprite = loseBanner;
			txtWinLoseText.text = PanelContentExcelManager.GetContentText("Summit_Record_Lose");
		}
		imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(pData.picName);
		txtPlayerName.text = pData.nickName;
		txtPlayerLevel.text = pData.levelData.level.ToString();
		// Each partial hero is copied into a new HeroDBEntity that carries only id, exp, rank and
		// star, because the slots take a full entity. heroObjects must have at least heroes.Count
		// entries.
		for (int i = 0; i < heroes.Count; i++)
		{
			HeroDBEntity newHero = new HeroDBEntity();
			newHero.heroId = heroes[i].heroId;
			newHero.exp = heroes[i].exp;
			newHero.rank = heroes[i].rank;
			newHero.star = heroes[i].star;
			heroObjects[i].setData(newHero);
		}
	}
}

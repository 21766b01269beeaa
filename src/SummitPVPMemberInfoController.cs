/*
 * Fills a summit PvP round's matchup panel with the round title, each side's total fight power,
 * the hero slots for both teams, and each player's level, name and icon. The power and level
 * labels are optional and are skipped when unassigned, while the title, name and image fields must
 * be set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class SummitPVPMemberInfoController : MonoBehaviour {

	public Text titleText;
	public Text allyPowerText;
	public Text enemyPowerText;
	public Text allyLvText;
	public Text enemyLvText;
	public Text allyNameText;
	public Text enemyNameText;

	public Image allyImage;
	public Image enemyImage;

	public List<HeroObject> myTeam;
	public List<HeroObject> enemyTeam;

	public void InitForSummit(List<HeroDBEntity> playerHeroes, List<HeroDBEntity> enemyHeroes, PlayerSummitArenaData enemyData, int round) {

		// The title key is built from the round number, so round 2 reads key SummitPVP_Round2.
		titleText.text = PanelContentExcelManager.GetContentText("SummitPVP_Round"+round);

		if (allyPowerText != null) {
			int fightingPower = 0;
			foreach (HeroDBEntity hero in playerHeroes) {
				fightingPower += hero.getFightPower(DataManager.Instance.GetPlayerData);
			}
			allyPowerText.text = fightingPower.ToString();
		}

		if (enemyPowerText != null) {
			int fightingPower = 0;
			foreach (HeroDBEntity hero in enemyHeroes) {
				fightingPower += hero.getFightPower(DataManager.Instance.GetPlayerData);
			}
			enemyPowerText.text = fightingPower.ToString();
		}

		// Each hero fills the slot at the same position, so myTeam and enemyTeam need at least as
		// many slots as heroes passed in; any extra slots keep whatever they showed before.
		for (int i=0; i<playerHeroes.Count; i++) {
			HeroDBEntity heroEntity = playerHeroes[i];
			myTeam[i].setHero(heroEntity);
		}

		for (int i=0; i<enemyHeroes.Count; i++) {
			HeroDBEntity heroEntity = enemyHeroes[i];
			enemyTeam[i].setHero(heroEntity);
		}

		if (allyLvText != null) {
			allyLvText.text = "Lv." + DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level;
		}
		allyNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
		allyImage.sprite = ImageLoader.LoadPlayerIcon(DataManager.Instance.GetPlayerData.playerDBEntity.picName);

		if (enemyLvText != null) {
			enemyLvText.text = "Lv." + enemyData.levelData.level;
		}
		enemyNameText.text = enemyData.nickName;
		enemyImage.sprite = ImageLoader.LoadPlayerIcon(enemyData.picName);
	}

}

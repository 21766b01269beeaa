/*
 * Fills a two-sided PVP header with the local player on the ally side and an opponent on the enemy
 * side: team power, level, name, portrait and arena rank badge. The two Init overloads run
 * SetPlayerData, then SetEnemyData, then SetDefaultData, so the last call's text and sprites win,
 * and it also decides whether the rank badges are visible. InitForSummit takes both hero lists
 * from the caller to compute power and then calls only SetDefaultData. Player values come from
 * DataManager.Instance.GetPlayerData, and rank art comes from ArenaRankExcelManager keyed by arena
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PVPMemberInfoController : MonoBehaviour {

	/// <summary>
	/// Power and level texts and the rank images are optional and null-checked; name texts and
	/// portraits are written without checks, so they must be assigned in the Inspector.
	/// </summary>
	public Text allyPowerText;
	public Text enemyPowerText;

	public Text allyLvText;
	public Text enemyLvText;

	public Text allyNameText;
	public Text enemyNameText;

	public Image allyImage;
	public Image enemyImage;

	/// <summary>
	/// Each rank badge is two layers: the Icon image takes the rank row's picBack and the Num image
	/// its picFront. Only the Icon field is null-checked, so Icon and Num are expected to be
	/// assigned together.
	/// </summary>
	public Image playerRankIcon;
	public Image playerRankNum;
	public Image enemyRankIcon;
	public Image enemyRankNum;

	/// <summary>
	/// Arena version: SetDefaultData runs last and turns both rank badges on.
	/// </summary>
	public void Init (Dorvimex.Game.Entity.PlayerArenaData enemyData) {
		SetPlayerData ();
		SetEnemyData (enemyData);
		SetDefaultData (enemyData);
	}

	/// <summary>
	/// Summit version: SetEnemyData shows the enemy power as 0, and SetDefaultData hides both rank
	/// badges.
	/// </summary>
	public void Init (Dorvimex.Game.Entity.PlayerSummitArenaData enemyData) {
		SetPlayerData ();
		SetEnemyData (enemyData);
		SetDefaultData (enemyData);
	}

	/// <summary>
	/// Sums the power of the player's first ArenaAttack team; if no such team exists, the power
	/// text keeps its previous value.
	/// </summary>
	private void SetPlayerData () {
		// HeroTeamArena 
		if (allyPowerText != null) {
			int totalPower = 0;

			Dorvimex.Game.Entity.HeroTeamDBEntity teamData;
			DataManager.Instance.GetPlayerData.getHeroTeam (out teamData, Dorvimex.Game.Entity.HeroTeamType.ArenaAttack, 0);

			if (teamData != null) {
				List<Dorvimex.Game.Entity.HeroDBEntity> heroList = teamData.getHeroList (DataManager.Instance.GetPlayerData, true);
				int childPower;

				for (int i = 0; i < heroList.Count; ++i) {
					// Each hero's power is rounded before it is added, e.g. 1200.6 and 800.6 give
					// 1201 + 801 = 2002 rather than 2001.2 rounded once to 2001.
					childPower = Mathf.RoundToInt ((float)heroList [i].getFightPower (DataManager.Instance.GetPlayerData, false));
					totalPower += childPower;
				}
				allyPowerText.text = totalPower.ToString ();
			}
		}
		if (allyLvText != null) {
			allyLvText.text = "Lv." + DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString ();
		}
		allyNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
		allyImage.sprite = ImageLoader.LoadPlayerIcon (DataManager.Instance.GetPlayerData.playerDBEntity.picName);
		if (playerRankIcon != null) {
			playerRankIcon.sprite = ImageLoader.LoadOtherPic (Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID (DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData.level).picBack);
			playerRankNum.sprite = ImageLoader.LoadOtherPic (Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID (DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData.level).picFront);
		}
	}

	private void SetEnemyData (Dorvimex.Game.Entity.PlayerArenaData enemyData) {
		if (enemyPowerText != null) {
			int totalPower = 0;

			Dorvimex.Game.Entity.HeroDBEntity heroEntity;
			// The opponent's defending heroes are the keys of arenaDefendTeam; their power is
			// evaluated with the local player's data passed as context, the same call the ally
			// side uses.
			foreach (var item in enemyData.arenaDefendTeam.Keys) {
				heroEntity = item;

				int childPower;
				childPower = Mathf.RoundToInt ((float)heroEntity.getFightPower (DataManager.Instance.GetPlayerData, false));
				totalPower += childPower;
			}
			enemyPowerText.text = totalPower.ToString ();
		}

		if (enemyLvText != null) {
			enemyLvText.text = "Lv." + enemyData.levelData.level.ToString ();
		}
		enemyNameText.text = enemyData.nickName;
		enemyImage.sprite = ImageLoader.LoadPlayerIcon (enemyData.picName);
		if (enemyRankIcon != null) {
			enemyRankIcon.sprite = ImageLoader.LoadOtherPic (Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID (enemyData.arenaLevelData.level).picBack);
			enemyRankNum.sprite = ImageLoader.LoadOtherPic (Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID (enemyData.arenaLevelData.level).picFront);
		}
	}

	/// <summary>
	/// This opponent type carries no hero list here, so the power text is set to 0; InitForSummit
	/// is the path that shows a real enemy total.
	/// </summary>
	private void SetEnemyData(Dorvimex.Game.Entity.PlayerSummitArenaData enemyData) {
		if (enemyPowerText != null) {
			int totalPower = 0;

			enemyPowerText.text = totalPower.ToString ();
		}

		if (enemyLvText != null) {
			enemyLvText.text = "Lv." + enemyData.levelData.level.ToString ();
		}
		enemyNameText.text = enemyData.nickName;
		enemyImage.sprite = ImageLoader.LoadPlayerIcon (enemyData.picName);
		if (enemyRankIcon != null) {
			enemyRankIcon.sprite = ImageLoader.LoadOtherPic (Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID (enemyData.arenaLevelData.level).picBack);
			enemyRankNum.sprite = ImageLoader.LoadOtherPic (Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID (enemyData.arenaLevelData.level).picFront);
		}
	}

	/// <summary>
	/// Rewrites level, name and portrait for both sides and re-shows both rank badges with art for
	/// each side's arena level, so after this call the badges are visible even if a Summit call had
	/// hidden them.
	/// </summary>
	public void SetDefaultData (Dorvimex.Game.Entity.PlayerArenaData enemyData) {
		if (allyLvText != null) {
			allyLvText.text = "Lv." + DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString ();
		}
		allyNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
		allyImage.sprite = ImageLoader.LoadPlayerIcon (DataManager.Instance.GetPlayerData.playerDBEntity.picName);
		if (playerRankIcon != null) {
			playerRankIcon.gameObject.SetActive (true);
			playerRankNum.gameObject.SetActive (true);
			playerRankIcon.sprite = ImageLoader.LoadOtherPic (Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID (DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData.level).picBack);
			playerRankNum.sprite = ImageLoader.LoadOtherPic (Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID (DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData.level).picFront);
		}

		if (enemyLvText != null) {
			enemyLvText.text = "Lv." + enemyData.levelData.level.ToString ();
		}
		enemyNameText.text = enemyData.nickName;
		enemyImage.sprite = ImageLoader.LoadPlayerIcon (enemyData.picName);
		if (enemyRankIcon != null) {
			enemyRankIcon.gameObject.SetActive (true);
			enemyRankNum.gameObject.SetActive (true);
			enemyRankIcon.sprite = ImageLoader.LoadOtherPic (Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID (enemyData.arenaLevelData.level).picBack);
			enemyRankNum.sprite = ImageLoader.LoadOtherPic (Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID (enemyData.arenaLevelData.level).picFront);
		}
	}

	/// <summary>
	/// Summit variant: the same level, name and portrait updates, but both rank badges are
	/// deactivated. The enemy badge images still receive their sprites while hidden; the player's
	/// do not.
	/// </summary>
	public void SetDefaultData(Dorvimex.Game.Entity.PlayerSummitArenaData enemyData) {
		if (allyLvText != null) {
			allyLvText.text = "Lv." + DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString();
		}
		allyNameText.text = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
		allyImage.sprite = ImageLoader.LoadPlayerIcon(DataManager.Instance.GetPlayerData.playerDBEntity.picName);
		if (playerRankIcon != null) {
			playerRankIcon.gameObject.SetActive(false);
			playerRankNum.gameObject.SetActive(false);
		}

		if (enemyLvText != null) {
			enemyLvText.text = "Lv." + enemyData.levelData.level.ToString();
		}
		enemyNameText.text = enemyData.nickName;
		enemyImage.sprite = ImageLoader.LoadPlayerIcon(enemyData.picName);
		if (enemyRankIcon != null) {
			enemyRankIcon.gameObject.SetActive(false);
			enemyRankNum.gameObject.SetActive(false);
			enemyRankIcon.sprite = ImageLoader.LoadOtherPic(Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID(enemyData.arenaLevelData.level).picBack);
			enemyRankNum.sprite = ImageLoader.LoadOtherPic(Dorvimex.Game.Entity.ArenaRankExcelManager.Instance.GetDataByID(enemyData.arenaLevelData.level).picFront);
		}
	}

	/// <summary>
	/// Both totals are built from the lists passed in, with each hero rounded before summing, so an
	/// empty list shows 0. Ally and enemy powers are both computed with the local player's data as
	/// context.
	/// </summary>
	public void InitForSummit(List<Dorvimex.Game.Entity.HeroDBEntity> playerHeroes, List<Dorvimex.Game.Entity.HeroDBEntity> enemyHeroes, Dorvimex.Game.Entity.PlayerSummitArenaData enemyData) {
		if (allyPowerText != null) {
			int totalPower = 0;

			foreach (var item in playerHeroes) {
				Dorvimex.Game.Entity.HeroDBEntity heroEntity = item;

				int childPower;
				childPower = Mathf.RoundToInt((float)heroEntity.getFightPower(DataManager.Instance.GetPlayerData, false));
				totalPower += childPower;
			}
			allyPowerText.text = totalPower.ToString();
		}

		if(enemyPowerText != null) {
			int totalPower = 0;

			foreach (var item in enemyHeroes) {
				Dorvimex.Game.Entity.HeroDBEntity heroEntity = item;

				int childPower;
				childPower = Mathf.RoundToInt((float)heroEntity.getFightPower(DataManager.Instance.GetPlayerData, false));
				totalPower += childPower;
			}
			enemyPowerText.text = totalPower.ToString();
		}

		// Finishes with levels, names and portraits and hides the rank badges; SetPlayerData and
		// SetEnemyData are not called, so the power texts set above are kept.
		SetDefaultData(enemyData);
	}
}

/*
 * Arena variant of the fake-data screen. Start only moves the ally and enemy panels to distinct
 * heroes and removes the loading overlay. btnPVPGO_OnClick builds ArenaFightData: the ally panels
 * become the player's team, and the enemy panels' heroes become the opponent. It then loads the
 * fake PVP battle scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;

public class PVPFakeDataPrepare : IngameFakeDataPrepare {

	/// <summary>
	/// This override does not call base.Start, so chapters and stages stay unset here.
	/// </summary>
	public override void Start() {
		foreach (FakeHeroPanel heroPanel in heroPanels) {
			heroPanel.init();
			setNextHero(heroPanel, true);
			heroPanel.refreshData();
		}

		foreach (FakeHeroPanel heroPanel in enemyPanels) {
			heroPanel.init();
			setNextHero(heroPanel, false);
			heroPanel.refreshData();
		}

		if (SceneLoadingSystem.Instance != null && SceneLoadingSystem.Instance.gameObject != null) {
			SceneLoadingSystem.Instance.destroySceneLoadingObject();
		}
	}

	public void btnPVPGO_OnClick() {

		DataManager.Instance.fakeDataInitialize();

		ArenaFightData nData = new ArenaFightData();
		nData.playerHeroTeam = new HeroTeamDBEntity();
		foreach (FakeHeroPanel heroPanel in heroPanels) {
			int heroId = heroPanel.heroData.heroId;
			nData.playerHeroTeam.heroList.Add(heroId, new SingleHeroFightData(heroId, 100, 0));
			DataManager.Instance.GetPlayerData.heroDictionary[heroId] = heroPanel.heroData;
		}

		List<HeroDBEntity> heroEntityList = new List<HeroDBEntity>();
		HeroTeamDBEntity heroTeamEntity = new HeroTeamDBEntity();
		foreach (FakeHeroPanel heroPanel in enemyPanels) {
			heroEntityList.Add(heroPanel.heroData);
			heroTeamEntity.heroList.Add(heroPanel.heroData.heroId,new SingleHeroFightData(heroPanel.heroData.heroId,100,0));
		}
		
		// The opponent receives the enemy panels' hero entities in panel order.
		nData.enemyData = new PlayerArenaData(new PlayerDBEntity(), new HeroTeamDBEntity(), heroEntityList);
		ChangeSceneHelper.goToBattle(nData, SceneName.Temp_FakePVP.ToString());
    }

}

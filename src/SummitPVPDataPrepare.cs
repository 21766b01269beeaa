/*
 * A Unity screen for test summit-arena battles with several teams per side. init, run from Start,
 * fills every panel with a new level-one hero, taking ids in order from the allowed list across
 * all teams on a side. Panels are edited through a selection popup or a detail panel, whose close
 * handler copies its data back to the panel last opened. onClick_GoButton groups the panel heroes
 * by team for each side and starts the summit battle.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public class SummitPVPDataPrepare : MonoBehaviour {

	private static SummitPVPDataPrepare instance;
	public static SummitPVPDataPrepare Instance {
		get {
			return instance;
		}
	}

	public List<SummitPVPHeroTeam> allyHeroTeam = new List<SummitPVPHeroTeam>();
	public List<SummitPVPHeroTeam> enemyHeroTeam = new List<SummitPVPHeroTeam>();

	public FakeSelectHeroUI selectHeroUI;

	public FakeHeroPanel heroDetailPanel;
	private FakeHeroPanel targetHeroDetail;

	void Awake() {
		instance = this;
    }

	// Use this for initialization
	void Start() {
		init();
    }

	// Update is called once per frame
	void Update() {

	}

	public void init() {

		// i counts panels across all of the side's teams. For example, two ally teams of three
		// panels each use the first six allowed ids, and the list must hold at least that many.
		int i = 0;
		foreach (SummitPVPHeroTeam team in allyHeroTeam) {
			foreach (FakeHeroPanel heroPanel in team.heroes) {
				HeroDBEntity heroEntity = new HeroDBEntity() {
					heroId = GameDefinitions.Instance.fakeData_AllowHeroID[i],
					exp = 0,
					rank = 1,
					star = 1,
				};
				heroPanel.heroData = heroEntity;
				heroPanel.refreshData();
				i++;
			}
		}

		// Enemies restart at index 0, so each enemy panel begins with the same hero as the ally
		// panel in the same position.
		i = 0;
		foreach (SummitPVPHeroTeam team in enemyHeroTeam) {
			foreach (FakeHeroPanel heroPanel in team.heroes) {
				HeroDBEntity heroEntity = new HeroDBEntity() {
					heroId = GameDefinitions.Instance.fakeData_AllowHeroID[i],
					exp = 0,
					rank = 1,
					star = 1,
				};
				heroPanel.heroData = heroEntity;
				heroPanel.refreshData();
				i++;
			}
		}

		if (SceneLoadingSystem.Instance != null && SceneLoadingSystem.Instance.gameObject != null) {
			SceneLoadingSystem.Instance.destroySceneLoadingObject();
		}
	}

	public void onClick_GoButton() {
		DataManager.Instance.fakeDataInitialize();
        List<ListOfHeroDBEntity> myHerolistList = new List<ListOfHeroDBEntity>();
        List<ListOfHeroDBEntity> enemyHerolistList = new List<ListOfHeroDBEntity>();
        foreach (SummitPVPHeroTeam team in allyHeroTeam) {
            ListOfHeroDBEntity heroList = new ListOfHeroDBEntity();
            foreach (FakeHeroPanel heroPanel in team.heroes) {
                heroList.heroes.Add(heroPanel.heroData);
            }
            myHerolistList.Add(heroList);
        }
        foreach (SummitPVPHeroTeam team in enemyHeroTeam) {
            ListOfHeroDBEntity heroList = new ListOfHeroDBEntity();
            foreach (FakeHeroPanel heroPanel in team.heroes) {
                heroList.heroes.Add(heroPanel.heroData);
            }
            enemyHerolistList.Add(heroList);
        }

		// The opponent uses the player's own playerDBEntity and the first enemy team's heroes, so
		// at least one enemy team must exist.
		PlayerSummitArenaData opponent = new PlayerSummitArenaData(DataManager.Instance.GetPlayerData.playerDBEntity, new HeroTeamDBEntity(), enemyHerolistList[0].heroes);
		SummitPVPFightData svpData = new SummitPVPFightData(myHerolistList, enemyHerolistList, opponent ,0);
        ChangeSceneHelper.goToBattle(svpData, SceneName.Temp_FakeSummitPVP.ToString());
	}

    public void onClick_Item_ChangeHero(FakeHeroPanel heroPanel) {
        selectHeroUI.gameObject.SetActive(true);
        // The popup receives this panel together with the callback, so the chosen id can be
        // written back to the same panel.
        selectHeroUI.init(heroPanel, onClick_changeHeroCallback);
    }

    public void onClick_changeHeroCallback(FakeHeroPanel heroPanel, int newHeroId) {
        // Only heroId changes; exp, rank and star keep their values.
        heroPanel.heroData.heroId = newHeroId;
        heroPanel.refreshData();
    }

    public void onClick_Item_Detail(FakeHeroPanel heroPanel)
    {
        targetHeroDetail = heroPanel;
        heroDetailPanel.gameObject.SetActive(true);
        heroDetailPanel.heroData = heroPanel.heroData;
        heroDetailPanel.refreshData();
    }

    public void onCLick_Item_Detail_Close(FakeHeroPanel heroPanel)
    {
        heroDetailPanel.gameObject.SetActive(false);
        // targetHeroDetail is null until a detail view has been opened. The data copied back is
        // taken from the panel passed to this handler.
        if (targetHeroDetail != null) {
            targetHeroDetail.heroData = heroPanel.heroData;
            targetHeroDetail.refreshData();
        }
        
    }
}

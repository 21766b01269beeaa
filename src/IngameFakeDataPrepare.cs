/*
 * A Unity screen for building a test campaign battle. Start picks the first chapter and its first
 * stage, moves every ally and enemy panel to a distinct allowed hero, and removes the loading
 * overlay. The chapter and stage buttons step through the lists with wraparound. A chapter change
 * drops the cached stage list so that showStage reloads it. btnGO_OnClick resets to fake data,
 * builds NormalFightData from the selected stage and the ally panels, copies those heroes into the
 * player's hero dictionary, and loads the battle scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Linq;
using Dorvimex.Game.IngameData;
using Dorvimex.Core.DataStructures;
using UnityEngine.UI;

public class IngameFakeDataPrepare : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so this stays null until an instance has awoken and then refers to the latest
	/// one.
	/// </summary>
	private static IngameFakeDataPrepare _instance;
	public static IngameFakeDataPrepare Instance
	{
		get { return _instance; }
	}

	public Text txtErrorMessage;

	public Text txtChapter;
	private List<CampaignChapterExcelEntity> chapters;
	private int chapterIndex;
	private CampaignChapterExcelEntity chapterData;

	public Text txtStage;
	/// <summary>
	/// Holds the current chapter's stages keyed by stage ID. The SortedDictionary keeps keys
	/// ascending, so stageIndex n selects the n-th smallest ID. Null means the stages are not
	/// loaded yet.
	/// </summary>
	private SortedDictionary<int, CampaignStageExcelEntity> stages;
	private int stageIndex;
	private CampaignStageExcelEntity stageData;

	public List<FakeHeroPanel> heroPanels = new List<FakeHeroPanel>();
	public List<FakeHeroPanel> enemyPanels = new List<FakeHeroPanel>();

	private void Awake() {
		_instance = this;
	}

	// Use this for initialization
	public virtual void Start() {
		chapters = CampaignChapterExcelManager.Instance.GetList;
		chapterIndex = 0;
		// With an empty or null chapter list, chapterData stays null. showStage then does nothing,
		// and btnGO_OnClick reports the chapter or stage error.
		if (chapters != null && chapters.Count > 0) {
			chapterData = chapters[chapterIndex];
			txtChapter.text = chapters[chapterIndex].ID.ToString();
		}

		stageIndex = 0;
		showStage();

		foreach (FakeHeroPanel heroPanel in heroPanels) {
			heroPanel.init();
			// init runs before setNextHero, which reads heroPanel.heroData to find the next hero.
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

	public void btnGO_OnClick() {
		if (chapterData == null || stageData == null) {
			UIDebugLog("Chapter or stage error!");
			return;
		}

		// This runs before the hero entries below are written, so those entries go into the data
		// it prepares.
		DataManager.Instance.fakeDataInitialize();

		NormalFightData nData = new NormalFightData();
		nData.id = stageData.ID;
		nData.star = 0;
		nData.playerHeroTeam = new HeroTeamDBEntity();
		foreach (FakeHeroPanel heroPanel in heroPanels) {
			int heroId = heroPanel.heroData.heroId;
			// Positive hero ids are distinct across the panels, because setNextHero skips any id
			// already used by another panel.
			nData.playerHeroTeam.heroList.Add(heroId, new SingleHeroFightData(heroId, 100, 0));
			DataManager.Instance.GetPlayerData.heroDictionary[heroId] = heroPanel.heroData;
		}
		nData.itemList = nData.stageData.getRandomDropItems();
		ChangeSceneHelper.goToBattle(nData, SceneName.Temp_FakeData.ToString());
	}

    public void btnBack_Click() {
        ChangeSceneHelper.gotoTutorial();
    }

    public void chapterChange_OnClick(bool isPlus) {
		if (chapters != null && chapters.Count > 0) {
			// Adding Count keeps the left operand non-negative, because C#'s % keeps the sign of
			// the dividend. For example, with Count 3 and index 0, minus gives (0+3-1)%3 = 2,
			// which wraps to the last chapter.
			chapterIndex = (chapterIndex + chapters.Count + (isPlus ? 1 : -1)) % chapters.Count;
			txtChapter.text = chapters[chapterIndex].ID.ToString();
			chapterData = chapters[chapterIndex];
			// Clearing the stage list makes showStage load the new chapter's stages and restart at
			// index 0.
			stages = null;
			stageIndex = 0;
			showStage();
		}
	}

	public void stageChange_OnClick(bool isPlus) {
		if (chapterData == null) {
			return;
		}
		// The stage list is loaded lazily here in case showStage has not loaded it yet.
		if (stages == null) {
			stages = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapterData.ID);
            stageIndex = 0;
        }

		if (stages != null && stages.Count > 0) {
			stageIndex = (stageIndex + stages.Count + (isPlus ? 1 : -1)) % stages.Count;
			showStage();
		}
	}

	void showStage() {
		if (chapterData != null) {
			if (stages == null) {
				stages = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapterData.ID);
				stageIndex = 0;
			}
			// An empty stage set yields 0. ContainsKey then fails unless some stage actually has
			// ID 0, so stageData becomes null and "?" is shown.
			int id = stages.Count > 0 ? stages.Keys.ToList()[stageIndex] : 0;
			if (stages.ContainsKey(id)) {
				stageData = stages[id];
				txtStage.text = id.ToString();
			} else {
				stageData = null;
				txtStage.text = "?";
			}
		}
	}

	void UIDebugLog(string errorText) {
		txtErrorMessage.text = errorText;
	}

	public void setNextHero(FakeHeroPanel heroPanel, bool isAlly) {
		int currentHeroId = heroPanel.heroData.heroId;
		List<int> hIdList = GameDefinitions.Instance.fakeData_AllowHeroID;
		int index = hIdList.IndexOf(currentHeroId);
		// For example, with the list [5,8,9] and current hero 9 at index 2, (2+1+3)%3 = 0 gives 5.
		// An id not in the list gives IndexOf -1, so it moves to the first entry.
		index = (index + 1 + hIdList.Count) % hIdList.Count;
		heroPanel.heroData.heroId = hIdList[index];

		if (isAlly) {
			// The method recurses until this panel's id no longer collides with another panel.
			// This needs the allowed list to hold at least as many distinct ids as there are
			// panels.
			if (isHeroSelectDuplicate(heroPanels)) {
				setNextHero(heroPanel, isAlly);
			}
		} else {
			if (isHeroSelectDuplicate(enemyPanels)) {
				setNextHero(heroPanel, isAlly);
			}
		}
	}

	protected bool isHeroSelectDuplicate(List<FakeHeroPanel> heroPanels) {
		HashSet<int> selectedHeroIdHs = new HashSet<int>();
		foreach (FakeHeroPanel heroPanel in heroPanels) {
			// Ids of zero or below count as an empty slot, so they may repeat.
			if (heroPanel.heroData.heroId <= 0) {
				continue;
			}
			if (selectedHeroIdHs.Contains(heroPanel.heroData.heroId)) {
				return true;
			}
			selectedHeroIdHs.Add(heroPanel.heroData.heroId);
		}
		return false;
	}

	// Update is called once per frame
	void Update() {

	}

	public void damageHealAmount() {
		NormalFightData nData = new NormalFightData();
		List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>> heroAndDataList = nData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData);
		foreach (DorvimexTuple<HeroDBEntity, SingleHeroFightData> heroAndData in heroAndDataList) {
		}
	}
}

/*
 * Sets up a far quest test battle. Start initialises each hero panel and picks its hero. Buttons
 * cycle the monster level through MIN_LEVEL to MAX_LEVEL and the stage index through the stage
 * table, both wrapping around. The go button builds FarQuestFightData from these choices and the
 * panels' heroes, writes each hero into the player's hero dictionary and starts the battle.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Data;

using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;

public class FarQuestFakeDataPreparer : IngameFakeDataPrepare {
    public Text txtMonsterLevel;
    public Text txtMonsterStage;
    int total;

    int currentStageIndex = 0;

    int MIN_LEVEL = 1;
    int MAX_LEVEL = 100;

    int currentLevel = 1;

    public override void Start()
    {
        foreach (FakeHeroPanel hero in heroPanels)
        {
            hero.init();
            this.setNextHero(hero, true);
        }

        total = MAX_LEVEL - MIN_LEVEL + 1;
        this.currentLevel = MIN_LEVEL;
        this.currentStageIndex = 0;
        refreshData();
    }

    public void MonsterLevel_OnClick(bool isPlus) {
        int opType = isPlus ? 1 : -1;

        // Wraps within 1 to 100. From 1, minus gives (0+100-1)%100+1 = 100. From 100, plus gives
        // (99+100+1)%100+1 = 1.
        this.currentLevel = (this.currentLevel - MIN_LEVEL + total + opType) % total;
        this.currentLevel += MIN_LEVEL;

        refreshData();   
    }

    public void MonsterLevel10_OnClick(bool isPlus) {
        int opType = isPlus ? 10 : -10;

        // Adding total keeps the left side non-negative, because C# % takes the sign of the
        // dividend. From 5, minus ten gives (4+100-10)%100+1 = 95.
        this.currentLevel = (this.currentLevel - MIN_LEVEL + total + opType) % total;
        this.currentLevel += MIN_LEVEL;

        refreshData();   
    }

    public void monsterStage_OnClick(bool isPlus) {
        // This local total counts the stage table rows and shadows the level-range field. The
        // index wraps the same way, so with 5 stages, minus from 0 gives 4.
        int total = DataWithIDManager<FarQuestStageExcelEntity, int>.Instance.GetList.Count;
        int opType = isPlus ? 1 : -1;

        this.currentStageIndex = (this.currentStageIndex + total + opType) % total;
        refreshData();
    }

    void refreshData() {
        txtMonsterLevel.text = this.currentLevel.ToString();
        txtMonsterStage.text = DataWithIDManager<FarQuestStageExcelEntity, int>.Instance.GetList[currentStageIndex].id.ToString();

        foreach (FakeHeroPanel hero in heroPanels) {
            hero.refreshData();
        }
    }

    public void btnFarQuestGo_OnClcik() {
        FarQuestFightData fightData = new FarQuestFightData();
        fightData.enemyData = new FarQuestEnemyDBEntity();
        fightData.enemyData.enemyId = DataWithIDManager<FarQuestStageExcelEntity, int>.Instance.GetList[currentStageIndex].id;
        fightData.enemyData.enemyWaveCount = 1;
        fightData.monsterLevel = currentLevel;

        fightData.farQuestProgress = 1;
        fightData.farQuestStartWave = 0;

        foreach (FakeHeroPanel hero in heroPanels) {
            // Each hero gets new SingleHeroFightData built from its id, 100 and 0. It also
            // replaces the player's dictionary entry for that id, which the battle then reads.
            hero.heroData.farQuestFightData = new SingleHeroFightData(hero.heroData.heroId, 100, 0);
            fightData.playerHeroTeam.heroList.Add(hero.heroData.heroId, hero.heroData.farQuestFightData);
            DataManager.Instance.GetPlayerData.heroDictionary[hero.heroData.heroId] = hero.heroData;
        }

        ChangeSceneHelper.goToBattle(fightData, ((SceneName)SceneName.Temp_FakeFarQuest).ToString());
    }
}

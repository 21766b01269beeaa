/*
 * Adds experience to a hero, capped at the total exp of the highest hero level the player's level
 * allows, or at the table maximum when that level has no row. execute runs once per instance and
 * returns the stored result afterwards. When the hero gains a level it updates mission counters,
 * history and fight power through UpdateTotalAndMaxFightPowerGOP; any call that adds exp also
 * writes a hero change log.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Entity
{
    public class HeroGainExpGOP : GameOPBase
    {
        public int heroId;
        public int exp;
        public LevelExpData oldLevel = new LevelExpData();
        public LevelExpData newLevel = new LevelExpData();
        public HeroGainExpGOP(int heroId, int exp)
        {
            this.heroId = heroId;
            this.exp = exp;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.HeroPage.ToString();
            }
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    return result = (GameOPResultCode)(-139); // Currency level is not enough
                }
                if (!playerData.heroDictionary.ContainsKey(heroId))
                {
                    return result = (GameOPResultCode)(-2); //HeroId error
                }
                HeroDBEntity hero = playerData.heroDictionary[heroId];
                oldLevel = hero.levelData;
                int oldFight = hero.getFightPower(playerData,true);
                int maxExp = HeroLevelExcelManager.Instance.getMaximumExp();

                PlayerLevelExpData pl = playerData.playerDBEntity.levelData;
                HeroLevelExcelEntity heroLevel = HeroLevelExcelManager.Instance.GetDataByID(pl.playerLevelData.maximumHeroLevel);
                int targetMaxExp = int.MaxValue;
                // When the player's cap level has no row, the cap falls back to the table-wide
                // maximum.
                if (heroLevel == null)
                {
                    targetMaxExp = maxExp;
                }
                else
                {
                    targetMaxExp = heroLevel.totalExp;
                }
                // A hero already at the cap gains nothing, and no log is written; the code names
                // the cap that applied: the player-level cap when it is below the table maximum,
                // else the hero-level cap.
                if (hero.exp >= targetMaxExp)
                {
                    newLevel = hero.levelData;
                    if(targetMaxExp < maxExp)
                    {
                        return result = (GameOPResultCode.ReachMaxLevelByPlayerLevel);
                    }
                    else
                    {
                        return result = (GameOPResultCode.ReachMaxLevelByHeroLevel);
                    }
                }
                hero.exp += exp;
                // Example: table maximum 10000, player cap 4000, hero at 3800 gaining 500 reaches
                // 4300, is clamped to 4000 and returns SuccessButMaxPlayerLevel.
                if (hero.exp >=targetMaxExp)
                {
                    hero.exp = targetMaxExp;
                    if (targetMaxExp < maxExp)
                    {
                        result = (GameOPResultCode.SuccessButMaxPlayerLevel);
                    }
                    else
                    {
                        result = (GameOPResultCode.SuccessButMaxHeroLevel);
                    }

                }
                else
                {
                    result = (GameOPResultCode.Success);
                }
                newLevel = hero.levelData;
                int levelOffset = newLevel.level - oldLevel.level;
                // Level missions, history and fight power change only when a level is crossed; exp
                // gained within a level touches none of them.
                if (levelOffset>0)
                {
                    int newFight = hero.getFightPower(playerData, true);
                    playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseLevel, levelOffset, hero.heroId.ToString());
                    // The fight power delta is measured against the hero's stored fightPower,
                    // which is then replaced.
                    playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseFightPower, newFight - hero.fightPower, hero.heroId.ToString());
                    playerData.missionController.addMissionCount(MissionRequireType.HeroLevelUpCount, levelOffset);
                    playerData.missionController.addHistoryQuantity(playerData, PlayerHistroyType.HeroLevelUp, 0, levelOffset);
                    hero.fightPower = newFight;
                    UpdateTotalAndMaxFightPowerGOP gop = new UpdateTotalAndMaxFightPowerGOP(hero, oldFight, newFight);
                    gop.execute(playerData);
                }
                DataFactoryBase.Instance.createHeroChangeLog(playerData, this);
            }
            return result;
        }
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = 0;
        }
    }
}

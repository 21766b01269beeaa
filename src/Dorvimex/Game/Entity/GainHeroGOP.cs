/*
 * Gives a player a hero by id. If the player lacks the hero, a new hero record with starting
 * values is added, its fight power computed, missions and fight-power totals updated, and the data
 * saved. If the hero is already owned, the player instead receives the hero's soul gem item in the
 * fixed duplicate count. rollback reads result to decide what to undo: it removes the hero or
 * deletes the same number of soul gems.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    public class GainHeroGOP : GameOPBase
    {
        public int heroId;
        /// <summary>
        /// Lookup-only entity used to reach the hero's table row. Kept so rollback can read the
        /// soul gem id.
        /// </summary>
        public HeroDBEntity targetHero;

        public GainHeroGOP(int heroId)
        {
            this.heroId = heroId;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.HeroPage.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            // A repeat execute returns the stored result without granting again.
            if (result == GameOPResultCode.NotExcute)
            {
                if (playerData.isSubSystemAvalible(this.levelConstriantName) == false)
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;

                targetHero = new HeroDBEntity();
                targetHero.heroId = heroId;
                // An id whose heroExcelEntity is null is rejected here.
                if (targetHero.heroExcelEntity == null)
                    return result = GameOPResultCode.HeroNotFound;
                if (!playerData.heroDictionary.ContainsKey(heroId))
                {
                    //數值
                    HeroDBEntity newHero = DataFactoryBase.Instance.createHero(playerData, playerData.playerDBEntity);
                    // Starting values: exp 0, rank 1, far-quest life 100 and mana 0, star from the
                    // table, no equipment.
                    newHero.heroId = heroId;
                    newHero.exp = 0;
                    newHero.rank = 1;
                    newHero.farQuestLifePercentage = 100;
                    newHero.farQuestManaPercentage = 0;
                    newHero.star = targetHero.heroExcelEntity.startingStar;
                    newHero.cleanAllEquip();
                    playerData.heroDictionary.Add(newHero.heroId, newHero);
                    // Success is set before the remaining steps, so rollback treats the hero as
                    // added.
                    result = GameOPResultCode.Success;
                    //如果是存DB模式 在此做DB
                    int fp = newHero.getFightPower(playerData, true);
                    // Mission progress is the new fight power minus the entity's stored fightPower
                    // before it is overwritten. Example: stored 0 and fp 350 give 350.
                    playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseFightPower, fp - newHero.fightPower, newHero.heroId.ToString());
                    newHero.fightPower = fp;
                    playerData.saveToDatabase();
                    // Old fight power is passed as 0 because the hero is new.
                    UpdateTotalAndMaxFightPowerGOP tmaxGop = new UpdateTotalAndMaxFightPowerGOP(newHero, 0, fp);
                    tmaxGop.execute(playerData);
                }
                else
                {
                    ItemDBEntity item = new ItemDBEntity();
                    item.itemId = targetHero.heroExcelEntity.soulGemItemId;
                    // The hero's soul gem item must exist in the item table.
                    if (item.excelData == null)
                    {
                        return result = GameOPResultCode.GainSoulGemButItemNotFound;
                    }
                    // Quantity comes from COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO.
                    item.quantity = GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO;

                    GainItemGOP gainGop = new GainItemGOP(item.itemId, item.quantity, 0f);
                    gainGop.execute(playerData);

                    return result = GameOPResultCode.SuccessButHeroExistAndGainSoulGem;
                }
            }
            return result;
        }

        /// <summary>
        /// Only the dictionary entry or the soul gems are reversed. The save, mission counts and
        /// fight-power totals are not touched here. result always returns to NotExcute, so execute
        /// can run again.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            switch (result)
            {
                case GameOPResultCode.Success:
                    playerData.heroDictionary.Remove(heroId);
                    break;
                case GameOPResultCode.SuccessButHeroExistAndGainSoulGem:
                    DeleteItemGOP deleteGop = new DeleteItemGOP(targetHero.heroExcelEntity.soulGemItemId, GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO);
                    deleteGop.execute(playerData);
                    break;
            }
            return result = GameOPResultCode.NotExcute;
        }
    }
}

/*
 * Two operations advance one tier of a hero's awaken equipment. Level up deletes the level
 * materials and raises Level by one, up to MAX_AWAKEN_LEVEL. Rank up needs Level at that cap, rank
 * below MAX_AWAKEN_RANK and the row's unlock condition; it deletes the rank materials, raises rank
 * and resets Level to 0. Each execute runs its check, measures fight power before and after, and
 * passes both to UpdateTotalAndMaxFightPowerGOP. Check and execute fetch the material list with
 * the same pre-change rank and level, so the deleted items are the ones that were checked.
 */
using Dorvimex.Core;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    public class AwakenEquipLevelUpGOP : GameOPBase
    {
        public int heroId;
        public int tier;
        public HeroDBEntity hero;
        /// <summary>
        /// Level before and after the upgrade, recorded for callers.
        /// </summary>
        public int oldLevel, newLevel;

        public AwakenEquipLevelUpGOP(int heroId, int tier)
        {
            this.heroId = heroId;
            this.tier = tier;
        }

        public override string levelConstriantName
        {
            get
            {
                 return SubSystemType.NoConstraint.ToString();
            }
        }

        /// <summary>
        /// Stores and returns the first failing code. The hero must already hold an entry for tier
        /// in awakenDic.
        /// </summary>
        public GameOPResultCode checkaWakenLevelUp(PlayerData playerData)
        {
            if (playerData.isSubSystemAvalible(this.levelConstriantName) == false)
                 return result = GameOPResultCode.PlayerLevelIsNotEnough;

            if (!playerData.heroDictionary.ContainsKey(heroId))
                return result = GameOPResultCode.HeroNotFound;
            hero = playerData.heroDictionary[heroId];
            // A tier already at MAX_AWAKEN_LEVEL can only advance through rank up.
            if (hero.awakenDic[tier].Level >= GameDefinitions.Instance.MAX_AWAKEN_LEVEL)
                return result = GameOPResultCode.ReachMaxLevel;

            List<ItemDBEntity> materialList = HeroAwakenExcelManager.Instance.getLevelUpMaterialList(heroId, tier, hero.awakenDic[tier].rank, hero.awakenDic[tier].Level);
            // Each material must be held in at least the required amount; a missing item gives the
            // same code. Example: need 5, have 3 gives NoSufficentItems.
            for (int i = 0; i < materialList.Count; i++)
            {
                if (!playerData.itemDictionary.ContainsKey(materialList[i].itemId))
                    return result = GameOPResultCode.NoSufficentItems;
                if (playerData.itemDictionary[materialList[i].itemId].quantity < materialList[i].quantity)
                    return result = GameOPResultCode.NoSufficentItems;
            }

            return result = GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            // Only the first execute acts; later calls return the stored result.
            if (result == GameOPResultCode.NotExcute)
            {
                GameOPResultCode code = checkaWakenLevelUp(playerData);
                // check has already stored its failure in result, which is what gets returned.
                if (code != GameOPResultCode.Success)
                    return result;

                hero = playerData.heroDictionary[heroId];
                // Fight power is measured before materials or Level change, to give the old value
                // for the totals update.
                int oldFP = hero.getFightPower(playerData, true);
                List<ItemDBEntity> materialList = HeroAwakenExcelManager.Instance.getLevelUpMaterialList(heroId, tier, hero.awakenDic[tier].rank, hero.awakenDic[tier].Level);
                for (int i = 0; i < materialList.Count; i++)
                {
                    DeleteItemGOP deleteItemGop = new DeleteItemGOP(materialList[i].itemId, materialList[i].quantity);
                    // Deletion results are not inspected; check already confirmed the quantities.
                    deleteItemGop.execute(playerData);
                }
                oldLevel = hero.awakenDic[tier].Level;
                hero.awakenDic[tier].Level++;
                newLevel= hero.awakenDic[tier].Level;
                int newFp = hero.getFightPower(playerData, true);
                UpdateTotalAndMaxFightPowerGOP tmaxGop = new UpdateTotalAndMaxFightPowerGOP(hero, oldFP, newFp);
                tmaxGop.execute(playerData);

                return result = GameOPResultCode.Success;
            }
            else return result;
        }
    }

    public class AwakenEquipRankUpGop : GameOPBase
    {
        public int heroId;
        public int tier;
        public HeroDBEntity hero;
        /// <summary>
        /// Rank before and after the upgrade, recorded for callers.
        /// </summary>
        public int oldRank, newRank;

        public AwakenEquipRankUpGop(int heroId, int tier)
        {
            this.heroId = heroId;
            this.tier = tier;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }


        public GameOPResultCode checkaWakenRankUp(PlayerData playerData)
        {
            if (playerData.isSubSystemAvalible(this.levelConstriantName) == false)
                return result = GameOPResultCode.PlayerLevelIsNotEnough;

            if (!playerData.heroDictionary.ContainsKey(heroId))
                return result = GameOPResultCode.HeroNotFound;
            hero = playerData.heroDictionary[heroId];
            // Row id joins hero id and tier, for example "7_2".
            string id = hero.heroId.ToString() + "_" + tier.ToString();
            HeroAwakenExcelEntity data = HeroAwakenExcelManager.Instance.GetDataByID(id);
            // Rank up is allowed only at max level. With a cap of 10, level 9 gives
            // AwakenLevelNotEnough.
            if (hero.awakenDic[tier].Level < GameDefinitions.Instance.MAX_AWAKEN_LEVEL)
                return result = GameOPResultCode.AwakenLevelNotEnough;
            if (hero.awakenDic[tier].rank == GameDefinitions.Instance.MAX_AWAKEN_RANK)
                return result = GameOPResultCode.ReachMaxRank;

            // The row's own unlock rule, evaluated against this hero and player.
            bool unlock = data.checkUnlock(hero,playerData);
            if (!unlock)
                return result = GameOPResultCode.NotMeetAwakenCondition;

            // Rank-up materials depend on the current rank and level, read before they change.
            List<ItemDBEntity> materialList = HeroAwakenExcelManager.Instance.getRankUpMaterialList(heroId, tier, hero.awakenDic[tier].rank, hero.awakenDic[tier].Level);
            for (int i = 0; i < materialList.Count; i++)
            {
                if (!playerData.itemDictionary.ContainsKey(materialList[i].itemId))
                    return result = GameOPResultCode.NoSufficentItems;
                if (playerData.itemDictionary[materialList[i].itemId].quantity < materialList[i].quantity)
                    return result = GameOPResultCode.NoSufficentItems;
            }

            return result = GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {

            if (result == GameOPResultCode.NotExcute)
            {
                GameOPResultCode code = checkaWakenRankUp(playerData);
                if (code != GameOPResultCode.Success)
                    return result;

                hero = playerData.heroDictionary[heroId];
                int oldFP = hero.getFightPower(playerData, true);
                List<ItemDBEntity> materialList = HeroAwakenExcelManager.Instance.getRankUpMaterialList(heroId, tier, hero.awakenDic[tier].rank, hero.awakenDic[tier].Level);
                for (int i = 0; i < materialList.Count; i++)
                {
                    DeleteItemGOP deleteItemGop = new DeleteItemGOP(materialList[i].itemId, materialList[i].quantity);
                    deleteItemGop.execute(playerData);
                }
                oldRank = hero.awakenDic[tier].rank;
                hero.awakenDic[tier].rank++;
                newRank = hero.awakenDic[tier].rank;
                // Level returns to 0 after ranking up, so the tier must be levelled to the cap
                // again before the next rank.
                hero.awakenDic[tier].Level = 0;
                // Fight power is measured after the rank and level change, to give the new value
                // for the totals update.
                int newFp = hero.getFightPower(playerData, true);
                UpdateTotalAndMaxFightPowerGOP tmaxGop = new UpdateTotalAndMaxFightPowerGOP(hero, oldFP, newFp);
                tmaxGop.execute(playerData);

                return result = GameOPResultCode.Success;
            }
            else return result;
        }
    }
}

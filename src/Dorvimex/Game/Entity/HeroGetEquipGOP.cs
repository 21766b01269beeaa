/*
 * Equips the item a hero's slot calls for, using a copy the player already holds. check validates
 * subsystem, hero, rank, slot and level, and as a side effect sets hero and item, which execute
 * then relies on. execute stores check's code in result and, on success, deletes one copy, marks
 * the slot equipped, counts missions, logs and refreshes fight power. Because execute runs only
 * while result is NotExcute, a second call returns the stored code.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Entity
{
    public class HeroGetEquipGOP:GameOPBase
    {
        public int heroId;
        public int equipPos;

        public HeroDBEntity hero;
        public ItemDBEntity item;
        private DeleteItemGOP deleteGOP;

        public HeroGetEquipGOP(int heroId,int equipPos)
        {
            this.heroId = heroId;
            this.equipPos = equipPos;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.HeroEquip.ToString();
            }
        }

        public GameOPResultCode check(PlayerData playerData)
        {
            if(!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }
            if(!playerData.heroDictionary.ContainsKey(heroId))
            {
                return GameOPResultCode.HeroNotFound;
            }
            hero = playerData.heroDictionary[heroId];
            HeroRankExcelEntity currentRank = hero.rankEntity;
            if(currentRank == null)
            {
                return GameOPResultCode.HeroRankNotFound;
            }
            // The position must exist as a key; a missing key falls through to
            // HeroEquipPositionError.
            if (hero.equipItemDict.ContainsKey(equipPos))
            {
                // Negative enchantValue means the slot is empty; zero or above means it is already
                // equipped.
                if (hero.equipItemDict[equipPos].enchantValue >= 0)
                {
                    return GameOPResultCode.HeroEquipIsAlreadyExist;
                }               
                if (hero.levelData.level < hero.equipItemDict[equipPos].excelData.requireLevel)
                {
                    return GameOPResultCode.HeroLevelIsNotEnough;
                }
                item = new ItemDBEntity(hero.equipItemDict[equipPos].itemId, 1, 0);
                deleteGOP = new DeleteItemGOP(item.itemId, item.quantity);
                // check ends with whether one copy of the slot's item can be deleted, so a player
                // holding none fails here.
                GameOPResultCode r = deleteGOP.checkDeletable(playerData);
                return r;
            }
            return GameOPResultCode.HeroEquipPositionError;
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                result = check(playerData);
                if (result.IsGeneralSuccsess())
                {
					// Read before the delete and slot change so old and new fight power bracket
					// the equip.
					int oldFight = hero.getFightPower(playerData, true);
                    deleteGOP = new DeleteItemGOP(item.itemId, item.quantity);
                    deleteGOP.execute(playerData);
                    // Value 0 switches the slot from empty to equipped with no enchant.
                    hero.changeEquipValue(playerData, equipPos, 0);
                    playerData.missionController.addMissionCount(MissionRequireType.HeroEquipItemCount, 1);
                    DataFactoryBase.Instance.createHeroEquipLog(playerData, this);
					int newFight = hero.getFightPower(playerData, true);
					playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseFightPower, newFight - hero.fightPower, hero.heroId.ToString());
					hero.fightPower = newFight;
					UpdateTotalAndMaxFightPowerGOP gop = new UpdateTotalAndMaxFightPowerGOP(hero, oldFight, newFight);
					gop.execute(playerData);
                }
            }
            return result;
		}
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = 0;
        }
    }
}

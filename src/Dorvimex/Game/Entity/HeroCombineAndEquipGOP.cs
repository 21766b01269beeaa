/*
 * Equips the item a hero's slot calls for, combining one copy first when the player holds none.
 * execute checks the hero and slot, then finds a held copy or runs a CombineItemGOP for one. It
 * confirms through a DeleteItemGOP that one copy can go, then deletes it, marks the slot equipped,
 * counts missions, logs and refreshes fight power. Early failures are returned without being
 * stored in result.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Entity
{
    public class HeroCombineAndEquipGOP:GameOPBase
    {
        public int heroId;
        public int equipPos;
        public HeroDBEntity hero;
        public ItemDBEntity item;
        private DeleteItemGOP deleteGOP;

        public HeroCombineAndEquipGOP(int heroId, int equipPos)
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
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }
            if (!playerData.heroDictionary.ContainsKey(heroId))
            {
                return GameOPResultCode.HeroNotFound;
            }
            hero = playerData.heroDictionary[heroId];
            HeroRankExcelEntity currentRank = hero.rankEntity;
            if (currentRank == null)
            {
                return GameOPResultCode.HeroRankNotFound;
            }
            if (!hero.equipItemDict.ContainsKey(equipPos))
            {
                return GameOPResultCode.HeroEquipPositionError;
            }
            // The slot already names the item it takes; item is a one-copy entity for that itemId,
            // so exactly one copy is later checked and deleted.
            item = new ItemDBEntity(hero.equipItemDict[equipPos].itemId, 1, 0);
            // A negative enchantValue marks an empty slot; zero or above means the slot is already
            // filled.
            if (hero.equipItemDict[equipPos].enchantValue >= 0)
            {
                return GameOPResultCode.HeroEquipIsAlreadyExist;
            }
            if (hero.levelData.level < hero.equipItemDict[equipPos].excelData.requireLevel)
            {
                return GameOPResultCode.HeroLevelIsNotEnough;
            }

            // Combining is skipped whenever at least one copy is held; only with none is a
            // combine attempted.
            if (playerData.itemDictionary.ContainsKey(item.itemId) && playerData.itemDictionary[item.itemId].quantity >= 1)
            {
                result = GameOPResultCode.Success;
            }
            else
            {
                CombineItemGOP combineItemGOP = new CombineItemGOP(item.itemId,1);
                result = combineItemGOP.execute(playerData);
            }
            // Covers both branches: a failed combine returns its own code here, before anything is
            // deleted.
            if (!result.IsGeneralSuccsess())
            {
                return result;
            }

            deleteGOP = new DeleteItemGOP(item.itemId, item.quantity);
            GameOPResultCode r = deleteGOP.checkDeletable(playerData);
            if (!r.IsGeneralSuccsess())
            {
                return r;
            }

            // Read before the delete and slot change so the old and new values bracket the equip.
            int oldFight = hero.getFightPower(playerData, true);
            deleteGOP.execute(playerData);
            // Setting the value to 0 turns the slot from empty (negative) to equipped with no
            // enchant.
            hero.changeEquipValue(playerData, equipPos, 0);
            playerData.missionController.addMissionCount(MissionRequireType.HeroEquipItemCount, 1);
            DataFactoryBase.Instance.createHeroEquipLog(playerData,this);
            int newFight = hero.getFightPower(playerData, true);
            playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseEquip, 1, hero.heroId.ToString());
            // The delta is taken against the hero's stored fightPower, not oldFight, and the
            // stored value is then replaced so the next op measures from here.
            playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseFightPower, newFight - hero.fightPower, hero.heroId.ToString());
            hero.fightPower = newFight;
            UpdateTotalAndMaxFightPowerGOP gop = new UpdateTotalAndMaxFightPowerGOP(hero, oldFight, newFight);
            gop.execute(playerData);
            return result = (GameOPResultCode)1;
        }
    }
}

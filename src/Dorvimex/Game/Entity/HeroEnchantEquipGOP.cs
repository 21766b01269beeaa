/*
 * Raises the enchant value of an item equipped on a hero by consuming material items. execute runs
 * once per instance; later calls return the stored result. Each material is deleted through its
 * own DeleteItemGOP while enchant points are summed, and deletes already done are rolled back if
 * one fails or the sum is zero. The points are then applied through changeEquipValue, the value is
 * capped at the level data's maximum, and the enchant-level gain goes to the mission controller.
 */
using System.Collections.Generic;

using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Entity
{
    public class HeroEnchantEquipGOP : GameOPBase
    {
        public int heroId;
        public int equipPos;
        public int totalEnchantPoint;
        public List<ItemDBEntity> materialList = new List<ItemDBEntity>();
        public EquipLevelExpData oldLevel = new EquipLevelExpData();
        public EquipLevelExpData newLevel = new EquipLevelExpData();
        public HeroEnchantEquipGOP(int heroId, int equipPos, List<ItemDBEntity> materialList)
        {
            this.heroId = heroId;
            this.equipPos = equipPos;
            this.materialList = materialList;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.EquipEnchantPage.ToString();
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
                if (!hero.equipItemDict.ContainsKey(equipPos))
                {
                    return result = (GameOPResultCode)(-3); // No Equip
                }
                ItemDBEntity equip = hero.equipItemDict[equipPos];
                // A negative value marks the slot as empty, so there is nothing to enchant.
                if (equip.enchantValue < 0)
                {
                    return result = (GameOPResultCode)(-5); // this equip is not enhanced
                }
                if(equip.enchantValue >= equip.enchantLevelData.getMaxEnchantValue)
                {
                    return result = (GameOPResultCode)(-23); //Enchant Value Exceed Equip's Maximum Enchant Vlaue
                }
                totalEnchantPoint = 0;
                List<DeleteItemGOP> doneGOP = new List<DeleteItemGOP>();

                GameOPResultCode doneGOPResult = GameOPResultCode.Success;
                // Materials are consumed in list order; the loop stops at the first delete that
                // does not return Success, keeping the successful ones in doneGOP for rollback.
                // Points per entry are enchantPoint times quantity, e.g. 3 copies at 10 points
                // plus 1 at 50 give 80.
                foreach (ItemDBEntity material in materialList)
                {
                    DeleteItemGOP gop = new DeleteItemGOP(material.itemId, material.quantity);
                    gop.execute(playerData);
                    if (gop.result == GameOPResultCode.Success)
                    {
                        doneGOP.Add(gop);
                        totalEnchantPoint += gop.targetItem.excelData.enchantPoint * material.quantity;
                    }
                    else
                    {
                        doneGOPResult = gop.result;
                        break;
                    }
                }
                // Only a stopping code ordered below Success undoes the deletes and is returned.
                if (doneGOPResult < GameOPResultCode.Success)
                {
                    foreach (DeleteItemGOP gop in doneGOP)
                    {
                        gop.rollback(playerData);
                    }
                    return result = doneGOPResult;
                }
                // Runs after the deletes, so they are rolled back when materials are worth zero
                // points.
                if (totalEnchantPoint <= 0)
                {
                    // An empty materialList also ends here, with nothing to roll back.
                    foreach (DeleteItemGOP gop in doneGOP)
                    {
                        gop.rollback(playerData);
                    }
                    return result = (GameOPResultCode)(-24); //Have no EnchantPoint to Add
                }

                // Captured before changeEquipValue so the level difference below reflects only
                // this op.
                oldLevel = equip.enchantLevelData;
                hero.changeEquipValue(playerData, equipPos, equip.enchantValue+totalEnchantPoint);
                // Re-read from the dictionary so the cap check works on the entry as it stands
                // after changeEquipValue.
                equip = hero.equipItemDict[equipPos];
                bool isFull = false;
                // Overflow is clamped: with a maximum of 100, a value of 90 plus 30 points becomes
                // 100 and the op returns 5 instead of 1; surplus points are not refunded.
                if (equip.enchantValue >= equip.enchantLevelData.getMaxEnchantValue)
                {
                    isFull = true;
                    equip.enchantValue = equip.enchantLevelData.getMaxEnchantValue;
                }
                newLevel = equip.enchantLevelData;
                // Counted in enchant levels, so a gain that crosses no level adds 0 to the
                // mission.
                int levelOffset = newLevel.level - oldLevel.level;
                playerData.missionController.addMissionCount(MissionRequireType.EnchantEquip, levelOffset);
                if(isFull)
                {
                    return result = (GameOPResultCode)5;
                }
                else
                {
                    return result = (GameOPResultCode)1;
                }
            }
            else
            {
                return result;
            }

        }
    }
}

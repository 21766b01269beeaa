/*
 * Rolls random attribute bonuses for one of a hero's enchant slots, paid with material items and,
 * when boosted, extra boost items. check confirms the hero exists and that every material, plus
 * every boost item when isBoost is set, is held in the needed quantity, storing any failure in
 * result. execute calls check, then draws ENCHANT_ROLL_COUNT distinct attributes from the table
 * row for this hero and enchant, rolls a value for each into addValue, and deletes the items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class HeroEnchantGop : GameOPBase
    {
        public int heroId;
        public int enchantId;
        public bool isBoost;
        public HeroDBEntity hero;
        public Dictionary<AttributeType, float> addValue = new Dictionary<AttributeType, float>();

        public HeroEnchantGop(int heroId, int enchantId, bool isBoost)
        {
            this.heroId = heroId;
            this.enchantId = enchantId;
            this.isBoost = isBoost;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        public GameOPResultCode check(PlayerData pd)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                if (!pd.isSubSystemAvalible(levelConstriantName))
                {
                    return result = (GameOPResultCode)(-139); // Currency level is not enough
                }
                if (!pd.heroDictionary.ContainsKey(heroId))
                {
                    return result = (GameOPResultCode)(-2); //HeroId error
                }
                HeroDBEntity hero = pd.heroDictionary[heroId];

                // Rows are keyed by heroId and enchantId joined by an underscore, e.g. hero 12
                // with enchant 3 reads row 12_3; execute builds the same key.
                string key = hero.heroId.ToString() + "_" + enchantId.ToString();
                HeroEnchantExcelEntity table = HeroEnchantExcelManager.Instance.GetDataByID(key);
                for (int i = 0; i < table.materialList.Count; i++)
				{
                    //是否有没拥有过的item
					if (!pd.itemDictionary.ContainsKey(table.materialList[i].itemId))
					{
                        return result = (GameOPResultCode)(-1); //Have not this item
					}
					//是否有目前拥有数量小于消耗的
					if (pd.itemDictionary[table.materialList[i].itemId].quantity < table.materialList[i].quantity)
					{
                        return result = (GameOPResultCode)(-1); ///Don't have this quantity of item
					}
				}
                // A boost shortage returns -330 rather than the -1 used for materials.
                if(isBoost)
                {
					for (int i = 0; i < table.boostList.Count; i++)
					{
						//是否有没拥有过的item
						if (!pd.itemDictionary.ContainsKey(table.boostList[i].itemId))
                        {
                            return result = (GameOPResultCode)(-330); //Have not this boost item
						}
						//是否有目前拥有数量小于消耗的
						if (pd.itemDictionary[table.boostList[i].itemId].quantity < table.boostList[i].quantity)
                        {
                            return result = (GameOPResultCode)(-330); ///Don't have this quantity of boost item
						}
					}
                }
			}
            return result == GameOPResultCode.NotExcute ? GameOPResultCode.Success : result;
        }
       

        public override GameOPResultCode execute(PlayerData playerData)
        {
            GameOPResultCode r = check(playerData);
            List<AttributeType> availableList = new List<AttributeType>();
            // Cleared on every call, so a failed execute leaves addValue empty.
            addValue.Clear();

			if (r == GameOPResultCode.Success)
			{
                System.Random rand = new System.Random();
                float boostRatio = 1;
                if(isBoost)
                {
                    boostRatio = GameDefinitions.Instance.ENCHANT_BOOST_RATIO;
                }
                HeroDBEntity hero =playerData.heroDictionary[heroId];
                string key = hero.heroId.ToString() + "_" + enchantId.ToString();
                HeroEnchantExcelEntity table = HeroEnchantExcelManager.Instance.GetDataByID(key);
                foreach (KeyValuePair<AttributeType, float> pair in table.enchantAttribute)
                {
                    availableList.Add(pair.Key);
                }

                // The hero must already hold an entry for enchantId; its stored per-attribute
                // addValue is zeroed before the new roll.
                foreach (KeyValuePair<AttributeType, EnchantDBEntity> pair in hero.enchantDic[enchantId].attributeDic)
                {
                    pair.Value.addValue = 0;
                }
                // Each pick is removed from availableList, so no attribute is rolled twice and
                // addValue.Add meets no duplicate key; ENCHANT_ROLL_COUNT must not exceed the
                // table's attribute count, or indexing the emptied list throws.
                for (int i = 0; i < GameDefinitions.Instance.ENCHANT_ROLL_COUNT; i++)
                {
                    int index = rand.Next(0, availableList.Count);
                    // The bounds scale the part of the table value above 1: for a table value of
                    // 1.2 with lower 0.5 and upper 1, the range is 0.1 to 0.2, and a draw of 0.25
                    // gives 0.125.
                    float loverBound = GameDefinitions.Instance.ENCHANT_ROLL_LOWER * (table.enchantAttribute[availableList[index]]- 1);
                    float upperBound = GameDefinitions.Instance.ENCHANT_ROLL_UPPER * (table.enchantAttribute[availableList[index]]- 1);
                    double value = rand.NextDouble();
                    // This local float hides the inherited result field inside the loop; the
                    // return below is outside it and sets the field. Rounding to 5 places happens
                    // before the boost, so a boosted value can carry more digits.
                    float result = (float)Math.Round(value * (upperBound - loverBound) + loverBound, 5);
                    result *= boostRatio;
                    addValue.Add(availableList[index], result);
                    availableList.RemoveAt(index);

                }

                // Deletes run after the roll and their codes are not read; check has already
                // confirmed the quantities.
                for (int i = 0; i < table.materialList.Count; i++)
                {
                    DeleteItemGOP material = new DeleteItemGOP(table.materialList[i].itemId, table.materialList[i].quantity);
                    material.execute(playerData);
                }
                if(isBoost && table.boostList != null)
                {
					for (int i = 0; i < table.boostList.Count; i++)
                    {
						DeleteItemGOP material = new DeleteItemGOP(table.boostList[i].itemId, table.boostList[i].quantity);
                        material.execute(playerData);
					}
                }
                return result = (GameOPResultCode)(1);
			}
			else
			{
                return result;
			}
        }
    }
}

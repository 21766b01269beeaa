/*
 * Settles the pending rolls of one enchant on a hero. For each attribute with a nonzero addValue,
 * the roll is either folded into param, clamped to 0 through cap minus 1, or discarded. In both
 * cases addValue returns to 0. The cap per attribute comes from the HeroEnchantExcelEntity whose
 * id joins the hero id and the enchant id.
 */
using Dorvimex.Core;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class ConfirmEnchantGOP : GameOPBase
    {
        public int heroId;
        public int enchantId;
    
        /// <summary>
        /// true keeps the pending addValue changes; false throws them away.
        /// </summary>
        public bool isApply;

        public ConfirmEnchantGOP(int heroId, int enchantId,bool isApply)
        {
            this.heroId = heroId;
            this.enchantId = enchantId;
            this.isApply=isApply;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        /// <summary>
        /// While result is still NotExcute, rejects a locked subsystem or a hero the player doesn't
        /// own.
        /// </summary>
        public GameOPResultCode check(PlayerData pd)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                if (pd.isSubSystemAvalible(this.levelConstriantName) == false)
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;

                if (!pd.heroDictionary.ContainsKey(heroId))
                    return result = GameOPResultCode.HeroNotFound;
            }
            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            GameOPResultCode code = check(playerData);

            if (code == GameOPResultCode.Success)
            {
                var hero = playerData.heroDictionary[heroId];
                // Example: hero 12, enchant 3 gives the id "12_3".
                string id = hero.heroId.ToString() + "_" + enchantId.ToString();
                HeroEnchantExcelEntity excelData = HeroEnchantExcelManager.Instance.GetDataByID(id);

                // Requires the hero to already hold an entry for enchantId in enchantDic.
                foreach (var p in hero.enchantDic[enchantId].attributeDic)
                {
                    if (p.Value.addValue != 0)
                    {
                        if (isApply)
                        {
                            // Clamp examples with cap 10: param 7 + 5 = 12 ≥ 9 gives 9; param 2 −
                            // 4 = −2 gives 0; param 4 + 3 = 7 stays 7.
                            if(p.Value.param+p.Value.addValue<0)
                            {
                                p.Value.param = 0;
                            }
                            else if(p.Value.param+p.Value.addValue>=excelData.enchantAttribute[p.Key]-1)
                            {
                                p.Value.param = excelData.enchantAttribute[p.Key]-1;
                            }
                            else
                                p.Value.param += p.Value.addValue;
                            // Clearing addValue after applying it keeps a repeat call from adding
                            // the same roll twice.
                            p.Value.addValue = 0;
                        }
                        else
                        {
                            p.Value.addValue = 0;
                        }
                    }
                }
                return result = GameOPResultCode.Success;
            }
            else return result;
        }
    }
}

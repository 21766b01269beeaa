/*
 * Checks whether a hero may unlock an enchant slot: the hero must exist, must not already have the
 * enchant in enchantDic, and the table row keyed by heroId and enchantId must report its unlock
 * requirements met. execute runs check and, on success, writes nothing but the result code 1.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class HeroEnchantUnlockGop : GameOPBase
    {
        public int heroId;
        public int enchantId;
        public HeroDBEntity hero;

        public HeroEnchantUnlockGop(int heroId, int enchantId)
        {
            this.heroId = heroId;
            this.enchantId = enchantId;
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
                if(hero.enchantDic.ContainsKey(enchantId))
                {
					return result = (GameOPResultCode)(-329); //Already Unlock Enchant
				}
                string key = hero.heroId.ToString() + "_" + enchantId.ToString();
                HeroEnchantExcelEntity table = HeroEnchantExcelManager.Instance.GetDataByID(key);
                bool isUnlock = table.checkUnlock(hero, pd);
                if (!isUnlock)
                {
                    return result = (GameOPResultCode)(-318); //Requirement not meet
                }
            }
            // Success is returned without being stored, so the checks run again until execute
            // records 1; a stored failure is returned unchanged.
            return result == GameOPResultCode.NotExcute ? GameOPResultCode.Success : result;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            GameOPResultCode r = check(playerData);            

			if (r == GameOPResultCode.Success)
			{
                return result = (GameOPResultCode)(1);
			}
			else
			{
                return result;
			}
        }
    }
}

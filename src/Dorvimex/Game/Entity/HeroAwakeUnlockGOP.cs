using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Validates and applies a one-step raise of a hero's awakening tier; check() can run alone and
    /// execute() reuses it.
    /// </summary>
    public class HeroAwakeUnlockGOP : GameOPBase
    {
        public int heroId;
        public HeroDBEntity hero;
        public int oldTier;
        public int newTier;

        public HeroAwakeUnlockGOP(int heroId)
        {
            this.heroId = heroId;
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
                    // Failure codes are stored in result, so a later check() on the same
                    // instance returns the same failure.
                    return result = (GameOPResultCode)(-139); // Currency level is not enough
                }
                if (!pd.heroDictionary.ContainsKey(heroId))
                {
                    return result = (GameOPResultCode)(-2); //HeroId error
                }
                HeroDBEntity hero = pd.heroDictionary[heroId];
                // Table key is "heroId_tier" for the tier being unlocked, e.g. hero 1005 at tier 2
                // looks up "1005_3".
                string awakenKey = hero.heroId.ToString() + "_" + (hero.awakenTier + 1).ToString();
                HeroAwakenExcelEntity heroAwakenEntity = HeroAwakenExcelManager.Instance.GetDataByID(awakenKey);
                // The row count for the hero is taken as the highest tier, so tiers are expected
                // to be numbered 1..count with no gaps; a hero with no rows has no tier to unlock.
                int maxTierId = HeroAwakenExcelManager.Instance.heroAwakenTable.ContainsKey(hero.heroId) ? HeroAwakenExcelManager.Instance.heroAwakenTable[hero.heroId].Count : 0;
                // This must come before checkUnlock, because past the last tier the lookup above
                // finds no row.
                if (hero.awakenTier >= maxTierId)
                {
                    return result = (GameOPResultCode)(-319); //Maximun awake tier
                }
                bool checkUnlock = heroAwakenEntity.checkUnlock(hero, pd);
                if (!checkUnlock)
                {
                    return result = (GameOPResultCode)(-318); //Requirement not meet
                }
            }
            return result == GameOPResultCode.NotExcute ? GameOPResultCode.Success : result;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            GameOPResultCode r = check(playerData);
            if (r == GameOPResultCode.Success)
            {
                // Rereads the hero because check() keeps it in a local; this field is what callers
                // read afterwards, along with oldTier and newTier.
                hero = playerData.heroDictionary[heroId];
				oldTier = hero.awakenTier;
                hero.awakenTier = hero.awakenTier + 1;
				newTier = hero.awakenTier;
                return result = (GameOPResultCode)1;
            }
            else
            {
                return result;
            }
        }
    }
}

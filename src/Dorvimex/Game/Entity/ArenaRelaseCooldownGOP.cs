/*
 * Lets a player pay diamonds to end the arena fight cooldown early. execute requires the arena
 * subsystem, a started arena and a cooldown that is still pending. It deducts the configured
 * diamond cost through DeleteItemGOP, and only after that deduction succeeds does it clear
 * arenaCooldown to DATETIME_MIN_VALUE.
 */
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class ArenaRelaseCooldownGOP : GameOPBase
    {
        /// <summary>
        /// execute fills priceItem with the diamond id and the cost, so callers can read what was
        /// charged.
        /// </summary>
        public ItemDBEntity priceItem = new ItemDBEntity();

        public ArenaRelaseCooldownGOP()
        {

        }

        public override string levelConstriantName
        {
            get { return SubSystemType.ArenaPage.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName)) return result = GameOPResultCode.PlayerLevelIsNotEnough;
                if (playerData.playerDBEntity.arenaExp < 0)
                    return result = GameOPResultCode.ArenaIsNotStartYet;

                System.TimeSpan span = playerData.getNextArenaFightCooldown();
                if (span.TotalSeconds <= 0)
                    return result = GameOPResultCode.ArenaFightIsNotOnCooldown;

                priceItem.itemId = GameDefinitions.Instance.ITEM_DIAMOND_ID;
                priceItem.quantity = GameDefinitions.Instance.ARENA_RELEASE_COOLDOWN_DIAMOND_COST;

                DeleteItemGOP deleteGop = new DeleteItemGOP(GameDefinitions.Instance.ITEM_DIAMOND_ID, GameDefinitions.Instance.ARENA_RELEASE_COOLDOWN_DIAMOND_COST);
                deleteGop.execute(playerData);
                // Any result at or below NotExcute counts as a failed deduction. It is passed on
                // unchanged and the cooldown stays in place.
                if (deleteGop.result <= GameOPResultCode.NotExcute)
                {
                    return result = deleteGop.result;
                }

                playerData.playerDBEntity.arenaCooldown = GameDefinitions.DATETIME_MIN_VALUE;
                return result = GameOPResultCode.Success;
            }
            return result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }
    }
}

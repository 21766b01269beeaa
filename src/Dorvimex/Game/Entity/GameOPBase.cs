/*
 * Base class for game operations. Each operation stores its outcome in result, and execute and
 * rollback return that same code. By default, execute records the player's key and succeeds, and
 * rollback is unsupported.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Entity
{
    public abstract class GameOPBase
    {
        public GameOPResultCode result;
        public int playerId;
        public GameOPBase()
        {

        }

        public virtual string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }
        public virtual GameOPResultCode execute(PlayerData playerData)
        {
            playerId = playerData.playerDBEntity.playerKey;
            return result = GameOPResultCode.Success;
        }
        public virtual GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotSupportRollback;
        }
    }

}

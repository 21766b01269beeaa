/*
 * Grants the tutorial's first-phase heroes and sets the leader. execute passes the NoConstraint
 * sub-system gate, runs one GainHeroGOP for hero id 1 and then one for 12, in list order, and
 * makes the first id the leader. rollback changes nothing and returns Success.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 匯入新第一階段的玩家資料
    /// </summary>
    public class ImportTutorial_Phase1_GOP : GameOPBase
    {
        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return result = GameOPResultCode.PlayerLevelIsNotEnough;
            }

            List<int> heroIds = new List<int>();
            heroIds.Add(1);
            heroIds.Add(12);

            for (int i = 0; i < heroIds.Count; i++)
            {
                GainHeroGOP gainHeroGOP = new GainHeroGOP(heroIds[i]);
                gainHeroGOP.execute(playerData);
            }

            // heroIds[0] is 1, the first hero granted above. The GainHeroGOP results are not
            // checked before this assignment.
            playerData.playerDBEntity.LeaderHeroId = heroIds[0];

            return result = GameOPResultCode.Success;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (result == GameOPResultCode.Success)
            {
            }
            return result = GameOPResultCode.Success;
        }
    }
}

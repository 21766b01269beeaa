/*
 * Turns a player's profile into the tutorial's starting profile as one game operation. execute
 * passes the NoConstraint sub-system gate, overwrites the profile fields, puts -1 in both arena
 * fields, and runs one GainItemGOP. rollback changes nothing and returns Success.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 匯入新手任務的玩家數據
    /// </summary>
    public class ImportTutorialDataGOP : GameOPBase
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
            GainItemGOP gainGoldGOP;

            //設定玩家資料成新手任務的內容
            playerData.playerDBEntity.nickname = GameDefinitions.Instance.DEFAULT_NICKNAME;
            playerData.playerDBEntity.picName = GameDefinitions.Instance.DEFAULT_PLAYER_PIC;
            playerData.playerDBEntity.frameName = "DefaultFrameName";
            // The chained assignment sets arenaBestRank to -1 first and then copies that same -1
            // into arenaExp.
            playerData.playerDBEntity.arenaExp = playerData.playerDBEntity.arenaBestRank = -1;

            // The GainItemGOP result is not read, so this operation reports Success whatever the
            // grant returns.
            gainGoldGOP = new GainItemGOP(2, 39, 0f);
            gainGoldGOP.execute(playerData);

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

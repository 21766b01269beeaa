/*
 * Sends a hero's fight power change to two leaderboards once per op. When the hero's power rose,
 * the rise is added to totalHeroFightPower and submitted as the TotalFightPower rank value. When
 * the new power beats the stored maxHeroFightPower, the hero's leaderboard data is stored and the
 * new power is submitted as MaxHeroFightPower.
 */
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 更新玩家总战力和最大战力
    /// </summary>
    public class UpdateTotalAndMaxFightPowerGOP : GameOPBase
    {
        /// <summary>
        /// The hero and its power before and after a change, all supplied by the caller and only
        /// read in execute.
        /// </summary>
        HeroDBEntity hero = null;
        int oldFightPower = 0;
        int newFightPower = 0;

        public UpdateTotalAndMaxFightPowerGOP(HeroDBEntity hero, int oldFightPower,int newFightPower)
        {
            this.hero = hero;
            this.oldFightPower = oldFightPower;
            this.newFightPower = newFightPower;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if(this.result == GameOPResultCode.NotExcute)
            {
                // Drops are not submitted. A total of 5,000 with a hero going from 800 to 900
                // submits 5,100.
                if(this.newFightPower > this.oldFightPower)
                {
                    int deltaFightPower = this.newFightPower - this.oldFightPower;
                    // totalHeroFightPower itself is not assigned here; only the computed sum goes
                    // to addOrModifyRankValue.
                    int newTotalFightPower = playerData.playerDBEntity.totalHeroFightPower + deltaFightPower;
                    playerData.addOrModifyRankValue(LeaderBoardType.TotalFightPower, newTotalFightPower);
                }
                  
                // Tested apart from the rise check above, comparing only against the stored
                // maximum.
                if(this.newFightPower > playerData.playerDBEntity.maxHeroFightPower)
                {
                    playerData.playerDBEntity.maxFightPowerHeroData = hero.getLeaderBoardData();
                    playerData.addOrModifyRankValue(LeaderBoardType.MaxHeroFightPower, this.newFightPower);
                }
                   
                this.result = GameOPResultCode.Success;
            }

            return this.result;
        }
    }
}

/*
 * Credits skill points regenerated over time, one point per VIP-defined interval, up to the VIP
 * maximum. execute compares the time since skillRefreshTime with the interval and adds the whole
 * intervals that fit under the cap. It moves skillRefreshTime forward by exactly the credited
 * intervals, so partial progress carries over.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class RefreshSkillPointGOP : GameOPBase
    {
        public RefreshSkillPointGOP()
        {
            
        }
        
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.HeroSkill.ToString();
            }     
        }  
        
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                VIPExcelEntity playerVipExcelData = playerData.playerDBEntity.VIPLevelData.vipExcelData;
                
                if (null == playerVipExcelData)
                {
                    return result = GameOPResultCode.VIPDataError;
                }
                
                int maxSkillPoint = playerVipExcelData.maxSkillPoint;
                int nowSkillPoint = playerData.playerDBEntity.skillPointQuota;
                DateTime skillPointRefreshTimeForPlayer = playerData.playerDBEntity.skillRefreshTime;
                DateTime now = playerData.synchronizedNowTime;
                TimeSpan spanTime = now.Subtract(skillPointRefreshTimeForPlayer);

                int spaceSkillPoint = maxSkillPoint - nowSkillPoint;
                // Whole intervals elapsed, rounded down: 700 seconds at a 300 second interval
                // gives 2.
                Int32 refreshCount = (Int32)Math.Floor( spanTime.TotalSeconds / playerVipExcelData.skillPointRefreshTime.TotalSeconds );
                int refreshPoint = Math.Min(spaceSkillPoint, refreshCount);
	        
                // Zero or less when the quota is already full or less than one interval has
                // passed.
                if (refreshPoint <= 0)
                {
                    return result = GameOPResultCode.SkillPointNoChange;
                }

                playerData.playerDBEntity.skillPointQuota += refreshPoint;
                
                // For example, max 10, quota 7 and three intervals elapsed: the quota hits 10 and
                // the clock resets to now, discarding any leftover time.
                if (playerData.playerDBEntity.skillPointQuota == maxSkillPoint)
                {
                    playerData.playerDBEntity.skillRefreshTime = playerData.synchronizedNowTime;
                    return result = GameOPResultCode.SuccessButFullSkillPoint;
                }

                // With quota 5, max 10, and 700 seconds at 300 per point, 2 points are added and
                // the clock advances 600 seconds, keeping 100 seconds toward the next point.
                playerData.playerDBEntity.skillRefreshTime = playerData.playerDBEntity.skillRefreshTime.AddSeconds(refreshPoint * playerVipExcelData.skillPointRefreshTime.TotalSeconds);
                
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

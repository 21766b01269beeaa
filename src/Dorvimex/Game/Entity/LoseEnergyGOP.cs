/*
 * Spends a fixed amount of energy and rejects the spend when the refreshed energy is below it.
 * RefreshEnergyGOP runs first so that recovery up to now counts toward the balance. If energy is
 * at or above the cap before spending, energyTime is set to now so that recovery after the spend
 * is timed from this moment. The result is cached until rollback resets it.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Game.Utilities;

    public class LoseEnergyGOP : GameOPBase
    {
        public int loseEnergy;
        public LoseEnergyGOP(int loseEnergy)
        {
            this.loseEnergy = loseEnergy;
        }
        /// <summary>
        /// 取得子系統等級限制的名稱
        /// 註:
        ///-此名稱對應於SubSystemType的列舉值
        /// </summary>
        /// <value> The name of the level constriant. </value>
        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        /// <summary>
        /// executeOperation most return result
        ///
        /// 必要條件executeOperation
        ///     依賴參數:
        ///         playerData,memberDBEntity,characterDBEntity
        ///     條件列表:
        ///         check()至少要是GeneralSuccessResult
        ///  ※只負責本頁級驗證使用；不負責細部及後續處理。
        /// </summary>
        /// <param name="playerData"> ProxyData類型，由其上層呼叫附帶 </param>
        /// <returns> Success，發生錯誤則回傳原因 </returns>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return this.result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                {
                    var refreshOp = new RefreshEnergyGOP();
                    refreshOp.execute(playerData);

                    // Equal energy is enough: 5 energy pays a cost of 5 and leaves 0.
                    if (playerData.playerDBEntity.currentEnergy < this.loseEnergy)
                    {
                        return this.result = GameOPResultCode.EnergyIsNotEnough;
                    }

                    var maximumEnergy = playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy;
                    // Checked before subtracting: time spent at full energy adds nothing, so
                    // recovery after this spend starts counting from now.
                    if (playerData.playerDBEntity.currentEnergy >= maximumEnergy)
                    {
                        playerData.playerDBEntity.energyTime = playerData.synchronizedNowTime;
                    }

                    playerData.playerDBEntity.currentEnergy -= this.loseEnergy;

                    return this.result = GameOPResultCode.Success;
                }
            }
            return this.result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Only resets the cached result; the spent energy is not returned.
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}

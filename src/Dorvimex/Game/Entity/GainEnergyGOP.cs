/*
 * Adds a fixed amount of energy to the player after first bringing the stored energy up to date
 * with RefreshEnergyGOP. No cap is applied to the sum, and reaching or passing the maximum resets
 * energyTime to now. The result is cached until rollback resets it.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Game.Utilities;

    public class GainEnergyGOP : GameOPBase
    {
        /// <summary>
        /// Amount added as given, with no check on its sign or size.
        /// </summary>
        public int gainEnergy;
        public GainEnergyGOP(int gainEnergy)
        {
            this.gainEnergy = gainEnergy;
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
                var refreshOp = new RefreshEnergyGOP();
                // Refreshing first applies recovery up to now, so the gain is added to the current
                // value rather than a stale one.
                refreshOp.execute(playerData);
                playerData.playerDBEntity.currentEnergy += this.gainEnergy;
                var maximumEnergy = playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy;
                // At or above the cap, recovery stops, so the timer restarts at now: with a
                // maximum of 50, 45 plus 10 gives 55 and energyTime becomes now.
                if (playerData.playerDBEntity.currentEnergy >= maximumEnergy)
                {
                    playerData.playerDBEntity.energyTime = playerData.synchronizedNowTime;
                }
                this.result = GameOPResultCode.Success;
            }

            return this.result;

        }


        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}

/*
 * Creates the player record for a server and fills in its starting values. execute builds the
 * entity through the factory from playerData.memberDBEntity, so the member must exist first. It
 * then sets the nickname, full energy, first-day timestamps and default decorations, and keeps the
 * entity in newData. Other operations here read these values, such as energyTime for energy
 * recovery and playerFunctionTime for daily resets.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Game.Factory;
    using Dorvimex.Game.Utilities;
    using UnityEngine;

    public class CreatePlayerGOP : GameOPBase
    {
        public int memberId;
        public int serverId;
        public PlayerDBEntity newData;

        public CreatePlayerGOP(int memberId, int serverId)
        {
            this.memberId = memberId;
            this.serverId = serverId;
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
                playerData.playerDBEntity
                    = DataFactoryBase.Instance.createPlayer(playerData, playerData.memberDBEntity);
                playerData.playerDBEntity.serverId = this.serverId;
                playerData.playerDBEntity.nickname = GameDefinitions.Instance.DEFAULT_NICKNAME;
                playerData.playerDBEntity.exp = 0;
                // Starts at the level's maximum energy with energyTime set to now, so no recovery
                // is pending.
                playerData.playerDBEntity.currentEnergy = playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy;
                playerData.playerDBEntity.energyTime = playerData.synchronizedNowTime;
                playerData.playerDBEntity.hasFirstPayment = true;
                // Set one day back so that the first daily-reset check spans a full day and can
                // find a refresh event.
                playerData.playerDBEntity.playerFunctionTime = playerData.synchronizedNowTime.AddDays(-1);
                playerData.playerDBEntity.changeNickNameCount = 0;
                playerData.playerDBEntity.dailyBonusCount = 1;
                // Takes the first entry of each decoration type, so neither list may be empty.
                playerData.playerDBEntity.decorationBackground = DecorationExcelManager.Instance.getListByType(DecorationType.Main_BG)[0].id;
                playerData.playerDBEntity.decorationCharacter = DecorationExcelManager.Instance.getListByType(DecorationType.Main_Char)[0].id;
                // Uses the local machine clock, not synchronizedNowTime.
                playerData.playerDBEntity.registerTime = System.DateTime.Now;
                playerData.playerDBEntity.legacyCode = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
                playerData.playerDBEntity.LeaderHeroId = 1;
                // newData is the same object placed in playerData.
                this.newData = playerData.playerDBEntity;
                return this.result = GameOPResultCode.Success;
            }

            return this.result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.Success)
            {
            }

            // Only the cached result is reset; the created player stays in playerData.
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}

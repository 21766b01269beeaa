/*
 * Changes the player's portrait picture and frame together. execute checks the subsystem gate and
 * saves the current picture and frame names. It rejects the request if either new name is null or
 * empty, and otherwise writes both. The saved names let rollback restore them after a successful
 * run, and the result is cached until rollback resets it.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Game.Utilities;

    public class ChangePlayerPicGOP : GameOPBase
    {
        /// <summary>
        /// Both new names are required; if either is missing, the whole change is rejected.
        /// </summary>
        public string newPicName = string.Empty;
        public string newFrameName = string.Empty;
        /// <summary>
        /// Filled only after the subsystem check passes; rollback writes them back.
        /// </summary>
        public string oldPicName = string.Empty;
        public string oldFrameName = string.Empty;

        public ChangePlayerPicGOP(string newPicName, string frameName)
        {
            this.newPicName = newPicName;
            this.newFrameName = frameName;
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

                this.oldPicName = playerData.playerDBEntity.picName;
                this.oldFrameName = playerData.playerDBEntity.frameName;

                // Both values are validated before either is written, so the picture and frame
                // never change separately.
                if (this.newPicName == null || this.newPicName == string.Empty ||
                    this.newFrameName == null || this.newFrameName == string.Empty)
                {
                    return this.result = GameOPResultCode.NoNicknameOrPicNameData;
                }

                playerData.playerDBEntity.picName = this.newPicName;
                playerData.playerDBEntity.frameName = this.newFrameName;

                return this.result = GameOPResultCode.Success;
            }

            return this.result;
        }

        /// <summary>
        /// Writes the old names back after a change that was made, then resets to NotExcute.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Only a successful run changed the player data, so only then are the saved names
            // written back; on failure the cache is just reset.
            if (this.result == GameOPResultCode.Success)
            {
                playerData.playerDBEntity.picName = this.oldPicName;
                playerData.playerDBEntity.frameName = this.oldFrameName;
            }
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}

/*
 * Renames the player after a series of checks made in order: the subsystem gate, a non-empty new
 * name, no spaces in it, and a rename counter exactly one above the stored count. The first rename
 * is free; later ones remove a fixed diamond cost through DeleteItemGOP before the name and
 * counter are written. The result is cached, so repeated execute calls return it without charging
 * again, and rollback only resets that cache.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Game.Utilities;

    public class ChangeNickNameGOP : GameOPBase
    {
        /// <summary>
        /// Expected new value of the player's rename counter; it must equal the stored count plus
        /// one.
        /// </summary>
        public int changeNickNameCount;
        /// <summary>
        /// Nickname before this change, captured at the start of execute.
        /// </summary>
        public string oldNickName = string.Empty;
        /// <summary>
        /// Records the diamonds charged; it stays an empty entity when the rename is free.
        /// </summary>
        public ItemDBEntity costItem = new ItemDBEntity();
        public string newNickName = string.Empty;

        public ChangeNickNameGOP(string newNickName, int changeNickNameCount)
        {
            this.newNickName = newNickName;
            this.changeNickNameCount = changeNickNameCount;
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
                // Captured before any check, so it is set even when execute fails.
                this.oldNickName = playerData.playerDBEntity.nickname;

                if (!playerData.isSubSystemAvalible(this.levelConstriantName))
                {
                    return this.result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                if (!(this.newNickName != null && this.newNickName != string.Empty))
                {
                    return this.result = GameOPResultCode.NewNicknameIsEmpty;
                }

                // A space anywhere in the name, not only at the ends, rejects it.
                if (this.newNickName.Contains(" "))
                {
                    return this.result = GameOPResultCode.NicknameInvalidInput;
                }

                // Only the next count is accepted: with a stored count of 2, only a request
                // carrying 3 passes.
                if (!(playerData.playerDBEntity.changeNickNameCount + 1 == this.changeNickNameCount))
                {
                    return this.result = GameOPResultCode.ChangeNickNameCountNotMatch;
                }

                // 如果是第一次改名字，計費為0
                if (playerData.playerDBEntity.changeNickNameCount == 0)
                {
                }
                else
                {
                    // Renames after the first are charged; deletability is checked first so that
                    // no diamonds are removed on a failure, and only then are they deleted.
                    var deleteItem = new DeleteItemGOP(
                            GameDefinitions.Instance.ITEM_DIAMOND_ID,
                            GameDefinitions.Instance.CHANGE_NICKNAME_DIAMOND_COST);

                    var checkResult = deleteItem.checkDeletable(playerData);
                    if (!checkResult.IsGeneralSuccsess())
                    {
                        return this.result = checkResult;
                    }
                    deleteItem.execute(playerData);

                    this.costItem = new ItemDBEntity(
                        GameDefinitions.Instance.ITEM_DIAMOND_ID, 
                        GameDefinitions.Instance.CHANGE_NICKNAME_DIAMOND_COST, 
                        0);
                }

                // The counter and name are written only after any charge has succeeded.
                playerData.playerDBEntity.changeNickNameCount = this.changeNickNameCount;
                playerData.playerDBEntity.nickname = this.newNickName;

                return this.result = GameOPResultCode.Success;
            }

            return this.result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.NotExcute;
        }
    }
}

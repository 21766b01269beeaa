/*
 * Creates the account-level member record for a new login. execute gets a fresh MemberDBEntity
 * from the factory, stores it as playerData.memberDBEntity, fills in the login fields from the
 * constructor, and keeps it in newData for the caller. CreatePlayerGOP reads
 * playerData.memberDBEntity, so this operation must run before it.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Game.Factory;
    using Dorvimex.Game.Utilities;

    public class CreateMemberGOP : GameOPBase
    {
        /// <summary>
        /// Copied onto the new member record in execute.
        /// </summary>
        public string fromType = string.Empty;
        public string machineCode = string.Empty;
        /// <summary>
        /// The created member, the same object placed in playerData; it is null until a successful
        /// execute.
        /// </summary>
        public MemberDBEntity newData;
        public bool isQuickLogin;

        public CreateMemberGOP(
            bool isQuickLogin,
            string fromType,
            string machineCode)
        {
            this.isQuickLogin = isQuickLogin;
            this.fromType = fromType;
            this.machineCode = machineCode;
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
        ///
        /// 必要條件executeOperation
        ///     依賴參數:
        ///         playerData,memberDBEntity,characterDBEntity
        ///     條件列表:
        ///         check()至少要是GeneralSuccessResult
        ///  ※只負責本頁級驗證使用；不負責細部及後續處理。
        /// </summary>
        /// <returns> Success，發生錯誤則回傳原因 </returns>
        /// <param name="playerData"> ProxyData類型，由其上層呼叫附帶 </param>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (this.result == GameOPResultCode.NotExcute)
            {
                // Any member already in playerData is replaced.
                playerData.memberDBEntity = DataFactoryBase.Instance.createMember(playerData);
                playerData.memberDBEntity.isQuickLogin = this.isQuickLogin;
                playerData.memberDBEntity.machineCode = this.machineCode;
                playerData.memberDBEntity.fromType = this.fromType;

                this.newData = playerData.memberDBEntity;

                return this.result = GameOPResultCode.Success;
            }

            return this.result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Uses the base class rollback; nothing here removes the created member.
            return base.rollback(playerData);
        }
    }
}

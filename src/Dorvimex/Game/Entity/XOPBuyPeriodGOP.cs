/*
 * Applies the timed-period part of a gift purchase to the player's period record. check looks up
 * the gift and reads its additionalPeriodBonus as three strings: period name, count and days. It
 * then loads that name's PeriodBonusExcelEntity and any existing PeriodBonusDBEntity in
 * periodBonusTable, and applies the rebuy rule. check fills fields that execute reads, and execute
 * calls check itself. For Strengthen periods, execute then creates the record if needed, sets its
 * count, and extends its days or makes them permanent.
 */
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 時間商品購買
    /// <para>
    /// 1. 檢查該商品是否可以購買
    /// 2. 若購買則只增加天數與數量，雖然該商品會有獎勵，但獎勵不會在此發放，仍需仰賴登陸時自行發放
    /// </para>
    /// </summary>
    public class XOPBuyPeriodGOP : GameOPBase
    {
        public int giftExcelId;
        public GiftExcelEntity giftExcel;
        public PeriodBonusExcelEntity periodExcel;
        /// <summary>
        /// Stays null when the player has no record under periodName. execute then creates one
        /// through the factory.
        /// </summary>
        public PeriodBonusDBEntity dbEntiy;
        public int counts;
        public int days;
        /// <summary>
        /// Stays empty unless the gift carries a three-part period entry.
        /// </summary>
        public string periodName = string.Empty;
        
        public XOPBuyPeriodGOP(int giftExcelId)
        {
            this.giftExcelId = giftExcelId;
        }


        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public GameOPResultCode check(PlayerData playerData)
        {
            //在禮包表查找/在週期商口表查找
            giftExcel = GiftExcelManager.Instance.GetDataByID(giftExcelId);

            if (giftExcel == null)
            {
                return GameOPResultCode.SystemError;
            }
            // Any other element count, including zero, means the gift has no period part. check
            // then returns SuccessButNoPeriod without reading anything further.
            if (giftExcel.additionalPeriodBonus.Count == 3)
            {
                // int.Parse throws on count or day text that is not a number. The catch turns
                // that, and any other exception in this block, into SystemError.
                try
                {
                    periodName = giftExcel.additionalPeriodBonus[0];
                    counts = int.Parse(giftExcel.additionalPeriodBonus[1]);
                    days = int.Parse(giftExcel.additionalPeriodBonus[2]);
                    periodExcel = DataWithIDManager<PeriodBonusExcelEntity, string>.Instance.GetDataByID(periodName);


                    if (periodExcel == null)
                    {
                        return GameOPResultCode.SystemError;
                    }

                    // 在玩家週期商品表檢查，是否有買過
                    if (playerData.periodBonusTable.ContainsKey(periodName))
                    {
                        dbEntiy = playerData.periodBonusTable[periodName];
                    }

                    // Only Strengthen is handled. Any other rule type skips the switch and reaches
                    // the final Success, and execute then applies nothing because it requires
                    // Strengthen.
                    switch (periodExcel.rebuyRuleType)
                    {
                        // 可多次購買型的時間商品
                        case PeriodRebuyRuleType.Strengthen:
                            if (dbEntiy != null)
                            {
                                // An avalibleDays of -1 marks a permanent period, so its owner
                                // cannot buy it again.
                                if (dbEntiy.avalibleDays == -1)
                                {
                                    return GameOPResultCode.CannotBuyPeriod;
                                }

                                // A timed rebuy is refused while currentDays is below
                                // avalibleDays. With currentDays 10, avalibleDays 30 and days 30,
                                // the result is CannotBuyPeriod. A days value of -1 skips this
                                // test, so the same record with days -1 returns Success.
                                if (dbEntiy.currentDays < dbEntiy.avalibleDays &&
                                    days != -1)
                                {
                                    return GameOPResultCode.CannotBuyPeriod;
                                }
                            }
                            return GameOPResultCode.Success;
                    }
                }
                catch (Exception)
                {
                    return GameOPResultCode.SystemError;
                }
            }
            else
            {
                return GameOPResultCode.SuccessButNoPeriod;
            }
            return GameOPResultCode.Success;
        }


        /// <summary>
        /// 購買時間商品
        /// </summary>
        /// <param name="playerData"></param>
        /// <returns></returns>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            // periodExcel is non-null here: every code other than the two excluded ones is
            // returned only after periodExcel has been looked up and found.
            if (result != GameOPResultCode.SuccessButNoPeriod && result != GameOPResultCode.SystemError && periodExcel.rebuyRuleType == PeriodRebuyRuleType.Strengthen)
            {
                if (dbEntiy == null)
                {
                    dbEntiy = DataFactoryBase.Instance.createPeriodBonusDBEntity(playerData, periodExcel.id);
                }
                // count is overwritten with the gift's value, not added to.
                dbEntiy.count = counts;
                if (days == -1)
                {
                    dbEntiy.avalibleDays = -1;
                }
                else
                {
                    // Days accumulate: a record with 20 available days bought with days 30 ends at
                    // 50. A newly created record starts from whatever the factory set.
                    dbEntiy.avalibleDays += days;
                }
            }

            // Returns check's code unchanged, so callers see SuccessButNoPeriod when the gift has
            // no period part.
            return result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return GameOPResultCode.Success;

        }
    }
}

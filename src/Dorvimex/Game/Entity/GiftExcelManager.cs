/*
 * Indexes the gift table rows that are paid with cash by their cash payment id, so a cash purchase
 * id can be mapped back to its gift. The lookup table is filled only after the base load succeeds,
 * and a lookup that misses returns null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using ProtoBuf;


using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    public class GiftExcelManager : DataWithIDManager<GiftExcelEntity, int>
    {
        public static GiftExcelManager Instance = new GiftExcelManager();

        public Dictionary<string, GiftExcelEntity> cashPaymentTable = new Dictionary<string, GiftExcelEntity>();

        /// <summary>
        /// Indexing runs only when the base load reports success. If two CashPaid rows share a
        /// cashPaymentId, the later one in m_list replaces the earlier one.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool result = base.Init(forceInit);
            if (result)
            {
                foreach (GiftExcelEntity entity in m_list)
                {
                    if (entity.priceType == Utilities.GiftPaymentType.CashPaid)
                    {
                        cashPaymentTable[entity.cashPaymentId] = entity;
                    }
                }
            }
            return result;
        }

        public GiftExcelEntity getGiftByCashPaidId(string id)
        {
            if (cashPaymentTable.ContainsKey(id))
            {
                return cashPaymentTable[id];
            }
            return null;
        }
    }
}

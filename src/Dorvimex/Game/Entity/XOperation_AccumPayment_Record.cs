/*
 * A per-player accumulated payment record, stored in table xo_record_accumPayment and serialized
 * with protobuf. accuMainId links it to a main config row that is fetched lazily.
 * maxBonusShouldGet compares totalPayment with each sub-tier threshold of that row to find the
 * tier reached.
 */
using Dorvimex.Core.Data;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.XOperation;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 累積儲值
    /// </summary>
    [Table("xo_record_accumPayment")]
    [ProtoContract]
    public class XOperation_AccumPayment_Record 
    {
        public XOperation_AccumPayment_Record()
        {

        }

        /// <summary>
        /// This cache is filled on the first read of excelData. If the lookup returned null, the
        /// next read tries again.
        /// </summary>
        AccumPaymentMainExcelEntity _excelData = null;

        [System.ComponentModel.DataAnnotations.Key]
        [ProtoMember(10)]
        public int key { get; set; }
        [ProtoMember(20)]
        public int playerKey { get; set; }
        [ProtoMember(25)]
        public int xopKey { get; set; }
        [ProtoMember(30)]
        public int accuMainId { get; set; }
        [ProtoMember(40)]
        public int totalPayment { get; set; }
        [ProtoMember(50)]
        public int aquireSubId { get; set; }
        [ProtoMember(60)]
        public DateTime updateTime { get; set; }
        [ProtoMember(70)]
        public bool isWorking { get; set; }

        public AccumPaymentMainExcelEntity excelData
        {
            get
            {
                if(this._excelData == null)
                {
                    // The lookup goes through the shared manager instance for
                    // AccumPaymentMainExcelEntity keyed by int.
                    this._excelData = DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetDataByID(this.accuMainId);
                }
                return this._excelData;
            }
        }

        /// <summary>
        /// It keeps the key of the last subExcels entry whose threshold is met, so the result
        /// follows the enumeration order. For example, thresholds 100, 500 and 1000 with a total of
        /// 600 give the key of the 500 tier. It returns 0 when no threshold is met or excelData is
        /// null.
        /// </summary>
        public int maxBonusShouldGet{
            get
            {
                var bonusId = 0;
                if (this.excelData != null)
                {
                    foreach (var kvp in this.excelData.subExcels)
                    {
                        if (this.totalPayment >= kvp.Value.totalPayment)
                        {
                            bonusId = kvp.Key;
                        }
                    }
                }

                return bonusId;
            }
        }
    }
}

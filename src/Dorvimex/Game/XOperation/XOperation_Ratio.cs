/*
 * Ratio records hold one ratio of a given activity function type per operation, because the
 * operation key is both the table key and the ID. Their manager adds no index beyond the base
 * table, so lookups go through the base by xOp_key.
 */
using UnityEngine;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_ratio")]
    [global::ProtoBuf.ProtoContract]
    public class XOperation_Ratio : DateTimeEventDataWithID<int>
    {
        public override int ID
        {
            get
            {
                return xOp_key;
            }
        }

        [global::ProtoBuf.ProtoMember(10), Key]   public int xOp_key { get; set; }
        [global::ProtoBuf.ProtoMember(20), Required] public Game.Utilities.ActivityFunctionType ratioType { get; set; }
        [global::ProtoBuf.ProtoMember(30), Required]  public float ratio { get; set; }
    }

    public class XOperation_RatioManager : DataWithIDManager<XOperation_Ratio, int>
    {
        public XOperation_RatioManager() { }
    }
}

/*
 * Rival-round records belong to a rival season and carry a round excel id, a time-judger string, a
 * last update time, a final flag and a victory base point. rivalExcel is looked up on every read
 * from the string-keyed excel manager. roundTimeJudger is converted from strRoundTimeJudger once
 * and then cached.
 */
using UnityEngine;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    [global::ProtoBuf.ProtoContract]
    [Table("xo_extend_rival_round")]
    public class XOperation_RivalRound : DateTimeEventDataWithID<int>
    {
        public override int ID
        {
            get
            {
                return key;
            }
        }
        [global::ProtoBuf.ProtoMember(10), Key]
        public int key { get; set; }

        [global::ProtoBuf.ProtoMember(15)]
        [ForeignKey("rivalSeason_key")]
        public XOperation_RivalSeason rivalSeason { get; set; }
        [global::ProtoBuf.ProtoMember(20), Required]  public int rivalSeason_key { get; set; }

        [global::ProtoBuf.ProtoMember(30),Required, StringLength(1000)]  public string rivalRoundExcelId { get; set; }
        [NotMapped]
        public XopRivalRoundExcelEntity rivalExcel
        {
            get
            {
                // The result is not cached, so each read repeats the lookup and a changed
                // rivalRoundExcelId takes effect at once.
                return DataWithIDManager<XopRivalRoundExcelEntity, string>.Instance.GetDataByID(rivalRoundExcelId);
            }
        }


        [global::ProtoBuf.ProtoMember(40), Required, StringLength(1000)] public string strRoundTimeJudger { get; set; }
        [NotMapped]
        private DateTimeJudger _roundTimeJudger;
        [NotMapped]
        public DateTimeJudger roundTimeJudger
        {
            get{
                // The conversion runs on first read; a null result from DateTimeJudger.convert is
                // not cached, so the next read tries again.
                if(null == _roundTimeJudger)
                {
                    _roundTimeJudger = DateTimeJudger.convert(strRoundTimeJudger);
                }
                return _roundTimeJudger;
            }
        }

        [global::ProtoBuf.ProtoMember(50),Required]  public System.DateTime lastUpdateTime { get; set; }
        [global::ProtoBuf.ProtoMember(60),Required]  public bool isFinal { get; set; }
        [global::ProtoBuf.ProtoMember(70),Required]  public float victoryBasePoint { get; set; }



    }
    
}

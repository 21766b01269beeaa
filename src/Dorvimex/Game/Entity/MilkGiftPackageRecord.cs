/*
 * Maps one milk gift package offered to a player: its sequence counter, creation time, payment id,
 * the reason it was selected and how many times it has been bought; its items live in
 * MilkGiftItemRecord rows that point back through packageKey. Only sequenceCounter, paymentid,
 * selectReason and alreadyBuyCount are serialized, while key, playerKey and createTime stay in the
 * database.
 */
using UnityEngine;
using System;
using Dorvimex.Core.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("milk_gift_package_record")]
    public class MilkGiftPackageRecord
    {
       /// <summary>
       /// Neither mapped nor serialized, so it is 0 on every instance loaded from the database or
       /// decoded.
       /// </summary>
       [NotMapped]
       public  int xopTempKey = 0;
        public MilkGiftPackageRecord()
        {

        }
        [Key]
        public int key
        {
            get;
            set;
        }
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey
        {
            get;
            set;
        }
        [Required]
        [ProtoMember(10)]
        public int sequenceCounter
        {
            get;
            set;
        }
        [Required]
        public DateTime createTime
        {
            get;
            set;
        }
        [ProtoMember(20)]
        [Required]
        public string paymentid
        {
            get;
            set;
        }
        [ProtoMember(30)]
        [Required]
        public MilkSelectReason selectReason
        {
            get;
            set;
        }
        [ProtoMember(40)]
        [Required]
        public int alreadyBuyCount
        {
            get;set;
        }

        public override string ToString()
        {
           // Joins counter, payment id and the enum name with commas, giving for example
           // 5,abc,Name.
           return string.Format("{0},{1},{2}", this.sequenceCounter, this.paymentid,this.selectReason.ToString());
        }
    }
}

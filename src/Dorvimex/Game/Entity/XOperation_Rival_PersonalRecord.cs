/*
 * A per-player record of one cross-server rival round, stored in xo_record_rival_person. It links
 * the round, the player and the guild by foreign keys and keeps the hero involved as a serialized
 * string. heroData converts between that string and a HeroDBEntity.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.XOperation;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 跨服争霸 (挑战伙伴) 個人紀錄
    /// </summary>
    [Table("xo_record_rival_person")]
    [ProtoContract]
    public class XOperation_Rival_PersonalRecord 
    {
        public XOperation_Rival_PersonalRecord()
        {

        }
        
        //key
        [Required]
        [System.ComponentModel.DataAnnotations.Key]
        public int key { get; set; }

        /// <summary>
        /// Navigation properties here have no ProtoMember, so only their key values travel in
        /// protobuf.
        /// </summary>
        [ForeignKey("rivalRoundKey")]
        public XOperation_RivalRound rivalRound { get; set;}
        [ProtoMember(10)]
        [Required]
        public int rivalRoundKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        [ProtoMember(15)]
        [Required]
        public int playerKey { get; set; }

        [ForeignKey("guildKey")]
        public GuildDBEntity guild { get; set; }
        [ProtoMember(20)]
        [Required]
        public int? guildKey { get; set; }

        [ProtoMember(40)]
        [Required]
        public string involveHeroDataString { get; set; }

        /// <summary>
        /// It is NotMapped, so it adds no column. Every read deserializes a new object, so edits to
        /// it are kept only if it is assigned back through the setter. Any deserialization
        /// exception yields null.
        /// </summary>
        [NotMapped]
        public HeroDBEntity heroData {
            get {
                try
                {
                    return OperationBase.Deserialize<HeroDBEntity>(involveHeroDataString);
                }
                catch (Exception exc) 
                {
                    return null;
                }
            } 
            set {
                // Assigning replaces the stored string, and that string is what the database and
                // protobuf keep.
                involveHeroDataString = OperationBase.Serialize<HeroDBEntity>(value);
            }
        }
    }
}

/*
 * Maps a player's personal milk gift state, a sequence counter and the time of its next update,
 * linked to the player through playerKey; only those two values are serialized, while key and
 * playerKey stay in the database.
 */
using System;
using Dorvimex.Core.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("milk_gift_personal_record")]
    public class MilkGiftPersonalRecordDBEntity
    {
        public MilkGiftPersonalRecordDBEntity()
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
        [ProtoMember(20)]
        [Required]
        public DateTime nextUpdateTime
        {
            get;
            set;
        }
        
    }
}

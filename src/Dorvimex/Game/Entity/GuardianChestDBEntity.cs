/*
 * Maps a player's chest state for one chest group to the guardian_chest table and to protobuf: the
 * current count and the time of the previous charge, linked to the player by playerKey.
 */
using System;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dorvimex.Game.Utilities;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("guardian_chest")]
    public class GuardianChestDBEntity
    {
        
        [Key]
        public int chestKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [ProtoMember(20)]
        [Required]
        public int chestGroupId { get; set; }

        [ProtoMember(30)]
        [Required]
        public int currentCount { get; set; }

        [ProtoMember(40)]
        [Required]
        public DateTime previousChargeTime { get; set; }
    }
}

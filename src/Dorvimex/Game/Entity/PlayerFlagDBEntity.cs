/*
 * Records one named flag per row of the "player_flag" table, with the time it was recorded. Each
 * row is linked to its owner through playerKey and the PlayerDBEntity navigation property and
 * serializes with protobuf-net by tag number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;


namespace Dorvimex.Game.Entity
{
    [Table("player_flag")]
    [ProtoContract]
    public class PlayerFlagDBEntity
    {
        public PlayerFlagDBEntity()
    	{
    	}
    
        [Key]
        [ProtoMember(10)]
        public int playerFlagKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity playerDBEntity { get; set; }
        [ProtoMember(20)]
        [Required]
        public int playerKey { get; set; }
        /// <summary>
        /// playerFlagId is a required string of at most 50 characters; recordTime is a non-nullable
        /// DateTime, so an unset value is DateTime.MinValue.
        /// </summary>
        [Required]
        [ProtoMember(30)]
        [StringLength(50)]
        public string playerFlagId { get; set; }
        [ProtoMember(40)]
        public DateTime recordTime { get; set; }
    }
}

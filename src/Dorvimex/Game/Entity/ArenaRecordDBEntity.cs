/*
 * Maps one arena battle to the arena_record table and to protobuf, keyed by arenaKey. It links the
 * attacker and defender players through their foreign keys. The partial player data is carried in
 * protobuf but is not stored in the table.
 */
using System;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [Table("arena_record")]
	[ProtoContract]
    public class ArenaRecordDBEntity : IComparable<ArenaRecordDBEntity>
    {

		[NotMapped]
		[ProtoMember(70)]
		public PlayerPartialData attackerPartialData;

		[NotMapped]
		[ProtoMember(80)]
		public PlayerPartialData defenderPartialData;

        [Key]
        public int arenaKey { get; set; }

        [ForeignKey("attackerKey")]
        public PlayerDBEntity attacker { get; set; }
		[ProtoMember(10)]
        public int attackerKey { get; set; }

        
        [ForeignKey("defenderKey")]
        public PlayerDBEntity defender { get; set; }
		[ProtoMember(20)]
        public int defenderKey { get; set; }

        // 進攻者是否獲勝
        [Required]
        [ProtoMember(30)]
        public bool winnerIsAttacker { get; set; }

        /// <summary>
        /// Attacker's value before the fight; comparing it with the after value at tag 45 gives the
        /// change.
        /// </summary>
        [Required]
        [ProtoMember(40)]
        public int attackerBeforeArenaExp { get; set; }

        // 進攻者在戰鬥之後的仇恨值
        [Required]
        [ProtoMember(45)]
        public int attackerAfterArenaExp { get; set; }

        // 被進攻者戰鬥前的仇恨值
        [Required]
        [ProtoMember(50)]
        public int defenderBeforeArenaExp { get; set; }
        
        // 被進攻者在戰鬥之後的仇恨值
        [ProtoMember(55)]
        [Required]
        public int defenderAfterArenaExp { get; set; }

        [ProtoMember(60)]
        [Required]
        public DateTime datetime { get; set; }

        /// <summary>
        /// Orders records by datetime, earliest first, so sorting a list gives the battle history
        /// in time order; other must not be null.
        /// </summary>
        public int CompareTo(ArenaRecordDBEntity other)
        {
            return this.datetime.CompareTo(other.datetime);
        }
    }
}

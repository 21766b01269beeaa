/*
 * Maps the log_hero_equip table, with one row per item put on a hero. Each row holds who equipped
 * it, the operation counter, the time, the hero and its rank, the slot and the item id. The
 * member, player, server and heroId columns are indexed, so a single hero's history can be read
 * without scanning.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One row per item equipped on a hero: the hero, its rank then, the slot and the item.
    /// </summary>
    [Table("log_hero_equip")]
    public class LogHeroEquipDBEntity
    {
        public LogHeroEquipDBEntity()
        {
        }

        [Key]
        public int logHeroEquipKey { get; set; }

        [Required]
        public long operationCounter { get; set; }

        [Required]
        [Index("memberKey")]
        public int memberKey { get; set; }

        [Required]
        [Index("playerKey")]
        public int playerKey { get; set; }

        [Required]
        [Index("serverId")]
        public int serverId { get; set; }

        [Required]
        public DateTime logTime { get; set; }

        [Required]
        [Index("heroId")]
        public int heroId { get; set; }

        /// <summary>
        /// Stored as a value, so it keeps the rank the hero had when the row was written, even
        /// after later rank ups.
        /// </summary>
        [Required]
        public int heroRank { get; set; }

        [Required]
        public int equipPos { get; set; }

        [Required]
        public int equipItemId { get; set; }
    }
}

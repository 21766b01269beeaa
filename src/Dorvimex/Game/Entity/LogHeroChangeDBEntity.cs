/*
 * Maps the log_hero_change table, with one row per change to a hero. Each row records who made the
 * change, the operation counter, the time and the change type, then the state before and after it
 * and up to four free-text parameters. The member, player, server and changeType columns each
 * carry a named index for filtering.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One row per change of a hero: experience gained, rank up or star up. For a rank or star
    /// change the level fields hold the old and new rank or star.
    /// </summary>
    [Table("log_hero_change")]
    public class LogHeroChangeDBEntity
    {
        public LogHeroChangeDBEntity()
        {
        }

        [Key]
        public int logHeroChangeKey { get; set; }

        /// <summary>
        /// A required long with no index, stored for each change.
        /// </summary>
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

        /// <summary>
        /// Selects how the from and to fields are read: for gained experience they hold experience
        /// values, and for a rank or star change the level fields hold the rank or star.
        /// </summary>
        [Required]
        [Index("changeType")]
        public HeroChangeType changeType { get; set; }

        [Required]
        public int gainValue { get; set; }

        /// <summary>
        /// The from fields and the to fields are before and after snapshots of the same three
        /// values.
        /// </summary>
        [Required]
        public int fromTotalExp { get; set; }

        [Required]
        public int fromLevel { get; set; }

        [Required]
        public int fromExpValue { get; set; }

        [Required]
        public int toTotalExp { get; set; }

        [Required]
        public int toLevel { get; set; }

        [Required]
        public int toExpValue { get; set; }

        /// <summary>
        /// A longer string fails StringLength validation when saved: the limit is 50 characters
        /// here and 100 for each param.
        /// </summary>
        [StringLength(50)]
        public string requestType { get; set; }

        [StringLength(100)]
        public string param1 { get; set; }

        [StringLength(100)]
        public string param2 { get; set; }

        [StringLength(100)]
        public string param3 { get; set; }

        [StringLength(100)]
        public string param4 { get; set; }
    }
}

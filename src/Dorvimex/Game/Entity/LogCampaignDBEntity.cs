/*
 * Maps the log_campaign table for Entity Framework, with one row per stage played. The member,
 * player and server keys each get their own named index so rows can be filtered by any one of
 * them.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One row per campaign stage played: who played it and when.
    /// </summary>
    [Table("log_campaign")]
    public class LogCampaignDBEntity
    {
        /// <summary>
        /// Every column is left at its default, so the caller sets the keys and logTime before
        /// saving.
        /// </summary>
        public LogCampaignDBEntity()
        {
        }

        [Key]
        public int logCampaignKey { get; set; }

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
    }
}

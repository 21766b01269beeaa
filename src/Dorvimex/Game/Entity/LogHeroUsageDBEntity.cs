using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One row per hero taken into a fight: which hero, by which operation, at what monster level
    /// of the player and, for a campaign, in which stage.
    /// </summary>
    [Table("log_hero_usage")]
    public class LogHeroUsageDBEntity
    {
        public LogHeroUsageDBEntity()
        {
        }

        public LogHeroUsageDBEntity(int playerKey, int serverId, int heroId, string opName, int highestMonsterLevel, string stageId)
        {
            this.playerKey = playerKey;
            this.serverId = serverId;
            this.heroId = heroId;
            this.opName = opName;
            this.highestMonsterLevel = highestMonsterLevel;
            this.stageId = stageId;
            this.logTime = DateTime.Now;
        }

        [Key]
        public int logHeroUsageKey { get; set; }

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

        [StringLength(50)]
        public string opName { get; set; }

        [Required]
        public int highestMonsterLevel { get; set; }

        [StringLength(50)]
        public string stageId { get; set; }
    }
}

using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One general log row: who (member, player, server) and when. Made empty, or stamped from
    /// a player's data.
    /// </summary>
    [Table("log")]
    public class LogDBEntity
    {
        public LogDBEntity()
        {
        }

        public LogDBEntity(PlayerData pData)
        {
            memberKey = pData.memberDBEntity.memberKey;
            playerKey = pData.playerDBEntity.playerKey;
            serverId = pData.playerDBEntity.serverId;
            logTime = DateTime.Now;
        }

        [Key]
        public int logKey { get; set; }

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

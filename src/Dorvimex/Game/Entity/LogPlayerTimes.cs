/*
 * Maps log_player_time rows holding a playerKey, an integer date and a minute total as a double;
 * no column is [Required] or indexed.
 */
using UnityEngine;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
namespace Dorvimex.Game.Entity
{
    [Table("log_player_time")]
    public class LogPlayerTimes
    {
        public LogPlayerTimes() { }
        [Key]
        public int logKey { get; set; }
        public int playerKey { get; set; }
        public int date { get; set; }
        public double timeMin { get; set; }
    }
}

/*
 * Persists one guild's progress in one guild dungeon as a dungeon id and a checkpoint number. The
 * database key dungeonKey has no ProtoMember, so only the guild key, dungeon id and checkpoint go
 * into the protobuf message.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("guild_dungeon")]
    public class GuildDungeonDBEntity
    {
        [Key]
        public int dungeonKey { get; set; }

        [ForeignKey("guildKey")]
        public GuildDBEntity guild { get; set; }

        [ProtoMember(10)]
        public int? guildKey { get; set; }

        [ProtoMember(30)]
        [Required]
        public string dungeonId { get; set; }
        [ProtoMember(40)]
        
        [Required]
        public int checkPoint { get; set; }

    }
}

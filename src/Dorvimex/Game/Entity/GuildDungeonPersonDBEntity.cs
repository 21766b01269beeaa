/*
 * Persists one player's progress in a guild dungeon as a dungeon id and a checkpoint, linked to
 * the player rather than to the guild. The database key and the player navigation property are
 * left out of the protobuf message; playerKey, dungeonId and checkpoint are sent.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [Table("guild_dungeon_person")]
    [ProtoContract]
    public class GuildDungeonPersonDBEntity
    {

        [Key]
        public int dungeonKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

        [ProtoMember(10)]
        public int? playerKey { get; set; }

        [Required]
        [ProtoMember(20)]
        public string dungeonId { get; set; }
        [ProtoMember(30)]
        [Required]
        public int checkPoint { get; set; }
    }
}

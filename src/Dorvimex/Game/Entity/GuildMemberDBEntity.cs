/*
 * Stores one player's membership in a guild, using the player key as the primary key so that each
 * player has at most one row. guildKey is nullable, so a row can exist with no guild.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Entity;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [Table("guild_member")]
    [ProtoContract]
    public class GuildMemberDBEntity
    {

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

        [ProtoMember(10)]
        [Key]
        public int playerKey { get; set; }

        [ForeignKey("guildKey")]
        public GuildDBEntity guild { get; set; }

        [ProtoMember(20)]
        public int? guildKey { get; set; }

        [ProtoMember(30)]
        [Required]
        public GuildPositionType guildPosition { get; set; }

        [ProtoMember(35)]
        [Required]
        public int guildContributionCount { get; set; }

        /// <summary>
        /// leaveGuildTime has no ProtoMember, so it is kept in the database but not sent in the
        /// protobuf message.
        /// </summary>
        [Required]
        public DateTime leaveGuildTime { get; set; }

        [ProtoMember(60)]
        public int? rivalHeroKey { get; set; }

        /// <summary>
        /// rivalHero is neither stored nor serialized; only rivalHeroKey is, so the hero object has
        /// to be filled in separately.
        /// </summary>
        [NotMapped]
        public HeroDBEntity rivalHero { get; set; }
    }
}

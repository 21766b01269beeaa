/*
 * Holds a guild's persisted row: identity, server, name, emblem pictures, announcement, join
 * rules, member count, activity points, experience and level. The fields are plain and serve both
 * the database mapping and the protobuf message. Clone gives a shallow copy, and ToString joins
 * the main descriptive fields into one comma-separated line.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [Table("guild")]
    [ProtoContract]
    public class GuildDBEntity : ICloneable
    {
        [Key]
        [ProtoMember(10)]
        public int guildKey { get; set; }
        [ProtoMember(20)]
        public int serverId { get; set; }
        //name
        [Required]
        [StringLength(100)]
        [ProtoMember(30)]
        public string guildName { get; set; }

        //frame
        [Required]
        [StringLength(100)]
        [ProtoMember(40)]
        public string guildPicFrontName { get; set; }

        //background
        [Required]
        [StringLength(100)]
        [ProtoMember(50)]
        public string guildPicBackName { get; set; }

        //announce
        [Required]
        [StringLength(300)]
        [ProtoMember(60)]
        public string guildAnnounce { get; set; }

        [ProtoMember(70)]
        public int minimumLevel { get; set; }
        [ProtoMember(80)]
        public GuildJoinType guildJoinType { get; set; }
        [ProtoMember(90)]
        public int currentMembers { get; set; }
        [ProtoMember(100)]
        public int activePoints { get; set; }

        [ProtoMember(110)]
        public int guildExp { get; set; }
        [ProtoMember(120)]
        public int guildLevel { get; set; }


        public object Clone()
        {
            // MemberwiseClone copies each field value; every field here is a number, enum or
            // string, so the copy holds no mutable object shared with the original.
            return this.MemberwiseClone();
        }
        public override string ToString()
        {
            // Order is key, name, front picture, back picture, join type name, announcement; the
            // level, experience, counts and minimumLevel are left out.
            return string.Format("{0},{1},{2},{3},{4},{5}", guildKey, guildName, guildPicFrontName, guildPicBackName, 
                guildJoinType.ToString(), guildAnnounce);
        }
    }
}

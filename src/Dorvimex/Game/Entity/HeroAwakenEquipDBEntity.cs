/*
 * Maps a hero's awaken row in the hero_awaken table, linked to its hero through heroKey. Only
 * tier, Level and rank are protobuf members, so the keys and the hero navigation are not
 * serialized.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [System.ComponentModel.DataAnnotations.Schema.Table("hero_awaken")]
    [ProtoContract]
    public class HeroAwakenEquipDBEntity
    {
        public HeroAwakenEquipDBEntity()
        {
        }

        [Key]
        public int heroAwakenKey { get; set; }

        [ForeignKey("heroKey")]
        public HeroDBEntity hero { get; set; }

        [Required]
        public int heroKey { get; set; }

        [Required]
        [ProtoMember(10)]
        public int tier { get; set; }

        [ProtoMember(20)]
        [Required]
        public int Level { get; set; }

        [Required]
        [ProtoMember(30)]
        public int rank { get; set; }

        [NotMapped]
        public int totalLevel
        {
            get
            {
                // Computed, not stored (NotMapped): each rank counts as ten levels, so rank 2 with
                // Level 3 gives 23.
                return this.rank * 10 + this.Level;
            }
        }
    }
}

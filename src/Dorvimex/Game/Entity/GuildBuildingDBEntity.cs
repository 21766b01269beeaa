/*
 * Persists one guild building's id and experience, and works out its level data from the
 * experience when asked. The exp setter and the levelData getter share _levelData: every write to
 * exp drops it, and the next levelData read recomputes it through GuildBuildingLevelExcelManager.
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
    [Table("guild_building")]
    public class GuildBuildingDBEntity
    {
        /// <summary>
        /// buildingKey has no ProtoMember, so it is stored in the database but not sent in the
        /// protobuf message.
        /// </summary>
        [Key]
        public int buildingKey { get; set; }

        [ForeignKey("guildKey")]
        public GuildDBEntity guild { get; set; }

        [ProtoMember(10)]
        public int? guildKey { get; set; }

        [ProtoMember(20)]
        [Required]
        public int buildingId { get; set; }

        [ProtoMember(30)]
        [Required]
        public int exp
        {
            get
            {
                return _exp;
            }
            set
            {
                // Even a write of the same value clears the cache, so levelData is recalculated
                // after every assignment.
                _exp = value;
                _levelData = null;
            }
        }

        [NotMapped]
        private int _exp = 0;
        [NotMapped]
        private GuildBuildingLevelExpData _levelData = null;
        [NotMapped]
        public GuildBuildingLevelExpData levelData
        {
            get
            {
                if (_levelData == null)
                {
                    _levelData = GuildBuildingLevelExcelManager.Instance.
                        getLevelDataFromExp(_exp);
                }
                return _levelData;
            }
        }
    }
}

/*
 * Stores one player's timing and quota state for a single gacha, both as a database row linked to
 * the player through playerKey and as a protobuf message. The gachaId setter and the excelEntity
 * getter share the cached _excelEntity. Setting the id clears the cache, and the next excelEntity
 * read loads the matching configuration row from DataWithIDManager. The quota, cooldown and bonus
 * fields are plain values with no logic here.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Entity;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [Table("gacha_time")]
    [ProtoContract]
    public class GachaTimeDBEntity
    {
        [Key]
        public int gachaKey { get; set; }
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [Required]
        [StringLength(50)]
        [ProtoMember(10)]
        public string gachaId
        {
            get
            {
                return _gachaId;
            }
            set
            {
                _gachaId = value;
                // Clearing the cache keeps excelEntity tied to the current id; without it, a
                // changed id would keep returning the row for the old id.
                _excelEntity = null;
            }
        }

        [ProtoMember(15)]
        public int xopId { get; set; }
        [ProtoMember(20)]
        [Required]
        public bool isFirstTime { get; set; }
        [ProtoMember(30)]
        [Required]
        public DateTime latestUpdateTime { get; set; }

        [ProtoMember(40)]
        [Required]
        public int freeQuota { get; set; }
        [ProtoMember(50)]
        [Required]
        public DateTime freeCooldownTime { get; set; }

        // Bonus Pool Protection
        [ProtoMember(60)]
        [Required]
        public int bonusPoolTime { get; set; }
        [ProtoMember(70)]
        [Required]
        public bool alreadyGetOneBonus { get; set; }

        private string _gachaId = string.Empty;

        private GachaExcelEntity _excelEntity = null;
        [NotMapped]
        public GachaExcelEntity excelEntity
        {
            get
            {
                // A null lookup result is not remembered, so an unknown id is looked up again on
                // every read.
                if (_excelEntity == null)
                {
                    _excelEntity = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(gachaId);
                }
                return _excelEntity;
            }
        }
    }
}

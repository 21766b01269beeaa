/*
 * Stores a count for one guild merchant entry per player and gives lazy access to that entry's
 * configuration row. The merchantId setter and the excelEntity getter share _excelEntity: a new id
 * clears it, and the next read loads the row from DataWithIDManager.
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
    [Table("guild_merchant")]
    public class GuildMerchantDBEntity
    {
        [Key]
        public int merchantKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [NotMapped]
        private string _merchantId = string.Empty;
        [Required]
        [StringLength(100)]
        [ProtoMember(10)]
        public string merchantId
        {
            get
            {
                return _merchantId;
            }
            set
            {
                _merchantId = value;
                // Clearing the cache keeps excelEntity matched to the current id.
                _excelEntity = null;
            }
        }

        [ProtoMember(20)]
        public int count { get; set; }

        private GuildMerchantExcelEntity _excelEntity = null;
        public GuildMerchantExcelEntity excelEntity
        {
            get
            {
                // A null lookup result is not kept, so a missing id is looked up again on every
                // read.
                if(_excelEntity == null)
                {
                    _excelEntity = DataWithIDManager<GuildMerchantExcelEntity, string>.Instance.GetDataByID(merchantId);
                }
                return _excelEntity;
            }
        }

    }
}

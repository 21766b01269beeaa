/*
 * Stores, per row of the "vip_gift" table, a player's purchase count for one VIP gift ID. Each row
 * is linked to the owning PlayerDBEntity through playerKey and serialized with protobuf-net by tag
 * number.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;


namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("vip_gift")]
    public class VIPGiftDBEntity
    {
        public VIPGiftDBEntity()
    	{
    	}
        [ProtoMember(10)]
    	[Key]
        public int vipGiftKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity playerDBEntity { get; set; }
        [ProtoMember(20)]
    	[Required]
        public int playerKey { get; set; }
        [ProtoMember(30)]
    	[Required]
        public int vipGiftId { get; set; }
        /// <summary>
        /// buyCount is a non-nullable int, so a new instance starts at 0 until it is set.
        /// </summary>
        [ProtoMember(40)]
    	[Required]
        public int buyCount { get; set; }
    }
}

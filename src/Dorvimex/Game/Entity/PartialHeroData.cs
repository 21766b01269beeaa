using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 伙伴部份資料(用來匯入或匯出)
    /// </summary>
    [ProtoContract]
    [ProtoInclude(602, typeof(PlayerSummitArenaData) )]
    public class PartialHeroData
    {
        /// <summary>
        /// 伙伴編號
        /// </summary>
        [ProtoMember(10)]
        public int heroId { get; set; }

        /// <summary>
        /// Experience value.
        /// </summary>
        [ProtoMember(20)]
        public int exp { get; set; }

        /// <summary>
        /// 稀有度等級
        /// </summary>
        [ProtoMember(30)]
        public int rank { get; set; }

        /// <summary>
        /// 突破等級
        /// </summary>
        [ProtoMember(40)]
        public int star { get; set; }

        /// <summary>
        /// 建構函示
        /// </summary>
        /// <param name="id">編號</param>
        /// <param name="exp">經驗</param>
        /// <param name="rank">稀有度</param>
        /// <param name="star">突破等級</param>
        public PartialHeroData( int id, int exp, int rank, int star )
        {
            // Field numbers 10 to 40 and the subtype tag 602 define the wire format; changing them
            // breaks existing serialized data.
            this.heroId = id;
            this.exp = exp;
            this.rank = rank;
            this.star = star;
        }

        /// <summary>
        /// 預設建構函示
        /// </summary>
        public PartialHeroData()
        {
        }
    }
}

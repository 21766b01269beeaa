/*
 * Stores one guild-against-guild round of a cross-server rivalry in xo_record_rival and computes
 * its outcome. RivalRoundResult groups each guild's heroes by the hero properties of the season's
 * compare type and sums their buffed fight power per property. It awards points for each property
 * to the stronger side. SetResult copies the totals onto the record, and winnerGuildKey and
 * loserGuildKey are derived from those points. RivalMessage carries one chat message tied to a
 * round record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 跨服爭霸
    /// </summary>
    [Table("xo_record_rival")]
    [ProtoContract]
    public class XOperation_Rival_Record 
    {
        
        /// <summary>
        /// The result has neither a column nor a ProtoMember. It is set only by SetResult, so
        /// records that are loaded or deserialized have it null.
        /// </summary>
        [NotMapped]
        public RivalRoundResult result;

        public XOperation_Rival_Record()
        {

        }

        [System.ComponentModel.DataAnnotations.Key]
        [Required]
        public int key { get; set; }
        [ProtoMember(1)]
        [Required]
        public int serverId { get; set; }

        /// <summary>
        /// Unlike the personal record, the round and guild navigations here carry ProtoMember
        /// numbers and are serialized with the record.
        /// </summary>
        [ProtoMember(5)]
        [ForeignKey("rivalRoundKey")]
        public XOperation_RivalRound rivalRound { get; set; }
        [Required]
        [ProtoMember(10)]
        public int rivalRoundKey { get; set; }

        [ProtoMember(15)]
        [ForeignKey("guild1Key")]
        public GuildDBEntity guild1 { get; set; }
        [Required]
        [ProtoMember(20)]
        public int? guild1Key { get; set; }

        /// <summary>
        /// It is NotMapped but has a ProtoMember, so guild data can travel in protobuf without a
        /// database column.
        /// </summary>
        [NotMapped]
        [ProtoMember(21)]
        public GuildDBEntity guild1Data { get; set; }

        [ProtoMember(25)]
        [ForeignKey("guild2Key")]
        public GuildDBEntity guild2 { get; set; }
        [Required]
        [ProtoMember(30)]
        public int? guild2Key { get; set; }

        [NotMapped]
        [ProtoMember(31)]
        public GuildDBEntity guild2Data { get; set; }

        [Required]
        [ProtoMember(40)]
        public DateTime roundStartTime { get; set; }
        [Required]
        [ProtoMember(45)]
        public DateTime roundEndTime { get; set; }
        
        [ProtoMember(50)]
		[Required]
        public float guild1Point { get; set; }
        
        [ProtoMember(60)]
        [Required]
        public float guild2Point { get; set; }

        [ProtoMember(70)]
        [Required]
        public bool isFakeOppenent { get; set; }

        /// <summary>
        /// The points are copied into mapped columns, while the full result is kept only in memory.
        /// </summary>
        public void SetResult(RivalRoundResult result)
        {
            this.guild1Point = result.guild1Point;
            this.guild2Point = result.guild2Point;
            this.result = result;
        }

        //互动计算结果
        [NotMapped]
        public int winnerGuildKey
        {
            get
            {
                // It returns 0 when either guild key is missing or the points tie. For example, 30
                // against 20 gives guild1Key.
                if (guild1Key.HasValue && guild2Key.HasValue && this.guild1Point != this.guild2Point)
                {
                    return this.guild1Point > this.guild2Point ? guild1Key.Value : guild2Key.Value;
                }
                return 0;
            }
        }

        [NotMapped]
        public int loserGuildKey
        {
            get
            {
                // Because the comparison uses <=, a tie names guild1 as the loser while
                // winnerGuildKey returns 0. For example, 20 against 20 gives loser guild1Key and
                // winner 0.
                if (guild1Key.HasValue && guild2Key.HasValue)
                {
                    return this.guild1Point <= this.guild2Point ? guild1Key.Value : guild2Key.Value;
                }
                return 0;
            }
        }

    }

    [ProtoContract]
    public class RivalRoundResult
    {
        [ProtoMember(10)]
        public List<HeroDBEntity> guild1HeroList = new List<HeroDBEntity>();

        [ProtoMember(20)]
        public List<HeroDBEntity> guild2HeroList = new List<HeroDBEntity>();

        [ProtoMember(30)]
        public float guild1Point = 0f;

        [ProtoMember(40)]
        public float guild2Point = 0f;

        [ProtoMember(50)]
        public Dictionary<string, Core.DataStructures.DorvimexTuple<float, float>> pointDicByLine
            = new Dictionary<string, Core.DataStructures.DorvimexTuple<float, float>>();

        /// <summary>
        /// The result is computed at construction. The lists are stored as given, not copied.
        /// </summary>
        public RivalRoundResult(XOperation_RivalRound roundData,
            List<HeroDBEntity> guild1HeroList,
            List<HeroDBEntity> guild2HeroList)
        {
            this.guild1HeroList = guild1HeroList;
            this.guild2HeroList = guild2HeroList;
            calculateResult(roundData);
        }
        /// <summary>
        /// On equal points both flags are false.
        /// </summary>
        public bool isGuild1Win { get { return guild1Point > guild2Point; } }
        public bool isGuild2Win { get { return guild1Point < guild2Point; } }

        void calculateResult(XOperation_RivalRound roundData)
        {
            // The round's loaded season is preferred, with a fallback to the manager by
            // rivalSeason_key. A null season would throw on the next lines.
            var season = roundData.rivalSeason ?? XOperation_RivalSeasonManager
                                    .Instance.GetDataByID(roundData.rivalSeason_key);

            guild1Point = 0;
            guild2Point = 0;


            // Both dictionaries hold an entry for every property id of the compare type, even when
            // its hero list is empty.
            var guild1HeroDic = getHeroDicByType(guild1HeroList, season.rivalCompareType);
            var guild2HeroDic = getHeroDicByType(guild2HeroList, season.rivalCompareType);

            pointDicByLine = new Dictionary<string, Core.DataStructures.DorvimexTuple<float, float>>();

            // For each property of the compare type, the side with the higher summed power gets
            // buffParam times victoryBasePoint, and a tie gives neither side points. For example,
            // buffParam 1.5 and victoryBasePoint 10 give 15 to the stronger side, recorded as (15,
            // 0).
            foreach (var hProperty in Core.Data.DataWithIDManager<HeroPropertyExcelEntity, string>.Instance.GetList)
            {
                if (hProperty.propertyType == season.rivalCompareType)
                {
                    var buffParam = roundData.rivalExcel.getBuffParamByProperty(hProperty.id);

                    float g1Value = 0f, g2Value = 0f, g1Point = 0f, g2Point = 0f;
                    if (guild1HeroDic.ContainsKey(hProperty.id))
                    {
                        g1Value = guild1HeroDic[hProperty.id].Sum(h => getFightPowerWithBuff(h, season.rivalCompareType, roundData.rivalExcel.buffParams));
                    }
                    if (guild2HeroDic.ContainsKey(hProperty.id))
                    {
                        g2Value = guild2HeroDic[hProperty.id].Sum(h => getFightPowerWithBuff(h, season.rivalCompareType, roundData.rivalExcel.buffParams));
                    }

                    if (g1Value > g2Value)
                    {
                        g1Point = buffParam * roundData.victoryBasePoint;
                        guild1Point += buffParam * roundData.victoryBasePoint;
                    }
                    else if (g1Value < g2Value)
                    {
                        g2Point = buffParam * roundData.victoryBasePoint;
                        guild2Point += buffParam * roundData.victoryBasePoint;
                    }

                    // Dictionary.Add throws if the property list repeats an id.
                    pointDicByLine.Add(hProperty.id, new Core.DataStructures.DorvimexTuple<float, float>(g1Point, g2Point));
                }
            }
            
        }

        /// <summary>
        /// A hero having several properties of this type appears in several lists and is counted in
        /// each of those lines.
        /// </summary>
        public static Dictionary<string, List<HeroDBEntity>> getHeroDicByType(List<HeroDBEntity> allHeroList, HeroPropertyType hType)
        {
            var dic = new Dictionary<string, List<HeroDBEntity>>();

            foreach (var hProperty in Core.Data.DataWithIDManager<HeroPropertyExcelEntity, string>.Instance.GetList){
                if (hProperty.propertyType == hType){
                    dic.Add(hProperty.id, allHeroList.FindAll(h => h.heroExcelEntity.heroProperties.Contains(hProperty.id)));
                }
            }
            
            return dic;
        }

        public static float getFightPowerWithBuff(HeroDBEntity heroData, HeroPropertyType compareType,  Dictionary<string, float> buffParams)
        {
            // A buff applies only if its property id is known, is of a different type than
            // compareType, and belongs to the hero. For example, power 1000 with matching buffs
            // 1.2 and 1.1 gives 1320.
            float fightPower = heroData.getFightPower(null, true);
            foreach (var kvp  in buffParams)
            {
                var excel = Core.Data.DataWithIDManager<HeroPropertyExcelEntity, string>.Instance.GetDataByID(kvp.Key);
                if (excel!= null && excel.propertyType != compareType && 
                    heroData.heroExcelEntity.heroProperties.Contains(kvp.Key))
                {
                    fightPower *= kvp.Value;
                }
            }

            return fightPower;
        }
    }


    /// <summary>
    /// A message linked to a round record through rivalRoundRecordKey. Its fields default to zero
    /// or empty strings.
    /// </summary>
    [ProtoContract]
    public class RivalMessage
    {
        [ProtoMember(10)]
        public int senderKey = 0;

        [ProtoMember(20)]
        public int senderGuildKey = 0;
        [ProtoMember(30)]
        public int rivalRoundRecordKey = 0;
        [ProtoMember(40)]
        public string senderName = string.Empty;
        [ProtoMember(45)]
        public string senderPicName = string.Empty;
        [ProtoMember(50)]
        public string senderGuildName = string.Empty;
        [ProtoMember(60)]
        public string messageContent =string.Empty;
        [ProtoMember(70)]
        public DateTime messageTime =default(DateTime);
        
    }
}

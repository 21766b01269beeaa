/*
 * Records one summit arena match between two players for the summit_arena_record table and for
 * protobuf. The per-round results and both teams are stored as strings. The win list is
 * comma-separated True/False text, and each team is Base64 protobuf of a hero dictionary. Unmapped
 * properties convert between these strings and the objects, and records sort by datetime.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [Table("summit_arena_record")]
    [ProtoContract]
    public class SummitArenaRecordDBEntity : IComparable<SummitArenaRecordDBEntity>
    {

        [NotMapped]
        [ProtoMember(70)]
        public PlayerPartialData attackerPartialData;

        [NotMapped]
        [ProtoMember(80)]
        public PlayerPartialData defenderPartialData;

        /// <summary>
        /// One entry per round, with true counted as an attacker win; it reaches the table only
        /// through strWinLoseList.
        /// </summary>
        [NotMapped]
        [ProtoMember(40)]
        public List<bool> winLoseList = new List<bool>();

        [Key]
        public int recordKey { get; set; }

        [ForeignKey("attackerKey")]
        public PlayerDBEntity attacker { get; set; }
        [ProtoMember(10)]
        public int attackerKey { get; set; }

        [ForeignKey("defenderKey")]
        public PlayerDBEntity defender { get; set; }
        [ProtoMember(20)]
        public int defenderKey { get; set; }

		[ProtoMember(30)]
		[Required]
        public DateTime datetime { get; set; }

        [Required]
        [StringLength(100)]
        public string strWinLoseList
        {
            get
            {
                // A null or empty list is stored as "-", because the column is required and
                // Aggregate without a seed throws on an empty sequence.
                if (winLoseList == null || winLoseList.Count == 0)
                {
                    return "-";
                }

                // Example: [true, false, true] becomes "True,False,True".
                return winLoseList.Select(a => a.ToString()).Aggregate((a, b) => a + "," + b);
                
            }
            set
            {
                // The check reads the getter, so parsing runs only while the current list is null
                // or empty. Each token equal to "True" becomes true, every other token becomes
                // false, and empty tokens are dropped.
                if (strWinLoseList == "-")
                {
                    winLoseList = new List<bool>();
                    foreach (string s in value.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (s == "True")
                        {
                            winLoseList.Add(true);
                        }
                        else
                        {
                            winLoseList.Add(false);
                        }
                    }
                }
            }
        }

        [NotMapped]
        public bool isAttackerWin
        {
            get
            {
                // The majority of rounds decides: two wins and one loss gives true, while a tie
                // such as one and one gives false.
                int winCount = 0;
                int loseCount = 0;
                foreach (bool isWin in this.winLoseList)
                {
                    if (isWin)
                        winCount++;
                    else
                        loseCount++;
                }

                return (winCount > loseCount);
            }
        }

        [Required]
        [StringLength(8000)]
		[ProtoMember(50)]
        public string strPlayerTeam { get; set; }
        [NotMapped]
        public Dictionary<PartialHeroData, SingleHeroFightData> playerHeroes
        {
            get
            {
                // Decodes a new dictionary on every read, so changes to the returned dictionary
                // reach strPlayerTeam only when it is assigned back through the setter.
                byte[] b = System.Convert.FromBase64String(this.strPlayerTeam);

                System.IO.MemoryStream stream = new System.IO.MemoryStream(b);

                var deserializedObj = ProtoBuf.Serializer.Deserialize<Dictionary<PartialHeroData, SingleHeroFightData>>(stream);

                return deserializedObj;
            }

            set
            {
                // Encodes the dictionary with protobuf-net and stores it as Base64 text, which the
                // column limits to 8000 characters.
                System.IO.MemoryStream stream = new System.IO.MemoryStream();

                ProtoBuf.Serializer.Serialize(stream, (value));

                this.strPlayerTeam = System.Convert.ToBase64String(stream.ToArray());
            }
        }

        [Required]
        [StringLength(8000)]
		[ProtoMember(60)]
        public string strEnemyTeam { get; set; }
        [NotMapped]
        public Dictionary<PartialHeroData, SingleHeroFightData> enemyHeroes
        {
            get
            {
                // Same decoding as playerHeroes, but read from strEnemyTeam.
                byte[] b = System.Convert.FromBase64String(this.strEnemyTeam);

                System.IO.MemoryStream stream = new System.IO.MemoryStream(b);

                var deserializedObj = ProtoBuf.Serializer.Deserialize<Dictionary<PartialHeroData, SingleHeroFightData>>(stream);

                return deserializedObj;
            }

            set
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream();

                ProtoBuf.Serializer.Serialize(stream, (value));

                this.strEnemyTeam = System.Convert.ToBase64String(stream.ToArray());
            }
        }

        [Required]
        [ProtoMember(110)]
        public int attackerTalentChange { get; set; }

        [Required]
        [ProtoMember(120)]
        public int defenderTalentChange { get; set; }

        /// <summary>
        /// Orders records by datetime, earliest first.
        /// </summary>
        public int CompareTo(SummitArenaRecordDBEntity other)
        {
            return this.datetime.CompareTo(other.datetime);
        }
    }
}

/*
 * A monster spawn row for a stage and wave. It gives the monster id, timing, count, type, level,
 * wave count, size and an on-hit passive string. getWaveEntry turns the row into a StageWaveEntry.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.XOperation;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class XS_MonsterDBEntity
    {
        /// <summary>
        /// This public backing field is NotMapped. The mapped and serialized value goes through
        /// onHitPassiveStr.
        /// </summary>
        [NotMapped]
        public string _onHitPassiveStr = string.Empty;

        public XS_MonsterDBEntity()
        {

        }

        

        [System.ComponentModel.DataAnnotations.Key]
        [Required]
        [ProtoMember(10)]
        public int key { get; set; }

        /// <summary>
        /// The stage navigation is not serialized, and only XS_StageKey travels in protobuf.
        /// </summary>
        [ForeignKey("XS_StageKey")]
        public CampaignStageExcelEntity XS_stage { get; set; }
        [Required]
        [ProtoMember(12)]
        public int XS_StageKey { get; set; }

        [Required]
        [ProtoMember(14)]
        public int wave { get; set; }

        [Required]
        [ProtoMember(20)]
        public int monsterId { get; set; }

        [ProtoMember(30)]
        [Required]
        public float seconds { get; set; }

        [Required]
        [ProtoMember(40)]
        public int count { get; set; }

        [Required]
        [ProtoMember(45)]
        public int type { get; set; }

        [Required]
        [ProtoMember(50)]
        public int level { get; set; }
        //怪物生成數量
        [ProtoMember(60)]
        [Required]
        public int waveCount { get; set; }
        //怪物大小
        [ProtoMember(70)]
        [Required]
        public float size { get; set; }

        [ProtoMember(80)]
        [Required]
        [StringLength(50)]
        public string onHitPassiveStr
        {
            get
            {
                // A null or empty value is replaced by "None" and stored, so reading the property
                // changes the field. StringLength limits the stored text to 50 characters.
                if (_onHitPassiveStr == default(string) || _onHitPassiveStr == string.Empty)
                {
                    _onHitPassiveStr = "None"; 
                }
                return _onHitPassiveStr;
            }
            set
            {
                _onHitPassiveStr = value;
            }
        }

        //Service Function
        public StageWaveEntry getWaveEntry()
        {
            // level is copied into realLevel, while wave and the stage key are not copied.
            // onHitPassiveStr is read through the getter, so a blank value arrives as "None".
            StageWaveEntry entry = new StageWaveEntry();
            entry.id = this.monsterId;
            entry.seconds = this.seconds;
            entry.count = this.count;
            entry.type = this.type;
            entry.realLevel = this.level;
            entry.waveCount = this.waveCount;
            entry.size = this.size;
            entry.onHitPassiveStr = this.onHitPassiveStr;
            return entry;
        }
    }
}

using Dorvimex.Core.Data;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// The level of one skill of one hero. Level 0 is a skill the hero's rank has not unlocked yet.
    /// </summary>
    [ProtoContract()]
    [Table("hero_skill")]
    public class HeroSkillDBEntity
    {
        /// <summary>
        /// Database-only key; the protobuf form carries the skill, its level and the hero id.
        /// </summary>
        [Key]
        public int heroSkillKey { get; set; }
        [ForeignKey("heroKey")]
        public HeroDBEntity hero { get; set; }
        [Required]
        public int heroKey { get; set; }
        [ProtoMember(10)]
        [Required]
        public int skillId
        {
            get { return _skillId; }
            // The cached table row belongs to the old id.
            set { _skillId = value; _excelData = null; }
        }
        [ProtoMember(20)]
        [Required]
        public int level { get; set; }
        [ProtoMember(30)]
        [Required]
        public int heroId { get; set; }

        [NotMapped]
        private int _skillId;
        [NotMapped]
        private HeroSkillExcelEntity _excelData;

        /// <summary>
        /// The skill's row in the skill table, looked up by skillId on first read.
        /// </summary>
        [NotMapped]
        public HeroSkillExcelEntity excelData
        {
            get
            {
                if (_excelData == null)
                    _excelData = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID(skillId);
                return _excelData;
            }
            set { _excelData = value; }
        }

        /// <summary>
        /// The skill's description with the values of its current level.
        /// </summary>
        public string getDescription()
        {
            return excelData.getDescriptionWithLevel(level);
        }

        /// <summary>
        /// The skill's parameters at its current level, in the order of the skill table.
        /// </summary>
        public System.Collections.Generic.List<float> getSkillParamsList()
        {
            return excelData.getSkillParamsList(level);
        }

        /// <summary>
        /// The skill's parameter at position index of its list at the current level; 0 when the
        /// list has no such position.
        /// </summary>
        public float getSkillParam(int index)
        {
            System.Collections.Generic.List<float> paramList = getSkillParamsList();
            return index >= 0 && index < paramList.Count ? paramList[index] : 0f;
        }

        /// <summary>
        /// The highest level the skill may reach at the hero's current level.
        /// </summary>
        public int getMaxLevel(HeroDBEntity hero)
        {
            return excelData.getMaxLevel(hero.levelData.level);
        }

        public bool isMaxLevel(HeroDBEntity hero)
        {
            return level >= getMaxLevel(hero);
        }

        public override string ToString()
        {
            return string.Format("hero={0}, skillId={1}, level={2}", heroKey, skillId, level);
        }
    }
}

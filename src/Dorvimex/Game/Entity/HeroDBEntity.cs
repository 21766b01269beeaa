/*
 * Stores one owned hero as a database row and a protobuf message, and derives everything else from
 * game data tables looked up by heroId, exp, star, rank and awakenTier. The setters of those keys
 * clear the matching lazy caches, so the next read of starEntity, rankEntity, levelData or
 * heroExcelEntity fetches the row again. getHeroAttributes folds star, level, past and current
 * rank equipment, guild buildings, awakening and enchantments into one HeroTotalAttribute, and
 * keeps that result until it is called with forceRefresh. getFightPower, the comparers, ToString
 * and the leaderboard string build on these derived values. Skill and equipment entries are
 * created on demand through DataFactoryBase and kept in keyed dictionaries.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Factory;
using Dorvimex.Core.Data;


namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Members marked NotMapped but carrying ProtoMember, such as the four dictionaries, are sent
    /// in protobuf messages but have no database column.
    /// </summary>
    [ProtoContract()]
    [Table("hero")]
    public class HeroDBEntity
    {
        #region basic key
        [ProtoMember(4)]
        [Key]
        public int heroKey { get; set; }
        [ForeignKey("playerKey")]
        [ProtoMember(5)]
        public PlayerDBEntity player { get; set; }
        [ProtoMember(6)]
        public int playerKey { get; set; }
        #endregion
        #region database respone
        /// <summary>
        /// Each key setter below clears only the caches it names. getHeroAttributes keeps its own
        /// cached result until it is called with forceRefresh.
        /// </summary>
        [ProtoMember(10)]
        [Required]
        public int heroId
        {
            get { return _heroId; }
            set { _heroId = value; _heroExcelEntity = null; }
        }
        [Required]
        [ProtoMember(20)]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; _levelData = null; }
        }
        [Required]
        [ProtoMember(30)]
        public int star
        {
            get { return _star; }
            // Both the per-hero star row and the star price row depend on star, so both caches are
            // dropped together.
            set { _star = value; _starEntity = null; _starPriceEntity = null; }
        }
        [Required]
        [ProtoMember(40)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; _rankEntity = null; }
        }
        [ProtoMember(50)]
        [Required]
        public bool isMercenary { get; set; }
        /// <summary>
        /// Read only while isMercenary is true; getMercenaryKeepTime measures elapsed time from
        /// here.
        /// </summary>
        [ProtoMember(60)]
        [Required]
        public DateTime mercenaryStartTime { get; set; }
        /// <summary>
        /// Gold already earned, added on top of the time-based amount in totalMercenaryReturnGold.
        /// </summary>
        [Required]
        [ProtoMember(70)]
        public int mercenaryGoldValue { get; set; }
        /// <summary>
        /// Set and read together with the mana percentage through farQuestFightData.
        /// </summary>
        [Required]
        [ProtoMember(80)]
        public float farQuestLifePercentage { get; set; }
        [Required]
        [ProtoMember(90)]
        public float farQuestManaPercentage { get; set; }
        /// <summary>
        /// getFightPower computes a value but does not write it into this field.
        /// </summary>
        [ProtoMember(100)]
        [Required]
        public int fightPower { get; set; }
        [ProtoMember(110)]
        [Required]
        public int awakenTier { get; set; }
        /// <summary>
        /// Keyed by skillId. Entries at level 0 are placeholders that getSkillById creates for
        /// skills still locked by rank.
        /// </summary>
        [ProtoMember(190)]
        [NotMapped]
        public Dictionary<int, HeroSkillDBEntity> skillDict = new Dictionary<int, HeroSkillDBEntity>();
        /// <summary>
        /// Keyed by slot pos, which equipItemDict matches to the index in rankEntity.equipList. An
        /// enchantValue of -1 marks an empty slot.
        /// </summary>
        [NotMapped]
        [ProtoMember(200)]
        public Dictionary<int, HeroEquipDBEntity> equipDict = new Dictionary<int, HeroEquipDBEntity>();
        [NotMapped]
        [ProtoMember(210)]
        public Dictionary<int, HeroAwakenEquipDBEntity> awakenDic = new Dictionary<int, HeroAwakenEquipDBEntity>();
        [ProtoMember(220)]
        [NotMapped]
        public Dictionary<int, HeroEnchantData> enchantDic = new Dictionary<int, HeroEnchantData>();
        #endregion

        #region private property
        [NotMapped]
        private int _heroId;
        [NotMapped]
        private int _exp;
        [NotMapped]
        private int _star;
        [NotMapped]
        private int _rank;

        /// <summary>
        /// Lazy caches: null until first read and reset to null by the key setters above.
        /// </summary>
        [NotMapped]
        private HeroStarExcelEntity _starEntity;
        [NotMapped]
        private HeroStarPriceExcelEntity _starPriceEntity;
        [NotMapped]
        private HeroRankExcelEntity _rankEntity;
        [NotMapped]
        private HeroLevelExpData _levelData;
        [NotMapped]
        private HeroExcelEntity _heroExcelEntity;
        #endregion

        #region public property

        [NotMapped]
        public HeroStarExcelEntity starEntity
        {
            get
            {
                // A null result is not cached, so a missing table row is looked up again on every
                // read; the same holds for the other lazy getters.
                if (_starEntity == null)
                {
                    _starEntity = HeroStarExcelManager.Instance.getStarEntity(heroId, star);
                }
                return _starEntity;
            }
        }
        [NotMapped]
        public HeroStarPriceExcelEntity starPriceEntity
        {
            get
            {
                if (_starPriceEntity == null)
                {
                    // Keyed by star alone, so all heroes at the same star share one price row.
                    _starPriceEntity = HeroStarPriceExcelManager.Instance.GetDataByID(star);
                }
                return _starPriceEntity;
            }
        }

        [NotMapped]
        public HeroRankExcelEntity rankEntity
        {
            get
            {
                if (_rankEntity == null)
                {
                    _rankEntity = HeroRankExcelManager.Instance.getHeroRankEntity(heroId, rank);
                }
                return _rankEntity;
            }
        }
        
        [NotMapped]
        public HeroRankDataExcelEntity rankDataEntity
        {
            get
            {
                // Not cached; looked up by rank on every read.
                return DataWithIDManager<HeroRankDataExcelEntity, int>.Instance.GetDataByID(rank);
            }
        }

        [NotMapped]
        public HeroLevelExpData levelData
        {
            get
            {
                if (_levelData == null)
                {
                    // Resolves the level from the raw total exp held in _exp.
                    _levelData = HeroLevelExcelManager.Instance.getLevelDataFromExp(_exp);
                }
                return _levelData;
            }
        }

        [NotMapped]
        public HeroExcelEntity heroExcelEntity
        {
            get
            {
                if (_heroExcelEntity == null)
                {
                    _heroExcelEntity = HeroExcelManager.Instance.GetDataByID(heroId);
                }
                return _heroExcelEntity;
            }
        }

        [NotMapped]
        public HeroAwakenExcelEntity heroAwakenExcelEntity
        {
            get
            {
                // Not cached. The key joins heroId and awakenTier with an underscore, so hero 12
                // at tier 2 gives "12_2".
                return HeroAwakenExcelManager.Instance.GetDataByID(heroId.ToString() + "_" + awakenTier.ToString());
            }
        }

        [NotMapped]
        public Dictionary<int, ItemDBEntity> equipItemDict
        {
            get
            {
                // Builds a fresh dictionary on every read, with one entry per slot of the current
                // rank's equipList, keyed by slot index.
                Dictionary<int, ItemDBEntity> ret = new Dictionary<int, ItemDBEntity>();

                if (rankEntity != null)
                {
                    for (int i = 0; i < rankEntity.equipList.Count; ++i)
                    {
                        // These defaults mean no item and not equipped.
                        ItemDBEntity itemDB = new ItemDBEntity();
                        itemDB.itemId = 0;
                        itemDB.enchantValue = -1;
                        // An id missing from the item table leaves the slot at itemId 0 and
                        // enchant -1, even when equipDict holds that slot. Example: equipList
                        // [501, 999] with only 501 in the table, and equipDict holding pos 0 at
                        // enchant 2, gives {0: 501/2, 1: 0/-1}.
                        if (DataWithIDManager<ItemExcelEntity, int>.Instance.GetTable.ContainsKey(rankEntity.equipList[i]))
                        {
                            itemDB.itemId = rankEntity.equipList[i];
                            if (equipDict.ContainsKey(i))
                            {
                                itemDB.enchantValue = equipDict[i].enchantValue;
                            }
                        }
                        ret.Add(i, itemDB);
                    }
                }
                return ret;
            }
        }
        #endregion

        #region function

        public void cleanAllEquip()
        {
            // Marks every slot empty without removing the entries, so equipItemDict and
            // getHeroAttributes treat them as unequipped. Cached attributes keep their old values
            // until forceRefresh.
            foreach (var pair in equipDict)
            {
                pair.Value.enchantValue = -1;
            }
        }

        public void changeEquipValue(PlayerData playerData, int pos, int newEnchantValue)
        {
            // An existing slot is updated in place. Otherwise a factory-made entry for this hero
            // is filled with pos, enchant and heroKey and stored under pos.
            if (equipDict.ContainsKey(pos))
            {
                equipDict[pos].enchantValue = newEnchantValue;
            }
            else
            {
                HeroEquipDBEntity heroEquip = DataFactoryBase.Instance.createEquip(playerData, this);
                heroEquip.pos = pos;
                heroEquip.enchantValue = newEnchantValue;
                heroEquip.heroKey = this.heroKey;
                equipDict.Add(pos, heroEquip);
            }
        }

        public List<HeroSkillDBEntity> getAllSkills(PlayerData playerData)
        {
            // Walks newSkillList of the current awaken tier by index. Ids missing from the skill
            // table are left out, and each call can add entries to skillDict through getSkillById.
            List<HeroSkillDBEntity> list = new List<HeroSkillDBEntity>();

            for (int i = 0; i < heroAwakenExcelEntity.newSkillList.Count; ++i)
            {
                HeroSkillDBEntity skill = getSkill(playerData, i);
                if (skill != null) list.Add(skill);
            }

            return list;
        }

        public HeroSkillDBEntity getSkill(PlayerData playerData, int index)
        {
            // Only the upper bound is checked, so index must be non-negative.
            if (index < heroAwakenExcelEntity.newSkillList.Count)
            {
                int skillId = heroAwakenExcelEntity.newSkillList[index];
                return getSkillById(playerData, skillId);
            }
            else
            {
                return null;
            }
        }

        public HeroSkillDBEntity getSkillById(PlayerData playerData, int skillId)
        {
            var skillEntity = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID(skillId);
            // An unknown skillId returns null and leaves skillDict untouched.
            if (skillEntity != null)
            {
                HeroSkillDBEntity ret = null;
                // Unlocked case: a stored entry at level 0 or below is raised to 1, and a new
                // entry starts at 1. Example: rank 5, unlockRank 3 and a stored level 0 returns
                // that same entry at level 1.
                if (rank >= skillEntity.unlockRank)
                {
                    if (skillDict.ContainsKey(skillId))
                    {
                        if (skillDict[skillId].level <= 0)
                        {
                            skillDict[skillId].level = 1;
                        }
                        return skillDict[skillId];
                    }
                    ret = DataFactoryBase.Instance.createHeroSkill(playerData, this);
                    ret.level = 1;

                    skillDict.Add(skillId, ret);
                }
                else
                {
                    // Locked case: a stored entry is returned unchanged. Otherwise a level 0
                    // placeholder is stored, so the skill later unlocks from that same entry.
                    if (skillDict.ContainsKey(skillId)) return skillDict[skillId];
                    ret = DataFactoryBase.Instance.createHeroSkill(playerData, this);
                    ret.level = 0;
                    skillDict.Add(skillId, ret);
                }
                // Only newly created entries get their ids set here; stored entries returned
                // earlier keep the ids they already have.
                ret.heroId = heroId;
                ret.skillId = skillId;
                ret.heroKey = heroKey;
                return ret;
            }

            return null;
        }

        /// <summary>
        /// Get the time the mercenary was on... 
        /// </summary>
        public TimeSpan getMercenaryKeepTime(DateTime nowTime)
        {
            // A hero that is not a mercenary yields a zero duration, which also makes the
            // time-based gold zero.
            if (isMercenary)
            {
                return nowTime.Subtract(mercenaryStartTime);
            }
            
            return new TimeSpan();
        }

        public int mercenaryUsingPrice()
        {
            // Base price plus a per-level price. If the constants are fractional, Convert.ToInt32
            // rounds the total to the nearest whole number, and it throws OverflowException when
            // the total is out of int range.
            return Convert.ToInt32(GameDefinitions.Instance.MERCENARY_PRICE_BASE + (levelData.level * GameDefinitions.Instance.MERCENARY_PRICE_LEVEL));
        }

        public int mercenaryReturnGoldByTime(DateTime nowTime)
        {
            // Gold grows linearly with seconds held: 90 seconds at bonus B gives 90 × B, rounded
            // by Convert.ToInt32.
            return Convert.ToInt32(GameDefinitions.Instance.MERCENARY_BONUS_PER_SECOND * getMercenaryKeepTime(nowTime).TotalSeconds);
        }

        public int totalMercenaryReturnGold(DateTime nowTime)
        {
            // A hero that is not a mercenary returns 0, even when mercenaryGoldValue holds gold.
            if (isMercenary)
            {
                return mercenaryReturnGoldByTime(nowTime) + mercenaryGoldValue;
            }
            return 0;
        }

        public int getHeroFirstSummonSoulGemAmount()
        {
            // Summon price at the hero's current star, read from the shared star price row.
            return starPriceEntity.summonPrice;
        }

        /// <summary>
        /// Shared by every caller. It stays unchanged after exp, star, rank, equipment, awaken or
        /// enchant changes until getHeroAttributes is called with forceRefresh.
        /// </summary>
        private HeroTotalAttribute _totalAttribute = null;
        public HeroTotalAttribute getHeroAttributes(bool forceRefresh = false, PlayerData playerData = null)
        {
            if (_totalAttribute == null || forceRefresh)
            {
                // A new object on each rebuild, so references handed out earlier keep the old
                // values.
                _totalAttribute = new HeroTotalAttribute();

                if (starEntity != null)
                {
                    foreach (var attribute in starEntity.levelAttribute)
                    {
                        // A star multiplier scales the level's base value when the level has one,
                        // and otherwise counts as a flat value. Multiplier 2 on base 10 gives 20.
                        if (levelData.heroLevelData.heroLevelAttributeBase.ContainsKey(attribute.Key))
                        {
                            HeroSingleAttribute attr = new HeroSingleAttribute();
                            attr.attributeType = attribute.Key;
                            attr.valueFromHeroLevel = attribute.Value * levelData.heroLevelData.heroLevelAttributeBase[attribute.Key];
                            _totalAttribute.plusSingleAttr(attr);
                        }
                        else
                        {
                            HeroSingleAttribute attr = new HeroSingleAttribute();
                            attr.attributeType = attribute.Key;
                            attr.valueFromHeroLevel = attribute.Value;
                            _totalAttribute.plusSingleAttr(attr);
                        }
                    }
                }

                // Ranks 1 to rank−1 are complete, so every item listed for them counts. For
                // example, rank 4 sums the equipment of ranks 1, 2 and 3.
                for (int j = 1; j < rank; ++j)
                {
                    HeroRankExcelEntity heroRank = HeroRankExcelManager.Instance.getHeroRankEntity(heroId, j);
                    if (heroRank != null)
                    {
                        foreach (int itemId in heroRank.equipList)
                        {
                            ItemDBEntity itemDB = new ItemDBEntity(itemId, 1, 0);
                            foreach (var pair in itemDB.excelData.itemAttributes.Values)
                            {
                                HeroSingleAttribute attr = new HeroSingleAttribute();
                                attr.attributeType = pair.attributeType;
                                // baseValue is scaled by 0.01, so 15 becomes 0.15.
                                attr.multiFromPastEquip = pair.baseValue * 0.01f;
                                _totalAttribute.plusSingleAttr(attr);
                            }
                        }
                    }
                }

                if (equipItemDict != null)
                {
                    foreach (ItemDBEntity itemDB in equipItemDict.Values)
                    {
                        // Only slots with enchant 0 or higher count as equipped; -1 slots,
                        // including unknown items, are skipped.
                        if (itemDB.enchantValue >= 0)
                        {
                            foreach (var pair in itemDB.excelData.itemAttributes.Values)
                            {
                                HeroSingleAttribute attr = new HeroSingleAttribute();
                                attr.attributeType = pair.attributeType;
                                attr.multiFromCurrentEquip = (pair.baseValue * 0.01f);
                                _totalAttribute.plusSingleAttr(attr);
                            }
                        }
                    }
                }

                if (playerData != null)
                {
                    // Guild bonuses apply only when guild data, buildings and self data are loaded
                    // and the player's position is above AwaitForJoin.
                    if (playerData.guildContainer.guildData != null && playerData.guildContainer.guildBuildings != null && playerData.guildContainer.selfData != null && playerData.guildContainer.selfData.guildPosition > GuildPositionType.AwaitForJoin)
                        foreach (GuildBuildingDBEntity building in playerData.guildContainer.guildBuildings)
                        {
                            GuildBuildingExcelEntity buildingExcel = DataWithIDManager<GuildBuildingExcelEntity, int>.Instance.GetDataByID(building.buildingId);
                            // A building whose attribute name is not an AttributeType member is
                            // skipped. Enum.IsDefined matches the name case-sensitively, while the
                            // parse ignores case.
                            if (Enum.IsDefined(typeof(AttributeType), buildingExcel.attribute))
                            {
                                AttributeType attType = (AttributeType)Enum.Parse(typeof(AttributeType), buildingExcel.attribute, true);
                                // Only attributes already gathered above receive a bonus.
                                if (_totalAttribute.attributes.ContainsKey(attType))
                                {
                                    HeroSingleAttribute attributeModified = _totalAttribute.attributes[attType];
                                    // The field is cleared before totalValue is read and then
                                    // replaced, so two buildings on the same attribute do not add
                                    // up and the later one wins. The bonus is in thousandths:
                                    // attributeBonus 50 on a total of 2000 gives 100.
                                    attributeModified.valueFromGuildBuilding = 0;
                                    float totalvalue = attributeModified.totalValue;
                                    attributeModified.valueFromGuildBuilding = totalvalue * building.levelData.buildingLevelData.attributeBonus * 0.001f;
                                }
                            }
                        }
                }

                if (awakenDic != null)
                {
                    foreach (var pair in awakenDic)
                    {
                        // The awaken row is indexed by heroId and then by the entry's own tier,
                        // not by awakenTier.
                        HeroAwakenExcelEntity awakenEntity = HeroAwakenExcelManager.Instance.heroAwakenTable[heroId][pair.Value.tier];
                        foreach (var attributePair in awakenEntity.awakenAttribute)
                        {
                            HeroSingleAttribute attribute = new HeroSingleAttribute();
                            attribute.attributeType = attributePair.Key;
                            // The per-level multiplier is raised to totalLevel: 1.05 with
                            // totalLevel 3 gives about 1.158.
                            attribute.multiFromAwaken = (float)Math.Pow(attributePair.Value, pair.Value.totalLevel);
                            _totalAttribute.plusSingleAttr(attribute);
                        }
                    }
                }

                if (enchantDic != null)
                {
                    foreach (var pair in enchantDic)
                    {
                        foreach (var attributePair in pair.Value.attributeDic)
                        {
                            HeroSingleAttribute attribute = new HeroSingleAttribute();
                            attribute.attributeType = attributePair.Key;
                            // param is stored as an increase, so 0.1 becomes a multiplier of 1.1.
                            attribute.multiFromHeroEnchant = 1 + attributePair.Value.param;
                            _totalAttribute.plusSingleAttr(attribute);
                        }
                    }
                }
            }

            return _totalAttribute;
        }

        /// <returns>fight power.</returns>
        public int getFightPower(PlayerData playerData = null, bool forceRefresh = false)
        {
            // playerData feeds only the skill part. getHeroAttributes is called without it, so
            // guild bonuses count only if the cached result already holds them.
            float result = 0;
            var attributes = getHeroAttributes(forceRefresh).attributes;
            // Fewer than six attribute entries returns 0 before the six lookups below.
            if (attributes.Count < 6) return 0;

            // Life counts one fifteenth as much as each of the other five stats.
            result += attributes[AttributeType.Life].totalValue / 15f;
            result += attributes[AttributeType.Atk].totalValue;
            result += attributes[AttributeType.Def].totalValue;
            result += attributes[AttributeType.Agi].totalValue;
            result += attributes[AttributeType.Dex].totalValue;
            result += attributes[AttributeType.Res].totalValue;

            // The average of the six weighted stats is the unit for the skill bonuses.
            float avrgValue = result / 6;

            if (playerData != null)
            {
                // With playerData, skills come from the awaken skill list and may be created in
                // skillDict. Without it, only skills already stored count.
                List<HeroSkillDBEntity> lSkills = getAllSkills(playerData);

                foreach (HeroSkillDBEntity skill in lSkills)
                {
                    // Each skill adds avg × 1.7^(level−1): level 1 adds avg, level 2 adds 1.7 ×
                    // avg, and level 0 adds nothing.
                    if (skill.level > 0)
                        result += ((float)Math.Pow(1.7, skill.level - 1) * avrgValue);
                }
            }
            else
            {
                foreach (HeroSkillDBEntity skill in skillDict.Values)
                {
                    if (skill.level > 0)
                        result += ((float)Math.Pow(1.7, skill.level - 1) * avrgValue);
                }
            }

            // Example: six stats giving 600, with average 100, plus one level 2 skill (170) makes
            // 770. log base 1.07 of 770 is about 98.2, cubed about 947000, and divided by 1000
            // about 947.
            result = (float)(Math.Pow(Math.Log(result, 1.07), 3)) / 1000;
            // A tank's power is divided by 1.15, so 947 becomes about 823.
            if (heroExcelEntity.heroType == AttributeType.Tank) result /= 1.15f;

            // Math.Round sends exact halves to the nearest even integer.
            return (int)Math.Round(result);
        }

        [NotMapped]
        public SingleHeroFightData farQuestFightData
        {
            get
            {
                // Built new on each read, so changing the returned object does not change this
                // hero.
                SingleHeroFightData ret = new SingleHeroFightData();
                ret.heroId = this.heroId;
                ret.lifePercentage = farQuestLifePercentage;
                ret.manaPercentage = farQuestManaPercentage;
                return ret;
            }
            set
            {
                // Null data, or data for another heroId, is ignored.
                if (value != null && heroId == value.heroId)
                {
                    farQuestLifePercentage = value.lifePercentage;
                    farQuestManaPercentage = value.manaPercentage;
                }
            }
        }
        #endregion

        /// <summary>
        /// Gives a compact summary such as "id:12,lv:30,star:4,rank:5,equip:013,skill:10". Each
        /// equip digit is enchantValue+1, so an empty slot shows 0, and skill levels are joined
        /// with no separator.
        /// </summary>
        public override string ToString()
        {
            string ret = string.Empty;

            string equipString = string.Empty;
            foreach (var pair in equipItemDict.Values)
            {
                equipString += (pair.enchantValue + 1).ToString();
            }

            string skillString = string.Empty;
            foreach (var pair in skillDict.Values)
            {
                skillString += pair.level;
            }

            ret = "id:" + heroId + ",lv:" + levelData.level + ",star:" + star + ",rank:" + rank + ",equip:" + equipString + ",skill:" + skillString;

            return ret;
        }

        /// <summary>
        /// Reads the id, lv, star and rank parts of ToString output; equip, skill and unknown keys
        /// are skipped. Each part needs a colon followed by an integer, or the index or int.Parse
        /// throws.
        /// </summary>
        public static HeroDBEntity GetHeroFromString(string input)
        {
            HeroDBEntity ret = new HeroDBEntity();

            string[] detailSplitted = input.Split(',');
            foreach (string detail in detailSplitted)
            {
                var values = detail.Split(':');
                switch (values[0])
                {
                    case "id":
                        ret.heroId = int.Parse(values[1]);
                        break;
                    case "lv":
                        // The level is written onto the levelData object resolved from exp, not
                        // into exp, so a later exp change discards it.
                        ret.levelData.level = int.Parse(values[1]);
                        break;
                    case "star":
                        ret.star = int.Parse(values[1]);
                        break;
                    case "rank":
                        ret.rank = int.Parse(values[1]);
                        break;
                    case "equip":
                        break;
                    case "skill":
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Dispatches on sortingType. Unknown types fall back to ascending heroId, as HeroSort_ById
        /// does.
        /// </summary>
        public int CompareTo(PlayerData playerData, HeroDBEntity y, HeroSortingType sortingType)
        {
            if (sortingType == HeroSortingType.HeroSort_ById)
            {
                return this.heroId.CompareTo(y.heroId);
            }
            else if (sortingType == HeroSortingType.HeroSort_ByLevel)
            {
                return CompareToByLevel(playerData, y);
            }
            else if (sortingType == HeroSortingType.HeroSort_ByFightPower)
            {
                return CompareToByFightPower(playerData, y);
            }
            else if (sortingType == HeroSortingType.HeroSort_ByRarity)
            {
                return CompareToByRarity(playerData, y);
            }
            else
            {
                return this.heroId.CompareTo(y.heroId);
            }
        }

        /// <summary>
        /// Higher level comes first, then higher rank, star and fight power; ties end on ascending
        /// heroId. Negating each CompareTo makes the order descending.
        /// </summary>
        public int CompareToByLevel(PlayerData playerData, HeroDBEntity y)
        {
            int equalLevel = this.levelData.level.CompareTo(y.levelData.level);
            if (equalLevel != 0)
            {
                return -1 * equalLevel;
            }

            int equalRank = this.rank.CompareTo(y.rank);
            if (equalRank != 0)
            {
                return -1 * equalRank;
            }

            int equalStar = this.star.CompareTo(y.star);
            if (equalStar != 0)
            {
                return -1 * equalStar;
            }

            // Fight power with playerData calls getAllSkills, which may add skill entries to both
            // heroes.
            int equalFightPower = this.getFightPower(playerData).CompareTo(y.getFightPower(playerData));
            if (equalFightPower != 0)
            {
                return -1 * equalFightPower;
            }

            return this.heroId.CompareTo(y.heroId);
        }

        /// <summary>
        /// Fight power comes first, then level, rarity, rank and star, all descending, with
        /// ascending heroId last.
        /// </summary>
        public int CompareToByFightPower(PlayerData playerData, HeroDBEntity y)
        {
            int equalFightPower = this.getFightPower(playerData).CompareTo(y.getFightPower(playerData));
            if (equalFightPower != 0)
            {
                return -1 * equalFightPower;
            }

            int equalLevel = this.levelData.level.CompareTo(y.levelData.level);
            if (equalLevel != 0)
            {
                return -1 * equalLevel;
            }

            int equalRarity = this.heroExcelEntity.heroRarity.CompareTo(y.heroExcelEntity.heroRarity);
            if (equalRarity != 0)
            {
                return -1 * equalRarity;
            }

            int equalRank = this.rank.CompareTo(y.rank);
            if (equalRank != 0)
            {
                return -1 * equalRank;
            }

            int equalStar = this.star.CompareTo(y.star);
            if (equalStar != 0)
            {
                return -1 * equalStar;
            }

            int equalFightPower2 = this.getFightPower(playerData).CompareTo(y.getFightPower(playerData));
            if (equalFightPower2 != 0)
            {
                return -1 * equalFightPower2;
            }

            return this.heroId.CompareTo(y.heroId);
        }

        /// <summary>
        /// Rarity comes first, then level, fight power, rank and star, all descending, with
        /// ascending heroId last.
        /// </summary>
        public int CompareToByRarity(PlayerData playerData, HeroDBEntity y)
        {
            int equalRarity = this.heroExcelEntity.heroRarity.CompareTo(y.heroExcelEntity.heroRarity);
            if (equalRarity != 0)
            {
                return -1 * equalRarity;
            }

            int equalLevel = this.levelData.level.CompareTo(y.levelData.level);
            if (equalLevel != 0)
            {
                return -1 * equalLevel;
            }

            int equalFightPower = this.getFightPower(playerData).CompareTo(y.getFightPower(playerData));
            if (equalFightPower != 0)
            {
                return -1 * equalFightPower;
            }

            int equalRank = this.rank.CompareTo(y.rank);
            if (equalRank != 0)
            {
                return -1 * equalRank;
            }

            int equalStar = this.star.CompareTo(y.star);
            if (equalStar != 0)
            {
                return -1 * equalStar;
            }

            int equalFightPower2 = this.getFightPower(playerData).CompareTo(y.getFightPower(playerData));
            if (equalFightPower2 != 0)
            {
                return -1 * equalFightPower2;
            }

            return this.heroId.CompareTo(y.heroId);
        }

        /// <summary>
        /// Comparison for List.Sort that orders by teamPosition and then by table id, highest
        /// first; HeroSequenceSortInverse orders lowest first.
        /// </summary>
        public static int HeroSequenceSort(HeroDBEntity x, HeroDBEntity y)
        {
            return HeroSequenceSort(x, y, false);
        }

        public static int HeroSequenceSortInverse(HeroDBEntity x, HeroDBEntity y)
        {
            return HeroSequenceSort(x, y, true);
        }

        private static int HeroSequenceSort(HeroDBEntity x, HeroDBEntity y, bool isInverse)
        {
            HeroExcelEntity xHero = x.heroExcelEntity;
            HeroExcelEntity yHero = y.heroExcelEntity;
            // The id is scaled by 0.0001 to break ties within one teamPosition: position 2 with id
            // 15 gives 2.0015. Ids below 10000 stay inside one position step.
            float xSortValue = xHero.teamPosition + 0.0001f * xHero.id;
            float ySortValue = yHero.teamPosition + 0.0001f * yHero.id;
            if (isInverse)
            {
                return xSortValue.CompareTo(ySortValue);
            }
            else
            {
                // The non-inverse order compares y to x, so larger values come first.
                return ySortValue.CompareTo(xSortValue);
            }
        }

        public string getLeaderBoardData()
        {
            // Joins heroId, rank, star, total exp and awakenTier with colons, e.g.
            // "12:5:4:3400:1". absordLeaderboardData reads them back in the same order.
            return this.heroId + ":" + this.rank + ":" + this.star + ":" + this.levelData.totalExp.ToString() + ":" + this.awakenTier;
        }

        public void absordLeaderboardData(string data)
        {
            // Any parse error is swallowed: fields set before the failing part keep their new
            // values and the rest stay as they were. Setting exp from the total rebuilds levelData
            // on its next read.
            try
            {
                string[] detailSplitted = data.Split(':');
                this.heroId = int.Parse(detailSplitted[0]);
                this.rank = int.Parse(detailSplitted[1]);
                this.star = int.Parse(detailSplitted[2]);
                this.exp = int.Parse(detailSplitted[3]);
                this.awakenTier = int.Parse(detailSplitted[4]);
            }
            catch (Exception)
            {
            }
        }

        public int getAccumulatingSoulgems()
        {
            int sum = 0;
            // Summon price at the starting star, plus each star-up price from startingStar up to
            // star−1. startingStar 3 and star 5 gives summonPrice(3) + addStarPrice(3) +
            // addStarPrice(4). A star at or below startingStar adds no star-up price.
            HeroStarPriceExcelEntity outEntity = HeroStarPriceExcelManager.Instance.GetDataByID(heroExcelEntity.startingStar);
            sum += outEntity.summonPrice;
            int starSum = 0;
            for (int i = heroExcelEntity.startingStar; i < this.star; ++i)
            {
                HeroStarPriceExcelEntity innerEntity = HeroStarPriceExcelManager.Instance.GetDataByID(i);
                starSum += innerEntity.addStarPrice;
            }
        
            return sum + starSum;
        }

    }
}

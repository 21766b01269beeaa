/*
 * Holds one monster row from the monster table, mapped by CSVData and serialized with
 * protobuf-net, along with combat stats that have no table or protobuf mapping. Attack definitions
 * are stored as raw string groups in attackPrefabs and turned into MonsterAttack objects on each
 * read of monsterAttackList. MonsterAttack takes a prefab name, a skill type and a gem count from
 * such a group or from a colon-separated string, and fills missing parts with defaults. Names,
 * descriptions and skill names are looked up through Localizer.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class MonsterExcelEntity : DataWithID<int>
    {
        [ProtoBuf.ProtoMember(27)]
        [CSVData("monsterType", Translator = "StringToEnumObject", EnumType = typeof(AttributeType))]
        public AttributeType monsterType;

        [ProtoBuf.ProtoMember(28)]
        [CSVData("elementType", Translator = "StringToEnumObject", EnumType = typeof(ElementType))]
        public ElementType elementType;

        /// <summary>
        /// Each inner StringList is one attack: a prefab name, then optionally a skill type number
        /// and a gem count, read by the MonsterAttack(StringList) constructor.
        /// </summary>
        [ProtoBuf.ProtoMember(25)]
        [CSVData("attackPrefabs", Translator = "StringToListOfStringList")]
        public List<StringList> attackPrefabs = new List<StringList>();
        

        private static string s_MonsterNameCategory = "MonsterNameCategory";
        private static string s_MonsterDescCategory = "MonsterDescCategory";

        public override int ID
        {
            get { return id; }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoBuf.ProtoMember(10)]
        public int id{ get; set; }

        [CSVData("prefab")]
        [ProtoBuf.ProtoMember(20)]
        public string prefab{ get; set; }

        /// <summary>
        /// Builds a new list from attackPrefabs on every read, so changes to the returned objects
        /// are not kept and each read allocates again. A null attackPrefabs gives an empty list.
        /// </summary>
        public List<MonsterAttack> monsterAttackList
        {
            get
            {
                List<MonsterAttack> result = new List<MonsterAttack>();
                if (this.attackPrefabs != null)
                {
                    foreach (StringList stringList in this.attackPrefabs)
                    {
                        MonsterAttack monsterAttack = new MonsterAttack(stringList);
                        result.Add(monsterAttack);
                    }
                }
                return result;
            }
        }

        [CSVData("picture")]
        [ProtoBuf.ProtoMember(50)]
        public string picture { get; set; }

        [ProtoBuf.ProtoMember(55)]
        [CSVData("frame")]
        public string frame { get; set; }

        [CSVData("skin", Translator = "StringToStringList")]
        [ProtoBuf.ProtoMember(57)]
        public List<string> skin { get; set; }

        [CSVData("isBoss", Translator = "StringToTFBool")]
        [ProtoBuf.ProtoMember(60)]
        public bool isBoss { get; set; }

        [CSVData("characterTitle")]
        [ProtoBuf.ProtoMember(70)]
        public string characterTitle { get; set; }

        [CSVData("charactDesc")]
        [ProtoBuf.ProtoMember(71)]
        public string charactDesc { get; set; }  

        [CSVData("rolePosition")]
        [ProtoBuf.ProtoMember(72)]
        public string rolePosition { get; set; }  

		[CSVData("skillId", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(73)]
		public int skillId { get; set; }

        /// <summary>
        /// These stats have no CSVData or ProtoMember attribute, so protobuf-net leaves them out of
        /// serialized data and no table column maps to them.
        /// </summary>
        public int level { set; get; }
        public int Life { set; get; }
        public int Atk { set; get; }
        public int Def { set; get; }

        public int Agi { set; get; }

        public int Dex { set; get; }

        public int Res { set; get; }
        public float size { set; get; }
        public string onHitPassiveStr { set; get; }

        /// <summary>
        /// The localization key is ID, which returns the id column.
        /// </summary>
        public string getName
        {
            get
            {
                return Localizer.GetLocalization(s_MonsterNameCategory, this.ID.ToString(), true);
            }
        }

        public string getDescription
        {
            get
            {
                return Localizer.GetLocalization(s_MonsterDescCategory, this.ID.ToString(), true);
            }
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: value members such as the stats are independent,
        /// but attackPrefabs and skin still refer to the same lists as the original.
        /// </summary>
        public MonsterExcelEntity Clone()
        {
            return (MonsterExcelEntity)this.MemberwiseClone();
        }
    }

    public class MonsterAttack
    {
        /// <summary>
        /// Parsed skill numbers are cast straight to this enum, so member order defines the
        /// mapping: 0 NormalAttack, 1 GemConnection, 2 Ultimate. A number outside that range is
        /// kept as an unnamed value.
        /// </summary>
        public enum SkillType
        {
            NormalAttack,
            GemConnection,
            Ultimate
        }

        public string prefabName;

        public MonsterAttack.SkillType skillType;

        public int gemCount = 1;

        public MonsterAttack(string prefabName, MonsterAttack.SkillType skillType, int gemCount = 1)
        {
            this.prefabName = prefabName;
            this.skillType = skillType;
            this.gemCount = gemCount;
        }

        /// <summary>
        /// Reads up to three entries and ignores any beyond them; at least one entry is needed
        /// because index 0 is always read. Example: [Slash, 1, 4] gives prefab Slash,
        /// GemConnection, gem count 4; [Slash, 2] gives Ultimate with gem count 1; [Slash] gives
        /// NormalAttack with gem count 1. Non-numeric type or count text makes int.Parse throw.
        /// </summary>
        public MonsterAttack(StringList stringList)
        {
            if (stringList.List.Count > 2)
            {
                this.prefabName = stringList.List[0];
                this.skillType = (MonsterAttack.SkillType)int.Parse(stringList.List[1]);
                this.gemCount = int.Parse(stringList.List[2]);
            }
            else if (stringList.List.Count > 1)
            {
                this.prefabName = stringList.List[0]; 
                this.skillType = (MonsterAttack.SkillType)int.Parse(stringList.List[1]);
                this.gemCount = 1;
            }
            else
            {
                this.prefabName = stringList.List[0];
                this.skillType = MonsterAttack.SkillType.NormalAttack;
                this.gemCount = 1;
            }
        }


        /// <summary>
        /// Applies the same defaults as the StringList constructor to a colon-separated string:
        /// "Slash:1:4" gives GemConnection with gem count 4, and "Slash" gives NormalAttack with
        /// gem count 1.
        /// </summary>
        public MonsterAttack(string fullPrefabName)
        {
            string[] strArray = fullPrefabName.Split(new char[] { ':' });
            if (strArray.Length > 2)
            {
                this.prefabName = strArray[0];
                this.skillType = (MonsterAttack.SkillType)int.Parse(strArray[1]);
                this.gemCount = int.Parse(strArray[2]);
            }
            else if (strArray.Length > 1)
            {
                this.prefabName = strArray[0];
                this.skillType = (MonsterAttack.SkillType)int.Parse(strArray[1]);
                this.gemCount = 1;
            }
            else
            {
                this.prefabName = strArray[0];
                this.skillType = MonsterAttack.SkillType.NormalAttack;
                this.gemCount = 1;
            }
        }

        public string skillName
        {
            get
            {
                // Keyed by prefab name, so attacks that share a prefab also share a skill name.
                return Localizer.GetLocalization("MonsterSkillCategory", this.prefabName, true);

            }
        }
    }
}

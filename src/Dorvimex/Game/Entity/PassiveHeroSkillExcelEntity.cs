/*
 * Holds passive hero skill rows, which hero skills look up by their own id. Each row has class,
 * element and attribute types and a value that grows linearly with skill level.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class PassiveHeroSkillExcelEntity : DataWithID<int>
    {
        public override int ID { get { return id; } }
        
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; } 
        
        [ProtoMember(20)]
        [CSVData("classType", Translator = "StringToEnumObject", EnumType = typeof(AttributeType))]
        public AttributeType classType { get; set; }
        
        [ProtoMember(30)]
        [CSVData("elementType", Translator = "StringToEnumObject", EnumType = typeof(ElementType))]
        public ElementType elementType { get; set; }
        
        [ProtoMember(40)]
        [CSVData("attributeType", Translator = "StringToEnumObject", EnumType = typeof(AttributeType))]
        public AttributeType attributeType { get; set; }
        
        [ProtoMember(50)]
        [CSVData("baseValue", Translator = "StringToFloat")]
        public float baseValue { get; set; }
        
        [ProtoMember(60)]
        [CSVData("levelIncrease", Translator = "StringToFloat")]
        public float levelIncrease { get; set; }
        
        [ProtoMember(70)]
        [CSVData("isPermanentPassive", Translator = "StringToTFBool")]
        public bool isPermanentPassive { get; set; }

        /// <summary>
        /// Level 1 and below give baseValue, and each level above 1 adds levelIncrease. With
        /// baseValue 10 and levelIncrease 2.5, level 4 gives 10 + 3 × 2.5 = 17.5.
        /// </summary>
        public float getValue(int level)
        {
            if (level <= 0)
            {
                return baseValue;
            }
            
            return baseValue + (level - 1) * levelIncrease;
        }
    }

    public class PassiveHeroSkillExcelManager : DataWithIDManager<PassiveHeroSkillExcelEntity, int>
    {
    }
}

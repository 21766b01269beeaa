/*
 * Describes one gift configuration row keyed by a string id: fixed first items, a main item
 * category, numeric tuning values, and flags that switch item categories on or off. The flags are
 * tied to MilkItemCategory members by property name. avalibleTable uses reflection to collect
 * every bool property whose name is a defined category, and getOneItemAvalible reads that map.
 * firstItems is parsed by the same pair-based StringToItemList used for missions, and
 * SO_MGiftMainExcelManager adds nothing to its base manager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class SO_MGiftMainExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// Cache for avalibleTable; it stays null until the first read and is not rebuilt
        /// afterwards.
        /// </summary>
        private Dictionary<MilkItemCategory,bool> _avalibleTable;
        public override string ID
        {
            get
            {
                return id;
            }          
        }

        //String
        [ProtoBuf.ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }

        //List<ItemDBEntity>
        [ProtoBuf.ProtoMember(11)]
        [CSVData("firstItems", Translator = "StringToItemList")]
        public List<ItemDBEntity> firstItems { get; set; }

        //MilkItemCategory
        [ProtoBuf.ProtoMember(12)]
        [CSVData("firstMainItemCategory", Translator = "StringToEnumObject", EnumType = typeof(MilkItemCategory))]
        public MilkItemCategory firstMainItemCategory { get; set; }

        //float
        [ProtoBuf.ProtoMember(13)]
        [CSVData("NOneAndLarger", Translator = "StringToFloat")]
        public float NOneAndLarger { get; set; }

        //float
        [ProtoBuf.ProtoMember(14)]
        [CSVData("NOneAndSmaller", Translator = "StringToFloat")]
        public float NOneAndSmaller { get; set; }

        //IntRange
        [ProtoBuf.ProtoMember(20)]
        [CSVData("itemCount", Translator = "StringToIntRange")]
        public IntRange itemCount { get; set; }

        //float
        [ProtoBuf.ProtoMember(21)]
        [CSVData("totalItemValues", Translator = "StringToFloat")]
        public float totalItemValues { get; set; }

        //float
        [ProtoBuf.ProtoMember(22)]
        [CSVData("mainItemRatio", Translator = "StringToFloat")]
        public float mainItemRatio { get; set; }

        //float
        [ProtoBuf.ProtoMember(28)]
        [CSVData("soulGemChance", Translator = "StringToFloat")]
        public float soulGemChance { get; set; }

        //bool
        [ProtoBuf.ProtoMember(30)]
        [CSVData("SoulGem_R", Translator = "StringToTFBool")]
        public bool SoulGem_R { get; set; }

        //bool
        [ProtoBuf.ProtoMember(40)]
        [CSVData("SoulGem_SR", Translator = "StringToTFBool")]
        public bool SoulGem_SR { get; set; }

        //bool
        [ProtoBuf.ProtoMember(50)]
        [CSVData("SoulGem_UR", Translator = "StringToTFBool")]
        public bool SoulGem_UR { get; set; }

        //int
        [ProtoBuf.ProtoMember(60)]
        [CSVData("diamondThreshold", Translator = "StringToInt")]
        public int diamondThreshold { get; set; }

        //float
        [ProtoBuf.ProtoMember(65)]
        [CSVData("Diamond", Translator = "StringToFloat")]
        public float Diamond { get; set; }

        //float
        [ProtoBuf.ProtoMember(70)]
        [CSVData("Ticket_SR", Translator = "StringToFloat")]
        public float Ticket_SR { get; set; }

        //float
        [ProtoBuf.ProtoMember(80)]
        [CSVData("Ticket_SRUR", Translator = "StringToFloat")]
        public float Ticket_SRUR { get; set; }

        //bool
        [ProtoBuf.ProtoMember(100)]
        [CSVData("Sub_AwakenCrystal", Translator = "StringToTFBool")]
        public bool Sub_AwakenCrystal { get; set; }

        //bool
        [ProtoBuf.ProtoMember(110)]
        [CSVData("Sub_EquipCrystal", Translator = "StringToTFBool")]
        public bool Sub_EquipCrystal { get; set; }

        //bool
        [ProtoBuf.ProtoMember(120)]
        [CSVData("Sub_AwakenMaterial", Translator = "StringToTFBool")]
        public bool Sub_AwakenMaterial { get; set; }

        //bool
        [ProtoBuf.ProtoMember(130)]
        [CSVData("Sub_EquipMaterial", Translator = "StringToTFBool")]
        public bool Sub_EquipMaterial { get; set; }

        //bool
        [ProtoBuf.ProtoMember(140)]
        [CSVData("Sub_SweepTicket", Translator = "StringToTFBool")]
        public bool Sub_SweepTicket { get; set; }

        //bool
        [ProtoBuf.ProtoMember(150)]
        [CSVData("Sub_RouletteTicket", Translator = "StringToTFBool")]
        public bool Sub_RouletteTicket { get; set; }

        //bool
        [ProtoBuf.ProtoMember(160)]
        [CSVData("Sub_EnergyPotion", Translator = "StringToTFBool")]
        public bool Sub_EnergyPotion { get; set; }

        //bool
        [ProtoBuf.ProtoMember(170)]
        [CSVData("Sub_EnchantCoin", Translator = "StringToTFBool")]
        public bool Sub_EnchantCoin { get; set; }

        //bool
        [ProtoBuf.ProtoMember(180)]
        [CSVData("Sub_GachaTicket", Translator = "StringToTFBool")]
        public bool Sub_GachaTicket { get; set; }

        //bool
        [ProtoBuf.ProtoMember(190)]
        [CSVData("Sub_Gold", Translator = "StringToTFBool")]
        public bool Sub_Gold { get; set; }

        /// <summary>
        /// A property takes part only if its name exactly matches a defined MilkItemCategory name
        /// and its value is a bool. For example, if the enum had members Sub_Gold and Diamond,
        /// Sub_Gold would map to its flag, while Diamond, a float here, would be skipped.
        /// </summary>
        public Dictionary<MilkItemCategory, bool> avalibleTable
        {
            get
            {
                // The map is built once, so flags changed after the first read are not reflected
                // in it.
                if(_avalibleTable == null)
                {
                    _avalibleTable = new Dictionary<MilkItemCategory, bool>();
                    // GetProperties with no arguments returns the public instance and static
                    // properties, and any whose names are not category names drop out at the next
                    // check.
                    foreach(var property in this.GetType().GetProperties())
                    {
                        // Enum.IsDefined with a string compares names case-sensitively, so a
                        // property name must match the enum member's spelling exactly.
                        if(Enum.IsDefined(typeof(MilkItemCategory), property.Name))
                        {
                            var tmp = property.GetValue(this, null);
                            // Only bool values are kept, so a category name reused on a property
                            // of another type is ignored.
                            if(tmp.GetType() == typeof(bool))
                            {
                                var pCategory = (MilkItemCategory)Enum.Parse(typeof(MilkItemCategory), property.Name);
                                _avalibleTable.Add(pCategory, (bool)tmp);
                            }
                        }
                    }
                }

                return _avalibleTable;
            }
        }

        /// <summary>
        /// A category with no bool property of the same name is not in the map and counts as
        /// unavailable.
        /// </summary>
        public bool getOneItemAvalible(MilkItemCategory category)
        {
            if (this.avalibleTable.ContainsKey(category))
            {
                var item = this.avalibleTable[category];
                return item;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Parses the same way as the mission reward translator: newlines are removed, the
        /// inherited StringToListOfStringList splits the text, and each group of exactly two
        /// entries becomes an item id and a quantity. Malformed groups are dropped silently. The
        /// firstItems column names this method as its Translator.
        /// </summary>
        public object StringToItemList(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);

            if (str == string.Empty || str == null) return new List<ItemDBEntity>();

            var itemList = new List<ItemDBEntity>();
            var list = (List<StringList>)StringToListOfStringList(str);
            foreach (var pair in list)
            {
                if (pair.List.Count == 2)
                {
                    try
                    {
                        var itemDBEntity = new ItemDBEntity();
                        itemDBEntity.itemId = Convert.ToInt32(pair.List[0]);
                        itemDBEntity.quantity = Convert.ToInt32(pair.List[1]);
                        itemList.Add(itemDBEntity);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return itemList;
        }
    }
    
    /// <summary>
    /// Uses the base manager unchanged, with rows looked up by their string id.
    /// </summary>
    public class SO_MGiftMainExcelManager : DataWithIDManager<SO_MGiftMainExcelEntity, string>
    {
    }
}

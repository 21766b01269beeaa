/*
 * Describes one price map row: a sequence range set by sequenceForm and sequenceTo, plus a float
 * price for each item category, keyed by sequenceMapId. isMatch tells whether a sequence number
 * falls inside the row's inclusive range, where -1 leaves that side open. priceTable uses
 * reflection to collect every float property whose name is a defined MilkItemCategory member, and
 * getOneItemPrice reads it. Categories with no price return float.MaxValue.
 * SO_MGiftPriceMapExcelManager adds nothing to its base manager.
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
    public class SO_MGiftPriceMapExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// Cache for priceTable; it is built on first read and not refreshed, so later price
        /// changes are not seen through it.
        /// </summary>
        private Dictionary<MilkItemCategory, float> _priceTable;
        /// <summary>
        /// Rows are identified by sequenceMapId, not by their range.
        /// </summary>
        public override int ID
        {
            get
            {
                return sequenceMapId;
            }
        }

        //int
        [ProtoBuf.ProtoMember(10)]
        [CSVData("sequenceMapId", Translator = "StringToInt")]
        public int sequenceMapId { get; set; }

        //int
        [ProtoBuf.ProtoMember(20)]
        [CSVData("sequenceForm", Translator = "StringToInt")]
        public int sequenceForm { get; set; }

        //int
        [ProtoBuf.ProtoMember(30)]
        [CSVData("sequenceTo", Translator = "StringToInt")]
        public int sequenceTo { get; set; }

        //bool
        public bool isMatch(int sequence)
        {
            // Each bound is checked separately and a failure returns at once, so reaching the end
            // means both bounds passed.
            var v = false;

            // Lower bound, inclusive, where -1 means no lower bound. Example: sequenceForm 3
            // accepts 3 and above and rejects 2.
            if (this.sequenceForm == -1|| sequence >= this.sequenceForm)
            {
                v = true;
            }
            else
            {
                return false;
            }

            var w = false;

            // Upper bound, inclusive, where -1 means no upper bound. Example: range 3 to 7 matches
            // 5 and 7 but not 8, while 3 to -1 matches 100.
            if(this.sequenceTo == -1|| sequence <= this.sequenceTo)
            {
                w = true;
            }
            else
            {
                return false;
            }

            return v && w;
        }

        //float
        [ProtoBuf.ProtoMember(40)]
        [CSVData("SoulGem_R", Translator = "StringToFloat")]
        public float SoulGem_R { get; set; }

        //float
        [ProtoBuf.ProtoMember(50)]
        [CSVData("SoulGem_SR", Translator = "StringToFloat")]
        public float SoulGem_SR { get; set; }

        //float
        [ProtoBuf.ProtoMember(60)]
        [CSVData("SoulGem_UR", Translator = "StringToFloat")]
        public float SoulGem_UR { get; set; }

        //float
        [ProtoBuf.ProtoMember(70)]
        [CSVData("Ticket_SR", Translator = "StringToFloat")]
        public float Ticket_SR { get; set; }

        //float
        [ProtoBuf.ProtoMember(80)]
        [CSVData("Ticket_SRUR", Translator = "StringToFloat")]
        public float Ticket_SRUR { get; set; }

        //float
        [ProtoBuf.ProtoMember(90)]
        [CSVData("Diamond", Translator = "StringToFloat")]
        public float Diamond { get; set; }

        //float
        [ProtoBuf.ProtoMember(100)]
        [CSVData("Sub_AwakenCrystal", Translator = "StringToFloat")]
        public float Sub_AwakenCrystal { get; set; }

        //float
        [ProtoBuf.ProtoMember(110)]
        [CSVData("Sub_EquipCrystal", Translator = "StringToFloat")]
        public float Sub_EquipCrystal { get; set; }

        //float
        [ProtoBuf.ProtoMember(120)]
        [CSVData("Sub_AwakenMaterial", Translator = "StringToFloat")]
        public float Sub_AwakenMaterial { get; set; }

        //float
        [ProtoBuf.ProtoMember(130)]
        [CSVData("Sub_EquipMaterial", Translator = "StringToFloat")]
        public float Sub_EquipMaterial { get; set; }

        //float
        [ProtoBuf.ProtoMember(140)]
        [CSVData("Sub_SweepTicket", Translator = "StringToFloat")]
        public float Sub_SweepTicket { get; set; }

        //float
        [ProtoBuf.ProtoMember(150)]
        [CSVData("Sub_RouletteTicket", Translator = "StringToFloat")]
        public float Sub_RouletteTicket { get; set; }

        //float
        [ProtoBuf.ProtoMember(160)]
        [CSVData("Sub_EnergyPotion", Translator = "StringToFloat")]
        public float Sub_EnergyPotion { get; set; }

        //float
        [ProtoBuf.ProtoMember(170)]
        [CSVData("Sub_EnchantCoin", Translator = "StringToFloat")]
        public float Sub_EnchantCoin { get; set; }

        //float
        [ProtoBuf.ProtoMember(180)]
        [CSVData("Sub_GachaTicket", Translator = "StringToFloat")]
        public float Sub_GachaTicket { get; set; }

        //float
        [ProtoBuf.ProtoMember(190)]
        [CSVData("Sub_Gold", Translator = "StringToFloat")]
        public float Sub_Gold { get; set; }

        /// <summary>
        /// Only properties whose names exactly match a defined MilkItemCategory member and whose
        /// values are floats enter the map, so price columns must share the category names. The int
        /// range fields are left out even if a name matched.
        /// </summary>
        public Dictionary<MilkItemCategory, float> priceTable
        {
            get
            {
                // Built once; every read after the first returns the same dictionary.
                if (_priceTable == null)
                {
                    _priceTable = new Dictionary<MilkItemCategory, float>();
                    foreach (var property in this.GetType().GetProperties())
                    {
                        if (Enum.IsDefined(typeof(MilkItemCategory), property.Name))
                        {
                            var tmp = property.GetValue(this, null);
                            // The runtime type check filters out int properties, so only the float
                            // price columns remain.
                            if (tmp.GetType() == typeof(float))
                            {
                                var pCategory = (MilkItemCategory)Enum.Parse(typeof(MilkItemCategory), property.Name);
                                _priceTable.Add(pCategory, (float)tmp);
                            }
                        }
                    }
                }

                return _priceTable;
            }
        }

        /// <summary>
        /// Returns the category's price, or float.MaxValue when the row has no float property of
        /// that name.
        /// </summary>
        public float getOneItemPrice(MilkItemCategory category)
        {
            if (this.priceTable.ContainsKey(category))
            {
                var item = this.priceTable[category];
                return item;
            }
            else
            {
                // float.MaxValue compares above any finite price, so an unpriced category ranks as
                // the most expensive.
                return float.MaxValue;
            }
        }
    }

    /// <summary>
    /// Uses the base manager unchanged, with rows looked up by sequenceMapId.
    /// </summary>
    public class SO_MGiftPriceMapExcelManager : DataWithIDManager<SO_MGiftPriceMapExcelEntity, int>
    {
    }
}

/*
 * Describes one sub-offer of an exchange, keyed by mainId and subId, with its rules, an
 * eligibility condition on how many of one item the player holds, and a price. The StringTo
 * methods are the CSV translators named in the attributes and build the rule list and price from
 * text. getItemEntries concatenates what each rule expands to. After a successful base Init the
 * manager indexes every row by mainId then subId, so all sub-offers of one exchange can be listed,
 * while single lookups go through the composite string ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.DataStructures;
using ProtoBuf;

namespace Dorvimex.Game.Entity {
    [ProtoContract]
    public class ExceptionExchangeSubExcelEntity : DateTimeEventDataWithID<string> {
        /// <summary>
        /// Composite key: mainId 3 and subId 12 give "3_12", the same string getByMainSubId builds.
        /// </summary>
        public override string ID {
            get {
                return mainId + "_" + subId;
            }
        }

        [CSVData("mainId", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int mainId { get; set; }

        [CSVData("subId", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int subId { get; set; }

        [CSVData("exchangeRule", Translator = "StringToExExEntryList")]
        [ProtoMember(30)]
        public List<ExceptionExchangeEntry> exchangeRule { get; set; }

        [ProtoMember(40)]
        [CSVData("conditionItemId", Translator = "StringToInt")]
        public int conditionItemId { get; set; }

        [CSVData("conditionItemLimit", Translator = "StringToIntRange")]
        [ProtoMember(50)]
        public IntRange conditionItemLimit { get; set; }

        [CSVData("price", Translator = "StringToItem")]
        [ProtoMember(60)]
        public ItemDBEntity price { get; set; }

        /// <summary>
        /// Line breaks are stripped first; an empty string gives no price, otherwise the first two
        /// list values become the item id and quantity.
        /// </summary>
        public object StringToItem(string str) {
            str = str.Replace("\n", String.Empty);
            str = str.Replace("\r", String.Empty);
            if (str == string.Empty || str == null) {
                return null;
            }
            var item = new ItemDBEntity();
            var l = (List<string>)StringToStringList(str);
            item.itemId = Convert.ToInt32(l[0]);
            item.quantity = Convert.ToInt32(l[1]);
            return item;
        }

        public bool isMatchCondiction(PlayerData playerData) {
            int q = playerData.getItemQuantity(conditionItemId);
            // Both bounds are inclusive: with a limit of 1 to 5, holding 0 fails and holding 5
            // passes.
            if (q >= conditionItemLimit.Start && q <= conditionItemLimit.End) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each row needs type, count, min and max; a row with a bad enum name, a non-numeric field
        /// or fewer than four fields is dropped silently, and a null parse gives an empty list.
        /// </summary>
        public object StringToExExEntryList(string str) {
            List<ExceptionExchangeEntry> result = new List<ExceptionExchangeEntry>();
            List<StringList> l = (List<StringList>)StringToListOfStringList(str);
            if (l != null) {
                foreach (StringList item in l) {
                    ExceptionExchangeEntry d2 = new ExceptionExchangeEntry();
                    try {
                        d2.exceptionExchangeType = (ExceptionExchangeType)(int)StringToEnumObject(item.List[0], typeof(ExceptionExchangeType));
                        d2.count = int.Parse(item.List[1]);
                        d2.minQuantity = int.Parse(item.List[2]);
                        d2.maxQuantity = int.Parse(item.List[3]);
                        result.Add(d2);
                    } catch (Exception) {
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps rule order, and since each rule re-randomizes its picks, the result varies per
        /// call.
        /// </summary>
        public List<ExceptionExchangeItemEntry> getItemEntries() {
            List<ExceptionExchangeItemEntry> result = new List<ExceptionExchangeItemEntry>();
            foreach (var item in exchangeRule) {
                result.AddRange(item.getItemEntries());
            }
            return result;
        }
    }

    public class ExceptionExchangeSubExcelManager : DataWithIDManager<ExceptionExchangeSubExcelEntity, string> {

        public Dictionary<int, Dictionary<int, ExceptionExchangeSubExcelEntity>> byIdTable = new Dictionary<int, Dictionary<int, ExceptionExchangeSubExcelEntity>>();

        /// <summary>
        /// The new static field hides the base Instance, so only code going through this type's
        /// Instance reaches the object that fills byIdTable.
        /// </summary>
        public new static ExceptionExchangeSubExcelManager Instance = new ExceptionExchangeSubExcelManager();

        protected override bool Init(bool forceInit = false) {
            bool result = base.Init(forceInit);
            if (result == true) {
                // byIdTable is not cleared here; a repeated mainId and subId pair keeps the later
                // row.
                foreach (var item in m_list) {
                    if (byIdTable.ContainsKey(item.mainId) == false) {
                        byIdTable.Add(item.mainId, new Dictionary<int, ExceptionExchangeSubExcelEntity>());
                    }
                    byIdTable[item.mainId][item.subId] = item;
                }
            }
            return result;
        }

        public ExceptionExchangeSubExcelEntity getByMainSubId(int mainId, int subId) {
            return GetDataByID(mainId + "_" + subId);
        }

        public List<ExceptionExchangeSubExcelEntity> getAllByMainId(int mainId) {
            if (byIdTable.ContainsKey(mainId)) {
                // Returns a fresh list; an unknown mainId gives an empty list rather than null.
                return byIdTable[mainId].Values.ToList();
            }
            return new List<ExceptionExchangeSubExcelEntity>();
        }
    }
}

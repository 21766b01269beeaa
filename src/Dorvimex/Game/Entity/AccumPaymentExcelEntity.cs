/*
 * Defines the cumulative payment tables: a main row per payment group and sub rows for its tiers,
 * each filled from CSV columns and serialized with protobuf by member number. Main rows use mainId
 * as their key. Sub rows use the composite string "mainId_subId". After the base load succeeds,
 * the sub manager's Init groups every sub row into dataTable by mainId, sorted by subId. The main
 * entity's subExcels reads one group from the sub manager's singleton. It caches whatever it gets
 * on first read, so the sub table must be initialized before any main row's subExcels is touched.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.UI;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 累充主excel实体类
    /// </summary>
    [ProtoContract]
    public class AccumPaymentMainExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// 累充类型名称字典
        /// </summary>
        static string s_AccumPaymentCategory = "AccumPaymentCategory";

        /// <summary>
        /// Cache behind subExcels; stays null until the first read. If that read happens before the
        /// sub table is loaded, it holds an empty dictionary from then on.
        /// </summary>
        private SortedDictionary<int, AccumPaymentSubExcelEntity> _subExcels;

        /// <summary>
        /// The group id doubles as the row key, so manager lookups by int use mainId directly.
        /// </summary>
        public override int ID
        {
            get { return mainId; }
        }

        /// <summary>
        /// 累充组id
        /// </summary>
        [ProtoMember(10)]
        [Dorvimex.Core.Libraries.CSV.CSVData("mainId", Translator = "StringToInt")]
        public int mainId
        { get; set; }

        /// <summary>
        /// 累充类型名称
        /// </summary>
        public string getName
        {
            // The lookup key is mainId as text within the category named by
            // s_AccumPaymentCategory. For example, group 3 is looked up as "3".
            get { return Localizer.GetLocalization(s_AccumPaymentCategory, mainId.ToString()); }
        }

        /// <summary>
        /// 活动类型
        /// </summary>
        [ProtoMember(20)]
        [Dorvimex.Core.Libraries.CSV.CSVData("enableType", Translator = "StringToEnumObject", EnumType = typeof(GachaEnableMode))]
        public GachaEnableMode enableType
        { get; set; }

        /// <summary>
        /// 规则
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("ruleType", Translator = "StringToEnumObject", EnumType = typeof(AccumRuleType))]
        [ProtoMember(25)]
        public AccumRuleType ruleType
        { get; set; }
        /// <summary>
        /// 重置方式
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("resetType", Translator = "StringToEnumObject", EnumType = typeof(GiftResetType))]
        [ProtoMember(30)]
        public GiftResetType resetType
        { get; set; }

        /// <summary>
        /// 重置参数
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("resetParam", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int resetParam
        { get; set; }

        /// <summary>
        /// 子项excel
        /// </summary>
        public SortedDictionary<int, AccumPaymentSubExcelEntity> subExcels
        {
            get
            {
                if (_subExcels == null)
                {
                    // Returns the shared dictionary held in the sub manager's dataTable when the
                    // group exists. Otherwise it returns a fresh empty one, and that empty
                    // dictionary is the one cached here.
                    _subExcels = AccumPaymentSubExcelManager.Instance.getListByMainId(mainId);
                }
                return _subExcels;
            }
        }
    }

    /// <summary>
    /// Adds no members of its own; all loading and lookup come from DataWithIDManager.
    /// </summary>
    public class AccumPaymentMainExcelManager : DataWithIDManager<AccumPaymentMainExcelEntity, int>
    {
    }

    /// <summary>
    /// excel子实体类
    /// </summary>
    [ProtoContract]
    public class AccumPaymentSubExcelEntity : DataWithID<string>
    {
        public override string ID
        {
            // Builds the key from both ids joined by an underscore, so mainId 2 and subId 5 give
            // "2_5". getDataByIds builds the same format to look rows up.
            get { return mainId + "_" + subId; }
        }

        /// <summary>
        /// 累充组id
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("mainId", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int mainId
        { get; set; }

        /// <summary>
        /// 子项id
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("subId", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int subId
        { get; set; }

        /// <summary>
        /// 累充额度
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("totalPayment", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int totalPayment
        { get; set; }

        /// <summary>
        /// 获得物品列表
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("gainItemList", Translator = "StringToItemList")]
        [ProtoMember(50)]
        public List<ItemDBEntity> gainItemList
        { get; set; }

        [Dorvimex.Core.Libraries.CSV.CSVData("multiValue", Translator = "StringToInt")]
        [ProtoMember(60)]
        public int multiValue
        { get; set; }
        [Dorvimex.Core.Libraries.CSV.CSVData("multiRatio", Translator = "StringToInt")]
        [ProtoMember(70)]
        public int multiRatio
        { get; set; }

        /// <summary>
        /// Translator named by the gainItemList column. It strips line breaks, splits the text into
        /// entries with DataBase.StringToListOfStringList, and turns each two-part entry into an
        /// item id and quantity. Empty text yields an empty list rather than null.
        /// </summary>
        public object StringToItemList(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }
            // A separate DataBase instance is created here only to reach its list parser.
            DataBase data = new DataBase();
            List<ItemDBEntity> result = new List<ItemDBEntity>();
            List<StringList> list = data.StringToListOfStringList(str) as List<StringList>;
            foreach (StringList temp in list)
            {
                // Entries with any part count other than two are skipped without error.
                if (temp.List.Count == 2)
                {
                    try
                    {
                        // If either part fails integer conversion, the catch below drops just that
                        // entry and parsing continues with the next one.
                        ItemDBEntity itemInfo = new ItemDBEntity();
                        itemInfo.itemId = System.Convert.ToInt32(temp.List[0]);
                        itemInfo.quantity = System.Convert.ToInt32(temp.List[1]);
                        result.Add(itemInfo);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// excel子表下载管理类
    /// </summary>
    public class AccumPaymentSubExcelManager : DataWithIDManager<AccumPaymentSubExcelEntity, string>
    {
        /// <summary>
        /// 单例模式
        /// </summary>
        public static AccumPaymentSubExcelManager Instance = new AccumPaymentSubExcelManager();

        /// <summary>
        /// 根据主id区分的列表（一般情况下也用不到，还是用下面的默认功能较多）
        /// </summary>
        public Dictionary<int, SortedDictionary<int, AccumPaymentSubExcelEntity>> dataTable = new Dictionary<int, SortedDictionary<int, AccumPaymentSubExcelEntity>>();

        protected override bool Init(bool forceInit = false)
        {
            // The grouping below runs only when the base load reports success, so a failed load
            // leaves dataTable as it was.
            bool result = base.Init(forceInit);
            if (result)
            {
                foreach (var temp in m_list)
                {
                    if (!dataTable.ContainsKey(temp.mainId))
                    {
                        dataTable.Add(temp.mainId, new SortedDictionary<int, AccumPaymentSubExcelEntity>());
                    }
                    // Assigning through the indexer means a later row with the same mainId and
                    // subId replaces the earlier one instead of throwing.
                    dataTable[temp.mainId][temp.subId] = temp;
                }
            }
            return result;
        }

        public SortedDictionary<int, AccumPaymentSubExcelEntity> getListByMainId(int mainId)
        {
            if (dataTable.ContainsKey(mainId))
            {
                return dataTable[mainId];
            }
            // Unknown group ids get a new empty dictionary on each call; it is not stored in
            // dataTable.
            return new SortedDictionary<int, AccumPaymentSubExcelEntity>();
        }

        public AccumPaymentSubExcelEntity getDataByIds(int mainId, int subId)
        {
            // Builds the same "mainId_subId" key as the entity's ID and resolves it through the
            // static Instance rather than this object.
            return AccumPaymentSubExcelManager.Instance.GetDataByID(mainId + "_" + subId);
        }
    }
}

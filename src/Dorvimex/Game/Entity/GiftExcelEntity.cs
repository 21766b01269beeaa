/*
 * Defines gift package rows: localized name and description, a price given either as an item or as
 * a cash payment id, gained items, reset rules, purchase limits and constraint ids. getPriceItem
 * turns either price form into an ItemDBEntity for display. getAllSpecialConsumable expands
 * special consumables nested inside gained items, breadth first. StringToItem and StringToItemList
 * are the translators named by the CSV attributes, and both parse "id, quantity" pairs.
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
    [ProtoContract]
    public class GiftExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// XOP礼包名称
        /// </summary>
        static string s_XOPGiftNameCategory = "XOPGiftNameCategory";

        /// <summary>
        /// 礼包描述名称
        /// </summary>
        static string s_GiftDescCategory = "GiftDescCategory";

        public override int ID
        {
            get { return id; }
        }

        [ProtoMember(10)]
        [Dorvimex.Core.Libraries.CSV.CSVData("id", Translator = "StringToInt")]
        public int id
        { get; set; }

        public string getName
        {
            // Name and description come from two separate localization categories, each looked up
            // with id as text.
            get { return Localizer.GetLocalization(s_XOPGiftNameCategory, id.ToString()); }
        }

        public string getDesc
        {
            get { return Localizer.GetLocalization(s_GiftDescCategory, id.ToString()); }
        }

        [ProtoMember(20)]
        [Dorvimex.Core.Libraries.CSV.CSVData("priceType", Translator = "StringToEnumObject", EnumType = typeof(GiftPaymentType))]
        public GiftPaymentType priceType
        { get; set; }

        [Dorvimex.Core.Libraries.CSV.CSVData("cashPaymentId")]
        [ProtoMember(30)]
        public string cashPaymentId
        { get; set; }

        [Dorvimex.Core.Libraries.CSV.CSVData("itemPrice", Translator = "StringToItem")]
        [ProtoMember(40)]
        public ItemDBEntity itemPrice
        { get; set; }

        [Dorvimex.Core.Libraries.CSV.CSVData("gainItemList", Translator = "StringToItemList")]
        [ProtoMember(60)]
        public List<ItemDBEntity> gainItemList
        { get; set; }

        [Dorvimex.Core.Libraries.CSV.CSVData("additionalPeriodBonus", Translator = "StringToStringList")]
        [ProtoMember(65)]
        public List<string> additionalPeriodBonus
        { get; set; }

        [Dorvimex.Core.Libraries.CSV.CSVData("resetType", Translator = "StringToEnumObject", EnumType = typeof(GiftResetType))]
        [ProtoMember(70)]
        public GiftResetType resetType
        { get; set; }

        [ProtoMember(80)]
        [Dorvimex.Core.Libraries.CSV.CSVData("resetParam", Translator = "StringToInt")]
        public int resetParam
        { get; set; }

        [Dorvimex.Core.Libraries.CSV.CSVData("personalBuyableTime", Translator = "StringToInt")]
        [ProtoMember(90)]
        public int personalBuyableTime
        { get; set; }

        [Dorvimex.Core.Libraries.CSV.CSVData("serverBuyableTime", Translator = "StringToInt")]
        [ProtoMember(100)]
        public int serverBuyableTime
        { get; set; }

        [Dorvimex.Core.Libraries.CSV.CSVData("constaintList", Translator = "StringToStringList")]
        [ProtoMember(110)]
        public List<string> constaintList
        { get; set; }

        /// <summary>
        /// Cache for getConstraintDataList, built once from constaintList.
        /// </summary>
        private List<ConstraintExcelEntity> _getConstraintDataList;
        public List<ConstraintExcelEntity> getConstraintDataList
        {
            get
            {
                // Ids with no row in ConstraintExcelManager are skipped. The list is fixed at
                // first read, so the constraint table must be loaded before then.
                if (_getConstraintDataList == null)
                {
                    _getConstraintDataList = new List<ConstraintExcelEntity>();
                    foreach (string id in constaintList)
                    {
                        ConstraintExcelEntity data = ConstraintExcelManager.Instance.GetDataByID(id);
                        if (data != null)
                        {
                            _getConstraintDataList.Add(data);
                        }
                    }
                }
                return _getConstraintDataList;
            }
        }



        /// <summary>
        /// 获取价格物品(所有支付类型物品(钻石，道具))
        /// </summary>
        public ItemDBEntity getPriceItem()
        {

            // Item-paid gifts return the stored itemPrice as is; it is null when that column was
            // empty.
            if (priceType == GiftPaymentType.ItemPaid)
            {
                return itemPrice;
            }

            if (priceType == GiftPaymentType.CashPaid)
            {
                // Cash prices go through the payment table, using cashPaymentId as the key.
                PaymentExcelEntity temp = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(cashPaymentId);
                if (temp != null)
                {
                    // Wraps the cash amount as a quantity of the display item id from
                    // GameDefinitions, so cash and item prices render the same way.
                    return new ItemDBEntity(GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, temp.cashPaid);
                }
            }
            // Reached for other payment types or when the payment row is missing; it returns a
            // default item instead of null.
            return new ItemDBEntity();
        }

        /// <summary>
        /// 过滤所有的特殊道具，道具里可能还有道具，所以递归获取
        /// </summary>
        public List<ItemDBEntity> getAllSpecialConsumable()
        {

            // Queue of special consumables still to open. Each one found is also appended to
            // result, top-level items first, then nested ones in discovery order.
            Queue<ItemDBEntity> leftQueue = new Queue<ItemDBEntity>();

            List<ItemDBEntity> result = new List<ItemDBEntity>();

            foreach (var item in gainItemList)
            {

                // Only top-level items of type SpecialConsumable are returned or opened; other
                // items are ignored entirely.
                if (item.excelData.itemType == ItemType.SpecialConsumable)
                {
                    leftQueue.Enqueue(item);
                    result.Add(item);
                }
            }

            while (leftQueue.Count > 0)
            {
                ItemDBEntity temp = leftQueue.Dequeue();
                foreach (var attr in temp.excelData.itemAttributesList)
                {
                    if (attr.attributeType == AttributeType.DirectGainItem)
                    {
                        // A DirectGainItem attribute's baseValue is used as the nested item id,
                        // with quantity 0. Example: a gift containing box A whose attribute points
                        // to special box B returns [A, B], with B's quantity 0.
                        ItemDBEntity insideItem = new ItemDBEntity(attr.baseValue, 0);

                        if (insideItem.excelData.itemType == ItemType.SpecialConsumable)
                        {
                            leftQueue.Enqueue(insideItem);
                            result.Add(insideItem);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Translator for itemPrice. Empty text gives null. Otherwise the first two parts become id
        /// and quantity, and any further parts are ignored. Unlike StringToItemList there is no
        /// catch here, so a bad number or a missing part throws.
        /// </summary>
        public object StringToItem(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                return null;
            }

            ItemDBEntity result = new ItemDBEntity();
            List<string> list = StringToStringList(str) as List<string>;

            result.itemId = System.Convert.ToInt32(list[0]);
            result.quantity = System.Convert.ToInt32(list[1]);

            return result;
        }

        public object StringToItemList(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }
            List<ItemDBEntity> result = new List<ItemDBEntity>();
            // Uses the inherited list parser. Entries with other than two parts, or with parts
            // that fail integer conversion, are dropped.
            List<StringList> list = StringToListOfStringList(str) as List<StringList>;
            foreach (StringList temp in list)
            {
                if (temp.List.Count == 2)
                {
                    try
                    {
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
}

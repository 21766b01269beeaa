using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One pool of prizes: the gacha items it holds and the pools nested in it, its weight inside a
    /// pool that holds it, and the number every quantity drawn through it is multiplied by. Its id
    /// is the pool id a gacha or roulette names, and the spec id its entry reports.
    /// </summary>
    [ProtoContract]
    public class GachaMatchExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get { return id; }
        }

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(20)]
        [CSVData("chance", Translator = "StringToFloat")]
        public float chance { get; set; }

        [ProtoMember(30)]
        [CSVData("quantityMultiply", Translator = "StringToInt")]
        public int quantityMultiply { get; set; }

        /// <summary>
        /// Ids of GachaItemExcelEntity rows.
        /// </summary>
        [ProtoMember(40)]
        [CSVData("itemList", Translator = "StringToIntList")]
        public List<int> itemList { get; set; }

        /// <summary>
        /// Ids of nested pools (rows of this table).
        /// </summary>
        [ProtoMember(50)]
        [CSVData("subPoolList", Translator = "StringToIntList")]
        public List<int> subPoolList { get; set; }
    }

    public class GachaMatchExcelManager : DataWithIDManager<GachaMatchExcelEntity, int>
    {
        public static GachaMatchExcelManager Instance = new GachaMatchExcelManager();

        /// <summary>
        /// The pool with this id as a tree of entries: its items first (each weighted by its own
        /// itemChance), then its nested pools. An unknown id gives an empty pool; an unknown item
        /// id is left out.
        /// </summary>
        public GachaEntryPool getPool(int poolId)
        {
            GachaMatchExcelEntity match = GetDataByID(poolId);
            if (match == null)
                return new GachaEntryPool(poolId);

            GachaEntryPool pool = new GachaEntryPool(poolId, match.chance, match.quantityMultiply);
            if (match.itemList != null)
            {
                foreach (int itemId in match.itemList)
                {
                    GachaItemExcelEntity item = GachaItemExcelManager.Instance.GetDataByID(itemId);
                    if (item != null)
                        pool.entryList.Add(new GachaEntryItem(item));
                }
            }
            if (match.subPoolList != null)
            {
                foreach (int subPoolId in match.subPoolList)
                {
                    pool.entryList.Add(getPool(subPoolId));
                }
            }
            return pool;
        }
    }
}

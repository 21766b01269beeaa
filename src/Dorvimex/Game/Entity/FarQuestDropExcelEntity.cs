/*
 * Loads weighted drop rows, each naming an item and quantity inside a pool under a rank string.
 * After loading, the manager groups them into stageTable by dropRank and then dropPool, and
 * getDropPoolList hands one group to callers such as FarQuestLevelExcelEntity.getRandomItems for a
 * weighted pick.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.DataStructures;
using ProtoBuf;

namespace Dorvimex.Game.Entity {
    [ProtoContract]
    public class FarQuestDropExcelEntity : DataWithID<int> {
        public override int ID {
            get {
                return id;
            }
        }

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [CSVData("dropRank")]
        [ProtoMember(15)]
        public string dropRank { get; set; }

        [CSVData("dropPool", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int dropPool { get; set; }

        /// <summary>
        /// A relative weight: its share of the summed chances in the same rank and pool decides how
        /// often the row is picked.
        /// </summary>
        [ProtoMember(30)]
        [CSVData("chance", Translator = "StringToFloat")]
        public float chance { get; set; }

        [CSVData("itemId", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int itemId { get; set; }

        [ProtoMember(50)]
        [CSVData("itemQuantity", Translator = "StringToInt")]
        public int itemQuantity { get; set; }
    }

    public class FarQuestDropExcelManager : DataWithIDManager<FarQuestDropExcelEntity, int> {

        /// <summary>
        /// Maps dropRank to dropPool to the rows of that pool, in load order.
        /// </summary>
        public Dictionary<string, Dictionary<int, List<FarQuestDropExcelEntity>>> stageTable = new Dictionary<string, Dictionary<int, List<FarQuestDropExcelEntity>>>();

        public new static FarQuestDropExcelManager Instance = new FarQuestDropExcelManager();

        protected override bool Init(bool forceInit = false) {
            bool result = base.Init(forceInit);
            if (result == true) {
                // Clearing first keeps a repeated Init from appending every row a second time.
                stageTable.Clear();
                foreach (var item in m_list) {
                    if (stageTable.ContainsKey(item.dropRank) == false) {
                        stageTable.Add(item.dropRank, new Dictionary<int, List<FarQuestDropExcelEntity>>());
                    }
                    if (stageTable[item.dropRank].ContainsKey(item.dropPool) == false) {
                        stageTable[item.dropRank].Add(item.dropPool, new List<FarQuestDropExcelEntity>());
                    }
                    stageTable[item.dropRank][item.dropPool].Add(item);
                }
            }
            return result;
        }

        public List<FarQuestDropExcelEntity> getDropPoolList(string dropRank, int dropPool) {
            if (stageTable.ContainsKey(dropRank) && stageTable[dropRank].ContainsKey(dropPool)) {
                // Returns the stored list itself, so a caller that changes it changes the table;
                // an unknown rank or pool gives a new empty list.
                return stageTable[dropRank][dropPool];
            }
            return new List<FarQuestDropExcelEntity>();
        }
    }
}

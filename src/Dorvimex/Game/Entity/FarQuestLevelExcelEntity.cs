/*
 * Holds level data per wave count and rolls its rewards: gold and token amounts from their ranges,
 * plus at most one item drawn by weight from the drop pool selected by rank and dropPool.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.DataStructures;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity {
    [ProtoContract]
    public class FarQuestLevelExcelEntity : DataWithID<int> {
        /// <summary>
        /// ID returns waveCount, so rows are looked up by wave count.
        /// </summary>
        public override int ID {
            get {
                return waveCount;
            }
        }

		//waveCount
        [CSVData("waveCount", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int waveCount { get; set; }

        [ProtoMember(20)]
        [CSVData("levelAdjust", Translator = "StringToInt")]
        public int levelAdjust { get; set; }

        [ProtoMember(30)]
        [CSVData("possibleStageList", Translator = "StringToIntList")]
        public List<int> possibleStageList { get; set; }

        [ProtoMember(40)]
        [CSVData("goldAmount", Translator = "StringToIntRange")]
        public IntRange goldAmount { get; set; }

        [ProtoMember(50)]
        [CSVData("tokenAmount", Translator = "StringToIntRange")]
        public IntRange tokenAmount { get; set; }

        [CSVData("dropPool", Translator = "StringToInt")]
        [ProtoMember(60)]
        public int dropPool { get; set; }

        /// <summary>
        /// Gold and token entries are always added first; a pool item, when one is picked, comes
        /// last.
        /// </summary>
        public List<ItemDBEntity> getRandomItems(string rankId) {
            List<ItemDBEntity> result = new List<ItemDBEntity>();
            result.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, goldAmount.GetRandom()));
            result.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_FARQUEST_POINT_ID, tokenAmount.GetRandom()));
            List<FarQuestDropExcelEntity> dropPoolList = FarQuestDropExcelManager.Instance.getDropPoolList(rankId, dropPool);
            float totalChance = 0f;
            foreach (var item in dropPoolList) {
                totalChance += item.chance;
            }
            // Cumulative weighted pick: with chances 1 and 3 the total is 4, and a sample of 2.5
            // passes the first row (1) and lands on the second (4). An empty pool or all-zero
            // chances gives a sample of 0, which is never below 0, so no item is added.
            float sample = (float) (RandomGenerator.Instance.NextDouble() * totalChance);
            totalChance = 0f;
            foreach (var item in dropPoolList) {
                totalChance += item.chance;
                if (sample < totalChance) {
                    result.Add(new ItemDBEntity(item.itemId, item.itemQuantity));
                    break;
                }
            }
            return result;
        }
    }

    public class FarQuestLevelExcelManager : DataWithIDManager<FarQuestLevelExcelEntity, int> {

    }
}

/*
 * Defines a far-quest wave row: how it is displayed, how many waves to show, and the stage wave
 * entries built from its CSV text.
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
    public class FarQuestWaveExcelEntity : DataWithID<int> {
        public override int ID {
            get {
                return id;
            }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id { get; set; }

        /// <summary>
        /// The text is mapped to a value through the DisplayWaveType given as EnumType.
        /// </summary>
        [CSVData("displayWaveType", Translator = "StringToEnumObject", EnumType = typeof(DisplayWaveType))]
        [ProtoMember(20)]
        public DisplayWaveType displayWaveType { get; set; }

        [CSVData("displayWaveCount", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int displayWaveCount { get; set; }

        [ProtoMember(40)]
        [CSVData("stageWaveData", Translator = "StringToStageWaveList")]
        public List<StageWaveEntry> stageWaveData { get; set; }

        /// <summary>
        /// The Translator string on stageWaveData names this method, so the two must be renamed
        /// together; each parsed row becomes one StageWaveEntry, in CSV order.
        /// </summary>
        public object StringToStageWaveList(string str) {
            var stageWaveDataCsv = (List<StringList>)StringToListOfStringList(str);
            List<StageWaveEntry> list = new List<StageWaveEntry>();
            foreach (StringList item in stageWaveDataCsv) {
                StageWaveEntry entry = new StageWaveEntry(item);
                list.Add(entry);
            }
            return list;
        }
    }

    public class FarQuestWaveExcelManager : DataWithIDManager<FarQuestWaveExcelEntity, int> {

    }
}

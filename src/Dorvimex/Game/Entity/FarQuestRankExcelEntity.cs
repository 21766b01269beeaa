/*
 * Defines far-quest ranks, each with a base level and a stage whose clearing unlocks it, and picks
 * a player's rank from stage progress; both manager lookups fall back to the first row instead of
 * returning null.
 */
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.DataStructures;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity {
    [ProtoContract]
    public class FarQuestRankExcelEntity : DataWithID<string> {
        public override string ID {
            get {
                return rankId;
            }
        }

        //rankId
        [CSVData("rankId")]
        [ProtoMember(10)]
        public string rankId { get; set; }

        [ProtoMember(20)]
        [CSVData("levelBase", Translator = "StringToInt")]
        public int levelBase { get; set; }

        [CSVData("unlockStageId")]
        [ProtoMember(30)]
        public string unlockStageId { get; set; }

        /// <summary>
        /// Looked up on every access; a rank whose stage lookup gives null counts as unlocked in
        /// GetDataByPlayerData.
        /// </summary>
        public CampaignStageExcelEntity unlockStage {
            get {
                return CampaignStageExcelManager.Instance.GetDataByID(unlockStageId);
            }
        }
    }

    public class FarQuestRankExcelManager : DataWithIDManager<FarQuestRankExcelEntity, string> {

        public new static FarQuestRankExcelManager Instance = new FarQuestRankExcelManager();

        public override FarQuestRankExcelEntity GetDataByID(string id) {
            FarQuestRankExcelEntity result = base.GetDataByID(id);
            if (result == null) {
                // With no rows, First throws InvalidOperationException.
                result = m_list.First();
            }
            return result;
        }

        public FarQuestRankExcelEntity GetDataByPlayerData(PlayerData playerData) {
            FarQuestRankExcelEntity result = null;
            // The last unlocked row in list order wins, so the result depends on row order: rows A
            // without a stage, B cleared and C not cleared give B.
            foreach (var item in m_list) {
                if (item.unlockStage == null) {
                    result = item;
                } else {
                    bool unlock = playerData.checkStageProgress(item.unlockStage) == StageProgressState.cleared;
                    if (unlock) {
                        result = item;
                    }
                }
            }
            if (result == null) {
                result = m_list.First();
            }
            return result;
        }
    }
}

/*
 * Describes a far-quest stage: its localized name, picture, the wave ids it runs and the monsters
 * shown in its preview. getMonsterDisplayList sets the preview monsters to the level from the
 * player's rank plus an adjustment, and getStageWaveExcelEntityList turns each resolved wave into
 * a StageWaveExcelEntity at a given monster level.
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
    public class FarQuestStageExcelEntity : DataWithID<int> {
        public override int ID {
            get {
                return id;
            }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id { get; set; }

        /// <summary>
        /// Localization category; the key inside it is the stage id as text.
        /// </summary>
        private static string s_nameCategory = "FarQuestStageNameCategory";

        public string getName {
            get {
                return Localizer.GetLocalization(s_nameCategory, id.ToString());
            }
        }

        [CSVData("stagePic")]
        [ProtoMember(15)]
        public string stagePic { get; set; }

        [CSVData("stageWaveIdList", Translator = "StringToIntList")]
        [ProtoMember(20)]
        public List<int> stageWaveIdList { get; set; }

        [ProtoMember(30)]
        [CSVData("displayMonsterList", Translator = "StringToIntList")]
        public List<int> displayMonsterList { get; set; }

        /// <summary>
        /// Rebuilt on every access; ids with no wave row are skipped, so the list can be shorter
        /// than stageWaveIdList.
        /// </summary>
        public List<FarQuestWaveExcelEntity> waveExcelEntityList {
            get {
                List<FarQuestWaveExcelEntity> result = new List<FarQuestWaveExcelEntity>();
                foreach (var item in stageWaveIdList) {
                    FarQuestWaveExcelEntity entity = FarQuestWaveExcelManager.Instance.GetDataByID(item);
                    if (entity != null) {
                        result.Add(entity);
                    }
                }
                return result;
            }
        }

        public List<MonsterExcelEntity> getMonsterDisplayList(PlayerData playerData, int levelAdjust) {
            List<MonsterExcelEntity> result = new List<MonsterExcelEntity>();

            // An unknown farQuestRankId falls back to the first rank through that manager's
            // GetDataByID override.
            var rankData = FarQuestRankExcelManager.Instance.GetDataByID(playerData.playerDBEntity.farQuestRankId);
            int realLevel = rankData.levelBase + levelAdjust;
            // Clamps to at least 1: levelBase 5 with levelAdjust -8 gives -3, raised to 1.
            realLevel = realLevel >= 1 ? realLevel : 1;

            foreach (var item in displayMonsterList) {
                var monster = MonsterExcelManager.Instance.GetDataByID(item);
                if (monster != null) {
                    // The level is written onto the object the monster manager returned; unknown
                    // monster ids are skipped.
                    monster.level = realLevel;
                    result.Add(monster);
                }
            }
            return result;
        }

        public List<StageWaveExcelEntity> getStageWaveExcelEntityList(int monsterLevel) {
            List<StageWaveExcelEntity> result = new List<StageWaveExcelEntity>();
            foreach (var item in waveExcelEntityList) {
                // Copies the wave fields into a StageWaveExcelEntity so SetBaseLevel can apply
                // monsterLevel to it; stageWaveData is assigned by reference, so both share one
                // list.
                StageWaveExcelEntity waveEntity = new StageWaveExcelEntity {
                    id = item.id,
                    displayWaveType = item.displayWaveType,
                    displayWaveCount = item.displayWaveCount,
                    stageWaveData = item.stageWaveData
                };
                waveEntity.SetBaseLevel(monsterLevel);
                result.Add(waveEntity);
            }
            return result;
        }
    }

    public class FarQuestStageExcelManager : DataWithIDManager<FarQuestStageExcelEntity, int> {
    }
}

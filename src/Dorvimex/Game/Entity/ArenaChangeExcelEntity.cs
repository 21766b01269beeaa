/*
 * Arena table rows that are keyed by a rank difference, each giving the experience earned for an
 * attack win and for a defend win, plus a shared manager that picks a row for a given difference.
 * The lookup clamps to the first and last entries of the manager's list. Differences between those
 * two ends are matched exactly by ID.
 */
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class ArenaChangeExcelEntity : DataWithID<int>
    {
        public ArenaChangeExcelEntity()
        {
            
        }

        /// <summary>
        /// The ID is the rank difference itself, so the manager indexes rows by it, and the
        /// exact-match step of getDataByDiffer relies on this.
        /// </summary>
        public override int ID { get { return rankDiffer; } }

        /// <summary>
        /// 排名
        /// </summary>
        [CSVData("rankDiffer", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int rankDiffer { get; set; }

        /// <summary>
        /// 挑戰勝利-經驗
        /// </summary>
        [CSVData("expGainWhenAttackWin", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int expGainWhenAttackWin { get; set; }

        /// <summary>
        /// 防守勝利-經驗
        /// </summary>
        [ProtoMember(30)]
        [CSVData("expGainWhenDefendWin", Translator = "StringToInt")]
        public int expGainWhenDefendWin { get; set; }
    }

    public class ArenaChangeExcelManager : DataWithIDManager<ArenaChangeExcelEntity, int>
    {
        public ArenaChangeExcelManager()
        {
        }

        public static ArenaChangeExcelManager Instance = new ArenaChangeExcelManager();

        /// <summary>
        /// For example, if GetList holds rows 1 to 10 in that order, a differ of -3 gives row 1, 15
        /// gives row 10, and 5 gives the row whose ID is 5. An empty list returns null.
        /// </summary>
        public ArenaChangeExcelEntity getDataByDiffer(int differ)
        {
            ArenaChangeExcelEntity result = null;
            if (this.GetList.Count > 0) {
                if (differ <= this.GetList[0].rankDiffer)
                    result = this.GetList[0];
                else if (differ >= this.GetList[this.GetList.Count - 1].rankDiffer)
                    result = this.GetList[this.GetList.Count - 1];
                else result = this.GetDataByID(differ);
            }
            return result;
        }
        /// <summary>
        /// The difference is defendRank minus attackerRank. For example, attacker rank 20 against
        /// defender rank 5 looks up -15.
        /// </summary>
        public ArenaChangeExcelEntity getDataByDiffer(int attackerRank , int defendRank)
        {
            return this.getDataByDiffer(defendRank - attackerRank);
        }
    }
}

/*
 * Keeps rival rounds in the base ID table and also in a nested index from season key to round key
 * to round, which the rival season reads as its round table. The index is rebuilt from m_tbl only
 * when base.Init reports that an init ran, updated on each add and delete, and cleared with the
 * base table.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.XOperation
{
    public class XOperation_RivalRoundManager : DataWithIDManager<XOperation_RivalRound, int>
    {
        /// <summary>
        /// The outer key is rivalSeason_key and the inner key is the round's key, so a second round
        /// with the same key in a season replaces the first.
        /// </summary>
        public Dictionary<int, Dictionary<int, XOperation_RivalRound>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_RivalRound>>();

        public static XOperation_RivalRoundManager Instance = new XOperation_RivalRoundManager();

        protected override bool Init(bool forceInit = false)
        {
            var doInit = base.Init(forceInit);

            if (doInit)
            {
                // Cleared first so that a forced re-init does not keep rounds no longer in m_tbl.
                byOperationTable.Clear();
                foreach (var kv in m_tbl)
                {
                    if (!byOperationTable.ContainsKey(kv.Value.rivalSeason_key))
                    {
                        byOperationTable.Add(kv.Value.rivalSeason_key, new Dictionary<int, XOperation_RivalRound>());
                    }
                    byOperationTable[kv.Value.rivalSeason_key][kv.Value.key] = kv.Value;
                }
            }
            return doInit;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID(XOperation_RivalRound value, int id)
        {
            if (!byOperationTable.ContainsKey(value.rivalSeason_key))
            {
                byOperationTable.Add(value.rivalSeason_key, new Dictionary<int, XOperation_RivalRound>());
            }
            byOperationTable[value.rivalSeason_key][value.key] = value;

            base.AddDataByID(value, id);
        }

        public override void DelDataByID(int id)
        {
            // The round is read before the base delete, because its season key is only reachable
            // while it is still in m_tbl.
            if (m_tbl.ContainsKey(id))
            {
                XOperation_RivalRound obj = m_tbl[id];
                if (byOperationTable.ContainsKey(obj.rivalSeason_key))
                {
                    byOperationTable[obj.rivalSeason_key].Remove(id);
                }
            }
            base.DelDataByID(id);
        }
    }
}

/*
 * Describes a rival season tied to one operation through xOp_key. Its constraints are parsed from
 * a colon-separated string, and its rounds come from the rival round manager's index under this
 * season's key. The season's state is derived from those rounds: the first non-final round is the
 * working one, the season counts as final when none is left, and the last final round in
 * enumeration order gives the previous round. The manager keeps seasons in the base ID table plus
 * an index by operation key, rebuilt on init and updated on add and delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.XOperation
{
    [ProtoBuf.ProtoContract]
    [Table("xo_extend_rival_season")]
    public class XOperation_RivalSeason : DateTimeEventDataWithID<int>
    {
        /// <summary>
        /// ID returns key, so the base table is keyed by the same number that roundExtendTable uses
        /// to look up this season's rounds.
        /// </summary>
        public override int ID { get { return key; } }

        [ProtoBuf.ProtoMember(10)]
        [Key]
        public int key { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationBase xOperationBase { get; set; }
        /// <summary>
        /// _xop_key
        /// </summary>
        [ProtoBuf.ProtoMember(20)]
        [Required]
        public int xOp_key { get; set; }
        [NotMapped]
        public XOperationBase XOP { get { return XOperationBaseManager.Instance.GetDataByID(xOp_key); } }

        [ProtoBuf.ProtoMember(30)]
        [StringLength(1000)]
        public string strConstraintList { get; set; }

        [NotMapped]
        private List<GuildConstraintExcelEntity> _constraintList;
        [NotMapped]
        public List<GuildConstraintExcelEntity> constraintList
        {
            get
            {
                // The list is built once and cached, so later changes to strConstraintList are not
                // picked up. A null string yields an empty list, which then stays cached.
                if (_constraintList == null)
                {
                    _constraintList = new List<GuildConstraintExcelEntity>();
                    if (strConstraintList == null)
                    {
                        return _constraintList;
                    }
                    // For example, "A: B" splits to "A" and " B", and Trim turns the second into
                    // "B" before lookup. Entries that are not found, or whose type is None, are
                    // skipped, so the list can be shorter than the split.
                    string[] splits = strConstraintList.Split(':');
                    foreach (string key in splits)
                    {
                        GuildConstraintExcelEntity constraintEntity = GuildConstraintExcelManager.Instance.GetDataByID(key.Trim());
                        if (constraintEntity == null || constraintEntity.constraintType == GuildConstrinatType.None)
                        {
                            continue;
                        }
                        _constraintList.Add(constraintEntity);
                    }
                }
                return _constraintList;
            }
        }

        [ProtoBuf.ProtoMember(40)]
        [Required]
        public HeroPropertyType rivalCompareType { get; set; }


        [NotMapped]
        private Dictionary<int, XOperation_RivalRound> _roundExtendTable;
        [NotMapped]
        public Dictionary<int, XOperation_RivalRound> roundExtendTable
        {
            get
            {
                // Re-resolved whenever the manager's table for this season is missing or has been
                // replaced, so rounds added later show up here.
                if (_roundExtendTable == null
                    || !XOperation_RivalRoundManager.Instance.byOperationTable.ContainsKey(key)
                    || _roundExtendTable != XOperation_RivalRoundManager.Instance.byOperationTable[key])
                {
                    // When the manager has no rounds for this season, a new empty dictionary is
                    // made. Because the check above fails again on the next read, each such read
                    // gets a fresh dictionary.
                    if (XOperation_RivalRoundManager.Instance.byOperationTable.ContainsKey(key))
                    {
                        // The manager's dictionary is shared, not copied, so rounds added or
                        // removed there show up here at once.
                        _roundExtendTable = XOperation_RivalRoundManager.Instance.byOperationTable[key];
                    }
                    else
                    {
                        _roundExtendTable = new Dictionary<int, XOperation_RivalRound>();
                    }
                }
                return _roundExtendTable;
            }
        }

        [NotMapped]
        public DateTime lastUpdateTime
        {
            get
            {
                // The result is the lastUpdateTime of the final round met last in enumeration
                // order, or DateTime.MinValue if no round is final.
                DateTime max = DateTime.MinValue;
                foreach (var round in roundExtendTable.Values)
                {
                    if (round.isFinal)
                    {
                        max = round.lastUpdateTime;
                    }
                }
                return max;
            }
        }

        [NotMapped]
        public bool isFinal { get { return workingRound == null; } }

        [NotMapped]
        public XOperation_RivalRound workingRound
        {
            get
            {
                // This is null when every round is final or there are no rounds, and isFinal
                // depends on that. A season with no rounds therefore counts as final.
                return roundExtendTable.Values.FirstOrDefault(r => !r.isFinal);
            }
        }

        [NotMapped]
        public XOperation_RivalRound previousRound
        {
            get
            {
                return roundExtendTable.Values.LastOrDefault(r => r.isFinal);
            }
        }
    }

    public class XOperation_RivalSeasonManager : DataWithIDManager<XOperation_RivalSeason, int>
    {
        /// <summary>
        /// Holds one season per operation key, so a second season with the same xOp_key replaces
        /// the first in this index.
        /// </summary>
        public Dictionary<int, XOperation_RivalSeason> byOperationTable = new Dictionary<int, XOperation_RivalSeason>();

        public static XOperation_RivalSeasonManager Instance = new XOperation_RivalSeasonManager();

        protected override bool Init(bool forceInit = false)
        {
            var doInit = base.Init(forceInit);

            if (doInit)
            {
                // Cleared so that seasons dropped from m_tbl by a forced re-init are not left in
                // the index.
                byOperationTable.Clear();
                foreach (var kv in m_tbl)
                {
                    byOperationTable[kv.Value.xOp_key] = kv.Value;
                }
            }
            return doInit;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID(XOperation_RivalSeason value, int id)
        {
            byOperationTable[value.xOp_key] = value;

            base.AddDataByID(value, id);
        }

        public override void DelDataByID(int id)
        {
            if (m_tbl.ContainsKey(id))
            {
                XOperation_RivalSeason obj = m_tbl[id];
                if (byOperationTable.ContainsKey(obj.xOp_key))
                {
                    byOperationTable.Remove(obj.xOp_key);
                }
            }
            base.DelDataByID(id);
        }
    }
}

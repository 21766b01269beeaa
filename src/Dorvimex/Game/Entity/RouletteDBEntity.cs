/*
 * Stores one player's state for a single roulette: its configuration id, update time, draw, reset
 * and bonus counters, and the current item entries. The entries are kept in strItemEntry as one
 * string so they fit a single column and protobuf field. itemEntry converts between that string
 * and a list of RouletteDBEntityEntry. The rouletteId setter and the excelEntity getter share a
 * cache of the configuration row, which a new id clears.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using ProtoBuf;


namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("roulette_data")]
    public class RouletteDBEntity
    {
        [Key]
        public int rouletteKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }
        private string _rouletteId = string.Empty;
        [Required]
        [StringLength(100)]
        [ProtoMember(10)]
        public string rouletteId
        {
            get
            {
                return _rouletteId;
            }
            set
            {
                _rouletteId = value;
                // Clearing the cache makes the next excelEntity read load the row for the new id.
                _excelEntity = null;
            }
        }
        [ProtoMember(20)]
        public int xopId { get; set; }
        private RouletteExcelEntity _excelEntity = null;
        [NotMapped]
        public RouletteExcelEntity excelEntity
        {
            get
            {
                // A null lookup result is not kept, so a missing id is looked up again on every
                // read.
                if (_excelEntity == null)
                {
                    _excelEntity = DataWithIDManager<RouletteExcelEntity, string>.Instance.GetDataByID(rouletteId);
                }
                return _excelEntity;
            }
        }
        [ProtoMember(30)]
        public DateTime lastUpdateTime { get; set; }
        [ProtoMember(40)]
        public int drawCounter { get; set; }
        [ProtoMember(50)]
        public int resetCounter { get; set; }
        [ProtoMember(55)]
        public int bonusCounter { get; set; }

        /// <summary>
        /// format: i1:a1;i2:a2;i3:a3:...
        /// </summary>
        [ProtoMember(60)]
        public string strItemEntry { get; set; }
        [NotMapped]
        public List<RouletteDBEntityEntry> itemEntry
        {
            get
            {
                // Null and the DATABASE_EMPTY_STRING marker both read as an empty list.
                if (strItemEntry == null || strItemEntry == GameDefinitions.Instance.DATABASE_EMPTY_STRING)
                {
                    return new List<RouletteDBEntityEntry>();
                }

                // A new list is built on every read, so changing the returned list or its entries
                // does not touch strItemEntry; assign the list back to store changes.
                var tokens = strItemEntry.Split(';');
                List<RouletteDBEntityEntry> rList = new List<RouletteDBEntityEntry>();
                foreach (var pairStr in tokens)
                {
                    RouletteDBEntityEntry ent = new RouletteDBEntityEntry();
                    ent.absorbString(pairStr);
                    rList.Add(ent);
                }
                return rList;
            }
            set
            {
                // Null and empty lists are stored as the DATABASE_EMPTY_STRING marker rather than
                // as an empty string.
                if (value == null || value.Count == 0)
                {
                    strItemEntry = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
                }
                else
                {
                    // Example: entries (3, 101) and (5, 7) become "3:101;5:7", which the getter
                    // splits back into the same two entries.
                    strItemEntry = value.Select(a => a.ToString()).Aggregate((a, b) => a + ";" + b);
                }
            }
        }
        public class RouletteDBEntityEntry
        {
            public int matchId;
            public int itemExcelId;
            public RouletteDBEntityEntry()
            {

            }
            public override string ToString()
            {
                return matchId + ":" + itemExcelId;
            }
            public void absorbString(string str)
            {
                // int.Parse throws on a part that is not a number, and a part without ':' fails at
                // t[1], so a malformed strItemEntry makes the itemEntry getter throw.
                var t = str.Split(':');
                matchId = int.Parse(t[0]);
                itemExcelId = int.Parse(t[1]);
            }
        }
    }
}

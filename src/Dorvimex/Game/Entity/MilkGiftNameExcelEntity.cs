/*
 * Holds one named gift row with its picture and description, read from CSV columns and serialized
 * by protobuf tag, along with a manager that keeps these rows keyed by their string id.
 */
using UnityEngine;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class MilkGiftNameExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// The id column is the row's key in MilkGiftNameExcelManager.
        /// </summary>
        public override string ID
        {
            get
            {
                return id;
            }
        }

        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }

        [CSVData("name")]
        [ProtoMember(20)]
        public string name { get; set; }

        [CSVData("pic")]
        [ProtoMember(30)]
        public string pic { get; set; }

        [CSVData("desc")]
        [ProtoMember(40)]
        public string desc { get; set; }
    }

    public class MilkGiftNameExcelManager : DataWithIDManager<MilkGiftNameExcelEntity, string>
    {
    }
}

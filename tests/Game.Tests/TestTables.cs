using System.Collections.Generic;
using System.IO;
using Dorvimex.Core.Data;

namespace Game.Tests
{
    /// <summary>Fills the game's static tables for the action tests.</summary>
    static class Tables
    {
        public static void Table<T, K>(params T[] rows) where T : DataWithID<K>
        {
            DataWithIDManager<T, K>.Instance.clearAllAndSetAsInit();
            foreach (T row in rows)
                DataWithIDManager<T, K>.Instance.AddDataByID(row, row.ID);
        }

        /// <summary>Loads a table from protobuf bytes, as the patcher loads a downloaded table.</summary>
        public static void Stream<T, K>(params T[] rows) where T : DataWithID<K>
        {
            var stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, new List<T>(rows));
            stream.Position = 0;
            DataWithIDManager<T, K>.Instance.DataStream = stream;
            DataWithIDManager<T, K>.Instance.Initialize(true);
        }
    }
}

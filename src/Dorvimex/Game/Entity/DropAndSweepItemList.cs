using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// The items one sweep of a stage gave: what the stage dropped, and the sweep's own reward.
    /// </summary>
    [ProtoContract]
    public class DropAndSweepItemList
    {
        [ProtoMember(10)]
        public List<ItemDBEntity> dropItemList = new List<ItemDBEntity>();

        [ProtoMember(20)]
        public List<ItemDBEntity> sweepItemList = new List<ItemDBEntity>();
    }
}

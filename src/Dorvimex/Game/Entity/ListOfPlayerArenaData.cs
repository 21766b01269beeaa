using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One page of arena opponents offered together.
    /// </summary>
    [ProtoContract]
    public class ListOfPlayerArenaData
    {
        [ProtoMember(10)]
        public List<PlayerArenaData> list = new List<PlayerArenaData>();
    }
}

/*
 * Pairs, triples and quadruples of values as protobuf contracts. Each position has a fixed tag
 * (10, 20, 30, 40), so item1 carries tag 10 in every size and the sizes differ only in how many
 * tags follow.
 */
using ProtoBuf;

namespace Dorvimex.Core.DataStructures
{
    /// <summary>
    /// A pair of values; also sent in responses, so it is a protobuf contract.
    /// </summary>
    [ProtoContract]
    public class DorvimexTuple<T1, T2>
    {
        [ProtoMember(10)]
        public T1 item1;

        [ProtoMember(20)]
        public T2 item2;

        /// <summary>
        /// The empty constructor lets protobuf-net create the object before it fills the members
        /// from the stream.
        /// </summary>
        public DorvimexTuple()
        {
        }

        public DorvimexTuple(T1 item1, T2 item2)
        {
            this.item1 = item1;
            this.item2 = item2;
        }
    }

    [ProtoContract]
    public class DorvimexTuple<T1, T2, T3>
    {
        /// <summary>
        /// Tags must stay as they are, since changing one stops data written with the old tag from
        /// being read.
        /// </summary>
        [ProtoMember(10)]
        public T1 item1;

        [ProtoMember(20)]
        public T2 item2;

        [ProtoMember(30)]
        public T3 item3;

        public DorvimexTuple()
        {
        }

        public DorvimexTuple(T1 item1, T2 item2, T3 item3)
        {
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
        }
    }

    [ProtoContract]
    public class DorvimexTuple<T1, T2, T3, T4>
    {
        [ProtoMember(10)]
        public T1 item1;

        [ProtoMember(20)]
        public T2 item2;

        [ProtoMember(30)]
        public T3 item3;

        [ProtoMember(40)]
        public T4 item4;

        public DorvimexTuple()
        {
        }

        public DorvimexTuple(T1 item1, T2 item2, T3 item3, T4 item4)
        {
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
            this.item4 = item4;
        }
    }
}

using ProtoBuf;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Core.DataStructures
{
    /// <summary>
    /// Whole numbers from Start to End, both included (a table cell "start:end").
    /// </summary>
    [ProtoContract]
    public class IntRange : IRange<int>
    {
        [ProtoMember(10)]
        public int Start { get; set; }

        [ProtoMember(20)]
        public int End { get; set; }

        public IntRange()
        {
        }

        public IntRange(int start, int end)
        {
            Start = start;
            End = end;
        }

        public int GetRandom()
        {
            return RandomGenerator.Instance.Next(Start, End + 1);
        }
    }
}

/*
 * A float range from a table cell that draws a random number between its two ends.
 */
using ProtoBuf;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Core.DataStructures
{
    /// <summary>
    /// Numbers from Start to End (a table cell "start:end").
    /// </summary>
    [ProtoContract]
    public class FloatRange : IRange<float>
    {
        [ProtoMember(10)]
        public float Start { get; set; }

        [ProtoMember(20)]
        public float End { get; set; }

        public FloatRange()
        {
        }

        public FloatRange(float start, float end)
        {
            Start = start;
            End = end;
        }

        public float GetRandom()
        {
            // Scales the random fraction over the span: with Start 2, End 6 and a fraction of
            // 0.25, the result is 3.
            return Start + (float)RandomGenerator.Instance.NextDouble() * (End - Start);
        }
    }
}

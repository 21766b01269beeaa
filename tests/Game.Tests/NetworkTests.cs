/*
 * Checks that DataPartCollector joins parts of one code given out of order, keeps the part with
 * another code out of the data, and reports full only once both parts arrive.
 */
using Dorvimex.Core.Photon;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        [Fact]
        public void DataPartCollector_JoinsPartsThatArriveOutOfOrder()
        {
            var collector = new DataPartCollector();
            collector.Insert(7, "world", 1, true);
            Assert.False(collector.IsFull);
            collector.Insert(9, "dropped", 0, false);
            collector.Insert(7, "hello ", 0, false);
            Assert.True(collector.IsFull);
            Assert.Equal("hello world", collector.Data);
            Assert.Equal(7, collector.Code);
        }
    }
}

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// The battle's own tallies sent with a campaign victory, for the campaign log.
    /// </summary>
    [ProtoContract]
    public class LogCampaignObject
    {
        [ProtoMember(10)]
        public bool isCoop;

        [ProtoMember(20)]
        public string stageId;

        [ProtoMember(30)]
        public long CubeCount;

        [ProtoMember(40)]
        public long FeverCount;

        [ProtoMember(50)]
        public long MaxChain;

        [ProtoMember(60)]
        public long MaxSingleDamage;

        [ProtoMember(70)]
        public long TotalDamage;
    }
}

/*
 * Protobuf-tagged selector for a part of guild data, numbered 0 to 8 in declaration order.
 */
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public enum GuildDataType
    {
        selfData,
        guildData,
        guildMaster,
        guildMemberList,
        guildDiaryList,
        guildBuildings,
        guildDungeons,
        guildMissionController,
        guildPersonDungeons
    }
}

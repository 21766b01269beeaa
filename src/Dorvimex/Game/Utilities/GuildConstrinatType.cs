/*
 * Guild constraint kinds: the 10s compare guild level and the 20s compare member count, each as
 * more than, less than or a range.
 */
using ProtoBuf;

namespace Dorvimex.Game.Utilities
{
    public enum GuildConstrinatType
    {
        None,


        GuildMoreThanLevel = 10,
        GuildLessThanLevel = 11,
        GuildLevelRange = 12,

        GuildMoreThanMember = 20,
        GuildLessThanMember = 21,
        GuildMemberRange = 22
    }
}

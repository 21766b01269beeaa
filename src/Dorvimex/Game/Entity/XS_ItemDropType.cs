/*
 * Item drop modes: NormalDrop at 0, Display at 1 and Sweep at 2.
 */
using Dorvimex.Core.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    public enum XS_ItemDropType
    {
        NormalDrop,
        Display,
        Sweep
    }
}

/*
 * Wave display kinds, None at 0, with the boss variants following Wave.
 */
using Dorvimex.Core.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    public enum DisplayWaveType
    {
        None,
        Wave,
        Boss,
        RaidBoss,
        BigBoss,
    }
}

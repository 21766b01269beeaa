/*
 * Stage wave event kinds: None at 0 or Monster at 1.
 */
using Dorvimex.Core.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    public enum StageWaveEventType
    {
        None,
        Monster
    }
}

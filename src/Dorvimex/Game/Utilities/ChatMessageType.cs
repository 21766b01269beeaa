/*
 * Chat channels; None sits at 5 rather than 0, so a default value means ServerWide.
 */
using Dorvimex.Core.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Utilities
{
    public enum ChatMessageType
    {
        ServerWide,
        Guild,
        WhisperSend,
        WhisperRecieve,
        SystemAnnouncement,
        None,
        Coop
    }
}

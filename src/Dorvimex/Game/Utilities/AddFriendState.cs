/*
 * Friend request states, with None at 0 and Other last at 5.
 */
using UnityEngine;

namespace Dorvimex.Game.Utilities
{
    public enum AddFriendState
    {
        None,
        AskForAccept,
        Done,
        Invite,
        Guild,
        Other
    }
}

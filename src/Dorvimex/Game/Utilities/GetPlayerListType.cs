/*
 * Player list selectors, with the invite-from-gift-code list as the default 0.
 */
namespace Dorvimex.Game.Utilities
{
    public enum GetPlayerListType
    {
        InviteFromGiftCode,
        FriendList,
        AcceptList
    }
}

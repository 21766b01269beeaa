using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// The implicit members run from None 0 to GuildDungeon 9. Values 10 and 11 are unused, and the
    /// later members are pinned to 12 to 14. New members need explicit numbers so they don't land
    /// on 10 or 11 by accident.
    /// </summary>
    [ProtoContract]
    public enum HeroTeamType
    {
        None,
        CampaignNormal,
        CampaignElite,
        PresetTeam,
        ArenaAttack,
        ArenaDefence,
        FarQuestTeam,
        GoldOrExp,
        Weekday,
        GuildDungeon,
        HyperArenaAttack  = 12,
        HyperArenaDefence = 13,
        /// <summary>
        /// CoopBattle is the last explicit value before the jump to 100.
        /// </summary>
        CoopBattle        = 14,

        /// <summary>
        /// No heroes will be added to this key, only used for display, <br/>
        /// used as "NormalTeam" next time.
        /// </summary>
        GateKeeper = 100
    }
}

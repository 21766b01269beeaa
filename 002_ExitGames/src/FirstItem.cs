internal class FirstItem
{
}

/// <summary>
/// Values start at 1 and no member is 0, so default(DimensionName) or an unset field holds 0, which
/// is no named dimension.
/// </summary>
public enum DimensionName
{
    ChapterId = 0x1,
    StageId = 0x2,
    PaymentRange = 0x3,
    DiamondRange = 0x4,
    GoldRange = 0x5,
    EquipmentRange = 0x6,
    ApRange = 0x7,
    HeroId = 0x8,
    PlayerKey = 0x9,
    DayFromReg = 0x000A,
    Path = 0x000B,
    PlayerLevel = 0x000C,
    GuildId = 0x000D,
    OpName = 0x000E,
    GainOrDelete = 0x000F,
    ScreenName = 0x0010,
    NormalCampaignProgress = 0x0011
}

/// <summary>
/// Numbers are explicit, so reordering members keeps each value. A new metric needs an unused
/// number, from 0x15 upward.
/// </summary>
public enum MetricName
{
    Diamond = 0x1,
    Cash = 0x2,
    HeroExp = 0x3,
    Equipment = 0x4,
    EquipmentGem = 0x5,
    Gold = 0x6,
    Ap = 0x7,
    SweepTicket = 0x8,
    GuildToken = 0x9,
    GuildExp = 0x000A,
    ArenaToken = 0x000B,
    PPassiveToken = 0x000C,
    HeroSoulGem = 0x000D,
    HeroRank = 0x000E,
    HeroLevel = 0x000F,
    HeroSkill1Level = 0x0010,
    HeroSkill2Level = 0x0011,
    HeroSkill3Level = 0x0012,
    HeroPPassiveLevel = 0x0013,
    FarQuestToken = 0x0014
}

/// <summary>
/// The same rule applies here: 0 is unnamed, and the next free value is 0x2D.
/// </summary>
public enum PathName
{
    PVE_Normal = 0x1,
    PVE_Elite = 0x2,
    PVE_GoldorExp = 0x3,
    PVE_Other = 0x4,
    PVE_Equipment = 0x5,
    PVE_Guild = 0x6,
    PVE_RaidBoss = 0x7,
    PVP = 0x8,
    PVP2 = 0x9,
    DailyMission = 0x000A,
    Achievement = 0x000B,
    GuildMission = 0x000C,
    GuildDonate = 0x000D,
    Shop_Guild = 0x000E,
    Shop_Normal = 0x000F,
    Shop_FarQuest = 0x0010,
    Shop_Arena = 0x0011,
    Shop_Black = 0x0012,
    Shop_Normal_Refresh = 0x0013,
    Shop_FarQuest_Refresh = 0x0014,
    Shop_Arena_Refresh = 0x0015,
    Shop_Black_Refresh = 0x0016,
    Payment = 0x0017,
    MidasHand = 0x0018,
    APBuy = 0x0019,
    Activity = 0x001A,
    Gacha_Free = 0x001B,
    Gacha_Normal = 0x001C,
    Gacha_Raibow = 0x001D,
    Gacha_Time = 0x001E,
    Gacha_Activity = 0x001F,
    PlayerLevelUp = 0x0020,
    HeroLevelUp = 0x0021,
    HeroRankUp = 0x0022,
    HeroStarUp = 0x0023,
    HeroSkillUp = 0x0024,
    DailyBonus = 0x0025,
    ChangeNickName = 0x0026,
    UnlockDecoration = 0x0027,
    FarQuestStage = 0x0028,
    FarQuestChest = 0x0029,
    HeroSummon = 0x002A,
    VIPGift = 0x002B,
    RefreshCampaignStageQuota = 0x002C
}

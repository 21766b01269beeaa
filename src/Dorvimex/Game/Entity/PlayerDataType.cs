/*
 * Protobuf-tagged selector for each block of a player's data. The values are implicit, so they
 * follow declaration order from MemberData at 0 to MilkGift at 36.
 */
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public enum PlayerDataType
    {
        MemberData,
        PlayerData,
        ItemData,
        HeroData,
        MerchantData,
        GachaData,
        MailData,
        CampaignQuotaData,
        ArenaRecord,
        GuildInfomation,
        MissionInformation,
        HeroTeamData,
        FarQuestEnemy,
        FarQuestChest,
        VIPGiftRecord,
        PlayerFlagData,
        GuildMerchant,
        GuildDungeonPerson,
        Decoration,
        ExceptionExchange,
        PaymentLog,
        RegisterPurchase,
        GuardianChest,
        CampaignChapterBonus,
        RouletteData,
        BuyableGiftRecord,
        PeriodBonus,
        AccumPayment,
        StarContainer,
        XO_OperationBase,
        XO_ExchangeRecord,
        XAnnoucement,
        XO_DailyRecord,
        XO_PaymentRecord,
        friendLeaderList,
        campaignStarStatus,
        /// <summary>
        /// New members belong after this one, because inserting one earlier would shift the
        /// implicit number of every member that follows.
        /// </summary>
        MilkGift
    }
}

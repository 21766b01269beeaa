/*
 * Byte-sized Photon operation codes and event codes, so every value must fit in 0 to 255. Most
 * operation codes are implicit, which makes each one the previous value plus one. Explicit values
 * at 10, 62, 199 and 201 to 209 restart the count and leave unassigned gaps between the runs.
 */
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Implicit numbering runs from SampleOperation at 0 to FailSequenceOperation at 6.
    /// </summary>
    public enum PhotonOperationCode : byte
    {
        SampleOperation,
        VersionCheckOperation,

        LogInOperation,

        GooglePlayPurchaseGetTokenOperation,
        GooglePlayPurchaseVerifyOperation,
        IosPurchaseVerifyOperation,

        FailSequenceOperation,

        /// <summary>
        /// This is pinned to 10, which leaves 7 to 9 unassigned; GetAllDataOperation follows as 11.
        /// </summary>
        RestartGameOperation = 10,
        GetAllDataOperation,

        SellItemsOperation,
        CombineItemOperation,
        HeroEquipItemOperation,
        ConsumeItemsToHeroOperation,
        HeroRankUpOperation,
        HeroStarUpOperation,
        SummonHeroOperation,
        HeroEnchantEquipOperation,

        /// <summary>
        /// Counting on from 11, the merchant operations take 20 to 22 and BuyGachaOperation takes
        /// 23.
        /// </summary>
        GetMerchantDataOperation, // MerchantData
        BuyMerchantItemOperation, // MerchantData
        PayForRefreshMerchantOparation, // MerchantData

        BuyGachaOperation, // MerchantData

        UseMidasHandOperation,
        BuyEnergyOperation,
        GetDailyBonusOperation,

        GetMailDataOperation, // MailData
        ReadMailDataOperation, // MailData

        JoinChatRoomsOperation,
        LeaveChatRoomsOperation,
        SendChatMessageOperation,

        ChangePlayerPicOperation, // PlayerData

        EnterCampaignStageOperation, // PlayerData

        VictoryCampaignStageOperation,

        /// <summary>
        /// The arena operations start here at 35.
        /// </summary>
        StartingArenaOperation, // ArenaRecode
        GetArenaOpponentOperation,
        ArenaStartFightOperation, // ArenaRecode
        SweepCampaignOperation,
        RefreshCampaignStageQuotaOperation,
        FinishMissionOperation,

        AcceptInviterCodeOperation,
        DonePaymentOperation,
        AcceptGiftCodeOperation,
        TransformOmniToSoulGemOperation,
        TranformAllExceedSoulGemOperation,
        RaiseSkillLevelOperation,
        BuySkillPointOperation,
        ArenaBuyQuotaOperation,
        ArenaRelaseCooldownOperation,

        FinishFarQuestOperation,
        OpenFarQuestChestOperation,
        RefreshFarQuestOperation,
        StartCheckFarQuestOperation,

        SetHeroTeamOpeartion, // HeroInfo

        ArenaFinishFightOperation, // ArenaRecode
        ConsumeItemToPlayerOperation,
        BuyVIPGiftOperation,
        GetPlayerListOperation,
        SetPlayerFlagOperation,
        GetLeaderBoardOperation,

        /// <summary>
        /// This is pinned to 62, so 61 is unused; GetLeaderBoardOperation above ends the earlier
        /// run at 60.
        /// </summary>
        ChangeNickNameOperation = 62,
        SendCustomerServiceOperation,
        ChangeTutorialFlagOperation,
        ChangeDecorationOperation,
        UnlockDecorationOperation,
        CustomLogOperation,
        GetXSBriefDatasOperation,
        GetXSDetailDataOperation,
        GetXDataOperation,
        XExchangeOperation,
        XOpAquireDailyOperation,
        XOpAquirePaymentBonusOperation,
        AquireExceptionExchangeDataOperation,
        BuyExceptionExchangeOperation,
        CheckRegisterPurchaseOperation,
        CheckPVPIsAvalibleOperation,
        GetLegacyCodeOperation,
        ObtainChapterBonusInOneChapterOperation,

        /// <summary>
        /// The guild operations start here at 80, and the mercenary and dungeon operations continue
        /// the run to 98.
        /// </summary>
        CreateGuildOperation,
        GetGuildInfoByIdOperation,
        GetGuildByTypeOperation,
        GetGuildMemebersOperation,
        GuildMailAllOperation,
        RequestForJoinGuildOperation,
        AcceptForJoinGuildOperation,
        DismissGuildOperation,
        TransferGuildMasterOperation,
        ChangeLevelOfGuildMemberOperation,
        EditGuildInfoOperation,
        KickMemberOperation,
        LeaveGuildOperation,
        AddMercenaryOperation,
        ReturnMercenaryOperation,
        GetAllMercenaryOperation,
        GetYourMercenaryOperation,
        GetGuildDungeonOperation,
        SetGuildDungeonCheckPointOperation,

        GetGuildBuildingOperation,
        GuildBuildingExpUpOperation,
        BuyGuildMerchantOperation,

        /// <summary>
        /// The raid boss operations take 102 and 103, and the hyper arena operations take 104 to
        /// 107.
        /// </summary>
        GetRaidBossListOperation,
        GetRaidBossRewardOperation,

        StartingHyperArenaOperation,
        GetHyperArenaOpponentOperation,
        HyperArenaStartFightOperation,
        HyperArenaFinishFightOperation,

        MOLPayOperation,
        GetConditionGiftOperation,

        AddFriendOperation,
        AcceptFriendOperation,
        DeclineFriendOperation,
        SearchPlayerOperation,

        SetLeaderOperation,
        GetLeaderListOperation,

        HeroAwakenOperation,
        AwakenEquipLevelUpOperaition,
        AwakenEquipRankUpOperation,
        BuyOneRouletteOperation,
        XOpBuyGiftOperation,
        XOpCheckGiftOperation,
        AquirePeriodBonusOperation,
        XOpGetLeaderBoardOperation,
        XOpAquireAccumPaymentOperation,
        RefreshGuardianChestOpeartion,
        AquireGuardianChestOpeartion,
        RefreshSingleRouletteOperation,
        HeroEnchantUnlockOperation,
        HeroEnchantOperation,
        ConfirmEnchantOperation,
        CheckMilkGiftBuyableOperation,
        InviteBroadcastOperation,

        GetGuildRivalDataOperation,
        SetRivalHeroOperation,
        SendRivalMessageOperation,
        GetRivalMessageOperation,
        GetGuildInfoWithHeroOperation,
        /// <summary>
        /// This is the last implicit code, at 138. Members appended after it keep counting upward,
        /// and 61 more would reach 199 and share a number with ServerOPTestOperation, which C#
        /// accepts without error.
        /// </summary>
        GetGuildInfoByNameOperation,

        //BackstageOperation
        ServerOPTestOperation = 199,
        /// <summary>
        /// The backstage codes are explicit from 199, which leaves 139 to 198 and 200 unassigned.
        /// </summary>
        BackstageLoginOperation = 201,
        SendMailOperation = 202,
        CreateGiftCodeOperation = 203,
        RefreshStageExcelOperation = 204,
        FreezePlayerOperation = 205,
        ResumeDiamondOperation = 206,
        ResumeItemOperation = 207,
        DeletePlayerOperation = 208,
        /// <summary>
        /// Any new explicit value must stay at or below 255, because the underlying type of the
        /// enum is byte.
        /// </summary>
        UpdatePayloadOperation =209
    }

    /// <summary>
    /// Event codes are numbered separately from operation codes, from 0 to 2, so an event and an
    /// operation can carry the same number.
    /// </summary>
    public enum PhotonEventCode : byte
    {
        SampleEvent,
        SendChatMessageEvent,
        DuplicatePlayerOperation
    }
}

/*
 * Result codes for game operations, as one int enum sorted by sign. Zero is NotExcute, 1 to 30
 * hold Success and its qualified variants, and every other member is negative. Every member has an
 * explicit value, so the order in the source does not set any number. The login, co-op, rival and
 * later codes at -401 to -415 appear after the positive codes even though they are the lowest
 * values. Several ranges are unused, among them -71, -122, -228 to -298 and -331 to -400.
 */
using System;
using ProtoBuf;

namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// GameOperationResult Code is design to combined actual SubSystem's data and player operation result <br />
    /// So Server data corruption exception (SystemError) also defines here, and it is acts as the most lower priority Error -> *** <br />
    /// The Enum is design to be classify. by index code "where All is zero " and -1,-2,-3..., there are:
    /// <code>
    /// 1xx, 2xx, 3xx, 4xx, 5xx - is for PlayerData or Common operation
    /// 10, - is for Campaign
    /// 11 ~ 19, - is for Campaign More Function
    /// 20, - is for PVP
    /// 21 ~ 29, - is for PVP More Function
    /// 200 - is for CustomerService
    /// 201 - 299 - BackStage Operation
    /// </code>
    /// So if you have error code like -13, you may easily know this is error is related to hero system.
    /// </summary>
    public enum GameOPResultCode
    {
        // This is affected by FinalResultPriority in GameOpCompound
        NoSufficentItems = -1,
        /// <summary>
        /// The hero, equipment and item checks continue the run from -2 to -18 with no gaps.
        /// </summary>
        HeroNotFound = -2,
        HeroEquipPositionError = -3,
        HeroEquipIsAlreadyExist = -4,
        HeroEquipIsNotExist = -5,
        ItemNotFound = -6,
        HeroLevelIsNotEnough = -7,
        ReachMaxLevelByHeroLevel = -8,
        ReachMaxLevelByPlayerLevel = -9,
        ThisItemCannotBeCombined = -10,
        SomeEquipIsEmpty = -11,
        HeroHasNoNextRank = -12,
        HeroHasNoNextStar = -13,
        GainSoulGemButItemNotFound = -14,
        HeroRankNotFound = -15,
        NoSufficentGold = -16,
        ItemCannotBeConsumed = -17,
        HeroIsAlreadyExist = -18,
        PlayerLevelDataError = -19,
        /// <summary>
        /// The energy codes are a no-change code at -20 and an insufficient code at -21, while 6
        /// and 7 are the full-energy and increased-energy success variants.
        /// </summary>
        EnergyNoChange = -20,
        EnergyIsNotEnough = -21,
        ReachMaxPlayerLevel = -22,
        ReachMaxEnchantLevel = -23,
        NoEnchantMaterialItems = -24,
        /// <summary>
        /// The merchant codes span -25 to -35, and a refresh-count mismatch for the merchant sits
        /// much later, at -121.
        /// </summary>
        MerchantNotFoundInExcel = -25,
        MerchantShouldBeRefreshed = -26,
        MerchantShouldBeClosed = -27,
        MerchantIsClosed = -28,
        MerchantShouldBeOpened = -29,
        MerchantIsNotEnableDueToLevel = -30,
        MerchantIsNotExist = -31,
        MerchantItemPosIsNotExist = -32,
        MerchantItemIsSoldOut = -33,
        MerchantQuotaShouldBeRefreshed = -34,
        MerchantQuotaReachMaximumTimes = -35,
        GachaIsNotFound = -36,
        /// <summary>
        /// Midas hand, energy, skill point and arena quota purchases share one pattern, a
        /// count-mismatch code followed by a maximum-reached code: -37 and -38, -40 and -41, -116
        /// and -117, -119 and -120.
        /// </summary>
        MidasHandNextCountIsNotMatch = -37,
        MidasHandReachMaximumCount = -38,
        MidasHandUnknownError = -39,
        BuyEnergyNextCountIsNotMatch = -40,
        BuyEnergyReachMaximumCount = -41,
        BuyEnergyUnknownError = -42,
        /// <summary>
        /// The daily bonus refusals run from -43 to -47.
        /// </summary>
        CannotGetDailyBonusOfThisMonth = -43,
        DailyBonusIsNotFound = -44,
        CannotGetDailyBonusOfThisDayCount = -45,
        DailyBonusAlreadTaken = -46,
        DailyBonusRequireHigherVipLevel = -47,
        NoMailFound = -48,
        NoNicknameOrPicNameData = -49,
        ServerWideChatIsOnCooldown = -50,
        /// <summary>
        /// The campaign entry and replay codes run from -51 to -59; the sweep codes follow at -66
        /// to -70.
        /// </summary>
        CampaignNotFound = -51,
        CampaignLevelIsNotEnough = -52,
        NotReachThisCampaignStage = -53,
        NotReachThisCampaignChapter = -54,
        ThisStageIsNotReplayAble = -55,
        ThisChapterHasNoQuotaToPlayable = -56,
        ThisStageHasNoQuotaToPlayable = -57,
        ThisChapterIsNotOpen = -58,
        NotMatchEnteringCampaignStage = -59,
        ArenaIsAlreadyStarted = -60,
        ArenaFightHasNoQuota = -61,
        ArenaFightIsOnCooldown = -62,
        DefenderIsNotExist = -63,
        DefenderIsNotInTheSameServer = -64,
        ArenaIsNotStartYet = -65,
        ThisStageCannotBeSweeped = -66,
        YouCannotSweepStageWithDiamond = -67,
        SweepTicketIsNotEnough = -68,
        StageNeedMoreStarsToSweep = -69,
        YouCannotSweepStageSoManyTimes = -70,
        /// <summary>
        /// -71 is skipped, so the campaign refresh codes begin at -72.
        /// </summary>
        ThisCampaignCannotBeRefreshed = -72,
        ThisCampaignReachMaxmimumRefreshTime = -73,
        CampaignIsNotMatchRefreshCount = -74,
        CampaignStillHaveQuotaToPlay = -75,
        /// <summary>
        /// The guild membership codes run from -76 to -85; the guild restrictions tied to rivals
        /// come later, at -409 to -413.
        /// </summary>
        NotAllowThisActionByGuildPosition = -76,
        GuildNotFound = -77,
        YouAreNotInGuild = -78,
        TargetGuildIsFull = -79,
        ThisGuildIsNotAllowToJoin = -80,
        LevelIsNotEnoughToJoinGuild = -81,
        TargetPlayerIsNotExist = -82,
        TargetNotAllowThisActionByGuildPosition = -83,
        GuildIsNotEmpty = -84,
        OldAndNewGuildPositionError = -85,
        InvalidInput = -86,
        ThisMissionIsNotExist = -87,
        YouDoNotReachThisMissionYet = -88,
        ThisMissionIsNotFinishYet = -89,
        InviterCodeIsError = -90,
        InviterPlayerIsNotFound = -91,
        YouAlreadyAcceptTheInviteCode = -92,
        PaymentIsNotExist = -93,
        ThisGiftCodeIsNotExist = -94,
        ThisGiftCodeIsTakenBySomeone = -95,
        GiftCategoryHasSomeError = -96,
        YouHaveAlreadyTakenThisGiftCategory = -97,
        /// <summary>
        /// The mercenary codes run from -98 to -104.
        /// </summary>
        NoHeroSelected = -98,
        TooManyMercenarySelected = -99,
        YouDoNotHaveThisMercenary = -100,
        MercenaryCannotReturnWithLessTime = -101,
        MercenaryIsNotExist = -102,
        MercenaryIsNotAvalible = -103,
        ThisStageIsNotAllowMercenary = -104,
        GachaRequireHigherVipLevel = -105,
        SomeHeroCannotEnterThisStage = -106,
        CannotTransformToThisItem = -107,
        NoSoulGemTransform = -108,
        ThisHeroDoesNotHasThisSkill = -109,
        VIPDataError = -110,
        SkillPointIsNotEnough = -111,
        SkillIsNotUnlock = -112,
        SkillCannotExceedMaxLevel = -113,
        UnknownSkillLevel = -114,
        SkillPointNoChange = -115,
        BuySPNextCountIsNotMatch = -116,
        BuySPReachMaximumCount = -117,
        ArenaFightIsNotOnCooldown = -118,
        BuyArenaNextCountIsNotMatch = -119,
        BuyArenaReachMaximumCount = -120,
        MerchantRefreshCountNotMatched = -121,
        /// <summary>
        /// -122 is skipped; the far quest codes follow at -124 to -130.
        /// </summary>
        DeadHeroCannotBeSelected = -123,
        FarQuestIsNotEnable = -124,
        FarQuestIsNotReach = -125,
        FarQuestIsAlreadyPass = -126,
        FarQuestPreviousChestIsNotOpen = -127,
        ThisFarQuestChestIsAlreadyOpen = -128,
        ReachLastOfFarQuest = -129,
        NoFarQuestRefreshQuota = -130,
        /// <summary>
        /// The arena opponent and legend-area checks run from -131 to -137.
        /// </summary>
        ArenaEnemyTeamIsNotTheSame = -131,
        ArenaEnemyRankIsNotTheSame = -132,
        ThisArenaEnemyCannotMakeYouAdvance = -133,
        YouAreInLegendCannotAttackGateKeeper = -134,
        ArenaEnemyIsNotmatch = -135,
        ArenaEnemyIsNotExist = -136,
        CannotAttackPlayerInArenaLegend = -137,
        ServerIdNotExist = -138,
        PlayerLevelIsNotEnough = -139,
        HeroPerTeamNotMatched = -140,
        NoChatMessage = -141,
        YouCannotWhisperYourself = -142,
        NoWhsiperTarget = -143,
        YouDoNotReachVIPLevel = -144,
        YouAlreadyBuyThisVIPGift = -145,
        YouCannotInviteYourself = -146,
        ThisItemCannotEnchant = -147,
        HeroTeamIsFull = -148,
        LoadingTimeOut = -149,
        /// <summary>
        /// This value, -150, is distinct from PlayerLevelIsNotEnough at -139, so the two compare as
        /// different results.
        /// </summary>
        SubSystem_PlayerLevelIsNotEnough = -150,
        YouAlreadySetThisFlag = -151,
        PleaseEnterData = -152,
        OrderIdDuplicate = -153,
        ActivityTimeError = -154,
        ActivityCountOverflow = -155,
        /// <summary>
        /// The gacha mode mismatches are negative here, at -156 and -157, while the positive codes
        /// 8 to 11 report the mode on success; the sign keeps the two groups apart.
        /// </summary>
        GachaModeNowIsNotFree = -156,
        GachaModeNowIsFree = -157,
        ChangeNickNameCountNotMatch = -158,
        NewNicknameIsEmpty = -159,
        DuplicateNickname = -160,
        SystemError = -161,
        GuildExpNotEnough = -162,

        /// <summary>
        /// The diamond shortage at -163 is a separate code from the gold shortage at -16 and the
        /// item shortage at -1.
        /// </summary>
        NoSufficentDiamond = -163,
        ThisItemCannotBeSold = -164,
        GuildShopLevelNotEnough = -165,
        LeaderBoardNoData = -166,
        ThisMissionIsFinished = -167,
        NicknameInvalidInput = -168,
        NicknameTooLong = -169,
        GuildContributeReachMaximumCount = -170,
        /// <summary>
        /// The decoration codes run from -171 to -177.
        /// </summary>
        DecorationNotExist = -171,
        DecorationTypeNotMatch = -172,
        DecorationIsNotUnlockYet = -173,
        DecorationAlreadyUnlock = -174,
        DecorationUnlockTypeError = -175,
        DecorationCannotTimeUnlock = -176,
        DecorationCannotUnlock = -177,

        PaymentIsNotAvalible = -178,
        ExtraStageIsClosed = -179,
        ThisStageIsNotEnterInThisTime = -180,
        NoExtraStageOpen = -181,

        /// <summary>
        /// The X operation codes run from -182 to -193, grouped by sub-kind: -184 and -185 for
        /// exchange, -186 to -188 for daily, and -189 to -193 for payment.
        /// </summary>
        XOperationNotFound = -182,
        XOperationIsNotWorking = -183,
        XOperationExchange_NotFound = -184,
        XOperationExchange_ExceedBuyableTimes = -185,
        XOperationDaily_NotDound = -186,
        XOperationDaily_AlreadyGet = -187,
        XOperationDaily_CannotGetThisDay = -188,
        XOperationPayment_NotFound = -189,
        XOperationPayment_RequireAllUnlock = -190,
        XOperationPayment_AlreadyGet = -191,
        XOperationPayment_CannotGetToday = -192,
        XOperationPayment_DiamondPurchaseNotEnough = -193,

        /// <summary>
        /// The raid boss codes take -194 to -199 and -201, and the positive values 21 to 23 carry
        /// the owner status.
        /// </summary>
        RaidBossActivityIsNotInTime = -194,
        RaidBossRecordNotExist = -195,
        RaidBossHasRewarded = -196,
        RaidBossDead = -197,
        RaidBossEscape = -198,
        RaidBossNotExist = -199,

        /// <summary>
        /// GachaIsDisable takes -200, between the two blocks of raid boss codes.
        /// </summary>
        GachaIsDisable = -200,
        RaidBossDamageNotEnough = -201,

        /// <summary>
        /// The exception exchange codes run from -202 to -206, and positive 24 is the success
        /// variant for new data.
        /// </summary>
        ExceptionExchangeNotExist = -202,
        ExceptionExchangeIsCoolDown = -203,
        ExceptionExchangeNoConditionMatch = -204,
        ExceptionExchangeRefreshToNewData = -205,
        ExceptionExchangeAllowBuyCountNotEnough = -206,

        GachaNoQuota = -207,

        /// <summary>
        /// The payment and register-purchase codes run from -208 to -211.
        /// </summary>
        PaymentError = -208,
        RegisterPurchaseIsNotFound = -209,
        RegisterPurchaseTimeIsOver = -210,
        RegisterPurchaseAlreadyGet = -211,

        ArenaIsNotAvalibleForSeaonUpdate = -212,

        /// <summary>
        /// The chapter bonus codes take -213 to -215, and -216 reuses the SubSystem_ prefix seen at
        /// -150.
        /// </summary>
        CBonus_RequireMoreStars = -213,
        CBonus_AllBonusGet = -214,
        CBonus_NoAnyBonusCanGetInThisChapter = -215,
        SubSystem_CampaignProgressNotReach = -216,

        /// <summary>
        /// The roulette codes take -217 to -222, with ConstraintNotMatch at -221 inside that run.
        /// </summary>
        RouletteNotFound = -217,
        RouletteAutoReset = -218,
        RouletteFunctionRefresh = -219,
        BuyRoutelleReachMaximumCount = -220,
        ConstraintNotMatch = -221,
        RouletteRefreshReachMaximumQuota = -222,

        AccumPaymentNoItemCanAquire = -223,

        /// <summary>
        /// The guardian chest codes end the contiguous negatives at -227, and -228 to -298 are
        /// unused.
        /// </summary>
        GChest_GroupNotFound = -224,
        GChest_DBNotFound = -225,
        GChest_SubNotTheSame = -226,
        GChest_NoQuotaCanBeAquire = -227,

        /// <summary>
        /// This is pinned at -299, just above the block that starts at -300.
        /// </summary>
        SubSystemAvalibleInFuture = -299,

        /// <summary>
        /// The codes from -300 to -316 cover system availability, hyper arena, invites, condition
        /// gifts and friends, and positive 29 is the friend-added success.
        /// </summary>
        SystemNotAvalible = -300,
        HyperArenaNotAvailable = -301,
        HyperArenaFightAttckTimeLimit = -302,
        HyperArenaOpponentInvalid = -303,
        HyperArenaOpponentUnderProtect = -304,
        HyperArenaRequestNineHeroes = -305,
        HyperArenaNoQuota = -306,
        PlayerNotFound = -307,
        OutOfInviteLimit = -308,
        InviteeLevelNotEnough = -309,
        ExceedConditionGiftLimit = -310,
        GiftAlreadyGet = -311,
        YouAreAlreadyFriends = -312,
        TargetReachMaximumFriendAmount = -313,
        YouReachMaximumFriendAmount = -314,
        CanNotSearchYourself = -315,
        TargetReachMaximumWaitAcceptAmount = -316,

        /// <summary>
        /// The awaken checks and the level and rank caps run from -317 to -322.
        /// </summary>
        NotReachAwakenLevel = -317,
        NotMeetAwakenCondition = -318,
        HasReachMaxAwakenTimes = -319,
        ReachMaxLevel = -320,
        AwakenLevelNotEnough = -321,
        ReachMaxRank = -322,

        /// <summary>
        /// The gift counter limits take -323 and -324, and the period bonus codes take -325 to
        /// -328.
        /// </summary>
        GiftReachServerCounter = -323,
        GiftReachPersonalCounter = -324,

        CannotBuyPeriod = -325,
        HaveNotBuyPeriod = -326,
        PeriodBonusIsExpire = -327,
        PeriodBonusIsAquireToday = -328,

        EnchantAlreadyUnlock = -329,
        /// <summary>
        /// This ends the block, so an unnumbered member added after it would take -329 and
        /// duplicate EnchantAlreadyUnlock without any compiler error.
        /// </summary>
        BoostItemNotEnough = -330,




        // This is Rare Result which is low priority and has no compare to 3 Result (0,1,2)
        NotExcute = 0,

        // Common Succeed...
        Success = 1,

        // Those other specific result is related to 3 Result (0, 1, 2)
        SuccessButMaxPlayerLevel = 2,
        /// <summary>
        /// The success variants continue explicitly from 3, and 8 to 11 below report the gacha
        /// mode.
        /// </summary>
        SuccessButHeroExistAndGainSoulGem = 3,
        SuccessButMaxHeroLevel = 4,
        SuccessButMaxEnchantLevel = 5,
        SuccessButFullEnergy = 6,
        SuccessAndIncreaseEnergy = 7,

        // For Gacha
        GachaModeIsFree = 8,
        GachaModeIsFirst = 9,
        GachaModeIsNormal = 10,
        GachaModeIsFreeAndFirst = 11,

        /// <summary>
        /// The values 12 to 30 run without gaps, so the next free positive value is 31.
        /// </summary>
        SuccessButRefreshTime = 12,
        SuccessButMailAlreadyRead = 13,

        SuccessServerWideChatButCostDiamond = 14,
        SuccessAndIsCurrentStage = 15,

        SuccessAndMerchantRefreshed = 16,
        SuccessAndMerchantShouldBeOpen = 17,

        SuccessButAwaitForJoinGuild = 18,

        SuccessButFullSkillPoint = 19,

        EquipSuccess = 20,

        /// <summary>
        /// The raid boss outcomes take 21 to 23, so a caller can tell ownership apart even when the
        /// damage is not enough.
        /// </summary>
        SuccessAndIsRaidBossOwner = 21,
        SuccessButNotRaidBossOwner = 22,
        DamageNotEnoughButIsRaidBossOwner = 23,

        SuccessButExExchangeIsNewData = 24,
        SuccessButWaitingForAccept = 25,
        SuccessWithSameHero = 26,
        SuccessAndIsSpecialStage = 27,
        SuccessButNoPeriod = 28,

        SuccessAddFriend = 29,
        SuccessUnlock = 30,

        /// <summary>
        /// The login failures take -401 to -405, below every earlier negative code, even though
        /// they are written after the positive codes.
        /// </summary>
        Login_IDPasswordIncorrect = -401,
        Login_LegameError         = -402,
        Login_AccountFreezed      = -403,
        Login_LegacyNotExist      = -404,
        Login_LegacyNotInCorrectServer = -405,

        // Coop related
        CoopRoomNotFound = -406,
        /// <summary>
        /// The co-op entry codes take -406 to -408.
        /// </summary>
        NoHeroCanEnterThisStage = -407,
        ItemIsNotEnoughToEnterStage = -408,

        // Guild Rival related
        NoGuildRivalData               = -409,
        /// <summary>
        /// The rival state codes take -410 and -411, after NoGuildRivalData at -409.
        /// </summary>
        RivalIsMatching                = -410,
        RivalIsSettling                = -411,
        CannotDismissGuildDuringRival  = -412,
        /// <summary>
        /// A later member without an explicit value would take the previous value plus one, which
        /// after -415 gives -414 and duplicates HeroLevelIsOverLimit, so new codes need explicit
        /// numbers.
        /// </summary>
        CannotTransferGuildMasterDuringRival = -413,

        // God Hero override related
        HeroLevelIsOverLimit = -414,

        // Returned by a rollback that does not undo its operation
        NotSupportRollback = -415,
    }
}

/*
 * Campaign rule tags: what a campaign requires, how a stage star condition is judged, how a stage
 * may be replayed and whether it runs in co-op.
 */
using System;
using Dorvimex.Core;
using Dorvimex.Core.Photon;
using ProtoBuf;

namespace Dorvimex.Game.Utilities
{
    public enum CampaignCondition
    {
        None,
        Progress,
        Level
    }

    /// <summary>
    /// The values run from 0 to 10 in declaration order, with AlwaysFalse as the default 0.
    /// </summary>
    public enum CampaignStarRuleType
    {
        AlwaysFalse,                // 魔王之路, 一次儲存即通關
        BattleWin,                  // 可以打魔王之路就通關
        AllAlive,                   // 全員生存即通關
        RemainTimeLargerThan,       // 剩餘時間大於指定值通關
        FeverCountLargerEThan,      // 完成Fever次數大於指定值通關
        FeverCountLessEThan,        // 完成Fever次數小於指定值通關
        SingleChainLargerEThan,     // 單次連鎖大於指定值通關
        ChainComboLargerEThan,      // 單次Chain達成Combo大於指定值通關
        FeverGemClearLargerEThan,   // Fever狀態下單次消除大於指定值通關
        ChainCountLargerEThan,      // Chain次數大於指定值通關
        BigBossWin,                 // 打贏魔王，不需通過星星獲得勝利時使用
    }

    /// <summary>
    /// CannotReplay is the default 0, so an unset value forbids replay.
    /// </summary>
    public enum CampaignReplayAbleType
    {
        CannotReplay,
        NoLimit,
        ByChapter,
        ByStage
    }

    /// <summary>
    /// None is 0, Coop is 1 and OnlyCoop is 2.
    /// </summary>
    public enum CampaignCoopType
    {
        None,
        Coop,
        OnlyCoop
    }
}

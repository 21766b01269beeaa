/*
 * Lists guild missions under one of four filters, cycled by a single button. SetMissionData clears
 * the grid and pairs each mission record with a flag, drawing on the guild's record table and, for
 * the all and disabled filters, the mission config list. It sorts the pairs by required level,
 * then id, and creates one list item per pair. The flag is true for real records and false for
 * placeholder records. Placeholders are built for missions that have no record but whose
 * prerequisite is finished, and they render as disabled. Show and Hide only toggle the GameObject.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using UnityEngine.UI;
using UnityEngine;
using Core = Dorvimex.Core;

/// <summary>
/// 公会任务界面脚本
/// </summary>
public class UI_GuildMissionsPanel : MultiUIPanelBase
{
    static UI_GuildMissionsPanel m_instance;

    /// <summary>
    /// Values are used as integers: OnSwitchTypeButtonClick cycles through them in declaration
    /// order, and SwitchShowType(int) casts button ids straight to this enum.
    /// </summary>
    public enum ShowType
    {
        AllMission,
        DoneMission,
        DoingMission,
        DisableMission
    }

    /// <summary>
    /// Start uses this default for the button label; it does not build the list.
    /// </summary>
    ShowType m_ShowType = ShowType.DoingMission;

    public GameObject grid;
    public Text switchButtonText;

    /// <summary>
    /// Unlike the member popup, there is no fallback lookup here; this stays null until Awake has
    /// run.
    /// </summary>
    public static UI_GuildMissionsPanel Instance
    {
        get { return m_instance; }
    }

    public void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Show(bool playAnimation)
    {
        this.gameObject.SetActive(true);
    }

    public override void Hide(bool playAnimation)
    {
        this.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        switchButtonText.text = PanelContentExcelManager.GetContentText("Guild_" + m_ShowType.ToString());
    }

    public void SetMissionData()
    {
        // Old items are cleared first so that repeated calls do not stack duplicate entries.
        DestroyAllChildGameObject(grid);
        var guildContainer = DataManager.Instance.GetPlayerData.guildContainer;
        var recordTable = guildContainer.guildMissionController.recordTable;
        var sItemDataList = new List<Core.DataStructures.DorvimexTuple<GuildMissionRecordDBEntity, bool>>();
        switch (m_ShowType)
        {
            case ShowType.AllMission:
                {
                    foreach (var mission in Core.Data.DataWithIDManager<GuildMissionExcelEntity, int>.Instance.GetList)
                    {
                        // A mission with a record appears enabled whether or not it is finished. A
                        // mission without a record appears only once its prerequisite is finished,
                        // and then as a disabled placeholder. All other missions are skipped.
                        if (recordTable.ContainsKey(mission.id))
                        {
                            sItemDataList.Add(new Core.DataStructures.DorvimexTuple<GuildMissionRecordDBEntity, bool>(recordTable[mission.id], true));
                        }
                        else if (guildContainer.guildMissionController.isFinished(mission.requirePreviousMission))
                        {
                            // Placeholder record with zero progress and not finished; its false
                            // flag makes it render as disabled.
                            var emptyRecordData = DataFactoryBase.Instance.createGuildMissionRecord(DataManager.Instance.GetPlayerData.guildContainer);
                            emptyRecordData.progressCount = 0;
                            emptyRecordData.missionId = mission.id;
                            emptyRecordData.isFinished = false;
                            sItemDataList.Add(new Core.DataStructures.DorvimexTuple<GuildMissionRecordDBEntity, bool>(emptyRecordData, false));
                        }
                    }
                    break;
                }
            case ShowType.DoneMission:
                {
                    // The done and in-progress filters read only the record table, so missions
                    // without a record never appear under them.
                    foreach (var record in recordTable.Values)
                    {
                        if (record.isFinished)
                        {
                            sItemDataList.Add(new Core.DataStructures.DorvimexTuple<GuildMissionRecordDBEntity, bool>(record, true));
                        }
                    }
                    break;
                }
            case ShowType.DoingMission:
                {
                    foreach (var record in recordTable.Values)
                    {
                        if (!record.isFinished)
                        {
                            sItemDataList.Add(new Core.DataStructures.DorvimexTuple<GuildMissionRecordDBEntity, bool>(record, true));
                        }
                    }
                    break;
                }
            case ShowType.DisableMission:
                {
                    foreach (var mission in Core.Data.DataWithIDManager<GuildMissionExcelEntity, int>.Instance.GetList)
                    {
                        // This yields exactly the placeholders that the all-missions filter would
                        // add, and no recorded missions.
                        if (guildContainer.guildMissionController.isFinished(mission.requirePreviousMission) && !recordTable.ContainsKey(mission.id))
                        {
                            var emptyRecordData = DataFactoryBase.Instance.createGuildMissionRecord(DataManager.Instance.GetPlayerData.guildContainer);
                            emptyRecordData.progressCount = 0;
                            emptyRecordData.missionId = mission.id;
                            emptyRecordData.isFinished = false;
                            sItemDataList.Add(new Core.DataStructures.DorvimexTuple<GuildMissionRecordDBEntity, bool>(emptyRecordData, false));
                        }
                    }
                    break;
                }
        }

        // Orders by excelData.requireLevel ascending, then by id. Example: (level 5, id 12),
        // (level 3, id 20), (level 5, id 7) sort to (3, 20), (5, 7), (5, 12).
        sItemDataList.Sort(delegate (Core.DataStructures.DorvimexTuple<GuildMissionRecordDBEntity, bool> x, Core.DataStructures.DorvimexTuple<GuildMissionRecordDBEntity, bool> y)
        {
            var compareValue = x.item1.excelData.requireLevel.CompareTo(y.item1.excelData.requireLevel);
            //如果等级不一样
            if (compareValue != 0)
                return compareValue;

            //等级是一样的，然后比id
            return x.item1.excelData.id.CompareTo(y.item1.excelData.id);
        });

        foreach (var missionData in sItemDataList)
        {
            // Reuses the daily/achievement item prefab; an instance without that component is left
            // unconfigured.
            var building = UI_PrefabLoader.Load(PrefabName.DailyAndAchievement_SItem, grid, this.GetType());
            var missionSItem = building.GetComponent<DailyAndAchievement_SItem>();

            if (missionSItem != null)
            {
                missionSItem.InitializeSItem(missionData.item1.excelData.id, null);
                var missionType = getSItemProgressType(missionData);
                missionSItem.SetParameter(missionData.item1, missionType);
            }
        }
    }

    private DailyAndAchievement_SItem.ProgressPanelType getSItemProgressType(Core.DataStructures.DorvimexTuple<GuildMissionRecordDBEntity, bool> missionData)
    {
        //获取任务进度
        int currentMissionProgress;
        int totalMissionProgress;
        // Progress is computed for every entry, but only the boolean result is used; the two
        // counts are discarded.
        var taskResult = checkMissionProgress(missionData.item1, out currentMissionProgress, out totalMissionProgress);

        // Priority order: a false flag always means disabled; otherwise a finished record or
        // reached progress means complete; anything else shows progress without a go button.
        if (!missionData.item2)
        {
            return DailyAndAchievement_SItem.ProgressPanelType.DisableMission;
        }
        else if (missionData.item1.isFinished || taskResult)
        {
            return DailyAndAchievement_SItem.ProgressPanelType.MissionComplete;
        }
        else
        {
            return DailyAndAchievement_SItem.ProgressPanelType.ProgressWithoutGoButton;
        }
    }

    void SwitchShowType(ShowType showType)
    {
        switchButtonText.text = PanelContentExcelManager.GetContentText("Guild_" + showType.ToString());
        // The label is always updated, but the list is rebuilt only when the filter actually
        // changes, so reselecting the current filter does no work.
        if (m_ShowType != showType)
        {
            m_ShowType = showType;
            SetMissionData();
        }
    }

    public void SwitchShowType(int showTypeId)
    {
        SwitchShowType((ShowType)showTypeId);
    }

    public void OnSwitchTypeButtonClick()
    {
        var showTypeId = (int)m_ShowType;
        var enumCount = System.Enum.GetValues(typeof(ShowType)).Length;
        // Wraps around the enum: from DisableMission (3), (3 + 1) % 4 gives 0, which is
        // AllMission.
        showTypeId = (showTypeId + 1) % enumCount;
        SwitchShowType(showTypeId);
    }

    /// <summary>
    /// 检测任务完成状态
    /// </summary>
    /// <param name="missionData">需要检测的任务记录</param>
    /// <param name="currentProgress">当前进度</param>
    /// <param name="targetProgress">需要检测达到的进度</param>
    /// <returns></returns>
    static bool checkMissionProgress(GuildMissionRecordDBEntity missionData, out int currentProgress, out int targetProgress)
    {
        var guildContainer = DataManager.Instance.GetPlayerData.guildContainer;
        var info = missionData.getCurrentProgress(guildContainer);
        currentProgress = info.item1;
        targetProgress = info.item2;

        // Reaching the target counts as complete, so 5 of 5 returns true; a target of 0 always
        // returns true.
        if (currentProgress >= targetProgress)
            return true;

        return false;
    }
}

/*
 * Shows a popup of daily missions. On show it collects the available daily missions, sorts them
 * and spawns one row per frame in a coroutine, while two fixed rows hold the normal and VIP final
 * bonus missions and a bar shows the normal one's progress. Spawned rows are kept in missionTable
 * by mission id, and the refresh, claim and navigation handlers do nothing until the coroutine
 * sets isDoneLoading. A claim sends a finish request for one mission or for every ready one; on
 * success the combined rewards are shown, other panels are renewed, the claimed records are
 * re-read and the rows are re-ordered. Hiding asks the reminder system to re-check missions,
 * heroes and items.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_NewDailyPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //singleton
    private static UI_NewDailyPopup m_instance;

    /// <summary>
    /// Maps mission id to its spawned row, for the scrolling missions only; the two final missions
    /// are never added here. dynamicLoading clears and refills it, and Add throws if two records
    /// share an id.
    /// </summary>
    public Dictionary<int, NewDailySItem> missionTable = new Dictionary<int, NewDailySItem>();

    public GridLayoutGroup missionGrid;

    public NewDailySItem normalFinalMission;
    public NewDailySItem vipFinalMission;

    public Image imgBar;

    /// <summary>
    /// Holds the running build so that the next build can stop it; isDoneLoading stays false while
    /// rows are being rebuilt.
    /// </summary>
    Coroutine dynamicLoadingCoroutine;
    bool isDoneLoading;

    public static UI_NewDailyPopup Instance
    {
        get
        {
            if (UI_NewDailyPopup.m_instance == null)
            {
                // Falls back to the UI manager's lookup when Awake has not stored an instance yet.
                UI_NewDailyPopup.m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewDailyPopup>();
            }

            return UI_NewDailyPopup.m_instance;
        }
    }

    public Image vipIcon;

    void Awake()
    {
        UI_NewDailyPopup.m_instance = this;
    }

    void OnDestroy()
    {
        UI_NewDailyPopup.m_instance = null;
    }

    protected override void OnShow()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        base.OnShow();

        List<DorvimexTuple<MissionRecordDBEntity, bool>> scrollMissionList = new List<DorvimexTuple<MissionRecordDBEntity, bool>>();

        //add
        foreach (var missionExcel in MissionExcelManager.Instance.GetList)
        {
            if (missionExcel.missionType == MissionType.Daily)
            {
                // getOrCreateRecord gives every daily mission a record, even one the player has
                // not started.
                var dailyRecord = playerData.missionController.getOrCreateRecord(missionExcel, playerData);

                if (missionExcel.id == GameDefinitions.Instance.FINAL_DAILY_BONUS_NORMAL_ID)
                {
                    normalFinalMission.init(dailyRecord, onClick_MissionMain, onClick_MissionNavigation);

                    if (normalFinalMission.progress != null)
                    {
                        // Example: progress 3 of 5 gives a fill of 0.6, and Clamp01 keeps 7 of 5
                        // at a full bar of 1.
                        float progress = (float)normalFinalMission.progress.item1 / (float)normalFinalMission.progress.item2;
                        imgBar.fillAmount = Mathf.Clamp01(progress);
                    }
                    else
                    {
                        imgBar.fillAmount = 0;
                    }
                }
                else if (missionExcel.id == GameDefinitions.Instance.FINAL_DAILY_BONUS_VIP_ID)
                {
                    vipFinalMission.init(dailyRecord, onClick_MissionMain, onClick_MissionNavigation);
                }
                else
                {
                    // Only missions that pass checkAvalible are listed. The bool pairs each record
                    // with whether its progress has reached the target, meaning it is ready to
                    // claim.
                    if (missionExcel.checkAvalible(playerData, playerData.missionController, false))
                    {
                        var currProgress = dailyRecord.getCurrentProgress(playerData);
                        scrollMissionList.Add(new DorvimexTuple<MissionRecordDBEntity, bool>(dailyRecord, currProgress.item1 >= currProgress.item2));
                    }
                }
            }
        }

        // Sorting happens before spawning because rows are created in list order, and that becomes
        // the display order.
        sortData(scrollMissionList);

        // Reads the VIP requirement from the record that init gave vipFinalMission in the loop
        // above.
        int requireVIP = vipFinalMission.missionRecord.excelData.requireVIP;
        VIPExcelEntity data = VIPExcelManager.Instance.GetDataByID(requireVIP);
        vipIcon.sprite = ImageLoader.LoadOtherPic(data.picLarge);

        // If a build from an earlier show is still running, the coroutine stops it before its
        // first yield.
        dynamicLoadingCoroutine = StartCoroutine(dynamicLoading(scrollMissionList));
    }

    protected override void OnHide()
    {
        base.OnHide();

        NewContentReminder.Instance.checkDailyMission();
        NewContentReminder.Instance.checkMission();
        NewContentReminder.Instance.checkHero();

        NewContentReminder.Instance.checkItemListReminder();
    }

    public IEnumerator dynamicLoading(List<DorvimexTuple<MissionRecordDBEntity, bool>> scrollMissionList)
    {
        isDoneLoading = false;

        // StartCoroutine runs this body up to the first yield before its return value is stored.
        // So this field still holds the previous run here, and that run is stopped before the rows
        // it made are destroyed.
        if (dynamicLoadingCoroutine != null)
        {
            StopCoroutine(dynamicLoadingCoroutine);
        }

        //destroy current
        DestroyAllChildGameObject(missionGrid.gameObject);
        // Resets the grid to its start so a reopened list does not keep the old scroll offset.
        missionGrid.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        missionTable.Clear();

        //generate
        foreach (var record in scrollMissionList)
        {
            GameObject gameObj = UI_PrefabLoader.Load(typeof(NewDailySItem).ToString(), missionGrid.gameObject, GetType());
            NewDailySItem sitem = gameObj.GetComponent<NewDailySItem>();
            sitem.init(record.item1, onClick_MissionMain, onClick_MissionNavigation);

            missionTable.Add(record.item1.missionId, sitem);

            // Spawns one row per frame, which spreads the instantiation cost over several frames.
            yield return null;
        }

        // Clearing the field stops a later build from trying to stop a finished coroutine.
        dynamicLoadingCoroutine = null;
        isDoneLoading = true;
    }
    public void refreshAllMissions()
    {
        if (isDoneLoading)
        {
            // Copies the keys into a new list so the loop in resetSpecificMissions does not walk
            // the dictionary's live key collection.
            List<int> missionsIds = new List<int>(missionTable.Keys.ToList());

            resetSpecificMissions(missionsIds);
            resetFinalMissions();
            sortPositions();
        }
    }

    public void resetSpecificMissions(List<int> idList)
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        foreach (var id in idList)
        {
            // Ids with no row are skipped, such as the final mission ids in a response;
            // resetFinalMissions covers those.
            if (missionTable.ContainsKey(id))
            {
                // Re-reads the record through the row's excel data, because the record object the
                // row holds may be stale after a claim.
                MissionRecordDBEntity record = playerData.missionController.getOrCreateRecord(missionTable[id].missionRecord.excelData, playerData);

                missionTable[id].resetRecord(record);
            }
        }
    }

    public void resetFinalMissions()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        MissionRecordDBEntity record = playerData.missionController.getOrCreateRecord(normalFinalMission.missionRecord.excelData, playerData);
        normalFinalMission.resetRecord(record);
        // Unlike OnShow, a null progress here leaves the bar as it was.
        if (normalFinalMission.progress != null)
        {
            float progress = (float)normalFinalMission.progress.item1 / (float)normalFinalMission.progress.item2;
            imgBar.fillAmount = Mathf.Clamp01(progress);
        }

        MissionRecordDBEntity record2 = playerData.missionController.getOrCreateRecord(vipFinalMission.missionRecord.excelData, playerData);
        vipFinalMission.resetRecord(record2);
    }

    /// <summary>
    /// Ranks ready-to-claim missions (1) first, then those in progress (2), then those already
    /// claimed (3), and breaks ties by ascending mission id. Example: id 5 claimed, id 7 ready and
    /// id 3 in progress sort as 7, 3, 5.
    /// </summary>
    void sortData(List<DorvimexTuple<MissionRecordDBEntity, bool>> list)
    {
        list.Sort((x, y) =>
        {
            int xResult = 0;
            if (x.item1.isFinished)
            {
                xResult = 3;
            }
            else if (x.item2)
            {
                xResult = 1;
            }
            else
            {
                xResult = 2;
            }

            int yResult = 0;
            if (y.item1.isFinished)
            {
                yResult = 3;
            }
            else if (y.item2)
            {
                yResult = 1;
            }
            else
            {
                yResult = 2;
            }

            int result = xResult.CompareTo(yResult);
            if (result != 0)
                return result;

            return x.item1.missionId.CompareTo(y.item1.missionId);
        });
    }

    public void sortPositions()
    {
        // Rebuilds each row's ready flag from its current state, then moves the rows to the end of
        // the grid in sorted order.
        if (isDoneLoading)
        {
            List<DorvimexTuple<MissionRecordDBEntity, bool>> list = new List<DorvimexTuple<MissionRecordDBEntity, bool>>();

            foreach (var kv in missionTable)
            {
                // Rows without a record are left where they are, so they end up ahead of all the
                // moved rows.
                if (kv.Value.missionRecord != null)
                {
                    if (kv.Value.missionRecord.isFinished)
                    {
                        // The flag here does not affect order, because sortData checks isFinished
                        // before the flag.
                        list.Add(new DorvimexTuple<MissionRecordDBEntity, bool>(kv.Value.missionRecord, true));
                    }
                    else
                    {
                        if (kv.Value.progress != null)
                        {
                            if (kv.Value.progress.item1 >= kv.Value.progress.item2)
                            {
                                list.Add(new DorvimexTuple<MissionRecordDBEntity, bool>(kv.Value.missionRecord, true));
                            }
                            else
                            {
                                list.Add(new DorvimexTuple<MissionRecordDBEntity, bool>(kv.Value.missionRecord, false));
                            }
                        }
                        else
                        {
                            // A row with no progress data counts as ready.
                            list.Add(new DorvimexTuple<MissionRecordDBEntity, bool>(kv.Value.missionRecord, true));
                        }
                    }
                }
            }

            sortData(list);
            foreach (var record in list)
            {
                if (missionTable.ContainsKey(record.item1.missionId))
                {
                    // Sending each row to last in sorted order leaves the whole set laid out in
                    // that order.
                    missionTable[record.item1.missionId].transform.SetAsLastSibling();
                }
            }
        }
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    /// <summary>
    /// Gathers every unclaimed mission whose progress meets its target, including both final
    /// missions, and sends them in one request. Nothing is sent when none qualify.
    /// </summary>
    public void onClick_FinishAllMission()
    {
        if (!isDoneLoading)
            return;

        List<int> missionsIds = new List<int>(missionTable.Keys.ToList());
        missionsIds.Add(normalFinalMission.missionRecord.missionId);
        missionsIds.Add(vipFinalMission.missionRecord.missionId);

        List<int> missions = new List<int>();

        foreach (var missionId in missionsIds)
        {
            // Ids with no record in the controller are skipped; no records are created here.
            if (DataManager.Instance.GetPlayerData.missionController.recordTable.ContainsKey(missionId))
            {
                var record = DataManager.Instance.GetPlayerData.missionController.recordTable[missionId];

                var progress = record.getCurrentProgress(DataManager.Instance.GetPlayerData);

                if (!record.isFinished && progress.item1 >= progress.item2)
                {
                    missions.Add(missionId);
                }
            }
        }

        if (missions.Count > 0)
        {
            var request = new FinishMissionClientRequest(missions, onFinishMissionResponse);
            request.doGopSendRequest();
        }
    }

    public void onClick_MissionMain(NewDailySItem sitem)
    {
        if (!isDoneLoading)
            return;

        // Sends the request without a local readiness check, so a mission that is not ready ends
        // in the failure branch of the response handler.
        List<int> missions = new List<int>{ sitem.missionRecord.missionId };
        var request = new FinishMissionClientRequest(missions, onFinishMissionResponse);
        request.doGopSendRequest();
    }

    public void onFinishMissionResponse(FinishMissionResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            string title = PanelContentExcelManager.GetContentText("GetRewardTitle");

            List<ItemDBEntity> bonusList = new List<ItemDBEntity>();
            // Rewards from all claimed missions go into one list for a single popup; ids with no
            // excel entry add nothing.
            foreach (var missionId in response.missionId)
            {
                MissionExcelEntity mission = MissionExcelManager.Instance.GetDataByID(missionId);

                if (mission != null)
                {
                    foreach (var item in mission.bonusItemList)
                    {
                        bonusList.Add(item);
                    }
                }
            }

            UI_ConfirmOnlyPopUp.Instance.Show(title, bonusList, null);

            UI_MainUIManager.Instance.RenewResourcesPanelAction();

            // The level-up popup opens only when the level queue has entries.
            if (DataManager.Instance.levelQueue != null && DataManager.Instance.levelQueue.Count != 0)
                UI_PlayerLevelUpPopUp.Instance.Show(null);

            UI_PlayerRoughInfoPanel.Instance.RenewData();

            // Refreshes only the rows for the claimed ids, but always refreshes both final
            // missions, then re-orders the grid.
            resetSpecificMissions(response.missionId);
            resetFinalMissions();
            sortPositions();
        }
        else
        {
            // On failure, shows the result message for 1.5 seconds and leaves the rows unchanged.
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }
    }

    public void onClick_MissionNavigation(NewDailySItem sitem)
    {
        if (!isDoneLoading)
            return;

        // Navigates only when the row and its record are both present.
        if (sitem != null && sitem.missionRecord != null)
        {
            NavigationHelper.navigateByMission(sitem.missionRecord);
        }
    }
}

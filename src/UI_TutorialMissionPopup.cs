/*
 * Tutorial mission pop-up with three levels: day buttons, category tabs within a day and mission
 * rows within a category. Show resolves the main operation's sub-operations, instantiates a day
 * button for each except the last, gives the last to the fixed finalDayButton and selects the
 * first day. That selection cascades through onClick_Day and onClick_Category to build the tabs
 * and rows. A countdown timer appears only when the operation has a single register-based
 * constraint. Claiming a reward sends a finish request, and its callback redraws the current rows
 * and refreshes every reminder.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using UnityEngine;
using UnityEngine.UI;

public class UI_TutorialMissionPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// This factor is passed to every mission row's initXOpMission, both when a row is first built
    /// and when it is redrawn after a finish.
    /// </summary>
    private const float ITEM_SIZE_FACTOR = 0.45f;

    private static UI_TutorialMissionPopup m_instance;
    public static UI_TutorialMissionPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                // 取得唯一實體
                var tCandidate = UI_MainUIManager.Instance.tryGetInstance<UI_TutorialMissionPopup>();
                if (tCandidate != null)
                {
                    m_instance = tCandidate;
                }
            }
            return m_instance;
        }
    }

    public GridLayoutGroup gridDayButtons;
    public TMissionDayButton finalDayButton;

    public GridLayoutGroup gridCategoryButtons;

    public GridLayoutGroup gridMissions;

    public UI_XOperation_Timer timer;

    private XOperationBase xopMain;
    private List<TMissionDayButton> dayButtonList                       = new List<TMissionDayButton>();
    private List<TMissionCategoryButton> categoryButtonList                 = new List<TMissionCategoryButton>();
    private List<XOperation_Mission_SItem> missionSItemList                 = new List<XOperation_Mission_SItem>();

    private List<XOperationBase> xopSubs = new List<XOperationBase>();
    /// <summary>
    /// Holds the last resolved sub-operation, which is shown on the scene-placed finalDayButton
    /// instead of an instantiated button.
    /// </summary>
    private XOperationBase finalXopSub = null;
    /// <summary>
    /// Set by onClick_Category and read by onFinishMission_Callback, which re-initializes rows with
    /// this category's operation.
    /// </summary>
    private TMissionCategoryButton currentCategory;

    void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(XOperationBase xopMain)
    {
        this.xopMain = xopMain;

        this.xopSubs.Clear();
        foreach (var xopS in xopMain.subTable.Values)
        {
            // Sub keys that have no data in XOperationBaseManager are skipped, so fewer days than
            // subTable entries can appear.
            var xopBase = (XOperationBaseManager.Instance.GetDataByID(xopS.subXOPKey));
            if (xopBase != null)
            {
                this.xopSubs.Add(xopBase);
            }
        }

        if (xopSubs.Count > 0)
        {
            // The last resolved sub-operation is split off; with four resolved subs, three become
            // instantiated day buttons and the fourth goes to finalDayButton.
            this.finalXopSub = xopSubs[xopSubs.Count - 1];
            xopSubs.RemoveAt(xopSubs.Count - 1);
        }

        // Existing day buttons under the grid are destroyed and the list is cleared, so repeated
        // Show calls do not stack buttons.
        DestroyAllChildGameObject(this.gridDayButtons.gameObject);
        this.dayButtonList.Clear();
        foreach (var xopSub in xopSubs)
        {
            var dayButtonObj = UI_PrefabLoader.Load(typeof(TMissionDayButton).ToString(), this.gridDayButtons.gameObject, this.GetType());
            var dayButton = dayButtonObj.GetComponent<TMissionDayButton>();
            dayButton.init(xopSub, onClick_Day);
            this.dayButtonList.Add(dayButton);
        }
        this.finalDayButton.init(this.finalXopSub, onClick_Day);
        // finalDayButton is added last, so it stays after the instantiated days in dayButtonList
        // and in selection updates.
        this.dayButtonList.Add(this.finalDayButton);
        // Selecting the first day builds its tabs and rows. If that day is locked, onClick_Day
        // only shows an alert and nothing is selected.
        this.dayButtonList[0].onClick();
        Show();
        // The timer is hidden by default and enabled again only when the check below produces a
        // window.
        timer.gameObject.SetActive(false);
        // The timer is considered only when there is exactly one constraint.
        if (this.xopMain.constraintList.Count == 1)
        {
            var tmpC = this.xopMain.constraintList[0];
            bool needShow = false;
            System.DateTime start = System.DateTime.Now, end = System.DateTime.Now;
            if (tmpC.constraintType == Dorvimex.Game.Utilities.ConstrinatType.FromRegisterByHour)
            {
                needShow = true;
                start = DataManager.Instance.GetPlayerData.playerDBEntity.registerTime;
                // For example, registering at 10:00 with intParams[0] = 72 gives a window from
                // 10:00 to the same time three days later.
                end   = DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.AddHours(tmpC.intParams[0]);
            }
            else if (tmpC.constraintType == Dorvimex.Game.Utilities.ConstrinatType.FromRegisterRangeByHour)
            {
                needShow = true;
                // For example, intParams 24 and 48 give a window from one day to two days after
                // registration.
                start =DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.AddHours(tmpC.intParams[0]);
                end   = DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.AddHours(tmpC.intParams[1]);
            }

            if (needShow)
            {
                // A temporary operation describes the window for the timer. Its working-time
                // string opens at start and closes at end, with times formatted as yyyy-MM-dd
                // HH-mm-ss.
                var tmpXop = new XOperationBase();
                tmpXop.isEnable = true;
                tmpXop.isDisplayTime = true;
                tmpXop.strConstraintList = "no";
                tmpXop.strDisplayTimeJudger = "AlwaysOpen";
                tmpXop.strWorkingTimeJudger 
                    = "Open:OneTime:" + start.ToString("yyyy-MM-dd HH-mm-ss") + ":0-0-0-0;" 
                    + "Close:OneTime:" + end.ToString("yyyy-MM-dd HH-mm-ss") + ":0-0-0-0;";  
                timer.setData(tmpXop);
                timer.gameObject.SetActive(true);
            }
        }

    }
    protected override void OnHide()
    {
        base.OnHide();
        // After the pop-up hides, the tutorial mission reminder check runs.
        NewContentReminder.Instance.checkTutorialMission();
    }
    public void onClick_Day(TMissionDayButton dayButton)
    {
        // The lock is re-evaluated on every click, but setLock only updates isLock when imgLock is
        // set. It does not rebuild missionRecords; those come from the last setReminder pass.
        dayButton.setLock();
        if (dayButton.isLock == true)
        {
            // A locked day keeps the previous selection and tabs, and only the alert is shown.
            TextAlertSystem.Instance.Show(Dorvimex.Game.Utilities.GameOPResultCode.XOperationIsNotWorking, 1.5F);
            return;
        }
        foreach (var btn in this.dayButtonList)
        {
            
            btn.setSelection(btn == dayButton);
        }
        //整理好標題按鈕
        DestroyAllChildGameObject(this.gridCategoryButtons.gameObject);
        this.categoryButtonList.Clear();

        //把當天所有任務依照groupId分類
        var groupId2RecordsTable = new SortedDictionary<int, List<MissionRecordDBEntity>>();
        foreach (var record in dayButton.missionRecords)
        {
            if (groupId2RecordsTable.ContainsKey(record.excelData.groupId) == false)
            {
                groupId2RecordsTable.Add(record.excelData.groupId, new List<MissionRecordDBEntity>());
            }
            groupId2RecordsTable[record.excelData.groupId].Add(record);
        }
        foreach (var recordList in groupId2RecordsTable.Values)
        {
            var tabObj = UI_PrefabLoader.Load(typeof(TMissionCategoryButton).ToString(), this.gridCategoryButtons.gameObject, this.GetType());
            var tab = tabObj.GetComponent<TMissionCategoryButton>();
            // Each tab receives the day's operation and the list built here. All records in a list
            // share one groupId, so First() gives that id.
            tab.init(dayButton.xopBase, recordList.First().excelData.groupId, recordList, onClick_Category);
            this.categoryButtonList.Add(tab);
        }
        // If the day has no records, no tabs exist and no category is selected.
        if (this.categoryButtonList.Count > 0)
            this.categoryButtonList[0].onClick();  
    }
    public void onClick_Category(TMissionCategoryButton categoryButton)
    {
        // Stored so onFinishMission_Callback can rebuild the rows for the same category.
        this.currentCategory = categoryButton;
        foreach (var btn in this.categoryButtonList)
        {
            btn.setSelection(btn == categoryButton);
        }

        DestroyAllChildGameObject(this.gridMissions.gameObject);
        missionSItemList.Clear();
        //依完成狀態、是否完成依據、completionId為key排序，撈出符合該日期與該標題的stageExcel
        var thisMissions = categoryButton.records;
        // Sort works in place on the tab's own records list, so the tab keeps the sorted order
        // afterwards.
        thisMissions.Sort(DataManager.Instance.GetPlayerData.MissionCompareFunction);
        foreach (var item in thisMissions)
        {
            #region new
            var sItemObj = UI_PrefabLoader.Load("XOperation_TutorialMission_SItem", gridMissions.gameObject, this.GetType());
            var sItem = sItemObj.GetComponent<XOperation_Mission_SItem>();
            // Each row gets its mission data, the category's operation, the size factor and both
            // handlers.
            sItem.initXOpMission(item.excelData, categoryButton.xopBase, ITEM_SIZE_FACTOR, this.onClick_SItemGoTo, this.onClick_SItemGetReward);
            missionSItemList.Add(sItem);
            #endregion
        }
    }
    public void showData(TMissionDayButton dayButton, TMissionCategoryButton categoryButton)
    {

    }

    public void onClick_SItemGoTo(XOperation_Mission_SItem sItem)
    {
        // A row without a mission record cannot navigate, so it shows its resultCode instead.
        if (sItem.missionRecord != null)
        {
            NavigationHelper.navigateByMission(sItem.missionRecord);
        }
        else
        {
            TextAlertSystem.Instance.Show(sItem.resultCode, 1.5F);
        }
    }
    public void onClick_SItemGetReward(XOperation_Mission_SItem sItem)
    {
        // The operation status is checked at synchronizedNowTime before sending; an operation that
        // is not Working gets an alert and no request.
        XOperationStatus operationStatus = sItem.xOperationBase.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
        if (operationStatus == XOperationStatus.Working)
        {
            // Each request carries one mission id, the one from the row that was clicked.
            var missionIdList = new List<int>(){sItem.missionExcel.id};
            var clientRequest = new FinishMissionClientRequest(missionIdList, this.onFinishMission_Callback);
            clientRequest.doGopSendRequest();
        }
        else 
        {
             TextAlertSystem.Instance.Show(Dorvimex.Game.Utilities.GameOPResultCode.XOperationIsNotWorking, 1.5F);
        }
    }
    public void onFinishMission_Callback(FinishMissionResponse response)
    {
        foreach (var item in this.missionSItemList)
        {
            // Every row is re-initialized from its own mission data with the current category's
            // operation, so claim state updates without new objects. The row order from the
            // earlier Sort is kept.
            item.initXOpMission(item.missionExcel, this.currentCategory.xopBase, ITEM_SIZE_FACTOR, this.onClick_SItemGoTo, this.onClick_SItemGetReward);
        }

        foreach(var item in this.categoryButtonList)
        {
            item.setReminder();
        }

        foreach(var item in this.dayButtonList)
        {
            // Day reminders use each button's cached isLock and rebuild that day's missionRecords.
            // Category tabs that are already built keep their own record lists.
            item.setReminder();
        }

    }

    //點擊遊戲說明按鈕
    public void onClick_Rule()
    {
        UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.TutorialMission);
    }

    #region IBlackGroundOnClick

    public void BlackBackground_OnClick()
    {
        // Hiding through the background also triggers OnHide's reminder check.
        Hide();
    }
    #endregion
}

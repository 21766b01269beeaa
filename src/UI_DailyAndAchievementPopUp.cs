/*
 * Shows the player's unfinished missions, either Normal missions (the Achievement view) or Daily
 * ones, as a scrolling list and lets the player claim rewards one at a time or all at once. Show
 * or a restored config sets m_showType. RenewContent then rebuilds the list: getItemDataList pulls
 * records from the mission controller, setScrollViewItemData sorts them, and a coroutine spawns
 * one item per frame into m_indexToSItemDict. A claim sends a FinishMissionClientRequest, and on
 * success a confirm pop-up plays each item's check animation. The isClick flag blocks further
 * claims until a rebuild or a failed response clears it.
 */
using System;
using Dorvimex.Core.DataStructures;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class UI_DailyAndAchievementPopUp : TEMP_UI_RefreshScrollView_PopUpPanel<MissionRecordDBEntity>, IBlackGroundOnClick
{
    /// <summary>
    /// Tab indexes passed to ActiveTabButton so the highlighted tab matches m_showType.
    /// </summary>
    public int AchievementButtonIndex = 0;
    public int DailyButtonIndex = 1;
    public string EnergyNotReadyContentName;
    public string ConfirmOnlyGetRewardContentName = "GetRewardTitle";
    public Text txtTitle;
    public Text missionTag;
    public Text dailyTag;
    public GameObject dailyMark;
    public GameObject missionMark;
    public Button finishAllButton;

    /// <summary>
    /// Spawned list items keyed by mission excel id; cleared on every rebuild and used to find an
    /// item again for animation, lookup and navigation.
    /// </summary>
    private Dictionary<int, DailyAndAchievement_SItem> m_indexToSItemDict = new Dictionary<int, DailyAndAchievement_SItem>();

    private MissionShowType m_showType;
    private static UI_DailyAndAchievementPopUp m_instance;
    /// <summary>
    /// Missions sent in the last claim-all request, keyed by mission controller record key;
    /// btnFinishAllMissionAfterConfirm reads it to animate their items.
    /// </summary>
    private Dictionary<int,MissionRecordDBEntity> finishAllMissionData = new Dictionary<int, MissionRecordDBEntity>();

    /// <summary>
    /// Set while a single claim is in flight; reset on a failed response, in delayShow and in each
    /// completed RenewContent.
    /// </summary>
    private bool isClick = false;
    /// <summary>
    /// RenewContent rebuilds only once the call count reaches renewContentLimit, so a claim-all
    /// that animates several items rebuilds once instead of once per item.
    /// </summary>
    private int renewContentCounter = 0;
    private int renewContentLimit = 0;


    /// <summary>
    /// Set by Awake; if no instance has woken yet, it asks the main UI manager for one.
    /// </summary>
    public static UI_DailyAndAchievementPopUp Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_DailyAndAchievementPopUp> ();
            }
            return m_instance;
        }
    }


    public ScrollRect MainScrollRect {
        get { return MainScrollView.GetComponent<ScrollRect>(); }
    }

    #region implemented abstract members of MultiUIPopUpPanel
    public override void Initialize ()
    {
        // On re-initialization the item lookup gets a new dictionary before the base class
        // rebuilds.
        if (m_isInitialized) {
            m_indexToSItemDict = new Dictionary<int, DailyAndAchievement_SItem> ();
        }
        base.Initialize ();
    }

    public void Show(MissionShowType showType)
    {
        // Clears any pending claim-all count so the next RenewContent call rebuilds at once.
        renewContentLimit = 0;
        m_showType = showType;
        base.Show(true);
        this.ActiveTabButtonToRenewContent();
        this.ShowTitle(showType);
    }

    protected override void OnShow ()
    {
        base.OnShow ();
        setText ();
        ShowPopUpAsLastSibling(transform);
        UpdateBlackBackground();
    }

    public override UIWidgetConfig SaveConfig() {
        UIWidgetConfig config = base.SaveConfig();
        // The show type is appended so OnLoadConfig can restore the same view.
        config.paramList.Add((object)this.m_showType);
        return config;
    }

    protected override void OnLoadConfig(UIWidgetConfig config) {
        base.OnLoadConfig(config);
        // Reads back the show type saved by SaveConfig and rebuilds the list and title for it.
        this.m_showType = config.GetParamter<MissionShowType>(0);
        RenewContent(m_showType);
        this.ShowTitle(this.m_showType);
    }

    public void setText ()
    {
        missionTag.text = PanelContentExcelManager.GetContentText ("Mission_Tag");
        dailyTag.text = PanelContentExcelManager.GetContentText ("Daily_Tag");
    }

    protected override void OnHide ()
    {
        base.OnHide ();
        // Refreshes the reminder checks so badges reflect missions claimed while the pop-up was
        // open.
        NewContentReminder.Instance.checkDailyMission ();
        NewContentReminder.Instance.checkMission ();
        NewContentReminder.Instance.checkExtendList ();
    }
    #endregion

    private void ActiveTabButtonToRenewContent()
    {
        switch (this.m_showType) {
            case MissionShowType.Achievement:
                missionMark.SetActive (true);
                dailyMark.SetActive (false);
                this.ActiveTabButton(this.AchievementButtonIndex);

                break;

            case MissionShowType.Daily:
                missionMark.SetActive (false);
                dailyMark.SetActive (true);
                this.ActiveTabButton(this.DailyButtonIndex);
                break;
        }
    }

    public void ShowTitle(MissionShowType showType) {
        if (showType == MissionShowType.Achievement) {
            this.txtTitle.text = LevelConstraintExcelManager.Instance.GetDataByType (SubSystemType.MissionPage).getName;

        } else if (showType == MissionShowType.Daily) {
            this.txtTitle.text = LevelConstraintExcelManager.Instance.GetDataByType (SubSystemType.DailyMissionPage).getName;
        }
    }

    private bool checkMissionStatus ()
    {
        return true;
    }

    #region implemented abstract members of TEMP_RefreshScrollView_PopUpPanel


    /// <summary>
    /// Pairs each record with whether its progress has reached its target, then sorts reachable
    /// missions first and by ascending excel id within each group. Example: ids 5 (done), 2 (not
    /// done), 9 (done) come out as 5, 9, 2.
    /// </summary>
    protected override void setScrollViewItemData ()
    {
        List<DorvimexTuple<MissionRecordDBEntity,bool>> checkList = new List<DorvimexTuple<MissionRecordDBEntity, bool>>();

        foreach (var item in m_itemIndexToItemDataDict)
        {
            DorvimexTuple<int, int> checkData = item.Value.getCurrentProgress(DataManager.Instance.GetPlayerData);
            bool checkStatus = (checkData.item1 >= checkData.item2);
            checkList.Add(new DorvimexTuple<MissionRecordDBEntity, bool>(item.Value,checkStatus));
        }
        checkList.Sort((x, y) => {
            if(x.item2 != y.item2)
            {
                if(x.item2)
                    return -1;
                else
                    return 1;
            }
            else
                return x.item1.excelData.id.CompareTo(y.item1.excelData.id);
        }
        );
        // Items are spawned in a coroutine, so the list fills over several frames after this
        // returns.
        this.StartCoroutine(this.dynamicLoadSItems(checkList));
    }

    /// <summary>
    /// The claim-all button stays disabled until every item has been spawned, so a claim-all cannot
    /// run against a half-built item lookup.
    /// </summary>
    public IEnumerator dynamicLoadSItems(List<DorvimexTuple<MissionRecordDBEntity,bool>> list) {
        this.finishAllButton.enabled = false;
        foreach (var element in list)
        {
            yield return this.StartCoroutine(this.dynamicLoadSItem(element));
        }
        this.finishAllButton.enabled = true;
    }


    /// <summary>
    /// Spawns one item under Grid, wires its claim and go-to callbacks, and registers it by excel
    /// id; the first item for an id wins. The one-frame wait only happens when the prefab has the
    /// item component.
    /// </summary>
    public IEnumerator dynamicLoadSItem(DorvimexTuple<MissionRecordDBEntity,bool> element) {
   

        GameObject msnSItemObj = UI_PrefabLoader.Load (PrefabName.DailyAndAchievement_SItem,Grid,this.GetType());
        DailyAndAchievement_SItem msnSItem = msnSItemObj.GetComponent<DailyAndAchievement_SItem> ();
        if (msnSItem != null) {            
            var missionData = element.item1;
            msnSItem.InitializeSItem (element.item1.excelData.id,Item_OnClick);
            var type = NavigationHelper.getMissionProgressType(missionData);
            msnSItem.SetParameter(missionData,type,onClick_SItemGoTo);

            if (!this.m_indexToSItemDict.ContainsKey (element.item1.excelData.id)) {
                this.m_indexToSItemDict.Add (element.item1.excelData.id, msnSItem);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Rechecks every mission first so isFinished and progress are current. It then keeps
    /// unfinished records with excel data whose type matches the view (Normal for Achievement,
    /// Daily for Daily) and drops duplicate excel ids. A show type outside these two yields an
    /// empty list.
    /// </summary>
    protected override List<MissionRecordDBEntity> getItemDataList ()
    {

        var playerData =DataManager.Instance.GetPlayerData;
        DataManager.Instance.GetPlayerData.missionController.recheckAllMission(DataManager.Instance.GetPlayerData);

        Dictionary<int, MissionRecordDBEntity> usableRecords = new Dictionary<int, MissionRecordDBEntity>();

        Dictionary<int, MissionRecordDBEntity> allRecords = playerData.missionController.recordTable;
        switch (this.m_showType) {
            case MissionShowType.Achievement:
                foreach (var record in allRecords) {
                    var msRecord = record.Value;
                    if (msRecord.excelData != null && msRecord.excelData.missionType == MissionType.Normal && !msRecord.isFinished && !usableRecords.ContainsKey(msRecord.excelData.id)) {
                        usableRecords.Add (msRecord.excelData.id, msRecord);
                    }
                }

                break;


            case MissionShowType.Daily:
                foreach (var record in allRecords) {
                        var msRecord = record.Value;
                        if (msRecord.excelData != null && msRecord.excelData.missionType == MissionType.Daily && !msRecord.isFinished && !usableRecords.ContainsKey (msRecord.excelData.id)) {
                            usableRecords.Add (msRecord.excelData.id, msRecord);
                        }
                }
                break;
        }

        var recordList = usableRecords.Values.ToList ();
        return recordList;
    }
        
    /// <summary>
    /// Claims one mission when its completed check mark is not showing and no claim is in flight.
    /// On success the confirm pop-up shows that mission's bonus items and plays the item's check
    /// animation as its callback. isClick stays set until delayShow or a rebuild clears it.
    /// </summary>
    public override void Item_OnClick (int index, GameObject item)
    {
        DailyAndAchievement_SItem script = item.GetComponent<DailyAndAchievement_SItem>();
        if (script != null)
        {
            if (!item.GetComponent<DailyAndAchievement_SItem>().completeCheck.activeSelf && !this.isClick )
            {
                isClick = true;
                var record = script.missionRecord;

                var missionId = new List<int>();
                missionId.Add(record.missionId);

                FinishMissionClientRequest request = new FinishMissionClientRequest(missionId, (FinishMissionResponse response) =>
                {
                    if (response.result.IsGeneralSuccsess())
                    {
                        var title = PanelContentExcelManager.GetContentText (this.ConfirmOnlyGetRewardContentName);
                    var bonusItem = record.excelData.bonusItemList;
                        UI_ConfirmOnlyPopUp.Instance.Show (title, bonusItem, script.playCheckAnimation);
                        UI_MainUIManager.Instance.RenewResourcesPanelAction ();
                        if (DataManager.Instance.levelQueue != null
                            && DataManager.Instance.levelQueue.Count != 0) {
                            UI_PlayerLevelUpPopUp.Instance.Show ();
                        }
                        UI_PlayerRoughInfoPanel.Instance.RenewData ();
                    } else {
                        TextAlertSystem.Instance.Show (response.result, 1.5f);
                        this.isClick = false;
                        return;
                    }
                });
                request.doGopSendRequest();
            }
        }
    }


    /// <summary>
    /// Claims every unfinished mission of the current view's type whose progress has reached its
    /// target. If none qualify, nothing is sent. The reward dialog lists the bonus items of the
    /// mission ids the server returns, concatenated, so two claimed missions giving 100 gold each
    /// show two entries.
    /// </summary>
    public void onClick_btnFinishAllMission()
    {
        if (!isClick)
        {
            MissionType type = MissionType.Normal;
            if (this.m_showType == MissionShowType.Daily) {
                type = MissionType.Daily;
            }

            finishAllMissionData = new Dictionary<int, MissionRecordDBEntity> ();
            foreach (var msRecord in DataManager.Instance.GetPlayerData.missionController.recordTable) {
                if (msRecord.Value.excelData != null && !msRecord.Value.isFinished && msRecord.Value.excelData.missionType == type) {
                    var progressData = msRecord.Value.getCurrentProgress(DataManager.Instance.GetPlayerData);
                    if(progressData.item1>=progressData.item2 && !finishAllMissionData.ContainsKey(msRecord.Key))
                    {
                        finishAllMissionData.Add(msRecord.Key,msRecord.Value);
                    }
                }
            }
            if (finishAllMissionData.Count <= 0)
            {
                return;
            }

            FinishMissionClientRequest request = new FinishMissionClientRequest(finishAllMissionData.Keys.ToList(), response =>
            {
                if (response.result.IsGeneralSuccsess())
                {
                    List<ItemDBEntity> itemList = new List<ItemDBEntity>();
                    foreach (var item in response.missionId)
                    {
                        var missionData = MissionExcelManager.Instance.GetDataByID(item);
                        if (missionData != null)
                        {
                            foreach (var subitem in missionData.bonusItemList)
                            {
                                itemList.Add(subitem);
                            }
                        }
                    }
                    var title = PanelContentExcelManager.GetContentText(ConfirmOnlyGetRewardContentName);
                    UI_ConfirmOnlyPopUp.Instance.Show(title, itemList, btnFinishAllMissionAfterConfirm);
                    if (DataManager.Instance.levelQueue != null
                        && DataManager.Instance.levelQueue.Count != 0) {
                        UI_PlayerLevelUpPopUp.Instance.Show ();
                    }
                    UI_PlayerRoughInfoPanel.Instance.RenewData ();
                    UI_MainUIManager.Instance.RenewResourcesPanelAction ();
                }
                else
                {
                    TextAlertSystem.Instance.Show(response.result, 1.5f);
                    this.isClick = false;
                    return;
                }
            });
            request.doGopSendRequest();
        }
    }

    /// <summary>
    /// Runs after the claim-all confirm. It plays the check animation on each claimed mission that
    /// has a spawned item and raises renewContentLimit once per animated item. For example, three
    /// animated items mean the list rebuilds only on the third RenewContent call.
    /// </summary>
    private void btnFinishAllMissionAfterConfirm()
    {
        foreach (var missionId in finishAllMissionData.Keys)
        {
            if (this.m_indexToSItemDict.ContainsKey(missionId))
            {
                var sItem = this.m_indexToSItemDict[missionId];
                sItem.playCheckAnimation();
                this.renewContentLimit++;
            }

        }

    }

    private void finishMissionInUI (List<int> missionIds)
    {

    }
        
    /// <summary>
    /// Takes an object whose parent holds the item component. After half a second it hides that
    /// item's check mark, rebuilds the list and unblocks claims.
    /// </summary>
    public void renewAfterAnimation (GameObject gameObj)
    {
        this.StartCoroutine (this.delayShow (gameObj));
    }


    public IEnumerator delayShow(GameObject gameObj)
    {
        yield return new WaitForSeconds (0.5f);
        gameObj.transform.parent.GetComponent<DailyAndAchievement_SItem>().completeCheck.SetActive(false);
        this.RenewContent(this.m_showType);
        this.isClick = false;
    }
    #endregion

    #region GoTo Mission Progress
    /// <summary>
    /// Returns the spawned item for a mission excel id, or null when it is not in the current list.
    /// </summary>
    public DailyAndAchievement_SItem GetSItem (int index)
    {
        if (this.m_indexToSItemDict.ContainsKey (index))
            return this.m_indexToSItemDict [index];
        return null;
    }
    #endregion

    public override void TabButton_OnClick (string switchName)
    {
        // Tab names map to views; any other name is ignored.
        switch (switchName) {
            case "ToAchievement":
                RenewContent (MissionShowType.Achievement);
                break;

            case "ToDaily":
                RenewContent (MissionShowType.Daily);
                break;
        }
    }

    /// <summary>
    /// Counts calls against renewContentLimit. With the limit at 0, as after Show or a tab switch,
    /// the first call rebuilds. A rebuild switches the view, drops the old item lookup, reloads
    /// data and resets both counters.
    /// </summary>
    public void RenewContent (MissionShowType showType)
    {
        renewContentCounter = renewContentCounter + 1;
        if (renewContentCounter >= renewContentLimit) {
            m_showType = showType;

            if (m_indexToSItemDict.Count > 0) {
                m_indexToSItemDict.Clear ();
            }
            RenewData ();
            this.isClick = false;
            renewContentCounter = 0;
            renewContentLimit = 0;
        }
    }

    private void handleGoToStage (CampaignStageExcelEntity stage, PanelName campaignPanel)
    {
        var playerData = DataManager.Instance.GetPlayerData;
        var stageProgressStatus = playerData.checkStageProgress (stage);

        if (stageProgressStatus == StageProgressState.OverProgress) {
            TextAlertSystem.Instance.Show (GameOPResultCode.NotReachThisCampaignStage, 1.5f);
            return;
        } else {
            UI_MainUIManager.Instance.switchPanels (campaignPanel, true, null, null, stage);
        }
    }

    public void CloseButton_OnClick ()
    {
        Hide (false);
    }

    #region IBlackGroundOnClick implementation

    public void BlackBackground_OnClick ()
    {
        Hide (false);
    }

    #endregion

    #region MonoBehaviour

    void Awake ()
    {
        m_instance = this;
    }

    private void Start ()
    {
    }

    private void Update ()
    {
    }

    #endregion
    /// <summary>
    /// Navigates to where the mission can be progressed; ids with no spawned item do nothing.
    /// </summary>
    public void onClick_SItemGoTo(int index)
    {
        if (m_indexToSItemDict.ContainsKey(index))
        {
            var item = m_indexToSItemDict[index];
            NavigationHelper.navigateByMission(item.missionRecord);
        }
    }
}

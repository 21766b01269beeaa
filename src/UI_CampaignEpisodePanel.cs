/*
 * Shows the episodes of one location as tabs and the chapters of the selected episode as items
 * with star totals. setUI builds the tabs, skipping episodes without chapters and an extra
 * campaign with no running operation. onClickTab checks the episode's unlock conditions and then
 * calls refreshData, which either switches to the far quest subpanel or fills pooled chapter items
 * through showSingleChapter. SaveConfig and OnLoadConfig keep the location and tab index so the
 * panel can be rebuilt in the same state.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UI_CampaignEpisodePanel : MultiUIPanelBase {

    private static UI_CampaignEpisodePanel m_instance;
    public static UI_CampaignEpisodePanel Instance {
        get {

            // Falls back to the UI manager's lookup when Awake has not yet set the instance;
            // OnDestroy clears it.
            if (m_instance == null) { m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CampaignEpisodePanel>(); }

            return m_instance;
        }
    }

    public Sprite normalBackground;
    public Sprite specialBackground;
    public Image background;
    string location;
    List<CampaignEpisodeExcelEntity> episodeList = new List<CampaignEpisodeExcelEntity>();
    /// <summary>
    /// Pool of chapter item objects, reused by position across refreshes; this class adds to it but
    /// does not remove from it.
    /// </summary>
    List<GameObject> ObjList = new List<GameObject>();
    public Sprite battleIcon;
    public Sprite lockIcon;
    /// <summary>
    /// Index into tabStringList, not into episodeList.
    /// </summary>
    int currentTab;
    public TabSwitcher tabs;
    List<GameObject>tabList = new List<GameObject>();
    /// <summary>
    /// Episode ids of the shown tabs, in the same order as tabs.ButtonList.
    /// </summary>
    List<string> tabStringList = new List<string>();
    public Text starProgress;
    public Text completion;
    public ScrollRect scroll;
    public GameObject episodeGrid;

    public UI_NewFarQuestPanel farquest;
    public GameObject normal;

    void Awake() {
        m_instance = this;
    }

    void OnDestroy() {
        m_instance = null;
    }

    public string getCurrentTabString
    {
        get
        {
            return currentTab < tabStringList.Count ? tabStringList[currentTab] : string.Empty;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        // The far quest subpanel is initialized together with this panel, ahead of any refreshData
        // call that renews it.
        farquest.Initialize();
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public override UIWidgetConfig CreateConfig()
    {
        var config = base.CreateConfig();
        return config;
    }

    /// <summary>
    /// Parameter 0 is the location and parameter 1 the tab index; OnLoadConfig reads them in that
    /// order.
    /// </summary>
    public UIWidgetConfig CreateConfig(string _location,int insertTab) {
        UIWidgetConfig config = base.CreateConfig();
        config.paramList.Add(_location);
        config.paramList.Add(insertTab);
        return config;
    }

    public override UIWidgetConfig SaveConfig() {
        return CreateConfig(location,currentTab);
    }

    protected override void OnLoadConfig(UIWidgetConfig config) {
        location = config.GetParamter<string>(0);
        currentTab = config.GetParamter<int>(1);
        // The tabs are rebuilt first, so tabStringList is current before the saved index is looked
        // up.
        setUI(location);
        // The saved tab is an index into the shown tabs, which skip hidden episodes, so it is
        // read from the tab id list and must stay below that list's length.
        if (currentTab >= 0 && currentTab < tabStringList.Count) {
            refreshData(tabStringList[currentTab]);
        }

        base.OnLoadConfig(config);
    }

    /// <summary>
    /// Rebuilds the tabs for a location. With episodes A (three chapters), B (none) and FarQuest
    /// (none), B is skipped and FarQuest kept, giving two tabs where index 1 is FarQuest.
    /// </summary>
    public void setUI(string location) {
        

        episodeList = CampaignEpisodeExcelManager.Instance.getEpisodeByLocation(location);


        if (location == "campaign") {
            background.sprite = normalBackground;
        }
        else {
            background.sprite = specialBackground;
        }

        // Both lists are cleared before rebuilding so each shown tab's button and id stay at the
        // same index.
        tabs.ButtonList.Clear();
        tabStringList.Clear();

        int count = 0;
        for (int i = 0; i < episodeList.Count; ++i) {

            int chapterCount = CampaignChapterExcelManager.Instance.getChaptersInOneEpisode(episodeList[i].episodeId).Count;
            if (chapterCount == 0 &&episodeList[i].episodeId != "FarQuest") continue;

            // The extra campaign tab appears only when at least one enabled operation of that type
            // is Working and has a campaign extension; here the set of target chapters only needs
            // to be non-empty.
            if (episodeList[i].episodeId == "ExtraCampaign") {
                var opening = new HashSet<string>();
                foreach (var operation in XOperationBaseManager.Instance.GetList) {
                    if (operation.opeationType == XOpeartionType.ExtraCampaign) {
                        var status = operation.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
                        if (operation.isEnable && status == XOperationStatus.Working &&
                            operation.campaignExtend != null &&
                            !opening.Contains(operation.campaignExtend.targetChapter)) {
                                opening.Add(operation.campaignExtend.targetChapter);
                            
                        }
                    }
                }
                if (opening.Count == 0) continue;
            }

            GameObject tab = null;
            // Tabs are taken from the pool by position and reactivated; past the pool's end, a new
            // tab prefab is loaded under the tab switcher and appended.
            if (tabList.Count > count) {
                tab = tabList[count];
                if (!tab.activeSelf) {
                    tab.SetActive(true);
                }
            }
            else {
                tab = UI_PrefabLoader.Load(PrefabName.EpisodeTab, tabs.gameObject, GetType());
                tabList.Add(tab);
                tab = tabList[count];
            }

            count += 1;

            tab.transform.localRotation = new Quaternion(0, 0, 0, 0);
            TabButton btn = tab.GetComponent<TabButton>();
            // Click handlers are attached only after tabs.ActiveButton(currentTab) has run below.
            btn.OnClickAction = null;
            tabs.ButtonList.Add(btn);
            btn.Tab_Switcher = tabs;
            btn.Parameter = episodeList[i].episodeId.ToString();

            tabStringList.Add(btn.Parameter);

            btn.setText(episodeList[i].episodeName);
            // Locked episodes still get a tab, showing the lock icon instead of the battle icon.
            bool valid = UtilitiesFunctions.campaignValidCheck(episodeList[i].unlock, DataManager.Instance.GetPlayerData);
            if (valid) {
                btn.setExtraImage(battleIcon);
            }
            else {
                btn.setExtraImage(lockIcon);
            }
        }

        for (int i = count; i < tabList.Count; i++ ) {
            if (tabList[i].activeSelf) {
                tabList[i].SetActive(false);
            }
            
        }

        tabs.ActiveButton(currentTab);
        for (int i = 0; i < tabs.ButtonList.Count; ++i) {
            tabs.ButtonList[i].OnClickAction = new TabButton.OnClick<string>(onClickTab);
        }
    }

    /// <summary>
    /// Chooses the view by episode id. FarQuest shows only the subpanel, the extra campaign shows
    /// only chapters that a running operation targets, and any other episode shows all of its
    /// chapters.
    /// </summary>
    public void refreshData(string episodeId) {

        // Far Quest
        if (episodeId == "FarQuest")
        {        
            farquest.RenewData();

            farquest.gameObject.SetActive(true);
            normal.gameObject.SetActive(false);

            return;
        }

        if (episodeId =="ExtraCampaign") {
            farquest.gameObject.SetActive(false);
            normal.gameObject.SetActive(true);

            // Same rule as in setUI: the target chapters of enabled, Working extra campaign
            // operations with an extension. A chapter is shown only if its ID is in this set.
            var opening = new HashSet<string>();
            foreach (var operation in XOperationBaseManager.Instance.GetList) {
                if (operation.opeationType == XOpeartionType.ExtraCampaign) {
                    var status = operation.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
                    if (operation.isEnable && status == XOperationStatus.Working &&
                        operation.campaignExtend != null &&
                        !opening.Contains(operation.campaignExtend.targetChapter)) {
                            opening.Add(operation.campaignExtend.targetChapter);
                    }
                }
            }

            int starA = 0;
            int starB = 0;
            int count = 0;
            var list = CampaignChapterExcelManager.Instance.getChaptersInOneEpisode(episodeId);
            foreach (var item in list) {
                if (opening.Contains(item.Value.ID)) {
                    GameObject singleChapter = null;
                    // Passing null makes showSingleChapter load a new item and append it to
                    // ObjList; because items are used in order, its index then equals count.
                    if (ObjList.Count > count) {
                        singleChapter = ObjList[count];
                        if (!singleChapter.activeSelf) {
                            singleChapter.SetActive(true);
                        }
                    }
                    else {
                        singleChapter = null;
                    }
                    count += 1;
                    var tempStar = showSingleChapter(item.Value, singleChapter);

                    starA += tempStar.item1;
                    starB += tempStar.item2;
                }
            }
            if (ObjList.Count > count) {
                for (int i = count; i < ObjList.Count; i++) {
                    if (ObjList[i].activeSelf) {
                        ObjList[i].SetActive(false);
                    }
                }
            }

            starProgress.text = starA.ToString() + "/" + starB.ToString();
            // For example, 12 of 18 stars shows 12/18 and about 66.67 percent, written with the P
            // format of the current culture.
            completion.text = ((float)starA / (float)starB).ToString("P");
            return;
        }

        farquest.gameObject.SetActive(false);
        normal.gameObject.SetActive(true);


        int a = 0, b = 0;
        int countNormal = 0;
        foreach (var item in CampaignChapterExcelManager.Instance.getChaptersInOneEpisode(episodeId)) {
            GameObject singleChapter = null;
            if (ObjList.Count > countNormal) {
                singleChapter = ObjList[countNormal];
                if (!singleChapter.activeSelf) {
                    singleChapter.SetActive(true);
                }
            }
            else {
                singleChapter = null;
            }
            countNormal += 1;
            var chapterStar = showSingleChapter(item.Value, singleChapter);

            a += chapterStar.item1;
            b += chapterStar.item2;

        }
        if (ObjList.Count > countNormal) {
            for (int i = countNormal; i < ObjList.Count; i++) {
                if (ObjList[i].activeSelf) {
                    ObjList[i].SetActive(false);
                }
            }
        }

        starProgress.text = a.ToString() + "/" + b.ToString();
        completion.text = ((float)a / (float)b).ToString("P");
    }

    /// <summary>
    /// Sums the player's stars recorded for the chapter and the chapter's maximum, sets up or
    /// refreshes the chapter item, and returns (collected, maximum). With four stages, one of them
    /// CannotReplay, and a per-stage maximum of 3, the maximum is 9.
    /// </summary>
    public DorvimexTuple<int, int> showSingleChapter(CampaignChapterExcelEntity chapter, GameObject chapterObj = null) {
        
        int sumStarOfChapter = 0;
        int starCollected = 0;
        int totalStarCollected = 0;

        var result = DataManager.Instance.GetPlayerData.starContainer.getChapterTable(chapter.episodeId, chapter.chapterId);

        foreach (var item in result) {
            starCollected += item.Value.star;
        }

        var stageCollection = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapter.ID);

        foreach(var item in stageCollection) {
            // Stages marked CannotReplay add nothing to the maximum; both totals grow alike, so
            // the item gets the same maximum that is returned.
            if (item.Value.campaignReplayAbleType != CampaignReplayAbleType.CannotReplay) {
                sumStarOfChapter += GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE;
                totalStarCollected += GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE;
            }
        }

        // A newly loaded item goes under episodeGrid and into the pool, so later refreshes reuse
        // it.
        if (chapterObj == null) {
            chapterObj = UI_PrefabLoader.Load(PrefabName.CampaignEpisodeItem, episodeGrid, GetType());
            ObjList.Add(chapterObj);
        }

        chapterObj.GetComponent<CampaignEpisode_SItem>().init(chapter.episodeId, chapter, starCollected, totalStarCollected);

        return new DorvimexTuple<int, int>(starCollected, sumStarOfChapter);
    }

    /// <summary>
    /// name is an episode id taken from a tab's parameter. When the episode is unlocked, the list
    /// scrolls back to its start, the chapters refresh, and currentTab follows the clicked tab.
    /// </summary>
    public void onClickTab(string name) {
        var operation = CampaignEpisodeExcelManager.Instance.GetDataByID(name);
        bool valid = UtilitiesFunctions.campaignValidCheck(operation.unlock,DataManager.Instance.GetPlayerData);
        if (valid) {
            scroll.horizontalNormalizedPosition = 0;
            refreshData(name);
            currentTab = tabStringList.IndexOf(name);
        }
        else {
            // The previously selected tab is reactivated, since the locked episode is not opened.
            tabs.ActiveButton(currentTab);
            var lacks = UtilitiesFunctions.getCampaignValids(operation.unlock, DataManager.Instance.GetPlayerData);
            foreach (var lack in lacks) {
                // Only the first unmet condition (item3 false) is reported; the loop stops there
                // even when that condition is neither a level nor a progress condition.
                if (lack.item3 == false) {
                    if (lack.item1 == CampaignCondition.Level) {
                        TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f,operation.episodeName, lack.item2.First());
                    }
                    else if (lack.item1 == CampaignCondition.Progress) {
                        // For a progress condition the first value is a stage id, so the alert
                        // shows that stage's name.
                        var stageEntity = CampaignStageExcelManager.Instance.GetDataByID(lack.item2.First());
                        TextAlertSystem.Instance.Show(GameOPResultCode.SubSystem_CampaignProgressNotReach, 1.5f, operation.episodeName, stageEntity.getName);
                    }
                    break;
                }
            }          
        }
    }
}

/*
 * Popup that lists the stages of one campaign chapter and starts a stage when one is picked.
 * Show(chapter, xop) or OnLoadConfig stores the chapter and the XOperationBase. OnShow runs
 * renewPopup before the base call, and renewPopup fills the timer, title, description and a grid
 * of ExtraStage_SItem rows. SaveConfig writes the same two values at indices 0 and 1 that
 * OnLoadConfig reads back, so the order of the two Add calls must match the reads. Clicking a row
 * switches to the stage information panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;

public class UI_ExtraStage_ChooseStagePopup : MultiUIPopUpPanel,IBlackGroundOnClick
{

    private static UI_ExtraStage_ChooseStagePopup m_instance;

    public Text txtTitle;
    public Text txtDesc;
    public GridLayoutGroup grid;
    public Text avalibleTimes;
    public UI_XOperation_Timer timer;
    #region Public Methods

    private XOperationBase xop;
    private CampaignChapterExcelEntity chapterData = new CampaignChapterExcelEntity();

    void IBlackGroundOnClick.BlackBackground_OnClick()
    {
        Hide(true);
    }

    public static UI_ExtraStage_ChooseStagePopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ExtraStage_ChooseStagePopup>();
            }
            return m_instance;
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        var chatperData = config.GetParamter<CampaignChapterExcelEntity>(0);
        this.chapterData = chatperData;
        var xop = config.GetParamter<XOperationBase>(1);
        this.xop = xop;
        RenewData();
    }
    public override UIWidgetConfig SaveConfig()
    {
        var config = new UIWidgetConfig(this);
        config.paramList.Add(chapterData);
        config.paramList.Add(xop);
        return config;
    }


   

    protected override void OnShow()
    {
        renewPopup();
        base.OnShow();
    }

    

    public void Show(CampaignChapterExcelEntity chapter, XOperationBase xop)
    {
        this.chapterData = chapter;
        this.xop = xop;
        Show();
    }

    #endregion

    #region Private Methods

    

    private void renewPopup()
    {
        // The timer is set before the null check, so it is refreshed even when no chapter is set.
        timer.setData(xop);
        MultiUIPanelBase.DestroyAllChildGameObject(grid.gameObject);
        if (chapterData == null)
        {
            txtTitle.text = string.Empty;
            txtDesc.text = string.Empty;

            return;
        }
        txtTitle.text = chapterData.getName;
        txtDesc.text = chapterData.getDescription;

        var stages = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapterData.ID);

        var checkByChapter = false;
        foreach (var pair in stages)
        {
            // The prefab is looked up by the component's type name, so the prefab must be named
            // after ExtraStage_SItem.
            var go = UI_PrefabLoader.Load(typeof(ExtraStage_SItem).ToString(), grid.gameObject, this.GetType());
            var item = go.GetComponent<ExtraStage_SItem>();
            item.setData(pair.Value);
            item.setCallback(onClickStageCallback);
            // A single stage that is replayable by chapter is enough to show the chapter-wide
            // quota below.
            if (pair.Value.campaignReplayAbleType == CampaignReplayAbleType.ByChapter)
            {
                checkByChapter = true;
            }
        }

        if (checkByChapter)
        {
            var getData = new CheckCampaignChapterGOP(chapterData.ID);
            getData.execute(DataManager.Instance.GetPlayerData);
            // Shows the remaining quota over the maximum; for example, 2 and 5 give "2/5". When no
            // stage is ByChapter, this text is left as it was.
            avalibleTimes.text = getData.chapterQuota.quota + "/" + getData.chapterQuota.maximumQuota;
        }
    }

    public void onClickStageCallback(ExtraStage_SItem sitem)
    {
        // The fight data and the clicked stage entity are passed to the stage information panel
        // together, under the "Normal" episode id.
        var fightData = new NormalFightData(sitem.data.ID);
        UI_MainUIManager.Instance.switchPanels(PanelName.StageInformation, true,
            hero: null, item: null, stage: sitem.data,
            fightData: fightData,episodeId: "Normal");
    }
    #endregion
}

/*
 * Shows a pop-up for one campaign chapter, with localized title labels and stage buttons. The
 * chapter comes from Show or from a saved UI config, and SaveConfig writes it back at the same
 * parameter slot. Both OnShow and OnLoadConfig call RenewData. RenewData fills the stage items,
 * writes the labels and sets the titles, in that order. A stage click opens the stage information
 * panel for a normal fight on that stage. A static instance is set in Awake and cleared in
 * OnDestroy; until Awake runs, it is looked up through the main UI manager.
 */
#region

using System.Collections.Generic;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class UI_ChooseDifficultPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public Text RemainCount;

    public ItemObject energyItemObj;

    public Text EnergyCost;

    public GameObject StageGrid;

    public Text txtSubTitle;
    public Text difficultyTitle;
    public Text quotaTitle;
    public Text energyTitle;
    /// <summary>
    /// Defaults to grey unless a value is set on the serialized field.
    /// </summary>
    public Color StageDisableColor = Color.grey;

    /// <summary>
    /// Index into the config's parameter list. SaveConfig adds the chapter first, so slot 0 is the
    /// one OnLoadConfig reads back.
    /// </summary>
    private enum Parameter
    {
        CampaignChapterExcelEntity_chapterData = 0
    }

    private static UI_ChooseDifficultPopUp m_instance;

    private CampaignChapterExcelEntity m_chapterData;

    private Dictionary<int, ChooseDifficultStage_SItem> m_indexToSItemDict;

    private Dictionary<int, CampaignStageExcelEntity> m_indexToStageEntityDict;
    /// <summary>
    /// Returns the cached instance. When it is null, it asks UI_MainUIManager and caches whatever
    /// that returns.
    /// </summary>
    public static UI_ChooseDifficultPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ChooseDifficultPopUp>();
            }

            return m_instance;
        }
    }

    public CampaignChapterExcelEntity ChapterData
    {
        get
        {
            return m_chapterData;
        }
    }

    /// <summary>
    /// The lookup dictionaries are created before base.Initialize runs. The energy icon is set once
    /// here, not on each show.
    /// </summary>
    public override void Initialize()
    {
        m_indexToSItemDict = new Dictionary<int, ChooseDifficultStage_SItem>();
        m_indexToStageEntityDict = new Dictionary<int, CampaignStageExcelEntity>();

        base.Initialize();

        energyItemObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_PLAYER_ENERGY_ID, 0, 0f));
    }

    /// <summary>
    /// Restores the chapter from slot 0 and then refreshes the widgets right away.
    /// </summary>
    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);

        var newData = config.GetParamter<CampaignChapterExcelEntity>((int)Parameter.CampaignChapterExcelEntity_chapterData);
        m_chapterData = newData;

        RenewData();
    }

    /// <summary>
    /// Saves exactly one parameter, the chapter, at the index that OnLoadConfig expects.
    /// </summary>
    public override UIWidgetConfig SaveConfig()
    {
        var newConfig = new UIWidgetConfig(this);

        newConfig.paramList.Add(m_chapterData);

        return newConfig;
    }

    /// <summary>
    /// The chapter is stored before Show(true), so it is in place when OnShow refreshes the panel
    /// and when SaveConfig runs later.
    /// </summary>
    public void Show(CampaignChapterExcelEntity chapterData)
    {
        m_chapterData = chapterData;

        Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();

        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

        setSItem();
        setSItemData();

        setParameter();

        setText();
    }

    public void setText()
    {
        difficultyTitle.text = PanelContentExcelManager.GetContentText("SpecialStage_DifficultyTitle");
        quotaTitle.text = PanelContentExcelManager.GetContentText("SpecialStage_QuotaTitle");
        energyTitle.text = PanelContentExcelManager.GetContentText("SpecialStage_EnergyTitle");
    }

    private void setSItem()
    {
    }

    private void setSItemData()
    {
    }

    /// <summary>
    /// Returns null for any index with no registered item instead of throwing.
    /// </summary>
    private ChooseDifficultStage_SItem getSItem(int index)
    {
        if (m_indexToSItemDict.ContainsKey(index))
        {
            return m_indexToSItemDict[index];
        }

        return null;
    }

    /// <summary>
    /// Builds a normal fight from the stage ID and switches to the StageInformation panel with that
    /// stage and fight. The other panel arguments are passed as null, -1 and "Normal".
    /// </summary>
    public void StageSItem_OnClick(ChooseDifficultStage_SItem stageButton)
    {
        var stageEntity = stageButton.stage;

        // 스테이지 정보 창...
        var fightData = new NormalFightData(stageEntity.ID);
        UI_MainUIManager.Instance.switchPanels(PanelName.StageInformation, true, (HeroDBEntity)null, (ItemDBEntity)null, (CampaignStageExcelEntity)stageEntity, (FightDataBase)fightData, (string)null, (RoomOptions)null, -1, "Normal");
    }

    private void setParameter()
    {
    }

    /// <summary>
    /// Writes each label only when it is assigned, so a missing label is skipped.
    /// </summary>
    private void setParameter(string _remainCount, Sprite _energyPicture, string _energyCost)
    {
        if (RemainCount != null)
        {
            RemainCount.text = _remainCount;
        }

        if (EnergyCost != null)
        {
            EnergyCost.text = _energyCost;
        }
    }

    public void ClostButton_OnClick()
    {
        Hide(true);
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    /// <summary>
    /// Registers this object so that Instance skips the manager lookup. OnDestroy clears it so the
    /// next access looks the panel up again.
    /// </summary>
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}

/*
 * Shows one row in a list of places an equipment material can come from: a campaign stage, a
 * merchant, a far quest drop, a gacha, or no source at all. Each SetParameter overload stores its
 * source entity and a click callback, then assigns displayType. The displayType setter calls
 * renewData at once, so the entity must be stored before the type is assigned. renewData
 * dispatches on displayType to one redraw method, which sets the icon, both name texts, the status
 * texts and their colors, the background sprite and sortingValue. OnClick opens the panel for the
 * source or shows an alert, then calls the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class EquipMaterialGetFromItem : ScrollViewSingleItem
{
    // comefrom
    private DisplayType _displayType = DisplayType.Stage;
    /// <summary>
    /// Background shown whenever setAvalible gets false for its first flag.
    /// </summary>
    public Sprite disableSprtie;
    /// <summary>
    /// Background sprite captured on the first setAvalible call and used to restore the row when it
    /// becomes available again.
    /// </summary>
    private Sprite m_enableSprite;
    private bool m_enableSpriteSaved;
    // 狀態有關
    public string DISABLE_TEXT = "_DISABLE";
    /// <summary>
    /// This pair colors the status texts and the chapter name; the Sub pair below is applied only
    /// to stageName.
    /// </summary>
    public Color AvalibleColor = new Color(0, 0, 0); //黑色
    public Color NotAvalibleColor = new Color(1, 0, 0); //紅色
    public Color SubAvalibleColor = new Color(0, 0, 0); //黑色
    public Color SubNotAvalibleColor = new Color(1, 0, 0); //紅色
    // 資料有關
    public CampaignStageExcelEntity stageEntity;
    public FarQuestDropExcelEntity fqDrop;
    public MerchantExcelEntity merchant;
    public GachaExcelEntity gacha;
    /// <summary>
    /// Set by every redraw. It is 0 for a missing source and 1 for no source. Usable rows get a
    /// value in the 30s and locked rows a value 20 lower: merchant 37/17, far quest 35/15, gacha
    /// 33/13. Stages use 39, 29 or 19.
    /// </summary>
    public int sortingValue;
    // 資料區域
    public Image enableBackground;
    public Image stageIcon;
    public Text chapterName;
    public Text stageName;
    /// <summary>
    /// The status area shows either a label in txtStatusText or a counter built from the three
    /// number texts, such as "2", "/", "5".
    /// </summary>
    public Text txtStatusNumberFirst;
    public Text txtStatusNumberSlash;
    public Text txtStatusNumberSecond;
    public Text txtStatusText;
    private System.Action<EquipMaterialGetFromItem> m_onClickCallback;

    /// <summary>
    /// Assigning redraws the row every time, even when the value does not change.
    /// </summary>
    public DisplayType displayType
    {
        get
        {
            return _displayType;
        }
        set
        {
            _displayType = value;
            renewData();
        }
    }

    //use this to set value to UIItem
    public void SetParameter(CampaignStageExcelEntity stage, System.Action<EquipMaterialGetFromItem> onClickCallback)
    {
        stageEntity = stage;
        m_onClickCallback = onClickCallback;
        // Assigned last because the setter redraws immediately and reads stageEntity.
        displayType = DisplayType.Stage;
    }

    /// <summary>
    /// For far quest rows, fqDrop is only checked for null; the shown name and the unlock rule come
    /// from the "FarQuestPage" level constraint.
    /// </summary>
    public void SetParameter(FarQuestDropExcelEntity fq, System.Action<EquipMaterialGetFromItem> onClickCallback)
    {
        fqDrop = fq;
        m_onClickCallback = onClickCallback;
        displayType = DisplayType.FarQuest;
    }

    public void SetParameter(MerchantExcelEntity merchant, System.Action<EquipMaterialGetFromItem> onClickCallback)
    {
        this.merchant = merchant;
        m_onClickCallback = onClickCallback;
        displayType = DisplayType.Merchant;
    }

    public void SetParameter(GachaExcelEntity gacha, System.Action<EquipMaterialGetFromItem> onClickCallback)
    {
        this.gacha = gacha;
        m_onClickCallback = onClickCallback;
        displayType = DisplayType.Gacha;
    }

    /// <summary>
    /// The entity fields keep their old values here, but the None redraw does not read them.
    /// </summary>
    public void SetParameter(System.Action<EquipMaterialGetFromItem> onClickCallback)
    {
        m_onClickCallback = onClickCallback;
        displayType = DisplayType.None;
    }

    private void renewData()
    {
        // Fetched on each redraw so the disabled label follows the current content text.
        DISABLE_TEXT = PanelContentExcelManager.GetContentText("EquipGetFrom_Disable");
        // A displayType with no branch here leaves the row as it was drawn before.
        if (displayType == DisplayType.Stage)
        {
            renewData_Stage();
        }
        else if (displayType == DisplayType.Merchant)
        {
            renewData_Merchant();
        }
        else if (displayType == DisplayType.FarQuest)
        {
            renewData_FarQuest();
        }
        else if (displayType == DisplayType.Gacha)
        {
            renewData_Gacha();
        }
        else if (displayType == DisplayType.None)
        {
            renewData_None();
        }
    }

    /// <summary>
    /// Draws a stage row. Without a stage or its chapter, the row is blank, disabled and sorts at
    /// 0. Otherwise it runs the chapter unlock check and the stage check against the player data,
    /// then builds the counter from the stage's quota.
    /// </summary>
    private void renewData_Stage()
    {
        if(stageEntity == null || stageEntity.getChapterExcelEntity == null)
        {
            stageIcon.sprite = ImageLoader.LoadOtherPic(string.Empty);
            chapterName.text = string.Empty;
            stageName.text = string.Empty;
            // Resets the name colors; the loaded branch does not change them.
            changeTextColorWithAvalible(true, chapterName);
            changeTextColorWithSubAvalible(true, stageName);
            sortingValue = 0;
            setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
            // The background is switched to the disabled sprite here, and back to its original
            // sprite when the row is redrawn as available.
            setAvalible(false, true, true, true);
        }
        else
        {
            // For Weekday chapters, the chapter picture replaces this icon a few lines below.
            stageIcon.sprite = ImageLoader.LoadStagePic(stageEntity.icon);
            chapterName.text = stageEntity.getChapterExcelEntity.getName;
            stageName.text = stageEntity.getName;
            // 檢查Stage有沒有解鎖
            CheckCampaignChapterGOP lockChapterGOP = new CheckCampaignChapterGOP(stageEntity.chapterId);
            lockChapterGOP.execute(DataManager.Instance.GetPlayerData);
            CheckCampaignStageGOP checkGOP = new CheckCampaignStageGOP(stageEntity.ID);
            checkGOP.execute(DataManager.Instance.GetPlayerData);

            if (stageEntity.getChapterExcelEntity.episodeId == "Weekday")
            {
                stageIcon.sprite = ImageLoader.LoadOtherPic(stageEntity.getChapterExcelEntity.picture);
            }
            // The row counts as available only when both checks succeed, quota data exists and the
            // replay type is one this method handles.
            if (lockChapterGOP.result.IsGeneralSuccsess() && checkGOP.result.IsGeneralSuccsess())
            {
                // 判斷如何取值
                if (checkGOP.quotaData != null)
                {
                    // With per-chapter or per-stage replay limits, the counter reads quota /
                    // maximumQuota. Example: quota 0 of 3 shows "0/3" with the 0 in
                    // NotAvalibleColor, while the background stays enabled because the first flag
                    // is true.
                    if (stageEntity.campaignReplayAbleType == CampaignReplayAbleType.ByChapter ||
                    stageEntity.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
                    {
                        bool txtColorType = (checkGOP.quotaData.quota > 0);
                        setText(string.Empty, checkGOP.quotaData.quota.ToString(), "/", checkGOP.quotaData.maximumQuota.ToString());
                        setAvalible(true, txtColorType, true, true);
                    }
                    else if(stageEntity.campaignReplayAbleType == CampaignReplayAbleType.NoLimit)
                    {
                        setText(string.Empty, string.Empty, string.Empty, string.Empty);
                        setAvalible(true, true, true, true);
                    }
                    else
                    {
                        setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                        setAvalible(false, true, true, true);
                    }

                }
                else
                {
                    setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                    setAvalible(false, true, true, true);
                }
            }
            else
            {
                setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                setAvalible(false, true, true, true);
            }

            // 計算sortingValue
            if (checkGOP.result.IsGeneralSuccsess())
            {
                sortingValue = 39;
            }
            else if(lockChapterGOP.result.IsGeneralSuccsess())
            {
                sortingValue = 29;
            }
            else
            {
                sortingValue = 19;
            }
        }
    }

    /// <summary>
    /// Draws a merchant row with its title image and name. The row is available when the player
    /// level is at least requireLevel; for example, requireLevel 10 at level 10 is available.
    /// </summary>
    private void renewData_Merchant()
    {
        if(merchant == null)
        {
            stageIcon.sprite = ImageLoader.LoadOtherPic(string.Empty);
            chapterName.text = string.Empty;
            stageName.text = string.Empty;
            setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
            setAvalible(false, true, true, true);
            sortingValue = 0;
        }
        else
        {
            //任務要求要顯示圖片
            stageIcon.sprite = ImageLoader.LoadOtherPic(merchant.TitleImage);
            chapterName.text = merchant.getName;
            stageName.text = string.Empty;
            bool shopAvalible = merchant.requireLevel <= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level;
            if (shopAvalible)
            {
                sortingValue = 37;
                setText(string.Empty, string.Empty, string.Empty, string.Empty);
                setAvalible(true, true, true, true);
            }
            else
            {
                sortingValue = 17;
                setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                setAvalible(false, true, true, true);
            }
        }
    }

    /// <summary>
    /// Draws a far quest row with a fixed "CloseBox" icon and the level constraint's name. The row
    /// is available when the player level reaches that constraint's levelRequire.
    /// </summary>
    private void renewData_FarQuest()
    {
        if (fqDrop == null)
        {
            stageIcon.sprite = ImageLoader.LoadOtherPic(string.Empty);
            chapterName.text = string.Empty;
            stageName.text = string.Empty;
            setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
            setAvalible(false, true, true, true);
            changeTextColorWithAvalible(true, chapterName);
            changeTextColorWithSubAvalible(true, stageName);
            sortingValue = 0;
        }
        else
        {
            // 計算是否解鎖
            LevelConstraintExcelEntity levelconstraint = LevelConstraintExcelManager.Instance.GetDataByID("FarQuestPage");
            stageIcon.sprite = ImageLoader.LoadOtherPic("CloseBox");
            chapterName.text = string.Empty;
            stageName.text = levelconstraint.getName;
            bool shopAvalible = levelconstraint.levelRequire <= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level;
            if (shopAvalible)
            {
                sortingValue = 35;
                setText(string.Empty, string.Empty, string.Empty, string.Empty);
                setAvalible(true, true, true, true);
            }
            else
            {
                sortingValue = 15;
                setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                setAvalible(false, true, true, true);
            }
        }
    }

    /// <summary>
    /// Draws a gacha row. Availability here compares requireVIP with the VIP level, while OnClick
    /// gates opening the panel by player level against the gacha sub-system level.
    /// </summary>
    private void renewData_Gacha()
    {
        if (gacha == null)
        {
            stageIcon.sprite = ImageLoader.LoadOtherPic(string.Empty);
            chapterName.text = string.Empty;
            stageName.text = string.Empty;
            sortingValue = 0;
        }
        else
        {
            // 計算是否解鎖
            LevelConstraintExcelEntity levelconstraint = LevelConstraintExcelManager.Instance.GetDataByID("Gacha");
            stageIcon.sprite = ImageLoader.LoadOtherPic("CloseBox");
            chapterName.text = levelconstraint.getName;
            stageName.text = gacha.getName;
            bool shopAvalible = gacha.requireVIP <= DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.level;
            if (shopAvalible)
            {
                sortingValue = 33;
                setText(string.Empty, string.Empty, string.Empty, string.Empty);
                setAvalible(true, true, true, true);
            }
            else
            {
                sortingValue = 13;
                setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
                setAvalible(false, true, true, true);
            }
        }
    }

    /// <summary>
    /// Sorts at 1, just above rows whose source entity was null.
    /// </summary>
    private void renewData_None()
    {
        stageIcon.sprite = ImageLoader.LoadOtherPic("CloseBox");
        chapterName.text = string.Empty;
        stageName.text = PanelContentExcelManager.GetContentText("EquipGetFrom_NoComeFrom");
        setText(DISABLE_TEXT, string.Empty, string.Empty, string.Empty);
        setAvalible(false, true, true, true);
        sortingValue = 1;
    }

    void Awake()
    {

    }

	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Handles a tap according to displayType, then passes this row to the stored callback, if any,
    /// whichever branch ran.
    /// </summary>
    public void OnClick()
    {
        if (displayType == DisplayType.Stage)
        {
            if (stageEntity != null)
            {
                // Opens the campaign hint for the stage without an unlock check in this method.
                UI_MainUIManager.Instance.SwitchToHintCampaign(stageEntity);
            }
        }
        else if(displayType == DisplayType.Merchant)
        {
            if(merchant != null)
            {
                // The merchant check uses the player's synchronized current time. On success, the
                // shop panel is looked up from the merchant id; otherwise the result code shows as
                // an alert for 1.5 seconds.
                CheckMerchantGOP cmGOP = new CheckMerchantGOP(merchant.id, DataManager.Instance.GetPlayerData.synchronizedNowTime);
                cmGOP.execute(DataManager.Instance.GetPlayerData);
                if (cmGOP.result.IsGeneralSuccsess())
                {
                    PanelName panelName = UI_Utility.ShopIdToPanelName(merchant.id);
                    UI_MainUIManager.Instance.switchPanels(panelName);
                }
                else
                {
                    TextAlertSystem.Instance.Show(cmGOP.result, 1.5f);
                }
               
            }
        }
        else if(displayType == DisplayType.FarQuest)
        {
            // Far quest and gacha open only when the player level is at least the sub-system's
            // unlock level; for example, level 15 against 20 shows PlayerLevelIsNotEnough.
            int farQuestLocked = DataManager.Instance.GetPlayerData.getSubSystemAvalibleLevel(SubSystemType.FarQuestPage);
            if(DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level >= farQuestLocked)
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.FarQuest);
            }
            else
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.PlayerLevelIsNotEnough, 1.5f);
            }
        }
        else if(displayType == DisplayType.Gacha)
        {
            int gachaLocked = DataManager.Instance.GetPlayerData.getSubSystemAvalibleLevel(SubSystemType.Gacha);
            if(DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level >= gachaLocked)
            {
                UI_MainUIManager.Instance.switchPanels(PanelName.Gacha);
            }
            else
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.PlayerLevelIsNotEnough, 1.5f);
            }
        }
        else if(displayType == DisplayType.None)
        {
        }

        // Runs after navigation, so the panel switch has already been requested when the callback
        // runs.
        if (m_onClickCallback != null)
        {
            m_onClickCallback(this);
        } 
    }

    //Change If avalible
    public void changeTextColorWithAvalible(bool isAvalible, Text text)
    {

        if (isAvalible)
        {
            text.color = AvalibleColor;
        }
        else
        {
            text.color = NotAvalibleColor;
        }
    }

    /// <summary>
    /// Same as the method above, but with the Sub color pair.
    /// </summary>
    public void changeTextColorWithSubAvalible(bool isAvalible, Text text)
    {
        if (isAvalible)
        {
            text.color = SubAvalibleColor;
        }
        else
        {
            text.color = SubNotAvalibleColor;
        }
    }

    /// <summary>
    /// Empty strings hide parts of the status: disabled rows fill only txt, and quota rows fill
    /// only the three number texts.
    /// </summary>
    public void setText(string txt,string numFirst,string numSlash,string numSecond)
    {
        txtStatusText.text = txt;
        txtStatusNumberFirst.text = numFirst;
        txtStatusNumberSlash.text = numSlash;
        txtStatusNumberSecond.text = numSecond;
    }

    /// <summary>
    /// The first flag sets both the status label color and the background sprite; the other three
    /// flags only color the counter parts.
    /// </summary>
    public void setAvalible(bool txt,bool numFirst,bool numSlash, bool numSecond)
    {
        // Captured before the first swap, so the sprite set in the scene is kept for restoring;
        // later calls reuse it.
        if (!m_enableSpriteSaved)
        {
            m_enableSprite = enableBackground.sprite;
            m_enableSpriteSaved = true;
        }
        enableBackground.sprite = txt ? m_enableSprite : disableSprtie;
        changeTextColorWithAvalible(txt, txtStatusText);
        changeTextColorWithAvalible(numFirst, txtStatusNumberFirst);
        changeTextColorWithAvalible(numSlash, txtStatusNumberSlash);
        changeTextColorWithAvalible(numSecond, txtStatusNumberSecond);
    }
}

/*
 * Popup describing one far-quest enemy team at a given progress step. It shows the stage name, the
 * step count, the team's monsters, a row of wave markers and, for the player's current step, the
 * wave reached. Show stores the team and progress, opens the panel and calls RenewData; LoadConfig
 * restores the same pair in the order SaveConfig writes them. RenewData redraws everything from
 * the player data in DataManager and shows the Go button only for the current, playable step. The
 * Go button builds a FarQuestFightData and switches to team arrangement.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public class UI_FarQuestEnemyTeamInformationPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    #region Public Fields

    public GameObject EnemyTeamGrid;
    public Button GoButton;
    public Text txtStageName;
    public Text txtEnemyStage;
    public GameObject passArea;
    public GameObject waveArea;
    public Text txtEnemyWave;
    public RectTransform imgWaveLine;
    public GridLayoutGroup waveGrid;

    #endregion

    #region Public Properties

    public static UI_FarQuestEnemyTeamInformationPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FarQuestEnemyTeamInformationPopup>();
            }
            return m_instance;
        }
    }
 
    #endregion

    #region Public Methods
    /// <summary>
    /// The far-quest step this popup describes. It is compared with the player's farQuestProgress
    /// to decide what is shown.
    /// </summary>
    private int m_progress = 0;

    void IBlackGroundOnClick.BlackBackground_OnClick()
    {
        Hide(true);
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public void Show(FarQuestEnemyDBEntity enemyTeamData, int progress)
    {
        m_EnemyTeamData = enemyTeamData;
        m_progress = progress;

        Show();
        RenewData();
    }

    //Save config to Data
    public override UIWidgetConfig SaveConfig()
    {
        var config = base.SaveConfig();
        config.paramList.Add(m_EnemyTeamData);
        config.paramList.Add(m_progress);
        return config;
    }

    public override void LoadConfig(UIWidgetConfig config)
    {
        base.LoadConfig(config);

        // An empty paramList keeps the current team and progress. When values are present, index 0
        // is the team and index 1 is the progress, matching SaveConfig.
        if (config.paramList.Count > 0)
        {
            m_EnemyTeamData = config.GetParamter<FarQuestEnemyDBEntity>(0);
            m_progress = config.GetParamter<int>(1);
        }
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

        renewBasicData();
        renewMonsterData();
        

        renewProgressData();

        var activeButton = false;
        var currentProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress;
        var farQuestChestProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress;

        // The Go button is shown only when this step is the player's current one and
        // farQuestProgress does not exceed farQuestChestProgress. For example, with current
        // progress 3, chest progress 3 shows it and chest progress 2 hides it, while steps 2 or 4
        // hide it either way.
        if (m_progress < currentProgress)
        {
            activeButton = false;
        }
        else if (m_progress == currentProgress)
        {
            if (currentProgress > farQuestChestProgress)
            {
                activeButton = false;
            }
            else
            {
                activeButton = true;
            }
        }
        else
        {
            activeButton = false;
        }

        GoButton.gameObject.SetActive(activeButton);
    }

    private void renewBasicData()
    {
        txtStageName.text = m_EnemyTeamData.stageExcelEntity.getName;
        // Shows this step over the number of entries in the player's far-quest enemy table, for
        // example "3/10".
        txtEnemyStage.text = m_progress.ToString() + "/" + DataManager.Instance.GetPlayerData.farQuestEnemyTable.Count.ToString();

        //If current progress== progress, need to display wave
        var currentProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress;
        var farQuestChestProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress;

        // This is the same condition as for the Go button: a wave count is shown only for the
        // current step, and only while progress has not passed chest progress.
        var canDisplayWave = (currentProgress <= farQuestChestProgress);

        if (canDisplayWave && m_progress == currentProgress)
        {
            passArea.SetActive(false);
            waveArea.SetActive(true);
            // Shows the waves reached over the stage's wave ID count; for example, 1 of 4 gives
            // "1/4".
            txtEnemyWave.text = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgressWave.ToString() + "/"
                + m_EnemyTeamData.stageExcelEntity.stageWaveIdList.Count;
        }
        else
        {
            passArea.SetActive(true);
            waveArea.SetActive(false);
            
        }

       
    }

    private void renewMonsterData()
    {
        MultiUIPanelBase.DestroyAllChildGameObject(EnemyTeamGrid);

        // The team entity decides which monsters are displayed, based on the player data.
        var listMonster = m_EnemyTeamData.getDisplayMonster(DataManager.Instance.GetPlayerData);

        foreach (var item in listMonster)
        {
            GameObject spriteG = UI_PrefabLoader.Load(PrefabName.UI_FQ_SingleMonster, EnemyTeamGrid.gameObject, this.GetType());
            var uiSingleMonster = spriteG.GetComponent<UI_FQ_SingleMonster>();
            uiSingleMonster.setData(m_EnemyTeamData.enemyWaveCount, item);
        }
    }

    private void renewProgressData()
    {
        MultiUIPanelBase.DestroyAllChildGameObject(waveGrid.gameObject);
        var listWaveData = m_EnemyTeamData.stageExcelEntity.waveExcelEntityList;

        var currentProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress;
        var currentWave = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgressWave;
        var farQuestChestProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress;
        
        var index = 0;

        foreach (var waveData  in listWaveData)
        {
            var go = UI_PrefabLoader.Load(PrefabName.UI_FQ_SingleWave, waveGrid.gameObject, GetType());
            var ui_FQ_SingleWave = go.GetComponent<UI_FQ_SingleWave>();

            
            // Each wave's status depends on this popup's progress and on the wave's position in
            // the list.
            var status  = FarQuestStatusCheck.getStatusWave( m_progress, index );

            ui_FQ_SingleWave.setData(waveData, status);

            index++;
        }
        var widthOfLine = 0f;

        // The connecting line spans from the first cell to the last. With a cell width of 80,
        // spacing of 20 and 4 waves, it is 100 × 3 = 300.
        widthOfLine = (waveGrid.cellSize.x + waveGrid.spacing.x) * (listWaveData.Count - 1);

        // With no waves the product is negative (for example -100), so the clamp keeps the width
        // at 0.
        widthOfLine = Mathf.Clamp(widthOfLine, 0, 100000);

        // Only the width changes; the height keeps the line's current rect height.
        imgWaveLine.sizeDelta = new Vector2(widthOfLine, imgWaveLine.rect.height);
    }
 
    public void CloseButton_OnClick()
    {
        Hide(true);
    }

    public void GoButton_OnClick()
    {
        var inGameData = setToInGameFightData();
        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true,
               hero: null, item: null, stage: null,
               fightData: inGameData, roomName: null, roomOptions: null, episodeId: "Normal");
    }

    private FarQuestFightData setToInGameFightData()
    {
        var playerData = DataManager.Instance.GetPlayerData;
        var rankRowData = FarQuestRankExcelManager.Instance.GetDataByID(playerData.playerDBEntity.farQuestRankId);

        // The enemy level is the rank's base plus the team's adjustment, clamped to 1–1000. For
        // example, a base of 50 with an adjustment of -60 gives -10, which is raised to 1.
        var monsterLevel = rankRowData.levelBase + m_EnemyTeamData.levelExcelEntity.levelAdjust;

        monsterLevel = Mathf.Clamp(monsterLevel, 1, 1000);

        // Progress and start wave come from the player's saved far-quest state, not from
        // m_progress. The fight starts unwon, with no hero team set.
        var fightData = new FarQuestFightData()
        {
            farQuestProgress = playerData.playerDBEntity.farQuestProgress,
            farQuestStartWave = playerData.playerDBEntity.farQuestProgressWave,
            enemyData = m_EnemyTeamData,
            monsterLevel = monsterLevel,
            isWin = false,
            playerHeroTeam = null
        };
        return fightData;

    }

    public void SItem_OnClick(int index, GameObject sItem)
    {
    }
    #endregion

    #region Unity Methods

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    void Start()
    {
        //Do nth
    }

    void Update()
    {
        //Do nth
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. When it is null, Instance falls back to the main UI
    /// manager.
    /// </summary>
    private static UI_FarQuestEnemyTeamInformationPopup m_instance;

    private FarQuestEnemyDBEntity m_EnemyTeamData = new FarQuestEnemyDBEntity();

    #endregion
}

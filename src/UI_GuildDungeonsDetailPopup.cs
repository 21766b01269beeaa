/*
 * Popup for one guild dungeon. It shows the guild's and the player's checkpoints, the stage name
 * and the remaining quota, and builds one floor button per reached floor. The stage is looked up
 * from the dungeon id and stored, so the floor buttons and both reward buttons later use the stage
 * of the dungeon shown last. A floor click sets the start wave and opens team arrangement for that
 * stage.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_GuildDungeonsDetailPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //Singleton Declaration
    private static UI_GuildDungeonsDetailPopup m_instance;
    public static UI_GuildDungeonsDetailPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildDungeonsDetailPopup>();
            }
            return m_instance;
        }
    }

    public Text checkPointNumText;

    public Text personCheckPointNumText;

    public Text quotaText;

    public Text stageNameText;

    public Transform dungeonGrid;

    public Button floorButtonPrefab;

    /// <summary>
    /// Set only in DungeonFloorButtonInit; the floor and reward handlers read it.
    /// </summary>
    private CampaignStageExcelEntity stage;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Content is refreshed before the popup opens.
    /// </summary>
    public void Show(GuildDungeonDBEntity dungeonDB, GuildDungeonPersonDBEntity gdp)
    {
        DungeonFloorButtonInit(dungeonDB, gdp);
        this.Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        this.Hide(true);
    }

    private void DungeonFloorButtonInit(GuildDungeonDBEntity dungeonDB, GuildDungeonPersonDBEntity gdp)
    {
        // If the guild record is missing, nothing is refreshed, though Show still opens the popup.
        // A missing personal record shows no personal progress.
        if (dungeonDB == null)
        {
            return;
        }

        if (checkPointNumText != null)
        {
            checkPointNumText.text = dungeonDB.checkPoint.ToString();
        }
        if (personCheckPointNumText != null)
        {
            personCheckPointNumText.text = gdp != null ? gdp.checkPoint.ToString() : "0";
        }

        stage = CampaignStageExcelManager.Instance.GetDataByID(dungeonDB.dungeonId);

        if (stageNameText != null)
        {
            stageNameText.text = stage.getName;
        }

        // Remaining quota comes from the player's quota container for this stage, shown as
        // remaining/maximum.
        int quota = DataManager.Instance.GetPlayerData.campaignQuotaContainer.getData(stage, DataManager.Instance.GetPlayerData).quota;
        if (quotaText != null)
        {
            quotaText.text = quota.ToString() + "/" + stage.maximumQuota.ToString();
        }

        // A floor starts at the first wave and after every boss wave, and only waves up to the
        // guild checkpoint count. With waves Normal, Normal, Boss, Normal, Boss, Normal and
        // checkpoint 6, the buttons are floor 1 at wave 1, floor 2 at wave 4 and floor 3 at wave
        // 6.
        int floor = 1;
        bool isPass = true;
        // Old buttons are removed first, so each opening shows only the current floors.
        MultiUIPanelBase.DestroyAllChildGameObject(dungeonGrid.gameObject);
        for (int i = 1; i <= stage.stageWaveList.Count && i <= dungeonDB.checkPoint; i++)
        {
            if (isPass)
            {
                AddDungeonFloorButton(floor, i);
                floor++;
            }

            // The type of wave i decides whether wave i + 1 starts a new floor.
            if (stage.stageWaveList[i - 1].displayWaveType == DisplayWaveType.Boss)
            {
                isPass = true;
            }
            else
            {
                isPass = false;
            }
        }
    }

    private void AddDungeonFloorButton(int floor, int wave)
    {
        // Clones the prefab and reparents it; scale is reset to one so the grid's own scale does
        // not change the clone's size.
        Button dungenFloorButton = GameObject.Instantiate<Button>(floorButtonPrefab);
        dungenFloorButton.transform.SetParent(dungeonGrid);
        dungenFloorButton.transform.localScale = Vector3.one;
        foreach (Text t in dungenFloorButton.GetComponentsInChildren<Text>(true))
        {
            // The content text is a format string that receives the floor number and then the wave
            // number.
            t.text = PanelContentExcelManager.GetContentText("Guild_DungeonFloorText");
            t.text = string.Format(t.text, floor, wave);
        }
        dungenFloorButton.onClick.AddListener(
            delegate
            {
                // The lambda captures this call's wave parameter, so each button keeps its own
                // wave.
                OnFloorButtonClick(wave);
            });
    }

    public void OnFloorButtonClick(int wave)
    {
        // Stores one less than the 1-based wave number as the wave the fight starts from.
        DataManager.Instance.fightStartWave = wave - 1;
        NormalFightData db = new NormalFightData(stage.ID);
        this.Hide(true);
        // The popup is hidden before switching, and the team arrangement panel gets the stored
        // stage and a fight data built from its id.
        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, stage: stage, fightData: db);
    }

    public void OnCheckPresonRewardButtonClick()
    {
        UI_GuildPersonRewardPopup.Instance.Show(stage.ID);
    }
    public void OnCheckGuildRewardButtonClick()
    {
        UI_GuildDungeonRewardPopup.Instance.Show(stage.ID);
    }

}

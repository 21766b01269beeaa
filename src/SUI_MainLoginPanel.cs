/*
 * Main login panel. Each frame it shows the cached server's id, name and status, and its buttons
 * open popups or scenes through SUI_Manager_New. Apart from the announcement and regulation
 * buttons, every action is ignored until the announcement has been opened once. Statuses come from
 * the patcher's serverList, so none appear before the patcher has loaded that list.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

public class SUI_MainLoginPanel : MultiUIPanelBase
{
    private static SUI_MainLoginPanel m_instance = null;

    public Text textServerId;
    public Text textServerName;
    public Text textServerStatus;

    /// <summary>
    /// Only OnRegulationAccept sets this, and it is reached from onClick_Announcement. Awake clears
    /// it, so a new panel instance starts locked.
    /// </summary>
    private bool hasAcceptRegulation = false;

    public static SUI_MainLoginPanel Instance
    {
        get
        {
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;

        hasAcceptRegulation = false;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    void Update()
    {
        // Nothing happens until the base panel is initialized. The labels are rewritten every
        // frame, so a server picked elsewhere appears at once.
        if (m_isInitialized)
        {
            int serverId = DataManager.Instance.clientCacheData.serverId;
            bool hasServerStatus = false;

            ServerDataExcelEntity serverData = DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID(serverId);

            if (serverData != null)
            {
                this.textServerId.text = serverData.serverId.ToString();
                this.textServerName.text = serverData.getName;

                if (DorvimexAssetBundlePatcher_New.Instance.serverList.ContainsKey(serverData.serverId))
                {
                    ServerStatus serverStatus = DorvimexAssetBundlePatcher_New.Instance.serverList[serverData.serverId];

                    if (serverStatus != ServerStatus.NotActive)
                    {
                        // The key is built from the enum name, so a Demonstrate status looks up
                        // "ServerStatus_Demonstrate".
                        this.textServerStatus.text = PanelContentExcelManager.GetContentText("ServerStatus_" + serverStatus.ToString());

                        hasServerStatus = true;
                    }
                }
            }

            // A missing table row, no serverList entry or a NotActive status all fall back to the
            // "Starting_SelectServer" prompt with empty id and status.
            if (hasServerStatus == false)
            {
                this.textServerId.text = string.Empty;
                this.textServerName.text = PanelContentExcelManager.GetContentText("Starting_SelectServer");
                this.textServerStatus.text = string.Empty;
            }
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void fillAllLocalization()
    {
    }

    public void onClick_Announcement()
    {
        OnRegulationAccept();
    }

    public void onClick_Regulation()
    {
        UI_RegulationPopUp.Instance.Show(UI_RegulationPopUp.ShowType.NoButton, null, null);
    }

    private void OnRegulationAccept()
    {
        // Shows the downloaded announcement text, which stays empty if the patcher never reached
        // AnnouncementLoaded.
        UI_RealConfirmOnlyPopUp.Instance.Show(PanelContentExcelManager.GetContentText("Starting_AnnouncementTitle"), 
            DorvimexAssetBundlePatcher_New.Instance.announcement,
            PanelContentExcelManager.GetContentText("Starting_Confirm"),
            () => 
            {
                UI_RealConfirmOnlyPopUp.Instance.Hide(true);
            });

        // Set as soon as the popup opens, not when its confirm button is pressed.
        hasAcceptRegulation = true;
    }

    private void OnRegulationRefuse()
    {
        Application.Quit();
    }

    public void onClick_ServerList()
    {
        if (hasAcceptRegulation)
        {
            SUI_ServerSelectionPopup.Instance.Show(true);
        }
    }

    public void onClick_InitStar()
    {
    }

    public void onClick_ChangeAccount()
    {
        if (hasAcceptRegulation)
        {
        }
    }

    public void onClick_GoToTutorialStartingScene()
    {
        if (hasAcceptRegulation)
        {
            TutorialStartingSceneController.staticForceTutorial = true;
            Application.LoadLevel("TutorialStartingScene");
        }
    }

    public void onClick_StartGame()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(Dorvimex.Game.Utilities.SceneName.GameHall, false, string.Empty);
        }
    }
  
    public void onClick_LegacyLogin()
    {
        if (hasAcceptRegulation)
        {
            SUI_LegacyLoginPopup.Instance.Show(true);
        }  
    }

    public void onClick_CleanCache()
    {
        if (hasAcceptRegulation)
        {
            // Removing the cache makes the next LocalDataLoading treat every bundle as new;
            // SUI_Manager_New.Start is then called.
            DorvimexAssetBundlePatcher_New.Instance.deleteAssetBundleFile();
            SUI_Manager_New.Instance.Start();
        }
    }

    public void onClick_Ingame()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(Dorvimex.Game.Utilities.SceneName.Temp_FakeData, false, string.Empty);
        }
    }

    public void onClick_PVP()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(Dorvimex.Game.Utilities.SceneName.Temp_FakePVP, false, string.Empty);
        }
    }

    public void onClick_SummitPVP()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(Dorvimex.Game.Utilities.SceneName.Temp_FakeSummitPVP, false, string.Empty);
        }
    }

    public void onClick_FarQuest()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(Dorvimex.Game.Utilities.SceneName.Temp_FakeFarQuest, false, string.Empty);
        }
    }

    public void onClick_SkillTest()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(Dorvimex.Game.Utilities.SceneName.SkillTest, false, string.Empty);
        }
    }
}

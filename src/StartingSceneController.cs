/*
 * Runs the start screen as a per-frame state machine in Update. It initializes the loading system,
 * the patcher and the panels, waits for the server list, and then shows the main panel. The
 * offline button restarts the patcher and waits for Done. The online button connects, sends a
 * quick login and waits for the all-data response and the patcher. Both paths end in
 * goToNextScene, which hands the scene name, the online flag and the bundle table to
 * SceneLoadingSystem through DataPass. Patcher error states show a retry popup, and retry sends
 * the machine back to Starting.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Client.LoadingSystem;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class StartingSceneController : MultiUIManager
{
    private static StartingSceneController _instance;
    public StartingSceneControllerState state;
    public Text infoText;
    public Text infoText2;

    public UI_LoadingPage loadingPage;

    public string nextScene = string.Empty;

    public static StartingSceneController Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        // Static access point that the panels use to reach this controller; each new instance
        // replaces the previous one.
        _instance = this;
    }

    #region Initializing
    private void Start()
    {
        // Written on every start, regardless of any earlier value.
        PlayerPrefs.SetInt("Tutorial", 1);
        UI_RealConfirmOnlyPopUp.Instance.Hide(false);
    }
    #endregion


    #region UPDATE
    // Update is called once per frame
    private void Update()
    {
        // Relies on enum order: the patcher status is shown in every state declared after
        // Starting.
        if (state > StartingSceneControllerState.Starting)
        {
            infoText.text = DorvimexAssetBundlePatcher_New.Instance.patcherState.ToString();
            if (DorvimexAssetBundlePatcher.Instance.patcherState == AssetBundlePatcherState.NewAssetBundleLoading)
            {
                string mes = "Loading.. ({0}/{1})";
                mes = string.Format(mes,
                    DorvimexAssetBundlePatcher.Instance.assetBundleDoneCount,
                    DorvimexAssetBundlePatcher.Instance.newBundleVersion.bundleVersions.Count);
                infoText2.text = mes;
            }
            else
            {
                infoText2.text = string.Empty;
            }
        }

        // The mode buttons are open only up to startingDone; any later state, such as a login in
        // progress or a scene change, closes them.
        if (state > StartingSceneControllerState.startingDone)
        {
            SUI_ModeSelectionPanel.Instance.closeButtons();
        }
        else
        {
            SUI_ModeSelectionPanel.Instance.openButtons();
        }

        #region STATING ATATE
        // Every step below runs within a single frame, and the state moves on at once.
        if (state == StartingSceneControllerState.Starting)
        {
            DontDestroy.createIfNotExist();
            ClientLoadingSystem.Instance.init(openLoadingAction, closeLoadingAction, errorLoadingAction);
            DorvimexAssetBundlePatcher.Instance.init();
            initAllPanels();
            DorvimexAssetBundlePatcher.Instance.activePatcher(true, false, true);
            // goto next state
            state = StartingSceneControllerState.StartingDefaultData;
        }

        else if (state == StartingSceneControllerState.StartingDefaultData)
        {
            // This waits for the patcher to have loaded the default data (the server list) before
            // loading the client cache and showing the main panel.
            if (DorvimexAssetBundlePatcher.Instance.patcherState >= AssetBundlePatcherState.ServerListLoaded)
            {
                // goto next state
                state = StartingSceneControllerState.StartingLoadingUI;
                DataManager.Instance.loadClientCacheData();
            }
        }
        else if (state == StartingSceneControllerState.StartingLoadingUI)
        {
            // Stores the panel config on the stack, which shows the mode selection with its extra
            // parameter.
            switchPanels(PanelName.StartMain, true);
            state = StartingSceneControllerState.startingDone;
        }
        #endregion
        if (state == StartingSceneControllerState.startingDone)
        {
        }
        #region STATEING UI STATE
        else if (state == StartingSceneControllerState.GoingOfflineUI)
        {
            if (DorvimexAssetBundlePatcher.Instance.patcherState == AssetBundlePatcherState.Done)
            {
                // The loading scene reads the player's record, so the offline one is made before it.
                DataManager.Instance.fakeDataInitialize();
                // goToNextScene sets the state to Done, so this branch runs only once.
                goToNextScene(false);
            }
        }
        else if (state == StartingSceneControllerState.GoingOnlineUI)
        {
        }
        else if (state == StartingSceneControllerState.OnlineServerLoginDone)
        {
            if (DorvimexAssetBundlePatcher.Instance.patcherState >= AssetBundlePatcherState.Done)
            {
                
                // Runs only after both the all-data response and a finished patcher.
                DataManager.Instance.recomputeAllAfterGetDataFromServer();
                goToNextScene(true);
            }
        }
        #endregion
        #region DONE
        else if (state == StartingSceneControllerState.Done)
        {
        }
        #endregion
        // Checked every frame, but switching to ErrorHandleing stops the popup from showing again
        // until Retry resets the state.
        if (state != StartingSceneControllerState.ErrorHandleing)
        {
            if (DorvimexAssetBundlePatcher.Instance.patcherState == AssetBundlePatcherState.Error_NoServerList)
            {
                UI_RealConfirmOnlyPopUp.Instance.Show("Error", "Network Error (ServerList)", "Retry", onClick_ErrorConfirm);
                state = StartingSceneControllerState.ErrorHandleing;
            }
            else if (DorvimexAssetBundlePatcher.Instance.patcherState == AssetBundlePatcherState.Error_LoginDisconnet)
            {
                UI_RealConfirmOnlyPopUp.Instance.Show("Error", "Network Error (Login)", "Retry", onClick_ErrorConfirm);
                state = StartingSceneControllerState.ErrorHandleing;
            }
            else if (DorvimexAssetBundlePatcher.Instance.patcherState == AssetBundlePatcherState.Error_AssetBundle)
            {
                UI_RealConfirmOnlyPopUp.Instance.Show("Error", "Network Error (AssetBundle)", "Retry", onClick_ErrorConfirm);
                state = StartingSceneControllerState.ErrorHandleing;
            }
        }
    }
    #endregion UPDATE

    #region OnDestroy
    private void OnDestroy()
    {
        // Removes the three callbacks that onOnLineUIButton_Click registers.
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<LogInResponse>(HandleLogInResponseEvents);
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<VersionCheckResponse>(HandleVersionCheckResponseEvents);
        DorvimexPhotonClientWrapper.Instance.unregisterCallback<GetAllDataResponse>(HandleGetAllResponseEvents);
    }
    #endregion OnDestroy

    #region initAllPanels
    /// <summary>
    /// Hides only direct children that carry MultiUIPanelBase; deeper objects are left alone.
    /// </summary>
    public void initAllPanels()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
            MultiUIPanelBase panelBase = go.GetComponent<MultiUIPanelBase>();
            if (panelBase != null)
            {
                panelBase.m_isShow = false;
                panelBase.SetActive(false);
            }
        }
    }
    #endregion initAllPanels

    #region switchPanels
    /// <summary>
    /// Builds the widget set for each known panel. Any other panel name gets a config that has only
    /// currentPanel set.
    /// </summary>
    public override void switchPanels(PanelName panel, bool storeToStack)
    {
        UISceneConfig uiConfig = new UISceneConfig();
        uiConfig.currentPanel = panel;

        if (panel == PanelName.StartMain)
        {
            //add UI_ModeSelection
            createConfig(uiConfig, typeof(SUI_ModeSelectionPanel), new System.Collections.Generic.List<object> { true });
        }
        else if (panel == PanelName.StartServerList)
        {
            //add UI_ServerSelectionPanel
            createConfig(uiConfig, typeof(SUI_ModeSelectionPanel));
            createConfig(uiConfig, typeof(SUI_ServerSelectionPanel));
        }

        base.switchPanels(uiConfig, storeToStack);
    }

    /// <summary>
    /// Types missing from m_typePanelTable are skipped without notice. paramList is replaced only
    /// when otherParam is given.
    /// </summary>
    public void createConfig(UISceneConfig config, System.Type panelType, System.Collections.Generic.List<object> otherParam = null)
    {
        if (m_typePanelTable.ContainsKey(panelType))
        {
            UIWidgetConfig widgetConfig = m_typePanelTable[panelType].CreateConfig();
            if (otherParam != null)
            {
                widgetConfig.paramList = otherParam;
            }
            config.addWidgetConfig(widgetConfig);
        }
    }
    #endregion switchPanels

    #region onOfflineUIButton_Click
    public void onOfflineUIButton_Click()
    {
        // Drops the client reference so the offline path has no server connection; the online
        // button creates a new client when this is null.
        DorvimexPhotonClient.Instance = null;

        DorvimexAssetBundlePatcher.Instance.stateChange(AssetBundlePatcherState.NotActive);
        DorvimexAssetBundlePatcher.Instance.init();
        // Restarts the patcher with flags different from the initial activePatcher call;
        // GoingOfflineUI then waits for it to reach Done.
        DorvimexAssetBundlePatcher.Instance.activePatcher(false, false, true);
        state = StartingSceneControllerState.GoingOfflineUI;
    }
    #endregion onOfflineUIButton_Click

    #region goToNextScene
    public void goToNextScene(bool isOnline)
    {
        // Moving to Done first stops the branches in Update from calling this again.
        state = StartingSceneControllerState.Done;

        System.Collections.Generic.Dictionary<string, UnityAssetBundleInformation> assetBundlesToLoad =
            new System.Collections.Generic.Dictionary<string, UnityAssetBundleInformation>();

        TotalAssetBundleVersion loadingBundle = DorvimexAssetBundlePatcher.Instance.oldBundleVersion;

        // Only GameHall gets a bundle table. For any other scene the table stays empty, so
        // PrepareAssets unloads every loaded bundle.
        if (nextScene == "GameHall")
        {
            foreach (string abName in UI_AsseteBundleName.GetAllNames().Values)
            {
                UnityAssetBundleInformation abInfo = new UnityAssetBundleInformation();
                abInfo.Version = 0;
                abInfo.CRC = 0;

                if (loadingBundle.bundleVersions.ContainsKey(abName + ".unity3d"))
                {
                    SingleBundleVersion sbVersion = loadingBundle.bundleVersions[abName + ".unity3d"];
                    abInfo.Version = sbVersion.version;
                    abInfo.CRC = sbVersion.crcCode;
                    // Add throws if this key is already in the table.
                    assetBundlesToLoad.Add(sbVersion.bundleName, abInfo);
                }
                // Always sets the entry, so a bundle missing from the old table is still listed
                // with Version and CRC 0. PrepareAssets then fills both from the new table when it
                // finds the name there.
                assetBundlesToLoad[abName + ".unity3d"] = abInfo;
            }
        }

        DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, nextScene);
        DataPass.SetParameter<bool>(SceneLoadingSystem.IsUIOnline, isOnline);
        DataPass.SetParameter(SceneLoadingSystem.AssetsToLoad, assetBundlesToLoad);
        // The loading scene's SceneLoadingSystem.Start reads these three parameters.
        Application.LoadLevel(SceneName.SceneLoading.ToString());
    }
    #endregion goToNextScene

    #region onOnLineUIButton_Click

    /// <summary>
    /// Uses the server saved in the client cache; if that ID has no server data, the click does
    /// nothing.
    /// </summary>
    public void onOnLineUIButton_Click()
    {
        int serverId = DataManager.Instance.clientCacheData.serverId;
        ServerDataExcelEntity serverData = ServerDataExcelManager.Instance.GetDataByID(serverId);

        if (serverData != null)
        {
            // The first click creates the client and registers the login functions. A later click
            // disconnects the existing client before connecting again.
            if (DorvimexPhotonClient.Instance == null)
            {
                DorvimexPhotonClient.GetPhotonClient(DorvimexDeviceType.Android);
                DataManager.Instance.registerServerLoginFunctions();
            }
            else
            {
                DorvimexPhotonClient.Instance.Disconnect();
            }


            DorvimexPhotonClientWrapper.Instance.registerCallback<LogInResponse>(HandleLogInResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<VersionCheckResponse>(HandleVersionCheckResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<GetAllDataResponse>(HandleGetAllResponseEvents, true);

            DorvimexPhotonClient.Instance.ServerAddress = serverData.serverIP;
            DorvimexPhotonClient.Instance.Initialize();

            MemberDBEntity memberInfo = new MemberDBEntity();
            memberInfo.isQuickLogin = true;
            // Quick login uses the device's unique identifier both as machine code and as account,
            // with an empty session.
            memberInfo.machineCode = SystemInfo.deviceUniqueIdentifier;
            memberInfo.account = SystemInfo.deviceUniqueIdentifier;
            memberInfo.session = string.Empty;
            memberInfo.fromType = "Quick";

            int gotTutorial = PlayerPrefs.GetInt("StartTutorialShowing", 0);
            // Any stored value above 0 requests the tutorial; a missing key counts as 0.
            bool willGoTutorial = gotTutorial > 0 ? true : false;

            LogInRequest logInRequest = new LogInRequest(memberInfo, serverData.serverId, willGoTutorial);
            DorvimexPhotonClient.Instance.SendRequest(logInRequest);

            // Starts the "Login" unit that HandleGetAllResponseEvents ends.
            ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "Login", logInRequest, new System.Collections.Generic.List<System.Action>());

            state = StartingSceneControllerState.GoingOnlineUI;
        }
    }

    public void HandleLogInResponseEvents(LogInResponse response)
    {
    }

    public void HandleVersionCheckResponseEvents(VersionCheckResponse response)
    {
        // Starts the patcher on the server's bundle version; OnlineServerLoginDone waits until
        // that patcher reaches Done.
        DorvimexAssetBundlePatcher.Instance.startLoadNewVersion(response.assetBundleVersion);
    }

    public void HandleGetAllResponseEvents(GetAllDataResponse response)
    {
        ClientLoadingSystem.Instance.endUnitLoading("Login");
        // Update continues with this state on the next frame and waits there for the patcher.
        state = StartingSceneControllerState.OnlineServerLoginDone;
    }

    #endregion onOnLineUIButton_Click

    #region Delegates

    public void openLoadingAction()
    {
        loadingPage.show();
    }

    public void closeLoadingAction()
    {
        loadingPage.hide();
    }

    public void errorLoadingAction()
    {
        // Putting the patcher in this error state makes Update show the Login retry popup.
        DorvimexAssetBundlePatcher.Instance.stateChange(AssetBundlePatcherState.Error_LoginDisconnet);
        loadingPage.hide();
    }

    #endregion Delegates

    #region Handle Error

    private void onClick_ErrorConfirm()
    {
        // Resetting both the patcher and the state makes Update run the whole start sequence again
        // on the next frame, including initAllPanels.
        DorvimexAssetBundlePatcher.Instance.stateChange(AssetBundlePatcherState.NotActive);
        state = StartingSceneControllerState.Starting;
    }

    #endregion
}

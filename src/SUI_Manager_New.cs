/*
 * Drives the start scene as a state machine that Update advances every frame. The states run from
 * Starting, through LoadingPanel (which waits on the asset bundle patcher), LegameLogin and
 * LoginPanel, and on to LoginDone and a scene change. A login begins in onClick_GotoFunction,
 * which checks the selected server and then calls onOnLineUIButton_Click to send a quick-login
 * request. The registered response handlers move `state` on from there: a successful login
 * requests all player data, and storing that data sets LoginDone. Patcher, version and loading
 * errors set `errorType` and ERROR_Appear, and Update shows them as one popup whose confirm calls
 * Start, so the next frame restarts from Starting.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Client.LoadingSystem;
using Dorvimex.PhotonClient;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

public class SUI_Manager_New : MultiUIManager
{
	/// <summary>
	/// Set in Awake, so the most recently awoken manager is the one Instance returns; nothing
	/// clears it.
	/// </summary>
	static SUI_Manager_New _instance;

	/// <summary>
	/// Read and advanced by Update each frame, but also set from outside the frame loop by the
	/// network handlers and by errorLoadingAction.
	/// </summary>
	public SUI_Manager_State state = SUI_Manager_State.Starting;
	/// <summary>
	/// Set by onClick_GotoFunction; GameHall goes to the game hall, and any other value is passed
	/// by name to gotoFakeMode.
	/// </summary>
	public SceneName nextScene = SceneName.GameHall;
	/// <summary>
	/// Sent with the login request only when legacyLogin is true.
	/// </summary>
	public string legacyLoginCode = string.Empty;

	public static SUI_Manager_New Instance{
		get{ return _instance; }
	}

	public Camera uiMainCamera;
	public SUI_SystemLoadingPanel systemLoadingPanel;
	public SUI_MainLoginPanel mainLoginPanel;
	public SUI_ServerSelectionPopup serverSelectionPopup;
	public SUI_LegacyLoginPopup legacyLoginPopup;

	//For Debug
	public Text status1;
	public Text status2;
	public Text errorLog;
	public Text localVersionText;
	public Text currentVersionText;
	public Text excelVersionText;

	/// <summary>
	/// Chooses which popup ErrorHandling shows; reset to None each time the Starting case runs.
	/// </summary>
	public SUI_ErrorType errorType;

	void Awake()
	{
		_instance = this;

		if (GoogleAnalyticsV4.instance!=null)
		{
			GoogleAnalyticsV4.instance.LogScreen(SceneName.StartingSceneNew.ToString());
		}
	}

	// Use this for initialization
	public void Start ()
	{
		if (localVersionText != null)
			localVersionText.text = Application.version;

		// Runs on every restart as well, because the error popups call Start again.
		PlayerPrefs.SetInt("Tutorial", 1);

		// Without includeInactive, GetComponentsInChildren returns only active panels, so panels
		// that are already inactive are not touched here.
		MultiUIPanelBase[] panels = this.GetComponentsInChildren<MultiUIPanelBase> ();
		foreach (MultiUIPanelBase panel in panels) {
			panel.Hide (false);
		}

		// Makes sure a client exists before any login attempt; onOnLineUIButton_Click relies on
		// Instance being set.
		DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);

		state = SUI_Manager_State.Starting;

		// Loader debug text is appended to errorLog through showExcelDebugString.
		GameExcelManagerLoader.debugExcelTimeFunc = (s) => {
			showExcelDebugString(s);
		};     

		// Cleared so that each restart begins with an empty debug log.
		errorLog.text = string.Empty;

		// Removes a scene loading object left over from a previous scene, if there is one.
		if (SceneLoadingSystem.Instance != null && SceneLoadingSystem.Instance.gameObject != null) {
			SceneLoadingSystem.Instance.destroySceneLoadingObject ();
		}

		this.uiMainCamera.gameObject.SetActive (true);
    }

    /// <summary>
    /// Set by onClick_GotoFunction and read by onOnLineUIButton_Click to decide whether
    /// legacyLoginCode goes into the request.
    /// </summary>
    public bool legacyLogin = false;
	/// <summary>
	/// NotExcute means no failure is pending; HandleLogInResponseEvents stores a failed code here,
	/// and Update shows it once and then resets it.
	/// </summary>
	GameOPResultCode loginResult = GameOPResultCode.NotExcute;

	void Update ()
	{
		// Debug readout of the current state.
		status1.text = this.state.ToString ();

		switch (state) {
		case SUI_Manager_State.Starting:
            {
                // This case runs for a single frame per restart, because it switches state to
                // LoadingPanel right away.
                DontDestroy.createIfNotExist (false);
                DontDestroy.Instance.destroyUnityIAPPlugin ();

                // Resetting puts the patcher back to NotActive, so the LoadingPanel case calls
                // init on the next frame.
                DorvimexAssetBundlePatcher_New.Instance.reset ();
                this.state = SUI_Manager_State.LoadingPanel;
                //Show Loading Panel
                systemLoadingPanel.Show (true);

                UI_LoadingPage.Instance.ActiveGameObject (false);

                // The loading system shows or hides the loading page, and on failure it calls
                // errorLoadingAction, which pushes the state to ERROR_Appear.
                ClientLoadingSystem.Instance.init (
                    delegate {
                        openLoadingAction();
                    },
                    delegate {
                        closeLoadingAction();
                    },
                    delegate {
                        errorLoadingAction();
                    }
                );

                errorType = SUI_ErrorType.None;
            }
			break;
		case SUI_Manager_State.LoadingPanel:
			{
				// Polled every frame until the patcher reports Done or an error.
				AssetBundlePatcherState_New patcherState = DorvimexAssetBundlePatcher_New.Instance.patcherState;
				// These two version errors are checked first so they get the Version popup; any
				// other state with a value below zero falls to Initial. Each break leaves the
				// switch for this frame.
				if (patcherState == AssetBundlePatcherState_New.ERROR_GameVersionData || patcherState == AssetBundlePatcherState_New.ERROR_GameVersionMajor) {
					state = SUI_Manager_State.ERROR_Appear;
                    errorType = SUI_ErrorType.Version;
                    break;
				}else if(patcherState<0){
					state = SUI_Manager_State.ERROR_Appear;
                    errorType = SUI_ErrorType.Initial;
                    break;
                }

				// init is called only while the state is NotActive, so it runs once after each
				// reset.
				if(patcherState == AssetBundlePatcherState_New.NotActive){
					DorvimexAssetBundlePatcher_New.Instance.init();
				}else if(patcherState==AssetBundlePatcherState_New.Done){	
                    //Show Login Panel
                    systemLoadingPanel.Hide (true);
                    mainLoginPanel.Show (true);

                    // LegameLogin lasts a single frame: it fills the panel text and opens the
                    // announcement once, then settles into the idle LoginPanel state.
                    state = SUI_Manager_State.LegameLogin;
                }

			}
			break;

        //LegameLogin
        case SUI_Manager_State.LegameLogin:
            {
                mainLoginPanel.fillAllLocalization();

                mainLoginPanel.onClick_Announcement();

                state = SUI_Manager_State.LoginPanel;
            }
            break;
            //LoginPanel
		case SUI_Manager_State.LoginPanel:
			{
			}
			break;
		// Moving to HandlingError before calling ErrorHandling means the popup is shown only once.
		// HandlingError has no case here, so Update idles until a confirm button calls Start.
		case SUI_Manager_State.ERROR_Appear:
			{
				state = SUI_Manager_State.HandlingError;
				ErrorHandling ();
			}
			break;
        case SUI_Manager_State.LoginDone:
			{
				// goToNextScene sets the state to Done, so this recompute and the scene change
				// happen only once.
				DataManager.Instance.recomputeAllAfterGetDataFromServer ();

				goToNextScene (true);
			}
			break;
		}

		//Edge only for Error Handling
		if (loginResult != GameOPResultCode.NotExcute) {
			// A frozen account gets its own popup; any other failure code gets the generic login
			// error popup with that code's display string.
			if (loginResult == GameOPResultCode.Login_AccountFreezed) {
				string accountFreezePopUpTitle = PanelContentExcelManager.GetContentText("AccountFreezeTitle");
				string accountFreezePopUpContent = PanelContentExcelManager.GetContentText("AccountFreezeContent");
				string accountFreezePopUpConfirmText = PanelContentExcelManager.GetContentText("AccountFreezeButton");

				UI_AccountFreezePopUp.Instance.Show(accountFreezePopUpTitle, accountFreezePopUpContent, accountFreezePopUpConfirmText,
					()=>{
						onClickAccountFreezeConfirm();
					}
				);
			}else{
				UI_RealConfirmOnlyPopUp.Instance.Show(
					PanelContentExcelManager.GetContentText("Login_ErrorTitle"),
					loginResult.getDisplayString(),
					PanelContentExcelManager.GetContentText("Login_ErrorConfirm"),
					()=>{
						UI_RealConfirmOnlyPopUp.Instance.Hide(true);
					}
				);

			}

			// Cleared so the same failure is not shown again on the next frame.
			loginResult = GameOPResultCode.NotExcute;          
		}        

		// Each touch that begins this frame spawns a tap effect at its world position.
		foreach (Touch t in Input.touches) {
			if (t.phase == TouchPhase.Began) {
				HandleClickEffect (Camera.main.ScreenToWorldPoint (t.position));
			}
		}
    }

    public void HandleClickEffect(Vector3 pos)
    {
        // The effect prefab is parented under the main camera; its x and y come from pos and its z
        // is fixed at -1.
        GameObject prefabObject = UI_PrefabLoader.Load("tap_screen_effect", Camera.main.gameObject, typeof(UI_MainUIManager));
        prefabObject.transform.localScale = Vector3.one;
        prefabObject.transform.position = new Vector3(pos.x, pos.y, -1);
    }

	/// <summary>
	/// Does nothing if the cached server id has no server data row; otherwise it reconnects and
	/// sends a quick-login request.
	/// </summary>
	public void onOnLineUIButton_Click(){

		int serverId = DataManager.Instance.clientCacheData.serverId;
		DataManager.Instance.clientCacheData.saveData ();

		ServerDataExcelEntity serverData = DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID (serverId);

		if (serverData != null) {

			// The client is either created or disconnected from its current server, so the
			// Initialize call below connects to the chosen address.
			if (DorvimexPhotonClient.Instance == null) {
				DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);
			}else{
				DorvimexPhotonClient.Instance.Disconnect();
			}

			// Clearing every callback first keeps each handler registered only once, however many
			// attempts are made.
			DorvimexPhotonClientWrapper.Instance.unregisterAllCallback();
			DorvimexPhotonClientWrapper.Instance.registerCallback<LogInResponse> (HandleLogInResponseEvents, false);
			DorvimexPhotonClientWrapper.Instance.registerCallback<VersionCheckResponse>(HandleVersionCheckResponseEvents, false);
			DorvimexPhotonClientWrapper.Instance.registerCallback<GetAllDataResponse>(HandleGetAllResponseEvents, false);

			DorvimexPhotonClient.Instance.ServerAddress = serverData.serverIP;
			DorvimexPhotonClient.Instance.Initialize();
			DorvimexPhotonClient.Instance.RequestFailedEvents = new DorvimexPhotonClient.RequestFailedDelegate(DontDestroy.Instance.RequestFailed);

			MemberDBEntity memberEntity = new MemberDBEntity ();

			// The machine code is saved on first use from the device unique identifier and then
			// reused as both account and machine code for quick login.
			string machineCode =PlayerPrefs.GetString("machineCode",string.Empty);
			if (machineCode == string.Empty) {
				machineCode = SystemInfo.deviceUniqueIdentifier;
				PlayerPrefs.SetString ("machineCode", machineCode);
			}

			memberEntity.isQuickLogin = true;
			memberEntity.machineCode = machineCode;
			memberEntity.account = machineCode;
			memberEntity.session = String.Empty;
			memberEntity.fromType = "Quick";

            // status2 shows the debug markers 2, 3 and 4 as this method progresses.
            status2.text = "2";

            // True when the StartTutorialShowing preference is greater than zero.
            bool tutorialStart = PlayerPrefs.GetInt ("StartTutorialShowing", 0) > 0;

            LogInRequest request = null;
			if (legacyLogin) {
				request = new LogInRequest (memberEntity, serverData.serverId, tutorialStart, legacyLoginCode);
			} else {
				request = new LogInRequest (memberEntity, serverData.serverId, tutorialStart, string.Empty);
			}

			// The loading entry keyed "Login" is ended by HandleLogInResponseEvents on failure, or
			// by HandleGetAllResponseEvents on success.
			DorvimexPhotonClient.Instance.SendRequest (request, false);
			status2.text = "3";
            //Show Loading
			ClientLoadingSystem.Instance.startUnitLoading_Specific(true,"Login", request, new List<Action>(){
			});

			status2.text = "4";
			// CheckingVersion has no case in Update; only the response handlers or
			// errorLoadingAction move the state on from here.
			state = SUI_Manager_State.CheckingVersion;
		}
	}

	public void HandleVersionCheckResponseEvents(VersionCheckResponse response)
	{
		// A major or a minor mismatch both end in the Version error popup; any other result moves
		// the state to Logining.
		if (response.Result == VersionCheckResultCode.MajorIncorrect) {
			state = SUI_Manager_State.ERROR_Appear;
			errorType = SUI_ErrorType.Version;
		}else if (response.Result == VersionCheckResultCode.MinorIncorrect) {
			state = SUI_Manager_State.ERROR_Appear;
			errorType = SUI_ErrorType.Version;
		}else{
			state = SUI_Manager_State.Logining;
		}
	}

	/// <summary>
	/// Version and Initial popups take their texts from the Param/NonExcelText resource, split on
	/// ';': fields 0 to 2 are title, content and button for Version, and fields 3 to 5 for Initial.
	/// Other types build a content key from the type name, so Login looks up
	/// "Starting_LoginErrorContent".
	/// </summary>
	public void ErrorHandling()
	{	
        var request = Resources.Load<TextAsset> ("Param/NonExcelText");
        var str = request.ToString();
        string[] contants = str.Split(';');

		if (errorType == SUI_ErrorType.Version) {
			UI_RealConfirmOnlyPopUp.Instance.Show(
				contants[0],
				contants[1],
				contants[2],
				//Setting Value
				()=>{
					UI_RealConfirmOnlyPopUp.Instance.Hide(true);
					// Start sets the state back to Starting, so the whole loading sequence reruns
					// before the update page opens.
					Start ();
					Application.OpenURL(Config.PKGUpdateUrl);
				}
			);

		}else if(errorType == SUI_ErrorType.Initial){
			UI_RealConfirmOnlyPopUp.Instance.Show(
				contants[3],
				contants[4],
				contants[5],
				//Setting Value
				()=>{
					UI_RealConfirmOnlyPopUp.Instance.Hide(true);
					Start ();
				}
			);
		}
		//done on error
		else{
			UI_RealConfirmOnlyPopUp.Instance.Show (
				PanelContentExcelManager.GetContentText("Starting_ErrorTitle"),
				PanelContentExcelManager.GetContentText("Starting_"+errorType.ToString()+"ErrorContent"),
				PanelContentExcelManager.GetContentText("Starting_Confirm"),
				//Setting Value
				()=>{
					UI_RealConfirmOnlyPopUp.Instance.Hide(true);
					Start ();
				}
			);
		}
	}

	public void HandleLogInResponseEvents(LogInResponse response)
	{	
		// On success it asks for all data with an empty type set and tracks that under "GetData".
		// On failure it leaves the code for Update to display and ends the "Login" loading.
		if(response.Result.IsGeneralSuccsess()) {
			GetAllDataRequest request = new GetAllDataRequest(new HashSet<PlayerDataType>());

			DorvimexPhotonClient.Instance.SendRequest(request, false);
			ClientLoadingSystem.Instance.startUnitLoading_Specific(true,"GetData", request, new List<Action>(){
			});

			//delete local data
			if (response.legacyCode != null && response.legacyCode != String.Empty) {
				// Wiping all preferences also removes the saved machineCode and the Tutorial flag,
				// so the next quick login takes the device identifier again.
				PlayerPrefs.DeleteAll();
			}
		}else{		
			loginResult = response.Result;

			ClientLoadingSystem.Instance.endUnitLoading("Login");
		}
	}

	public void onClickAccountFreezeConfirm() {
		UI_AccountFreezePopUp.Instance.Hide (true);
	}

	/// <summary>
	/// Ends both loading entries, stores player data and friends, and rebuilds XData. Setting
	/// LoginDone lets the next Update recompute and change scene.
	/// </summary>
	public void HandleGetAllResponseEvents(GetAllDataResponse response)
	{
		ClientLoadingSystem.Instance.endUnitLoading("Login");
		ClientLoadingSystem.Instance.endUnitLoading("GetData");

		DataManager.Instance.setPlayerData (response.playerData);
		DataManager.Instance.friendList = response.friendList;

		// The XData store is cleared before the new data is handled, so old and new entries do not
		// mix.
		XDataHelper.clearAndInitAll ();
		XDataHelper.handleXData (response.xWholeData);

		state = SUI_Manager_State.LoginDone;
	}

	/// <summary>
	/// The three response callbacks are removed before leaving, and Done has no case in Update, so
	/// the manager does nothing more.
	/// </summary>
	public void goToNextScene(bool isOnline)
	{
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<LogInResponse> ();
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<VersionCheckResponse> ();
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<GetAllDataResponse> ();

		state = SUI_Manager_State.Done;
        if (nextScene == SceneName.GameHall)
        {
            ChangeSceneHelper.gotoUIGameHall();
        }
        else
        {
            ChangeSceneHelper.gotoFakeMode(nextScene.ToString());
        }
	}

	public void openLoadingAction(){
		UI_LoadingPage.Instance.show ();
	}

	public void closeLoadingAction(){
		UI_LoadingPage.Instance.hide ();
	}

	/// <summary>
	/// Marks a Login error and removes the response callbacks, so late responses cannot move the
	/// state past the error popup.
	/// </summary>
	public void errorLoadingAction(){
		state=SUI_Manager_State.ERROR_Appear;
		errorType = SUI_ErrorType.Login;

		DorvimexPhotonClientWrapper.Instance.unregisterCallback<LogInResponse> ();
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<VersionCheckResponse> ();
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<GetAllDataResponse> ();

		UI_LoadingPage.Instance.hide ();

	}

	public void showExcelDebugString(string str){
		if (errorLog != null) {
			// Debug text is appended with no separator.
			errorLog.text += str;
		}
	}

    /// <summary>
    /// A serverId of -1 means no server is selected. The server must also be in the patcher's
    /// server list and not Maintain, Closed or NotActive; otherwise a popup explains the problem
    /// and no login is sent.
    /// </summary>
    public void onClick_GotoFunction(SceneName sceneName,bool legacyLogin = false,string legacyLoginCode = "")
    {
		this.legacyLogin = legacyLogin;
		this.legacyLoginCode = legacyLoginCode;

        Instance.nextScene = sceneName;

		if (DataManager.Instance.clientCacheData.serverId == -1) {
			//NO Server selected
			UI_RealConfirmOnlyPopUp.Instance.Show(
				PanelContentExcelManager.GetContentText("Starting_ErrorTitle"),
				PanelContentExcelManager.GetContentText("Starting_SelectServer"),
				PanelContentExcelManager.GetContentText("Starting_Confirm"),
				//Setting Value
				()=>{
					UI_RealConfirmOnlyPopUp.Instance.Hide(true);
				}
			);
		} else if (!DorvimexAssetBundlePatcher_New.Instance.serverList.ContainsKey (DataManager.Instance.clientCacheData.serverId)
				|| DorvimexAssetBundlePatcher_New.Instance.serverList [DataManager.Instance.clientCacheData.serverId].Equals (ServerStatus.Maintain)
				|| DorvimexAssetBundlePatcher_New.Instance.serverList [DataManager.Instance.clientCacheData.serverId].Equals (ServerStatus.Closed)
				|| DorvimexAssetBundlePatcher_New.Instance.serverList [DataManager.Instance.clientCacheData.serverId].Equals (ServerStatus.NotActive)) {
			//Selected server closed or other
			UI_RealConfirmOnlyPopUp.Instance.Show(
				PanelContentExcelManager.GetContentText("Starting_ErrorTitle"),
				PanelContentExcelManager.GetContentText("Starting_ServerIsClosed"),
				PanelContentExcelManager.GetContentText("Starting_Confirm"),
				//Setting Value
				()=>{
					UI_RealConfirmOnlyPopUp.Instance.Hide(true);
				}
			);		
		} else {
			Instance.onOnLineUIButton_Click();
		}
    }

}

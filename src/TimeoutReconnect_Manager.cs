/*
 * Checks whether a lost session can be resumed, and if so logs the player back in and returns them
 * to the game hall. A coroutine loads the local version, then downloads the server list and the
 * current version file, then checks the cached server's status. The shared errorStatus field stops
 * the chain at the first failure. If every check passes, a quick login starts: the login response
 * sends a get-all-data request, and that response stores the data and changes scene. A login
 * failure or loading timeout reruns the whole check chain.
 */
using Dorvimex.Game.Client.LoadingSystem;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.PhotonClient;
using Dorvimex.Core.Data;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

public class TimeoutReconnect_Manager : MonoBehaviour {

	#region Server Data
	/// <summary>
	/// File name that is combined with Config.DataServerAddress to build the download path of the
	/// server list.
	/// </summary>
	private const string SERVER_LIST_NAME = "_ServerList.txt";
	
	/// <summary>
	/// Server id mapped to its status, filled from the downloaded list. It is not cleared on a
	/// retry; a repeated id replaces its old entry.
	/// </summary>
	private Dictionary<int,ServerStatus> serverList = new Dictionary<int, ServerStatus>();

	#endregion Server Data

	// UI information
	public Text txtInformation;
	
	public Button btnReturnToStart;
	
	public Button btnReLoginToGameHall;

	// local information
	private int localClientVersion = 0;
	/// <summary>
	/// Version downloaded from the data server. A value greater than localClientVersion means the
	/// installed client is too old.
	/// </summary>
	private int wwwClientVersion = 0;
	
	//init
	private ReconnectErrorStatus errorStatus;
	
	/// <summary>
	/// Passing true also reaches inactive children, so text on hidden buttons is localized before
	/// they are shown.
	/// </summary>
	private void Start(){
		LocalizationText[] localTextArray = gameObject.GetComponentsInChildren<LocalizationText>(true);
		foreach (LocalizationText localizationText in localTextArray) {
			if(localizationText != null) {
				localizationText.replaceText();
			}
		}
		StartCoroutine(LoadingServerAndVersionFile());
	}
	
	private IEnumerator LoadingServerAndVersionFile() {
		txtInformation.text = PanelContentExcelManager.GetContentText("TOReconnet_Start");
		
		// Registers the loading page callbacks; errorLoadingAction is the timeout path that
		// restarts the checks.
		ClientLoadingSystem.Instance.init(openLoadingAction, closeLoadingAction, errorLoadingAction);
		
		// Resetting here lets a rerun from ErrorHandle_LoginError begin clean, since each step
		// below runs only while the status is still None.
		errorStatus = ReconnectErrorStatus.None;
		loadLocalData();		
		// Server Data
		if(errorStatus == ReconnectErrorStatus.None) {
			yield return StartCoroutine(loadOnlineServerData());
		}	
		
		// Version Data
		if(errorStatus == ReconnectErrorStatus.None) {
			yield return StartCoroutine(GameVersionDataLoading());
		}
		
		if(errorStatus == ReconnectErrorStatus.None) {
			// Example: downloaded 12 against local 11 fails; equal versions pass. A local value of
			// -1 fails against any downloaded version of 0 or more.
			if(wwwClientVersion > localClientVersion) {
				//version error
				ErrorHandle(ReconnectErrorStatus.GameVersionTooOld);
			}
		}
		
		if(errorStatus == ReconnectErrorStatus.None) {
			// A failed server list download leaves serverList without this id, so that case shows
			// up here as ServerFileError.
			if(serverList.ContainsKey(DataManager.Instance.clientCacheData.serverId)) {
				ServerStatus serverStatus = serverList[DataManager.Instance.clientCacheData.serverId];
				if(serverStatus == ServerStatus.Maintain || serverStatus == ServerStatus.Closed || serverStatus == ServerStatus.NotActive) {
					//server error
					ErrorHandle_ServerError(serverStatus);
				}
			} else {
				ErrorHandle(ReconnectErrorStatus.ServerFileError);
			}
		}
		
		if(errorStatus == ReconnectErrorStatus.None) {
			Success_AutoLogin();
		}
	}
	
	private void loadLocalData() {
		// local version
		TextAsset localVersion = Resources.Load<TextAsset>("Param/" + Config.DataServerPlatformText + "/" + Config.GameVersionFileNameWithoutTxt);
		// A missing asset (null text access) or unparsable text both fall to -1.
		try {
			localClientVersion = int.Parse(localVersion.text);
		} catch (System.Exception) {
			localClientVersion = -1;
		}
	}

	private IEnumerator loadOnlineServerData() {
		string serverListPath = System.IO.Path.Combine(Config.DataServerAddress, SERVER_LIST_NAME);
		WWW serverListWWW = new WWW (serverListPath);
		yield return serverListWWW;	
		// On a download error nothing is recorded here; the missing entry is caught later by the
		// server id lookup.
		if(serverListWWW.error == null) {
			try {
				string pstr = serverListWWW.text;
				System.IO.StringReader sr = new System.IO.StringReader(pstr);
				while(true) {
					//ServerId,ServerStatus
					string pStr = sr.ReadLine();
					// Parsing stops at the first blank line, so any entries after one are ignored.
					if(pStr == null || pStr == string.Empty) {
						break;
					}
					string[] strs = pStr.Split(new char[] {','});				
					if(strs.Length > 0) {
						try {
							int serverId = System.Convert.ToInt32(strs[0]);
							// A line with only one field throws when reading strs[1]; the inner
							// catch skips it and reading continues.
							ServerStatus status = (ServerStatus)System.Enum.Parse(typeof(ServerStatus), strs[1]);
							if(serverList.ContainsKey(serverId)) {
								serverList.Remove(serverId);
							}
							serverList.Add(serverId, status);
						} catch(System.Exception) {
							//wrong data format
						}
					}
				}
			} catch(System.Exception) {
				ErrorHandle(ReconnectErrorStatus.ServerFileError);
			}
		}
	}
	
	private IEnumerator GameVersionDataLoading() {
		string gameVersionPath = System.IO.Path.Combine(Config.DataServerAddress, Config.GameVersionFileName);
		WWW gameVersionWWW = new WWW (gameVersionPath);
		yield return gameVersionWWW;
		if(gameVersionWWW.error == null) {
			try {
				// A parse failure is reported the same way as a download error.
				wwwClientVersion = int.Parse(gameVersionWWW.text);
				// The label is filled from the patcher's local version, not from the value parsed
				// above.
				if(SUI_Manager_New.Instance.currentVersionText != null) {
					SUI_Manager_New.Instance.currentVersionText.text = "(" + DorvimexAssetBundlePatcher_New.Instance.localClientVersion + ")";
				}
			} catch(System.Exception) {
				//parse int error
				ErrorHandle(ReconnectErrorStatus.GameVersionFileError);
			}
		} else {
			ErrorHandle(ReconnectErrorStatus.GameVersionFileError);
		}
	}

	
	// Update is called once per frame
	private void Update () {	
	

	}
	
	private void Success_AutoLogin() {
		txtInformation.text = PanelContentExcelManager.GetContentText("TOReconnet_Success");

		// The re-login button stays visible after the automatic attempt so the player can try
		// again by hand.
		btnReturnToStart.gameObject.SetActive(false);
		btnReLoginToGameHall.gameObject.SetActive(true);
		
		OnClick_btnReLoginToGameHall();
	}
	
	private void ErrorHandle(ReconnectErrorStatus newError) {
		errorStatus = newError;
		
		btnReturnToStart.gameObject.SetActive(true);
		btnReLoginToGameHall.gameObject.SetActive(false);
		// The text key is the prefix plus the enum name, e.g. GameVersionTooOld gives
		// "TOReconnet_GameVersionTooOld".
		txtInformation.text = PanelContentExcelManager.GetContentText("TOReconnet_" + newError.ToString());
	}
	
	private void ErrorHandle_ServerError(ServerStatus serverStatus) {
		// ErrorHandle must run first: it sets the status and buttons, and its generic text is then
		// replaced with a status-specific message.
		ErrorHandle(ReconnectErrorStatus.ServerError);
		txtInformation.text = PanelContentExcelManager.GetContentText("TOReconnet_ServerError_" + serverStatus.ToString());
	}
	
	private void ErrorHandle_LoginError(LoginErrorStatus loginErrorStatus) {
		txtInformation.text = PanelContentExcelManager.GetContentText("TOReconnet_LoginError_" + loginErrorStatus.ToString());
		
		// Both buttons are hidden because the check chain restarts at once and decides again which
		// button to show.
		btnReturnToStart.gameObject.SetActive(false);
		btnReLoginToGameHall.gameObject.SetActive(false);
		
		StartCoroutine(LoadingServerAndVersionFile());
	}

	public void OnClick_btnReturnToStart() {
		ChangeSceneHelper.gotoStartingScene();
	}
	
	void reconnectToServer () {
		
	}
	
	public void OnClick_btnReLoginToGameHall() {
		// When the cached server id has no data entry, nothing is sent and the screen stays as it
		// is.
		ServerDataExcelEntity serverData = Dorvimex.Core.Data.DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID(DataManager.Instance.clientCacheData.serverId);
		if(serverData != null) {
			//InitAndLogin
			if(DorvimexPhotonClient.Instance==null) {
				DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);
			} else {
				DorvimexPhotonClient.Instance.Disconnect();
			}
			// Clearing every callback first keeps a repeated login from registering the same
			// handlers twice.
			DorvimexPhotonClientWrapper.Instance.unregisterAllCallback();
			DorvimexPhotonClientWrapper.Instance.registerCallback<LogInResponse>(HandleLogInResponseEvents, false);
			DorvimexPhotonClientWrapper.Instance.registerCallback<VersionCheckResponse>(HandleVersionCheckResponseEvents, false);
			DorvimexPhotonClientWrapper.Instance.registerCallback<GetAllDataResponse>(HandleGetAllResponseEvents, false);
			DorvimexPhotonClient.Instance.ServerAddress = serverData.serverIP;
			DorvimexPhotonClient.Instance.Initialize();
			
			MemberDBEntity newMember = new MemberDBEntity();

			// The device identifier is stored once and reused afterwards, so the quick-login
			// account stays the same across attempts.
			string machineCode = PlayerPrefs.GetString("machineCode",string.Empty);
			if(machineCode == string.Empty) {
				machineCode = SystemInfo.deviceUniqueIdentifier;
				PlayerPrefs.SetString("machineCode", machineCode);
			}

			newMember.isQuickLogin = true;

			newMember.machineCode = machineCode;
			newMember.account = machineCode;
			newMember.session = string.Empty;
			newMember.fromType = "Quick";
			
			LogInRequest loginRequest = new LogInRequest(newMember, serverData.serverId, false, string.Empty);
			DorvimexPhotonClient.Instance.SendRequest(loginRequest, false);
			// The "Login" loading unit stays open until the get-all-data response or a failure
			// ends it by name.
			ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "Login", loginRequest, new List<System.Action>());
		}
	}

	public void HandleVersionCheckResponseEvents(VersionCheckResponse response) {
		// Both major and minor mismatches lead to the same too-old state, which offers only the
		// return-to-start button.
		if(response.Result == VersionCheckResultCode.MajorIncorrect) {
			ErrorHandle(ReconnectErrorStatus.GameVersionTooOld);
		} else if(response.Result == VersionCheckResultCode.MinorIncorrect) {
			ErrorHandle(ReconnectErrorStatus.GameVersionTooOld);
		}
	}
	
	public void HandleLogInResponseEvents(LogInResponse response) {
		if (response.Result.IsGeneralSuccsess()) {
			// An empty type set is sent as the request's data filter.
			GetAllDataRequest getAllDataRequest = new GetAllDataRequest(new HashSet<PlayerDataType>());
			
			DorvimexPhotonClient.Instance.SendRequest(getAllDataRequest, false);
			ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "GetData", getAllDataRequest, new List<System.Action>());
		} else {
			ClientLoadingSystem.Instance.endUnitLoading("Login");

			ErrorHandle_LoginError(LoginErrorStatus.LoginFail);
		}
	}
	
	public void HandleGetAllResponseEvents(GetAllDataResponse response) {
		// Ends both the "Login" and the "GetData" loading units.
		ClientLoadingSystem.Instance.endUnitLoading("Login");
		ClientLoadingSystem.Instance.endUnitLoading("GetData");
		
		// The player data is stored before the callbacks are removed and the scene changes, so the
		// game hall starts with fresh data.
		DataManager.Instance.setPlayerData(response.playerData);
		DataManager.Instance.friendList = response.friendList;
		XDataHelper.clearAndInitAll();
		XDataHelper.handleXData(response.xWholeData);
		DataManager.Instance.recomputeAllAfterGetDataFromServer();
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<LogInResponse>();
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<VersionCheckResponse>();
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<GetAllDataResponse>();

		ChangeSceneHelper.gotoUIGameHall();
	}

	public void openLoadingAction() {
		UI_LoadingPage.Instance.show();
	}
	
	public void closeLoadingAction() {
		UI_LoadingPage.Instance.hide();
	}

	
	public void errorLoadingAction() {
		// Restarts the check chain and then removes the login callbacks, so a late response from
		// the timed-out attempt has no handler.
		ErrorHandle_LoginError(LoginErrorStatus.LoginTimeout);
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<LogInResponse>();
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<VersionCheckResponse>();
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<GetAllDataResponse>();
		UI_LoadingPage.Instance.hide();
	}
}

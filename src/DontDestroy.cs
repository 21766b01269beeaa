/*
 * Holds the process-wide manager object that survives scene loads. Its Awake routes the
 * engine-neutral logger to Unity, sets runtime flags and installs the client data factory. It also
 * installs and removes the in-app purchase component, keeps an overlay canvas tied to the current
 * camera, and handles login and full-data responses. Login and data loading are closed together
 * once all data arrives.
 */
using Dorvimex.Game.Client.LoadingSystem;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 遊戲啟動時會被加入的物件
/// 在這邊寫的都是整場遊戲都會用到的系統管理員類型的檔
/// 一般常用組件不會在這邊做初始化
/// </summary>
public class DontDestroy : MonoBehaviour
{
    private static DontDestroy instance;

    public static DontDestroy Instance
    {
        get
        {
            return instance;
        }
    }

    private static GameObject dontDestroyObj;

    /// <summary>
    /// Returns true only when a new object was created. With destroyIfExist, DestroyImmediate makes
    /// Unity's null check pass straight away, so the following block creates a fresh copy in the
    /// same call.
    /// </summary>
    public static bool createIfNotExist(bool destroyIfExist = false)
    {
        if (destroyIfExist && dontDestroyObj != null)
        {
            DestroyImmediate(dontDestroyObj);
        }

        if (dontDestroyObj == null)
        {
            dontDestroyObj = Instantiate(Resources.Load<GameObject>("Prefab/DontDestroy"));
            return true;
        }

        return false;
    }

    public Canvas CanvasInDontDestory;
    public Text txtInDontDestory;

    void Awake()
    {
        // Instantiating the prefab runs this Awake, which sets both statics before
        // createIfNotExist assigns dontDestroyObj again.
        instance = this;

        DorvimexLogger.m_logger = Debug.Log;
        DorvimexLogger.m_warnLogger = Debug.LogWarning;
        DorvimexLogger.m_errorLogger = Debug.LogError;

        DontDestroyOnLoad(this.transform.gameObject);
        // Tracking the GameObject lets createIfNotExist detect both an existing copy and one that
        // has been destroyed.
        dontDestroyObj = this.gameObject;

        //  disable sleep when screen not touch for seconds
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;

        //  set bg running
        Application.runInBackground = true;

        //  init DataFactory with ClientDataFactory
        DataFactoryBase.setInstance(new ClientDataFactory());
    }

    void Start()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        GoogleAnalyticsV4.instance.LogScreen(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// 初始化UnityIAP
    /// </summary>
    public void initUnityIAPPlugin(List<PaymentExcelEntity> excels)
    {
        // Purchasing is initialized only when the component is first added. Repeat calls while it
        // exists do nothing and ignore the new excels.
        UnityIABController unity = gameObject.GetComponent<UnityIABController>();
        if (unity == null)
        {
            unity = gameObject.AddComponent<UnityIABController>();
            unity.InitializePurchasing(excels);
        }
    }

    /// <summary>
    /// 移除UnityIAP
    /// </summary>
    public void destroyUnityIAPPlugin()
    {
        UnityIABController unity = gameObject.GetComponent<UnityIABController>();
        if (unity != null)
        {
            // The static instance is cleared before Destroy, so nothing reaches the component
            // while it waits for end-of-frame destruction.
            UnityIABController.instance = null;
            Destroy(unity);
        }
    }


    public void adjustCanvas(Camera camera)
    {
        if (CanvasInDontDestory != null)
        {
            // The GameObject holding the canvas must carry CanvasAutoAdjust, because its result is
            // used without a null check.
            CanvasInDontDestory.worldCamera = camera;

            CanvasAutoAdjust canvasAutoAdjust = CanvasInDontDestory.gameObject.GetComponent<CanvasAutoAdjust>();
            canvasAutoAdjust.adjust();

            if (txtInDontDestory != null)
            {
                // Re-applies the current text so the label is refreshed after the canvas changes.
                setText(txtInDontDestory.text);
            }
        }
    }

    public void setText(string text)
    {
        if (txtInDontDestory != null)
        {
            // Toggling the object off and on leaves it active whatever its previous state before
            // the text is written.
            txtInDontDestory.gameObject.SetActive(false);
            txtInDontDestory.gameObject.SetActive(true);
            txtInDontDestory.text = text;
        }
    }




    /// <summary>
    /// when photon request failed, handle to load to start scene
    /// </summary>
    public void RequestFailed()
    {
        //  request failed from photon
        string content = PanelContentExcelManager.GetContentText("RequestFailedEvents");
        // The reason is stored before the scene change, so the disconnect scene can read it under
        // COOP_DISCONNECT_REASON.
        DataPass.SetParameter<string>(SceneLoadingSystem.COOP_DISCONNECT_REASON, content, false);

        //  if not already goto CoopDisconnect, then go
        if (SceneManager.GetActiveScene().name != SceneName.CoopDisconnect.ToString())
        {
            // Skipped when already in the CoopDisconnect scene, to avoid reloading it.
            ChangeSceneHelper.gotoCoopDisconnectScene(SceneName.StartingSceneNew);
        }

        //  check is disconnect still remain, if so disconnect immediately
        if (SceneLoadingSystem.Instance != null)
        {
            // Runs whether or not a scene change was started.
            SceneLoadingSystem.Instance.coopDisconnectFunc();
        }
    }

    public void HandleLogInResponseEvents(LogInResponse response)
    {
        if (response.Result.IsGeneralSuccsess())
        {
            //  launch get game data
            GetAllDataRequest req = new GetAllDataRequest(new HashSet<PlayerDataType>());
            DorvimexPhotonClient.Instance.SendRequest(req, false);
            // The loading entry opened here is keyed GetData; HandleGetAllResponseEvents
            // closes it along with the Login key.
            ClientLoadingSystem.Instance.startUnitLoading_Specific(true, OPRequestDesc.GetData.ToString(), req, new List<Action>());

            //  legacy player make sure data is cleared
            if (response.legacyCode != null && response.legacyCode != string.Empty)
            {
                // A non-empty legacyCode wipes every PlayerPrefs key on this device.
                PlayerPrefs.DeleteAll();
            }
        }
        else
        {
            // On failure only the Login entry is closed, because no GetData entry was opened.
            ClientLoadingSystem.Instance.endUnitLoading(OPRequestDesc.Login.ToString());
        }
    }

    public void HandleGetAllResponseEvents(GetAllDataResponse response)
    {
        ClientLoadingSystem.Instance.endUnitLoading(OPRequestDesc.Login.ToString());
        ClientLoadingSystem.Instance.endUnitLoading(OPRequestDesc.GetData.ToString());

        // Player data is set before XDataHelper is cleared and rebuilt from the response.
        DataManager.Instance.setPlayerData(response.playerData);
        DataManager.Instance.friendList = response.friendList;

        XDataHelper.clearAndInitAll();
        XDataHelper.handleXData(response.xWholeData);
    }

    public void HandleVersionCheckResponseEvents(VersionCheckResponse response)
    {
        foreach (var kv in response.allExcelData)
        {
        }
    }
}

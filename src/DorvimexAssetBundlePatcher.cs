/*
 * Drives asset bundle patching as a state machine polled once per frame: Update dispatches on
 * patcherState, and each handler moves the state on through stateChange, which also notifies
 * onStateChange listeners. The online path reads the locally saved bundle version, downloads the
 * server list, then waits until startLoadNewVersion supplies the new version set; the offline path
 * reads that set from a local file instead. Both then load every listed bundle through
 * DorvimexAssetBundleReader, save the version set, and, once all loads report back, initialize
 * Excel managers and localization from the CSVData bundle. activePatcher, init and
 * startLoadNewVersion act only in one specific state and otherwise do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;

/// <summary>
/// Online states rise from Start to Done and offline ones start at 1000; Update has no branch for
/// the error states, so reaching any of them stops the patcher from advancing.
/// </summary>
public enum AssetBundlePatcherState {
    NotActive = 0, //初始值
    Start = 10, //開始讀檔

    OldVersionLoaded = 20, //舊資料讀檔完畢, 開始抓server資料

    ServerListLoading = 50, //server資料讀取中
    ServerListLoaded = 90, //server資料讀取完畢

    NewAssetBundleStartLoad = 110, //開始抓AB
    NewAssetBundleLoading = 120, //AB Loading中
    ExcelDataStartLoad = 139, //開始讀excel
    ExcelDataLoading = 140, //讀excel中
    Done = 199, //結束

    OfflineStart = 1000, //Offline開始抓AB
    OfflineLoadAssetBundles = 1008, //Offline抓AB

    Error_NoServerList = 800, //沒取得server資料
    Error_AssetBundle = 810, //抓取AB時發生錯誤
    Error_LoginDisconnet = 820,
}

public class DorvimexAssetBundlePatcher : MonoBehaviour {
    private const string CSV_FILE_PATH = "Assets/GameData/CSVData/";
    private const string SERVER_LIST_FILE_NAME = "ServerDataExcelEntity.bytes";
    private const string CLIENT_ASSET_BUNDLE_FILE_NAME = "AssetBundleVersion.dat";
    public const string OFFLINE_ASSET_BUNDLE_FILE_NAME = "OfflineAssetBundleVersion.dat";

    /// <summary>
    /// Holds the set the device had before patching, empty when alwaysUpdate is set or no saved
    /// file can be read; it is replaced by newBundleVersion once the new set has been written to
    /// disk.
    /// </summary>
    public TotalAssetBundleVersion oldBundleVersion = new TotalAssetBundleVersion();
    public TotalAssetBundleVersion newBundleVersion = new TotalAssetBundleVersion();

    /// <summary>
    /// Parsed from the bundled game version text in loadVersionDataFromFile; -1 when the resource
    /// is missing or its text is not an integer.
    /// </summary>
    private int localClientVersion;
    public bool alwaysUpdate = false;
    /// <summary>
    /// Counts bundle load callbacks for the current patch; reset to zero when loading starts and
    /// compared against the number of listed bundles to detect completion.
    /// </summary>
    private int _assetBundleDoneCount = 0;
    /// <summary>
    /// Set in Awake, so Instance returns the most recently awakened component and is null before
    /// any Awake has run.
    /// </summary>
    private static DorvimexAssetBundlePatcher _instance;
    public Action<AssetBundlePatcherState> onStateChange;
    public bool unloadAllBundleAfterPatch = true;

    public int assetBundleDoneCount {
        get { return _assetBundleDoneCount; }
    }

    public AssetBundlePatcherState patcherState = AssetBundlePatcherState.NotActive;
    private string _currentAssetBundleName = string.Empty;

    public string currentAssetBundleName {
        get { return _currentAssetBundleName; }
    }

    public static DorvimexAssetBundlePatcher Instance {
        get { return _instance; }
    }


    public void Awake() {
        _instance = this;
    }

    private void Start() {
    }

    /// <summary>
    /// Only in NotActive: drops every cached bundle and resets both version sets so a patch starts
    /// from nothing.
    /// </summary>
    public void init() {
        if (patcherState == AssetBundlePatcherState.NotActive) {
            DorvimexAssetBundleReader.UnloadAllAssetBundle();
            oldBundleVersion = new TotalAssetBundleVersion();
            newBundleVersion = new TotalAssetBundleVersion();
        }
    }

    void Update() {
        if (patcherState == AssetBundlePatcherState.NotActive) {
        } else if (patcherState == AssetBundlePatcherState.Start) {
            // loadVersionDataFromFile ends by moving to OldVersionLoaded, so this branch runs
            // once.
            loadVersionDataFromFile();
        } else if (patcherState == AssetBundlePatcherState.OldVersionLoaded) {
            // The coroutine runs synchronously up to its first yield, which comes after it
            // switches to ServerListLoading, so the next frame's Update does not start a second
            // copy.
            StartCoroutine(LoadDefaultDataCoroutine());
        } else if (patcherState == AssetBundlePatcherState.ServerListLoading) {
            //wait
        } else if (patcherState == AssetBundlePatcherState.ServerListLoaded) {
            //wait
        } else if (patcherState == AssetBundlePatcherState.NewAssetBundleStartLoad) {
            // Switches to NewAssetBundleLoading before returning, so bundle loads are started once
            // per patch.
            startLoadingNewAssetBundle();
        } else if (patcherState == AssetBundlePatcherState.NewAssetBundleLoading) {
            // isDone only tracks bundles marked as loading; the local file loads started here
            // never mark themselves, so the done count also waits for every bundle's callback.
            if (DorvimexAssetBundleReader.isDone && _assetBundleDoneCount >= newBundleVersion.bundleVersions.Count) {
                // For three listed bundles, this passes once three callbacks have raised the count
                // to 3 and no download is in flight.
                stateChange(AssetBundlePatcherState.ExcelDataStartLoad);
            }
        } else if (patcherState == AssetBundlePatcherState.ExcelDataStartLoad) {
            // Runs the whole Excel and localization load in this call and ends in Done within the
            // same frame.
            loadExcelData();
        } else if (patcherState == AssetBundlePatcherState.ExcelDataLoading) {
            //wait
        } else if (patcherState == AssetBundlePatcherState.Done) {
        } else if (patcherState == AssetBundlePatcherState.OfflineStart) {
            // Reads the offline version file and rejoins the online path at
            // NewAssetBundleStartLoad.
            loadOfflineExcelAB();
        }
    }


    /// <summary>
    /// Removing the saved version file makes the next run's read fail, so it starts from an empty
    /// old version; File.Delete does not throw when the file is absent.
    /// </summary>
    public void deleteAssetBundleFile() {
        string clientFilePath = Application.persistentDataPath + "/" + CLIENT_ASSET_BUNDLE_FILE_NAME;
        File.Delete(clientFilePath);
    }

    /// <summary>
    /// Ignored unless NotActive; both flags are stored before the first state change so later steps
    /// read the values of this activation.
    /// </summary>
    public void activePatcher(bool isOnline, bool alwaysUpdate = false, bool unloadAllBundleAfterPatch = true) {
        if (patcherState == AssetBundlePatcherState.NotActive) {
            this.alwaysUpdate = alwaysUpdate;
            this.unloadAllBundleAfterPatch = unloadAllBundleAfterPatch;

            if (isOnline) {
                stateChange(AssetBundlePatcherState.Start);
            } else {
                stateChange(AssetBundlePatcherState.OfflineStart);               
            }
        }
    }

    /// <summary>
    /// The field is assigned before listeners run, so a listener reading patcherState sees the new
    /// state.
    /// </summary>
    public void stateChange(AssetBundlePatcherState newState) {
        patcherState = newState;
        if (onStateChange != null) {
            onStateChange(patcherState);
        }
    }

    public void loadVersionDataFromFile() {
        TextAsset localGameVersionText = Resources.Load<TextAsset>("Param/" + Config.DataServerPlatformText + "/" + Config.GameVersionFileNameWithoutTxt);
        try {
            localClientVersion = int.Parse(localGameVersionText.text);
        } catch (Exception) {
            localClientVersion = -1;
        }

        //always update
        if (alwaysUpdate) {
            oldBundleVersion = new TotalAssetBundleVersion();
        } else {
            //load assetbundle version from client
            try {
                // Any failure to open or parse the saved file, including its absence on a first
                // run, falls back to an empty version set.
                string clientFilePath = Application.persistentDataPath + "/" + CLIENT_ASSET_BUNDLE_FILE_NAME;
                using (Stream assetBundleVersionStream = new FileStream(clientFilePath, FileMode.Open)) {
                    oldBundleVersion = TotalAssetBundleVersion.loadStringFile(assetBundleVersionStream);
                }
            } catch (Exception) {
                oldBundleVersion = new TotalAssetBundleVersion();
            }
        }

        stateChange(AssetBundlePatcherState.OldVersionLoaded);
    }

    IEnumerator LoadDefaultDataCoroutine() {
        // Loaded before the server list; loadExcelData later reads the language from DataManager's
        // client cache data.
        DataManager.Instance.loadClientCacheData();
        stateChange(AssetBundlePatcherState.ServerListLoading);

        string serverListPath = Path.Combine(Config.DataServerAddress, SERVER_LIST_FILE_NAME);
        WWW serverListWWW = new WWW(serverListPath);
        yield return serverListWWW;

        // On success the downloaded bytes feed the ServerDataExcelEntity manager and the patcher
        // waits in ServerListLoaded for startLoadNewVersion; any download error stops it in
        // Error_NoServerList.
        if (serverListWWW.error == null) {
            Stream serverListStream = new MemoryStream(serverListWWW.bytes);
            DataWithIDManager<ServerDataExcelEntity, int>.Instance.DataStream = serverListStream;
            DataWithIDManager<ServerDataExcelEntity, int>.Instance.Initialize(true);

            stateChange(AssetBundlePatcherState.ServerListLoaded);
        } else {
            stateChange(AssetBundlePatcherState.Error_NoServerList);
        }
    }

    /// <summary>
    /// Accepted only in ServerListLoaded; the offline path never reaches that state and sets
    /// newBundleVersion itself.
    /// </summary>
    public void startLoadNewVersion(TotalAssetBundleVersion newAssetBundleVersion) {
        if (patcherState == AssetBundlePatcherState.ServerListLoaded) {
            newBundleVersion = newAssetBundleVersion;
            stateChange(AssetBundlePatcherState.NewAssetBundleStartLoad);
        }
    }

    private void startLoadingNewAssetBundle() {
        _assetBundleDoneCount = 0;

        // Each iteration captures its own singlePatch, so every callback unloads the bundle it
        // loaded.
        foreach (SingleBundleVersion singlePatch in newBundleVersion.bundleVersions.Values) {
            StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundle(singlePatch.bundleName, singlePatch.version, 0, true,
                (bundleName) => {  //callback
                    _assetBundleDoneCount++;
                    // CSVData.unity3d stays cached because loadExcelData reads the localization
                    // asset from it, and LoadAsset only finds bundles still held in the cache.
                    if (unloadAllBundleAfterPatch == true && bundleName != "CSVData.unity3d") {
                        DorvimexAssetBundleReader.UnloadAssetBundle(singlePatch.bundleName);
                    }
                },
                () => { //error callback
                    stateChange(AssetBundlePatcherState.Error_AssetBundle);
                }));
        }
        //save new version to client oldBundles
        string clientFilePath = Application.persistentDataPath + "/" + CLIENT_ASSET_BUNDLE_FILE_NAME;
        // Create truncates an existing file, so no old tail bytes remain after the new data.
        using (Stream newAssetBundleVersionStream = new FileStream(clientFilePath, FileMode.Create)) {
            TotalAssetBundleVersion.storeToStream(newAssetBundleVersionStream, newBundleVersion);
        }

        // The new set becomes the old version as soon as loads are started; they may still be
        // running when NewAssetBundleLoading is entered.
        oldBundleVersion = newBundleVersion;
        stateChange(AssetBundlePatcherState.NewAssetBundleLoading);
    }


    public void loadExcelData() {
        stateChange(AssetBundlePatcherState.ExcelDataLoading);

        GameExcelManagerLoader.initialExcelManagers<int>(CSV_FILE_PATH);
        GameExcelManagerLoader.initialExcelManagers<string>(CSV_FILE_PATH);        
        // The localization text comes from the CSVData.unity3d bundle kept cached during patching,
        // and its bytes become the LocalizationConverter stream.
        TextAsset localizationData = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization", "Assets/GameData/CSVData/{0}.bytes", "CSVData.unity3d");

        LocalizationConverter.DataStream = new MemoryStream(localizationData.bytes);
        // Language and converter stream are both set before Localizer is cleared and
        // re-initialized.
        Localizer.LanguageName = DataManager.Instance.clientCacheData.language;
        Localizer.Clear();
        Localizer.InitializeWithoutClearLocalizationConverter();
        stateChange(AssetBundlePatcherState.Done);
    }

    private void loadOfflineExcelAB() {
        stateChange(AssetBundlePatcherState.OfflineLoadAssetBundles);
        
        // OpenOrCreate creates an empty offline file when none exists, so loadStringFile then
        // receives an empty stream.
        oldBundleVersion = new TotalAssetBundleVersion(0);
        newBundleVersion = new TotalAssetBundleVersion();
        //stream is native only
        using (Stream assetBundleVersionStream = new FileStream(Application.persistentDataPath + "/" + "OfflineAssetBundleVersion.dat", FileMode.OpenOrCreate)) {
            newBundleVersion = TotalAssetBundleVersion.loadStringFile(assetBundleVersionStream);
        }

        // From here the online steps follow: every listed bundle loads, the set is saved as the
        // client version file, and Excel data is initialized.
        stateChange(AssetBundlePatcherState.NewAssetBundleStartLoad);
    }
}

/*
 * Runs the client's startup patch sequence as a state machine: each frame Update reads
 * patcherState and starts the step for that state, and each step ends by calling stateChange with
 * the next state or a negative error state. The steps run in this order: local version files,
 * server list, announcement, remote game version, remote bundle version list, the CSV data bundle
 * and its tables, then the bundles whose versions grew. When they finish, the new version list is
 * saved to persistent storage. stateChange refills the stuck timer and forwards each state to the
 * registered callback, and login panels read the shared fields such as serverList and
 * announcement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class DorvimexAssetBundlePatcher_New : MonoBehaviour
{
    // Relative file path.
    private const string ANNOUNCEMENT_NAME = "_Announcement.txt";
    /// <summary>
    /// Asset path prefix passed to both table loaders; the localization lookup in ExcelDataLoading
    /// spells out the same folder.
    /// </summary>
    private const string CSV_FILE_PATH = "Assets/GameData/CSVData/";
    // AssetBundle File Name.
    private const string CLIENT_ASSET_BUNDLE_FILE_NAME = "AssetBundleVersion.dat";
    public const string OFFLINE_ASSET_BUNDLE_FILE_NAME = "OfflineAssetBundleVersion.dat";

    /// <summary>
    /// Seconds a step may go without a state change or a finished bundle before Update raises
    /// ERROR_OutOfTime; Time.deltaTime is subtracted in seconds.
    /// </summary>
    public const float MAX_ALLOW_STUCK_TIME = 30;

    /// <summary>
    /// Server id to status, filled from the server list file; a repeated id keeps the status from
    /// its last line.
    /// </summary>
    public Dictionary<int, ServerStatus> serverList = new Dictionary<int, ServerStatus>();
    public string announcement = string.Empty;

    /// <summary>
    /// Version from the bundled Resources text file, or -1 when that file is missing or not an
    /// integer.
    /// </summary>
    public int localClientVersion = 0;
    public int wwwClientVersion = 0;

    /// <summary>
    /// Versions read from the persistent cache file. This list is empty when the file is missing,
    /// so every bundle then counts as new.
    /// </summary>
    public TotalAssetBundleVersion oldBundleVersion = new TotalAssetBundleVersion();
    /// <summary>
    /// Versions from the server; goingToDone saves this list as the new cache.
    /// </summary>
    public TotalAssetBundleVersion newBundleVersion = new TotalAssetBundleVersion();

    public Queue<SingleBundleVersion> ABPatchQueue = new Queue<SingleBundleVersion>();

    /// <summary>
    /// The total is fixed when the queue is built. The done count grows by one per successful
    /// bundle, and Update leaves AssetBundleLoading once it reaches the queue count.
    /// </summary>
    public int assetBundleTotalCount = 0;
    public int assetBundleDoneCount = 0;

    public AssetBundlePatcherState_New patcherState = AssetBundlePatcherState_New.NotActive;
    private System.Action<AssetBundlePatcherState_New> onStateChange;

    /// <summary>
    /// Countdown toward ERROR_OutOfTime, refilled by every stateChange and by each finished bundle
    /// in PrepareAssets.
    /// </summary>
    private float stuckingTime = MAX_ALLOW_STUCK_TIME;

    #region Singleton

    /// <summary>
    /// Set in Awake and never cleared, so Instance is null before any patcher wakes and afterwards
    /// is the last one to wake.
    /// </summary>
    private static DorvimexAssetBundlePatcher_New _instance = null;

    public void setOnStateChangeCallback(System.Action<AssetBundlePatcherState_New> action)
    {
        onStateChange = action;
    }

    public static DorvimexAssetBundlePatcher_New Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    public void Awake()
    {
        _instance = this;
        // Forwards every state, errors included, to the loading screen data.
        setOnStateChangeCallback(SceneLoadingSystem.setFirstLoadingData);
    }

    // Use this for initialization
    public void Start()
    {
    }


    /// <summary>
    /// Every state change passes through here. The stuck timer is refilled, the callback is told
    /// and error states open the UI manager's error display.
    /// </summary>
    public void stateChange(AssetBundlePatcherState_New newState)
    {
        stuckingTime = MAX_ALLOW_STUCK_TIME;
        patcherState = newState;
        if (onStateChange != null)
        {
            onStateChange(patcherState);
        }

        // The two version errors show the Version error type, and any other negative state shows
        // the Initial type. Without a SUI_Manager_New only the state and callback change.
        if (newState == AssetBundlePatcherState_New.ERROR_GameVersionData
            || newState == AssetBundlePatcherState_New.ERROR_GameVersionMajor)
        {
            if (SUI_Manager_New.Instance != null)
            {
                SUI_Manager_New.Instance.state = SUI_Manager_State.ERROR_Appear;
                SUI_Manager_New.Instance.errorType = SUI_ErrorType.Version;
            }
        }
        else if (newState < 0)
        {
            if (SUI_Manager_New.Instance != null)
            {
                SUI_Manager_New.Instance.state = SUI_Manager_State.ERROR_Appear;
                SUI_Manager_New.Instance.errorType = SUI_ErrorType.Initial;
            }
        }
    }

    /// <summary>
    /// Returns the patcher to NotActive so init can start over. oldBundleVersion is emptied here
    /// and reloaded from the cache file by LocalDataLoading.
    /// </summary>
    public void reset()
    {
        assetBundleDoneCount = 0;
        ABPatchQueue.Clear();
        oldBundleVersion = new TotalAssetBundleVersion();
        newBundleVersion = new TotalAssetBundleVersion();

        // unload all the loaded bundles.
        List<string> allLoadedAssetBundleNames = new List<string>();

        HeroExcelEntity crankBundleHero;
        // The hero whose scene-loading bundle must stay loaded. When no hero is stored, the loop
        // below unloads nothing.
        DataPass.GetParameter<HeroExcelEntity>("SceneLoadingCurrent", out crankBundleHero, false);

        // Names are copied to a list first so the AssetBundles dictionary is not enumerated while
        // bundles are unloaded.
        foreach (var item in DorvimexAssetBundleReader.AssetBundles) 
        {
            allLoadedAssetBundleNames.Add(item.Key);
        }

        foreach (var item in allLoadedAssetBundleNames)
        {
            // Example: with sceneLoadingBundleName "Loading01", every loaded bundle except
            // "Loading01.unity3d" is unloaded.
            if (crankBundleHero != null && item != crankBundleHero.sceneLoadingBundleName + ".unity3d")
                DorvimexAssetBundleReader.UnloadAssetBundle(item);
        }

        stateChange(AssetBundlePatcherState_New.NotActive);
    }

    /// <summary>
    /// Starts only from NotActive. During a run, after Done or after an error the call does nothing
    /// until reset.
    /// </summary>
    public void init()
    {
        if (patcherState == AssetBundlePatcherState_New.NotActive)
        {
            stateChange(AssetBundlePatcherState_New.Start);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // The timer runs only while a step is in progress. It does not run in NotActive or in
        // error states, and any state change refills it.
        if (patcherState > AssetBundlePatcherState_New.NotActive)
        {
            stuckingTime -= Time.deltaTime;
            if (stuckingTime < 0)
                stateChange(AssetBundlePatcherState_New.ERROR_OutOfTime);
        }

        // Each step started below changes the state before its first yield, or at once for plain
        // methods, so Update starts it just once and not every frame; states with empty branches
        // simply wait.
        if (patcherState == AssetBundlePatcherState_New.NotActive)
        { }
        else if (patcherState == AssetBundlePatcherState_New.Start)
        {
            StartCoroutine(LocalDataLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.LocalDataLoaded)
        {
            StartCoroutine(ServerListLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.ServerListLoaded)
        {
            StartCoroutine(AnnouncementLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.AnnouncementLoaded)
        {
            StartCoroutine(GameVersionDataLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.GameVersionDataLoaded)
        {
            StartCoroutine(ABVersionDataLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.ABVersionDataLoaded)
        {
            loadExcelABBundle();
        }
        else if (patcherState == AssetBundlePatcherState_New.ExcelDataLoading)
        {
            // idle.
        }
        else if (patcherState == AssetBundlePatcherState_New.ExcelDataLoaded)
        {
            StartCoroutine(ExcelDataLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.ExcelDataParsing)
        {

        }
        else if (patcherState == AssetBundlePatcherState_New.AssetBundleStartLoading)
        {

            StartAssetBundleLoading();
        }
        else if (patcherState == AssetBundlePatcherState_New.AssetBundleLoading)
        {
            // With an empty queue 0 >= 0 holds and the step ends on the next frame. Otherwise the
            // success callbacks in PrepareAssets raise the done count.
            if (assetBundleDoneCount >= ABPatchQueue.Count)
            {
                stateChange(AssetBundlePatcherState_New.AssetBundleLoaded);
            }
        }
        else if (patcherState == AssetBundlePatcherState_New.AssetBundleLoadingDoneOne)
        {

        }
        else if (patcherState == AssetBundlePatcherState_New.AssetBundleLoaded)
        {
            goingToDone();
        }
        else if (patcherState == AssetBundlePatcherState_New.Done)
        {

        }
    }

    #region 初始化資料載入過程

    /// <summary>
    /// 【Download】取得在本機的 GameVersion 與 AssetBundleVersion。
    /// </summary>
    private IEnumerator LocalDataLoading()
    {
        // Must run first: ServerListLoading reads the cached serverId and ExcelDataLoading reads
        // the cached language.
        DataManager.Instance.loadClientCacheData();

        // step1. Get Local Version.
        TextAsset localTextAsset = Resources.Load<TextAsset>("Param/" + Config.DataServerPlatformText + "/" + Config.GameVersionFileNameWithoutTxt);
        try
        {
            // A missing asset or non-integer text lands in the catch and gives -1, which
            // GameVersionDataLoading turns into major version 0.
            localClientVersion = Int32.Parse(localTextAsset.text);
        }
        catch (Exception)
        {
            localClientVersion = -1;
        }

        if (SUI_Manager_New.Instance.localVersionText != null)
            SUI_Manager_New.Instance.localVersionText.text = Application.version + " (" + Instance.localClientVersion + ")";

        // step2. Get AssetBundle Version.
        oldBundleVersion = new TotalAssetBundleVersion();
        try
        {
            // FileMode.Open throws when the cache file does not exist. The catch then leaves an
            // empty list, so StartAssetBundleLoading queues every listed bundle.
            using (Stream streamAB = new FileStream(Application.persistentDataPath + "/" + CLIENT_ASSET_BUNDLE_FILE_NAME, FileMode.Open))
            {
                oldBundleVersion = TotalAssetBundleVersion.loadStringFile(streamAB);
            }
        }
        catch (Exception)
        {
            oldBundleVersion = new TotalAssetBundleVersion();
        }

        stateChange(AssetBundlePatcherState_New.LocalDataLoaded);

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// 【Download】取得在 WWW 的 ServerList。
    /// </summary>
    private IEnumerator ServerListLoading()
    {
        stateChange(AssetBundlePatcherState_New.ServerListLoading);

        //取得伺服器位置
        string serverListPath = Path.Combine(Config.DataServerAddress, "_ServerList.txt");
        WWW serverListWWW = new WWW(serverListPath);

        yield return serverListWWW;

        if (serverListWWW.error == null)
        {
            try
            {

                string serversText = serverListWWW.text;

                // Each line reads "id,status". Reading stops at the end of the text or at the
                // first empty line, so lines after a blank one are ignored.
                StringReader reader = new StringReader(serversText);
                while (true)
                {
                    string getString = reader.ReadLine();
                    if (getString == null || getString == string.Empty)
                    {
                        break;
                    }

                    string[] strs = getString.Split(',');
                    if (strs.Length > 0)
                    {
                        try
                        {
                            // A line with a non-integer id, no second field or an unknown status
                            // name throws here and is skipped by the empty catch; the other lines
                            // still load.
                            int serverId = System.Convert.ToInt32(strs[0]);
                            ServerStatus status = (ServerStatus)Enum.Parse(typeof(ServerStatus), strs[1]);
                            // Removing first lets a later line for the same id replace the earlier
                            // status instead of making Add throw.
                            if (serverList.ContainsKey(serverId))
                            {
                                serverList.Remove(serverId);
                            }
                            serverList.Add(serverId, status);
                            // When no server is cached (id 0 or below), the first listed server
                            // whose status ranks below Demonstrate becomes the cached choice. Once
                            // that id is above 0, later lines no longer replace it.
                            if (DataManager.Instance.clientCacheData.serverId <= 0 && status < ServerStatus.Demonstrate)
                            {
                                DataManager.Instance.clientCacheData.serverId = serverId;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                stateChange(AssetBundlePatcherState_New.ServerListLoaded);
            }
            catch (Exception)
            {
                stateChange(AssetBundlePatcherState_New.ERROR_ServerList);
            }

        }
        else
        {
            stateChange(AssetBundlePatcherState_New.ERROR_ServerList);
        }
    }

    /// <summary>
    /// 【Download】取得在 WWW 的 Announcement。
    /// </summary>
    private IEnumerator AnnouncementLoading()
    {
        stateChange(AssetBundlePatcherState_New.AnnouncementLoading);

        string annoPath = Path.Combine(Config.DataServerAddress, ANNOUNCEMENT_NAME);
        WWW annoWWW = new WWW(annoPath);

        yield return annoWWW;

        if (annoWWW.error == null)
        {
            // A download without error but with null text still counts as an announcement failure.
            if (annoWWW.text != null)
            {
                announcement = annoWWW.text;
                stateChange(AssetBundlePatcherState_New.AnnouncementLoaded);
            }
            else
            {
                stateChange(AssetBundlePatcherState_New.ERROR_Announcement);
            }
        }
        else
        {
            stateChange(AssetBundlePatcherState_New.ERROR_Announcement);
        }
    }

    /// <summary>
    /// 【Download】取得在 WWW 的 GameVersion。
    /// </summary>
    private IEnumerator GameVersionDataLoading()
    {
        stateChange(AssetBundlePatcherState_New.GameVersionDataLoading);

        string gameVersionPath = Path.Combine(Config.DataServerAddress, Config.GameVersionFileName);
        WWW gameVersionWWW = new WWW(gameVersionPath);

        yield return gameVersionWWW;

        if (gameVersionWWW.error == null)
        {
            try
            {
                // Text that is not an integer throws and falls to ERROR_GameVersionData.
                wwwClientVersion = Int32.Parse(gameVersionWWW.text);

                if (SUI_Manager_New.Instance.currentVersionText != null)
                    SUI_Manager_New.Instance.currentVersionText.text = "(" + Instance.localClientVersion + ")";

                // Integer division keeps only the hundreds, so builds within one major version
                // pass. Local 305 against server 312 gives 3 and 3 and continues, while local 299
                // against server 300 gives 2 < 3 and fails. A local -1 gives major 0.
                int wwwMajorVersion = wwwClientVersion / 100;
                int oldMajorVersion = localClientVersion / 100;

                if (oldMajorVersion >= wwwMajorVersion)
                {
                    stateChange(AssetBundlePatcherState_New.GameVersionDataLoaded);
                }
                else
                {
                    stateChange(AssetBundlePatcherState_New.ERROR_GameVersionData);
                }

            }
            catch (Exception)
            {
                stateChange(AssetBundlePatcherState_New.ERROR_GameVersionData);
            }
        }
        else
        {
            stateChange(AssetBundlePatcherState_New.ERROR_GameVersionData);
        }
    }

    /// <summary>
    /// 【Download】取得在 WWW 的 AssetBundleVersion。
    /// </summary>
    private IEnumerator ABVersionDataLoading()
    {
        stateChange(AssetBundlePatcherState_New.ABVersionDataLoading);

        string newABVersion = Path.Combine(Config.DataServerAddress, Config.AssetBundleVersonFileName);
        WWW newABWWW = new WWW(newABVersion);

        yield return newABWWW;

        if (newABWWW.error == null)
        {
            try
            {
                // The server bytes are parsed in memory; any parse failure goes to the catch and
                // ERROR_ABVersion.
                using (Stream stream = new MemoryStream(newABWWW.bytes))
                {
                    newBundleVersion = TotalAssetBundleVersion.loadStringFile(stream);

                    if (SUI_Manager_New.Instance != null && SUI_Manager_New.Instance.excelVersionText != null)
                        SUI_Manager_New.Instance.excelVersionText.text = newBundleVersion.totalVersion.ToString();
                }
                stateChange(AssetBundlePatcherState_New.ABVersionDataLoaded);
            }
            catch (Exception)
            {
                stateChange(AssetBundlePatcherState_New.ERROR_ABVersion);
            }
        }
        else
        {
            stateChange(AssetBundlePatcherState_New.ERROR_ABVersion);
        }
    }

    /// <summary>
    /// 【LOCAL ASSET】開始讀取所有CSV檔案。
    /// </summary>
    private void loadExcelABBundle()
    {
        // Version 1 is requested when the server list has no CSVData entry; otherwise that entry's
        // version is used.
        SingleBundleVersion singlePatch = new SingleBundleVersion();
        singlePatch.bundleName = "CSVData.unity3d";
        singlePatch.version = 1;
        if (newBundleVersion.bundleVersions.ContainsKey(singlePatch.bundleName))
            singlePatch.version = newBundleVersion.bundleVersions[singlePatch.bundleName].version;

        // Set before the load starts; Update idles here until the success callback moves on to
        // ExcelDataLoaded.
        stateChange(AssetBundlePatcherState_New.ExcelDataLoading);

        StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleFromWWW(singlePatch.bundleName, singlePatch.version, 0, true, (bundleName) =>
        {
            stateChange(AssetBundlePatcherState_New.ExcelDataLoaded);

        }, () =>
        {
            stateChange(AssetBundlePatcherState_New.ERROR_AssetBundle);
        }));
    }

    /// <summary>
    /// 【LOCAL ASSET】開始讀取所有CSV檔案。
    /// </summary>
    private IEnumerator ExcelDataLoading()
    {
        // Moving to ExcelDataParsing first stops Update from starting this coroutine again while
        // the tables load.
        stateChange(AssetBundlePatcherState_New.ExcelDataParsing);

        // The int-keyed and string-keyed table loads run one after the other, each finishing
        // before the next line.
        yield return StartCoroutine(UnityExcelManagerLoader.Instance.initialExcelManagers<int>(CSV_FILE_PATH));
        yield return StartCoroutine(UnityExcelManagerLoader.Instance.initialExcelManagers<string>(CSV_FILE_PATH));

        // Setup the language with localizer.
        LocalizationConverter.Clear();
        // The file name comes from the language table just loaded, so this must follow the table
        // loads. The text is read from CSVData.unity3d, which StartAssetBundleLoading unloads
        // right after this step.
        string lang_fileName = LanguageExcelManager.Instance.getLangFileName(DataManager.Instance.clientCacheData.language);
        TextAsset langTA = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization_" + lang_fileName, "Assets/GameData/CSVData/{0}.bytes", "CSVData.unity3d");
        LocalizationConverter.abosrbOneLang(lang_fileName, new MemoryStream(langTA.bytes));
        Localizer.LanguageName = DataManager.Instance.clientCacheData.language;
        Localizer.Clear();
        Localizer.Initialize();

        stateChange(AssetBundlePatcherState_New.AssetBundleStartLoading);
    }

    #endregion

    #region AssetBundle 下載過程

    /// <summary>
    /// 【Download】只下載AssetBundle VersionData裡資料與舊Local端不同的部份。
    /// </summary>
    private void StartAssetBundleLoading()
    {
        // The CSV bundle is not needed once the tables and language are in memory, and it is
        // skipped in the loop below.
        DorvimexAssetBundleReader.UnloadAssetBundle("CSVData.unity3d");

        ABPatchQueue = new Queue<SingleBundleVersion>();

        foreach (var singlePatch in newBundleVersion.bundleVersions.Values)
        {
            string bundleName = singlePatch.bundleName;
            // ".unity3d" is 8 characters, so "Heroes.unity3d" becomes the table key "Heroes".
            if (bundleName.EndsWith(".unity3d"))
                bundleName = bundleName.Remove(bundleName.Length - 8);
            var ab = DataWithIDManager<AssetBundleExcelEntity, string>.Instance.GetDataByID(bundleName);

            // A bundle with no table row is queued whatever its cached version. A row whose
            // loadABTime is not Start is skipped, and only Start rows reach the CSV check and
            // version compare.
            if (ab != null)
            {
                if (ab.loadABTime != LoadABTimeType.Start)
                    continue;
            }
            else
            {
                ABPatchQueue.Enqueue(singlePatch);
                continue;
            }

            if (singlePatch.bundleName == "CSVData.unity3d")
                continue;

            // Check if the bundle is in the list. If it's in the list, we have to compare the version.
            // If the name of the bundle is not in the list, we can put it into the queue directly.
            if (oldBundleVersion.bundleVersions.ContainsKey(singlePatch.bundleName))
            {
                // Only a strictly higher version is queued: old 4 and new 5 queues the bundle,
                // while old 5 and new 5 does not.
                if (singlePatch.version > oldBundleVersion.bundleVersions[singlePatch.bundleName].version)
                {
                    ABPatchQueue.Enqueue(singlePatch);
                }
            }
            else
            {
                ABPatchQueue.Enqueue(singlePatch);
            }
        }

        assetBundleTotalCount = ABPatchQueue.Count;
        assetBundleDoneCount = 0;

        // One entry per bundle name with its version and CRC; a name queued twice keeps its first
        // entry.
        Dictionary<string, UnityAssetBundleInformation> requiredAssetBundles = new Dictionary<string, UnityAssetBundleInformation>();

        foreach (var singlePatch in ABPatchQueue)
        {
            UnityAssetBundleInformation assetbundleInformation = new UnityAssetBundleInformation();
            assetbundleInformation.Version = singlePatch.version;
            assetbundleInformation.CRC = singlePatch.crcCode;

            if (!requiredAssetBundles.ContainsKey(singlePatch.bundleName))
                requiredAssetBundles.Add(singlePatch.bundleName, assetbundleInformation);
        }

        // Set before PrepareAssets starts so the next Update waits on the done count instead of
        // calling this method again.
        stateChange(AssetBundlePatcherState_New.AssetBundleLoading);

        StartCoroutine(PrepareAssets(requiredAssetBundles));
    }

    /// <summary>
    /// Loads the required bundles one at a time, a frame apart, and waits for each load coroutine
    /// before the next. Each success refills the stuck timer, so only a single stalled bundle times
    /// out, and raises the done count that Update compares. A null or empty dictionary goes to
    /// AssetBundleLoaded after one frame.
    /// </summary>
    public IEnumerator PrepareAssets(Dictionary<string, UnityAssetBundleInformation> requiredAssetBundles)
    {
        yield return null;

        if (requiredAssetBundles != null && requiredAssetBundles.Count > 0)
        {
            foreach (var abName in requiredAssetBundles.Keys)
            {
                yield return null;
                yield return StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, requiredAssetBundles[abName].Version, requiredAssetBundles[abName].CRC, false, (obj) =>
                {
                    stuckingTime = MAX_ALLOW_STUCK_TIME;
                    assetBundleDoneCount++;
                }, () =>
                {
                    stateChange(AssetBundlePatcherState_New.ERROR_AssetBundle);
                }));

            }
        }
        else
        {
            stateChange(AssetBundlePatcherState_New.AssetBundleLoaded);
        }
    }

    /// <summary>
    /// 每下載完一個bundle，從Queue裡取出一個繼續下載
    /// </summary>
    public IEnumerator fetchOneAssetBundle()
    {
        // Walks the whole queue in order and waits for each load. Each success adds to the done
        // count, unloads that bundle at once and forces a garbage collection, so fetched bundles
        // do not stay in memory.
        stateChange(AssetBundlePatcherState_New.AssetBundleLoading);

        foreach (var singlePatch in ABPatchQueue)
        {
            yield return StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(singlePatch.bundleName, singlePatch.version, 0, true, (bundleName) =>
            {
                Instance.assetBundleDoneCount++;
                DorvimexAssetBundleReader.UnloadAssetBundle(bundleName);
                System.GC.Collect();

            }, () =>
            {
                stateChange(AssetBundlePatcherState_New.ERROR_AssetBundle);
            }));
        }
    }

    /// <summary>
    /// 全部更新完畢，收工
    /// </summary>
    private void goingToDone()
    {
        // Done is set first so Update does not call this method again on the next frame.
        stateChange(AssetBundlePatcherState_New.Done);

        // FileMode.Create overwrites the old cache, so the next run's version compare starts from
        // these versions.
        using (Stream dataStream = new FileStream(Application.persistentDataPath + "/" + CLIENT_ASSET_BUNDLE_FILE_NAME, FileMode.Create, FileAccess.Write))
        {
            TotalAssetBundleVersion.storeToStream(dataStream, newBundleVersion);
        }
        // Keeps the in-memory list in step with the file without rereading it.
        oldBundleVersion = newBundleVersion;

        // float.MaxValue keeps Update's countdown from reaching ERROR_OutOfTime after the sequence
        // has finished.
        stuckingTime = float.MaxValue;

        // Clear the loaded excel.
        UnityExcelManagerLoader.Instance.ExcelIsAlreadyLoaded = false;
    }

    /// <summary>
    /// 刪除本機端用來判斷版本的檔案。
    /// </summary>
    public void deleteAssetBundleFile()
    {
        // File.Delete does not throw when the file is missing. Afterwards the next
        // LocalDataLoading finds no cache and treats every bundle as new.
        string filePath = Application.persistentDataPath + "/" + CLIENT_ASSET_BUNDLE_FILE_NAME;
        File.Delete(filePath);
    }

    #endregion


}

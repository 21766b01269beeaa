/*
 * Shows a loading screen while a target scene and its asset bundles load, then lets Unity activate
 * that scene. Start reads the scene name and bundle table from DataPass and runs three coroutines.
 * waitForLoadUI waits on the static preload counter that setFirstLoadingData sets, then draws the
 * background. LoadAssets swaps loaded bundles for the required set, and only after that does
 * Update start the async scene load. LoadModel shows a random hero model in the meantime. Update
 * turns bundle and scene progress into one bar and calls FadeOutFunction once, which permits
 * activation unless a coop disconnect was flagged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

using Dorvimex.PhotonClient;

using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class SceneLoadingSystem : MonoBehaviour
{
    public readonly float STORY_BACKGROUND_FADETIME = 0.5f;

    /// <summary>
    /// Keys under which scenes pass values through DataPass; StartingSceneController writes
    /// SceneToLoad, AssetsToLoad and IsUIOnline before it loads the loading scene.
    /// </summary>
    public static readonly string SceneToLoad = "LOADING_SYSTEM_ToLoad";
    public static readonly string AssetsToLoad = "LOADING_SYSTEM_AssetsToLoad";
    public static readonly string STORY_DATAPASS_NAME = "StoryData";

    public static readonly string INGAME_MODE = "INGAME_MODE";
    public static readonly string INGAME_COME_FROM_SCENE = "INGAME_COME_FROM_SCENE";

    public static readonly string UI_CONFIG_STACK = "UI_CONFIG_STACK";

    public static readonly string IsFromInGame = "IsFromInGame";

    public static readonly string IsUIOnline = "IsUIOnline";

    public static readonly string NORMAL_FIGHT_DATA = "NORMAL_FIGHT_DATA";
    public static readonly string ARENA_FIGHT_DATA = "ARENA_FIGHT_DATA";
    public static readonly string FARQUEST_FIGHT_DATA = "FARQUEST_FIGHT_DATA";
    public static readonly string SUMMITARENA_FIGHT_DATA = "SUMMITARENA_FIGHT_DATA";
    public static readonly string COOP_FIGHT_DATA = "COOP_FIGHT_DATA";
    public static readonly string COOP_DISCONNECT_REASON = "COOP_DISCONNECT_REASON";

    /// <summary>
    /// Number of loading-background bundles still being preloaded; it stays 0 until
    /// setFirstLoadingData runs.
    /// </summary>
    private static int s_preloadingSceneDataCount = 0;
    private IEnumerator m_waitForPreLoad;
    public static bool IsStillPreloadingSceneData
    {
        // True once the counter is 0, meaning every preload has finished or none was ever started;
        // waitForLoadUI keeps waiting while this is false.
        get { return s_preloadingSceneDataCount == 0 ? true : false; }
    }

    /// <summary>
    /// Does nothing unless the patcher reports Done, so it can be passed any state.
    /// </summary>
    public static void setFirstLoadingData(AssetBundlePatcherState_New patcherState)
    {
        if (patcherState == AssetBundlePatcherState_New.Done)
        {
            List<SceneLoadingExcelEntity> ableList = SceneLoadingExcelManager.Instance.getAvailable();
            // The count is set to the full available list. Bundles found in the version table are
            // decremented when loaded. An entry missing there is decremented at once.
            s_preloadingSceneDataCount = ableList.Count;
            for (int i = 0; i < ableList.Count; i++)
            {
                string name = ableList[i].bundleName;
                if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(name + ".unity3d"))
                {
                    SingleBundleVersion singleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[name + ".unity3d"];
                    CoroutineRunner.Instance.StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(name + ".unity3d", singleVersion.version, singleVersion.crcCode, true, (assetBundleName) =>
                    {
                        // Runs inside the load callback, so it may happen several frames after
                        // this loop has ended.
                        s_preloadingSceneDataCount--;
                    }));
                }
                else
                {
                    s_preloadingSceneDataCount--;
                }
            }
            // Clears the patcher's state-change callback once the loads are started, so later
            // state changes no longer call back.
            DorvimexAssetBundlePatcher_New.Instance.setOnStateChangeCallback(null);
        }
    }
    #region Singleton

    /// <summary>
    /// Set in Awake and cleared in OnDestroy and destroySceneLoadingObject, so it is null whenever
    /// no loader object is alive.
    /// </summary>
    private static SceneLoadingSystem instance = null;

    public static SceneLoadingSystem Instance
    {
        get { return instance; }
    }

    #endregion Singleton

    #region NGUI GameObjects

    public Transform storyArea;
    public Image background;
    public GameObject modelArea;
    public Text txtProgress;
    public Image imgProgressBar;
    public Text txtGameTips;

    public Text content1;
    public Text content2;


    #endregion NGUI GameObjects

    #region INSPECTOR FIELDS

    /// <summary>
    /// Extra fraction added to the displayed progress by addOuterCounter; Start resets it to 0.
    /// </summary>
    public float outerCounter = 0;

    #endregion INSPECTOR FIELDS

    #region CONSTATNTS AND READONLY

    /// <summary>
    /// Local scale given to the hero model once it is parented under modelArea.
    /// </summary>
    private Vector3 CharacterModelScaleSize = new Vector3(36, 36, 1);


    #endregion CONSTATNTS AND READONLY

    #region FIELDS

    /// <summary>
    /// Set by coopDisconnectFunc; while it is true, StartLevelActivation and onClickStartButton
    /// leave scene activation off.
    /// </summary>
    private bool coopDisconnect = false;
    private AsyncOperation m_asyncOperation;

    /// <summary>
    /// Makes Update call FadeOutFunction only once per loader.
    /// </summary>
    private bool m_transitionStarted = false;

    private bool m_loadAssetComplete = false;

    private string m_levelToLoad;
    private Dictionary<string, UnityAssetBundleInformation> m_assetsToLoad;
    /// <summary>
    /// Number of required bundles whose load callback has run; Update divides it by the size of
    /// m_assetsToLoad to get bundle progress.
    /// </summary>
    private int doneAssetBundle = 0;

    private int heroId;
    private Animator characterAnimator;

    #endregion FIELDS

    #region Handling Fade In and Fade Out

    public Action FadeInFunction;
    public Action FadeOutFunction;
    private float ABprogress;

    private void Awake()
    {
        instance = this;

        // Adding an empty handler keeps the invocation list non-empty, so the check in Start
        // passes unless something sets the delegate to null.
        FadeInFunction = FadeInFunction + (() =>
        {
        });
        FadeOutFunction = FadeOutFunction +
        (() =>
            {
                // This is the only handler Awake adds to fade-out, so finishing the fade is what
                // allows the new scene to activate.
                StartLevelActivation();
            });

        doneAssetBundle = 0;

        // Keeps the loader alive across the scene switch; destroySceneLoadingObject removes it
        // explicitly.
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        instance = null;
        // Stops the background wait if the object dies before preloading ends.
        if (m_waitForPreLoad != null)
        {
            StopCoroutine(m_waitForPreLoad);
            m_waitForPreLoad = null;
        }
    }


    /// <summary>
    /// Only called through FadeOutFunction, which Update invokes after checking that
    /// m_asyncOperation is not null.
    /// </summary>
    public void StartLevelActivation()
    {
        Resources.UnloadUnusedAssets();
        // The `true &&` has no effect, so activation is allowed exactly when coopDisconnect is
        // false.
        m_asyncOperation.allowSceneActivation = true && !coopDisconnect;
    }
    #endregion Handling Fade In and Fade Out

    #region PREPARE ASSETS

    /// <summary>
    /// Runs the required bundles one after another and increments doneAssetBundle as each finishes.
    /// A null or empty table unloads every loaded bundle. Version and CRC come from the new version
    /// table where the name is found; otherwise the values passed in are kept.
    /// </summary>
    public IEnumerator PrepareAssets(Dictionary<string, UnityAssetBundleInformation> requiredAssetBundles)
    {
        yield return null;

        // Iterates a copy of the keys, so the loop does not depend on any change UnloadAssetBundle
        // makes to AssetBundles.
        List<string> nowBundles = new List<string>(DorvimexAssetBundleReader.AssetBundles.Keys);

        if (requiredAssetBundles != null && requiredAssetBundles.Count > 0)
        {
            foreach (string bundle in nowBundles)
            {
                if (!requiredAssetBundles.ContainsKey(bundle))
                {
                    DorvimexAssetBundleReader.UnloadAssetBundle(bundle);
                }
            }

            int index = 0;

            AssetBundleCacheManager.Instance.clearAllCache();

            foreach (string abName in requiredAssetBundles.Keys)
            {
                // Declared inside the loop body, so each callback keeps its own bundle name.
                string abNameWithoutSuffix = abName.Replace(".unity3d", string.Empty);

                if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
                {
                    SingleBundleVersion singleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];
                    requiredAssetBundles[abName].Version = singleVersion.version;
                    requiredAssetBundles[abName].CRC = singleVersion.crcCode;

                }
                yield return null;

                Action<string> callbackAction = callbackABName =>
                {
                    AssetBundleExcelEntity abEntity = DataWithIDManager<AssetBundleExcelEntity, string>.Instance.GetDataByID(abNameWithoutSuffix);
                    AssetBundleCacheManager.Instance.preloadCache(abEntity);
                    doneAssetBundle++;
                };

                // Waiting on each load in turn means the bundles finish in key order, not in
                // parallel.
                yield return StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, requiredAssetBundles[abName].Version, requiredAssetBundles[abName].CRC, false, callbackAction));
            }
        }
        else
        {
            foreach (string bundle in nowBundles)
            {
                DorvimexAssetBundleReader.UnloadAssetBundle(bundle);
            }
        }
    }
    #endregion PREPARE ASSETS

    #region LOAD DATA

    /// <summary>
    /// Sets m_loadAssetComplete even when no level is named. Update only starts the scene load
    /// after this flag is set, so bundle swapping always comes before LoadSceneAsync.
    /// </summary>
    IEnumerator LoadAssets()
    {
        if (m_levelToLoad != null)
        {
            yield return StartCoroutine(PrepareAssets(m_assetsToLoad));
        }
        m_loadAssetComplete = true;
        yield return null;
    }


    #endregion LOAD SCENES

    #region Handling Async Scene

    /// <summary>
    /// Starts by carrying the hero that was stored as "SceneLoadingNext" over as
    /// "SceneLoadingCurrent", which loadUI reads once preloading ends.
    /// </summary>
    private void Start()
    {
        m_waitForPreLoad = waitForLoadUI();
        StartCoroutine(m_waitForPreLoad);
        HeroExcelEntity currentSceneLoadingData;
        DataPass.GetParameter<HeroExcelEntity>("SceneLoadingNext", out currentSceneLoadingData);
        DataPass.SetParameter<HeroExcelEntity>("SceneLoadingCurrent", currentSceneLoadingData);
        setTipText();
        coopDisconnect = false;
        outerCounter = 0;

        // Both values were written by the scene that opened the loader, for example by
        // goToNextScene.
        DataPass.GetParameter<string>(SceneToLoad, out m_levelToLoad, true);
        DataPass.GetParameter<Dictionary<string, UnityAssetBundleInformation>>(AssetsToLoad, out m_assetsToLoad, true);

        if (FadeInFunction != null && FadeInFunction.GetInvocationList().Length > 0)
        {
            FadeInFunction();
        }


        // The bundle load and the model display run side by side; only LoadAssets gates the scene
        // load.
        StartCoroutine(LoadAssets());
        StartCoroutine(LoadModel());

        DontDestroy.Instance.adjustCanvas(Camera.main);
    }

    /// <summary>
    /// Called from Update once the bundles are ready. Holding activation off makes Unity's progress
    /// stop at 0.9, so the scene waits for the fade-out to finish.
    /// </summary>
    private void StartLoading()
    {
        if (m_levelToLoad != null)
        {
            m_asyncOperation = SceneManager.LoadSceneAsync(m_levelToLoad);
            m_asyncOperation.allowSceneActivation = false;
        }
    }

    private IEnumerator waitForLoadUI()
    {
        // Black covers the screen until the background sprite can be read from a preloaded bundle.
        background.color = Color.black;
        while (!IsStillPreloadingSceneData)
        {
            yield return null;
        }
        loadUI();
        // Clears the handle so OnDestroy does not stop a coroutine that has already finished.
        m_waitForPreLoad = null;
    }

    private void loadUI()
    {
        HeroExcelEntity currentSceneLoadingData;
        DataPass.GetParameter<HeroExcelEntity>("SceneLoadingCurrent", out currentSceneLoadingData);
        // Without a stored hero, a background is chosen from the player's record by
        // setSceneLoadingData.
        if (currentSceneLoadingData == null)
        {
            currentSceneLoadingData = setSceneLoadingData();
        }
        // The sprite is read from the bundle named by the entry, using a path template with a {0}
        // placeholder.
        Sprite loadBg = DorvimexAssetBundleReader.LoadAsset<Sprite>(currentSceneLoadingData.sceneLoadingBackground, "Assets/Media/UI/DIRECTLOAD/SceneLoadingObject/" + currentSceneLoadingData.sceneLoadingBackground + "/{0}.png", currentSceneLoadingData.sceneLoadingBundleName + ".unity3d");
        background.sprite = loadBg;
        background.color = Color.white;
    }

    /// <summary>
    /// Picks the background deterministically per player: memberKey 7 with 3 available entries
    /// gives index 1. If there are no entries, the returned entity keeps its default fields and
    /// nothing is stored.
    /// </summary>
    public HeroExcelEntity setSceneLoadingData()
    {
        HeroExcelEntity heroEntity = new HeroExcelEntity();
        MemberDBEntity playerData = DataManager.Instance.GetPlayerData.memberDBEntity;
        List<SceneLoadingExcelEntity> sceneLoadableSceneLoading = SceneLoadingExcelManager.Instance.getAvailable();
        if (sceneLoadableSceneLoading.Count > 0)
        {
            int selectSceneIndex = playerData.memberKey % sceneLoadableSceneLoading.Count;
            heroEntity.sceneLoadingBackground = sceneLoadableSceneLoading[selectSceneIndex].background;
            heroEntity.sceneLoadingBundleName = sceneLoadableSceneLoading[selectSceneIndex].bundleName;
            DataPass.SetParameter<HeroExcelEntity>("SceneLoadingCurrent", heroEntity);
        }
        return heroEntity;
    }

    private void loadSceneLoadingBundle(string abName)
    {
        if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName + ".unity3d"))
        {
            SingleBundleVersion abInfo = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName + ".unity3d"];
            StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName + ".unity3d", abInfo.version, abInfo.crcCode, true));
        }
    }

    private void setTipText()
    {
        SceneLoadingExcelEntity sceneLoadingEntity = SceneLoadingExcelManager.Instance.getSceneLoadingText();
        content1.text = sceneLoadingEntity.content1;
        content2.text = sceneLoadingEntity.content2;
    }

    /// <summary>
    /// yield return 0 puts off the choice by one frame. Next has an exclusive upper bound, so with
    /// 5 heroes the index is 0 to 4. If the hero's bundle is not in the version table, no model is
    /// shown.
    /// </summary>
    IEnumerator LoadModel()
    {
        yield return 0;
        List<HeroExcelEntity> getHeroList = HeroExcelManager.Instance.GetList;
        System.Random ran = new System.Random();
        int heroIndex = ran.Next(0, getHeroList.Count);
        string heroName = getHeroList[heroIndex].heroPrefab;
        heroId = getHeroList[heroIndex].id;
        String abName = heroName + ".unity3d";
        if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
        {
            SingleBundleVersion abInfo = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];
            StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, abInfo.version, abInfo.crcCode, true, onLoadABDone));
        }
    }

    /// <summary>
    /// Callback of the hero bundle load. It replaces any earlier model, strips the battle
    /// components, applies a random awaken skin and starts the run animation.
    /// </summary>
    private void onLoadABDone(String abName)
    {
        string heroName = abName.Replace(".unity3d", "");
        string assetKey = "_Character_";
        // The asset key is passed together with a path template that holds a {0} placeholder.
        UnityEngine.Object heroObj = DorvimexAssetBundleReader.LoadAsset<UnityEngine.GameObject>(assetKey, "Assets/Media/Ingame/Character/" + heroName + "/{0}.prefab", abName);
        GameObject bg = UnityEngine.Object.Instantiate((GameObject)heroObj);
        if (bg != null)
        {
            // Old children are removed before the new model is parented, so the new one is never
            // among them. Unity defers Destroy to the end of the frame, so destroying while
            // iterating the children is allowed.
            if (modelArea.transform.childCount > 0)
            {
                //clear old hero model
                foreach (Transform childComponent in modelArea.transform)
                {
                    Destroy(childComponent.gameObject);
                }
            }
            bg.transform.SetParent(modelArea.transform);
            bg.transform.localScale = CharacterModelScaleSize;
            bg.transform.localPosition = Vector3.zero;

            BattleUnitAI battleAIComponet = bg.GetComponent<BattleUnitAI>();
            characterAnimator = battleAIComponet.m_animator;
            battleAIComponet.setSortingLayer("LoadingScene");
            battleAIComponet.setSortingLayerOrder(1);

            // Unity's Destroy takes effect after the current frame, so battleAIComponet is still
            // used further down for the skeleton.
            Destroy(battleAIComponet);
            GameObjectExtension.setLayerRecursive(modelArea.gameObject, -1, 16);
            foreach (Renderer rendererComponent in bg.GetComponentsInChildren<Renderer>())
            {
                Material[] materials = rendererComponent.sharedMaterials;
                for (int i = 0; i < materials.Length; ++i)
                {
                    // Sets each shared material's shader to whatever Shader.Find returns for the
                    // same name. Because these are shared materials, the change reaches every user
                    // of them.
                    materials[i].shader = Shader.Find(materials[i].shader.name);
                }
            }


            System.Random ran = new System.Random();
            // Gives 0, 1 or 2, so hero 12 looks up awaken entry "12_2" at most.
            int ran_awaken = ran.Next(0, 3);

            HeroAwakenExcelEntity haEntity = HeroAwakenExcelManager.Instance.GetDataByID(heroId.ToString() + "_" + ran_awaken.ToString());

            List<string> haSkin = haEntity.skin;
            SkeletonRenderer s = battleAIComponet.getSkeleton();
            // Every skin name that exists is set in turn, so the last existing name in the list is
            // the one that stays applied.
            for (int i = 0; i < haSkin.Count; ++i)
            {
                Spine.Skin SpineSkin = s.skeleton.Data.FindSkin(haSkin[i]);
                if (SpineSkin != null)
                {
                    s.skeleton.SetSkin(haSkin[i]);
                }
            }
            Destroy(bg.GetComponent<Rigidbody2D>());
            Destroy(bg.GetComponent<BoxCollider2D>());
            Destroy(bg.GetComponent<BattleUnitAI>());
        }
        // The model was already instantiated, so its bundle is unloaded right away.
        DorvimexAssetBundleReader.UnloadAssetBundle(abName);

        characterAnimator.SetTrigger("Run");
        characterAnimator.SetFloat("Speed", 10f);

        StartCoroutine(delayShow(bg));
    }

    /// <summary>
    /// Keeps the model at (1000, 1000) until the next physics step, then puts it back at the area's
    /// origin.
    /// </summary>
    private IEnumerator delayShow(GameObject charObj)
    {
        charObj.transform.localPosition = new Vector3(1000, 1000, 0);
        yield return new WaitForFixedUpdate();
        charObj.transform.localPosition = Vector3.zero;
    }
    private void Update()
    {
        // m_asyncOperation stays null until the first frame after the bundles are done, which
        // makes StartLoading run only once.
        if (m_loadAssetComplete && m_asyncOperation == null)
        {
            StartLoading();
        }
        if (m_assetsToLoad != null && m_assetsToLoad.Count != 0)
        {
            ABprogress = (float)doneAssetBundle / m_assetsToLoad.Count;
            float asyncProgress = m_asyncOperation == null ? 0 : m_asyncOperation.progress;
            // Bundles weigh 70% and the scene 30%, scaled to 85%: 2 of 4 bundles with scene
            // progress 0.5 gives (0.35 + 0.15) × 0.85 = 0.425. outerCounter then covers the rest,
            // and the total is clamped to 1.
            float totalProgress = (ABprogress * 0.7f + asyncProgress * 0.3f) * 0.85f;
            float progressToLoad = Mathf.Clamp(totalProgress, 0, 0.85f);
            imgProgressBar.fillAmount = Mathf.Clamp01(progressToLoad + outerCounter);
            txtProgress.text = Mathf.Clamp01(progressToLoad + outerCounter).ToString("0%");
        }
        else
        {
            // With no bundle table, the raw scene progress is shown, which Unity holds at 0.9
            // until activation.
            float asyncProgress = m_asyncOperation == null ? 0 : m_asyncOperation.progress;
            imgProgressBar.fillAmount = Mathf.Clamp01(asyncProgress + outerCounter);
            txtProgress.text = Mathf.Clamp01(asyncProgress + outerCounter).ToString("0%");
        }
        // 0.8 is below the 0.9 where a held async load stops, so this fires once loading has
        // reached that point. It also requires the bundles to be done.
        if (m_asyncOperation != null
            && m_asyncOperation.progress >= 0.8f
            && !m_transitionStarted && m_loadAssetComplete)
        {
            m_transitionStarted = true;
            if (FadeOutFunction != null && FadeOutFunction.GetInvocationList().Length > 0)
            {
                FadeOutFunction();
            }
        }
    }

    #endregion Handling Async Scene

    #region ANIMATING UI

    /// <summary>
    /// Values build up over time; the display clamps their sum with the load progress to 100%.
    /// </summary>
    public void addOuterCounter(float counter)
    {
        outerCounter += counter;
    }

    /// <summary>
    /// Needs StartLoading to have run, because m_asyncOperation is null before that.
    /// </summary>
    public void onClickStartButton()
    {
        m_asyncOperation.allowSceneActivation = true && !coopDisconnect;
    }

    public void destroySceneLoadingObject()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
            // Unity destroys the object at the end of the frame, but instance is cleared at once,
            // so Instance returns null right after this call.
            instance = null;
            DontDestroy.Instance.adjustCanvas(Camera.main);
        }
    }

    /// <summary>
    /// Setting the flag first keeps an activation that is still pending blocked while the loader is
    /// torn down.
    /// </summary>
    public void coopDisconnectFunc()
    {
        coopDisconnect = true;
        destroySceneLoadingObject();
    }
    #endregion ANIMATING UI
}

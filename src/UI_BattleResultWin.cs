/*
 * Shows the victory panel after a fight and applies the fight's outcome to local player data. A
 * setData overload stores the mode and fight data. Update then calls switchFunctions each frame
 * until DataManager holds the server response for that mode, resending the stored request at 2.5
 * and 5 seconds and raising a time-out at 10. Once the response is in, switchFunctions logs
 * analytics events and either lights the stars (normal and coop) or calls afterStar directly (far
 * quest and arena); afterStar and showItem build the rewards, chest animation, new-hero popups and
 * buttons. The retry and return handlers run the mode's local game operations, log hero level
 * gains and check for a newly unlocked subsystem before leaving the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;

using static BattleContorller;

/// <summary>
/// Accessed through the static Instance; implementing IBlackGroundOnClick routes a background tap
/// to the return handler.
/// </summary>
public class UI_BattleResultWin : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public GameObject starGroup;
    public GameObject dataGroup;
    public GameObject itemArea;
    public GameObject returnButton;

    /// <summary>
    /// stars and starEffects are indexed together, so starEffects needs at least as many entries as
    /// stars, and both need at least as many as the highest star count a fight can report.
    /// </summary>
    public GameObject[] stars;
    public GameObject[] starEffects;

    /// <summary>
    /// Filled from the normal-mode response in switchFunctions.
    /// </summary>
    public List<MerchantDBEntity> merchantList;
    public VictoryCampaignStageResponse normalModeResponse;
    public FinishFarQuestResponse farQuestResponse;
    public ArenaFinishFightResponse arenaResponse;
    /// <summary>
    /// Copied from the normal-mode response; onClickReturnToGameHall opens the raid boss popup for
    /// it when it is set and not dead.
    /// </summary>
    public RaidBossDBEntity raidBoss;

    /// <summary>
    /// Only the field matching m_ingameMode is set by setData. Coop data is stored here as well as
    /// in m_coopFightData, because every normal and coop path reads m_normalFightData.
    /// </summary>
    public NormalFightData m_normalFightData;
    public CoopFightData m_coopFightData;
    public FarQuestFightData m_farQuestFightData;
    public ArenaFightData m_arenaFightData;

    /// <summary>
    /// Selects the branch taken by every handler; setData overwrites it.
    /// </summary>
    public GameMode m_ingameMode = GameMode.NormalFight;

    private static UI_BattleResultWin m_instance;
    /// <summary>
    /// Fetched lazily from the main UI manager on first access and then cached; OnDestroy clears
    /// the cache so a later access fetches again instead of returning a destroyed object.
    /// </summary>
    public static UI_BattleResultWin Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_BattleResultWin>();
            }
            return m_instance;
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Set in afterStar when the stage icon names a chest; showItem then does not start the
    /// new-hero popups, and OnChestAnimationEnd opens the reward popup.
    /// </summary>
    private bool hasChest = false;
    public ItemObject goldObject;
    public ItemObject expObject;
    public GameObject retryButton;

    /// <summary>
    /// Decided in examineRetryButton: true only for a normal or coop fight whose stage check passes
    /// and that has no raid boss. It picks the retry button's material in showItem and gates
    /// onClickRetryButton.
    /// </summary>
    public bool shouldRetryButtonActive = false;

    /// <summary>
    /// Resets the gold and exp icons to zero amounts and returns the panel to the waiting state
    /// with a zeroed timer and both resend flags cleared, so Update polls for the response again
    /// and each resend can fire once more.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        goldObject.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0, 0));
        expObject.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_HERO_EXP_ID, 0, 0));
        state = "WaitingForResponse";
        firstResend = false;
        secondResend = false;
        responseTimeOut = 0;
        raidBoss = null;
    }

    /// <summary>
    /// Panel phase. WaitingForResponse while Update polls, ShowStar once normal or coop stars are
    /// lit, and ShowStarAfter for far quest and arena. Both click handlers ignore input while
    /// waiting.
    /// </summary>
    string state = "WaitingForResponse";
    /// <summary>
    /// itemList holds the rewards on display. itemObject holds every icon created under itemArea
    /// and rewardItemParent, so showItem can clear them all with one reset.
    /// </summary>
    List<ItemDBEntity> itemList = new List<ItemDBEntity>();
    List<GameObject> itemObject = new List<GameObject>();

    /// <summary>
    /// Seconds spent waiting, advanced by Update; firstResend and secondResend let each resend fire
    /// at most once per wait.
    /// </summary>
    public float responseTimeOut;
    public bool firstResend;
    public bool secondResend;

    /// <summary>
    /// Set by onClickRetryButton just before it reopens the stage panels.
    /// </summary>
    public bool isRetry = false;
    /// <summary>
    /// Stores the mode and data, decides the retry button and starts the join-hero check.
    /// joinHeroChecked is cleared first, so switchFunctions stays in the waiting state until
    /// CheckJoinHero or its bundle load ends.
    /// </summary>
    public void setData(NormalFightData data, GameMode mode)
    {
        m_ingameMode = mode;
        m_normalFightData = data;
        examineRetryButton(data);
        joinHeroChecked = false;
        CheckJoinHero();
    }

    /// <summary>
    /// Works like the normal overload. m_normalFightData is set before CheckJoinHero runs because
    /// the check reads its stage data.
    /// </summary>
    public void setData(CoopFightData data, GameMode mode)
    {
        m_ingameMode = mode;
        m_coopFightData = data;
        m_normalFightData = data;
        examineRetryButton(data);
        joinHeroChecked = false;
        CheckJoinHero();
    }

    /// <summary>
    /// Far quest and arena have no join-hero step, so joinHeroChecked is set to true at once and
    /// switchFunctions does not wait on it.
    /// </summary>
    public void setData(FarQuestFightData data, GameMode mode)
    {
        m_ingameMode = mode;
        m_farQuestFightData = data;
        joinHeroChecked = true;
        examineRetryButton(data);
    }

    public void setData(ArenaFightData data, GameMode mode)
    {
        m_ingameMode = mode;
        m_arenaFightData = data;
        joinHeroChecked = true;
        examineRetryButton(data);
    }

    /// <summary>
    /// For normal and coop fights, builds enterStageGOP from the stage id and team and runs its
    /// chapter and stage check against current player data. The GOP is kept so onClickRetryButton
    /// can repeat the check at click time. Any exception, such as fight data that is not a
    /// NormalFightData, leaves retry greyed.
    /// </summary>
    public virtual void examineRetryButton(FightDataBase fightData)
    {
        if (m_ingameMode == GameMode.NormalFight || m_ingameMode == GameMode.CoopFight)
        {
            try
            {
                NormalFightData normalData = (NormalFightData)fightData;
                enterStageGOP = new EnterCampaignStageGOP(normalData.id, normalData.playerHeroTeam, true, false);
                GameOPResultCode result = enterStageGOP.checkChapterAndStage(DataManager.Instance.GetPlayerData);
                Debug.LogError("gop.result = " + result);
                shouldRetryButtonActive = (result.IsGeneralSuccsess());

                // A fight with a raid boss never allows retry, even when the stage check passes.
                if (normalData.raidBoss != null)
                {
                    shouldRetryButtonActive = false;
                }
            }
            catch (System.Exception)
            {
                shouldRetryButtonActive = false;
            }
        }
        else
        {
            shouldRetryButtonActive = false;
        }

        // The button stays hidden while the result loads; only showItem shows it again, and only
        // for normal and coop fights.
        retryButton.SetActive(false);

        Debug.LogError("examineRetryButton " + shouldRetryButtonActive);
    }

    /// <summary>
    /// Update calls this every frame while waiting. Each branch reads the mode's response from
    /// DataManager; while it is null nothing changes and the next frame tries again. Once it is
    /// present, the branch logs analytics and changes state, which stops the polling. The tutorial
    /// UI and return button are hidden on every call and shown again by showItem.
    /// </summary>
    void switchFunctions()
    {
        TutorialUIManager.Instance.gameObject.SetActive(false);
        TutorialUIManager.Instance.resetNowUI();
        returnButton.SetActive(false);

        if (m_ingameMode == GameMode.NormalFight || m_ingameMode == GameMode.CoopFight)
        {
            UI_MainUIManager.Instance.uiManagerState = UIManagerState.AvoidTutorial;
            normalModeResponse = DataManager.Instance.victoryCampaignResponse;
            if (normalModeResponse != null)
            {
                // Normal and coop results also wait for the join-hero model. Returning leaves
                // state unchanged, so the next frame checks again.
                if (!joinHeroChecked)
                {
                    return;
                }

                // Comma-joined team hero ids; for example, heroes 101, 205 and 330 give
                // "101,205,330".
                string ids = "";
                foreach (var item in m_normalFightData.playerHeroTeam.getHeroExcelList())
                {
                    if (ids != "")
                        ids += ",";
                    ids += item.id;
                }

                Dictionary<DimensionName, string> winDimensions = DataManager.Instance.GetDimensionDic();
                winDimensions.Add(DimensionName.StageId, m_normalFightData.stageData.ID);
                // The episode id picks the Path dimension; an id outside these cases adds no Path.
                string episodeType = m_normalFightData.episodeId;
                switch (episodeType)
                {
                    case "Normal":
                        winDimensions.Add(DimensionName.Path,PathName.PVE_Normal.ToString());
                        break;
                    case "Elite":
                        winDimensions.Add(DimensionName.Path, PathName.PVE_Elite.ToString());
                        break;
                    case "GoldOrExp":
                        winDimensions.Add(DimensionName.Path, PathName.PVE_GoldorExp.ToString());
                        break;
                    case "GuildDungeon":
                        winDimensions.Add(DimensionName.Path, PathName.PVE_Guild.ToString());
                        break;
                    case "RaidBoss":
                        winDimensions.Add(DimensionName.Path, PathName.PVE_RaidBoss.ToString());
                        break;
                    case "Weekday":
                        winDimensions.Add(DimensionName.Path, PathName.Weekday.ToString());
                        break;
                    case "ExtraCampaign":
                        winDimensions.Add(DimensionName.Path, PathName.CampaignOriginal.ToString());
                        break;
                }
                winDimensions.Add(DimensionName.SessionName, "VictoryCampaignStageOperation");
                // Copied before SessionState is added, so the two dictionaries differ only in Gain
                // versus Delete. Dictionary.Add would throw if one dictionary got the same key
                // twice.
                Dictionary<DimensionName, string> loseDimensions = new Dictionary<DimensionName, string>(winDimensions);

                winDimensions.Add(DimensionName.SessionState, "Gain");
                loseDimensions.Add(DimensionName.SessionState, "Delete");

                // Logs a separate Delete event for each full hero or soul gem gained. A full hero
                // reports the summon price for its hero's starting star, and a soul gem reports
                // its quantity. Each event uses its own copy of the dimensions so it can add its
                // own ID key.
                foreach (var item in normalModeResponse.gainItemList)
                {
                    if (item.excelData.itemType == ItemType.FullHero)
                    {
                        Dictionary<DimensionName, string> loseDimensions2 = new Dictionary<DimensionName, string>(winDimensions);

                        int heroID = item.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                        loseDimensions2.Add(DimensionName.ID, heroID.ToString());
                        Dictionary<MetricName, string> loseMetric_baseValue = new Dictionary<MetricName, string>();
                        var heroExcelEntity = HeroExcelManager.Instance.GetDataByID(heroID);
                        var heroStarExcelEntity = HeroStarPriceExcelManager.Instance.GetDataByID(heroExcelEntity.startingStar);
                        loseMetric_baseValue.Add(MetricName.Value, heroStarExcelEntity.summonPrice.ToString());
                        GoogleAnalyticsV4.instance.LogEvent("BattleResultDelete",
                            m_normalFightData.isWin ? "Win" : "Lose", m_normalFightData.stageData.ID, m_normalFightData.star, loseDimensions2, loseMetric_baseValue);
                    }
                    else if (item.excelData.itemType == ItemType.HeroSoulGem)
                    {
                        Dictionary<DimensionName, string> loseDimensions2 = new Dictionary<DimensionName, string>(winDimensions);
                        int heroSoulID = item.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
                        loseDimensions2.Add(DimensionName.ID, heroSoulID.ToString());
                        Dictionary<MetricName, string> loseMetric_baseValue = new Dictionary<MetricName, string>();
                        loseMetric_baseValue.Add(MetricName.Value, item.quantity.ToString());
                        GoogleAnalyticsV4.instance.LogEvent("BattleResultDelete",
                            m_normalFightData.isWin ? "Win" : "Lose", m_normalFightData.stageData.ID, m_normalFightData.star, loseDimensions2, loseMetric_baseValue);
                    }
                }
                // Added only after the item loop, because the per-item copies add their own ID and
                // would otherwise hit a duplicate key.
                winDimensions.Add(DimensionName.ID, ids);
                Dictionary<MetricName, string> winMetrics = Utility.GetMetricDicByItemList(normalModeResponse.gainItemList);
                Dictionary<MetricName, string> loseMetrics = new Dictionary<MetricName, string>();
                // The stage's energy cost is logged as a negative Ap value; for example,
                // totalEnergy 6 gives "-6".
                loseMetrics.Add(MetricName.Ap, (-1 * m_normalFightData.stageData.totalEnergy).ToString());

                GoogleAnalyticsV4.instance.LogEvent("BattleResultGain", m_normalFightData.isWin ? "Win" : "Lose", m_normalFightData.stageData.ID, m_normalFightData.star, winDimensions, winMetrics);
                GoogleAnalyticsV4.instance.LogEvent("BattleResultDelete", m_normalFightData.isWin ? "Win" : "Lose", m_normalFightData.stageData.ID, m_normalFightData.star, loseDimensions, loseMetrics);

                merchantList = normalModeResponse.merchantList;
                raidBoss = normalModeResponse.raidBoss;

                // All stars are switched off and then the first star-count ones are lit; with
                // three stars and a count of 2, indices 0 and 1 end up active and index 2 stays
                // off.
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].SetActive(false);
                    starEffects[i].SetActive(false);
                }
                for (int i = 0; i < m_normalFightData.star; i++)
                {
                    stars[i].SetActive(true);
                    starEffects[i].SetActive(true);
                }
                starGroup.SetActive(true);
                // Leaving the waiting state stops Update from polling. Unlike the far quest and
                // arena branches, this branch does not call afterStar.
                state = "ShowStar";
            }
        }
        else if (m_ingameMode == GameMode.FarQuest)
        {
            // Far quest has no join-hero gate, so a present response moves straight on to
            // afterStar.
            farQuestResponse = DataManager.Instance.finishFarQuestResponse;
            if (farQuestResponse != null)
            {
                string ids = "";
                foreach (var item in m_farQuestFightData.playerHeroTeam.getHeroExcelList())
                {
                    if (ids != "")
                        ids += ",";
                    ids += item.id;
                }
                Dictionary<DimensionName, string> winDimensions = DataManager.Instance.GetDimensionDic();
                winDimensions.Add(DimensionName.ID, ids);
                winDimensions.Add(DimensionName.Path, PathName.FarQuest.ToString());
                winDimensions.Add(DimensionName.SessionName, "FinishFarQuestOperation");

                GoogleAnalyticsV4.instance.LogEvent("FarQuestBattleResult",
                    m_farQuestFightData.isWin ? "Win" : "Lose", "FarQuest", m_farQuestFightData.farQuestProgress, winDimensions);

                state = "ShowStarAfter";
                afterStar();
            }

        }
        else if (m_ingameMode == GameMode.PVP)
        {
            // Arena calls afterStar before logging, and its event value is 0.
            arenaResponse = DataManager.Instance.finishArenaResponse;
            if (arenaResponse != null)
            {
                state = "ShowStarAfter";
                afterStar();
                string ids = "";
                foreach (var item in m_arenaFightData.playerHeroTeam.getHeroExcelList())
                {
                    if (ids != "")
                        ids += ",";
                    ids += item.id;
                }
                Dictionary<DimensionName, string> winDimensions = DataManager.Instance.GetDimensionDic();
                winDimensions.Add(DimensionName.ID, ids);
                winDimensions.Add(DimensionName.Path, PathName.Arena.ToString());
                winDimensions.Add(DimensionName.SessionName, "FinishArenaOperation");
                GoogleAnalyticsV4.instance.LogEvent("ArenaBattleResult", m_arenaFightData.isAttackerWin ? "Win" : "Lose", "Arena", 0, winDimensions);

            }

        }
    }


    /// <summary>
    /// Shows the data group, fills it for the mode and builds the rewards through showItem. For
    /// normal and coop, a stage icon equal to either chest icon name shows the matching chest
    /// animator and hooks OnChestAnimationEnd to its end-state behaviour. hasChest and the unlock
    /// object are reset first, so a previous result does not carry over.
    /// </summary>
    public void afterStar()
    {
        dataGroup.SetActive(true);

        gachaUnlockObj.SetActive(false);
        hasChest = false;

        switch (m_ingameMode)
        {
            case GameMode.NormalFight:
            case GameMode.CoopFight:
                dataGroup.GetComponent<UI_BattleWinData>().init(m_normalFightData, m_ingameMode);
                if (m_normalFightData.stageData.icon == "Map_IconSBox1")
                {
                    hasChest = true;
                    chest_normal.gameObject.SetActive(true);
                    chest_normal.GetBehaviour<EndStateBehavior>().m_onEnd = OnChestAnimationEnd;
                }
                else if (m_normalFightData.stageData.icon == "Map_IconSBox2")
                {
                    hasChest = true;
                    chest_adv.gameObject.SetActive(true);
                    chest_adv.GetBehaviour<EndStateBehavior>().m_onEnd = OnChestAnimationEnd;
                }
                break;
            case GameMode.FarQuest:
                dataGroup.GetComponent<UI_BattleWinData>().init(m_farQuestFightData, m_ingameMode);
                break;
            case GameMode.PVP:
                dataGroup.GetComponent<UI_BattleWinData>().init(m_arenaFightData, m_ingameMode);
                break;
            default:
                break;
        }

        showItem();
    }

    public Animator chest_normal;
    public Animator chest_adv;

    /// <summary>
    /// Hides both chest animators and opens the reward popup. The new-hero model is shown and its
    /// animation speed set to 1 only when a model was loaded, that is, when onLoadABDone has set
    /// heroModelAnimator.
    /// </summary>
    private void OnChestAnimationEnd()
    {
        chest_normal.gameObject.SetActive(false);
        chest_adv.gameObject.SetActive(false);
        if (heroModelAnimator != null)
        {
            newHeroObj.SetActive(true);
            heroModelAnimator.SetFloat("Speed", 1);
        }
        rewardPopup.SetActive(true);
    }

    public GameObject rewardPopup;
    public GameObject rewardItemParent;
    public GameObject gachaUnlockObj;

    public GameObject newHeroObj;
    public Transform newHeroModelParent;

    /// <summary>
    /// Built in examineRetryButton for normal and coop fights. It stays null for other modes, which
    /// skips the click-time stage check in onClickRetryButton.
    /// </summary>
    EnterCampaignStageGOP enterStageGOP = null;
    public Text joinHeroText;
    /// <summary>
    /// Gate for switchFunctions in normal and coop modes: false until the join-hero check ends,
    /// either at once or after delayShow has placed the model.
    /// </summary>
    private bool joinHeroChecked = false;

    /// <summary>
    /// Set only after a join-hero model loads. OnChestAnimationEnd tests it for null, but
    /// ShowVictoryPose uses it directly.
    /// </summary>
    private Animator heroModelAnimator = null;

    /// <summary>
    /// Looks for the first hero whose showByNormalCampaignProgress equals this stage's ID. If one
    /// is found, its name goes into the join-hero text and its prefab bundle is loaded with
    /// onLoadABDone as the callback; otherwise the check ends at once.
    /// </summary>
    private void CheckJoinHero()
    {
        HeroExcelEntity _heroExcel = null;
        foreach (var item in HeroExcelManager.Instance.GetList)
        {
            if (m_normalFightData.stageData.ID == item.showByNormalCampaignProgress)
            {
                _heroExcel = item;
                break;
            }
        }

        if (_heroExcel != null)
        {
            joinHeroText.text = PanelContentExcelManager.GetContentText("JoinHeroText");
            // The content text is used as a format string, with the hero's name as argument {0}.
            joinHeroText.text = string.Format(joinHeroText.text, _heroExcel.getName);

            var prefab = _heroExcel.heroPrefab;
            // The bundle name is the prefab name plus .unity3d; the version and CRC passed to the
            // loader come from the patcher's version table for that name.
            var ab = prefab + ".unity3d";
            // If no bundle version is listed for the hero prefab, nothing is loaded and
            // joinHeroChecked is set at once, so the normal or coop result is not held in the
            // waiting state.
            if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(ab))
            {
                var ver = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[ab];
                StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(ab, ver.version, ver.crcCode, true, onLoadABDone));
            }
            else
            {
                joinHeroChecked = true;
            }
        }
        else
        {
            joinHeroChecked = true;
        }
    }

    /// <summary>
    /// Instantiates the hero prefab from the loaded bundle under newHeroModelParent, turns it into
    /// a display-only model and unloads the bundle. Any earlier children of the parent are
    /// destroyed first, so only one model stays.
    /// </summary>
    public void onLoadABDone(string abName)
    {
        Debug.LogError("onLoadABDone");
        var newName = abName.Replace(".unity3d", "");
        var category = "_Character_";

        // The folder in the asset path is the bundle name with its .unity3d suffix removed.
        var prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(category, "Assets/Media/Ingame/Character/" + newName + "/{0}.prefab", abName);
        var o = Object.Instantiate(prefab);
        if (o != null)
        {
            if (newHeroModelParent.childCount > 0)
            {
                foreach (Transform trans in newHeroModelParent)
                {
                    UI_PrefabLoader.DestroyGameObject(trans.gameObject);
                }
            }
            o.transform.SetParent(newHeroModelParent);
            o.transform.localScale = Vector3.one;
            o.transform.localPosition = Vector3.zero;

            {
                // The animator and sorting are taken from BattleUnitAI before that component is
                // destroyed below. The UI sorting layer keeps the model drawn together with the
                // panel.
                var bua = o.GetComponent<BattleUnitAI>();
                heroModelAnimator = bua.m_animator;
                bua.setSortingLayer("UI");
                bua.setSortingLayerOrder(1101);

                // Each shared material's shader is replaced by the one Shader.Find returns for the
                // same name. Because these are shared materials, every renderer using them sees
                // the change.
                foreach (var item in o.GetComponentsInChildren<Renderer>())
                {
                    Material[] materials = item.sharedMaterials;
                    for (int i = 0; i < materials.Length; i++)
                    {
                        materials[i].shader = Shader.Find(materials[i].shader.name);
                    }
                }
                // Physics and AI components are removed so the model only displays; Unity's
                // Destroy takes effect at the end of the frame.
                Destroy(o.GetComponent<Rigidbody2D>());
                Destroy(o.GetComponent<BoxCollider2D>());
                Destroy(o.GetComponent<BattleUnitAI>());
            }
        }
        // The bundle is unloaded once the instance exists.
        DorvimexAssetBundleReader.UnloadAssetBundle(abName);
        // delayShow ends the join-hero check even when no object was created.
        StartCoroutine(delayShow(o));
    }

    /// <summary>
    /// Moves the model to (1000, 1000) for one fixed update, then back to the origin of its parent.
    /// It then waits one more frame and sets joinHeroChecked, which lets switchFunctions continue.
    /// </summary>
    IEnumerator delayShow(GameObject charObj)
    {
        if (charObj != null)
        {
            charObj.transform.localPosition = new Vector3(1000, 1000, 0);
            yield return new WaitForFixedUpdate();
            charObj.transform.localPosition = Vector3.zero;
        }
        yield return null;
        joinHeroChecked = true;
    }

    /// <summary>
    /// Freezes the current animation by setting Speed to 0 and then fires the Victory trigger. A
    /// join-hero model must have loaded before this is called.
    /// </summary>
    public void ShowVictoryPose()
    {
        heroModelAnimator.SetFloat("Speed", 0);
        heroModelAnimator.SetTrigger("Victory");
    }

    /// <summary>
    /// For normal and coop fights, rebuilds the reward icons from the response and queues new
    /// heroes. It then shows the level-up popup if one is due, restores the tutorial UI and return
    /// button, and shows the retry button. Other modes only restore the tutorial UI and return
    /// button. Every mode then checks whether to offer adding the friend who helped.
    /// </summary>
    public void showItem()
    {
        if (m_ingameMode == GameMode.NormalFight || m_ingameMode == GameMode.CoopFight)
        {
            ListTool.resetList(itemObject);
            // itemList is rebuilt from the response on every call. itemObject is reset, which
            // also clears the items created under rewardItemParent.
            itemList = UtilitiesFunctions.getDisplayItemList(normalModeResponse.gainItemList, DataManager.Instance.GetPlayerData);

            //移除金錢
            ItemDBEntity removeItem = null;
            // The loop keeps the last entry with the gold item id, and only that entry is removed.
            foreach (var item in itemList)
            {
                if (item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
                {
                    removeItem = item;
                }
            }
            if (removeItem != null)
            {
                itemList.Remove(removeItem);
            }

            // Every remaining reward gets an icon in itemArea. Each full hero also pushes a
            // HeroDBEntity with only heroId set, so showNewHero pops the heroes in reverse reward
            // order.
            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject ob = UI_PrefabLoader.Load(PrefabName.ItemObject, itemArea, GetType());
                itemObject.Add(ob);
                ItemObject it = ob.GetComponent<ItemObject>();
                it.setItem(itemList[i]);
                it.setDisplayParameter(true, true, true, true);
                it.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);

                if (itemList[i].excelData.itemType == ItemType.FullHero)
                {
                    ItemAttribute modelAttr = itemList[i].excelData.itemAttributes[AttributeType.ItemHero];
                    HeroDBEntity _heroEntity = new HeroDBEntity();
                    _heroEntity.heroId = modelAttr.baseValue;
                    newHeroList.Push(_heroEntity);
                }
            }

            // Item id 2, soul gems and full heroes get a second icon under rewardItemParent, so
            // these rewards appear in both places.
            for (int j = 0; j < itemList.Count; j++)
            {
                if (itemList[j].itemId == 2
                    || itemList[j].excelData.itemType == ItemType.HeroSoulGem
                    || itemList[j].excelData.itemType == ItemType.FullHero
                   )
                {
                    GameObject ob = UI_PrefabLoader.Load(PrefabName.ItemObject, rewardItemParent, GetType());
                    itemObject.Add(ob);
                    ItemObject it = ob.GetComponent<ItemObject>();
                    it.setItem(itemList[j]);
                    it.setDisplayParameter(true, true, true, true);
                    it.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
                }
            }

            // With a chest, the new-hero popups are not started here.
            if (!hasChest)
            {
                showNewHero();
            }

            // Shows a level-up popup when a win's player exp reaches the next level; for example,
            // currentExp 80 plus playerExp 30 is 110, which meets a nextLevelExp of 100. The new
            // level comes from a fresh PlayerDBEntity whose exp is the old total plus the stage
            // exp, and the popup receives the old and new level data.
            if (m_normalFightData != null
                && (DataManager.Instance.GetPlayerData.playerDBEntity.levelData.currentExp + m_normalFightData.stageData.playerExp) >= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.nextLevelExp
                && m_normalFightData.isWin
                )
            {
                PlayerDBEntity p = new PlayerDBEntity();
                p.exp = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.totalExp + m_normalFightData.stageData.playerExp;
                var playerDBEntity = p;
                dataGroup.GetComponent<UI_BattleWinData>().resetLevel(playerDBEntity.levelData.level.ToString());
                DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData> tuple = new DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>();
                tuple.item1 = DataManager.Instance.GetPlayerData.playerDBEntity.levelData;
                tuple.item2 = playerDBEntity.levelData;
                UI_PlayerLevelUpPopUp.Instance.Show(tuple);
            }

            TutorialUIManager.Instance.ForceCheck();
            TutorialUIManager.Instance.gameObject.SetActive(true);
            returnButton.SetActive(true);
            // The retry button is always shown for these modes. shouldRetryButtonActive greys it
            // out, and onClickRetryButton re-checks the stage itself and refuses when greyed.
            retryButton.SetActive(true);

            var retryImage = retryButton.GetComponent<Image>();
            if (shouldRetryButtonActive)
            {
                retryImage.ChangeImageMaterial(MaterialName.GreyScaleMat_Normal);
            }
            else
            {
                retryImage.ChangeImageMaterial(MaterialName.GreyScaleMat_GreyScale);
            }

            // Ends the AvoidTutorial state that switchFunctions set for normal and coop fights.
            UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
        }
        else
        {
            TutorialUIManager.Instance.ForceCheck();
            TutorialUIManager.Instance.gameObject.SetActive(true);
            returnButton.SetActive(true);
        }

        // When the fight used a friend (a nonzero friendId) whose id is not among the friend
        // list's player keys, a popup offers to add them.
        if (m_normalFightData != null && m_normalFightData.friendId != 0)
        {
            List<int> keys = new List<int>();
            foreach (var item in DataManager.Instance.friendList)
            {
                keys.Add(item.Key.playerKey);
            }
            if (!keys.Contains(m_normalFightData.friendId))
            {
                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, onClickAddFriendConfirm, onClickAddFriendCancel, "AddFriend_AfterBattle");
            }
        }
    }

    /// <summary>
    /// Sends the friend request for the fight's friendId; the callback shows the server's result as
    /// an alert.
    /// </summary>
    public void onClickAddFriendConfirm()
    {
        AddFriendClientRequest request = new AddFriendClientRequest(null, m_normalFightData.friendId, clickAddFriendCallback);
        request.doGopSendRequest();
        UI_YesOrNoPopUp.Instance.Hide();
    }

    public void onClickAddFriendCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide();
    }

    public void clickAddFriendCallback(AddFriendResponse response)
    {
        TextAlertSystem.Instance.Show(response.result);
    }

    /// <summary>
    /// Opens the item tooltip anchored on the pressed icon, trying the sides in the listed order;
    /// releasing the icon closes all tooltips.
    /// </summary>
    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        RectTransform rectTransform = itemObj.GetComponent<RectTransform>();
        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;
        NewToolTip.instance.Show(rectTransform, content
            , new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen }
        );
    }

    public void DropItem_OnPointerUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }


    /// <summary>
    /// Filled by showItem and drained by showNewHero, one hero per popup.
    /// </summary>
    Stack<HeroDBEntity> newHeroList = new Stack<HeroDBEntity>();

    /// <summary>
    /// Pops one hero and shows its big picture with showNewHeroAction as the popup's callback.
    /// </summary>
    public void showNewHero()
    {
        if (newHeroList.Count != 0)
        {
            HeroDBEntity showTargetData = newHeroList.Pop();

            UI_HeroBigPicturePopUp.Instance.Show(showTargetData, showNewHeroAction);
        }
    }

    /// <summary>
    /// Chains the popups until the stack is empty: Hide(false) is used between heroes, and plain
    /// Hide after the last one.
    /// </summary>
    public void showNewHeroAction()
    {
        if (newHeroList.Count != 0)
        {
            UI_HeroBigPicturePopUp.Instance.Hide(false);
            showNewHero();
        }
        else
        {
            UI_HeroBigPicturePopUp.Instance.Hide();
        }
    }



    /// <summary>
    /// Ignored while waiting. Rechecks the stage with the stored enterStageGOP and shows any
    /// failing result as an alert. Otherwise it applies the result locally as the return handler
    /// does (victory GOP, level-gain analytics, gained items). Then, unless a subsystem-unlock
    /// popup appears, it hides the panel and reopens the stage panels for the same stage.
    /// </summary>
    public void onClickRetryButton()
    {
        if (state != "WaitingForResponse")
        {
            if (enterStageGOP != null)
            {
                var result = enterStageGOP.checkChapterAndStage(DataManager.Instance.GetPlayerData);
                if (!result.IsGeneralSuccsess())
                {
                    TextAlertSystem.Instance.Show(result);
                    return;
                }
            }
            // A greyed button (see examineRetryButton: a raid boss in this fight) does not retry.
            if (!shouldRetryButtonActive)
            {
                return;
            }

            if (m_ingameMode == GameMode.NormalFight || m_ingameMode == GameMode.CoopFight)
            {
                // Levels are recorded before the victory GOP runs and compared after it; for
                // example, a hero going from level 10 to 12 gets a gain of 2, and unchanged heroes
                // are not logged. Add throws if a hero id appears twice in the team.
                Dictionary<int, int> levelBeforeVictory = new Dictionary<int, int>();
                foreach (var item in m_normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, false))
                {
                    levelBeforeVictory.Add(item.heroId, item.levelData.level);
                }

                // Applies the fight result to local player data; the gained items are added
                // separately below.
                VictoryCampaignStageGOP vcsGOP = new VictoryCampaignStageGOP(m_normalFightData, false, false);
                vcsGOP.execute(DataManager.Instance.GetPlayerData);

                Dictionary<int, int> heroLevelAndExpDict = new Dictionary<int, int>();
                foreach (var item in m_normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, false))
                {
                    if (item.levelData.level != levelBeforeVictory[item.heroId])
                    {
                        heroLevelAndExpDict.Add(item.heroId, item.levelData.level - (levelBeforeVictory[item.heroId]));
                    }
                }



                foreach (var item in heroLevelAndExpDict)
                {
                    Dictionary<DimensionName, string> heroEXPDimensions = DataManager.Instance.GetDimensionDic();
                    heroEXPDimensions.Add(DimensionName.StageId, m_normalFightData.stageData.ID);
                    heroEXPDimensions.Add(DimensionName.ID, item.Key.ToString());
                    string episodeType = m_normalFightData.episodeId;
                    switch (episodeType)
                    {
                        case "Normal":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.PVE_Normal.ToString());
                            break;
                        case "Elite":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.PVE_Elite.ToString());
                            break;
                        case "GoldOrExp":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.PVE_GoldorExp.ToString());
                            break;
                        case "GuildDungeon":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.PVE_Guild.ToString());
                            break;
                        case "RaidBoss":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.PVE_RaidBoss.ToString());
                            break;
                        case "Weekday":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.Weekday.ToString());
                            break;
                        case "ExtraCampaign":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.CampaignOriginal.ToString());
                            break;
                    }

                    heroEXPDimensions.Add(DimensionName.SessionState, "Gain");
                    heroEXPDimensions.Add(DimensionName.SessionName, "VictoryCampaignStageOperation");

                    Dictionary<MetricName, string> heroEXPMetrics = new Dictionary<MetricName, string>();
                    // The level gain is sent both as the event value and under the ScreenHeight
                    // metric.
                    heroEXPMetrics.Add(MetricName.ScreenHeight, item.Value.ToString());

                    GoogleAnalyticsV4.instance.LogEvent("Hero", "LevelUp", "HeroID:" + item.Key, item.Value, heroEXPDimensions, heroEXPMetrics);
                }

                // Each item in the server response is added to local player data.
                foreach (var item in normalModeResponse.gainItemList)
                {
                    GainItemGOP ggop = new GainItemGOP(item);
                    ggop.execute(DataManager.Instance.GetPlayerData);
                }

                //等級排隊的霸氣動畫清除掉。之前的都已經有了
                if(DataManager.Instance.levelQueue != null )
                {
                    DataManager.Instance.levelQueue.Clear();
                }
            }
            else if (m_ingameMode == GameMode.FarQuest)
            {
                FinishFarQuestGOP finishFarQuestGOP = new FinishFarQuestGOP(m_farQuestFightData);
                finishFarQuestGOP.execute(DataManager.Instance.GetPlayerData);
            }
            else if (m_ingameMode == GameMode.PVP)
            {
                ArenaFinishFightResponse resp = DataManager.Instance.finishArenaResponse;
                DataManager.Instance.recieveArenaResponse(resp);
            }

            // When this shows a subsystem-unlock popup it returns true, and the panel stays open
            // without reopening the stage. The local updates above have already run by then.
            if (!CheckSubSystemUnlock())
            {
                UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
                Hide(false);
                isRetry = true;
                var stageData = m_normalFightData.stageData;
                // StageInformation opens first and TeamArrange after it, both with the same stage
                // and fight data.
                UI_MainUIManager.Instance.switchPanels(PanelName.StageInformation, true, null, null, stageData, m_normalFightData, null, null, -1, "Normal");
                UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, stageData, m_normalFightData, null, null, -1, "Normal");

                // Only a win refreshes the campaign panel, and only for episodes located in the
                // campaign.
                if (m_normalFightData.isWin)
                {
                    if (m_normalFightData.stageData.getChapterExcelEntity.getEpisodeExcelEntity.location == "campaign")
                    {
                        UI_NewCampaignPanel.Instance.refreshData();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 確認返回遊戲大廳
    /// </summary>
    public void onClickReturnToGameHall()
    {

        // Ignored while waiting. Applies the mode's result to local player data, updates the
        // related panels and the manager state. Unless a subsystem-unlock popup appears, it then
        // hides the panel and may open the raid boss popup.
        if (state != "WaitingForResponse")
        {
            if (m_ingameMode == GameMode.NormalFight || m_ingameMode == GameMode.CoopFight)
            {
                // Set only when this was the player's newest stage, not an extra stage, and a win.
                // It also opens the chapter-clear popup and makes the campaign panel reload its
                // episode config instead of only refreshing.
                bool showMerchant = false;

                // Checked before the victory GOP below runs on player data, so it reflects the
                // state before this result is applied.
                StageProgressState sps = DataManager.Instance.GetPlayerData.checkStageProgress(m_normalFightData.stageData);
                if (sps == StageProgressState.Newest)
                {
                    if (!m_normalFightData.stageData.isExtra && m_normalFightData.isWin)
                    {
                        showMerchant = true;
                        UI_ChapterClearPopUp.Instance.Show();
                    }
                }
                // Same level-gain measurement as in onClickRetryButton: levels are captured before
                // the victory GOP and compared after it.
                Dictionary<int, int> levelBeforeVictory = new Dictionary<int, int>();
                foreach (var item in m_normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, false))
                {
                    levelBeforeVictory.Add(item.heroId, item.levelData.level);
                }

                VictoryCampaignStageGOP vcsGOP = new VictoryCampaignStageGOP(m_normalFightData, false, false);
                vcsGOP.execute(DataManager.Instance.GetPlayerData);

                Dictionary<int, int> heroLevelAndExpDict = new Dictionary<int, int>();
                foreach (var item in m_normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, false))
                {
                    if (item.levelData.level != levelBeforeVictory[item.heroId])
                    {
                        heroLevelAndExpDict.Add(item.heroId, item.levelData.level - (levelBeforeVictory[item.heroId]));
                    }
                }


                foreach (var item in heroLevelAndExpDict)
                {
                    Dictionary<DimensionName, string> heroEXPDimensions = DataManager.Instance.GetDimensionDic();
                    heroEXPDimensions.Add(DimensionName.StageId, m_normalFightData.stageData.ID);
                    heroEXPDimensions.Add(DimensionName.ID, item.Key.ToString());
                    string episodeType = m_normalFightData.episodeId;
                    switch (episodeType)
                    {
                        case "Normal":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.PVE_Normal.ToString());
                            break;
                        case "Elite":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.PVE_Elite.ToString());
                            break;
                        case "GoldOrExp":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.PVE_GoldorExp.ToString());
                            break;
                        case "GuildDungeon":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.PVE_Guild.ToString());
                            break;
                        case "RaidBoss":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.PVE_RaidBoss.ToString());
                            break;
                        case "Weekday":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.Weekday.ToString());
                            break;
                        case "ExtraCampaign":
                            heroEXPDimensions.Add(DimensionName.Path, PathName.CampaignOriginal.ToString());
                            break;
                    }

                    heroEXPDimensions.Add(DimensionName.SessionState, "Gain");
                    heroEXPDimensions.Add(DimensionName.SessionName, "VictoryCampaignStageOperation");

                    Dictionary<MetricName, string> heroEXPMetrics = new Dictionary<MetricName, string>();
                    heroEXPMetrics.Add(MetricName.ScreenHeight, item.Value.ToString());

                    GoogleAnalyticsV4.instance.LogEvent("Hero", "LevelUp", "HeroID:" + item.Key, item.Value, heroEXPDimensions, heroEXPMetrics);
                }

                if (m_normalFightData.stageData.getChapterExcelEntity.getEpisodeExcelEntity.location == "campaign")
                {
                    if (showMerchant)
                    {
                        UI_NewCampaignPanel.Instance.directLoadConfig(m_normalFightData.episodeId, -1);
                    }
                    else
                    {
                        UI_NewCampaignPanel.Instance.refreshData();
                    }
                }

                // Runs after the campaign panel update and before the gained items are added.
                UI_NewMerchantAppear.CheckAndAddToQueue();

                foreach (var item in normalModeResponse.gainItemList)
                {
                    GainItemGOP ggop = new GainItemGOP(item);
                    ggop.execute(DataManager.Instance.GetPlayerData);
                }

                //等級排隊的霸氣動畫清除掉。之前的都已經有了
                if (DataManager.Instance.levelQueue != null)
                {
                    DataManager.Instance.levelQueue.Clear();
                }

                UI_MainUIManager.Instance.checkExtendButtonsAndReminder();
            }
            else if (m_ingameMode == GameMode.FarQuest)
            {
                // Applies the far quest result, then renews the far quest panel and reopens the
                // enemy team popup for the same enemy data and progress.
                FinishFarQuestGOP finishFarQuestGOP = new FinishFarQuestGOP(m_farQuestFightData);
                finishFarQuestGOP.execute(DataManager.Instance.GetPlayerData);
                UI_NewFarQuestPanel.Instance.RenewData();
                UI_FarQuestEnemyTeamInformationPopup.Instance.Show(m_farQuestFightData.enemyData, m_farQuestFightData.farQuestProgress);
                UI_FarQuestEnemyTeamInformationPopup.Instance.RenewData();
            }
            else if (m_ingameMode == GameMode.PVP)
            {
                // The stored arena response is handed to DataManager to apply.
                ArenaFinishFightResponse resp = DataManager.Instance.finishArenaResponse;
                DataManager.Instance.recieveArenaResponse(resp);
            }

            // The resources panel and manager state are updated for every mode before the unlock
            // check.
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
            UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;

            // A subsystem-unlock popup keeps this panel shown and skips the raid boss popup.
            if (!CheckSubSystemUnlock())
            {
                Hide(true);


                if (raidBoss != null && raidBoss.state != RaidBossDBEntity.RaidBossState.Dead)
                {
                    UI_RaidBossDetailPopUp.Instance.Show(raidBoss);
                }
            }
        }
    }
    protected override void OnHide()
    {
        base.OnHide();
    }
    /// <summary>
    /// A tap on the dark background acts as the return button, including its waiting-state guard.
    /// </summary>
    public void BlackBackground_OnClick()
    {
        onClickReturnToGameHall();
    }

    /// <summary>
    /// 打开战斗解析Panel
    /// </summary>
    public void onClickAnalysisButton()
    {
        // Passes the data for the current mode to the analysis popup. For a mode outside these
        // three, the popup is shown without new data.
        if (m_ingameMode == GameMode.NormalFight || m_ingameMode == GameMode.CoopFight)
        {
            UI_AnalysisPopUp.Instance.setData(m_normalFightData, m_ingameMode);
        }
        else if (m_ingameMode == GameMode.FarQuest)
        {
            UI_AnalysisPopUp.Instance.setData(m_farQuestFightData, m_ingameMode);
        }
        else if (m_ingameMode == GameMode.PVP)
        {
            UI_AnalysisPopUp.Instance.setData(m_arenaFightData, m_ingameMode);
        }
        UI_AnalysisPopUp.Instance.Show();
    }

    /// <summary>
    /// Clears the wait timer so Update counts from zero.
    /// </summary>
    void Start()
    {
        responseTimeOut = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // While waiting, the stored request is resent once after 2.5 s and once after 5 s. At 10 s
        // the timer returns to zero and the loading time-out handler runs. The resend flags stay
        // set, so later cycles only repeat the time-out every 10 s. switchFunctions runs on every
        // waiting frame, including the one that hits the time-out.
        if (state == "WaitingForResponse")
        {
            responseTimeOut += Time.deltaTime;
            if (responseTimeOut > 2.5f && !firstResend)
            {
                firstResend = true;
                resendRequest();
            }
            if (responseTimeOut > 5 && !secondResend)
            {
                secondResend = true;
                resendRequest();
            }
            if (responseTimeOut >= 10)
            {
                responseTimeOut = 0;
                UI_MainUIManager.Instance.LoadingTimeOutFunc();
            }

            switchFunctions();
        }
    }

    /// <summary>
    /// Resends the request DataManager kept for the current mode and skips it when it is null; far
    /// quest and guild dungeon register the campaign callback first. Arena has no branch, so
    /// nothing is resent for it.
    /// </summary>
    private void resendRequest()
    {
        if (m_ingameMode == GameMode.NormalFight || m_ingameMode == GameMode.CoopFight)
        {
            Debug.Log("NormalFight " + DataManager.Instance.victoryCampaignRequest);
            if (DataManager.Instance.victoryCampaignRequest != null)
            {
                Debug.Log("NormalFight ??");
                DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.victoryCampaignRequest, false);
            }
        }
        else if (m_ingameMode == GameMode.FarQuest)
        {
            if (DataManager.Instance.finishFarQuestRequest != null)
            {
                DataManager.Instance.registerCampaignCallback();
                DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishFarQuestRequest, false);
            }
        }
        else if (m_ingameMode == GameMode.GuildDungeon)
        {
            if (DataManager.Instance.setGuildDungeonCheckPointRequest != null)
            {
                DataManager.Instance.registerCampaignCallback();
                DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.setGuildDungeonCheckPointRequest, false);
            }
        }
    }

    /// <summary>
    /// Returns true when an unlock popup is shown. This needs UI tutorials to be on and no tutorial
    /// running. The first constraint in level order that has isDisplayGuide, has no player flag for
    /// its id, and has a required level at or below the player's level gets the popup, so at most
    /// one appears per call.
    /// </summary>
    bool CheckSubSystemUnlock()
    {
        if (DataManager.Instance.isShowUITutorial == false)
        {
            return false;
        }

        if (TutorialUIManager.Instance.IsTutorial)
        {
            return false;
        }

        // Sorting a copy leaves the manager's list in its order. List.Sort is not stable, so
        // constraints with the same levelRequire may be checked in any order.
        List<LevelConstraintExcelEntity> entities = new List<LevelConstraintExcelEntity>(LevelConstraintExcelManager.Instance.GetList);
        entities.Sort((x, y) =>
        {
            return x.levelRequire.CompareTo(y.levelRequire);
        });

        foreach (var item in entities)
        {
            if (item.isDisplayGuide && !DataManager.Instance.GetPlayerData.hasFlag(item.id) && DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level >= item.levelRequire)
            {

                string mainContent = PanelContentExcelManager.GetContentText("NewSubSystemUnlock");
                mainContent = string.Format(mainContent, item.getName);

                // The method returns true whether or not the popup instance exists, so callers
                // skip hiding either way.
                if (UI_RealConfirmOnlyPopUp.Instance != null)
                {
                    UI_RealConfirmOnlyPopUp.Instance.Show(string.Empty, mainContent, PanelContentExcelManager.GetContentText("NewSubSystemGo"), () =>
                    {
                        // Confirming the popup switches to the main page.
                        UI_MainUIManager.Instance.switchPanels(PanelName.MainPage);
                    });
                }
                return true;
            }
        }

        return false;
    }
}

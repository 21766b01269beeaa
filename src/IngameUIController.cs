/*
 * Drives the battle screen overlay. Each frame it refreshes the countdown clock, the wave counter,
 * queued skill-name banners and an enemy passive tip from the battle controller's state. It also
 * runs the entry, fever, warning, wave, pause and end-of-battle presentations. Entry, warning and
 * wave sequences hand an EndStateBehavior callback to an Animator, and that callback sets a
 * completion flag that callers can poll. Times-up, game-over and victory are coroutines that
 * advance a shared m_timeCounter with Time.deltaTime and then call onClicked_FinishGame, so each
 * needs its Initialize method first. Battle speed is stored per mode in the client player data,
 * saved, and applied through Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

public class IngameUIController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake and cleared in OnDestroy; other classes reach this
    /// controller through Instance, which is null before Awake and after destruction.
    /// </summary>
    private static IngameUIController m_instance;
    public RectTransform m_backgroundPanel;
    public RectTransform m_gemPanel;
    public RectTransform m_uiPanelUp;
    public RectTransform m_uiPanelPause;
    public GraphicRaycaster m_rayCaster;
    public Animator ingameUIAnimator;

    public RectTransform m_timesUpPanel;
    public Image m_timesUpBg;
    public CanvasGroup m_gameOver;
    public CanvasGroup m_victory;
    public Animator m_warningPanel;
    public Animator m_raidWarningPanel;
    public Animator m_bigWarningPanel;
    public Text m_clock;
    public Text m_wave;
    public GameObject elementIcon;
    public Animator m_waveInfo;
    public Text m_waveInfoText;
    public Animator m_stageStart;
    public Text m_stageName;
    public Image m_chapterSprite;
    public ChaSkillController chaSkillPrefab;
    public RectTransform chaSkillContainer;
    /// <summary>
    /// Vertical step, in local units, by which each shown skill banner of a group is pushed up when
    /// a newer banner of the same group arrives.
    /// </summary>
    public float chaSkillDeltaY = 2f;
    public Animator tipAnimator;
    public Text tipText;

    public GameObject feverEffect;
    public GameObject feverRainEffect;
    public Animator feverStartEffect;

    public GameObject cutInInfo;
    public GameObject cutInBack;

    public GameObject tutorialButton;
    public GameObject tutorialPicture;

    public HPBarControl bigHpBarObj;

    public Text pauseResumeText;
    public Text pauseRetireText;

    public GameObject starContentObj;
    public Text starTitleText;
    /// <summary>
    /// Filled in the order of the stage's three star rules; changePause indexes both lists with 0
    /// to 2, so each needs at least three entries.
    /// </summary>
    public List<Image> starImageList = new List<Image>();
    public List<Text> starTextList = new List<Text>();

    public Sprite emptyStarSprite;
    public Sprite fullStarSprite;

    // Logic
    private Vector3 m_gemPanelOrigPos = Vector3.zero;
    /// <summary>
    /// Rest positions are captured just before panels are pushed away from them; timesUp slides its
    /// panel back to m_timesUpPanelOrigPos.
    /// </summary>
    private Vector3 m_uiPanelUpOrigPos = Vector3.zero;
    private Vector3 m_timesUpPanelOrigPos = Vector3.zero;
    /// <summary>
    /// Elapsed seconds shared by the three end coroutines and reset by the begin and end
    /// initializers; two coroutines running together both add to and reset this one value.
    /// </summary>
    private float m_timeCounter;
    private bool m_isBeginGameFinish;
    private bool m_isTimesUpFinish;
    /// <summary>
    /// Set by both the game-over and the victory coroutine, and cleared by their initializers as
    /// well as by every warning start.
    /// </summary>
    private bool m_isGameOverFinish;
    private bool m_isWarningFinish;
    private bool m_isWaveInfoFinish;

    /// <summary>
    /// Skill banners waiting to be built; unlimitSkillCast enqueues and chaSkillUpdate turns at
    /// most one entry into a banner per frame, so a burst of casts is spread over consecutive
    /// frames.
    /// </summary>
    private Queue<DorvimexTuple<BattleUnitController, string>> waitingShowString = new Queue<DorvimexTuple<BattleUnitController, string>>();
    /// <summary>
    /// Shown banners per side, key 0 for player units and 1 for all others, oldest first;
    /// RemoveText takes entries out.
    /// </summary>
    private Dictionary<int, LinkedList<ChaSkillController>> chaSkillQueueList = new Dictionary<int, LinkedList<ChaSkillController>>();
    /// <summary>
    /// True from the moment a passive tip is shown until the enemy list empties and the tip is sent
    /// out.
    /// </summary>
    private bool isShowingTip = false;
    #region

    public float GetBattleSpeed()
    {
        return battleSpeed;
    }

    public void OnSwitchCharButtonClick()
    {
        // Asks the battle controller to swap bench heroes with the index pairs (0,0), (1,1) and
        // (2,2), in that order.
        BattleContorller.Instance.SwitchHeroFromBench(0, 0);
        BattleContorller.Instance.SwitchHeroFromBench(1, 1);
        BattleContorller.Instance.SwitchHeroFromBench(2, 2);
    }
    #endregion

    public Text battleSpeedText;
    public Button battleSpeedButton;
    public GameObject battleSpeedLock;
    /// <summary>
    /// Current multiplier, also written to Time.timeScale, so every deltaTime-based animation here,
    /// the end coroutines included, runs at this speed.
    /// </summary>
    private float battleSpeed = 1.0f;
    public Button autoButton;
    public Button pauseButton;

    public static IngameUIController Instance
    {
        get { return IngameUIController.m_instance; }
    }

    public bool IsBeginGameFinish
    {
        get { return m_isBeginGameFinish; }
    }
    public bool IsTimesUpFinish
    {
        get { return m_isTimesUpFinish; }
    }
    public bool IsGameOverFinish
    {
        get { return m_isGameOverFinish; }
    }
    public bool IsWarningFinish
    {
        get { return m_isWarningFinish; }
    }
    public bool IsWaveInfoFinish
    {
        get { return m_isWaveInfoFinish; }
    }

    // Use this for initialization
    void Awake()
    {
        m_instance = this;
    }
    void OnDestroy()
    {
        m_instance = null;
    }
    void Start()
    {
        // Labels are fetched by content key once, when the component starts.
        this.starTitleText.text = PanelContentExcelManager.GetContentText("Ingame_StarTitle");
        this.pauseResumeText.text = PanelContentExcelManager.GetContentText("Ingame_Resume");
        this.pauseRetireText.text = PanelContentExcelManager.GetContentText("Ingame_Retire");

        // This check can only lock the speed button; nothing here sets it interactable again.
        CheckIsAbleToUseSpeedButton();

        // Auto and pause controls are hidden in CoopFight mode.
        autoButton.gameObject.SetActive(BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.CoopFight);
        pauseButton.gameObject.SetActive(BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.CoopFight);

        this.feverEffect.SetActive(false);
        this.feverRainEffect.SetActive(false);

        // CoopFight always starts at 1x, PVP modes restore the separately saved PVP speed and all
        // other modes the normal one; because SetBattleSpeed also writes and saves, coop's 1x is
        // stored into the normal speed slot.
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
        {
            SetBattleSpeed(1.0f);
        }
        else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP)
        {
            SetBattleSpeed(DataManager.Instance.clientPlayerData.PVPBattleSpeed);
        }
        else
        {
            SetBattleSpeed(DataManager.Instance.clientPlayerData.BattleSpeed);
        }
    }

    /// <summary>
    /// Leaves the button untouched when arriving from the Temp_FakeData scene, when no opening
    /// stage is configured, when player data is missing, or when the current fight is the opening
    /// stage itself; locks it in CoopFight, and otherwise allows it only if the opening stage is
    /// cleared.
    /// </summary>
    private void CheckIsAbleToUseSpeedButton()
    {
        if (BattleContorller.Instance.comeFromScene == SceneName.Temp_FakeData.ToString())
        {
            return;
        }

        bool isAbleToUseSpeedButton = true;
        if (BattleContorller.Instance != null && BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
        {
            isAbleToUseSpeedButton = false;
        }
        else
        {
            if (GameDefinitions.Instance.SPEED_BUTTON_OPEN_STAGE != null)
            {
                string speed_button_open_stage = GameDefinitions.Instance.SPEED_BUTTON_OPEN_STAGE;

                if (BattleContorller.Instance != null && BattleContorller.Instance.normalFightData != null &&
                    BattleContorller.Instance.normalFightData.id == speed_button_open_stage)
                {
                    // Returning here keeps the button usable during the opening stage, even before
                    // that stage has been cleared.
                    return;
                }
                else
                {
                    if (DataManager.Instance != null && DataManager.Instance.GetPlayerData != null)
                    {
                        CampaignStageExcelEntity speed_button_open_entity = CampaignStageExcelManager.Instance.GetDataByID(speed_button_open_stage);
                        StageProgressState processState = DataManager.Instance.GetPlayerData.checkStageProgress(speed_button_open_entity);
                        // Any progress state other than cleared locks the button.
                        isAbleToUseSpeedButton = (processState == StageProgressState.cleared);
                    }
                }
            }
        }

        if (isAbleToUseSpeedButton == false)
        {
            battleSpeedButton.interactable = false;
            battleSpeedLock.SetActive(true);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Order within a frame: clock, wave text, at most one new skill banner, then the passive
        // tip.
        gameClockUpdate();
        gameWaveUpdate();
        chaSkillUpdate();
        tipUpdate();
    }

    /// <summary>
    /// Shows the on-hit passive text of the first enemy that has one, and sends the tip out once no
    /// enemies remain.
    /// </summary>
    private void tipUpdate()
    {
        if (BattleContorller.Instance == null)
        {
            return;
        }

        if (BattleContorller.Instance.BattleEnemyList.Count > 0)
        {
            foreach (BattleUnitController bUC in BattleContorller.Instance.BattleEnemyList)
            {
                if (bUC.Unit.Data.onHitPassive != null && bUC.Unit.Data.onHitPassive.GetString() != string.Empty)
                {
                    // Only the first enemy with a passive is considered; the break runs even while
                    // a tip is up, so another enemy's passive does not replace the shown text.
                    if (!isShowingTip && !tipAnimator.gameObject.activeSelf)
                    {
                        isShowingTip = true;
                        tipText.text = bUC.Unit.Data.onHitPassive.GetString();
                        tipAnimator.gameObject.SetActive(true);
                    }
                    break;
                }
            }
        }
        else
        {
            // The tip object is not deactivated here; the TipOut animation plays on the
            // still-active object.
            if (isShowingTip)
            {
                if (tipText != null)
                    tipText.text = string.Empty;

                tipAnimator.SetTrigger("TipOut");
                isShowingTip = false;
            }

        }
    }

    private void chaSkillUpdate()
    {
        if (chaSkillPrefab != null && waitingShowString.Count > 0)
        {
            DorvimexTuple<BattleUnitController, string> frontElem = waitingShowString.Dequeue();
            ChaSkillController newObj = GameObject.Instantiate(chaSkillPrefab.gameObject).GetComponent<ChaSkillController>();
            newObj.transform.SetParent(this.chaSkillContainer);
            newObj.transform.localPosition = Vector3.zero;
            newObj.transform.localScale = Vector3.one;
            // Player-camp units use group 0 and every other camp group 1, so each side stacks
            // separately.
            int groupId = frontElem.item1.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER ? 0 : 1;
            Sprite picSprite = null;
            // Units without hero data get a null picture.
            if (frontElem.item1.Unit.Data.heroData != null)
            {
                // Icon name is "shero" followed by the hero id, e.g. hero id 12 loads "shero12".
                picSprite = ImageLoader.LoadPlayerIcon("shero" + frontElem.item1.Unit.Data.heroData.heroId);
            }

            newObj.Init(picSprite, frontElem.item2, groupId);

            // The first banner of a group creates its list; later ones first push every shown
            // banner of that group up by chaSkillDeltaY, so the newest sits at the container
            // origin. With the default 2, after three casts the oldest is at y 4, the middle at 2
            // and the newest at 0.
            if (!chaSkillQueueList.ContainsKey(groupId))
            {
                chaSkillQueueList.Add(groupId, new LinkedList<ChaSkillController>());
            }
            else
            {
                foreach (var item in chaSkillQueueList[groupId])
                {
                    item.transform.localPosition += new Vector3(0, chaSkillDeltaY, 0);
                }
            }

            chaSkillQueueList[groupId].AddLast(newObj);
        }
    }

    public void closeAllUI()
    {
        // Deactivating the raycaster's GameObject also hides everything under it in the hierarchy,
        // not just input.
        this.m_rayCaster.gameObject.SetActive(false);
    }

    private void gameClockUpdate()
    {
        // GameTime is shown with at least two integer digits and one decimal, e.g. 9.46 becomes
        // "09.5", and the text turns red at 10 seconds or less, exactly 10 included.
        if (this.m_clock != null)
        {
            m_clock.text = BattleContorller.Instance.GameTime.ToString("00.0");
            if (BattleContorller.Instance.GameTime <= 10.0f)
            {
                m_clock.color = Color.red;
            }
            else
            {
                m_clock.color = Color.white;
            }
        }
    }
    private void gameWaveUpdate()
    {
        // PVP modes hide the wave display's parent object and the element icon every frame and
        // never write the text.
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP ||
            BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP)
        {
            this.m_wave.transform.parent.gameObject.SetActive(false);
            elementIcon.SetActive(false);
            return;
        }

        if (m_wave != null)
        {
            BattleContorller bcInstance = BattleContorller.Instance;
            // A current wave beyond MaxWave shows "???"; otherwise wave 3 of 5 shows "3 / 5".
            if (bcInstance.CurrentWave > bcInstance.MaxWave)
            {
                m_wave.text = "???";
            }
            else
            {
                m_wave.text = bcInstance.CurrentWave.ToString() + " / " + bcInstance.MaxWave.ToString();
            }
        }
    }
    #region
    /// <summary>
    /// Runs two phases of time seconds each: the panel slides from one panel height above its
    /// stored position down to it, then the background darkens from alpha 0 to 0.5. Afterwards it
    /// ends the battle as not won and sets m_isTimesUpFinish; endGameTimesUpInitialize must run
    /// first to set the rest position and zero the counter.
    /// </summary>
    IEnumerator timesUp(float time)
    {
        bool end = false;
        while (!end)
        {
            if (m_timeCounter >= time)
            {
                // Snaps exactly to rest because the last lerp step usually stops short of it, and
                // zeroes the counter for the next phase.
                m_timesUpPanel.position = new Vector3(m_timesUpPanelOrigPos.x, m_timesUpPanelOrigPos.y, m_timesUpPanelOrigPos.z);
                m_timeCounter = 0;
                end = true;
            }
            else
            {
                // The factor (time - counter) / time falls from 1 to 0, so the panel moves from
                // the raised point to rest; with time 2 and counter 0.5 the factor is 0.75 and the
                // panel sits three quarters of its height above rest. The division runs only while
                // counter < time, so a time of zero or less ends the phase on the first frame.
                float panelY = Mathf.Lerp(m_timesUpPanelOrigPos.y, m_timesUpPanelOrigPos.y + m_timesUpPanel.rect.height, (time - m_timeCounter) / time);
                m_timesUpPanel.position = new Vector3(m_timesUpPanelOrigPos.x, panelY, m_timesUpPanelOrigPos.z);
            }

            yield return null;
            // The counter advances after the yield by scaled deltaTime, so at battle speed 1.5 a
            // 2-second phase takes about 1.33 real seconds.
            m_timeCounter += Time.deltaTime;
        }

        end = false;
        while (!end)
        {
            if (m_timeCounter >= time)
            {
                m_timesUpBg.color = new Color(0, 0, 0, 0.5f);
                m_timeCounter = 0;
                end = true;
            }
            else
            {
                // Same falling factor: 1 gives alpha 0 and 0 gives alpha 0.5, so the background
                // fades in.
                float alpha = Mathf.Lerp(0.5f, 0, (time - m_timeCounter) / time);
                m_timesUpBg.color = new Color(0, 0, 0, alpha);
            }

            yield return null;
            m_timeCounter += Time.deltaTime;
        }

        BattleContorller.Instance.onClicked_FinishGame(false);

        m_isTimesUpFinish = true;

        yield return null;
    }

    /// <summary>
    /// Fades the game-over group from alpha 0 to 1 over time seconds, then finishes the battle as
    /// lost and sets m_isGameOverFinish.
    /// </summary>
    IEnumerator gameOver(float time)
    {
        bool end = false;
        while (!end)
        {
            if (m_timeCounter >= time)
            {
                m_gameOver.alpha = 1.0f;
                m_timeCounter = 0;
                end = true;
            }
            else
            {
                // Falling factor makes the alpha rise: with time 1 and counter 0.25 the factor is
                // 0.75 and alpha is 0.25.
                m_gameOver.alpha = Mathf.Lerp(1.0f, 0f, (time - m_timeCounter) / time);
            }

            yield return null;
            m_timeCounter += Time.deltaTime;
        }

        BattleContorller.Instance.onClicked_FinishGame(false);

        m_isGameOverFinish = true;

        yield return null;
    }
    /// <summary>
    /// Same fade as gameOver, applied to the victory group, but it finishes the battle as won;
    /// completion is reported through the same m_isGameOverFinish flag.
    /// </summary>
    IEnumerator victory(float time)
    {
        bool end = false;
        while (!end)
        {
            if (m_timeCounter >= time)
            {
                m_victory.alpha = 1.0f;
                m_timeCounter = 0;
                end = true;
            }
            else
            {
                m_victory.alpha = Mathf.Lerp(1.0f, 0f, (time - m_timeCounter) / time);
            }

            yield return null;
            m_timeCounter += Time.deltaTime;
        }

        BattleContorller.Instance.onClicked_FinishGame(true);

        m_isGameOverFinish = true;

        yield return null;
    }
    #endregion

    #region BeginGame UI
    public void beginGameInitialize(BattleContorller.GameMode gameMode)
    {
        // The raycaster stays disabled until OnBeginGameEnd, so UI clicks are ignored during the
        // entry animation.
        m_rayCaster.enabled = false;

        m_gemPanelOrigPos = m_gemPanel.position;
        // The gem panel is lowered by its own height, and the background panel is placed at that
        // same point, computed from the gem panel rather than from its own position.
        m_gemPanel.position = new Vector3(m_gemPanelOrigPos.x, m_gemPanelOrigPos.y - m_gemPanel.rect.height, m_gemPanelOrigPos.z);
        m_backgroundPanel.position = new Vector3(m_gemPanelOrigPos.x, m_gemPanelOrigPos.y - m_gemPanel.rect.height, m_gemPanelOrigPos.z);

        m_uiPanelUpOrigPos = m_uiPanelUp.position;
        // The top panel is raised by its own height.
        m_uiPanelUp.position = new Vector3(m_uiPanelUpOrigPos.x, m_uiPanelUpOrigPos.y + m_uiPanelUp.rect.height, m_uiPanelUpOrigPos.z);

        m_timeCounter = 0;
        m_isBeginGameFinish = false;

        // Hidden by default; only the NormalFight, InfinityTest and GuildDungeon branch can show
        // it.
        tutorialButton.SetActive(false);

        if (gameMode == BattleContorller.GameMode.NormalFight || gameMode == BattleContorller.GameMode.InfinityTest || gameMode == BattleContorller.GameMode.FarQuest ||
            gameMode == BattleContorller.GameMode.GuildDungeon)
        {
            m_gemPanel.gameObject.SetActive(true);
            if (m_stageName!=null)
            {
                switch (gameMode)
                {
                    case BattleContorller.GameMode.InfinityTest:
                    case BattleContorller.GameMode.NormalFight:
                    case BattleContorller.GameMode.GuildDungeon:
                        if (BattleContorller.Instance.normalFightData != null)
                        {
                            m_stageName.text = BattleContorller.Instance.normalFightData.stageData.getName;
                            m_chapterSprite.gameObject.SetActive(true);
                            m_chapterSprite.sprite = ImageLoader.LoadOtherPic(BattleContorller.Instance.normalFightData.chapterData.picture);
                            m_stageStart.gameObject.SetActive(true);

                            // Shown only for the configured episode when both chapter id and stage
                            // id are at or below the configured limits. With limits chapter 1 and
                            // stage 3, chapter 1 stage 2 shows it, while chapter 2 stage 1 does
                            // not.
                            if (BattleContorller.Instance.normalFightData.episodeId == GameDefinitions.Instance.INGAME_TUTORIAL_BUTTON_EPISODE)
                            {
                                if (BattleContorller.Instance.normalFightData.chapterData.chapterId <= GameDefinitions.Instance.INGAME_TUTORIAL_BUTTON_CHAPTER &&
                                    BattleContorller.Instance.normalFightData.stageData.stageId <= GameDefinitions.Instance.INGAME_TUTORIAL_BUTTON_STAGE)
                                {
                                    tutorialButton.SetActive(true);
                                }
                                else
                                {
                                    tutorialButton.SetActive(false);
                                }
                            }
                            else
                            {
                                tutorialButton.SetActive(false);
                            }
                        }
                        else
                        {
                            // Without fight data, the name, chapter picture and stage-start
                            // animator are all hidden.
                            m_stageName.gameObject.SetActive(false);
                            m_chapterSprite.gameObject.SetActive(false);
                            m_stageStart.gameObject.SetActive(false);
                        }
                        break;

                    case BattleContorller.GameMode.FarQuest:
                        // The name is the localized FarQuest label followed directly by the
                        // progress value; the chapter picture is loaded but kept hidden.
                        m_stageName.text = PanelContentExcelManager.GetContentText("FarQuest") + BattleContorller.Instance.farQuestFightData.farQuestProgress;
                        m_chapterSprite.gameObject.SetActive(false);
                        m_chapterSprite.sprite = ImageLoader.LoadOtherPic("chapterPic3");
                        m_stageStart.gameObject.SetActive(true);
                        break;
                }

                // A picture that failed to load hides the chapter image in every mode of this
                // branch.
                if (m_chapterSprite.sprite == null)
                {
                    m_chapterSprite.gameObject.SetActive(false);
                }
            }
        }
        else if (gameMode == BattleContorller.GameMode.PVP || gameMode == BattleContorller.GameMode.SummitPVP)
        {
            // PVP modes hide the gem panel; any other mode leaves it as set in the scene.
            m_gemPanel.gameObject.SetActive(false);
        }
    }

    public void startBeginGame(float time)
    {
        EndStateBehavior esb = ingameUIAnimator.GetBehaviour<EndStateBehavior>();
        // Assignment replaces any callback set earlier on this behaviour, so OnBeginGameEnd is the
        // one that runs when the Enter animation reaches its end state.
        esb.m_onEnd = OnBeginGameEnd;
        ingameUIAnimator.SetTrigger("Enter");
    }

    /// <summary>
    /// 全力是指发动技能，然后集气消失前的倒数过程
    /// </summary>
    public void StartFeverCountDown()
    {
        // Turns on the fever effect and the start effect; the start effect's end callback hides it
        // and notifies the energy bar, while the rain effect waits for RealFeverStart.
        this.feverEffect.SetActive(true);
        this.feverStartEffect.gameObject.SetActive(true);
        this.feverStartEffect.GetBehaviour<EndStateBehavior>().m_onEnd = OnFeverStartEffectEnd;
    }

    /// <summary>
    /// 停止全力的UI展示
    /// </summary>
    public void EndFever()
    {
        // Clears both fever effects; the start effect is left to its own end callback.
        ingameUIAnimator.SetTrigger("FeverEnd");
        this.feverEffect.SetActive(false);
        this.feverRainEffect.SetActive(false);
    }

    /// <summary>
    /// 当集气最终到达100时
    /// 开始展示全力的UI变化
    /// </summary>
    public void RealFeverStart()
    {
        ingameUIAnimator.SetTrigger("Fever");
        this.feverRainEffect.SetActive(true);
    }

    void OnFeverStartEffectEnd()
    {
        this.feverStartEffect.gameObject.SetActive(false);
        // Hands control back to the energy bar once the start animation has played.
        EnergyBarController.Instance.OnFeverStartAnimationEnd();
    }
    /// <summary>
    /// 将集气条变成摇晃着的样子。
    /// </summary>
    public void ReadyToFever()
    {
        ingameUIAnimator.SetTrigger("ReadyToFever");
    }

    public void UIExit()
    {
        ingameUIAnimator.SetTrigger("Exit");
    }
    public void UIReEnter()
    {
        ingameUIAnimator.SetTrigger("ReEnter");
    }

    /// <summary>
    /// End callback of the entry animation: marks the begin sequence done, re-enables input and
    /// zeroes the shared counter for later sequences.
    /// </summary>
    void OnBeginGameEnd()
    {
        m_isBeginGameFinish = true;
        m_rayCaster.enabled = true;

        m_timeCounter = 0;
    }
    #endregion

    #region EndGame UI
    /// <summary>
    /// Call before startTimesUp: shows the panel, records its rest position, lifts it one height
    /// above, clears the background to transparent, and resets counter and flag.
    /// </summary>
    public void endGameTimesUpInitialize()
    {
        m_timesUpPanel.gameObject.SetActive(true);
        m_timesUpPanelOrigPos = m_timesUpPanel.position;
        m_timesUpPanel.position = new Vector3(m_timesUpPanelOrigPos.x, m_timesUpPanelOrigPos.y + m_timesUpPanel.rect.height, m_timesUpPanelOrigPos.z);

        m_timesUpBg.color = new Color(0, 0, 0, 0);

        m_timeCounter = 0;
        m_isTimesUpFinish = false;
    }

    public void endGameTimesUpReset()
    {
        // Only hides the panel; position and colour stay as the coroutine left them.
        m_timesUpPanel.gameObject.SetActive(false);
    }

    public void startTimesUp(float time)
    {
        StartCoroutine(timesUp(time));
    }

    /// <summary>
    /// Call before startGameOver: the group starts fully transparent so the coroutine can fade it
    /// in.
    /// </summary>
    public void endGameOverInitialize()
    {
        m_gameOver.gameObject.SetActive(true);

        m_gameOver.alpha = 0;

        m_timeCounter = 0;
        m_isGameOverFinish = false;
    }
    public void endGameOverReset()
    {
        m_gameOver.gameObject.SetActive(false);
    }
    public void startGameOver(float time)
    {
        StartCoroutine(gameOver(time));
    }

    public void endVictoryInitialize()
    {
        m_victory.gameObject.SetActive(true);

        m_victory.alpha = 0;

        m_timeCounter = 0;
        // Clears m_isGameOverFinish, the flag that victory sets when it ends.
        m_isGameOverFinish = false;
    }
    public void endVictoryReset()
    {
        m_victory.gameObject.SetActive(false);
    }
    public void startVictory(float time)
    {
        StartCoroutine(victory(time));
    }
    #endregion

    /// <summary>
    /// All three warning starts clear the shared warning flag and the game-over flag, then show
    /// their own animator, whose end callback hides it and sets the warning flag again.
    /// </summary>
    public void startWarning()
    {
        m_isWarningFinish = false;
        m_isGameOverFinish = false;

        m_warningPanel.gameObject.SetActive(true);
        m_warningPanel.GetBehaviour <EndStateBehavior>().m_onEnd = OnWarningFinish;
    }

    public void OnWarningFinish()
    {
        m_warningPanel.gameObject.SetActive(false);
        m_isWarningFinish = true;
    }

    public void startRaidWarning()
    {
        m_isWarningFinish = false;
        m_isGameOverFinish = false;

        m_raidWarningPanel.gameObject.SetActive(true);
        m_raidWarningPanel.GetBehaviour<EndStateBehavior>().m_onEnd = OnRaidWarningFinish;
    }

    public void startBigWarning()
    {
        m_isWarningFinish = false;
        m_isGameOverFinish = false;

        m_bigWarningPanel.gameObject.SetActive(true);
        m_bigWarningPanel.GetBehaviour<EndStateBehavior>().m_onEnd = OnBigWarningFinish;
    }

    public void OnRaidWarningFinish()
    {
        m_raidWarningPanel.gameObject.SetActive(false);
        m_isWarningFinish = true;
    }

    public void OnBigWarningFinish()
    {
        m_bigWarningPanel.gameObject.SetActive(false);
        m_isWarningFinish = true;
    }

    #region
    public void StartWaveInfo()
    {
        // PVP modes skip the wave banner and report it finished at once, so a caller waiting on
        // IsWaveInfoFinish proceeds.
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP ||
            BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP)
        {
            m_isWaveInfoFinish = true;
            return;
        }

        m_isWaveInfoFinish = false;
        // Same text rule as the top wave counter: "???" past MaxWave, otherwise e.g. "2 / 4".
        if (BattleContorller.Instance.CurrentWave > BattleContorller.Instance.MaxWave)
        {
            m_waveInfoText.text = "???";
        }
        else
        {
            m_waveInfoText.text = BattleContorller.Instance.CurrentWave.ToString() + " / " + BattleContorller.Instance.MaxWave.ToString();
        }

        m_waveInfo.gameObject.SetActive(true);
        this.m_waveInfo.GetBehaviour<EndStateBehavior>().m_onEnd = OnWaveInfoFinish;
    }

    public void OnWaveInfoFinish()
    {
        m_waveInfo.gameObject.SetActive(false);
        m_isWaveInfoFinish = true;
    }
    #endregion


    /// <summary>
    /// Shows or hides the pause panel; on pause it also fills the star panel with the live result
    /// of the stage's three star rules.
    /// </summary>
    public void changePause(bool isPause)
    {
        m_uiPanelPause.gameObject.SetActive(isPause);
        if (isPause)
        {
            // Stars appear only for fights with normal fight data outside GuildDungeon and with
            // stage data; otherwise the star panel is hidden.
            if (BattleContorller.Instance.normalFightData != null && BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.GuildDungeon)
            {
                CampaignStageExcelEntity stageData = BattleContorller.Instance.normalFightData.stageData;

                if (stageData != null)
                {
                    List<DorvimexTuple<bool, string>> starInfoList = new List<DorvimexTuple<bool, string>>();
                    // Each tuple pairs whether the rule is met right now with its display text;
                    // rules 1 to 3 map to list slots 0 to 2.
                    starInfoList.Add(new DorvimexTuple<bool, string>(BattleStarManager.Instance.computeStar(stageData.campaignStarRule1), stageData.campaignStarRule1.getDisplayString));
                    starInfoList.Add(new DorvimexTuple<bool, string>(BattleStarManager.Instance.computeStar(stageData.campaignStarRule2), stageData.campaignStarRule2.getDisplayString));
                    starInfoList.Add(new DorvimexTuple<bool, string>(BattleStarManager.Instance.computeStar(stageData.campaignStarRule3), stageData.campaignStarRule3.getDisplayString));

                    for (int i = 0; i < starInfoList.Count; i++)
                    {
                        this.starImageList[i].sprite = starInfoList[i].item1 ? this.fullStarSprite : this.emptyStarSprite;
                        this.starTextList[i].text = starInfoList[i].item2;
                    }

                    this.starContentObj.SetActive(true);
                }
                else
                {
                    this.starContentObj.SetActive(false);
                }
            }
            else
            {
                this.starContentObj.SetActive(false);
            }
        }
    }


    public void onClickTutorial()
    {
        // The tutorial picture toggles only while the battle has no end state; otherwise the click
        // does nothing.
        if (BattleContorller.Instance.EndState == BattleContorller.EndGameState.NONE)
        {
            if (tutorialPicture.activeSelf)
            {
                tutorialPicture.SetActive(false);
                BattleContorller.Instance.pause(false);
            }
            else
            {
                tutorialPicture.SetActive(true);
                BattleContorller.Instance.pause(false);
            }
        }
    }

    public void unlimitSkillCast(BattleUnitController caster, string skillName)
    {
        // Only queues the cast; chaSkillUpdate builds the banner on a later frame, at most one per
        // frame.
        waitingShowString.Enqueue(new DorvimexTuple<BattleUnitController, string>(caster, skillName));
    }

    public void RemoveText(ChaSkillController csc)
    {
        // Removing the banner from its group's list means later arrivals no longer shift it; the
        // dictionary indexer throws if the group key was never added.
        chaSkillQueueList[csc.GetGroupID()].Remove(csc);
        Destroy(csc.gameObject);
    }

    /// <summary>
    /// Call by UI button, to change battle speed between 1 and 1.5
    /// </summary>
    public void ChangeBattleSpeed()
    {
        // Steps 1 to 1.5, then 2 exceeds 1.5 and wraps to 1; a saved speed such as 2 goes to 2.5
        // and also wraps to 1.
        battleSpeed += 0.5f;
        if (battleSpeed > 1.5f)
            battleSpeed = 1;

        SetBattleSpeed(battleSpeed);
    }

    /// <summary>
    /// The label shows e.g. "x1.5", the value goes to the PVP slot in PVP modes and to the normal
    /// slot otherwise, the client cache is saved on every call, and Time.timeScale scales deltaTime
    /// for the whole game.
    /// </summary>
    public void SetBattleSpeed(float battleSpeed)
    {
        this.battleSpeed = battleSpeed;
        this.battleSpeedText.text = "x" + battleSpeed.ToString();
        if(BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
        {
        }

        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP ||
            BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP)
        {
            DataManager.Instance.clientPlayerData.PVPBattleSpeed = battleSpeed;
        }
        else
        {
            DataManager.Instance.clientPlayerData.BattleSpeed = battleSpeed;
        }

        DataManager.Instance.saveClientCacheData();
        Time.timeScale = battleSpeed;
    }

    public void ResetBattleSpeed()
    {
        // Speeds up to 3 are kept and anything above drops to 1, then the result is reapplied and
        // saved.
        if (battleSpeed > 3.0f)
            battleSpeed = 1;

        SetBattleSpeed(battleSpeed);
    }

    public GameObject GetBigHPBar()
    {
        // Returns the bar only when it was inactive, activating it; while it is active every call
        // returns null, so only one caller gets it until it is inactive again.
        if (!bigHpBarObj.gameObject.activeSelf)
        {
            bigHpBarObj.gameObject.SetActive(true);
            return bigHpBarObj.gameObject;
        }
        return null;
    }
    public void HideBigHPBar()
    {
        // Only fires the Hide trigger; the object is not deactivated here.
        bigHpBarObj.GetComponent<Animator>().SetTrigger("Hide");
    }
}

/// <summary>
/// 用浮点数保存在屏幕上的位置，可用于排序
/// </summary>
public class PositionFloat : IComparable
{
    /// <summary>
    /// Screen position compared by CompareTo and exposed through Pos.
    /// </summary>
    protected float m_PositionFloat;

    public PositionFloat()
    {

    }

    // 普通方法
    public int CompareTo(object obj)
    {
        if (obj == null)
        {
            // Null sorts before any instance, so this object compares as greater.
            return 1;
        }
        else
        {
            PositionFloat pf = obj as PositionFloat;
            int comparison = m_PositionFloat.CompareTo(pf.Pos);
            // Ties return -1, so the method yields only -1 or 1, never 0.
            if (comparison <= 0)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }

    #region
    public float Pos
    {
        get { return m_PositionFloat; }
        set { m_PositionFloat = value; }
    }
    #endregion
}

/*
 * Runs one battle scene as a singleton MonoBehaviour. Awake reads the game mode and fight data
 * handed over by the previous scene, builds the wave list, sets the time limit and picks the
 * music. Start spawns the heroes (and the enemy team in PVP modes) and begins the intro. Update
 * then steps a small state machine: the intro timer, wave-banner and boss-warning coroutines, and
 * gameUpdate, which spawns wave entries by elapsed time, advances waves and ends the battle on
 * time-out, a team wipe or a cleared stage. Every ending goes through endGameToPhoton, which sends
 * the mode's result request and stores the updated fight data for the next scene. Co-op waits for
 * all room players through custom properties and creates heroes and enemies through buffered RPCs
 * so every client holds the same units in the same list slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Dorvimex.Core;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class BattleContorller : MonoBehaviour
{
	/// <summary>
	/// Awake takes the mode from the scene-loading parameter when one is present and keeps the
	/// inspector value otherwise. Awake, Start, playerHeroInitialize, gameUpdate and
	/// endGameToPhoton all branch on it. SkillTest is the only mode that m_isTest reports, and that
	/// makes Update skip wave and end-game logic.
	/// </summary>
	public enum GameMode
	{
	    SkillTest,
	    InfinityTest,
	    NormalFight,
	    PVP,
	    FarQuest,
	    GuildDungeon,
	    SummitPVP,
	    CoopFight,
	    NestCoopFight,
	    AleaCoopFight,
	    YggdrasilTest,
	}
	
	/// <summary>
	/// Intro steps run by gameBeginUpdate. STEP1 waits 1.5 s (0.5 s in PVP modes). STEP2 waits 1 s,
	/// then moves heroes to the Player layer and starts the begin banner. STEP3 waits for the
	/// banner and starts the wave info. END holds the counters at zero.
	/// </summary>
	public enum BeginState
	{
	    STEP1,
	    STEP2,
	    STEP3,
	    END
	}
	
	/// <summary>
	/// Top-level phase read by Update. BEGIN runs gameBeginUpdate, START runs gameUpdate, WAVEINFO
	/// only follows the camera while startWaveInfo runs, and WARNING does nothing here because
	/// startBossWarning moves the units and the camera itself.
	/// </summary>
	public enum StartGameState
	{
	    BEGIN,
	    START,
	    WAVEINFO,
	    WARNING
	}
	
	/// <summary>
	/// An end coroutine sets BEGIN when it starts and END once its UI sequence is over. Other code
	/// can wait on the change through EndState.
	/// </summary>
	public enum EndGameState
	{
	    NONE,
	    BEGIN,
	    END
	}
	
	/// <summary>
	/// Selects which of the four story ids loaded in Awake playStory shows.
	/// </summary>
	public enum StoryPlayingTime
	{
		Start,
		BeforeLast,
		Finish,
		Lose
	}

	/// <summary>
	/// pauseWithoutUI invokes onTutorialPause right after it stops time.
	/// </summary>
	public delegate void TutorialPauseDelegate();
	public delegate void UltimateCastDelegate();

	#region Game Profile Members

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before this component wakes and
	/// after it is destroyed. Callers must check it.
	/// </summary>
	private static BattleContorller m_instance;

	public static BattleContorller Instance
	{
		get { return m_instance; }
	}

	/// <summary>
	/// The hero and enemy data lists are reached through static calls, so they outlive the scene.
	/// Clearing them here keeps the next battle from starting with this battle's unit data.
	/// </summary>
	void OnDestroy()
	{
	    m_instance = null;
	    EnemyDataList.Clear();
	    HeroDataList.Clear();
	    if (RG_Ingame_BridgeMaster.instance != null)
	    {
	        RG_Ingame_BridgeMaster.instance.Clear();
	    }
    }

	/// <summary>
	/// Only a fallback. Awake overwrites it whenever the scene parameter carries a mode.
	/// </summary>
	public GameMode m_gameMode;
	public string m_tempCharName = string.Empty;    // for testing use, ignore this variable please
	/// <summary>
	/// Number of enemies Start places in SkillTest mode. It is further limited by the length of the
	/// enemy prefab array and by null slots in it.
	/// </summary>
	public int m_testEnemyCount = 1;

	/// <summary>
	/// True only for SkillTest. InfinityTest runs the full wave and end-game logic.
	/// </summary>
	public bool m_isTest
	{
		get
		{
			if (m_gameMode == GameMode.SkillTest) return true;
			else return false;
		}
	}

	public Camera uiMainCamera;
	public CanvasGroup uiCanvasGroup;
    public CanvasGroup storyCanvasGroup;
	public GameObject m_characterContainer;
	public GameObject m_characterSpawner;
	public GameObject m_benchCharacterContainer;
	public GameObject m_enemyContainer;
	public GameObject m_enemySpawner;
	public CameraFollow m_mainCamera;
	public Transform m_ground;
	public Transform m_ground_back;
	public SpriteRenderer m_blackMask;
    public SpriteRenderer m_yellowLightMask;
	public PVPMemberInfoController uiStartingData;
	public SummitPVPMemberInfoController uiStartingSummitData;
	public PVPMemberInfoController uiPVPData;
	public SummitWaveController summitWaveController;

	/// <summary>
	/// Position the ground returns to when the first wave starts and in reStart.
	/// SetGroundInitPosition changes it.
	/// </summary>
	private Vector3 m_groundInitPosition = Vector3.zero;
	/// <summary>
	/// Once true, Update skips gameUpdate and only follows the camera, and pause stops toggling.
	/// gameUpdate sets it when it starts an end coroutine, so the end is triggered only once.
	/// </summary>
	private bool m_isEndGame = false;
	private EndGameState m_endState;
	private StartGameState m_startState;
	private BeginState m_beginState;
	private bool m_isPause;
	
	/// <summary>
	/// Battle time limit in seconds, compared with m_gameTimeCounter. The 99 defaults stay only
	/// when Awake loaded no fight data, as in the test modes.
	/// </summary>
	private float s_waveTime = 99.0f;
	/// <summary>
	/// Wave count without BigBoss waves. It finds the last and second-to-last wave for stories and
	/// the last wave for the Finish story on a win.
	/// </summary>
	private int s_maxWave = 99;
	/// <summary>
	/// Count of every wave in the stage list. A loss plays the Lose story only when m_currentWave
	/// equals this.
	/// </summary>
	private int s_maxWaveIncludeBigBoss = 99;
	/// <summary>
	/// Wave definitions indexed by m_currentWave - 1. Their entries carry isSummon and isSummoning
	/// flags, so this list also records spawn progress and reStart has to clear it.
	/// </summary>
	private List<StageWaveExcelEntity> s_waveEnemy = new List<StageWaveExcelEntity>();
	
	/// <summary>
	/// One-based number of the running wave. waveInitialize increments it before use, so setting it
	/// to N and then calling waveInitialize starts wave N + 1.
	/// </summary>
	private int m_currentWave;
	/// <summary>
	/// Seconds since the current wave began. waveInitialize resets it, and gameUpdate compares it
	/// with each entry's seconds to time spawns.
	/// </summary>
	private float m_waveTimeCounter;
	/// <summary>
	/// Seconds spent in the current BeginState step. It resets on every step change.
	/// </summary>
	private float m_timeCounter;
	/// <summary>
	/// Seconds of battle counted against s_waveTime. GameTime reports the remainder, and the BEGIN
	/// phase keeps it at zero.
	/// </summary>
	private float m_gameTimeCounter;
	/// <summary>
	/// Camera x limits captured in Awake (x holds the minimum, y the maximum). Later waves push
	/// maxXAndY.x forward, and the first wave restores both limits from here.
	/// </summary>
	private Vector2 m_origCameraXRegion = Vector2.one;
	/// <summary>
	/// Currently running black-mask fade. Both mask start methods stop it when m_isMaskFading is
	/// set.
	/// </summary>
	private IEnumerator m_maskFadeOut;
	private bool m_isMaskFading;
	/// <summary>
	/// Stack of active callers for the older mask API. Only the last one has its skill and units on
	/// Super_FX.
	/// </summary>
	private List<MaskCaller> m_maskCallerList = new List<MaskCaller>();
    /// <summary>
    /// Active callers for the newer mask API. After startNewBlackMask, only the newest caller has
    /// isSuperFX set.
    /// </summary>
    private List<NewMaskCaller> m_newMaskCallerList = new List<NewMaskCaller>();

	/// <summary>
	/// Story ids for each StoryPlayingTime. They stay -1 unless stage data supplied them and story
	/// display is enabled.
	/// </summary>
	private int storyStart = -1;
	private int storyBeforeLast = -1;
	private int storyFinish = -1;
	private int storyLose = -1;
	
	private Animator cutInAnimator;
	/// <summary>
	/// startBossWarning sets this when an intro wave holds a boss. endOfCutIn reads it to decide
	/// whether to pan the camera back and drop the cut-in copy.
	/// </summary>
	private bool hasBoss = false;
	/// <summary>
	/// Scene that opened the battle. It decides where onClicked_FinishGame goes, and
	/// endGameToPhoton sends no result at all when it is the tutorial starting scene.
	/// </summary>
	public string comeFromScene = string.Empty;
    /// <summary>
    /// Guards prepareVictoryCampaignRequest, which is called on reaching raid and BigBoss waves and
    /// again at the end. The first call fixes the request and later calls do nothing.
    /// </summary>
    private bool isResponsePrepared;
	/// <summary>
	/// Raid boss HP left when it spawned: its max HP minus the damage recorded earlier. A win
	/// reports all of it as damage dealt.
	/// </summary>
	private long raidBossMaxHP;

	/// <summary>
	/// Display-only boss copy shown during the cut-in. endOfCutIn destroys it.
	/// </summary>
	private GameObject cutInObject;
	/// <summary>
	/// Set by computeIngamePosition to the first alive hero in the lowest IngamePosition group.
	/// getIngamePosByPivot measures distances from it.
	/// </summary>
	private BattleUnitController PlayerSide_Pivot;

	/// <summary>
	/// In CoopFight this field points at the same object as coopFightData, so the raid boss, star
	/// and campaign code shared with NormalFight also runs for co-op.
	/// </summary>
	public NormalFightData normalFightData;
	public CoopFightData coopFightData;
	public ArenaFightData arenaFightData;
	public FarQuestFightData farQuestFightData;
	public SummitPVPFightData summitPvpFightData;

	public SecondInfoController allyIconInfoArea;
	public SecondInfoController pvpAllyIconInfoArea;
	public SecondInfoController pvpEnemyIconInfoArea;

	/// <summary>
	/// Camera offsets chosen by the IngamePosition of the hero the camera follows.
	/// </summary>
	public Vector2 CAMERA_OFFSET_FRONT;
	public Vector2 CAMERA_OFFSET_MIDDLE;
	public Vector2 CAMERA_OFFSET_REAR;

	/// <summary>
	/// One-shot flag. The first wave entry that spawns while it is set clears it and starts
	/// pauseWithoutUI with a 2.5 s delay.
	/// </summary>
	public bool pauseWhenWaveStart;
	public TutorialPauseDelegate onTutorialPause;
	/// <summary>
	/// onUltimateCast is only declared and stored here. Other code assigns and invokes it.
	/// </summary>
	public UltimateCastDelegate onUltimateCast;

	public GameObject fpsObject;
	public Animator chest_normal;
	public Animator chest_adv;
	public GameObject rewardPopup;
	public UI_StoryPopUp storyPopup;

	public bool calculateDPS;
	private float totalDuringTimeForDPSCalculate;
	private float totalDuringTimeToPrintDPS;

	/// <summary>
	/// Set once heroes, skills and gem systems are ready. gameBeginUpdate and FixedUpdate do
	/// nothing before that, which matters in co-op because setup there finishes later in a
	/// coroutine.
	/// </summary>
	private bool isInit;

	/// <summary>
	/// Battle statistics copied into the campaign log object when the result request is built.
	/// StartFever increments FeverCount here, and other code feeds the rest.
	/// </summary>
	public long CubeCount;
	public long FeverCount;
	public long MaxChain;
	public long MaxSingleDamage;
	public long TotalDamage;

	public UnityEngine.UI.Button replaceButton;
	private BattleUnitController storeUnit;

	/// <summary>
	/// Cleared by summitPVPNextFight while it swaps teams, so gameUpdate and the depth sync skip
	/// the half-built roster.
	/// </summary>
	public bool shouldUpdate = true;

	#endregion

	#region Battle Unit Management
	
	/// <summary>
	/// Heroes on the field, minions included. In co-op it is first filled with nulls, one slot per
	/// player, and the RPCs fill the slots, so entries can be null. Most loops check for that.
	/// </summary>
	private List<BattleUnitController> m_charaList = new List<BattleUnitController>();
	/// <summary>
	/// Reserve heroes, filled in InfinityTest. SwitchHeroFromBench swaps them with field heroes.
	/// </summary>
	private List<BattleUnitController> m_benchCharaList = new List<BattleUnitController>();
	/// <summary>
	/// Enemies on the field, dead ones included until battleUnitDestroy removes them.
	/// </summary>
	private List<BattleUnitController> m_enemyList = new List<BattleUnitController>();
	private List<BattleUnitController> m_NonRemoveEnemyList = new List<BattleUnitController>(); // special use. remember not to remove enemy from this list
	
	public List<BattleUnitController> CharaList
	{
		get { return m_charaList; }
	}
	
	public List<BattleUnitController> BenchCharaList
	{
		get{ return m_benchCharaList; }
	}
	
	/// <summary>
	/// The list is rebuilt on each call. Callers that keep it across yields hold a snapshot, and
	/// units that die later stay in it.
	/// </summary>
	public List<BattleUnitController> BattleHeroList
	{
		get	// Get hero who is not dead. Should only be called after some specific timing. (it's expensive)
		{
			List<BattleUnitController> list = new List<BattleUnitController>();
			foreach (BattleUnitController unit in m_charaList)
			{
				if (unit != null && !unit.IsDead)
				{
					list.Add(unit);
				}
			}
			return list;
		}
	}
	
	/// <summary>
	/// Same filter as BattleHeroList, applied to m_enemyList.
	/// </summary>
	public List<BattleUnitController> BattleEnemyList
	{
		get	// Get enemy who is not dead. Should only be called after some specific timing. (it's expensive)
		{
			List<BattleUnitController> list = new List<BattleUnitController>();
			foreach (BattleUnitController unit in m_enemyList)
			{
				if (unit != null && !unit.IsDead)
				{
					list.Add(unit);
				}
			}
			return list;
		}
	}

	/// <summary>
	/// Counts dead heroes too, unlike MostRightHeroUnit. Returns null for an empty list.
	/// </summary>
	public Transform MostRightHero
	{
		get
		{
			Transform right = null;
			float rightX = float.NegativeInfinity;
			
			foreach (BattleUnitController unit in m_charaList)
			{
				if (unit != null && unit.transform.position.x > rightX)
				{
					right = unit.transform;
					rightX = unit.transform.position.x;
				}
			}
			
			return right;
		}
	}

	/// <summary>
	/// Looks at alive enemies only. Returns null when none are alive.
	/// </summary>
	public BattleUnitController MostLeftEnemy
	{
		get
		{
			BattleUnitController left = null;
			float leftX = float.PositiveInfinity;
			
			foreach (BattleUnitController enemy in BattleEnemyList)
			{
				if (enemy.transform.position.x < leftX)
				{
					left = enemy;
					leftX = enemy.transform.position.x;
				}
			}

			return left;
		}
	}

	/// <summary>
	/// Looks at alive heroes only. Returns null when none are alive.
	/// </summary>
	public BattleUnitController MostRightHeroUnit
	{
		get
		{
			BattleUnitController right = null;
			float rightX = float.NegativeInfinity;
			
			foreach (BattleUnitController hero in BattleHeroList)
			{
				if (hero.transform.position.x > rightX)
				{
					right = hero;
					rightX = hero.transform.position.x;
				}
			}
			
			return right;
		}
	}
	#endregion

	#region Text
	
	public UnityEngine.UI.Text dpsText;
	public UnityEngine.UI.Text gemRecoveryBaseText;
	public UnityEngine.UI.Text chainDecreaseSpeedText;

	#endregion

	#region Bridges

    public GemEnergyData allyGemEnergy = new GemEnergyData();
    public GemEnergyData enemyGemEnergy = new GemEnergyData();

	#endregion

	#region Ingame stats calculate

	public float RUN_SPEED_RATIO = 1.0f;
	public float HORIZONTAL_KNOCK_RATIO = 1.0f;
	public float VERTICAL_KNOCK_RATIO = 1.0f;
	public float SPEEDUP_RANGE = 12f;
	public float SPEEDUP_DENOMINATOR = 10f;
	public float ATTACK_SPEED_RATIO = 1.0f;
	public float RANGE_RUNBACK_RATIO = 0.5f;
	public float ALL_MODEL_SIZE = 1.0f;
	public float MINIMUN_DISTANCE_BETWEEN_POSITIONS = 5f;
	public float ATTACK_CHECK_MAXIMUM_RANGE
	{
		get { return 20f; }
	}
	/// <summary>
	/// Inspector list. IngamePositionRangeTable converts it on first access and caches the result,
	/// so later edits to the list are not seen.
	/// </summary>
	public List<IngamePositionRange> IngamePositionRangeList = new List<IngamePositionRange>();
	private Dictionary<IngamePosition, IngamePositionRange> m_IngamePositionRangeTable;
	/// <summary>
	/// When two list entries share a position, only the first one is kept.
	/// </summary>
	public Dictionary<IngamePosition, IngamePositionRange> IngamePositionRangeTable
	{
		get 
		{
			if (m_IngamePositionRangeTable == null)
			{
				m_IngamePositionRangeTable = new Dictionary<IngamePosition, IngamePositionRange>();
				
				foreach (IngamePositionRange ipr in IngamePositionRangeList)
				{
					if (!m_IngamePositionRangeTable.ContainsKey (ipr.ingamePosition))
					{
						m_IngamePositionRangeTable.Add(ipr.ingamePosition, ipr);
					}
				}
			}
			return m_IngamePositionRangeTable; 
		}
	}
	
	#endregion

	#region Monobehavior

	/// <summary>
	/// Prepares everything later setup needs from the parameters the previous scene passed: data
	/// lists, wave list, time limit, stories and music. A mode's data block is skipped unless both
	/// its fight data and the come-from scene were found, and the defaults stay.
	/// </summary>
	void Awake()
	{   
		GameMode gameMode;
		bool hasParam = DataPass.GetParameter<GameMode>(SceneLoadingSystem.INGAME_MODE, out gameMode);

		m_gameMode = !hasParam ? m_gameMode : gameMode;

		m_instance = this;
		// Camera limits are captured before any wave changes them.
		m_origCameraXRegion.x = m_mainCamera.minXAndY.x;
		m_origCameraXRegion.y = m_mainCamera.maxXAndY.x;
	    if (storyPopup != null)
	    {
	        storyPopup.Hide();
	    }

		// Logs a screen view named after the mode when the analytics instance exists.
		if (GoogleAnalyticsV4.instance != null)
		{
			GoogleAnalyticsV4.instance.LogScreen ("InGame_" + m_gameMode.ToString (), DataManager.Instance.GetDimensionDic (), null);
		}

	    // Test modes build 99 waves of random monsters. Each wave has three timed entries: 3 units
	    // at 0 s, 1 at 2 s and 2 at 3 s. All use id -1, level i + 1, and a size that grows 0.2 per
	    // wave up to 5, which wave index 20 reaches.
	    if (m_gameMode == GameMode.SkillTest || m_gameMode == GameMode.InfinityTest)
	    {
            HeroDataList.initialize();
            EnemyDataList.initialize();

	        for (int i = 0; i < s_maxWave; i++)
	        {
	            s_waveEnemy.Add(new StageWaveExcelEntity());
                s_waveEnemy[i].displayWaveType = DisplayWaveType.Wave;
                s_waveEnemy[i].displayWaveCount = i + 1;

                s_waveEnemy[i].stageWaveData = new List<StageWaveEntry>();
                s_waveEnemy[i].stageWaveData.Add(new StageWaveEntry() { eventType = StageWaveEventType.Monster, seconds = 0, count = 3, id = -1, size = Mathf.Min(1.0f + i * 0.2f,5.0f), realLevel = i + 1});
                s_waveEnemy[i].stageWaveData.Add(new StageWaveEntry() { eventType = StageWaveEventType.Monster, seconds = 2, count = 1, id = -1, size = Mathf.Min(1.0f + i * 0.2f,5.0f), realLevel = i + 1 });
                s_waveEnemy[i].stageWaveData.Add(new StageWaveEntry() { eventType = StageWaveEventType.Monster, seconds = 3, count = 2, id = -1, size = Mathf.Min(1.0f + i * 0.2f,5.0f), realLevel = i + 1 });
	        }
	    }
	    else if (m_gameMode == GameMode.NormalFight || m_gameMode == GameMode.GuildDungeon)
	    {
	        bool hasInitializeData = DataPass.GetParameter<NormalFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, out normalFightData);
	        bool hasComeFromData = DataPass.GetParameter<string>(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);
            if (hasInitializeData && hasComeFromData)
            {
                // The second argument is passed as false here. FarQuest passes true, and Summit
                // PVP passes a third argument.
                HeroDataList.initializeWithData(normalFightData.playerHeroTeam, false);
                EnemyDataList.initializeWithData(normalFightData);
                
                s_waveTime = normalFightData.stageData.TimeLimit;

                List<ItemDBEntity> itemList = normalFightData.getDisplayItemList(DataManager.Instance.GetPlayerData);
                foreach (ItemDBEntity rewardItem in itemList)
                {
                    string itemPic = rewardItem.excelData.itemPic;
                    int itemCount = rewardItem.quantity;
                }
                
                // story data
                if (DataManager.Instance.isShowStory)
                {
					storyStart = normalFightData.stageData.storyStart;
					storyBeforeLast = normalFightData.stageData.storyBeforeLast;
					storyFinish = normalFightData.stageData.storyFinish;
					storyLose = normalFightData.stageData.storyLose;
                }

                // Copies the list, so appending the raid boss wave below does not change the
                // stage's own list.
                s_waveEnemy = new List<StageWaveExcelEntity>(normalFightData.stageData.stageWaveList);
                // Example: waves Wave, Wave, Boss, BigBoss give s_maxWave = 3 and
                // s_maxWaveIncludeBigBoss = 4.
                s_maxWave = s_waveEnemy.Count(w => w.displayWaveType != DisplayWaveType.BigBoss);
                s_maxWaveIncludeBigBoss = s_waveEnemy.Count;

				// A raid boss adds one wave after the stage waves. In the RaidBoss episode the
				// list is replaced first, so the boss wave is the only one. Both counts were taken
				// before this, so the raid wave is not in them.
				if (normalFightData.raidBoss != null)
				{
				    if (normalFightData.episodeId == "RaidBoss")
				    {
				        s_waveEnemy = new List<StageWaveExcelEntity>();
                    }
					s_waveEnemy.Add(normalFightData.raidBoss.getBossWaveExcelData());
				}

				if (normalFightData.stageData.BGM != null)
				{
					// The stage's BGM name must match a PlayAudioType member; Enum.Parse throws on
					// an unknown name. Stages without a name use the battle track.
					bgmType = (PlayAudioType) Enum.Parse(typeof(PlayAudioType), normalFightData.stageData.BGM);
				}
				else
				{
					bgmType = PlayAudioType.BGM_Battle;
				}
            }
	    }
	    else if (m_gameMode == GameMode.PVP)
	    {
            bool hasInitializeData = DataPass.GetParameter<ArenaFightData>(SceneLoadingSystem.ARENA_FIGHT_DATA, out arenaFightData);
	        bool hasComeFromData = DataPass.GetParameter<string>(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);
	        if (hasInitializeData && hasComeFromData)
	        {
	            // PVP modes hide the back ground layer.
	            m_ground_back.gameObject.SetActive(false);
	            s_waveTime = GameDefinitions.Instance.ARENA_BATTLE_TIME_LIMIT;
                HeroDataList.initializeWithData(arenaFightData.playerHeroTeam, false);
                // The arena defend team is the whole enemy side. There are no waves, so
                // s_waveEnemy keeps its defaults.
                EnemyDataList.initializeWithData(arenaFightData.enemyData.arenaDefendTeam);
                
                uiStartingData.gameObject.SetActive(true);
                uiStartingData.Init(arenaFightData.enemyData);
                uiPVPData.gameObject.SetActive(true);
                uiPVPData.Init(arenaFightData.enemyData);
            }

			bgmType = PlayAudioType.BGM_Battle;
        }
		else if (m_gameMode == GameMode.FarQuest)
		{
            bool hasInitializeData = DataPass.GetParameter<FarQuestFightData>(SceneLoadingSystem.FARQUEST_FIGHT_DATA, out farQuestFightData);
			bool hasComeFromData = DataPass.GetParameter<string>(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);
			if (hasInitializeData && hasComeFromData)
			{
				HeroDataList.initializeWithData(farQuestFightData.playerHeroTeam, true);
				EnemyDataList.initializeWithData(farQuestFightData);
                
                s_waveTime = GameDefinitions.Instance.FARQUEST_BATTLE_TIME_LIMIT;
			    // FarQuest waves are generated for the quest's monster level. Both wave counts
			    // come from the stage's wave list, because FarQuest has no BigBoss split.
			    s_waveEnemy = farQuestFightData.enemyData.stageExcelEntity.getStageWaveExcelEntityList(farQuestFightData.monsterLevel);
                s_maxWave = farQuestFightData.enemyData.stageExcelEntity.waveExcelEntityList.Count;
                s_maxWaveIncludeBigBoss = s_maxWave;
			}

			bgmType = PlayAudioType.BGM_Battle;
        }
        else if (m_gameMode == GameMode.SummitPVP)
        {
            bool hasInitializeData = DataPass.GetParameter<SummitPVPFightData>(SceneLoadingSystem.SUMMITARENA_FIGHT_DATA, out summitPvpFightData);
            bool hasComeFromData = DataPass.GetParameter<string>(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);
            if (hasInitializeData && hasComeFromData)
            {
                m_ground_back.gameObject.SetActive(false);
                s_waveTime = GameDefinitions.Instance.ARENA_BATTLE_TIME_LIMIT;
                // Summit PVP is a series of rounds. Round 0's teams are loaded here, and
                // summitPVPNextFight loads the later ones. Each enemy gets fresh fight data built
                // from its hero id with 100f and 0.
                HeroDataList.initializeWithData(summitPvpFightData.playerHeroes[0].heroes, false, true);
                Dictionary<HeroDBEntity, SingleHeroFightData> enemyDict = new Dictionary<HeroDBEntity, SingleHeroFightData>();
                foreach (HeroDBEntity hero in summitPvpFightData.enemyHeroes[0].heroes)
                {
                    enemyDict.Add(hero, new SingleHeroFightData(hero.heroId, 100f, 0));
                }
                EnemyDataList.initializeWithData(enemyDict);
                
                uiStartingSummitData.gameObject.SetActive(true);
                // The trailing 1 is the round number shown by the starting screen.
                // summitPVPNextFight passes index + 1 for later rounds.
                uiStartingSummitData.InitForSummit(summitPvpFightData.playerHeroes[0].heroes, summitPvpFightData.enemyHeroes[0].heroes, summitPvpFightData.enemyData, 1);
                uiPVPData.gameObject.SetActive(true);
                uiPVPData.InitForSummit(summitPvpFightData.playerHeroes[0].heroes, summitPvpFightData.enemyHeroes[0].heroes, summitPvpFightData.enemyData);
            }

			bgmType = PlayAudioType.BGM_Battle;
        }
		else if (m_gameMode == GameMode.CoopFight)
		{
			// These room callbacks are removed only in BackToGameHall.
			CoopPhotonManager.Instance.onMasterSwitchCallback += OnMasterSwitch_Callback;
			CoopPhotonManager.Instance.onLeftRoomCallback += OnLeftRoom_Callback;
			CoopPhotonManager.Instance.onOtherLeftRoomCallback += OnOtherLeaveRoom_Callback;
			
			bool hasInitializeData = DataPass.GetParameter<CoopFightData>(SceneLoadingSystem.COOP_FIGHT_DATA, out coopFightData);
			bool hasComeFromData = DataPass.GetParameter<string>(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);
			if (hasInitializeData && hasComeFromData)
			{
				// The same object serves as normalFightData, so raid boss handling, stars and the
				// campaign request follow the NormalFight path.
				normalFightData = coopFightData;
				HeroDataList.initializeWithData(coopFightData.heroList, false, false);
				EnemyDataList.initializeWithData((NormalFightData)coopFightData);
				s_waveTime = coopFightData.stageData.TimeLimit;

				List<ItemDBEntity> itemList = coopFightData.getDisplayItemList(DataManager.Instance.GetPlayerData);
				foreach (ItemDBEntity rewardItem in itemList)
				{
					string itemPic = rewardItem.excelData.itemPic;
					int itemCount = rewardItem.quantity;
				}

				s_waveEnemy = new List<StageWaveExcelEntity>(coopFightData.stageData.stageWaveList);
				s_maxWave = s_waveEnemy.Count(w => w.displayWaveType != DisplayWaveType.BigBoss);
				s_maxWaveIncludeBigBoss = s_waveEnemy.Count;

				if (coopFightData.raidBoss != null)
				{
				    if (coopFightData.episodeId == "RaidBoss")
				    {
				        s_waveEnemy = new List<StageWaveExcelEntity>();
                    }
					s_waveEnemy.Add(coopFightData.raidBoss.getBossWaveExcelData());
				}

				if (coopFightData.stageData.BGM != null)
				{
					bgmType = (PlayAudioType) Enum.Parse(typeof(PlayAudioType), coopFightData.stageData.BGM);
				}
				else
				{
					bgmType = PlayAudioType.BGM_Battle;
				}
			}
		}

		// Plays whatever bgmType holds. Modes without a branch above keep the inspector value.
		if (AudioManager.Instance != null)
		{
            AudioManager.Instance.PlayBGM(bgmType);
		}
	}

	public PlayAudioType bgmType;

	/// <summary>
	/// Builds the battle for the current mode after Awake. Every mode except co-op finishes here by
	/// starting the tutorial, applying gem recovery, toggling pause and setting isInit. Co-op does
	/// the same steps at the end of CoopInit, once all players are present.
	/// </summary>
	void Start()
	{
		BattleStarManager.Instance.clearAllRecords();
		// New enemies start moving again until StartFever sets this.
		forceNewCreateEnemyMoveToNone = false;

		if (m_gameMode == GameMode.SkillTest)
		{
			StartCoroutine(delayInitSkill());
			GameObject prefab = GameplayPrefabHandler.getCharacterPrefab(m_tempCharName);
			// SkillTest builds one hero from m_tempCharName with fixed stats and the normal attack
			// prefab, then puts it under manual control.
			BattleUnitData heroData = new BattleUnitData(1, m_tempCharName, 5000, 100f, 50f, 0.66f, new int[] { 1, 2 }, new string[] { OSkillController.Instance.normalAttackPrefabName });
			if (prefab != null)
			{
				createHero(prefab, heroData, 0);
				m_charaList[0].m_mode = BattleUnitController.AIMode.Manual;
			}

			for (int i = 0; i < m_testEnemyCount; i++)
			{
				// The i-th enemy prefab uses the i-th entry of the enemy data table. Enemies stand
				// 3 units apart and do not move.
				if (GameplayPrefabHandler.Instance.m_enemyPrefabs.Length > i && GameplayPrefabHandler.Instance.m_enemyPrefabs[i] != null)
				{
					createEnemy(GameplayPrefabHandler.Instance.m_enemyPrefabs[i].model, EnemyDataList.DataTable.Values.ToList()[i], Vector3.zero + new Vector3(3 * i, 0, 0));
					m_enemyList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
				}
			}

			if (m_charaList.Count > 0)
			{
				// The camera follows the last hero created, with the offset for its position.
				m_mainCamera.player = m_charaList.Last().transform;
				switch(m_charaList.Last().Unit.Data.ingamePos)
				{
					case IngamePosition.Front:
						m_mainCamera.playerOffset = CAMERA_OFFSET_FRONT;
						break;
					case IngamePosition.Middle:
						m_mainCamera.playerOffset = CAMERA_OFFSET_MIDDLE;
						break;
					case IngamePosition.Rear:
						m_mainCamera.playerOffset = CAMERA_OFFSET_REAR;
						break;
				}
				m_mainCamera.TrackPlayer();
			}

			if (IngameUIController.Instance != null)
			{
				IngameUIController.Instance.closeAllUI();
			}
		}
		else if (m_gameMode == GameMode.InfinityTest || m_gameMode == GameMode.NormalFight || m_gameMode == GameMode.GuildDungeon)
		{
			StartCoroutine(delayInitSkill());
			// Uses the stage background when fight data exists, otherwise the default background.
			if (BackgroundManager.Instance != null && normalFightData != null)
			{
				BackgroundManager.Instance.Init(normalFightData.stageData.backgroundId);
			}
			else
			{
				BackgroundManager.Instance.Init();
			}

			// Heroes must exist before startGameBegin, which moves them to the FX layer, and
			// before waveInitialize, which reads m_charaList for the camera.
			playerHeroInitialize();
			m_isEndGame = false;
			m_gameTimeCounter = 0;
			startGameBegin();

			// A guild dungeon resumes from a saved wave. With fightStartWave = 3, waveInitialize
			// raises m_currentWave to 4, and because that is above 1 the camera-reset branch is
			// skipped.
			if (m_gameMode == GameMode.GuildDungeon)
			{
				m_currentWave = DataManager.Instance.fightStartWave;
			}
			else
			{
				m_currentWave = 0;
			}
			waveInitialize();

			// The gem board and its bridges start only after the heroes exist, since the bridge
			// reads them.
			if (ReGemController.Instance != null)
			{
				RG_Ingame_BridgeMaster.instance.init();
				RG_Ingame_BattleToGemBridge.Instance.initReGemController();
			}
			if (ReGem_AIController.Instance != null)
			{
				ReGem_AIController.Instance.init();
			}
			// More heroes than HEROES_PER_TEAM means playerHeroInitialize appended a friend hero
			// at the end. That last hero goes to the friend ultimate controller, otherwise null.
			if (FriendUltimateController.Instance != null)
			{
				if (m_charaList.Count > GameDefinitions.Instance.HEROES_PER_TEAM)
				{
					FriendUltimateController.Instance.init(m_charaList.Last());
				}
				else
				{
					FriendUltimateController.Instance.init(null);
				}
			}
		}
		else if (m_gameMode == GameMode.PVP)
		{
			StartCoroutine(delayInitSkill());
			if (BackgroundManager.Instance != null)
			{
				BackgroundManager.Instance.Init(801);
			}

			playerHeroInitialize();
			enemyHeroInitializeForPVP();
			m_isEndGame = false;
			m_gameTimeCounter = 0;
			startGameBegin();
			// PVP has no waves, so waveInitialize is not called. checkStartGame(0) fires EveryWave
			// passives once with wave 0, in addition to the Opening passives that startGameBegin
			// fires.
			StartCoroutine(checkStartGame(0));
			RG_Ingame_BattleToGemBridge.Instance.initPVP_ReGemController();
			PVPAutoSkillController.Instance.Initialize(CharaList, m_enemyList);
		}
		else if (m_gameMode == GameMode.FarQuest)
		{
			StartCoroutine(delayInitSkill());
			if (BackgroundManager.Instance != null)
			{
				BackgroundManager.Instance.Init(702);
			}

			playerHeroInitialize();
			m_isEndGame = false;
			m_gameTimeCounter = 0;
			startGameBegin();
			// The saved FarQuest wave is raised by one in waveInitialize. endGameToPhoton stores
			// m_currentWave - 1, so a rerun starts at the wave that was in progress.
			m_currentWave = farQuestFightData.farQuestStartWave;
			waveInitialize();

			if (ReGemController.Instance != null)
			{
				RG_Ingame_BridgeMaster.instance.init();
				RG_Ingame_BattleToGemBridge.Instance.initReGemController();
			}
			if (ReGem_AIController.Instance != null)
			{
				ReGem_AIController.Instance.init();
			}
			if (FriendUltimateController.Instance != null)
			{
				if (m_charaList.Count > GameDefinitions.Instance.HEROES_PER_TEAM)
				{
					FriendUltimateController.Instance.init(m_charaList.Last());
				}
				else
				{
					FriendUltimateController.Instance.init(null);
				}
			}
		}
		else if (m_gameMode == GameMode.SummitPVP)
		{
			StartCoroutine(delayInitSkill());
			if (BackgroundManager.Instance != null)
			{
				BackgroundManager.Instance.Init(802);
			}

			// The round tracker is reset and shown before any unit exists.
			summitWaveController.Init();
			summitWaveController.gameObject.SetActive(true);
			playerHeroInitialize();
			enemyHeroInitializeForPVP();
			m_isEndGame = false;
			m_gameTimeCounter = 0;
			startGameBegin();
			StartCoroutine(checkStartGame(0));
			RG_Ingame_BattleToGemBridge.Instance.initPVP_ReGemController();
			PVPAutoSkillController.Instance.Initialize(CharaList, m_enemyList);
		}
		else if (m_gameMode == GameMode.CoopFight)
		{
			// Co-op setup runs on a separate coroutine runner and sets isInit itself when it is
			// done.
			CoroutineRunner.Instance.StartCoroutine(CoopInit());
		}

		if (m_gameMode != GameMode.CoopFight)
		{
			if (NewBattleTutorialController.Instance != null)
			{
				NewBattleTutorialController.Instance.Init();
			}
			// Adding 0 writes the stored gem recovery value into the first hero and refreshes the
			// label.
			ChangeUnitGemRecoverySpeed(0f);
			// pause toggles its state, and m_isPause starts false, so this call stops time without
			// showing the pause UI. Time stays stopped until the next toggle, such as the one in
			// playStory.
			pause(false);
			isInit = true;
		}
	}

	/// <summary>
	/// Waits two frames, then initializes the skill controller and the target pool, so units
	/// instantiated during Start have existed for a frame first. In co-op the skill controller's
	/// own coroutine finishes before the pool starts.
	/// </summary>
	public IEnumerator delayInitSkill()
	{
		yield return null;
		yield return null;
		if (m_gameMode != GameMode.CoopFight)
		{
			OSkillController.Instance.init();
			TargetObjectPoolController.Instance.init();
		}
		else
		{
			yield return StartCoroutine(OSkillController.Instance.initForCoop());
			TargetObjectPoolController.Instance.init();
		}
	}

	/// <summary>
	/// Instantiates the hero side for the current mode from HeroDataList, then wires the ally icon
	/// bar and gem energy to CharaList and applies passives. Spawn order comes from the inverse
	/// hero-sequence sort: each hero's index there times -6 is its x offset from the spawner.
	/// </summary>
	private void playerHeroInitialize()
	{
		if (m_gameMode == GameMode.InfinityTest)
		{
			// The first three entries go to the field and entries 3 to 5 to the bench, so the list
			// must hold at least six.
			for (int i = 0; i < 3; i++)
			{
				createHero(GameplayPrefabHandler.getCharacterPrefab(HeroDataList.List[i].m_name), HeroDataList.List[i], 0);
			}
			for (int i = 3; i < 6; i++)
			{
				createBenchHero(GameplayPrefabHandler.getCharacterPrefab(HeroDataList.List[i].m_name), HeroDataList.List[i]);
			}
			allyIconInfoArea.init(CharaList, null, false);
			allyGemEnergy.setUnits(CharaList);
		}
		else if (m_gameMode == GameMode.NormalFight || m_gameMode == GameMode.GuildDungeon)
		{
			BattleUnitController friendHero = null;
			List<HeroDBEntity> sortedHeroList = new List<HeroDBEntity>(HeroDataList.List.Select(x => x.heroData));
			sortedHeroList.Sort(HeroDBEntity.HeroSequenceSortInverse);
			foreach (BattleUnitData data in HeroDataList.List)
			{
				GameObject prefab = GameplayPrefabHandler.getCharacterPrefab(data.m_prefabName);
				if (prefab != null)
				{
					// Example: if the sorted order is B, A, C, then A has order 1 and spawns 6
					// units behind the spawner.
					BattleUnitController unit = createHero(prefab, data, sortedHeroList.IndexOf(data.heroData));
					if (data.fightData.isFriendCharater)
					{
						friendHero = unit;
					}
				}
			}
			// createHero does not list friend heroes. Adding the friend here, after the loop, puts
			// it last, which is the slot Start hands to the friend ultimate controller.
			if (friendHero != null)
			{
				m_charaList.Add(friendHero);
			}
			allyIconInfoArea.init(CharaList, null, false);
			allyGemEnergy.setUnits(CharaList);
		}
		else if (m_gameMode == GameMode.PVP || m_gameMode == GameMode.SummitPVP)
		{
			List<HeroDBEntity> sortedHeroList = new List<HeroDBEntity>(HeroDataList.List.Select(x => x.heroData));
			sortedHeroList.Sort(HeroDBEntity.HeroSequenceSortInverse);
			foreach (BattleUnitData data in HeroDataList.List)
			{
				GameObject prefab = GameplayPrefabHandler.getCharacterPrefab(data.m_prefabName);
				if (prefab != null)
				{
					createHero(prefab, data, sortedHeroList.IndexOf(data.heroData));
				}
			}
			// PVP uses its own ally icon area and hides the normal one.
			allyIconInfoArea.gameObject.SetActive(false);
			pvpAllyIconInfoArea.gameObject.SetActive(true);
			pvpAllyIconInfoArea.init(CharaList, null, false);
			allyGemEnergy.setUnits(CharaList);
		}
		else if (m_gameMode == GameMode.FarQuest)
		{
			List<HeroDBEntity> sortedHeroList = new List<HeroDBEntity>(HeroDataList.List.Select(x => x.heroData));
			sortedHeroList.Sort(HeroDBEntity.HeroSequenceSortInverse);
			foreach (BattleUnitData data in HeroDataList.List)
			{
				GameObject prefab = GameplayPrefabHandler.getCharacterPrefab(data.m_prefabName);
				if (prefab != null)
				{
					createHero(prefab, data, sortedHeroList.IndexOf(data.heroData));
				}
			}
			allyIconInfoArea.init(CharaList, null, false);
			allyGemEnergy.setUnits(CharaList);
		}

		// Passives run after the whole roster exists, so effects that read teammates see everyone.
		PassiveHeroSkillController.applyPassive(m_charaList, true, true);
		if (FeverUIController.Instance != null)
		{
			FeverUIController.Instance.RenewCharacterData();
		}
	}

	/// <summary>
	/// Marks this player as in battle, then polls every 0.1 s until every room player carries the
	/// flag, so no client builds units before the others reach the scene. After that it builds
	/// heroes, skills and gem systems and starts wave 1.
	/// </summary>
	private IEnumerator CoopInit()
	{
		List<PhotonPlayer> playerWithOrder = new List<PhotonPlayer>();
		ExitGames.Client.Photon.Hashtable battleProperties = new ExitGames.Client.Photon.Hashtable();
		battleProperties.Add("isInBattle", true);
		PhotonNetwork.player.SetCustomProperties(battleProperties);

		while (true)
		{
			bool hasAllReady = true;
			PhotonPlayer[] players = CoopPhotonManager.Instance.GetPlayersInRoom();
			foreach (PhotonPlayer player in players)
			{
				// A player without the key counts as not ready.
				if (!player.CustomProperties.ContainsKey("isInBattle") || !(bool)player.CustomProperties["isInBattle"])
				{
					hasAllReady = false;
				}
			}

			if (hasAllReady)
			{
				// The integer under key o fixes the order. The integer under key pk of every other
				// player goes into coopPlayerList for the campaign request.
				playerWithOrder = players.OrderBy(p => (int)p.CustomProperties["o"]).ToList();
				foreach (PhotonPlayer orderedPlayer in playerWithOrder)
				{
					int playerKey = (int)orderedPlayer.CustomProperties["pk"];
					if (playerKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
					{
						coopPlayerList.Add(playerKey);
					}
				}
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}

		// This client's position in the ordered list. It selects both this player's hero in
		// coopFightData.heroList and the m_charaList slot that hero fills.
		coopIndex = playerWithOrder.IndexOf(PhotonNetwork.player);

		// Uses the stage background when co-op data exists, otherwise the default background.
		if (BackgroundManager.Instance != null && coopFightData != null)
		{
			BackgroundManager.Instance.Init(coopFightData.stageData.backgroundId);
		}
		else
		{
			BackgroundManager.Instance.Init();
		}

		// Every player's hero must exist before skills initialize and before the first wave
		// starts.
		yield return StartCoroutine(playerHeroInitializeForCoop());
		yield return StartCoroutine(delayInitSkill());

		if (ReGemController.Instance != null)
		{
			RG_Ingame_BridgeMaster.instance.init();
			RG_Ingame_BattleToGemBridge.Instance.initReGemController();
		}
		if (CoopEmoteStampUIController.Instance != null)
		{
			CoopEmoteStampUIController.Instance.Init();
		}
		if (ReGem_AIController.Instance != null)
		{
			ReGem_AIController.Instance.init();
		}

		m_isEndGame = false;
		m_gameTimeCounter = 0;
		startGameBegin();
		m_currentWave = 0;
		waveInitialize();

		if (FriendUltimateController.Instance != null)
		{
			if (m_charaList.Count > GameDefinitions.Instance.HEROES_PER_TEAM)
			{
				FriendUltimateController.Instance.init(m_charaList.Last());
			}
			else
			{
				FriendUltimateController.Instance.init(null);
			}
		}

		ChangeUnitGemRecoverySpeed(0f);
		pause(false);
		isInit = true;
	}

	/// <summary>
	/// Each client creates only its own hero, through a buffered RPC that every client runs. It
	/// then waits until the number of non-null slots in CharaList reaches the player count, and
	/// only after that fills the icons and gem energy and applies passives.
	/// </summary>
	private IEnumerator playerHeroInitializeForCoop()
	{
		List<string> playerNameList = new List<string>();
		List<PhotonPlayer> playerList = PhotonNetwork.playerList.OrderBy(p => (int)p.CustomProperties["o"]).ToList();

		// Fills one null slot per player, so createPunHero can assign by index in any arrival
		// order.
		if (m_charaList == null || m_charaList.Count == 0)
		{
			m_charaList = new List<BattleUnitController>();
			for (int i = 0; i < playerList.Count; i++)
			{
				m_charaList.Add(null);
			}
		}

		for (int i = 0; i < playerList.Count; i++)
		{
			playerNameList.Add(playerList[i].NickName);
		}

		// The owner allocates the view id and passes it in the RPC, so every copy of this hero
		// shares one PhotonView id.
		int viewId = PhotonNetwork.AllocateViewID();
		List<HeroDBEntity> sortedList = new List<HeroDBEntity>(coopFightData.heroList);
		sortedList.Sort(HeroDBEntity.HeroSequenceSortInverse);
		// The last argument is the hero's rank in the inverse sequence sort of all co-op heroes.
		// Every client therefore computes the same x offset for it.
		GetComponent<PhotonView>().RPC("createPunHero", PhotonTargets.AllBufferedViaServer, PhotonNetwork.player, coopIndex, viewId, sortedList.IndexOf(coopFightData.heroList[coopIndex]));

		// If the room size changes while waiting, the target count follows the new player list.
		while (playerList.Count > CharaList.Count(c => c != null))
		{
			List<PhotonPlayer> newPlayerList = PhotonNetwork.playerList.OrderBy(p => (int)p.CustomProperties["o"]).ToList();
			if (playerList == null || playerList.Count != newPlayerList.Count)
			{
				playerList = newPlayerList;
			}
			yield return new WaitForSeconds(0.1f);
		}

		// Names come from the player list taken at the start, in the same order as the hero slots.
		allyIconInfoArea.init(CharaList, playerNameList, true);
		allyGemEnergy.setUnits(CharaList);
		yield return null;

		PassiveHeroSkillController.applyPassive(m_charaList, true, false);
		if (FeverUIController.Instance != null)
		{
			FeverUIController.Instance.RenewCharacterData();
		}
	}

	/// <summary>
	/// Places the enemy team 6 units apart to the right of the enemy spawner, in the order of the
	/// enemy data table. index advances only for prefabs that were found, so a missing prefab
	/// leaves no gap.
	/// </summary>
	private void enemyHeroInitializeForPVP()
	{
		if (m_gameMode == GameMode.PVP || m_gameMode == GameMode.SummitPVP)
		{
			int index = 0;
			foreach (BattleUnitData data in EnemyDataList.DataTable.Values)
			{
				GameObject prefab = GameplayPrefabHandler.getCharacterPrefab(data.m_prefabName);
				if (prefab != null)
				{
					createEnemy(prefab, data, index * new Vector3(6, 0, 0));
					index++;
				}
			}

			pvpEnemyIconInfoArea.gameObject.SetActive(true);
			// Icons and gem energy use the list that never drops dead enemies, so their slots stay
			// fixed for the whole fight.
			pvpEnemyIconInfoArea.init(m_NonRemoveEnemyList, null, false);
			enemyGemEnergy.setUnits(m_NonRemoveEnemyList);
			PassiveHeroSkillController.applyPassive(m_enemyList, true, true);
		}
	}

    /// <summary>
    /// While paused nothing runs, not even HP bar placement or layer ordering. SkillTest only
    /// follows the camera; the other modes also keep the ground under the camera and drive the
    /// phase machine.
    /// </summary>
    void Update()
    {
        if (m_isPause)
        {
            return;
        }
        
		battleUnitFieldBarUpdate();

	    UpdateCharacterLayer();
        
		if (m_isTest)
		{
			cameraFollowUpdate();
			return;
		}

	    // The ground's x follows the camera every frame, so it never scrolls out of view.
	    m_ground.transform.position = new Vector3(m_mainCamera.transform.position.x, m_ground.transform.position.y, m_ground.transform.position.z);

        if (!m_isEndGame)
        {
            // Synchronize to update ally panel skill/gem energy with unit update
            allyGemEnergy.syncUpdate(Time.deltaTime);
            enemyGemEnergy.syncUpdate(Time.deltaTime);

			if (m_startState == StartGameState.BEGIN)
			{
				gameBeginUpdate();
			} 
			else if (m_startState == StartGameState.START)
            {
            	// Pressing Z starts charaSkillFocus on the first hero.
            	if (Input.GetKeyDown (KeyCode.Z))   // enable to test skill use
            	{
                	StartCoroutine(charaSkillFocus(m_charaList[0]));
            	}
				gameUpdate();
			}
			else if (m_startState == StartGameState.WAVEINFO)
			{
				cameraFollowUpdate();
			}
			else if (m_startState == StartGameState.WARNING)
			{
			}
		}
		else
		{
			cameraFollowUpdate();
		}
    }

    /// <summary>
    /// Spreads units in depth on physics ticks, but only after setup is complete and not while a
    /// Summit round is being swapped.
    /// </summary>
    private void FixedUpdate()
    {
        if (shouldUpdate && isInit)
        {
			SyncCharZ(BattleHeroList);
			SyncCharZ(BattleEnemyList);
        }
    }

	/// <summary>
	/// Runs at 0.2 time scale. WaitForSeconds counts scaled time, so slow(1) lasts about 5 real
	/// seconds before the scale returns to 1.
	/// </summary>
	IEnumerator slow(float time)
	{
		Time.timeScale = 0.2f;
		yield return new WaitForSeconds(time);
		Time.timeScale = 1.0f;
		yield return null;
	}

	/// <summary>
	/// Sends the TimeUp result first, then removes minions, freezes every unit and plays the
	/// times-up UI. EndState becomes END only once the UI reports it has finished.
	/// </summary>
	IEnumerator startGameEnd_TimesUp()
	{
		endGameToPhoton(BattleResultState.TimeUp);
		
		RemoveAllMinion();

		m_endState = EndGameState.BEGIN;
		
		foreach(BattleUnitController enemy in m_enemyList)
		{
			enemy.m_moveMode = BattleUnitController.ActionMode.NONE;
		}

		foreach(BattleUnitController hero in m_charaList)
		{
			hero.m_moveMode = BattleUnitController.ActionMode.NONE;
			hero.timesUp();
		}

        RG_Ingame_BattleToGemBridge.Instance.endGame();
		
		slowMotion(1);
		
		if (IngameUIController.Instance != null)
		{
			IngameUIController.Instance.endGameTimesUpInitialize();
			IngameUIController.Instance.startTimesUp(0.5f);
			while (!IngameUIController.Instance.IsTimesUpFinish)
			{
				yield return null;
			}
		}
		
		m_endState = EndGameState.END;
		
		yield return null;
	}

	/// <summary>
	/// In Summit PVP a lost round counts toward the series, and the battle is truly lost only when
	/// losses reach SUMMIT_PVP_WIN_COUNT. Example with a count of 2: results [true, false] hold one
	/// loss, so the enemies celebrate and the next round starts; [false, true, false] hold two and
	/// end the series.
	/// </summary>
	IEnumerator startGameEnd_Lose()
	{
	    bool isRealLose = true;
		if (m_gameMode == GameMode.SummitPVP)
		{
			summitWaveController.Lose();
			isRealLose = false;
			summitPvpFightData.isAttackerSingleFightWin.Add(false);

			int totalLose = 0;
			foreach (bool isWin in summitPvpFightData.isAttackerSingleFightWin)
			{
				if (!isWin)
				{
					totalLose++;
				}
			}
			if (totalLose >= GameDefinitions.Instance.SUMMIT_PVP_WIN_COUNT)
			{
				summitPvpFightData.isAttackerWin = false;
				isRealLose = true;
			}
		}
		if (isRealLose)
		{
	        // The Lose story plays only when the loss happens on the final wave counting BigBoss.
	        // realLose then runs from the story callback, so this coroutine does not wait for it.
	        if (m_currentWave == s_maxWaveIncludeBigBoss)
	        {
	            playStory(StoryPlayingTime.Lose, 
	                storyId =>
	                {
	                    StartCoroutine(realLose());
	                }
	            );
	        }
	        else
	        {
	            yield return StartCoroutine(realLose());
	        }
		    
            yield return null;
        }
		else
		{
			// The winning enemies stop and get the NoDamage on-hit passive. Each one is polled
			// every 0.05 s until IsNextAtkReady, and then all of them play victory.
			List<BattleUnitController> aliveCharaList = this.BattleEnemyList;
			for (int i = 0; i < aliveCharaList.Count; i++)
			{
				aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
				aliveCharaList[i].Unit.Data.onHitPassive = new NoDamage_OnHitPassive();
			}
			for (int i = 0; i < aliveCharaList.Count; i++)
			{
				while (!aliveCharaList[i].IsNextAtkReady)
				{
					yield return new WaitForSeconds(0.05f);
				}
			}
			for (int i = 0; i < aliveCharaList.Count; i++)
			{
				aliveCharaList[i].victory();
			}

			StartCoroutine(summitPVPNextFight());
			yield return null;
		}
    }

    /// <summary>
    /// Same order as the times-up ending: result request, minion removal, gem board end, slow
    /// motion, then the game-over UI. EndState reaches END after that UI finishes.
    /// </summary>
    IEnumerator realLose()
    {
        endGameToPhoton(BattleResultState.Lose);

        RemoveAllMinion();

        m_endState = EndGameState.BEGIN;

	    RG_Ingame_BattleToGemBridge.Instance.endGame();

        slowMotion(1);
        
        if (IngameUIController.Instance != null)
        {
            IngameUIController.Instance.endGameOverInitialize();
            IngameUIController.Instance.startGameOver(0.75f);
            
            while (!IngameUIController.Instance.IsGameOverFinish)
            {
                yield return null;
            }
        }
        
        m_endState = EndGameState.END;
    }

	/// <summary>
	/// Summit PVP follows the loss logic in reverse: a round win ends the series only when wins
	/// reach SUMMIT_PVP_WIN_COUNT, and otherwise the heroes celebrate and the next round starts.
	/// </summary>
	IEnumerator startGameEnd_Win()
	{
		bool realWin = true;
		if (m_gameMode == GameMode.SummitPVP)
		{
			summitWaveController.Win();
			realWin = false;
			summitPvpFightData.isAttackerSingleFightWin.Add(true);
			int totalWins = 0;
			foreach (bool isWin in summitPvpFightData.isAttackerSingleFightWin)
			{
				if (isWin)
				{
					totalWins++;
				}
			}
			if (totalWins >= GameDefinitions.Instance.SUMMIT_PVP_WIN_COUNT)
			{
				summitPvpFightData.isAttackerWin = true;
				realWin = true;
			}
		}
		if (realWin)
		{
			RemoveAllMinion();
			
			m_endState = EndGameState.BEGIN;

			RG_Ingame_BattleToGemBridge.Instance.endGame();

            slowMotion(0.5f);

            // Alive heroes stop and get the NoDamage on-hit passive before endGameToPhoton reads
            // their HP into the result.
            List<BattleUnitController> aliveCharaList = this.BattleHeroList;
            for (int i = 0; i < aliveCharaList.Count; i++)
            {
                aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
                aliveCharaList[i].Unit.Data.onHitPassive = new NoDamage_OnHitPassive();
            }

            endGameToPhoton(BattleResultState.Win);
            
            // Co-op skips the line-up walk and waits a fixed 2 s instead.
            if (m_gameMode == GameMode.CoopFight)
            {
                yield return new WaitForSeconds(2.0f);
            }
            else
            {
                // Line-up: each hero first waits until its next attack is ready. Then the first
                // alive hero stays and hero i walks to 6 * i units behind it. Example: first hero
                // at x = 40, so the third (i = 2) goes to x = 28. The last loop waits until
                // everyone has stopped.
                for (int i = 0; i < aliveCharaList.Count; i++)
                {
                    while (aliveCharaList[i] != null && !aliveCharaList[i].IsNextAtkReady)
                    {
                        yield return new WaitForSeconds(0.05f);
                    }
                }
                for (int i = 0; i < aliveCharaList.Count; i++)
                {
                    if (aliveCharaList[i] != null)
                    {
                        if (i == 0)
                        {
                            aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
                        }
                        else
                        {
                            aliveCharaList[i].moveToTarget(aliveCharaList[0].transform.position.x - 6 * i);
                        }
                    }
                }
                for (int i = 0; i < aliveCharaList.Count; i++)
                {
                    while (aliveCharaList[i] != null && aliveCharaList[i].m_moveMode != BattleUnitController.ActionMode.NONE)
                    {
                        yield return new WaitForSeconds(0.05f);
                    }
                }
            }
			for (int i = 0; i < aliveCharaList.Count; i++)
			{
				if (aliveCharaList[i] != null)
				{
					aliveCharaList[i].victory();
				}
			}
			
			yield return new WaitForSeconds(1.0f);

			// Without a raid boss, a win on the last non-BigBoss wave plays the Finish story and
			// opens the victory UI from its callback. Any other win opens the victory UI at once.
			if (normalFightData == null || normalFightData.raidBoss == null)
			{
	        	if (m_currentWave == s_maxWave)
	        	{
	            	playStory(StoryPlayingTime.Finish,
	                	storyId =>
	                	{
                    		if (IngameUIController.Instance != null)
                    		{
								IngameUIController.Instance.endVictoryInitialize();
								IngameUIController.Instance.startVictory(0.75f);
							}
							
		            		m_endState = EndGameState.END;
	                	}
	            	);
            	}
            	else
				{
                	if (IngameUIController.Instance != null)
                	{
						IngameUIController.Instance.endVictoryInitialize();
						IngameUIController.Instance.startVictory(0.75f);
					}
					
					m_endState = EndGameState.END;
				}
            }
            else
			{
            	if (IngameUIController.Instance != null)
            	{
					IngameUIController.Instance.endVictoryInitialize();
					IngameUIController.Instance.startVictory(0.75f);
				}
				
				m_endState = EndGameState.END;
			}
            
            yield return null;
		}
		else
		{
			// A won Summit round that does not end the series repeats the line-up and victory
			// pose, then loads the next round.
			List<BattleUnitController> aliveCharaList = this.BattleHeroList;
			for (int i = 0; i < aliveCharaList.Count; i++)
			{
				if (aliveCharaList[i] != null)
				{
					aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
					aliveCharaList[i].Unit.Data.onHitPassive = new NoDamage_OnHitPassive();
				}
			}
			for (int i = 0; i < aliveCharaList.Count; i++)
			{
				while (aliveCharaList[i] != null && !aliveCharaList[i].IsNextAtkReady)
				{
					yield return new WaitForSeconds(0.05f);
				}
			}
			for (int i = 0; i < aliveCharaList.Count; i++)
			{
				if (aliveCharaList[i] != null)
				{
					if (i == 0)
					{
						aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
					}
					else
					{
						aliveCharaList[i].moveToTarget(aliveCharaList[0].transform.position.x - 6 * i);
					}
				}
			}
			for (int i = 0; i < aliveCharaList.Count; i++)
			{
				while (aliveCharaList[i] != null && aliveCharaList[i].m_moveMode != BattleUnitController.ActionMode.NONE)
				{
					yield return new WaitForSeconds(0.05f);
				}
			}
			for (int i = 0; i < aliveCharaList.Count; i++)
			{
				if (aliveCharaList[i] != null)
				{
					aliveCharaList[i].victory();
				}
			}

			StartCoroutine(summitPVPNextFight());
			yield return null;
		}
	}

	/// <summary>
	/// Runs between Summit rounds. It stops updates, records the HP and energy each side kept, and
	/// if both sides still have a team for round index it destroys every unit, loads the new teams
	/// and runs a short PVP intro. When the series is over it only yields, and shouldUpdate stays
	/// false.
	/// </summary>
	private IEnumerator summitPVPNextFight()
	{
		shouldUpdate = false;
		yield return new WaitForSeconds(4.0f);

		// The number of results so far is the next round's index: 1 after the first round.
		int index = summitPvpFightData.isAttackerSingleFightWin.Count;

		for (int i = 0; i < m_NonRemoveEnemyList.Count; i++)
		{
			for (int j = 0; j < summitPvpFightData.enemyData.heroTeam.Count; j++)
			{
				if (m_NonRemoveEnemyList[i].Unit.Data.heroData.heroId == summitPvpFightData.enemyData.heroTeam[j].heroId)
				{
					// Life and energy are stored as percentages. Example: 300 HP of 1200 gives a
					// lifePercentage of 25. Dictionary.Add throws if this hero id was already
					// recorded.
					SingleHeroFightData singleFightData = new SingleHeroFightData(m_NonRemoveEnemyList[i].Unit.Data.m_id, 100f, 0);
					singleFightData.lifePercentage = m_NonRemoveEnemyList[i].Unit.HP / (float)m_NonRemoveEnemyList[i].Unit.MaxHP * 100;
					singleFightData.manaPercentage = m_NonRemoveEnemyList[i].Unit.Energy / (float)m_NonRemoveEnemyList[i].Unit.MaxEnergy * 100;
					singleFightData.damageAmount = m_NonRemoveEnemyList[i].Unit.Data.fightData.damageAmount;
					singleFightData.healAmount = m_NonRemoveEnemyList[i].Unit.Data.fightData.healAmount;
					summitPvpFightData.enemyData.teamData.Add(summitPvpFightData.enemyData.heroTeam[j].heroId, singleFightData);
				}
			}
		}
		fillFightDataToTeam(summitPvpFightData.playerHeroTeam, CharaList);
		
		if (index < summitPvpFightData.playerHeroes.Count && index < summitPvpFightData.enemyHeroes.Count)
		{
			foreach (BattleUnitController unit in CharaList)
			{
				unit.selfDestroy();
			}
			CharaList.Clear();
			foreach (BattleUnitController unit in m_enemyList)
			{
				unit.selfDestroy();
			}
			m_enemyList.Clear();
			m_NonRemoveEnemyList.Clear();
			List<HeroDBEntity> playerHeroTeam = summitPvpFightData.playerHeroes[index].heroes;
			List<HeroDBEntity> enemyHeroTeam = summitPvpFightData.enemyHeroes[index].heroes;
			
			HeroDataList.initializeWithData(playerHeroTeam, false, true);
			Dictionary<HeroDBEntity, SingleHeroFightData> enemyDict = new Dictionary<HeroDBEntity, SingleHeroFightData>();
			foreach(HeroDBEntity hero in enemyHeroTeam)
			{
			    enemyDict.Add(hero, new SingleHeroFightData(hero.heroId, 100f, 0));
			}
			EnemyDataList.initializeWithData(enemyDict);
			
			uiStartingSummitData.gameObject.SetActive(true);
			uiStartingSummitData.InitForSummit(summitPvpFightData.playerHeroes[index].heroes, summitPvpFightData.enemyHeroes[index].heroes, summitPvpFightData.enemyData, index + 1);
			uiPVPData.gameObject.SetActive(true);
			uiPVPData.InitForSummit(playerHeroTeam, enemyHeroTeam, summitPvpFightData.enemyData);
			
			// The camera goes back to x = 0 while the round's starting screen is up for 2 s.
			m_mainCamera.transform.localPosition = new Vector3(0, m_mainCamera.transform.localPosition.y, m_mainCamera.transform.localPosition.z);
			yield return new WaitForSeconds(2.0f);

			playerHeroInitialize();
			enemyHeroInitializeForPVP();
			
			m_isEndGame = false;
			m_gameTimeCounter = 0;
			
			startGameBegin();
			StartCoroutine(checkStartGame(0));
			PVPAutoSkillController.Instance.Initialize(CharaList, m_enemyList);
            yield return null;
			// Skips the intro: right after startGameBegin set BEGIN and STEP1, the state jumps to
			// START and END, so gameUpdate runs from the next frame.
			m_startState = StartGameState.START;
			m_beginState = BeginState.END;
			shouldUpdate = true;
		}
		else
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// Collects the minions first and destroys them afterwards, because battleUnitDestroy removes
	/// units from m_charaList and changing a list inside its own foreach throws. Only hero-side
	/// minions are removed.
	/// </summary>
	private void RemoveAllMinion()
	{
		List<BattleUnitController> removList = new List<BattleUnitController>();
		foreach (BattleUnitController unit in m_charaList)
		{
			if (unit.IsMinion)
			{
				removList.Add(unit);
			}
		}
		foreach (BattleUnitController unit in removList)
		{
			battleUnitDestroy(unit);
		}
	}

    /// <summary>
    /// Builds the campaign result request once per battle. On a win each stage star rule is
    /// evaluated and BattleStarManager totals them; without stage data the number of alive heroes
    /// is used. A loss gives 0, and the result is clamped to 0..3. It also records the team and the
    /// battle statistics.
    /// </summary>
    private void prepareVictoryCampaignRequest(bool isWin, bool isMeetRaidBoss = false)
	{    
        if (!isResponsePrepared)
        {
			List<BattleUnitController> aliveUnits = BattleHeroList;
			int star = 0;
			if (isWin)
		    {
	            if (normalFightData != null)
		        {
		            var campaignData = normalFightData.stageData;
		            if (campaignData != null)
		            {
		                normalFightData.star1 = BattleStarManager.Instance.computeStar(campaignData.campaignStarRule1);
						normalFightData.star2 = BattleStarManager.Instance.computeStar(campaignData.campaignStarRule2);
						normalFightData.star3 = BattleStarManager.Instance.computeStar(campaignData.campaignStarRule3);
                  	  	star = BattleStarManager.Instance.getTotalStar(new List<bool>() {normalFightData.star1, normalFightData.star2, normalFightData.star3});
		            }
		            else
		            {
		                star = aliveUnits.Count;
		            }
		        }
		        else
		        {
			        star = 3;
		        }
            }
		    else // Else we don't have any star.
		    {
		        star = 0;
		    }

		    // Example: five alive heroes with no stage data gives 5, which is clamped to 3.
		    star = Mathf.Clamp(star, 0, 3);
		    normalFightData.star = star;
	        normalFightData.isWin = isWin;
			fillFightDataToTeam(normalFightData.playerHeroTeam, CharaList);

	        // Clears the previous request and response so the request built below is the one the
	        // send uses.
	        DataManager.Instance.victoryCampaignResponse = null;
	        DataManager.Instance.victoryCampaignRequest = null;


			bool isCoop = m_gameMode == GameMode.CoopFight;
			bool isCoopHost = false;
			if (isCoop && coopFightData != null)
			{
				isCoopHost = coopFightData.isHostClient;
			}
			
			LogCampaignObject logCampaignObject = new LogCampaignObject();
			logCampaignObject.isCoop = isCoop;
			logCampaignObject.stageId = normalFightData.id;
			logCampaignObject.CubeCount = this.CubeCount;
			logCampaignObject.FeverCount = this.FeverCount;
			logCampaignObject.MaxChain = this.MaxChain;
			logCampaignObject.MaxSingleDamage = this.MaxSingleDamage;
			logCampaignObject.TotalDamage = this.TotalDamage;
			
	        // The raid boss key is sent only when isMeetRaidBoss is set and a raid boss exists,
	        // and 0 otherwise. endGameToPhoton attaches raid damage only for a positive key.
	        DataManager.Instance.victoryCampaignRequest = new VictoryCampaignStageRequest(normalFightData.id, 
	                            normalFightData.star,
	                            normalFightData.playerHeroTeam,
	                            normalFightData.isWin,
	                            -1,
	                            isMeetRaidBoss && normalFightData.raidBoss != null ? normalFightData.raidBoss.bossKey : 0,
								isCoop, isCoopHost, coopPlayerList, logCampaignObject);
            isResponsePrepared = true;
        }
    }

	private List<int> coopPlayerList = new List<int>();
    /// <summary>
    /// Every ending goes through here. It restores BGM speed and, unless the battle came from the
    /// tutorial scene, builds and sends the mode's result request. It then stores the updated fight
    /// data under the same key Awake read it from, so the next scene sees the result.
    /// </summary>
    private void endGameToPhoton(BattleResultState state)
    {
		if( AudioManager.Instance != null )
		{
			AudioManager.Instance.SetBGMPlaybackSpeed( 1.0f );
		}

        if (comeFromScene != SceneName.TutorialStartingScene.ToString())
        {
            DataManager.Instance.registerCampaignCallback();
            
            DataPass.SetParameter<GameMode>(SceneLoadingSystem.INGAME_MODE, m_gameMode, true);

            if (m_gameMode == GameMode.NormalFight || m_gameMode == GameMode.CoopFight)
            {
				if (normalFightData != null)
				{
					
					// The RaidBoss episode always reports a win with the raid key. The raid damage
					// below says how far the fight got.
					if (normalFightData.episodeId == "RaidBoss")
					{
						prepareVictoryCampaignRequest(true, true);
					}
					else
					{
	                    prepareVictoryCampaignRequest(state == BattleResultState.Win);
					}

					// Attach raidDamage to this request
					if (DataManager.Instance.victoryCampaignRequest.raidBossKey > 0)
					{
						// Get damage by comparing the remaining HP(Wipe out)
						if (state == BattleResultState.Win)
						{
							DataManager.Instance.victoryCampaignRequest.raidBossDamage = raidBossMaxHP;
							normalFightData.currentRaidDamage = raidBossMaxHP;
						}
						else
						{
							// Example: the boss had 50000 HP left when it spawned. A win reports
							// 50000; a loss with 12000 HP remaining reports 38000. This reads the
							// first alive enemy.
							DataManager.Instance.victoryCampaignRequest.raidBossDamage = raidBossMaxHP - BattleEnemyList[0].Unit.HP;
							normalFightData.currentRaidDamage = raidBossMaxHP - BattleEnemyList[0].Unit.HP;
						}
					}

	                normalFightData.resultState = state;
	                DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.victoryCampaignRequest, false);
	                
	                DataPass.SetParameter<NormalFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, normalFightData, true);

	  				// Co-op also raises the shared victory flag after sending.
	  				if (m_gameMode == GameMode.CoopFight)
	  				{
		  				CoopDelegateManager.Instance.setVictoryFlag(true);
	  				}
	            }
            }
            else if (m_gameMode == GameMode.PVP)
            {
                if (arenaFightData != null)
                {
                    // The arena result takes the attacker win, the total damage, and the final
                    // state of both teams. The enemy side is read from the never-pruned list, so
                    // dead enemies are recorded too.
                    arenaFightData.isAttackerWin = state == BattleResultState.Win;
                    arenaFightData.totalDamage = TotalDamage;
					fillFightDataToTeam(arenaFightData.playerHeroTeam, CharaList);
					fillFightDataToTeam(arenaFightData.enemyData.arenaDefendTeam, m_NonRemoveEnemyList);

                    DataManager.Instance.finishArenaResponse = null;
                    DataManager.Instance.finishArenaRequest = null;
					DataManager.Instance.finishArenaRequest = new ArenaFinishFightRequest(arenaFightData);
	                DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishArenaRequest, false);
                    
                    DataPass.SetParameter<ArenaFightData>(SceneLoadingSystem.ARENA_FIGHT_DATA, arenaFightData, true);
                }
            }
			else if (m_gameMode == GameMode.FarQuest)
			{
				if (farQuestFightData != null)
				{
					farQuestFightData.isWin = state == BattleResultState.Win;
				    // Stores the wave to resume from. Start sets m_currentWave to it and
				    // waveInitialize adds one. Example: ending during wave 5 stores 4, and the
				    // next run starts at wave 5 again.
				    farQuestFightData.farQuestStartWave = m_currentWave - 1;
					fillFightDataToTeam(farQuestFightData.playerHeroTeam, CharaList);

					DataManager.Instance.finishFarQuestResponse = null;
					DataManager.Instance.finishFarQuestRequest = null;
					DataManager.Instance.finishFarQuestRequest = new FinishFarQuestRequest(farQuestFightData);
					DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishFarQuestRequest, false);

					DataPass.SetParameter<FarQuestFightData>(SceneLoadingSystem.FARQUEST_FIGHT_DATA, farQuestFightData, true);
				}
			}
			else if (m_gameMode == GameMode.GuildDungeon)
			{
				if (normalFightData != null)
				{
				    fillFightDataToTeam(normalFightData.playerHeroTeam, CharaList);
                    // A guild dungeon run counts as a win once it got past its first wave.
                    // Example: saved wave 3 makes the first played wave 4, and reaching wave 5
                    // gives 5 > 4, a win.
                    normalFightData.isWin = m_currentWave > DataManager.Instance.fightStartWave + 1;
			        
					DataManager.Instance.setGuildDungeonCheckPointResponse = null;
					DataManager.Instance.setGuildDungeonCheckPointRequest = null;
					// The checkpoint request sends the wave reached and the wave this run started
					// from.
					DataManager.Instance.setGuildDungeonCheckPointRequest = new SetGuildDungeonCheckPointRequest(m_currentWave, DataManager.Instance.fightStartWave + 1, normalFightData.stageData.ID);
					DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.setGuildDungeonCheckPointRequest, false);

					DataPass.SetParameter<NormalFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, normalFightData, true);
				}
			}
            else if (m_gameMode == GameMode.SummitPVP)
            {
                if (summitPvpFightData != null)
                {
                    summitPvpFightData.isAttackerWin = state == BattleResultState.Win;
                    summitPvpFightData.totalDamage = TotalDamage;
                    // Same enemy snapshot as summitPVPNextFight, taken for the final round before
                    // the series result is sent.
                    for (int i = 0; i < m_NonRemoveEnemyList.Count; i++)
                        {
                            for (int j = 0; j < summitPvpFightData.enemyData.heroTeam.Count; j++)
                            {
                                if (m_NonRemoveEnemyList[i].Unit.Data.heroData.heroId == summitPvpFightData.enemyData.heroTeam[j].heroId)
                                {
                                    SingleHeroFightData singleFightData = new SingleHeroFightData(m_NonRemoveEnemyList[i].Unit.Data.m_id, 100f, 0);
                                    singleFightData.lifePercentage = m_NonRemoveEnemyList[i].Unit.HP / (float)m_NonRemoveEnemyList[i].Unit.MaxHP * 100;
                                    singleFightData.manaPercentage = m_NonRemoveEnemyList[i].Unit.Energy / (float)m_NonRemoveEnemyList[i].Unit.MaxEnergy * 100;
                                    singleFightData.damageAmount = m_NonRemoveEnemyList[i].Unit.Data.fightData.damageAmount;
                                    singleFightData.healAmount = m_NonRemoveEnemyList[i].Unit.Data.fightData.healAmount;
                                    summitPvpFightData.enemyData.teamData.Add(summitPvpFightData.enemyData.heroTeam[j].heroId, singleFightData);
                                }
                            }
                        }
                        fillFightDataToTeam(summitPvpFightData.playerHeroTeam, CharaList);

                        DataManager.Instance.finishHyperArenaResponse = null;
                        DataManager.Instance.finishHyperArenaRequest = null;
                        DataManager.Instance.finishHyperArenaRequest = new HyperArenaFinishFightRequest(summitPvpFightData);
                        DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishHyperArenaRequest, false);

                    DataPass.SetParameter<SummitPVPFightData>(SceneLoadingSystem.SUMMITARENA_FIGHT_DATA, summitPvpFightData, true);
                }
            }
        }
    }
    
    /// <summary>
    /// Replaces entries only for units whose id is already in the team. Units missing from it, such
    /// as minions, are ignored, so the team's set of keys never changes.
    /// </summary>
    private void fillFightDataToTeam(HeroTeamDBEntity heroTeam, List<BattleUnitController> units)
    {
        foreach(BattleUnitController unit in units)
        {
            if (heroTeam.heroList.ContainsKey(unit.Unit.Data.m_id))
            {
                SingleHeroFightData singleFightData = new SingleHeroFightData(unit.Unit.Data.m_id, 100f, 0);
                singleFightData.lifePercentage = unit.Unit.HP / (float)unit.Unit.MaxHP * 100;
                singleFightData.manaPercentage = unit.Unit.Energy / (float)unit.Unit.MaxEnergy * 100;
                singleFightData.damageAmount = unit.Unit.Data.fightData.damageAmount;
                singleFightData.healAmount = unit.Unit.Data.fightData.healAmount;
                heroTeam.heroList[unit.Unit.Data.m_id] = singleFightData;
            }
        }
    }

	/// <summary>
	/// Indexes the units by id first (Dictionary.Add throws if two units share one), then builds
	/// replacement entries for the team's heroes that are present. The replacements are applied in
	/// a second loop because assigning into heroTeam while enumerating it throws.
	/// </summary>
	private void fillFightDataToTeam(Dictionary<HeroDBEntity, SingleHeroFightData> heroTeam, List<BattleUnitController> units)
	{
		Dictionary<int, BattleUnitController> unitDict = new Dictionary<int, BattleUnitController>();
		foreach (BattleUnitController unit in units)
		{
			unitDict.Add(unit.Unit.Data.m_id, unit);
		}

		Dictionary<HeroDBEntity, SingleHeroFightData> temp = new Dictionary<HeroDBEntity, SingleHeroFightData>();
		foreach (KeyValuePair<HeroDBEntity, SingleHeroFightData> pair in heroTeam)
		{
			if (unitDict.ContainsKey(pair.Key.heroId))
			{
				BattleUnitController unit = unitDict[pair.Key.heroId];
				SingleHeroFightData singleFightData = new SingleHeroFightData(pair.Key.heroId, 100f, 0);
				singleFightData.lifePercentage = unit.Unit.HP / (float)unit.Unit.MaxHP * 100;
				singleFightData.manaPercentage = unit.Unit.Energy / (float)unit.Unit.MaxEnergy * 100;
				singleFightData.damageAmount = unit.Unit.Data.fightData.damageAmount;
				singleFightData.healAmount = unit.Unit.Data.fightData.healAmount;
				temp.Add(pair.Key, singleFightData);
			}
		}
		foreach (KeyValuePair<HeroDBEntity, SingleHeroFightData> pair in temp)
		{
			if (heroTeam.ContainsKey(pair.Key))
			{
				heroTeam[pair.Key] = pair.Value;
			}
		}
	}
	
	
	/// <summary>
	/// Shows the wave banner and holds the phase at WAVEINFO until the UI reports it is done, so
	/// spawning and the clock wait. Then the tutorial and the gem bridge learn that the wave began,
	/// and the phase returns to START.
	/// </summary>
	IEnumerator startWaveInfo()
	{
		m_startState = StartGameState.WAVEINFO;

        RG_Ingame_BattleToGemBridge.Instance.onNormalWave();

		if (IngameUIController.Instance != null)
		{
        	IngameUIController.Instance.StartWaveInfo();
		}
		
		while (!IngameUIController.Instance.IsWaveInfoFinish)
		{
			yield return new WaitForSeconds(0.05f);
		}
        
        if (NewBattleTutorialController.Instance != null)
        {
            NewBattleTutorialController.Instance.SetNextWave(m_currentWave);
        }

        RG_Ingame_BattleToGemBridge.Instance.afterNormalWave();

        m_startState = StartGameState.START;
		
		yield return null;
	}
    
    /// <summary>
    /// Handles Boss, BigBoss and RaidBoss waves. It shows the warning, freezes heroes until every
    /// attack is ready, and lines them up 6 units apart in inverse sequence order for at most 5 s.
    /// After the warning UI ends it either plays a boss cut-in (intro waves, outside co-op and
    /// raid) or resumes at once.
    /// </summary>
    IEnumerator startBossWarning(DisplayWaveType waveType)
    {
		List<BattleUnitController> aliveCharaList = this.BattleHeroList;

        m_startState = StartGameState.WARNING;

        RG_Ingame_BattleToGemBridge.Instance.onBossWarning();
        
        if (IngameUIController.Instance != null)
        {
	        // The Boss warning starts at once; BigBoss and RaidBoss wait 0.2 s first.
	        if (waveType == DisplayWaveType.Boss)
	        {
	            IngameUIController.Instance.startWarning();
	        }
	        else if (waveType == DisplayWaveType.BigBoss)
	        {
	            yield return new WaitForSeconds(0.2f);
	            IngameUIController.Instance.startBigWarning();
	        }
            else if (waveType == DisplayWaveType.RaidBoss)
            {
                yield return new WaitForSeconds(0.2f);
                IngameUIController.Instance.startRaidWarning();
            }
	    }

        yield return new WaitForSeconds(0.2f);

        if (ChainTextController.Instance!=null)
        {
            ChainTextController.Instance.Pause();
        }

        for (int i = 0; i < aliveCharaList.Count; i++)
        {
            aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
        }

        // Alive heroes are rechecked on each 0.05 s poll, so a hero that dies while waiting no
        // longer blocks the loop.
        bool isAllAliveCharReady = false;
        while (!isAllAliveCharReady)
        {
            isAllAliveCharReady = true;

			aliveCharaList = this.BattleHeroList;
            foreach (BattleUnitController unit in aliveCharaList)
            {
				if (!unit.IsNextAtkReady)
                {
                    isAllAliveCharReady = false;
                }
            }
            yield return new WaitForSeconds(0.05f);
        }

		aliveCharaList = this.BattleHeroList;

		// The line-up order is the inverse hero-sequence order, not current position, and the
		// first hero in it stays in place.
		List<BattleUnitController> sortedCharaList = new List<BattleUnitController>(aliveCharaList);
		sortedCharaList.Sort ((x, y) => HeroDBEntity.HeroSequenceSortInverse (x.Unit.Data.heroData, y.Unit.Data.heroData));

        for (int i = 0; i < sortedCharaList.Count; i++)
        {
            if (i == 0)
            {
                sortedCharaList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
            }
            else
            {
                sortedCharaList[i].moveToTarget(sortedCharaList[0].transform.position.x - 6 * i);
            }
        }

        isAllAliveCharReady = false;

        float time = 0;
        // Gives up after 100 polls of 0.05 s (5 s) even if someone is still walking. Heroes
        // already in NORMAL mode are turned to face right.
        while (!isAllAliveCharReady && time < 5.0f)
        {
            isAllAliveCharReady = true;

			aliveCharaList = this.BattleHeroList;
            foreach (BattleUnitController unit in aliveCharaList)
            {
                if (unit.m_moveMode == BattleUnitController.ActionMode.NORMAL)
                {
                    unit.setFacingRight(true);
                }
                else if (unit.m_moveMode != BattleUnitController.ActionMode.NONE)
                {
                    isAllAliveCharReady = false;
                }
            }
            
            time += 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
        
        while (!IngameUIController.Instance.IsWarningFinish)
        {
            yield return new WaitForSeconds(0.05f);
        }

        // waveInitialize has already advanced m_currentWave, so index m_currentWave - 1 is the
        // boss wave about to run.
        StageWaveExcelEntity nextWaveData = s_waveEnemy[m_currentWave - 1];
		if (waveType != DisplayWaveType.RaidBoss && m_gameMode != GameMode.CoopFight && nextWaveData.isIntro)
        {
        	hasBoss = false;
        	
        	MonsterExcelEntity checkMonster = null;
        	for (int i = 0; i < nextWaveData.stageWaveData.Count; i++)
        	{
    			// Only ids present in the enemy data table are checked; the rest are skipped.
    			if (EnemyDataList.DataTable.ContainsKey(nextWaveData.stageWaveData[i].id))
    			{
    				checkMonster = MonsterExcelManager.Instance.GetDataByID(nextWaveData.stageWaveData[i].id);
    			    if (checkMonster.isBoss)
    			    {
    			        hasBoss = true;
    			    }
    			}
        	}
        	
        	if (hasBoss)
        	{
                IngameUIController.Instance.UIExit();
	        	yield return new WaitForSeconds(0.5f);
	        	// The camera stops following and slides 30 units right, one unit per frame, to
	        	// show the area ahead of the party.
	        	m_mainCamera.player = null;
		        Vector3 oriPos = new Vector3(m_mainCamera.transform.position.x, m_mainCamera.transform.position.y, m_mainCamera.transform.position.z) + new Vector3(30, 0, 0);
		        while (m_mainCamera.transform.position.x < oriPos.x)
		        {
		            yield return null;
		            m_mainCamera.transform.Translate(new Vector3(1,0,0));
		        }
		        
		        MonsterExcelEntity monster = null;
		        for (int i = 0; i < nextWaveData.stageWaveData.Count; i++)
		        {
		            if (EnemyDataList.DataTable.ContainsKey(nextWaveData.stageWaveData[i].id))
		            {
		                monster = MonsterExcelManager.Instance.GetDataByID(nextWaveData.stageWaveData[i].id);
		                if (monster.isBoss)
		                {
		                    BattleUnitData data = EnemyDataList.DataTable[nextWaveData.stageWaveData[i].id];
		                    string abName = data.m_prefabName;
		                    GameObject prefab = EnemyDataList.PrefabTable[abName];
		                    if (prefab != null)
		                    {
		                        // The display copy is placed at the camera x, mirrored through a
		                        // negative x scale at the entry's size, and kept hidden until the
		                        // effect has played.
		                        cutInObject = createCutInEnemy(prefab, data, new Vector3(m_mainCamera.transform.position.x, 0, 0));
		                        cutInObject.transform.localScale = new Vector3(-nextWaveData.stageWaveData[i].size, nextWaveData.stageWaveData[i].size, nextWaveData.stageWaveData[i].size);
		                        cutInObject.SetActive(false);
		                    }
		                }
		            }
		        }

		        if (cutInObject != null)
		        {
		            string prefabName = nextWaveData.introPrefab;
		            GameObject effectPrefab = GameplayPrefabHandler.getBossCutInEffect(prefabName);
		            GameObject effect = Instantiate(effectPrefab);
		            effect.transform.position = new Vector3(cutInObject.transform.position.x, 0, cutInObject.transform.position.z);
		            // Effect, then the boss after 1.25 s, the info panel, and the backdrop 0.2 s
		            // later at the camera x.
		            yield return new WaitForSeconds(1.25f);
		            cutInObject.SetActive(true);
		            if (cutInAnimator != null)
		            {
		                cutInAnimator.SetTrigger("ShowOut");
		            }
		            IngameUIController.Instance.cutInInfo.SetActive(true);
		            IngameUIController.Instance.cutInInfo.GetComponent<CutInInfoData>().init(monster);
		            yield return new WaitForSeconds(0.2f);
		            IngameUIController.Instance.cutInBack.transform.position = new Vector3(m_mainCamera.transform.position.x, 0, 0);
		            IngameUIController.Instance.cutInBack.SetActive(true);
		            yield return new WaitForSeconds(0.5f);
		        }
		        // Holds until a mouse click or any touch.
		        while (true)
		        {
		            yield return null;
		            if (Input.GetMouseButtonDown (0) || Input.touchCount > 0)
		            {
		                break;
		            }
		        }
        	}
            // Intro waves without a boss also come here. Since hasBoss is false, endOfCutIn goes
            // straight to afterBossCutIn.
            onClickBossCutInContinue();
        }
        else
        {
            afterBossCutIn();
        }
        yield return null;
    }

	public void onClickBossCutInContinue()
	{
		StartCoroutine(endOfCutIn());
	}

	/// <summary>
	/// Undoes the cut-in: hides its UI, slides the camera 30 units back left one unit per frame,
	/// brings the UI back and destroys the display copy before resuming.
	/// </summary>
	public IEnumerator endOfCutIn()
	{
		if (hasBoss)
		{
            IngameUIController.Instance.cutInBack.SetActive(false);
            IngameUIController.Instance.cutInInfo.SetActive(false);
			Vector3 oriPos = new Vector3(m_mainCamera.transform.position.x, m_mainCamera.transform.position.y, m_mainCamera.transform.position.z);
			while (m_mainCamera.transform.position.x > oriPos.x - 30)
			{
			    yield return null;
			    m_mainCamera.transform.Translate(new Vector3(-1, 0, 0));
			}
			IngameUIController.Instance.UIReEnter();
			Destroy(cutInObject);
			yield return new WaitForSeconds(0.5f);
	    }
		afterBossCutIn();
	}

	/// <summary>
	/// Every warning path resumes here. Heroes walk again facing right, the tutorial and gem bridge
	/// are notified, chain text resumes, and the phase returns to START so gameUpdate spawns the
	/// boss wave.
	/// </summary>
	public void afterBossCutIn()
	{
	    List<BattleUnitController> aliveCharaList = this.BattleHeroList;
        for (int i = 0; i < aliveCharaList.Count; i++)
        {
            aliveCharaList[i].m_moveMode = BattleUnitController.ActionMode.NORMAL;
            aliveCharaList[i].setFacingRight(true);
        }
		if (NewBattleTutorialController.Instance!=null)
		{
			NewBattleTutorialController.Instance.SetNextWave(m_currentWave);
		}

        RG_Ingame_BattleToGemBridge.Instance.afterBossWarning();

        if (ChainTextController.Instance!=null)
        {
            ChainTextController.Instance.Resume();
        }
        m_startState = StartGameState.START;
        cameraFollowUpdate();
	}



    IEnumerator charaSkillFocus(BattleUnitController hero)
    {
        yield return null;
    }
	
	/// <summary>
	/// Resets the intro to STEP1 and puts heroes on the FX layer; STEP2 moves them back to Player.
	/// It also fires Opening passives one frame later through checkStartGame.
	/// </summary>
	private void startGameBegin()
	{
		m_startState = StartGameState.BEGIN;
		m_beginState = BeginState.STEP1;
		m_timeCounter = 0;
		foreach (BattleUnitController unit in m_charaList)
		{
			unit.setSortingLayer("FX");
		}

		if (IngameUIController.Instance!=null)
		{
			IngameUIController.Instance.beginGameInitialize(m_gameMode);
		}

		StartCoroutine(checkStartGame());
	}

	/// <summary>
	/// Public entry for the Start story. Once the story closes, pause is toggled and the tutorial
	/// controller's OnStartGame runs.
	/// </summary>
	public void outerPlayerStory()
	{
		playStory(StoryPlayingTime.Start,
			storyId =>
			{
				defaultStoryFinishCallback(storyId);
                NewBattleTutorialController.Instance.OnStartGame();
			}
		);
	}

	#endregion
    
    /// <summary>
    /// One frame after the call, triggers Opening passives on every alive hero and enemy.
    /// </summary>
    IEnumerator checkStartGame()
    {
        yield return null;
		BattleHeroList.ForEach(delegate(BattleUnitController a) {a.checkPassive(PSkillType.Opening); });
		BattleEnemyList.ForEach(delegate(BattleUnitController a) {a.checkPassive(PSkillType.Opening); });
    }
	
	/// <summary>
	/// Timer-driven intro. m_timeCounter resets on every step change, so step times don't add up.
	/// Example in NormalFight: STEP2 starts after 1.5 s and STEP3 after a further 1.0 s.
	/// </summary>
	private void gameBeginUpdate()
	{
		if (!isInit)
		{
			return;
		}

		m_timeCounter += Time.deltaTime;
		
		switch(m_beginState)
		{
			case BeginState.STEP1:
				float stepSecond = 1.5f;
                
                if (m_gameMode == GameMode.PVP || m_gameMode == GameMode.SummitPVP)
                    {
                        stepSecond = 0.5f;
                    }
                
                    if (m_timeCounter >= stepSecond)
                    {
                        m_timeCounter = 0;
                        m_beginState = BeginState.STEP2;
                    }
			break;
			case BeginState.STEP2:
				if (m_timeCounter >= 1.0f)
				{
					m_timeCounter = 0;
					m_beginState = BeginState.STEP3;

					for (int i = 0; i < m_charaList.Count; i++)
					{
						m_charaList[i].setSortingLayer("Player");
						// The sorting order here is the list index. UpdateCharacterLayer reassigns
						// orders every frame after this anyway.
						m_charaList[i].setSortingLayerOrder(i);
					}
					for (int i = 0; i < m_benchCharaList.Count; i++)
					{
						m_benchCharaList[i].setSortingLayer("Player");
						m_benchCharaList[i].setSortingLayerOrder(i);
					}

					if (IngameUIController.Instance != null)
					{
						IngameUIController.Instance.startBeginGame(0.5f);
					}
				}
			break;
            case BeginState.STEP3:
                if (IngameUIController.Instance.IsBeginGameFinish)
                {
                    m_timeCounter = 0.0f;
                    m_beginState = BeginState.END;
                    StartCoroutine(startWaveInfo());
                }
			break;
            // The counters stay at zero, so the battle clock does not run until startWaveInfo
            // switches the phase to START.
            case BeginState.END:
                m_timeCounter = 0;
                m_gameTimeCounter = 0;
			break;
		}
	}
	
	/// <summary>
	/// Runs every frame in START. The checks go in order: PVP time-out judged by survivors, then
	/// time-out for any mode except InfinityTest, then a full hero wipe as a loss. Only when none
	/// applies does wave spawning or the PVP victory check run.
	/// </summary>
	private void gameUpdate()
	{
		if (shouldUpdate)
		{
			cameraFollowUpdate();
			m_gameTimeCounter += Time.deltaTime;
			if (m_gameMode == GameMode.SummitPVP || m_gameMode == GameMode.PVP)
			{
				if (s_waveTime <= m_gameTimeCounter)
				{
					int aliveEnemy = 0;
					foreach (BattleUnitController enemy in m_enemyList)
					{
						if (!enemy.IsDead)
						{
							aliveEnemy++;
						}
					}

					int aliveChar = 0;
					foreach (BattleUnitController chara in m_charaList)
					{
						if (!chara.IsDead)
						{
							aliveChar++;
						}
					}

					// Ties count as a loss. Example: 2 alive heroes against 2 alive enemies starts
					// startGameEnd_Lose.
					if (aliveChar > aliveEnemy)
					{
						StartCoroutine(startGameEnd_Win());
					}
					else
					{
						StartCoroutine(startGameEnd_Lose());
					}

					m_isEndGame = true;
					return;
				}
			}
			if (m_gameMode != GameMode.InfinityTest)
			{
				if (s_waveTime <= m_gameTimeCounter)
				{
					StartCoroutine(startGameEnd_TimesUp());
					m_isEndGame = true;
					return;
				}
			}

			// Assumed over until an alive hero is found. A roster of only nulls or dead heroes
			// therefore ends in a loss.
			m_isEndGame = true;
			foreach (BattleUnitController hero in m_charaList)
			{
				if (hero != null && !hero.IsDead)
				{
					m_isEndGame = false;
					break;
				}
			}

			if (m_isEndGame)
			{
				foreach (BattleUnitController enemy in m_enemyList)
				{
					if (!enemy.IsDead)
					{
						enemy.m_moveMode = BattleUnitController.ActionMode.NONE;
					}
				}

				// Enemies freeze and the camera stops following before the loss sequence.
				m_mainCamera.player = null;
				StartCoroutine(startGameEnd_Lose());
			}
			else
			{
				if (m_gameMode == GameMode.InfinityTest || m_gameMode == GameMode.NormalFight || m_gameMode == GameMode.FarQuest || m_gameMode == GameMode.GuildDungeon)
				{
					m_waveTimeCounter += Time.deltaTime;
					
					StageWaveExcelEntity currentWaveData = null;
					StageWaveExcelEntity nextWaveData = null;
					// Right after waveInitialize, m_currentWave is 1 and the current wave is entry
					// 0. nextWaveData is null on the final wave, which leads to the win below.
					if (m_currentWave - 1 < s_waveEnemy.Count)
					{
						currentWaveData = s_waveEnemy[m_currentWave - 1];
					}
					if (m_currentWave < s_waveEnemy.Count)
					{
						nextWaveData = s_waveEnemy[m_currentWave];
					}
					
					// Example with s_maxWave = 5: clearing wave 4 plays BeforeLast, and clearing
					// wave 5 with a BigBoss or raid wave after it plays Finish.
					bool isBeforeLastWave = m_currentWave == s_maxWave - 1 ? true : false;
					bool isLastWave = m_currentWave == s_maxWave ? true : false;

					// A wave counts as cleared only when no enemy is alive and every entry has
					// been summoned, so an entry that has not spawned yet keeps the wave open.
					bool isAllMonsterOut = true;
					if (currentWaveData != null)
					{
						foreach (BattleUnitController enemy in m_enemyList)
						{
							if (enemy != null && !enemy.IsDead)
							{
								isAllMonsterOut = false;
								break;
							}
						}
						foreach (StageWaveEntry entry in currentWaveData.stageWaveData)
						{
							if (!entry.isSummon)
							{
								isAllMonsterOut = false;
								break;
							}
						}
					}

					if (isAllMonsterOut)
					{
						if (nextWaveData != null)
						{
						    if (isBeforeLastWave)
						    {
						        playStory(StoryPlayingTime.BeforeLast, 
                                    storyId =>
                                    {
                                        defaultStoryFinishCallback(storyId);
                                    }
                                );
						    }
						    else if (isLastWave)
						    {
						        playStory(StoryPlayingTime.Finish,
						            storyId =>
						            {
						                defaultStoryFinishCallback(storyId);
						            }
						        );
						    }
				
				            m_isEndGame = false;
							waveInitialize();
                            
                            if (nextWaveData.displayWaveType == DisplayWaveType.Boss)
                            {
                                StartCoroutine(startBossWarning(nextWaveData.displayWaveType));
                            }
                            else if (nextWaveData.displayWaveType == DisplayWaveType.Wave)
                            {
                                StartCoroutine(startWaveInfo());
                            }
							else if (nextWaveData.displayWaveType == DisplayWaveType.RaidBoss)
							{
                                // Reaching a raid or BigBoss wave already fixes the campaign
                                // request as a win. isResponsePrepared keeps the final ending from
                                // rebuilding it.
                                prepareVictoryCampaignRequest(true, true);
								StartCoroutine(startBossWarning(nextWaveData.displayWaveType));
							}
							else if (nextWaveData.displayWaveType == DisplayWaveType.BigBoss)
							{
								prepareVictoryCampaignRequest(true, false);
								StartCoroutine(startBossWarning(nextWaveData.displayWaveType));
							}
						}
						else
						{
							m_isEndGame = true;
							StartCoroutine(startGameEnd_Win());
						}
					}
					else
					{
						foreach (StageWaveEntry entry in currentWaveData.stageWaveData)
						{
							// Each entry spawns once, when the wave timer passes its seconds.
							// isSummon is set before spawning, so later frames skip the entry.
							if (!entry.isSummon && m_waveTimeCounter >= entry.seconds)
							{
								if (pauseWhenWaveStart)
								{
									pauseWhenWaveStart = false;
									StartCoroutine(pauseWithoutUI(2.5f));
								}
								
								entry.isSummon = true;
							
								for (int i = 0; i < entry.count; i++)
								{
									int targetId = entry.id;
									// id -1 picks random enemy ids: the last unit of the entry
									// from 0 to 4, the others from 5 to 11. The int overload of
									// Random.Range excludes its upper bound.
									if (targetId == -1)
									{
										if (i == entry.count - 1)
										{
											targetId = UnityEngine.Random.Range(0, 5);
										}
										else
										{
											targetId = UnityEngine.Random.Range(5, 12);
										}
									}

									if (EnemyDataList.DataTable.ContainsKey(targetId))
									{
										BattleUnitData data = EnemyDataList.DataTable[targetId];
										if (data != null)
										{
											long raidDamage = 0;
											// Wave entry data is written into the shared enemy
											// data object before each spawn, so the entry's values
											// apply to the unit created from it.
											data.ApplyWaveEntryData(entry);
											if (normalFightData != null && normalFightData.raidBoss != null && currentWaveData.displayWaveType == DisplayWaveType.RaidBoss)
											{
												raidDamage = normalFightData.raidBoss.damage;
												data.ApplyRaidBossHPBuff(normalFightData.raidBoss);
												data.m_showBigHPBar = true;
												// The HP bar count rises by one every four levels.
												// Example: levels 1 to 4 give 1, level 5 gives 2,
												// level 9 gives 3.
												data.hpBarCount = Mathf.FloorToInt((normalFightData.raidBoss.level - 1) * 0.25f) + 1;

                                                raidBossMaxHP = normalFightData.raidBoss.maxHp - raidDamage;
											}
											
											string abName = data.m_prefabName;
											GameObject prefab = EnemyDataList.PrefabTable[abName];
											if (prefab != null)
											{
												// Units of one entry stand 10 units apart: at 0, 10,
												// 20 from the enemy spawner.
												Vector3 offset = new Vector3(10, 0, 0);
												createEnemy(prefab, data, Vector3.zero + offset * i, raidDamage);
											}
										}
									}
								}
							}
						}
					}
				}
				else if (m_gameMode == GameMode.PVP || m_gameMode == GameMode.SummitPVP)
				{
					// PVP victory is judged by HP above 0, not by IsDead.
					bool isAllEnemyDead = true;
					foreach (BattleUnitController enemy in m_enemyList)
					{
						if (enemy.Unit.HP > 0)
						{
							isAllEnemyDead = false;
						}
					}
					if (isAllEnemyDead)
					{
						m_isEndGame = true;
						StartCoroutine(startGameEnd_Win());
					}
				}
                else if (m_gameMode == GameMode.CoopFight)
                {
					// Same wave logic as single player, except stories do not play here and
					// spawning happens through RPCs.
					m_waveTimeCounter += Time.deltaTime;
					
					StageWaveExcelEntity currentWaveData = null;
					StageWaveExcelEntity nextWaveData = null;
					if (m_currentWave - 1 < s_waveEnemy.Count)
					{
						currentWaveData = s_waveEnemy[m_currentWave - 1];
					}
					if (m_currentWave < s_waveEnemy.Count)
					{
						nextWaveData = s_waveEnemy[m_currentWave];
					}

					bool isAllMonsterOut = true;
					if (currentWaveData != null)
					{
						foreach (BattleUnitController enemy in m_enemyList)
						{
							if (enemy != null && !enemy.IsDead)
							{
								isAllMonsterOut = false;
								break;
							}
						}
						foreach (StageWaveEntry entry in currentWaveData.stageWaveData)
						{
							if (!entry.isSummon)
							{
								isAllMonsterOut = false;
								break;
							}
						}
					}

					if (isAllMonsterOut)
					{
						if (nextWaveData != null)
						{
				            m_isEndGame = false;
                            waveInitialize();
                            if (nextWaveData.displayWaveType == DisplayWaveType.Boss)
                            {
                                StartCoroutine(startBossWarning(nextWaveData.displayWaveType));
                            }
                            else if (nextWaveData.displayWaveType == DisplayWaveType.Wave)
                            {
                                StartCoroutine(startWaveInfo());
                            }
							else if (nextWaveData.displayWaveType == DisplayWaveType.RaidBoss)
							{
                                prepareVictoryCampaignRequest(true, true);
								StartCoroutine(startBossWarning(nextWaveData.displayWaveType));
							}
							else if (nextWaveData.displayWaveType == DisplayWaveType.BigBoss)
							{
								prepareVictoryCampaignRequest(true, false);
								StartCoroutine(startBossWarning(nextWaveData.displayWaveType));
							}
						}
						else
						{
							m_isEndGame = true;
							StartCoroutine(startGameEnd_Win());
						}
					}
					else
					{
						// Only the master client decides spawns. isSummoning keeps it from sending
						// an entry twice before the SetWaveEntrySummon RPC comes back and sets
						// isSummon on every client.
						if (PhotonNetwork.isMasterClient)
						{
							foreach (StageWaveEntry entry in currentWaveData.stageWaveData)
							{
								if (!entry.isSummon && !entry.isSummoning && m_waveTimeCounter >= entry.seconds)
								{
									entry.isSummoning = true;

									for (int i = 0; i < entry.count; i++)
									{
										int targetId = entry.id;
										if (targetId == -1)
										{
											if (i == entry.count - 1)
											{
												targetId = UnityEngine.Random.Range(0, 5);
											}
											else
											{
												targetId = UnityEngine.Random.Range(5, 12);
											}
										}
		
										if (EnemyDataList.DataTable.ContainsKey(targetId))
										{
											BattleUnitData data = EnemyDataList.DataTable[targetId];
											if (data != null)
											{
												long raidDamage = 0;
												data.ApplyWaveEntryData(entry);
												if (normalFightData != null && normalFightData.raidBoss != null && currentWaveData.displayWaveType == DisplayWaveType.RaidBoss)
												{
													raidDamage = normalFightData.raidBoss.damage;
													data.ApplyRaidBossHPBuff(normalFightData.raidBoss);
													data.m_showBigHPBar = true;
													data.hpBarCount = Mathf.FloorToInt((normalFightData.raidBoss.level - 1) * 0.25f) + 1;

													raidBossMaxHP = normalFightData.raidBoss.maxHp - raidDamage;
												}
												
												string abName = data.m_prefabName;
												GameObject prefab = EnemyDataList.PrefabTable[abName];
												if (prefab != null)
												{
        											// A scene view id for each enemy, sent so that every
        											// client's copy shares it.
        											int viewId = PhotonNetwork.AllocateSceneViewID();
													// Only the wave index, entry index, view id and unit
													// number travel. Each client looks the enemy up
													// again from its own copy of s_waveEnemy.
													GetComponent<PhotonView>().RPC("createPunEnemy", PhotonTargets.AllBufferedViaServer, m_currentWave - 1, currentWaveData.stageWaveData.IndexOf(entry), viewId, i);
												}
											}
										}
									}

									// Sent after the entry's spawn RPCs, buffered and via the
									// server, so every client marks the entry only after the enemy
									// RPCs sent before it.
									GetComponent<PhotonView>().RPC("SetWaveEntrySummon", PhotonTargets.AllBufferedViaServer, m_currentWave - 1, currentWaveData.stageWaveData.IndexOf(entry));
								}
							}
						}
					}
                }
			}
		}
	}

	/// <summary>
	/// Runs on every client through the buffered RPC. Non-master clients need it so their own
	/// wave-clear check sees the entry as spawned.
	/// </summary>
	[PunRPC]
	public void SetWaveEntrySummon(int waveIndex, int entryIndex)
	{
		s_waveEnemy[waveIndex].stageWaveData[entryIndex].isSummon = true;
		s_waveEnemy[waveIndex].stageWaveData[entryIndex].isSummoning = false;
	}

	/// <summary>
	/// Destroys every unit and effect, clears isSummon on every entry so the waves can spawn again,
	/// resets the three end screens, and repeats the wave-battle setup from Start.
	/// </summary>
	private void reStart()
	{
		foreach (BattleUnitController unit in m_charaList)
        {
            unit.selfDestroy();
        }
        m_charaList.Clear();
        foreach (BattleUnitController unit in m_enemyList)
        {
            unit.selfDestroy();
        }
        m_enemyList.Clear();

        FXHandler.Instance.destroyAllFx();
		
		if (s_waveEnemy != null)
		{
			foreach (StageWaveExcelEntity entity in s_waveEnemy)
			{
				foreach (StageWaveEntry entry in entity.stageWaveData)
				{
					entry.isSummon = false;
				}
			}
		}
		
		m_ground.transform.position = m_groundInitPosition;
		IngameUIController.Instance.endGameTimesUpReset();
		IngameUIController.Instance.endGameOverReset();
		IngameUIController.Instance.endVictoryReset();
		
		playerHeroInitialize();
		m_isEndGame = false;
		m_gameTimeCounter = 0;
		startGameBegin();

		m_currentWave = 0;
		waveInitialize();
		
		if (ChainTextController.Instance!=null)
		{
		    ChainTextController.Instance.Resume();
		}
    }
    
    /// <summary>
    /// After the delay, stops time without setting m_isPause. Update keeps running with zero
    /// deltaTime until something restores the time scale.
    /// </summary>
    IEnumerator pauseWithoutUI(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        Time.timeScale = 0;
        if (onTutorialPause!=null)
        {
	        onTutorialPause();
        }
    }
	
    // Wave
    private void waveInitialize()
    {
		// From wave 2 on, the camera's right limit moves forward by the first hero's distance past
		// the spawner. Wave 1 resets the ground, the camera and its limits instead, and follows
		// the left-most alive hero.
		m_currentWave++;
		m_waveTimeCounter = 0;
		       
        if (m_currentWave > 1)
        {
                // Example: first hero at x = 80 and spawner at x = 0 raise a right limit of 100 to
                // 180. This reads slot 0 even if that hero is dead.
                Vector3 m_mostRightHeroTransform = m_charaList[0].transform.position;
				float traceX = m_mostRightHeroTransform.x;
				float moveX = traceX - m_characterSpawner.transform.position.x;
				m_mainCamera.maxXAndY.x = m_mainCamera.maxXAndY.x + moveX;
        }
        else
        {
            m_ground.position = m_groundInitPosition;
            m_mainCamera.transform.position = new Vector3(0, m_mainCamera.transform.position.y, m_mainCamera.transform.position.z);
            BattleUnitController mostLeftHero = null;
			
			foreach (BattleUnitController hero in m_charaList)
			{
				if (hero == null || hero.IsDead) continue;

				if (mostLeftHero == null)
	            {
	                mostLeftHero = hero;
	            }
	            else if (mostLeftHero.transform.position.x > hero.transform.position.x)
	            {
	                mostLeftHero = hero;
	            }
			}

            if (mostLeftHero != null)
            {
                m_mainCamera.player = mostLeftHero.transform;
				switch(mostLeftHero.Unit.Data.ingamePos)
				{
					case IngamePosition.Front:
						m_mainCamera.playerOffset = CAMERA_OFFSET_FRONT;
						break;
					case IngamePosition.Middle:
						m_mainCamera.playerOffset = CAMERA_OFFSET_MIDDLE;
						break;
					case IngamePosition.Rear:
						m_mainCamera.playerOffset = CAMERA_OFFSET_REAR;
						break;
				}
            }
            else
            {
                m_mainCamera.player = null;
            }

            m_mainCamera.TrackPlayer();
            m_mainCamera.maxXAndY.x = m_origCameraXRegion.y;
            m_mainCamera.minXAndY.x = m_origCameraXRegion.x;
        }
        
        // Fires EveryWave passives a frame later with the new wave number.
        StartCoroutine(checkStartGame(m_currentWave));
    }

   	/// <summary>
   	/// Same one-frame delay as the Opening overload, for EveryWave passives with the wave index
   	/// passed on.
   	/// </summary>
   	IEnumerator checkStartGame(int waveIndex)
    {
        yield return null;
        BattleHeroList.ForEach(delegate(BattleUnitController a) {a.checkPassive(PSkillType.EveryWave, null, waveIndex); });
		BattleEnemyList.ForEach(delegate(BattleUnitController a) {a.checkPassive(PSkillType.EveryWave, null, waveIndex); });
    }
    
    // Camera Follow
    private void cameraFollowUpdate()
    {  
        // Follows the left-most alive hero, which is the rear of the party, using the offset for
        // its position. It then zooms by the tallest unit with target 1 + (max(1, height * 0.2) -
        // 1) * 0.25. Example: tallest height 15 gives 3, so the target is 1.5.
        BattleUnitController mostLeftHero = null;
        
        foreach (BattleUnitController hero in m_charaList)
        {
			if (hero == null || hero.IsDead) continue;
            
			if (mostLeftHero == null)
            {
                mostLeftHero = hero;
            }
            else if (mostLeftHero.transform.position.x > hero.transform.position.x)
            {
                mostLeftHero = hero;
            }
        }
        
        if (mostLeftHero != null)
        {
            m_mainCamera.player = mostLeftHero.transform;
			switch(mostLeftHero.Unit.Data.ingamePos)
			{
				case IngamePosition.Front:
					m_mainCamera.playerOffset = CAMERA_OFFSET_FRONT;
					break;
				case IngamePosition.Middle:
					m_mainCamera.playerOffset = CAMERA_OFFSET_MIDDLE;
					break;
				case IngamePosition.Rear:
					m_mainCamera.playerOffset = CAMERA_OFFSET_REAR;
					break;
			}
        }
        else
        {
            m_mainCamera.player = null;
        }

		IngameCameraSizeAdjust sizeAdjust = m_mainCamera.GetComponent<IngameCameraSizeAdjust> ();
		if (sizeAdjust != null)
		{
			float size = 1.0f;
			// This loop reads every listed hero, dead ones too, while the enemy loop reads alive
			// enemies only.
			foreach (BattleUnitController hero in CharaList)
			{ 
				if (hero.Height * 0.2f > size)
				{
					size = hero.Height * 0.2f;
				}
			}
			foreach (BattleUnitController enemy in BattleEnemyList)
			{ 
				if (enemy.Height * 0.2f > size)
				{
					size = enemy.Height * 0.2f;
				}
			}
			sizeAdjust.SetTargetSize(1.0f + (size - 1.0f) * 0.25f);
		}
    }
    
    // Create battle units
    private BattleUnitController createHero(GameObject prefab, BattleUnitData heroData, int order = 0)
    {                                                                                                                                                                                 
        // Spawns at the spawner minus 6 units per order step, sets up an AI player unit that
        // walks, applies skins and recomputes formation targets. Outside SkillTest, friend heroes
        // are not listed here and the caller adds them.
        GameObject hero = Instantiate(prefab, m_characterSpawner.transform.position + new Vector3(-6.0f, 0, 0) * order, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
        hero.transform.SetParent(m_characterContainer.transform);   
        
        BattleUnitController unitController = hero.GetComponent<BattleUnitController>();
        unitController.m_moveMode = BattleUnitController.ActionMode.NORMAL;
        unitController.m_mode = BattleUnitController.AIMode.AI;
        
        unitController.unitInitialzie(heroData);
        unitController.setUnitCamp(BattleUnitController.UnitCamp.PLAYER);
        // Shaders are looked up again by name on the new object's materials.
        resetShader(unitController.gameObject);

		if (m_gameMode == GameMode.SkillTest)
		{
			m_charaList.Add(unitController);
		}
		else
		{
			if (!heroData.fightData.isFriendCharater)
			{
				m_charaList.Add(unitController);
			}
		}
		
		List<string> skinList = heroData.skin;                       
		var skeleton = unitController.getSkeleton();
		// Each listed skin that exists in the skeleton is set in turn, so the last one found is
		// what remains.
		for (int i = 0; i < skinList.Count; i++)
		{                                                                                                                       
			Spine.Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
			if (skin != null)
			{
				skeleton.skeleton.SetSkin(skinList[i]); 
			}
		}                
        
        computeIngamePosition(BattleUnitController.UnitCamp.PLAYER);
        
        return unitController;
    }

	[PunRPC]
	private BattleUnitController createPunHero(PhotonPlayer player, int index, int viewId, int order)
	{
		Dorvimex.Game.Entity.HeroDBEntity heroDBEntity = OperationBase.Deserialize<Dorvimex.Game.Entity.HeroDBEntity>((string)player.CustomProperties["HeroData"]);
		GameObject prefab = GameplayPrefabHandler.getCharacterPrefab(heroDBEntity.heroExcelEntity.heroPrefab);
		BattleUnitData heroData = new BattleUnitData(heroDBEntity, new SingleHeroFightData(heroDBEntity.heroId, 100f, 0f), false);

		GameObject hero = Instantiate(prefab, m_characterSpawner.transform.position + new Vector3(-6.0f, 0, 0) * order, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
		
		PhotonView[] photonViews = hero.GetComponentsInChildren<PhotonView>();
		photonViews[0].viewID = viewId;
		
		hero.transform.SetParent(m_characterContainer.transform);   
		
		BattleUnitController unitController = hero.GetComponent<BattleUnitController>();
		unitController.m_moveMode = BattleUnitController.ActionMode.NORMAL;
		unitController.m_mode = BattleUnitController.AIMode.AI;
		
		unitController.unitInitialzie(heroData);
		unitController.setUnitCamp(BattleUnitController.UnitCamp.PLAYER);
		resetShader(unitController.gameObject);
		
		List<string> skinList = heroData.skin;                       
		var skeleton = unitController.getSkeleton();
		for (int i = 0; i < skinList.Count; i++)
		{                                                                                                                       
			Spine.Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
			if (skin != null)
			{
				skeleton.skeleton.SetSkin(skinList[i]); 
			}
		}               
		
		// If this RPC runs before local presizing, the list is sized here from the current player
		// count.
		if (m_charaList == null || m_charaList.Count == 0)
		{
			m_charaList = new List<BattleUnitController>();
			for (int i = 0; i < PhotonNetwork.playerList.Count(); i++)
			{
				m_charaList.Add(null);
			}
		}
		m_charaList[index] = unitController;

		computeIngamePosition(BattleUnitController.UnitCamp.PLAYER);
		
		return unitController;
	}
    
    /// <summary>
    /// Bench slots are 6 units apart in the order they are added. Bench heroes don't walk, and
    /// their OnCreate passives fire a frame later.
    /// </summary>
    private BattleUnitController createBenchHero(GameObject prefab, BattleUnitData heroData)
    {
        GameObject hero = Instantiate(prefab, m_benchCharacterContainer.transform.position + new Vector3(-6.0f, 0, 0) * m_benchCharaList.Count, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
        hero.transform.SetParent(m_benchCharacterContainer.transform);
        
        BattleUnitController unitController = hero.GetComponent<BattleUnitController>();
        unitController.m_moveMode = BattleUnitController.ActionMode.NONE;
        unitController.m_mode = BattleUnitController.AIMode.AI;

        unitController.unitInitialzie(heroData);
        unitController.setUnitCamp(BattleUnitController.UnitCamp.PLAYER);
        resetShader(unitController.gameObject);
        m_benchCharaList.Add(unitController);
        
		List<string> skinList = heroData.skin;                       
		var skeleton = unitController.getSkeleton();
		for (int i = 0; i < skinList.Count; i++)
		{                                                                                                                       
			Spine.Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
			if (skin != null)
			{
				skeleton.skeleton.SetSkin(skinList[i]); 
			}
		}    
        
        StartCoroutine(checkPassiveOnCreateUnit(unitController));
        
        return unitController;
    }
    
    /// <summary>
    /// Swaps a field hero and a bench hero while keeping both list indices. A living field hero
    /// hands over its exact spot; a dead one sends the replacement to the spawner, at the dead
    /// hero's target depth.
    /// </summary>
    public void SwitchHeroFromBench(int fieldHeroIndex, int benchHeroIndex)
    {
        BattleUnitController fieldHero = m_charaList[fieldHeroIndex];
        BattleUnitController benchHero = m_benchCharaList[benchHeroIndex];
        m_charaList.RemoveAt(fieldHeroIndex);
        m_benchCharaList.RemoveAt(benchHeroIndex);
        
        Vector3 oriPos = fieldHero.transform.localPosition;
        fieldHero.m_moveMode = BattleUnitController.ActionMode.NONE;
        fieldHero.transform.SetParent(m_benchCharacterContainer.transform);
        fieldHero.transform.localPosition = new Vector3(-6.0f, 0, 0) * benchHeroIndex;
        
        benchHero.transform.SetParent(m_characterContainer.transform);
        if (fieldHero.IsDead)
        {
            benchHero.transform.position = m_characterSpawner.transform.position;
			benchHero.SetTargetZ(fieldHero.GetTargetZ());
        }
        else
        {
            benchHero.transform.localPosition = oriPos;
        }
        benchHero.m_moveMode = BattleUnitController.ActionMode.NORMAL;
        
        m_charaList.Insert(fieldHeroIndex, benchHero);
        m_benchCharaList.Insert(benchHeroIndex, fieldHero);

        if (FeverUIController.Instance != null)
        {
            FeverUIController.Instance.RenewCharacterData();
        }
    }
    
    /// <summary>
    /// Spawns a minion for either camp at a given world position and lists it with that camp. An
    /// enemy minion created during fever starts frozen, and passive skills above level 0 apply at
    /// once.
    /// </summary>
    public BattleUnitController createMinion(BattleUnitController.UnitCamp unitCamp, GameObject prefab, BattleUnitData data, Vector3 position)
    {
		GameObject enemy = Instantiate(prefab, position, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
		BattleUnitController unitController = enemy.GetComponent<BattleUnitController>();
		if (unitCamp == BattleUnitController.UnitCamp.ENEMY)
		{
			enemy.transform.SetParent(m_enemyContainer.transform);        
			unitController.setFacingRight(false);
			m_enemyList.Add(unitController);
		}
		else
		{
			enemy.transform.SetParent(m_characterContainer.transform);
			m_charaList.Add(unitController);
		}
		unitController.SetAsMinion();
        unitController.m_moveMode = BattleUnitController.ActionMode.NORMAL;
        unitController.m_mode = BattleUnitController.AIMode.AI;
        if (unitCamp == BattleUnitController.UnitCamp.ENEMY && forceNewCreateEnemyMoveToNone)
        {
	        unitController.m_moveMode = BattleUnitController.ActionMode.NONE;
        }

        unitController.unitInitialzie(data);
        unitController.setUnitCamp(unitCamp);
		resetShader(unitController.gameObject);
		
		List<string> skinList = data.skin;                       
		var skeleton = unitController.getSkeleton();
		for (int i = 0; i < skinList.Count; i++)
		{                                                                                                                       
			Spine.Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
			if (skin != null)
			{
				skeleton.skeleton.SetSkin(skinList[i]); 
			}
		}               
		
		foreach (Dorvimex.Game.Entity.HeroSkillDBEntity skillData in data.m_skillList)
		{
            if (skillData.level > 0 && skillData.excelData.isPassive)
            {
                PSkillController.Instance.applyPassive(unitController, skillData);
            }
		}

		StartCoroutine(checkPassiveOnCreateUnit(unitController));
		
		return unitController;
	}
	
	/// <summary>
	/// SkillTest helper. It replaces the whole field roster with one manually controlled hero,
	/// killing the old first hero and destroying its object, and points the camera at the new one.
	/// </summary>
	public BattleUnitController switchHero(GameObject prefab, BattleUnitData heroData)
	{
		GameObject hero = Instantiate(prefab, m_characterSpawner.transform.position + new Vector3(-6.0f, 0, 0) * m_charaList.Count, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
		hero.transform.SetParent(m_characterContainer.transform);
		
		BattleUnitController unitController = hero.GetComponent<BattleUnitController>();
		unitController.m_moveMode = BattleUnitController.ActionMode.NORMAL;
		unitController.m_mode = BattleUnitController.AIMode.AI;

		unitController.unitInitialzie(heroData);
		unitController.setUnitCamp(BattleUnitController.UnitCamp.PLAYER);
		resetShader(unitController.gameObject);

		if (m_charaList.Count > 0)
		{
			m_charaList[0].dead();
			Destroy(m_charaList[0].gameObject);
		}

		m_charaList.Clear();
		m_charaList.Add(unitController);
		
		computeIngamePosition(BattleUnitController.UnitCamp.PLAYER);
		
		m_charaList[0].m_mode = BattleUnitController.AIMode.Manual;
		m_mainCamera.player = m_charaList.Last().transform;
		switch(m_charaList.Last().Unit.Data.ingamePos)
		{
			case IngamePosition.Front:
				m_mainCamera.playerOffset = CAMERA_OFFSET_FRONT;
				break;
			case IngamePosition.Middle:
				m_mainCamera.playerOffset = CAMERA_OFFSET_MIDDLE;
				break;
			case IngamePosition.Rear:
				m_mainCamera.playerOffset = CAMERA_OFFSET_REAR;
				break;
		}
		m_mainCamera.TrackPlayer();
		
		if (IngameUIController.Instance != null)
		{
			IngameUIController.Instance.closeAllUI();
		}
		
		return unitController;
	}

	/// <summary>
	/// Groups alive heroes by IngamePosition in enum order (a SortedDictionary) and makes the first
	/// unit of the first group the pivot. Each hero's target comes from its position range for
	/// being the index-th of n units in its group. The enemy camp is not handled.
	/// </summary>
	public void computeIngamePosition(BattleUnitController.UnitCamp unitCamp)
	{
		if (unitCamp == BattleUnitController.UnitCamp.PLAYER)
		{
			SortedDictionary<IngamePosition, List<BattleUnitController>> allies = new SortedDictionary<IngamePosition, List<BattleUnitController>>();
			foreach (BattleUnitController hero in m_charaList)
			{
				if (hero == null || hero.IsDead)
				{
					continue;
				}
				
				if (!allies.ContainsKey(hero.Unit.Data.ingamePos))
				{
					allies.Add(hero.Unit.Data.ingamePos, new List<BattleUnitController>());
				}
				allies[hero.Unit.Data.ingamePos].Add(hero);
			}

			// Get the pivot
			bool hasPivot = true;
			foreach (KeyValuePair<IngamePosition, List<BattleUnitController>> entry in allies)
			{
				int index = 0;
			    foreach (BattleUnitController unit in entry.Value)
				{
					if (hasPivot)
					{
						hasPivot = false;
						PlayerSide_Pivot = unit;
					}
					if (IngamePositionRangeTable.ContainsKey(unit.Unit.Data.ingamePos))
					{
						unit.m_TargetIngamePosition = IngamePositionRangeTable[unit.Unit.Data.ingamePos].getPosition(index, entry.Value.Count);
					}
					
					index++;
				}
			}
		}
	}

	public void SetGroundInitPosition(Vector3 pos)
	{
		m_groundInitPosition = pos;
		m_ground.position = pos;
	}
	
	/// <summary>
	/// Positive when the unit stands left of the pivot. Example: pivot at x = 30 and unit at x = 24
	/// give 6. Enemies and a missing pivot give 0.
	/// </summary>
	public float getIngamePosByPivot(BattleUnitController unit)
	{
		if (unit.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER && PlayerSide_Pivot != null)
		{
			return PlayerSide_Pivot.transform.position.x - unit.transform.position.x;
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// The wave number is passed into unit init. defaultDamage is taken off HP right after init,
	/// which is how earlier raid damage carries over to a new boss. The enemy goes into both enemy
	/// lists.
	/// </summary>
	private void createEnemy(GameObject prefab, BattleUnitData enemyData, Vector3 offset, long defaultDamage = 0)
	{
		GameObject enemy = Instantiate(prefab, m_enemySpawner.transform.position + offset, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
		enemy.transform.SetParent(m_enemyContainer.transform);
		
		BattleUnitController unitController = enemy.GetComponent<BattleUnitController>();
		unitController.m_moveMode = BattleUnitController.ActionMode.NORMAL;
		unitController.m_mode = BattleUnitController.AIMode.AI;

		unitController.unitInitialzie(enemyData, m_currentWave);
		unitController.setUnitCamp(BattleUnitController.UnitCamp.ENEMY);
		unitController.setFacingRight(false);
		unitController.setSortingLayer("Player");
		unitController.Unit.hpVariation (-defaultDamage);

		if (forceNewCreateEnemyMoveToNone)
		{
			unitController.m_moveMode = BattleUnitController.ActionMode.NONE;
		}
		
		resetShader(unitController.gameObject);
		
		List<string> skinList = enemyData.skin;                       
		var skeleton = unitController.getSkeleton();
		for (int i = 0; i < skinList.Count; i++)
		{                                                                                                                       
			Spine.Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
			if (skin != null)
			{
				skeleton.skeleton.SetSkin(skinList[i]); 
			}
		}               
		
		m_enemyList.Add(unitController);
		m_NonRemoveEnemyList.Add(unitController);
		
		foreach (Dorvimex.Game.Entity.HeroSkillDBEntity skillData in enemyData.m_skillList)
		{
            if (skillData.level > 0 && skillData.excelData.isPassive)
            {
                PSkillController.Instance.applyPassive(unitController, skillData);
            }
		}
		
		StartCoroutine(checkPassiveOnCreateUnit(unitController));
	}
	
	/// <summary>
	/// Builds a display-only copy. It keeps the animator for the cut-in trigger and removes the
	/// BattleUnitController so the copy takes no part in the fight. Destroy takes effect at the end
	/// of the frame, so the skeleton is still reachable below.
	/// </summary>
	private GameObject createCutInEnemy(GameObject prefab, BattleUnitData enemyData, Vector3 position)
	{
		GameObject enemy = Instantiate(prefab, position, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
		enemy.transform.SetParent(m_enemyContainer.transform);
		
		BattleUnitController unitController = enemy.GetComponent<BattleUnitController>();
		cutInAnimator = unitController.m_animator;
		unitController.setUnitCamp(BattleUnitController.UnitCamp.ENEMY);
		Destroy(unitController);
		
		List<string> skinList = enemyData.skin;
		var skeleton = unitController.getSkeleton();
		for (int i = 0; i < skinList.Count; i++)
		{
			Spine.Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
			if (skin != null)
			{
				skeleton.skeleton.SetSkin(skinList[i]); 
			}
		}               
		
		return enemy;
	}
	
	[PunRPC]
	public void createPunEnemy(int waveIndex, int waveEntryIndex, int viewId, int enemyCount)
	{
		StageWaveExcelEntity currentWaveData = s_waveEnemy[waveIndex];
		StageWaveEntry entry = s_waveEnemy[waveIndex].stageWaveData[waveEntryIndex];
		int targetId = entry.id;

		GameObject prefab = null;
		Vector3 offset = new Vector3(10 * enemyCount, 0, 0);
		BattleUnitData data = null;
		long raidDamage = 0;
		if (EnemyDataList.DataTable.ContainsKey(targetId))
		{
			data = EnemyDataList.DataTable[targetId];
			if (data != null)
			{
				data.ApplyWaveEntryData(entry);
				if (normalFightData != null && normalFightData.raidBoss != null && currentWaveData.displayWaveType == DisplayWaveType.RaidBoss)
				{
					raidDamage = normalFightData.raidBoss.damage;
					data.ApplyRaidBossHPBuff(normalFightData.raidBoss);
					data.m_showBigHPBar = true;
					data.hpBarCount = Mathf.FloorToInt((normalFightData.raidBoss.level - 1) * 0.25f) + 1;
					
					raidBossMaxHP = normalFightData.raidBoss.maxHp - raidDamage;
				}
				string abName = data.m_prefabName;
				prefab = EnemyDataList.PrefabTable[abName];
			}
		}
		
		GameObject enemy = Instantiate(prefab, m_enemySpawner.transform.position + offset, Quaternion.Euler(0f, 0f, 0f)) as GameObject;

		PhotonView[] photonViews = enemy.GetComponentsInChildren<PhotonView>();
		photonViews[0].viewID = viewId;

		enemy.transform.SetParent(m_enemyContainer.transform);
		
		BattleUnitController unitController = enemy.GetComponent<BattleUnitController>();
		unitController.m_moveMode = BattleUnitController.ActionMode.NORMAL;
		unitController.m_mode = BattleUnitController.AIMode.AI;
		
		unitController.unitInitialzie(data, m_currentWave);
		unitController.setUnitCamp(BattleUnitController.UnitCamp.ENEMY);
		unitController.setFacingRight(false);
		unitController.setSortingLayer("Player");
		unitController.Unit.hpVariation (-raidDamage);
		
		if (forceNewCreateEnemyMoveToNone)
		{
			unitController.m_moveMode = BattleUnitController.ActionMode.NONE;
		}
		
		resetShader(unitController.gameObject);
		
		List<string> skinList = data.skin;                       
		var skeleton = unitController.getSkeleton();
		for (int i = 0; i < skinList.Count; i++)
		{                                                                                                                       
			Spine.Skin skin = skeleton.skeleton.data.FindSkin(skinList[i]);
			if (skin != null)
			{
				skeleton.skeleton.SetSkin(skinList[i]); 
			}
		}               
		
		m_enemyList.Add(unitController);
		m_NonRemoveEnemyList.Add(unitController);
		
		foreach (Dorvimex.Game.Entity.HeroSkillDBEntity skillData in data.m_skillList)
		{
            if (skillData.level > 0 && skillData.excelData.isPassive)
            {
                PSkillController.Instance.applyPassive(unitController, skillData);
            }
		}
		
		StartCoroutine(checkPassiveOnCreateUnit(unitController));
	}
	
	/// <summary>
	/// Waits a frame, then fires OnCreate passives and the mode's environment buffs on the new
	/// unit.
	/// </summary>
	private IEnumerator checkPassiveOnCreateUnit(BattleUnitController unit)
	{
		yield return null;
        unit.checkPassive(PSkillType.OnCreate);
        EnvironmentBuffController.Instance.applyBuffs(m_gameMode, unit);
	}
	
	#region Unit Hp Bar

	/// <summary>
	/// Collects HP bar positions of field heroes, bench heroes and alive enemies without a big HP
	/// bar, kept sorted by x in the SortedList. It then stacks bars that would overlap. Dead
	/// enemies still get barUpdate but are not placed.
	/// </summary>
	private void battleUnitFieldBarUpdate()
	{
		SortedList<PositionFloat, KeyValuePair<Vector3, BarControl>> posBarList = new SortedList<PositionFloat, KeyValuePair<Vector3, BarControl>>();
		foreach (BattleUnitController unitController in m_charaList)
		{
			if (unitController == null || unitController.IsDead)
			{
				continue;
			}
			unitController.barUpdate();
			
			BarControl barControl = unitController.HpBar;
			if (barControl == null)
			{
				continue;
			}
			Vector3 pos = unitController.transform.position + unitController.BarOffset;
			KeyValuePair<Vector3, BarControl> kv = new KeyValuePair<Vector3, BarControl>(pos, barControl);
			PositionFloat pf = new PositionFloat();
			pf.Pos = pos.x;
			posBarList.Add(pf, kv);
		}

		foreach (BattleUnitController unitController in m_benchCharaList)
		{
			BarControl barControl = unitController.HpBar;
			if (barControl == null)
			{
				continue;
			}
			Vector3 pos = unitController.transform.position + unitController.BarOffset;
			KeyValuePair<Vector3, BarControl> kv = new KeyValuePair<Vector3, BarControl>(pos, barControl);
			PositionFloat pf = new PositionFloat();
			pf.Pos = pos.x;
			posBarList.Add(pf, kv);
		}
		
		foreach (BattleUnitController unitController in m_enemyList)
		{
			if (unitController.IsDead)
			{
				unitController.barUpdate();
				continue;
			}

			unitController.barUpdate();
			BarControl barControl = unitController.HpBar;
			if (barControl == null || unitController.Unit.Data.m_showBigHPBar)
			{
				continue;
			}
			Vector3 pos = unitController.transform.position + unitController.BarOffset;
			KeyValuePair<Vector3, BarControl> kv = new KeyValuePair<Vector3, BarControl>(pos, barControl);
			PositionFloat pf = new PositionFloat();
			pf.Pos = pos.x;
			posBarList.Add(pf, kv);
		}

		BarControl lastHPBar = null;
		List<BarControl> sameLayerHpBarList = new List<BarControl>();
		foreach(var pair in posBarList)
		{
			BarControl unitHpBar = pair.Value.Value;
			if (unitHpBar == null)
			{
				continue;
			}
			
			// z is folded into y at 0.1 per unit, so units spread in depth get slightly different
			// bar heights.
			Vector3 newPosition = new Vector3(pair.Value.Key.x, pair.Value.Key.y + pair.Value.Key.z * 0.1f, 0);
			// Volume Control
			if (sameLayerHpBarList.Count > 0)
			{
				// A bar overlaps a stacked bar when it is within one bar height vertically and 4.5
				// bar widths horizontally, and it then moves one height higher. Example: scale 1,
				// stacked bar at y = 5, new bar at y = 5.5 and 2 units away: it goes to y = 6.
				float curY = newPosition.y;
				float curZ = newPosition.x;
				for (int i = 0; i < sameLayerHpBarList.Count; i++)
				{
					lastHPBar = sameLayerHpBarList[i];
					if (Mathf.Abs(lastHPBar.transform.position.y - curY) <= lastHPBar.transform.localScale.y 
						&& Mathf.Abs(lastHPBar.transform.position.x - curZ) <= 4.5f * lastHPBar.transform.localScale.x)
					{
						curY = lastHPBar.transform.position.y + lastHPBar.transform.localScale.y;
						
						if (i >= sameLayerHpBarList.Count - 1)
						{
							sameLayerHpBarList.Add(unitHpBar);
							unitHpBar.transform.position = new Vector3(newPosition.x, curY, newPosition.z);
							break;
						}
					}
					else
					{
						// No overlap with the first stacked bar starts a fresh stack at this bar's
						// own position.
						if (i == 0)
						{
							sameLayerHpBarList.Clear();

							sameLayerHpBarList.Add(unitHpBar);
							unitHpBar.transform.position = newPosition;
							break;
						}

						// Otherwise the bar keeps the height reached so far; if it lies right of
						// the compared bar, it also replaces that bar in the stack.
						if (lastHPBar.transform.position.x > curZ)
						{
							unitHpBar.transform.position = new Vector3(newPosition.x, curY, newPosition.z);
							break;
						}
						
						sameLayerHpBarList.RemoveAt(i);
						sameLayerHpBarList.Add(unitHpBar);
						
						unitHpBar.transform.position = new Vector3(newPosition.x, curY, newPosition.z);
						break;
					}
				}
			}
			else
			{
				sameLayerHpBarList.Add(unitHpBar);
				unitHpBar.transform.position = newPosition;
			}
			lastHPBar = unitHpBar;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Lerps the black mask's alpha to zero over time, then hides it and returns the given units to
	/// the Player layer. m_isMaskFading lets a new mask stop the fade halfway.
	/// </summary>
	private IEnumerator maskFadeOutWithUnit(float time, List<BattleUnitController> unitList)
	{
	    m_isMaskFading = true;
		float timeCounter = 0;
		float origAlpha = m_blackMask.color.a;
		bool end = false;
		
		while (!end)
		{
			if (timeCounter >= time)
			{
				end = true;
				m_blackMask.gameObject.SetActive(false);
				break;
			}
            float alpha = Mathf.Lerp(origAlpha, 0, timeCounter/time);
			m_blackMask.color = new Color(0, 0, 0, alpha);
            yield return null;
            timeCounter += Time.deltaTime;
		}

		if (unitList.Count > 0)
		{
			foreach (BattleUnitController unit in unitList)
			{
				string origLayer = "Player";
				switch (unit.BattleUnitCamp)
				{
					case BattleUnitController.UnitCamp.PLAYER:
						origLayer = "Player";
						break;
					case BattleUnitController.UnitCamp.ENEMY:
						origLayer = "Player";
						break;
				}
				unit.setSortingLayer(origLayer);
            }
		}

	    m_isMaskFading = false;
	}

	#region Game Operation
	
	public bool IsEndGame
	{
		get
		{
			return m_isEndGame;
		}
	}
	
	public bool IsPause
	{
		get
		{
			return m_isPause;
		}
	}
	
	public EndGameState EndState
	{
		get
		{
			return m_endState;
		}
	}
	
	public StartGameState StartState
	{
		get
		{
			return m_startState;
		}
	}

    /// <summary>
    /// Seconds left before time-out. It goes negative only within the frame the end is detected.
    /// </summary>
    public float GameTime
    {
        get { return s_waveTime - m_gameTimeCounter; }
    }
	
	public int CurrentWave
	{
		get
		{
			return m_currentWave;
		}
	}
	
	public int MaxWave
	{
		get
		{
			return s_maxWave;
		}
	}
    
    public int MaxWaveIncludeBigBoss
    {
        get
        {
			return s_maxWaveIncludeBigBoss;
        }
    }
	
	/// <summary>
	/// pause toggles, so while running this stops time, and from the pause state it resumes time.
	/// The loss sequence starts either way.
	/// </summary>
	public void pauseToQuitBattle()
	{
		pause(true);
		StartCoroutine(startGameEnd_Lose());
	}

	/// <summary>
	/// Same toggle as above, followed by the win sequence.
	/// </summary>
	public void pauseToDirectWin()
	{
		pause(true);
		StartCoroutine(startGameEnd_Win());
	}
	
	public void pauseAndSetMusic()
	{
	    
	}
	
	public void pauseAndSetSound()
	{
	    
	}

	public bool forceNewCreateEnemyMoveToNone = false;
	/// <summary>
	/// Freezes every hero and every alive enemy. Until EndFever, newly created enemies and enemy
	/// minions also start frozen.
	/// </summary>
	public void StartFever()
	{
        forceNewCreateEnemyMoveToNone = true;
        
        foreach(BattleUnitController unit in CharaList)
        {
            unit.m_moveMode = BattleUnitController.ActionMode.NONE;
        }
        foreach(BattleUnitController unit in BattleEnemyList)
        {
            unit.m_moveMode = BattleUnitController.ActionMode.NONE;
        }

        FeverCount++;
	}

	/// <summary>
	/// Casting animation on every listed hero, dead ones included.
	/// </summary>
	public void RealStartFever()
	{
		foreach(BattleUnitController unit in CharaList)
		{
			unit.startCastingAnimate();
		}
	}

	/// <summary>
	/// Clears the spawn freeze, ends casting and sets every listed hero, dead ones too, and every
	/// alive enemy back to walking.
	/// </summary>
	public void EndFever()
	{
        forceNewCreateEnemyMoveToNone = false;

		foreach(BattleUnitController unit in CharaList)
		{
			unit.endCastingAnimate();
		}

		foreach(BattleUnitController unit in CharaList)
		{
			unit.m_moveMode = BattleUnitController.ActionMode.NORMAL;
		}
		foreach(BattleUnitController unit in BattleEnemyList)
		{
			unit.m_moveMode = BattleUnitController.ActionMode.NORMAL;
		}
	}
    
	/// <summary>
	/// Toggles rather than sets; the argument only decides whether the pause UI changes. It is
	/// ignored once the battle has ended. When resuming, the UI controller restores the chosen
	/// battle speed, with 1 as the fallback.
	/// </summary>
	public void pause(bool isShowUI = true)
	{
	    if (!m_isEndGame)
	    {
		    if (!m_isPause)
		    {
		        m_isPause = true;
		        Time.timeScale = 0.0f;
		        if (ChainTextController.Instance!=null)
		        {
		            ChainTextController.Instance.Pause();
		        }
		    }
		    else
		    {
		        m_isPause = false;
            	if (IngameUIController.Instance != null)
            	{
            		IngameUIController.Instance.ResetBattleSpeed();
            	}
                else
            	{
					Time.timeScale = 1.0f;
				}
                if (ChainTextController.Instance!=null)
                {
                    ChainTextController.Instance.Resume();
                }
		    }
		    if (isShowUI)
		    {
		    	IngameUIController.Instance.changePause(m_isPause);
	    	}
		}
	}
	
	/// <summary>
	/// Restores the time scale first, since pause or slow motion may have left it at 0 or 0.2. An
	/// empty comeFromScene leaves the scene as it is.
	/// </summary>
	public void onClicked_FinishGame(bool isWin)
	{
        Time.timeScale = 1.0f;
		if (comeFromScene == SceneName.GameHall.ToString())
		{
			BackToGameHall();
		}
		else if (comeFromScene == SceneName.TutorialStartingScene.ToString())
		{
            DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad, SceneName.StartingSceneNew.ToString(), true);
			Application.LoadLevel(SceneName.SceneLoading.ToString());
		}
		else if (comeFromScene != string.Empty)
		{
            DataPass.SetParameter<bool>(SceneLoadingSystem.IsFromInGame, true, true);
			ChangeSceneHelper.gotoFakeMode(comeFromScene);
		}
	}

	private bool isGoingToGameHall = false;
	/// <summary>
	/// Guarded so repeated clicks load the hall only once. Co-op also unsubscribes the room
	/// callbacks added in Awake.
	/// </summary>
	private void BackToGameHall()
	{
		if (!isGoingToGameHall)
		{
			isGoingToGameHall = true;
			if (m_gameMode == GameMode.CoopFight)
			{
				DataPass.SetParameter<bool>(SceneLoadingSystem.IsFromInGame, true, true);
				CoopPhotonManager.Instance.onMasterSwitchCallback -= OnMasterSwitch_Callback;
				CoopPhotonManager.Instance.onLeftRoomCallback -= OnLeftRoom_Callback;
				CoopPhotonManager.Instance.onOtherLeftRoomCallback -= OnOtherLeaveRoom_Callback;
			}
			else
			{
				DataPass.SetParameter<bool>(SceneLoadingSystem.IsFromInGame, true, true);
			}
			
			ChangeSceneHelper.gotoUIGameHall();
		}
	}
	
	#region Bridge Functions

	/// <summary>
	/// Removes the unit from its camp's field list and has it destroy itself. m_NonRemoveEnemyList
	/// keeps enemies.
	/// </summary>
	public void battleUnitDestroy(BattleUnitController controller)
	{
		switch (controller.BattleUnitCamp)
		{
            case BattleUnitController.UnitCamp.PLAYER:
	        	m_charaList.Remove(controller);
	            controller.selfDestroy();
	            break;
            case BattleUnitController.UnitCamp.ENEMY:
	        	m_enemyList.Remove(controller);
	            controller.selfDestroy();
	            break;
		}
	}
	
	public void cameraTrembling(float time = 0.5f, float force = 0.5f)
	{
		if (m_mainCamera != null)
		{
            m_mainCamera.startTremble(time, force);
		}
	}
	
	/// <summary>
	/// Each call starts its own coroutine, and whichever finishes last sets the time scale to 1.
	/// </summary>
	public void slowMotion(float time)
	{
        StartCoroutine(slow(time));
	}
	
	public void startCharaSkillFocus(BattleUnitController hero)
	{
		if (m_gameMode != GameMode.SkillTest)
		{
        	StartCoroutine(charaSkillFocus(hero));
        }
	}

    /// <summary>
    /// Removing the caller that held the Super_FX layer hands it to the newest remaining caller.
    /// Removing the last caller fades the mask over 0.3 s and returns that caster to the Player
    /// layer.
    /// </summary>
    public void endNewBlackMask(NewMaskCaller previousCaller)
    {
        //Make sure previous caller exists in chain
        if (m_blackMask != null && m_newMaskCallerList.Contains(previousCaller))
        {
            bool shouldHandSuperFX = previousCaller.isSuperFX;
            m_newMaskCallerList.Remove(previousCaller);
            if (m_newMaskCallerList.Count > 0)
            {
                if (shouldHandSuperFX)
                {
                    NewMaskCaller lastCaller = m_newMaskCallerList.LastOrDefault();
                    if (lastCaller != null)
                    {
                        lastCaller.isSuperFX = true;
                        lastCaller.m_caster.setAllSkillsLayer(true);
                    }
                }
            }
            else
            {
                m_maskFadeOut = maskFadeOutWithUnit(0.3f, new List<BattleUnitController> { previousCaller.m_caster });
                StartCoroutine(m_maskFadeOut);
            }
        }
    }

	/// <summary>
	/// Stops a running fade, shows the mask at 0.4 alpha and moves Super_FX from whichever caller
	/// had it to the new caller.
	/// </summary>
	public void startNewBlackMask(NewMaskCaller nextCaller)
	{
		if(m_blackMask != null)
		{
			if(m_isMaskFading)
			{
				StopCoroutine(m_maskFadeOut);
			}
			
			m_blackMask.gameObject.SetActive(true);
			m_blackMask.color = new Color(0, 0, 0, 0.4f);

		    foreach (NewMaskCaller caller in m_newMaskCallerList)
		    {
		        if (caller.isSuperFX)
		        {
			        caller.isSuperFX = false;
			        caller.m_caster.setAllSkillsLayer(false);
		        }
		    }

            nextCaller.isSuperFX = true;
            nextCaller.m_caster.setAllSkillsLayer(true);
			m_newMaskCallerList.Add(nextCaller);
		}
	}

    /// <summary>
    /// Shows the light mask in the given colour with no fade-in.
    /// </summary>
    public void startNewLightMask(Color mColor)
    {
	    if (m_yellowLightMask != null)
	    {
	        m_yellowLightMask.gameObject.SetActive(true);
	        m_yellowLightMask.color = mColor;
	    }
    }

    public void endNewLightMask()
    {
        StartCoroutine(LightMaskFadeOut(0.2f));
    }

	/// <summary>
	/// Lerps only the alpha to zero over time, keeping the colour, then hides the mask.
	/// </summary>
	private IEnumerator LightMaskFadeOut(float time)
	{
		if (m_yellowLightMask != null)
		{
			float timeCounter = 0;
			float origAlpha = m_yellowLightMask.color.a;
			bool end = false;
		
			while (!end)
			{
				if (timeCounter >= time)
				{
					end = true;
					m_yellowLightMask.gameObject.SetActive(false);
					break;
				}
				float alpha = Mathf.Lerp(origAlpha, 0, timeCounter/time);
				m_yellowLightMask.color = new Color(m_yellowLightMask.color.r, m_yellowLightMask.color.g, m_yellowLightMask.color.b, alpha);
				yield return null;
				timeCounter += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Works as a stack: the previous top caller drops back (skill to FX, units to Player) and the
	/// new caller's skill and units go on Super_FX above the 0.4-alpha mask.
	/// </summary>
	public void startBlackMask(MaskCaller caller)
	{
		if (m_blackMask != null)
		{
			if (m_isMaskFading)
			{
				StopCoroutine(m_maskFadeOut);
			}

			if (m_maskCallerList.Count > 0)
			{
				MaskCaller maskCaller =	m_maskCallerList[m_maskCallerList.Count - 1];
				if (maskCaller.m_skill != null)
				{
					maskCaller.m_skill.setRenderLayer("FX");
				}
				if (maskCaller.m_units.Count > 0)
				{
					foreach (BattleUnitController unit in maskCaller.m_units)
					{
						string origLayer = "Player";
						switch (unit.BattleUnitCamp)
						{
						case BattleUnitController.UnitCamp.PLAYER:
							origLayer = "Player";
							break;
						case BattleUnitController.UnitCamp.ENEMY:
							origLayer = "Player";
							break;
						}
						unit.setSortingLayer(origLayer);
					}
				}
			}
			
			m_blackMask.gameObject.SetActive(true);
			m_blackMask.color = new Color(0, 0, 0, 0.4f);
			if (caller.m_skill != null)
			{
				caller.m_skill.setRenderLayer("Super_FX");
			}

			if (caller.m_units.Count > 0)
			{
				foreach (BattleUnitController unit in caller.m_units)
				{
					unit.setSortingLayer("Super_FX");
				}
			}
			m_maskCallerList.Add(caller);
		}
	}

	/// <summary>
	/// Pops the caller. If others remain, its units return to their camp layer (enemies to Enemy)
	/// and the new top goes on Super_FX; otherwise the mask fades over 0.3 s.
	/// </summary>
	public void blackMaskFadeOut(MaskCaller caller)
	{
		if (m_blackMask != null)
		{
			m_maskCallerList.Remove (caller);
			if (m_maskCallerList.Count > 0)
			{
				if (caller.m_units.Count > 0)
				{
					foreach (BattleUnitController unit in caller.m_units)
					{
						string origLayer = "Player";
						switch (unit.BattleUnitCamp)
						{
						case BattleUnitController.UnitCamp.PLAYER:
							origLayer = "Player";
							break;
						case BattleUnitController.UnitCamp.ENEMY:
							origLayer = "Enemy";
							break;
						}
						unit.setSortingLayer(origLayer);
					}
				}

				MaskCaller lastCaller =	m_maskCallerList[m_maskCallerList.Count - 1];
				if (lastCaller.m_skill != null)
				{
					lastCaller.m_skill.setRenderLayer("Super_FX");
				}
				if (lastCaller.m_units.Count > 0)
				{
					foreach (BattleUnitController unit in lastCaller.m_units)
					{
						unit.setSortingLayer("Super_FX");
					}
				}
				
			} 
			else
			{
				m_maskFadeOut = maskFadeOutWithUnit(0.3f, caller.m_units);
				StartCoroutine(m_maskFadeOut);
			}
		}
	}

	/// <summary>
	/// Looks up every material's shader again by name. These are sharedMaterials, so the change
	/// reaches the shared material and every object that uses it.
	/// </summary>
	private void resetShader(GameObject gameObject)
	{
		Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer render in renders)
		{
			Material[] materials = render.sharedMaterials;
			for (int i = 0; i < materials.Length; i++)
			{
				materials[i].shader = Shader.Find(materials[i].shader.name);
			}
		}
	}

	public void SetAllyEnergyRecoveryRatio(float ratio)
	{
		allyGemEnergy.SetEnergyRecoveryRatio(ratio);
	}

	/// <summary>
	/// Sorts heroes and enemies by local z, largest first, and gives them sorting orders 0, 10, 20
	/// and so on. The unit with the largest z therefore draws under the others.
	/// </summary>
	public void UpdateCharacterLayer()
	{
		List<KeyValuePair<BattleUnitController, float>> unitPairList = new List<KeyValuePair<BattleUnitController, float>>();
		foreach (BattleUnitController unit in CharaList)
		{
			if (unit != null)
			{
				unitPairList.Add(new KeyValuePair<BattleUnitController, float>(unit, unit.transform.localPosition.z));
			}
		}

		foreach (BattleUnitController unit in m_enemyList)
		{
			if (unit != null && unit.gameObject != null)
			{
				unitPairList.Add(new KeyValuePair<BattleUnitController, float>(unit, unit.transform.localPosition.z));
			}
		}
		
		unitPairList.Sort((pair1, pair2) =>
		                  {
							return -1 * pair1.Value.CompareTo(pair2.Value);
						}
		                 );
		
		for (int i = 0; i < unitPairList.Count; i++)
		{
			BattleUnitController unit = unitPairList[i].Key;
			unit.setSortingLayerOrder(i * 10);
		}
	}

	/// <summary>
	/// Heroes: true when an alive hero with a lower IngamePosition value stands left of x +
	/// MINIMUN_DISTANCE. Example with distance 5: unit at 20 and a lower-position hero at 24 give
	/// true. Enemies use the mirrored test.
	/// </summary>
	public bool IsOtherUnitInSafeDistance(BattleUnitController unit)
	{
		if (unit.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
		{
			float rearX = unit.transform.localPosition.x + MINIMUN_DISTANCE_BETWEEN_POSITIONS;
			foreach(BattleUnitController hero in BattleHeroList)
			{
				if (hero != unit && (int)hero.Unit.Data.ingamePos < (int)unit.Unit.Data.ingamePos)
				{
					if (hero.transform.localPosition.x < rearX)
					{
						return true;
					}
				}
			}
		}
		else
		{
			float rearX = unit.transform.localPosition.x - MINIMUN_DISTANCE_BETWEEN_POSITIONS;
			foreach(BattleUnitController enemy in BattleEnemyList)
			{
				if (enemy != unit && (int)enemy.Unit.Data.ingamePos < (int)unit.Unit.Data.ingamePos)
				{
					if (enemy.transform.localPosition.x > rearX)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Heroes: true when an alive enemy stands ahead (greater x) and its near edge, x - width/2, is
	/// below x + distance. Example: hero at 10, distance 8, enemy at 19 with width 4 gives edge 17
	/// &lt; 18, true. Enemies use the mirrored test.
	/// </summary>
	public bool IsOtherCampUnitInAttackDistance(BattleUnitController unit, float distance)
	{
		if (unit.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
		{
			float rearX = unit.transform.localPosition.x + distance;
			foreach(BattleUnitController enemy in BattleEnemyList)
			{
				if (enemy != unit)
				{
					if (enemy.transform.localPosition.x - enemy.Width * 0.5f < rearX)
					{
						if (enemy.transform.localPosition.x > unit.transform.localPosition.x)
						{
							return true;
						}
					}
				}
			}
		}
		else
		{
			float rearX = unit.transform.localPosition.x - distance;
			foreach(BattleUnitController hero in BattleHeroList)
			{
				if (hero != unit)
				{
					if (hero.transform.localPosition.x + hero.Width * 0.5f > rearX)
					{
						if (hero.transform.localPosition.x < unit.transform.localPosition.x)
						{
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}

    /// <summary>
    /// Chains alive same-position units that stand within MINIMUN_DISTANCE of the next one into
    /// groups, then spreads each group in depth from +10 to -10. Example: 3 units get 10, 0 and
    /// -10, and a lone unit gets 0. Heroes are taken in ascending x, enemies in descending x.
    /// </summary>
    public void SyncCharZ(List<BattleUnitController> unitList)
	{
		List<BattleUnitController> sortedCharaList = new List<BattleUnitController>(unitList);
		sortedCharaList.Sort ((unitA, unitB) => {
			return unitA.transform.localPosition.x.CompareTo(unitB.transform.localPosition.x) * (unitA.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER? 1 : -1);
		});

	    while (sortedCharaList.Count > 0)
	    {
	        List<BattleUnitController> samePosList = new List<BattleUnitController>();
	        samePosList.Add(sortedCharaList[0]);
	        sortedCharaList.Remove(sortedCharaList[0]);
            BattleUnitController otherHero = IsOtherSamePosUnitInSafeDistance(samePosList[0]);
            // Stops when the link points back into the group or to a unit already grouped, so
            // every unit joins exactly one group.
            while (otherHero != null && !samePosList.Contains(otherHero) && sortedCharaList.Contains(otherHero))
	        {
	            samePosList.Add(otherHero);
	            sortedCharaList.Remove(otherHero);
	            otherHero = IsOtherSamePosUnitInSafeDistance(otherHero);
	        }

            samePosList.Sort((unitA, unitB) => unitA.transform.localPosition.z.CompareTo(unitB.transform.localPosition.z) * -1);	// from forward to backward to get looping range

	        if (samePosList.Count == 1)
	        {
	            samePosList[0].SetTargetZ(0.0f);
	        }
	        else
	        {
	            for (int i = 0; i < samePosList.Count; i++)
	            {
	                samePosList[i].SetTargetZ(10.0f - 20.0f * i / (samePosList.Count - 1));
	            }
	        }
	    }
	}

	/// <summary>
	/// Returns the nearest alive same-position unit ahead within MINIMUN_DISTANCE, or null. For
	/// heroes, ahead means greater x and below x + distance; enemies use the mirror. SyncCharZ
	/// follows these links to build groups.
	/// </summary>
	public BattleUnitController IsOtherSamePosUnitInSafeDistance(BattleUnitController unit)
	{
		if (unit == null)
		{
			return null;
		}
		if (unit.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
		{
			float rearX = unit.transform.localPosition.x + MINIMUN_DISTANCE_BETWEEN_POSITIONS;
			List<BattleUnitController> aliveHeroList = new List<BattleUnitController>(BattleHeroList);
			aliveHeroList.Sort((unitA, unitB) => unitA.transform.localPosition.x.CompareTo(unitB.transform.localPosition.x));
			foreach(BattleUnitController hero in aliveHeroList)
			{
				if (hero != unit && hero.Unit.Data.ingamePos == unit.Unit.Data.ingamePos)
				{
					if (hero.transform.localPosition.x < rearX)
					{
						if (hero.transform.localPosition.x > unit.transform.localPosition.x)
						{
							return hero;
						}
					}
				}
			}
		}
		else
		{
			float rearX = unit.transform.localPosition.x - MINIMUN_DISTANCE_BETWEEN_POSITIONS;
			List<BattleUnitController> aliveEnmyList = new List<BattleUnitController>(BattleEnemyList);
			aliveEnmyList.Sort((unitA, unitB) => unitA.transform.localPosition.x.CompareTo(unitB.transform.localPosition.x) * -1);
			foreach(BattleUnitController enemy in aliveEnmyList)
			{
				if (enemy != unit && enemy.Unit.Data.ingamePos == unit.Unit.Data.ingamePos)
				{
					if (enemy.transform.localPosition.x > rearX)
					{
						if (enemy.transform.localPosition.x < unit.transform.localPosition.x)	//for prevent hero's enemy is farther than enemy's enmey
						{
							return enemy;
						}
					}
				}
			}
		}
		
		return null;
	}

	#endregion

	/// <summary>
	/// Turns only the button component on or off; the object stays visible.
	/// </summary>
	private void enableReplaceButton(bool isEnable)
	{
		replaceButton.enabled = isEnable;
	}

	public void OnClick_ReplaceButton()
	{
	}

	/// <summary>
	/// Toggles pause before showing, then shows the story id for the chosen moment. When storyPopup
	/// is null nothing is shown and the callback never runs, so endings that open their UI inside
	/// the callback rely on the popup.
	/// </summary>
	private void playStory(StoryPlayingTime storyPlayingTime, Action<int> finishStoryCallback)
	{
		if (storyPopup != null)
		{
			pause(false);
			if (storyPlayingTime == StoryPlayingTime.Start)
			{
				storyPopup.Show(storyStart, finishStoryCallback);
			}
			else if (storyPlayingTime == StoryPlayingTime.BeforeLast)
			{
				storyPopup.Show(storyBeforeLast, finishStoryCallback);
			}
			else if (storyPlayingTime == StoryPlayingTime.Finish)
			{
				storyPopup.Show(storyFinish, finishStoryCallback);
			}
			else if (storyPlayingTime == StoryPlayingTime.Lose)
			{
				storyPopup.Show(storyLose, finishStoryCallback);
			}
		}
	}

	/// <summary>
	/// Toggles pause again after a story closes.
	/// </summary>
	private void defaultStoryFinishCallback(int storyId)
	{
		pause(false);
	}
	
	/// <summary>
	/// Adds value to a gem recovery figure kept in PlayerPrefs, writes the total into the first
	/// hero's GemRecovery attribute and shows the base rate plus that attribute's base value.
	/// CharaList must hold a hero.
	/// </summary>
	public void ChangeUnitGemRecoverySpeed(float value)
	{
		// Gem save point
		PlayerPrefs.SetFloat("GemRecoverySpeed", PlayerPrefs.GetFloat("GemRecoverySpeed", 0f) + value);
		
		CharaList[0].Unit.Data.totalAttr.getSingleAttr(AttributeType.GemRecovery).valueFromHero = PlayerPrefs.GetFloat("GemRecoverySpeed", 0f);
		gemRecoveryBaseText.text = (GameDefinitions.Instance.GEM_ENERGY_RECOVERY_PER_SECOND + CharaList[0].Unit.Data.totalAttr.getSingleAttr(AttributeType.GemRecovery).baseValue).ToString();
	}
	
	/// <summary>
	/// Only updates the label, with one decimal place.
	/// </summary>
	public void ChangeChainDecreaseSpeed(float value)
	{
		chainDecreaseSpeedText.text = value.ToString("F1");
	}
	
	private long totalDamage = 0;
	private Queue<int> damageQueue = new Queue<int>();
	private float maxDPS = 0;
	/// <summary>
	/// Clears the counters only when some DPS time has accumulated.
	/// </summary>
	public void ResetDPS()
	{
		if (totalDuringTimeForDPSCalculate > 0)
		{
			totalDamage = 0;
			totalDuringTimeForDPSCalculate = 0;
			totalDuringTimeToPrintDPS = 0;
			damageQueue.Clear();
		}
	}

	private int coopIndex = 0;
	/// <summary>
	/// Ignored when the room has fewer than MINIMUM_COOP_PLAYER players. When the leaver's id is
	/// the one stored under room key g, the master client writes its own id there and re-enables
	/// gem board input.
	/// </summary>
	public void OnOtherLeaveRoom_Callback(PhotonPlayer player)
	{
		if (PhotonNetwork.room.PlayerCount < GameDefinitions.Instance.MINIMUM_COOP_PLAYER)
		{
			return;
		}

		if (PhotonNetwork.isMasterClient && (int)PhotonNetwork.room.CustomProperties["g"] == player.ID)
		{
			ExitGames.Client.Photon.Hashtable roomCustomProperties = new ExitGames.Client.Photon.Hashtable();
			roomCustomProperties.Add("g", PhotonNetwork.player.ID);
			PhotonNetwork.room.SetCustomProperties(roomCustomProperties);

			ReGemController.Instance.isPlayerInteractble = true;
			if (ReGemController.Instance.gridMask != null)
			{
				ReGemController.Instance.gridMask.SetActive(false);
			}
		}
	}
	
	public void OnMasterSwitch_Callback(PhotonPlayer player)
	{
	}
	
	public void OnLeftRoom_Callback()
	{
	}
	
	/// <summary>
	/// Replaces every enemy with the given wave for testing. It rebuilds the enemy data from the
	/// wave, spawns the units 10 units apart with no raid damage, logs their life, attack and
	/// level, and leaves them all standing still.
	/// </summary>
	public void createEnemyInSkillTest(List<StageWaveEntry> wave)
	{
		for (int i = 0; i < m_enemyList.Count; i++)
		{
			Destroy(m_enemyList[i].gameObject);
		}
		m_enemyList.Clear();

		EnemyDataList.initializeWithWave(wave);
		
		for (int i = 0; i < wave.Count; i++)
		{
			int targetId = wave[i].id;
			if (EnemyDataList.DataTable.ContainsKey(targetId))
			{
				BattleUnitData data = EnemyDataList.DataTable[targetId];
				if (data != null)
				{
					long raidDamage = 0;
					data.ApplyWaveEntryData(wave[i]);
					string abName = data.m_prefabName;
					GameObject prefab = EnemyDataList.PrefabTable[abName];
					if (prefab != null)
					{
						Vector3 offset = new Vector3(10, 0, 0);
						Debug.Log (data.totalAttr.attributes[AttributeType.Life].totalValue);
						Debug.Log (data.totalAttr.attributes[AttributeType.Atk].totalValue);
						Debug.Log (data.unitLevel);
						createEnemy(prefab, data, Vector3.zero + offset * i, raidDamage);
					}
				}
			}
		}
		
		for (int i = 0; i < m_enemyList.Count; i++)
		{
			m_enemyList[i].m_mode = BattleUnitController.AIMode.AI;
			m_enemyList[i].m_moveMode = BattleUnitController.ActionMode.NONE;
		}
	}
	#endregion
}

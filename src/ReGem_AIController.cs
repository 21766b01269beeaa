/*
 * Drives automatic gem linking during battle: once init has run, Update starts the Check coroutine
 * whenever the mode is not NoAI and no check is already running. Check rebuilds candidate lines
 * from the grid with getAllLinesSorted and takes the first line long enough for its owner's
 * ultimate. In FullAuto with no such line, it falls back to getPhase2Check. The chosen slots are
 * selected one by one through the battle-to-gem bridge and then destroyed, with a pause before the
 * next check. Every mode switch is written to client player data and saved.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ReGem_AIController : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
    /// is destroyed.
    /// </summary>
    static ReGem_AIController _instance;
    public static ReGem_AIController Instance { get { return _instance; } }

    /// <summary>
    /// Total time spread across one whole line, so 0.3 with a 3-gem line waits 0.1 seconds after
    /// each selection.
    /// </summary>
    public float LINK_TIME = 0.3f;
    public float LINK_OVER_WAIT_TIME = 0.3f;
    public float REFRESH_CHECK_TIME = 0.3f;


    #region Attributes

    public enum AIState
    {
        NoAI,
        SemiAuto,
        FullAuto
    };

    private AIState nowState;
    /// <summary>
    /// Blocks Update from starting a second Check while one is running; only the end of Check
    /// clears it.
    /// </summary>
    private bool isChecking;
    /// <summary>
    /// Stays false until init completes, so Update does nothing before then.
    /// </summary>
    private bool isInit;

    #endregion

    #region UI DATA
    public Button btnAutoBattle;
    public GameObject lockAutoBattle;
    public GameObject autoButtonMask;
    public Text autoButtonText;
    #endregion

    #region Controller

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Returns without setting isInit when there is no gem controller, so the AI never runs in that
    /// case.
    /// </summary>
    public void init()
    {
        if (ReGemController.Instance == null)
        {
            return;
        }
        // Must run before the saved state is read below, because a locked stage overwrites the
        // stored reAIState with NoAI and the battle then starts in manual.
        CheckIsAbleToUseAutoButton();
        // In any other game mode the saved state is not applied, and nowState keeps its default of
        // NoAI until a switch is requested.
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.NormalFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.FarQuest || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.GuildDungeon)
        {
            SwitchToMode(DataManager.Instance.clientPlayerData.reAIState);
        }
        isInit = true;
    }

    private void CheckIsAbleToUseAutoButton()
    {
        // In the fake-data scene, the button is left untouched and nothing is saved.
        if (BattleContorller.Instance.comeFromScene == SceneName.Temp_FakeData.ToString())
            return;

        bool isCanUseAutoBattle = true;


        // The stage lock is applied only when this setting is non-null and the player and fight
        // data exist.
        if (GameDefinitions.Instance.SPEED_BUTTON_OPEN_STAGE != null)
        {
            if (DataManager.Instance != null && DataManager.Instance.GetPlayerData != null && BattleContorller.Instance.normalFightData != null)
            {
                CampaignStageExcelEntity statgeData = BattleContorller.Instance.normalFightData.stageData;
                StageProgressState state = DataManager.Instance.GetPlayerData.checkStageProgress(statgeData);
                // Any progress state other than cleared, including stages not yet reached,
                // disables auto battle.
                if (state != StageProgressState.cleared )
                {
                    isCanUseAutoBattle = false;
                }
            }
        }            
        if (!isCanUseAutoBattle)
        {
            btnAutoBattle.interactable = false;
            lockAutoBattle.SetActive(true);
            nowState = AIState.NoAI;
            DataManager.Instance.clientPlayerData.reAIState = AIState.NoAI;
            DataManager.Instance.saveClientCacheData();
        }        
    }

    #endregion

    // Update is called once per frame
    void Update()
    {
        if (isInit)
        {
            if (nowState != AIState.NoAI)
            {
                if (!isChecking)
                {
                    isChecking = true;
                    StartCoroutine(Check());
                }
            }
        }
    }

    #region Work

    private IEnumerator Check()
    {
        ReGemConnectLine connectLine = null;
        // Lines are rebuilt on every check, so they always reflect the grid as it is now.
        List<ReGemConnectLine> allLine = getAllLinesSorted();
        connectLine = getPhase1Check(allLine);

        if (nowState == AIState.FullAuto && connectLine == null)
        {
            connectLine = getPhase2Check(allLine);
        }

        if (connectLine != null)
        {
            foreach (DorvimexTuple<ReGemContainer, ReGemGridSlot> kvp in connectLine.list)
            {
                RG_Ingame_BattleToGemBridge.Instance.selectOneSlotAndRelated(kvp.item2);
                // The list is never empty, because a line is created holding one gem, so this
                // division is defined.
                yield return new WaitForSeconds(LINK_TIME / connectLine.list.Count);
            }
            yield return new WaitForSeconds(LINK_OVER_WAIT_TIME);
            RG_Ingame_BattleToGemBridge.Instance.destroyGemsInConnectLine();
        }
        // The pause runs whether or not a line was played, which limits how often an idle board is
        // scanned.
        yield return new WaitForSeconds(REFRESH_CHECK_TIME);
        isChecking = false;

        yield return null;
    }

    /// <summary>
    /// Walks columns from the last one down to 0, and rows upward within each column. Only idle,
    /// selectable, normal gems are used. Each gem joins the first existing line that isConnectAble
    /// accepts and whose last gem has the same owner; otherwise it starts a new line. Joining is
    /// greedy, so a gem lands in at most one line.
    /// </summary>
    private List<ReGemConnectLine> getAllLinesSorted()
    {
        List<ReGemConnectLine> checkList = new List<ReGemConnectLine>();

        //마지막줄부터 -1까지
        for (int x = ReGemController.Instance.GEM_GRID_WIDTH - 1; x >= 0; x--)
        {
            for (int y = 0; y < ReGemController.Instance.GEM_GRID_HEIGHT; y++)
            {
                ReGemGridSlot slot = ReGemController.Instance.gemGrid.realGridSlots[x, y];
                if (slot.finalGem != null && slot.finalGem.currentState == RG_GemState.Idle && (slot.finalGem.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc) && slot.ableToSelect)
                {
                    bool isInsert = false;
                    foreach (ReGemConnectLine line in checkList)
                    {
                        if (slot.isConnectAble(line) && slot.finalGem.gemFunction.owningChar == line.list.Last().item1.gemFunction.owningChar)
                        {
                            line.list.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(slot.finalGem, slot));
                            isInsert = true;
                            break;
                        }
                    }
                    //아직 리스트가 없음.
                    if(!isInsert)
                    {
                        ReGemConnectLine line = new ReGemConnectLine();
                        line.list.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(slot.finalGem, slot));
                        checkList.Add(line);
                    }
                }
            }
        }

        // Sorts longest first. List.Sort is not stable, so lines of equal length may come out in
        // any order.
        checkList.Sort(delegate (ReGemConnectLine x, ReGemConnectLine y)
        {
            return y.list.Count.CompareTo(x.list.Count);
        });

        return checkList;
    }

    /// <summary>
    /// Because the input is sorted, this returns the longest line that meets its owner's ultimate
    /// cost. For example, with lines of 5 and 3 gems and an owner needing 4, the 5-gem line is
    /// returned. Owners outside the team range are skipped.
    /// </summary>
    private ReGemConnectLine getPhase1Check(List<ReGemConnectLine> allLine)
    {
        foreach (ReGemConnectLine line in allLine)
        {
            int owningIndex = line.list.Last().item1.gemFunction.owningChar;
            if (owningIndex >= 0 && owningIndex < GameDefinitions.Instance.HEROES_PER_TEAM)
            {
                int requiredGemCount = BattleContorller.Instance.CharaList[owningIndex].Unit.Data.heroData.heroExcelEntity.ultimateRequireGems;
                if (line.list.Count >= requiredGemCount)
                {
                    return line;
                }
            }
        }

        return null;
    }

    private ReGemConnectLine getPhase2Check(List<ReGemConnectLine> allLine)
    {
        for (int x = 0; x < ReGemController.Instance.GEM_GRID_WIDTH; x++)
        {
            for (int y = 0; y < ReGemController.Instance.GEM_GRID_HEIGHT; y++)
            {
                ReGemGridSlot slot = ReGemController.Instance.gemGrid.realGridSlots[x, y];
                // Gives up while any slot is empty or its gem is not idle, so nothing is chosen
                // while the board is still settling.
                if (slot.finalGem == null || slot.finalGem.currentState != RG_GemState.Idle)
                {
                    return null;
                }
            }
        }

        Dictionary<int, ReGemGridSlot> ultimateDictionary = new Dictionary<int, ReGemGridSlot>();
        Dictionary<int, int> gemCountDictionary = new Dictionary<int, int>();
        for (int x = 0; x < ReGemController.Instance.GEM_GRID_WIDTH; x++)
        {
            for (int y = 0; y < ReGemController.Instance.GEM_GRID_HEIGHT; y++)
            {
                ReGemGridSlot slot = ReGemController.Instance.gemGrid.realGridSlots[x, y];
                if (slot.finalGem != null && slot.finalGem.currentState == RG_GemState.Idle && slot.ableToSelect)
                {
                    int owningIndex = slot.finalGem.gemFunction.owningChar;
                    if (owningIndex >= 0 && owningIndex < GameDefinitions.Instance.HEROES_PER_TEAM)
                    {
                        // If an owner has several ultimate gems, the one scanned last replaces the
                        // others.
                        if (slot.finalGem.gemFunction.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc)
                        {
                            ultimateDictionary[owningIndex] = slot;
                        }
                        if (!gemCountDictionary.ContainsKey(owningIndex))
                        {
                            gemCountDictionary.Add(owningIndex, 0);
                        }
                        // Counts selectable idle gems of every type, ultimates included, for each
                        // owner.
                        gemCountDictionary[owningIndex] += 1;
                    }
                }
            }
        }

        // Chooses the owner with the most gems among those holding an ultimate. For example, owner
        // 0 with 4 gems and an ultimate beats owner 1 with 6 gems and none. Because the comparison
        // is strict, a tie keeps whichever owner the dictionary enumerates first.
        if (ultimateDictionary.Count > 0)
        {
            int maxCount = 0;
            int targetIndex = -1;
            foreach (KeyValuePair<int, int> kvp in gemCountDictionary)
            {
                if (ultimateDictionary.ContainsKey(kvp.Key))
                {
                    if (kvp.Value > maxCount)
                    {
                        targetIndex = kvp.Key;
                        maxCount = kvp.Value;
                    }
                }
            }
            if (ultimateDictionary.ContainsKey(targetIndex))
            {
                // An ultimate gem is played as a one-gem line.
                ReGemConnectLine connectLine = new ReGemConnectLine();
                connectLine.list.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(ultimateDictionary[targetIndex].finalGem, ultimateDictionary[targetIndex]));
                return connectLine;
            }
        }

        // With no ultimate available, the longest normal line is played even if it is shorter than
        // the ultimate cost.
        if (allLine.Count > 0)
        {
            return allLine[0];
        }

        return null;
    }

   
    #endregion
    #region View

    /// <summary>
    /// Toggles only between NoAI and FullAuto; SemiAuto can be set only through SwitchToMode.
    /// </summary>
    public void SwitchAutoMode()
    {
        if (nowState == AIState.NoAI)
        {
            //지금은 비상태
            SwitchToMode(AIState.FullAuto);
        }
        else
        {
            //지금은 오토
            SwitchToMode(AIState.NoAI);
        }
    }

    /// <summary>
    /// Each call saves the client cache, even when the state has not changed.
    /// </summary>
    public void SwitchToMode(AIState state)
    {
        nowState = state;
        DataManager.Instance.clientPlayerData.reAIState = nowState;
        DataManager.Instance.saveClientCacheData();

        if (nowState == AIState.NoAI)
        {
            RG_Ingame_BattleToGemBridge.Instance.changeAIMode(false);
            autoButtonText.text = "Manual";
        }
        else if(nowState == AIState.SemiAuto)
        {
            // SemiAuto does not call changeAIMode, so the bridge keeps whatever AI mode it had
            // before.
            autoButtonText.text = "Semi";
        }
        else
        {
            RG_Ingame_BattleToGemBridge.Instance.changeAIMode(true);
            autoButtonText.text = "Auto";
        }
    }

    #endregion
}

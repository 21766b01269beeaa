/*
 * Runs scripted tutorial steps during a battle, driven by table rows. Init collects the rows for
 * the current stage. Each frame, Update advances timers and starts the first row whose trigger
 * condition holds. Starting a row freezes Time.timeScale and shows a finger hint, gem blocks and a
 * blocker overlay. The step ends when its finish condition holds. Trigger and finish conditions
 * are underscore-separated strings that are parsed on every check, and they read flags set by
 * OnStartGame, SetNextWave, OnFeverStart, OnSkillCast and OnForegroundClick. Queued text is typed
 * out by a coroutine that restarts itself, and Update copies its output into the Text every frame.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class NewBattleTutorialController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before Awake and after
    /// destruction; a later instance overwrites it.
    /// </summary>
    private static NewBattleTutorialController _instance;

    public Text text;

    public GameObject finger;

    /// <summary>
    /// Local position the finger is moved to for the fever-button step, used in place of a gem grid
    /// index.
    /// </summary>
    public Vector3 feverPos = Vector3.zero;

    /// <summary>
    /// Overlays picked by step kind: index 0 for text or timed steps, 2 for the fever button, and 1
    /// for every other finish type, so at least three entries are needed.
    /// </summary>
    public List<GameObject> blockingList = new List<GameObject>();

    /// <summary>
    /// Matched by position to a tutorial's gemState rows in SetGemBlocks, so it needs at least as
    /// many entries as any gemState list.
    /// </summary>
    public List<GameObject> gemBlocks = new List<GameObject>();

    /// <summary>
    /// Speed of the finger path: each segment takes 1 / 4 = 0.25 seconds of real time.
    /// </summary>
    private float fingerAnimationSpeed = 4f;

    /// <summary>
    /// Real-time pause in seconds before a finger animation repeats.
    /// </summary>
    private float fingerAnimationDelay = 0.8f;

    /// <summary>
    /// Battle-speed-scaled time since the last tutorial ended, read by "AfterTutorial" triggers and
    /// reset in EndTutorial.
    /// </summary>
    private float timeAfterLastTutorial;

    /// <summary>
    /// Scaled time since SetNextWave, read by "AfterWave" triggers.
    /// </summary>
    private float timeAfterWave;

    /// <summary>
    /// Tutorial running now, or null; while it is set, Update checks no triggers.
    /// </summary>
    private BattleTutorialExcelEntity nowTutorial;

    /// <summary>
    /// Rows still waiting to trigger; a row is removed when it starts, so it runs at most once per
    /// Init.
    /// </summary>
    private List<BattleTutorialExcelEntity> tutorialList = new List<BattleTutorialExcelEntity>();

    /// <summary>
    /// Scaled time since the running tutorial began, read by the "AfterTime" finish.
    /// </summary>
    private float timeAfterTutorial;

    /// <summary>
    /// Id of the last finished tutorial, -1 until the first one ends.
    /// </summary>
    private int lastTutorialId = -1;

    /// <summary>
    /// Set by OnSkillCast and read by the "AfterGemSkill" and "AfterUltimate" finishes; cleared at
    /// the start and end of each step.
    /// </summary>
    private bool hasCastSkill;

    /// <summary>
    /// Set by a tap after all queued text is shown, and read by the "UserClickAfterTextEnd" finish.
    /// </summary>
    private bool hasNoText;

    /// <summary>
    /// Set by OnStartGame for "StageStart" triggers; nothing here clears it.
    /// </summary>
    private bool hasStartGame;

    /// <summary>
    /// Set by OnFeverStart and read by the "UseFeverButton" finish.
    /// </summary>
    private bool hasStartFever;

    /// <summary>
    /// Wave number passed to SetNextWave, -1 before the first call.
    /// </summary>
    private int nowWave = -1;

    /// <summary>
    /// Real seconds between typed characters.
    /// </summary>
    private float showDelayTime = 0.02f;

    /// <summary>
    /// Text entries for the running step; ShowString types the head and removes it when complete.
    /// </summary>
    private List<TutorialTextExcelEntity> waitingShowText = new List<TutorialTextExcelEntity>();

    /// <summary>
    /// Partly revealed text that Update writes into text every frame.
    /// </summary>
    private string realShowString = string.Empty;

    /// <summary>
    /// True while ShowString is typing; clearing it makes the next typing step jump to the full
    /// string.
    /// </summary>
    private bool isShowing;

    /// <summary>
    /// Request to begin typing the next queued entry, set when a step starts or on a tap after an
    /// entry finishes.
    /// </summary>
    private bool showNext;

    public static NewBattleTutorialController Instance => _instance;

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Returns with nothing changed if battle data or the tutorial table is missing, or if tutorial
    /// display is turned off.
    /// </summary>
    public void Init()
    {
        if (BattleContorller.Instance == null || BattleContorller.Instance.normalFightData == null || DataWithIDManager<BattleTutorialExcelEntity, int>.Instance.GetList == null)
        {
            return;
        }
        if (DataManager.Instance != null && !DataManager.Instance.isShowBattleTutorial)
        {
            return;
        }
        hasCastSkill = false;
        hasNoText = false;
        hasStartFever = false;
        // Ultimate casts reported by the battle controller set hasCastSkill through OnSkillCast.
        BattleContorller.Instance.onUltimateCast += OnSkillCast;
        string iD = BattleContorller.Instance.normalFightData.stageData.ID;
        tutorialList = new List<BattleTutorialExcelEntity>();
        foreach (BattleTutorialExcelEntity item in DataWithIDManager<BattleTutorialExcelEntity, int>.Instance.GetList)
        {
            // triggerStageId is compared as a string with the stage ID.
            if (!(item.triggerStageId == iD))
            {
                continue;
            }
            if (item.gemState.Count > 0)
            {
                // Rows that script gems are kept only when there is no player data or the stage is
                // the player's newest; other rows for the stage are always kept.
                if (DataManager.Instance.isShowBattleTutorial && (DataManager.Instance.GetPlayerData == null || DataManager.Instance.GetPlayerData.checkStageProgress(BattleContorller.Instance.normalFightData.stageData) == StageProgressState.Newest))
                {
                    tutorialList.Add(item);
                }
            }
            else
            {
                tutorialList.Add(item);
            }
        }
        // Only the first row is checked; when it scripts gems, the board is locked before the
        // player can move gems.
        if (tutorialList.Count > 0 && tutorialList[0].gemState.Count > 0)
        {
            SetAllGemBlock(isBlock: true);
            RG_Ingame_BattleToGemBridge.Instance.disableAllGemSlot();
        }
    }

    public void OnStartGame()
    {
        hasStartGame = true;
    }

    public void OnFeverStart()
    {
        hasStartFever = true;
    }

    public void OnSkillCast()
    {
        hasCastSkill = true;
    }

    private void Update()
    {
        // Triggers are checked only when no step is running and the battle is neither paused nor
        // ended.
        if (tutorialList.Count > 0 && nowTutorial == null && !BattleContorller.Instance.IsPause && BattleContorller.Instance.EndState == BattleContorller.EndGameState.NONE)
        {
            // Time.timeScale is 0 during a step, so timers add unscaled delta times battle speed;
            // at speed 2, one real second adds 2.
            timeAfterLastTutorial += Time.unscaledDeltaTime * IngameUIController.Instance.GetBattleSpeed();
            timeAfterWave += Time.unscaledDeltaTime * IngameUIController.Instance.GetBattleSpeed();
            // Rows are checked in list order and the first match wins.
            foreach (BattleTutorialExcelEntity tutorial in tutorialList)
            {
                if (CheckIsTutorialTrigger(tutorial))
                {
                    timeAfterTutorial = 0f;
                    nowTutorial = tutorial;
                    StartTutorial();
                    break;
                }
            }
            if (nowTutorial != null)
            {
                // Removed after the loop so the list is not changed while it is being iterated.
                tutorialList.Remove(nowTutorial);
            }
        }
        if (nowTutorial != null)
        {
            timeAfterTutorial += Time.unscaledDeltaTime * IngameUIController.Instance.GetBattleSpeed();
            if (CheckIsTutorialEnd())
            {
                EndTutorial();
            }
        }
        // Typing starts only when nothing is being typed, an entry is queued and showNext asks for
        // it.
        if (!isShowing && waitingShowText.Count > 0 && showNext)
        {
            realShowString = string.Empty;
            isShowing = true;
            showNext = false;
            StartCoroutine(ShowString(0));
        }
        text.text = realShowString;
    }

    /// <summary>
    /// Accepted formats are "StageStart", "AfterWave_&lt;wave&gt;_&lt;seconds&gt;" and
    /// "AfterTutorial_&lt;id&gt;_&lt;seconds&gt;". For example, "AfterWave_2_1.5" fires once
    /// nowWave is 2 and more than 1.5 scaled seconds have passed since SetNextWave(2).
    /// </summary>
    private bool CheckIsTutorialTrigger(BattleTutorialExcelEntity excelData)
    {
        string[] array = excelData.triggerCondition.Split('_');
        string triggerType = array[0];
        if (triggerType == "StageStart")
        {
            if (hasStartGame)
            {
                return true;
            }
        }
        else
        {
            // Every type other than "StageStart" has both numbers parsed before its type is
            // checked, so it needs three parts; unknown types return false.
            int waveOrTutorialId = int.Parse(array[1]);
            float delaySeconds = float.Parse(array[2]);
            if (triggerType == "AfterWave")
            {
                if (waveOrTutorialId == nowWave && timeAfterWave > delaySeconds)
                {
                    return true;
                }
            }
            else if (triggerType == "AfterTutorial" && waveOrTutorialId == lastTutorialId && timeAfterLastTutorial > delaySeconds)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finish formats are "UserClickAfterTextEnd", "AfterTime_&lt;seconds&gt;",
    /// "AfterGemSkill_&lt;count&gt;", "AfterUltimate" and "UseFeverButton". For example,
    /// "AfterTime_3" ends once timeAfterTutorial passes 3. Any unknown type ends the step at once.
    /// </summary>
    private bool CheckIsTutorialEnd()
    {
        if (nowTutorial == null)
        {
            return true;
        }
        string[] array = nowTutorial.finishCondition.Split('_');
        string finishType = array[0];
        if (finishType == "UserClickAfterTextEnd")
        {
            if (hasNoText)
            {
                return true;
            }
        }
        else if (finishType == "AfterTime")
        {
            float finishSeconds = float.Parse(array[1]);
            if (timeAfterTutorial > finishSeconds)
            {
                return true;
            }
        }
        else if (finishType == "AfterGemSkill" || finishType == "AfterUltimate")
        {
            if (hasCastSkill)
            {
                return true;
            }
        }
        else if (finishType == "UseFeverButton")
        {
            if (hasStartFever)
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }

    private void StartTutorial()
    {
        // Stops scaled time; all timers and animations here run on unscaled or real time, so they
        // keep going.
        Time.timeScale = 0f;
        string[] array = nowTutorial.finishCondition.Split('_');
        string finishType = array[0];
        // Flags are cleared so events from before this step cannot finish it at once.
        hasCastSkill = false;
        hasNoText = false;
        hasStartFever = false;
        SetFinger(nowTutorial.hintPath);
        SetGemBlocks(nowTutorial.gemState);
        // Forces the board into the gem layout scripted by the row.
        RG_Ingame_BattleToGemBridge.Instance.ForceChangeGemValueByListOfStringList(nowTutorial.gemState);
        if (finishType == "AfterGemSkill")
        {
            // The number after the underscore sets the minimum drag count; EndTutorial resets it
            // by calling setMinDragCount with no argument.
            RG_Ingame_BattleToGemBridge.Instance.setMinDragCount(int.Parse(array[1]));
        }
        if (finishType == "UserClickAfterTextEnd" || finishType == "AfterTime")
        {
            blockingList[0].SetActive(value: true);
        }
        else if (finishType == "UseFeverButton")
        {
            blockingList[2].SetActive(value: true);
            // Charges the energy bar to full so the fever button can be pressed during this step.
            EnergyBarController.Instance.DirectChargeMax();
            SetFingerAtFever();
        }
        else
        {
            blockingList[1].SetActive(value: true);
        }
        waitingShowText = nowTutorial.GetTextList();
        // Typing begins on the next Update.
        showNext = true;
    }

    private void EndTutorial()
    {
        IngameUIController.Instance.ResetBattleSpeed();
        // Recording the id and restarting the timer lets "AfterTutorial" rows chain from this
        // step.
        lastTutorialId = nowTutorial.id;
        timeAfterLastTutorial = 0f;
        RG_Ingame_BattleToGemBridge.Instance.setMinDragCount();
        foreach (GameObject blocking in blockingList)
        {
            blocking.SetActive(value: false);
        }
        waitingShowText = new List<TutorialTextExcelEntity>();
        realShowString = string.Empty;
        text.text = string.Empty;
        // Hiding the finger stops the running finger coroutines, since they check activeSelf.
        finger.SetActive(value: false);
        // If the next row scripts gems, the board stays locked. Otherwise it is unlocked and gem
        // slots are re-enabled, except after the fever step.
        if (tutorialList.Count > 0 && tutorialList[0].gemState.Count > 0)
        {
            SetAllGemBlock(isBlock: true);
            RG_Ingame_BattleToGemBridge.Instance.disableAllGemSlot();
        }
        else
        {
            SetAllGemBlock(isBlock: false);
            string[] array = nowTutorial.finishCondition.Split('_');
            string finishType = array[0];
            if (finishType != "UseFeverButton")
            {
                RG_Ingame_BattleToGemBridge.Instance.enableAllGemSlot();
            }
        }
        // Clearing nowTutorial lets Update look for the next trigger.
        nowTutorial = null;
        hasNoText = false;
        hasCastSkill = false;
        hasStartFever = false;
    }

    /// <summary>
    /// Each row holds a gem key and a BattleTutorialGemType number. The first pass takes the key of
    /// the last row marked SelectTrue_Ultimate. The second pass shows the block at the same
    /// position for SelectFalse_..._ForUlt rows whose key differs from that key, and hides every
    /// other block. For example, rows ("A", SelectTrue_Ultimate) and ("B",
    /// SelectFalse_Normal_ForUlt) leave block 0 hidden and block 1 shown.
    /// </summary>
    private void SetGemBlocks(List<StringList> input)
    {
        string target = string.Empty;
        for (int i = 0; i < input.Count; i++)
        {
            int item = int.Parse(input[i].List[1]);
            if ((BattleTutorialGemType)item == BattleTutorialGemType.SelectTrue_Ultimate)
            {
                target = input[i].List[0];
            }
        }
        for (int j = 0; j < input.Count; j++)
        {
            int item2 = int.Parse(input[j].List[1]);
            BattleTutorialGemType battleTutorialGemType = (BattleTutorialGemType)item2;
            if ((battleTutorialGemType == BattleTutorialGemType.SelectFalse_Normal_ForUlt || battleTutorialGemType == BattleTutorialGemType.SelectFalse_Ultimate_ForUlt) && input[j].List[0] != target)
            {
                gemBlocks[j].SetActive(value: true);
            }
            else
            {
                gemBlocks[j].SetActive(value: false);
            }
        }
    }

    private void SetAllGemBlock(bool isBlock)
    {
        for (int i = 0; i < gemBlocks.Count; i++)
        {
            gemBlocks[i].SetActive(isBlock);
        }
    }

    private void SetFingerAtFever()
    {
        // Uses localPosition, while grid hints set the world position.
        finger.transform.localPosition = feverPos;
        finger.SetActive(value: true);
        StartCoroutine(FingerClickAnimation());
    }

    /// <summary>
    /// An empty list hides the finger, one index plays a tap in place, and more indices trace a
    /// path between them.
    /// </summary>
    private void SetFinger(List<int> fingerPosList)
    {
        if (fingerPosList.Count > 0)
        {
            finger.transform.position = GetFingerPositionByIndex(fingerPosList[0]);
            finger.SetActive(value: true);
            if (fingerPosList.Count > 1)
            {
                StartCoroutine(FingerPathAnimation(fingerPosList));
            }
            else
            {
                StartCoroutine(FingerClickAnimation());
            }
        }
        else
        {
            finger.SetActive(value: false);
        }
    }

    /// <summary>
    /// Moves the finger along consecutive grid positions, updating about every 0.01 real seconds,
    /// then pauses for fingerAnimationDelay and starts a fresh copy of itself. Positions are read
    /// again at each step, so the path follows the grid.
    /// </summary>
    private IEnumerator FingerPathAnimation(List<int> fingerPostList)
    {
        int nowPosIndex = 0;
        while (nowPosIndex < fingerPostList.Count - 1 && finger.activeSelf)
        {
            float moveStartTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < moveStartTime + 1f / fingerAnimationSpeed && finger.activeSelf)
            {
                Vector3 startPos = GetFingerPositionByIndex(fingerPostList[nowPosIndex]);
                Vector3 endPost = GetFingerPositionByIndex(fingerPostList[nowPosIndex + 1]);
                // t is elapsed time × speed, so with speed 4 it reaches 1 after 0.25 s;
                // Vector3.Lerp clamps t to 1.
                finger.transform.position = Vector3.Lerp(startPos, endPost, (Time.realtimeSinceStartup - moveStartTime) * fingerAnimationSpeed);
                float thisDelayStartTime = Time.realtimeSinceStartup;
                while (Time.realtimeSinceStartup < thisDelayStartTime + 0.01f)
                {
                    yield return null;
                }
            }
            nowPosIndex++;
        }
        yield return null;
        float delayStartTime = Time.realtimeSinceStartup;
        // The loop ends only if the finger is inactive at this check.
        if (!finger.activeSelf)
        {
            yield break;
        }
        while (Time.realtimeSinceStartup < delayStartTime + fingerAnimationDelay)
        {
            yield return null;
        }
        StartCoroutine(FingerPathAnimation(fingerPostList));
    }

    private IEnumerator FingerClickAnimation()
    {
        Vector3 oriPos = finger.transform.position;
        // The tap moves the finger by (5, -5) over 0.1 s and back over 0.1 s.
        Vector3 diffPos = oriPos + new Vector3(5f, -5f);
        float moveStartTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < moveStartTime + 0.1f && finger.activeSelf)
        {
            finger.transform.position = Vector3.Lerp(oriPos, diffPos, (Time.realtimeSinceStartup - moveStartTime) / 0.1f);
            float thisDelayStartTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < thisDelayStartTime + 0.01f)
            {
                yield return null;
            }
        }
        moveStartTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < moveStartTime + 0.1f && finger.activeSelf)
        {
            finger.transform.position = Vector3.Lerp(diffPos, oriPos, (Time.realtimeSinceStartup - moveStartTime) / 0.1f);
            float thisDelayStartTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < thisDelayStartTime + 0.01f)
            {
                yield return null;
            }
        }
        yield return null;
        float delayStartTime = Time.realtimeSinceStartup;
        if (!finger.activeSelf)
        {
            yield break;
        }
        while (Time.realtimeSinceStartup < delayStartTime + fingerAnimationDelay)
        {
            yield return null;
        }
        StartCoroutine(FingerClickAnimation());
    }

    private Vector3 GetFingerPositionByIndex(int index)
    {
        // Turns the table index into a grid cell and takes its centre position.
        DorvimexTuple<int, int> dorvimexTuple = RG_Ingame_BattleToGemBridge.Instance.transfromExcelIndexToGridIndex(index);
        Vector3 vector = RG_Ingame_BattleToGemBridge.Instance.getMiddlePosOfIndex(dorvimexTuple.item1, dorvimexTuple.item2);
        Vector3 vector2 = new Vector3(0f, -110f, 0f);
        // The -110 y offset is scaled by this object's lossyScale; at a scale of 0.01 it becomes
        // -1.1.
        vector2.Scale(base.transform.lossyScale);
        return vector + vector2;
    }

    public void SetNextWave(int nowWave)
    {
        timeAfterWave = 0f;
        this.nowWave = nowWave;
    }

    /// <summary>
    /// Clearing isShowing makes the next ShowString step show the whole string and dequeue it.
    /// </summary>
    private void DirectShowFullText()
    {
        if (waitingShowText.Count > 0 && isShowing)
        {
            isShowing = false;
        }
    }

    private void ShowNextText()
    {
        if (waitingShowText.Count > 0)
        {
            showNext = true;
        }
    }

    /// <summary>
    /// Reveals one more character of the first queued text every showDelayTime seconds of real
    /// time (timeScale is 0). A "&lt;" jumps over a whole tag, and an opened colour tag is closed
    /// with "&lt;/color&gt;" while typing so the rich text stays valid. If isShowing is cleared (a
    /// tap), the full string is shown at once. The text is dequeued once complete.
    /// </summary>
    private IEnumerator ShowString(int endIndex, bool needEndTag = false)
    {
        // Reads the head of the queue again on every step.
        string showString = string.Empty + waitingShowText[0].tutorialContent;
        if (isShowing)
        {
            endIndex++;
        }
        else
        {
            // A skip sets endIndex to the length, so the check below dequeues the entry on this
            // step.
            endIndex = showString.Length;
            realShowString = showString;
        }
        // For "Hi", endIndex is raised to 1 before it is first used, so "Hi" shows at once; the
        // next step reaches 2, and 3 > 2 removes the entry.
        if (endIndex + 1 > showString.Length)
        {
            isShowing = false;
            waitingShowText.RemoveAt(0);
            // After an entry is dequeued, showNext is still false, so the next entry waits for a
            // tap.
            yield return null;
            yield break;
        }
        string endTagString = "</color>";
        // A "</color>" that is not at the very end is skipped and needEndTag is cleared. Any other
        // tag is advanced to its ">", and needEndTag is set so that "</color>" is appended to the
        // partial string.
        if (showString[endIndex] == '<')
        {
            if (endIndex + endTagString.Length < showString.Length && showString.Substring(endIndex, endTagString.Length) == endTagString)
            {
                endIndex += endTagString.Length;
                needEndTag = false;
            }
            else
            {
                needEndTag = true;
                while (showString[endIndex] != '>' && endIndex + 2 < showString.Length)
                {
                    endIndex++;
                }
            }
        }
        realShowString = ((!needEndTag) ? showString.Substring(0, endIndex + 1) : (showString.Substring(0, endIndex + 1) + endTagString));
        yield return new WaitForSecondsRealtime(showDelayTime);
        // Each character starts a new coroutine that carries endIndex and needEndTag forward.
        StartCoroutine(ShowString(endIndex, needEndTag));
    }

    /// <summary>
    /// While text is typing, a tap shows it in full. If entries remain, a tap starts the next one.
    /// Once all text is done, a tap sets hasNoText, which ends "UserClickAfterTextEnd" steps.
    /// </summary>
    public void OnForegroundClick()
    {
        if (isShowing)
        {
            DirectShowFullText();
        }
        else if (waitingShowText.Count > 0)
        {
            ShowNextText();
        }
        else
        {
            hasNoText = true;
        }
    }
}

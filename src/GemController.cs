/*
 * Builds and runs the battle screen's gem board. Init fills a two-dimensional array of grid cells,
 * indexed [x, y], and gives each cell a gem and a hidden fog mask. Input comes through
 * addSelectPath, rowbackSelectPath and clearSelectPath, which keep m_selectPath, each gem's SELECT
 * state and the drawn lines in step. pathCalculate then casts character skills and hands off to
 * pathCalculateAndDisappear, which marks gems DISAPPEAR and starts waitForNext to drop and refill
 * them. Refilling either runs all the time in the keepRenew coroutine or once after each fall, as
 * m_renewTpye selects. A gem value picks its character by value % 3, and adding 3 to a value below
 * 3 gives its special variant.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

using LitJson;

/// <summary>
/// Awake publishes the single live instance through Instance. Every method that indexes m_gridMap
/// or m_maskMap needs Init to have built them first; until then those arrays are null and indexing
/// them throws.
/// </summary>
public class GemController : MonoBehaviour {

	/// <summary>
	/// Invoked at the very start of pathCalculateAndDisappear, before any gem changes state or
	/// m_selectPath is cleared, so subscribers still see the completed selection.
	/// </summary>
	public delegate void PathCalculateSuccessCallback();
    public PathCalculateSuccessCallback onPathCalculateSuccess;
    
    public delegate void AnyGemChangeDelegate();
    public AnyGemChangeDelegate gemChangeCallback;

    /// <summary>
    /// Parent for the grid cell objects that Init creates, one per board coordinate.
    /// </summary>
    [SerializeField]
    private GameObject m_gemMapContainer;
    /// <summary>
    /// Parent for the connecting-line objects. clearLineEffect destroys every child here, so
    /// nothing else should be parented under it.
    /// </summary>
    [SerializeField]
    private GameObject m_gemLineContainer;
    /// <summary>
    /// Parent for every explosion effect spawned when gems or nearby rocks disappear.
    /// </summary>
    [SerializeField]
    private GameObject m_gemFxContainer;
    /// <summary>
    /// Parent for the gem-to-character effect objects spawned while a selected path is being
    /// cleared.
    /// </summary>
    [SerializeField]
    private GameObject m_gemToCharContainer;
    [SerializeField]
    private Camera m_mainCamera;
    [SerializeField]
    private Canvas m_canvas;
    /// <summary>
    /// Holds one RectTransform anchor per cell, and each anchor holds that cell's mask instance.
    /// </summary>
    [SerializeField]
    private GameObject m_gemMaskContainer;

    /// <summary>
    /// Set in Awake and reset in OnDestroy. A newer instance's Awake overwrites whatever instance
    /// was there before.
    /// </summary>
    private static GemController m_instance = null;
	public static GemController Instance
	{
		get
		{
			return m_instance;
		}
	}

	/// <summary>
	/// When true, selecting a special gem also auto-selects idle normal gems of the same colour
	/// (same value % 3). When false, only other special gems of that colour are pulled in.
	/// addSelectPath applies this.
	/// </summary>
	public bool isUltimateGemSelectNormalGem{
        get
        {
            return m_isUltimateGemSelectNormalGem;
        }
        set
        {
            m_isUltimateGemSelectNormalGem = value;
        }
    }

    private void Awake() {
		m_instance = this;
	}

    /// <summary>
    /// Leaves Instance null so that later lookups made after the controller is gone find no
    /// controller.
    /// </summary>
    private void OnDestroy() {
		m_instance = null;
	}
    
    /// <summary>
    /// Order matters here. isAbleToUltimate must be known before the lock objects are toggled, the
    /// arrays must exist before the cell loop, and the cells must exist before clearSelectPath and
    /// the KEEP_RENEW prefill touch them.
    /// </summary>
    public void Init()
    {
        // Relies on BattleContorller.Instance and GameDefinitions.Instance already existing, since
        // neither is null-checked before use.
        CheckIsAbleToUltimate();
        foreach (var u in ultimateLockList)
        {
            // A lock object is shown exactly when ultimates are not available for this battle.
            u.SetActive(!isAbleToUltimate);
        }
        
        // Both enums are parsed by member name from definition strings, replacing the inspector
        // defaults each time Init runs. A string that matches no member name makes Enum.Parse
        // throw, and Init stops there.
        m_ultimateGemType = (GemController.UltimateGemType)Enum.Parse(typeof(GemController.UltimateGemType), GameDefinitions.Instance.ULTIMATE_GEM_TYPE);
        m_chainType = (GemController.ChainType)Enum.Parse(typeof(GemController.ChainType), GameDefinitions.Instance.CHAIN_TYPE);

        // Both arrays are sized [X, Y], so the first index is the column and the second the row,
        // as in every other access.
        m_gridMap = new GemGrid[m_gemMapScaleX, m_gemMapScaleY];
        m_maskMap = new GameObject[m_gemMapScaleX, m_gemMapScaleY];

        // Each sound is looked up by name through the asset-bundle reader. Every later playback
        // site checks its clip for null first, so a sound that fails to load is just skipped.
        audioClipPress = DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameCubePress", "Assets/Media/Ingame/Sound/{0}.wav", "Ingame_Sound.unity3d");
        audioClipRelease = DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameReleaseV5", "Assets/Media/Ingame/Sound/{0}.wav", "Ingame_Sound.unity3d");
        audioClipDestroy = DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameCubeDestroy", "Assets/Media/Ingame/Sound/{0}.wav", "Ingame_Sound.unity3d");

        // The buff list is replaced, so buffs applied before this Init no longer affect value
        // rolls or sprites.
        buffEffectList = new List<GemBuffEffect>();

        // These are static values shared by every Gem. StartFever, EndFever and the Slow_Drop buff
        // later rescale FallSpeed for all gems at once.
        Gem.FallSpeed = m_gemSpeed;
        Gem.FallAcceleration = m_gemAcceleration;

        for (int y = 0; y < m_gemMapScaleY; y++)
        {
            for (int x = 0; x < m_gemMapScaleX; x++)
            {
                // renew gem grid
                GameObject gridGO = GameObject.Instantiate(GameplayPrefabHandler.Instance.m_gemGridPrefab);
                gridGO.transform.SetParent(m_gemMapContainer.transform);
                gridGO.transform.localScale = new Vector3(1f, 1f, 1f);
                // Names are zero-padded to two digits; for example x = 3, y = 0 gives
                // "Grid[03,00]".
                gridGO.name = string.Format("Grid[{0},{1}]", x.ToString("00"), y.ToString("00"));

                GemGrid grid = gridGO.GetComponent<GemGrid>();
                grid.Coordinate = new Vector2(x, y);

                // renew Gem
                GameObject gemGO = GameObject.Instantiate(GameplayPrefabHandler.Instance.m_gemPrefab);
                Gem gem = gemGO.GetComponent<Gem>();
                // Random.Range with int bounds excludes the upper bound, so the default
                // m_maxGemNumber of 3 yields only 0, 1 or 2, the normal colours.
                gem.Value = (Gem.GemValue)UnityEngine.Random.Range(0, m_maxGemNumber);
                grid.setGem(gem);
                
                m_gridMap[x, y] = grid;   

                // renew Mask
                GameObject maskAnchor = new GameObject(string.Format("Mask[{0},{1}]", x.ToString("00"), y.ToString("00")), typeof(RectTransform));
                maskAnchor.transform.SetParent(m_gemMaskContainer.transform);
                maskAnchor.transform.localScale = new Vector3(1f,1f,1f);
                GameObject maskObj = GameObject.Instantiate(GameplayPrefabHandler.Instance.m_gemMaskPrefab);
                maskObj.transform.SetParent(maskAnchor.transform);
                maskObj.transform.localScale = new Vector3(1f, 1f, 1f);
                maskObj.SetActive(false);
                m_maskMap[x, y] = maskObj;
            }
        }

        // Resets selection state, lines and combo text on the new board. Inside it,
        // TargetObjectPoolController.Instance is used without a null check, and nothing happens if
        // dragging is disabled.
        clearSelectPath();

        // Under KEEP_RENEW only the first m_startGemCount cells in fall-scan order keep a rolled
        // value. The rest shrink to zero scale and wait in PRE_RESPAWN for keepRenew. Example on
        // the default 7×2 board with a start count of 10: all of row 1 plus columns 6, 5, 4 of row
        // 0 are filled, and columns 3 to 0 of row 0 start empty.
        if (m_renewTpye == GemRenewType.KEEP_RENEW)
        {
            int countGemRenew = 0;
            switch (m_fallingType)
            {
                case GemFallType.TOP_TO_BOTTOM:
                    for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
                    {
                        for (int columnCount = (m_gemMapScaleX - 1); columnCount > -1; columnCount--)
                        {
                            if (countGemRenew < m_startGemCount)
                            {
                                // randomGemValue first takes queued preset values, so a queue set
                                // before Init shapes the opening board.
                                m_gridMap[columnCount, rowCount].GetGem.Value = randomGemValue();
                                countGemRenew++;
                            }
                            else
                            {
                                m_gridMap[columnCount, rowCount].GetGem.transform.localScale = new Vector3(0f, 0f, 0f);
                                m_gridMap[columnCount, rowCount].GetGem.State = Gem.GemState.PRE_RESPAWN;
                            }
                        }
                    }
                    break;
                // Same prefill as above, but the scan runs column by column from the last column,
                // so the empty cells end up in the low-numbered columns instead.
                case GemFallType.LEFT_TO_RIGHT:
                    for (int columnCount = (m_gemMapScaleX - 1); columnCount > -1; columnCount--)
                    {
                        for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
                        {
                            if (countGemRenew < m_startGemCount)
                            {
                                m_gridMap[columnCount, rowCount].GetGem.Value = randomGemValue();
                                countGemRenew++;
                            }
                            else
                            {
                                m_gridMap[columnCount, rowCount].GetGem.transform.localScale = new Vector3(0f, 0f, 0f);
                                m_gridMap[columnCount, rowCount].GetGem.State = Gem.GemState.PRE_RESPAWN;
                            }
                        }
                    }
                    break;
            }

            // keepRenew first waits m_keepRenewRatio, then enables falling on every gem before its
            // refill loop begins.
            keepRenewStart();
        }
    }

	/// <summary>
	/// Each frame, every gem whose value indexes a character (below 99) shows a die mask while that
	/// character, value % 3, is dead; all other gems have the mask cleared. Example: value 4
	/// follows character 1. The two scan orders visit the same cells and give the same result.
	/// </summary>
	void Update () {
        if (BattleContorller.Instance != null)
        {
            switch (m_fallingType)
            {
                case GemFallType.TOP_TO_BOTTOM:
                    for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
                    {
                        for (int columnCount = (m_gemMapScaleX - 1); columnCount > -1; columnCount--)
                        {
                            if ((int)m_gridMap[columnCount, rowCount].GetGem.Value < 99)
                            {
                                m_gridMap[columnCount, rowCount].GetGem.SetDieMask(BattleContorller.Instance.CharaList[(int)m_gridMap[columnCount, rowCount].GetGem.Value % 3].IsDead);
                            }
                            else
                            {
                                m_gridMap[columnCount, rowCount].GetGem.SetDieMask(false);
                            }
                        }
                    }
                    break;
                case GemFallType.LEFT_TO_RIGHT:
                    for (int columnCount = (m_gemMapScaleX - 1); columnCount > -1; columnCount--)
                    {
                        for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
                        {
                            if ((int)m_gridMap[columnCount, rowCount].GetGem.Value < 99)
                            {
                                m_gridMap[columnCount, rowCount].GetGem.SetDieMask(BattleContorller.Instance.CharaList[(int)m_gridMap[columnCount, rowCount].GetGem.Value % 3].IsDead);
                            }
                            else
                            {
                                m_gridMap[columnCount, rowCount].GetGem.SetDieMask(false);
                            }
                        }
                    }
                    break;
            }
        }
    }

    public void restart()
    {

    }

    /// <summary>
    /// Stops keepRenew by hand, because coroutines started by this component keep running when only
    /// the component is disabled. Only Init starts it again.
    /// </summary>
    void OnDisable()
    {
        if( m_renewTpye == GemRenewType.KEEP_RENEW)
        {
            keepRenewEnd();
        }       
    }

    /// <summary>
    /// The IEnumerator is kept so that keepRenewEnd can stop this exact coroutine instance.
    /// </summary>
    void keepRenewStart()
    {
        m_keepRenewCoroutine = keepRenew();
        StartCoroutine(m_keepRenewCoroutine);
    }

    /// <summary>
    /// Safe to call when keepRenew was never started. The field is cleared either way.
    /// </summary>
    void keepRenewEnd()
    {
        if( m_keepRenewCoroutine != null )
        {
            StopCoroutine(m_keepRenewCoroutine);
        }
        m_keepRenewCoroutine = null;
    }

    /// <summary>
    /// Fever speeds falls twentyfold (300 → 6000 at the defaults, or half that under Slow_Drop),
    /// seeds a combo count of 1 for each living character, and swaps four timing values for faster
    /// ones. It also turns every normal gem special. EndFever restores from the m_ori_ fields, so
    /// it expects this method to have run first.
    /// </summary>
    public void StartFever()
    {
        Gem.FallSpeed = m_gemSpeed * 20f;
        // Dead characters get no entry here, so EndFever casts nothing for them unless a fever
        // selection in pathCalculate adds their index later.
        comboDicForFeverByCharIndex = new Dictionary<int, int>();
        for (int i = 0; i < BattleContorller.Instance.CharaList.Count; i++)
        {
            if (!BattleContorller.Instance.CharaList[i].IsDead)
            {
                comboDicForFeverByCharIndex.Add(i, 1);
            }
        }

        // The current values are saved before being overwritten so that EndFever can restore them
        // exactly.
        m_ori_spDisappearTime = m_spDisappearTime;
        m_ori_disappearTimeOffset = m_disappearTimeOffset;
        m_ori_renewGemCount = m_renewGemCount;
        m_ori_keepRenewRatio = m_keepRenewRatio;

        m_spDisappearTime = 0.05f;
        m_disappearTimeOffset = 0.05f;
        m_renewGemCount = 4;
        m_keepRenewRatio = 0.05f;

        // Only values below 3 are raised by 3; for example value 1 becomes 4. Values of 3 or more
        // are left as they are.
        foreach (GemGrid grid in m_gridMap)
        {
            if ((int)grid.GetGem.Value < 3)
            {
                grid.GetGem.Value = (Gem.GemValue)(( (int)grid.GetGem.Value ) + 3);
            }
        }
    }

    /// <summary>
    /// Restores the four timing values, drops any selection in progress, and resets fall speed to
    /// m_gemSpeed. Each special gem (3–98) then returns to normal (5 → 2), and every recorded
    /// character casts its Ultimate with its accumulated fever count.
    /// </summary>
    public void EndFever()
    {
        m_spDisappearTime = m_ori_spDisappearTime;
        m_disappearTimeOffset = m_ori_disappearTimeOffset;
        m_renewGemCount = m_ori_renewGemCount;
        m_keepRenewRatio = m_ori_keepRenewRatio;

        // clearSelectPath does nothing while dragging is disabled, so a selection caught in the
        // middle of being resolved is left to finish.
        if (m_selectPath.Count > 0)
        {
            clearSelectPath();
        }
        Gem.FallSpeed = m_gemSpeed;
        foreach (GemGrid grid in m_gridMap)
        {
            if ((int)grid.GetGem.Value < 99)
            {
                if ((int)grid.GetGem.Value > 2)
                {
                    grid.GetGem.Value = (Gem.GemValue)(((int)grid.GetGem.Value) - 3);
                }
            }
        }

        // Example: a character seeded with 1 who then cleared selections of 4 and 3 gems during
        // fever casts with 8.
        foreach (int i in comboDicForFeverByCharIndex.Keys)
        {
            BattleContorller.Instance.CharaList[i].PublicCastSkillByType(
                OSkillTriggerType.Ultimate, comboDicForFeverByCharIndex[i], true);
        }


        // Fired once after all casts, and only if at least one character had an entry.
        if (comboDicForFeverByCharIndex.Count > 0 && BattleContorller.Instance.onUltimateCast != null) { BattleContorller.Instance.onUltimateCast.Invoke(); }
    }


    /// <summary>
    /// Runs for the whole battle under KEEP_RENEW. Each cycle refills up to m_renewGemCount empty
    /// cells, waiting m_renewGemRatio after each one, then pads the cycle out to at least
    /// m_keepRenewRatio seconds.
    /// </summary>
    IEnumerator keepRenew()
    {
        //wait deserve time to show gem map and then start calculate renew time
        yield return new WaitForSeconds(m_keepRenewRatio);
        int rowLength;
        int columnLength;

        // GetLength(0) is the x dimension, so rowCount here steps through columns; indexing stays
        // [x, y] as elsewhere.
        rowLength = m_gridMap.GetLength(0);
        columnLength = m_gridMap.GetLength(1);
        for (int rowCount = 0; rowCount < rowLength; rowCount += 1)
        {
            for (int columnCount = 0; columnCount < columnLength; columnCount += 1)
            {
                var grid = m_gridMap[rowCount, columnCount];
                // Every gem is switched to automatic fall checks before refilling begins, and each
                // one is checked once now.
                grid.GetGem.AutoFallCheck = true;
                grid.GetGem.checkFalling();
            }
        }

        float timeCount = 0f;

        while (true)
        {
            // If the energy pool holds fewer gems than m_renewGemCount, the cap drops to 0. The
            // row-end check below (0 ≥ 0) then ends the scan after the first row or column, so at
            // most one gem from it is refilled that cycle.
            int realRenewGemCount = 0;
            if (m_renewGemCount <= BattleContorller.Instance.allyGemEnergy.renewGemCount)
            {
                realRenewGemCount = m_renewGemCount;
            }

            int renewCount = 0;

            // Pause time is not added to timeCount, so it does not shorten the cycle padding.
            while (m_isPause) { yield return null; }

            switch (m_fallingType)
            {
                case GemFallType.TOP_TO_BOTTOM:
                    for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
                    {
                        for (int columnCount = (m_gemMapScaleX - 1); columnCount > -1; columnCount--)
                        {
                            Gem gem = m_gridMap[columnCount, rowCount].GetGem;
                            if (gem.State == Gem.GemState.PRE_RESPAWN)
                            {
                                // Every single refill takes one gem from the ally pool before the
                                // gem reappears.
                                BattleContorller.Instance.allyGemEnergy.removeKGemFromPool(1);

                                // With falling respawn the gem drops in from its start position;
                                // otherwise it is marked RESPAWN and settled later in this cycle.
                                if (m_fallingRespawn)
                                {
                                    gem.fallFromStart();
                                }
                                else
                                {
                                    gem.State = Gem.GemState.RESPAWN;
                                }

                                gem.Value = randomGemValue();

                                // timeCount adds up the refill delays already spent, so the end of
                                // the cycle only waits for the remainder.
                                timeCount += m_renewGemRatio;

                                yield return new WaitForSeconds(m_renewGemRatio);
                                while (m_isPause) { yield return null; }

                                renewCount++;
                                // Both breaks stop the scan once the cap is reached: the inner one
                                // leaves the current row, the outer one leaves the grid.
                                if (renewCount >= realRenewGemCount) { break; }
                            }
                        }

                        if (renewCount >= realRenewGemCount) { break; }
                    }

                    break;
                case GemFallType.LEFT_TO_RIGHT:
                    for (int columnCount = (m_gemMapScaleX - 1); columnCount > -1; columnCount--)
                    {
                        for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
                        {
                            Gem gem = m_gridMap[columnCount, rowCount].GetGem;
                            // Same refill steps as above, in column-by-column order.
                            if (gem.State == Gem.GemState.PRE_RESPAWN)
                            {
                                BattleContorller.Instance.allyGemEnergy.removeKGemFromPool(1);

                                if (m_fallingRespawn)
                                {
                                    gem.fallFromStart();
                                }
                                else
                                {
                                    gem.State = Gem.GemState.RESPAWN;
                                }

                                gem.Value = randomGemValue();

                                timeCount += m_renewGemRatio;

                                yield return new WaitForSeconds(m_renewGemRatio);
                                while (m_isPause) { yield return null; }

                                renewCount++;
                                if (renewCount >= realRenewGemCount) { break; }
                            }
                        }

                        if (renewCount >= realRenewGemCount) { break; }
                    }
                    break;
            }
            

            // Without falling respawn, after m_respawnTimeOffset each RESPAWN gem runs a fall
            // check and becomes IDEL if it did not start falling.
            if (!m_fallingRespawn)
            {
                timeCount += m_respawnTimeOffset;
                
                yield return new WaitForSeconds(m_respawnTimeOffset);

                rowLength = m_gridMap.GetLength(0);
                columnLength = m_gridMap.GetLength(1);
                for (int rowCount = 0; rowCount < rowLength; rowCount += 1)
                {
                    for (int columnCount = 0; columnCount < columnLength; columnCount += 1)
                    {
                        var grid = m_gridMap[rowCount, columnCount];
                        if (grid.GetGem.State == Gem.GemState.RESPAWN)
                        {
                            grid.GetGem.checkFalling();
                            if (grid.GetGem.State != Gem.GemState.FALL)
                            {
                                grid.GetGem.State = Gem.GemState.IDEL;
                            }
                        }
                    }
                }
            }

            // Example with m_keepRenewRatio 0.1: three refills at 0.05 give 0.15, so only one
            // frame is yielded; one refill gives 0.05, so the wait is 0.05. If the ratio is zero
            // or below, every cycle yields a single frame.
            if (timeCount >= m_keepRenewRatio) {
                timeCount = 0f;
                yield return null;
            }else
            {
                float wait = m_keepRenewRatio - timeCount;
                timeCount = 0f;
                yield return new WaitForSeconds(wait);
            }
        }
    }

    /// <summary>
    /// Turns every DISAPPEAR gem into PRE_RESPAWN so the refill steps pick it up, and asks every
    /// other gem to check whether it should fall. Called from waitForNext and endPause.
    /// </summary>
    public void gemFalling()
    {
        for (int columnCount = (m_gemMapScaleX - 1); columnCount > -1; columnCount--)
        {
            for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
            {
                Gem gem = m_gridMap[columnCount, rowCount].GetGem;
                if (gem.State == Gem.GemState.DISAPPEAR)
                {
                    gem.State = Gem.GemState.PRE_RESPAWN;
                }
                else
                {
                    gem.checkFalling();
                }
            }
        }
    }

    /// <summary>
    /// Changes only AbleToSelect on each cell. Gem states and the current selection are untouched.
    /// </summary>
    public void DisableAllGems()
    {
        for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
        {
            for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
            {
                m_gridMap[columnCount, rowCount].AbleToSelect = false;
            }
        }
    }

    public void EnableAllGems()
    {
        for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
        {
            for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
            {
                m_gridMap[columnCount, rowCount].AbleToSelect = true;
            }
        }
    }

    /// <summary>
    /// Input is the board flattened row by row, index = x + y × X; on the default 7-wide board,
    /// cell (2, 1) reads entry 9. Each entry holds the value in List[0] and a code in List[1].
    /// Codes 0 and 4 lock the value, 1 keeps it selectable, 2 is selectable +3, and 3 and 5 are
    /// locked +3.
    /// </summary>
    public void ForceChangeGemValueByListOfStringList(List<StringList> input)
    {
        for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
        {
            for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
            {
                int index = columnCount + rowCount * m_gemMapScaleX;
                // Cells past the end of a short input keep their current value, state and
                // selectability.
                if (input.Count > index)
                {
                    // int.Parse throws on text that is not a number, which stops the loop with
                    // earlier cells already changed.
                    int v = int.Parse(input[index].List[0]);
                    int t = int.Parse(input[index].List[1]);
                    Gem gem = m_gridMap[columnCount, rowCount].GetGem;
                    if (t == 0)
                    {
                        m_gridMap[columnCount, rowCount].AbleToSelect = false;
                        gem.Value = (Gem.GemValue)v;
                    }
                    else if (t == 1)
                    {
                        m_gridMap[columnCount, rowCount].AbleToSelect = true;
                        gem.Value = (Gem.GemValue)v;
                    }
                    else if (t == 2)
                    {
                        m_gridMap[columnCount, rowCount].AbleToSelect = true;
                        gem.Value = (Gem.GemValue)(v+3);
                    }
                    else if (t == 3)
                    {
                        m_gridMap[columnCount, rowCount].AbleToSelect = false;
                        gem.Value = (Gem.GemValue)(v + 3);
                    }
                    else if (t == 4)
                    {
                        m_gridMap[columnCount, rowCount].AbleToSelect = false;
                        gem.Value = (Gem.GemValue)v;
                    }
                    else if (t == 5)
                    {
                        m_gridMap[columnCount, rowCount].AbleToSelect = false;
                        gem.Value = (Gem.GemValue)(v + 3);
                    }
                    // Set even for unknown codes, which change neither value nor selectability but
                    // still leave the gem IDEL.
                    gem.State = Gem.GemState.IDEL;
                }
            }
        }
    }

    /// <summary>
    /// The first preset value queued in defalutGemValues wins. Otherwise, a Block_Clearable or
    /// Block_Unclearable buff gives a 1-in-3 rock, and Clearable is checked first, so Unclearable
    /// only applies without it. Otherwise the result is a random colour, raised by 3 during fever.
    /// </summary>
    private Gem.GemValue randomGemValue()
    {
        if (defalutGemValues != null && defalutGemValues.Count > 0)
        {
            int v = defalutGemValues[0];
            // Removing from the front makes the queue first-in first-out. The list is the same
            // object passed to SetDefaultGemValues, which gemDisappearEffect also appends to.
            defalutGemValues.RemoveAt(0);
            return (Gem.GemValue)v;
        }

        if (buffEffectList != null)
        {
            if (buffEffectList.Exists(e => e.buffType == GemBuffEffect.GemBuffType.Block_Clearable))
            {
                // Random.Range(0, 3) with ints returns 0, 1 or 2, so r == 0 gives one chance in
                // three.
                int r = UnityEngine.Random.Range(0, 3);
                if (r == 0)
                {
                    return Gem.GemValue.ClearableRock;
                }
            }
            else if (buffEffectList.Exists(e => e.buffType == GemBuffEffect.GemBuffType.Block_Unclearable))
            {
                int r = UnityEngine.Random.Range(0, 3);
                if (r == 0)
                {
                    return Gem.GemValue.UnclearableRock;
                }
            }
        }

        // Example in fever with the default 3: a roll of 2 becomes 5, a special gem of colour 2.
        int addNum = UnityEngine.Random.Range(0, m_maxGemNumber);
        if (EnergyBarController.Instance != null && EnergyBarController.Instance.isFever)
        {
            addNum += 3;
        }
        
        return (Gem.GemValue)addNum;        
    }

    /// <summary>
    /// Runs after every clear. After m_disappearTimeOffset it lets gems fall and waits for them,
    /// refills cells if m_renewTpye is AFTER_FALL, and finally re-enables dragging. pathCalculate
    /// disabled dragging, so input stays locked until this finishes.
    /// </summary>
    IEnumerator waitForNext()
    {
        if (m_disappearTimeOffset > 0f)
        {
            yield return new WaitForSeconds(m_disappearTimeOffset);
        }
        gemFalling();
        // Gems are waited on one at a time: each loop ends only when that gem is no longer in
        // FALL. A gem that starts falling after its turn was checked is not waited for again.
        for (int columnCount = (m_gemMapScaleX - 1); columnCount > -1; columnCount--)
        {
            for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
            {
                Gem gem = m_gridMap[columnCount, rowCount].GetGem;
                while (gem.State == Gem.GemState.FALL) { yield return null; }
            }
        }

        switch (m_renewTpye)
        {
            // Nothing to do here, because keepRenew refills cells on its own schedule.
            case GemRenewType.KEEP_RENEW:
                
                break;
            case GemRenewType.AFTER_FALL:

                // Without falling respawn, every empty cell gets a new value at once, then after
                // m_respawnTimeOffset all of them become IDEL together.
                if (!m_fallingRespawn)
                {
                    int rowLength;
                    int columnLength;

                    rowLength = m_gridMap.GetLength(0);
                    columnLength = m_gridMap.GetLength(1);
                    for (int rowCount = 0; rowCount < rowLength; rowCount += 1)
                    {
                        for (int columnCount = 0; columnCount < columnLength; columnCount += 1)
                        {
                            var grid = m_gridMap[rowCount, columnCount];
                            if (grid.GetGem.State == Gem.GemState.PRE_RESPAWN)
                            {
                                grid.GetGem.State = Gem.GemState.RESPAWN;
                                grid.GetGem.Value = randomGemValue();
                            }
                        }
                    }
                    yield return new WaitForSeconds(m_respawnTimeOffset);
                    rowLength = m_gridMap.GetLength(0);
                    columnLength = m_gridMap.GetLength(1);
                    for (int rowCount = 0; rowCount < rowLength; rowCount += 1)
                    {
                        for (int columnCount = 0; columnCount < columnLength; columnCount += 1)
                        {
                            var grid = m_gridMap[rowCount, columnCount];
                            if (grid.GetGem.State == Gem.GemState.RESPAWN)
                            {
                                grid.GetGem.State = Gem.GemState.IDEL;
                            }
                        }
                    }

                }
                else
                {
                    // With falling respawn, empty cells drop in one at a time in scan order, each
                    // followed by a m_renewGemRatio wait that also honours pause.
                    switch (m_fallingType)
                    {
                        case GemFallType.TOP_TO_BOTTOM:
                            for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
                            {
                                for (int columnCount = (m_gemMapScaleX - 1); columnCount > -1; columnCount--)
                                {
                                    Gem gem = m_gridMap[columnCount, rowCount].GetGem;
                                    if (gem.State == Gem.GemState.PRE_RESPAWN)
                                    {
                                        gem.fallFromStart();
                                        gem.Value = randomGemValue();
                                        yield return new WaitForSeconds(m_renewGemRatio);
                                        while (m_isPause) { yield return null; }
                                    }
                                }
                            }

                            break;
                        case GemFallType.LEFT_TO_RIGHT:
                            for (int columnCount = (m_gemMapScaleX - 1); columnCount > -1; columnCount--)
                            {
                                for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
                                {
                                    Gem gem = m_gridMap[columnCount, rowCount].GetGem;
                                    if (gem.State == Gem.GemState.PRE_RESPAWN)
                                    {
                                        gem.fallFromStart();
                                        gem.Value = randomGemValue();
                                        yield return new WaitForSeconds(m_renewGemRatio);
                                        while (m_isPause) { yield return null; }
                                    }
                                }
                            }
                            break;
                    }
                } 


                break;
        }

        // This is the point where input is released after a clear.
        m_isEnableDragging = true;
        
        yield return 0;
    }

    /// <summary>
    /// Plays the release sound, removes the lines and resolves the cleared path. A first gem of
    /// value 3–98 clears the whole special selection at once. Any other first value clears the path
    /// gem by gem, spread over m_spDisappearTime, then updates rainbow, ultimate and chain state
    /// and energy. It ends by clearing m_selectPath and starting waitForNext.
    /// </summary>
    private IEnumerator gemDisappearEffect()
    {
        if (DataManager.Instance != null && DataManager.Instance.clientCacheData != null && DataManager.Instance.clientCacheData.isSoundOn && audioClipRelease != null && AudioManager.Instance != null)
        {
            // A throwaway AudioSource object is destroyed after the clip length scaled by
            // timeScale, so it outlives the clip at normal speed.
            GameObject audioObj = new GameObject("One shot audio");
            AudioSource source = (AudioSource)audioObj.AddComponent(typeof(AudioSource));
            source.clip = audioClipRelease;
            source.volume = 1f;
            source.Play();
            Destroy(audioObj, audioClipRelease.length * Time.timeScale);
        }

        int totalCount = m_selectPath.Count;
        // Sets the gap between gems in the normal branch; for example 0.3 s over a 5-gem path
        // gives 0.06 s each.
        float timeInterval = m_spDisappearTime / totalCount;

        clearLineEffect();
        int combo = 0;

        if (m_selectPath.Count > 0)
        {
            // Special path: every SELECT gem on the grid is cleared, including same-colour gems
            // that addSelectPath auto-selected and that are not in m_selectPath.
            if ((int)m_selectPath[0].GetGem.Value > 2 && (int)m_selectPath[0].GetGem.Value < 99)
            {
                // With chain type UltimateChain or Mix, ultimate clears refresh the chain display.
                if (m_chainType == ChainType.UltimateChain || m_chainType == ChainType.Mix)
                {
                    ChainTextController.Instance.RefreshChain();
                }
                // Adventure Ultimate Gem Selected
                foreach (GemGrid grid in m_gridMap)
                {
                    if (grid.GetGem.State == Gem.GemState.SELECT) 
                    {
                        combo++;
                        grid.IsSelect = false;
                        grid.GetGem.State = Gem.GemState.DISAPPEAR;

                        // The gem's colour, value % 3, picks the character that the effect flies
                        // to.
                        BattleUnitController character = BattleContorller.Instance.CharaList[(int)grid.GetGem.Value % 3];

                        GameObject explosion = GameObject.Instantiate(GameplayPrefabHandler.Instance.m_gemExplosionPrefab);
                        explosion.transform.SetParent(m_gemFxContainer.transform);
                        explosion.transform.localScale = new Vector3(1f, 1f, 1f);
                        explosion.transform.position = new Vector3(
                            grid.transform.position.x,
                            grid.transform.position.y,
                            grid.transform.position.z);

                        GemToCharObject effectPrefab = null;
                        // During fever one shared ultimate prefab is used. Otherwise the prefab
                        // comes from the list, indexed by the character's element type.
                        if (EnergyBarController.Instance != null && EnergyBarController.Instance.isFever)
                        {
                            effectPrefab = gemToCharacterUltimate_Prefab;
                        }
                        else
                        {
                            effectPrefab = gemToCharacter_PrefabList[(int)character.Unit.Data.elementType];
                        }
                        if (effectPrefab != null)
                        {
                            GemToCharObject gemToChar = GameObject.Instantiate(effectPrefab);
                            gemToChar.transform.SetParent(m_gemToCharContainer.transform);
                            gemToChar.transform.localScale = Vector3.one;
                            gemToChar.transform.position = grid.transform.position;
                            gemToChar.character = character;
                            gemToChar.originPosition = grid.transform.position;
                        }
                    }
                }
                // A second pass over m_selectPath that also resets each cell to GridState.Normal.
                // Only cells still in SELECT are touched.
                foreach (GemGrid grid in m_selectPath)
                {
                    if (grid.GetGem.State == Gem.GemState.SELECT)
                    {
                        combo++;
                        grid.IsSelect = false;
                        grid.State = GemGrid.GridState.Normal;
                        grid.GetGem.State = Gem.GemState.DISAPPEAR;

                        BattleUnitController character = BattleContorller.Instance.CharaList[(int)grid.GetGem.Value % 3];

                        GameObject explosion = GameObject.Instantiate(GameplayPrefabHandler.Instance.m_gemExplosionPrefab);
                        explosion.transform.SetParent(m_gemFxContainer.transform);
                        explosion.transform.localScale = new Vector3(1f, 1f, 1f);
                        explosion.transform.position = new Vector3(
                            grid.transform.position.x,
                            grid.transform.position.y,
                            grid.transform.position.z);

                        GemToCharObject effectPrefab = null;
                        if (EnergyBarController.Instance != null && EnergyBarController.Instance.isFever)
                        {
                            effectPrefab = gemToCharacterUltimate_Prefab;
                        }
                        else
                        {
                            effectPrefab = gemToCharacter_PrefabList[(int)character.Unit.Data.elementType];
                        }
                        if (effectPrefab != null)
                        {
                            GemToCharObject gemToChar = GameObject.Instantiate(effectPrefab);
                            gemToChar.transform.SetParent(m_gemToCharContainer.transform);
                            gemToChar.transform.localScale = Vector3.one;
                            gemToChar.transform.position = grid.transform.position;
                            gemToChar.character = character;
                            gemToChar.originPosition = grid.transform.position;
                        }
                    }
                }
            }
            else
            {
                // Normal Gem Selected
                combo = m_selectPath.Count;
                bool hasChain = false;
                foreach (GemGrid grid in m_selectPath)
                {
                    if (DataManager.Instance != null && DataManager.Instance.clientCacheData != null && DataManager.Instance.clientCacheData.isSoundOn && audioClipDestroy != null && AudioManager.Instance != null)
                    {
                        GameObject audioObj = new GameObject("One shot audio");
                        AudioSource source = (AudioSource)audioObj.AddComponent(typeof(AudioSource));
                        source.clip = audioClipDestroy;
                        source.volume = 1f;
                        source.Play();
                        Destroy(audioObj, audioClipDestroy.length * Time.timeScale);
                    }

                    // Gems count toward special gems only when ultimates are unlocked, the path is
                    // shorter than the rainbow minimum, and the path has no Rainbow. A path long
                    // enough to make a rainbow adds nothing to the counts.
                    if(isAbleToUltimate && m_selectPath.Count < GameDefinitions.Instance.MIN_RAINBOW_GEM_CONNECTION_NUM)
                    {
                        if (!(m_selectPath.Exists(g => g.GetGem.Value == Gem.GemValue.Rainbow)))
                        {
                            if (!gemCountDic.ContainsKey(grid.GetGem.Value))
                            {
                                gemCountDic.Add(grid.GetGem.Value, 0);
                            }
                            gemCountDic[grid.GetGem.Value]++;
                            // Only the three colour values have an energy icon to update.
                            if ((int)grid.GetGem.Value < 3)
                            {
                                BattleContorller.Instance.allyIconInfoArea.SetEnergyCountByIndex(
                                    (int)grid.GetGem.Value,
                                    gemCountDic[grid.GetGem.Value]
                                );
                            }
                        }
                    }
                    
                    grid.IsSelect = false;

                    // Runs before this gem is marked DISAPPEAR. The neighbour checks look only at
                    // other cells, so the order only affects which neighbours are still IDEL.
                    ExplodeNearbyRock(grid);

                    grid.State = GemGrid.GridState.Normal;
                    grid.GetGem.State = Gem.GemState.DISAPPEAR;
                    BattleUnitController character = BattleContorller.Instance.CharaList[(int)grid.GetGem.Value % 3];
                                        
                    GameObject explosion = GameObject.Instantiate(GameplayPrefabHandler.Instance.m_gemExplosionPrefab);
                    explosion.transform.SetParent(m_gemFxContainer.transform);
                    explosion.transform.localScale = new Vector3(1f, 1f, 1f);
                    explosion.transform.position = new Vector3(
                        grid.transform.position.x,
                        grid.transform.position.y,
                        grid.transform.position.z);
                    // This wait is what spreads the disappearance across the path; with zero time
                    // the gems all go in one frame.
                    if (timeInterval > 0f)
                    {
                        yield return new WaitForSeconds(timeInterval);
                    }
                    
                    if (m_selectPath.Count >= GameDefinitions.Instance.MIN_RAINBOW_GEM_CONNECTION_NUM)
                    {
                        // Only the last path cell can become the Rainbow cell, and only if no cell
                        // on the board already is one. For example, with a minimum of 5, the fifth
                        // cell of a 5-gem path becomes Rainbow.
                        if (m_selectPath.IndexOf(grid) + 1 == m_selectPath.Count)
                        {
                            bool alreadyHasRainbowGrid = false;
                            foreach (GemGrid g in m_gridMap)
                            {
                                if (g.State == GemGrid.GridState.Rainbow)
                                {
                                    alreadyHasRainbowGrid = true;
                                }
                            }
                            if (!alreadyHasRainbowGrid)
                            {
                                grid.State = GemGrid.GridState.Rainbow;
                                // With chain type RainbowChain or Mix, making a rainbow adds one
                                // chain and marks this clear as chained.
                                if (m_chainType == ChainType.RainbowChain || m_chainType == ChainType.Mix)
                                {
                                    ChainTextController.Instance.AddChain(1);
                                    hasChain = true;
                                }
                            }
                        }
                    }

                    if (gemToCharacter_PrefabList != null && (int)grid.GetGem.Value < 99)
                    {
                        GemToCharObject gemToChar = GameObject.Instantiate(gemToCharacter_PrefabList[(int)character.Unit.Data.elementType]);
                        gemToChar.transform.SetParent(m_gemToCharContainer.transform);
                        gemToChar.transform.localScale = Vector3.one;
                        gemToChar.transform.position = grid.transform.position;
                        gemToChar.character = character;
                        gemToChar.originPosition = grid.transform.position;
                    }
                }

                // The first gem's character sets how many gems make one special gem, and the rule
                // used depends on m_ultimateGemType.
                if (isAbleToUltimate && (int)m_selectPath[0].GetGem.Value < 99)
                {
                    int speGemRequireNum = (int)BattleContorller.Instance.CharaList[(int)m_selectPath[0].GetGem.Value % 3].Unit.Data.heroData.heroExcelEntity.ultimateRequireGems;

                    if (m_ultimateGemType == UltimateGemType.Accmulation)
                    {
                        if (gemCountDic.ContainsKey(m_selectPath[0].GetGem.Value))
                        {
                            // Integer division already floors. Example: 4 required and a count of
                            // 9 queue 2 special gems and leave a count of 1 for later clears.
                            int speGemNum = Mathf.FloorToInt(gemCountDic[m_selectPath[0].GetGem.Value] / speGemRequireNum);

                            for (int i = 0; i < speGemNum; i++)
                            {
                                // Queued values come out of randomGemValue ahead of random rolls,
                                // so the earned special gems are the next ones to appear.
                                defalutGemValues.Add((int)m_selectPath[0].GetGem.Value+3);
                                gemCountDic[m_selectPath[0].GetGem.Value] -= speGemRequireNum;
                                if ((int)m_selectPath[0].GetGem.Value < 3)
                                {
                                    BattleContorller.Instance.allyIconInfoArea.SetEnergyCountByIndex(
                                        (int)m_selectPath[0].GetGem.Value,
                                        gemCountDic[m_selectPath[0].GetGem.Value]
                                    );
                                }

                                if (m_chainType == ChainType.UltimateChain || m_chainType == ChainType.Mix)
                                {
                                    ChainTextController.Instance.AddChain(1);
                                    hasChain = true;
                                }
                            }
                        }
                    }
                    else if (m_ultimateGemType == UltimateGemType.ContinuousJust)
                    {
                        // Exactly the required length with no Rainbow queues one special gem.
                        if (!(m_selectPath.Exists(grid => grid.GetGem.Value == Gem.GemValue.Rainbow)) && m_selectPath.Count == speGemRequireNum)
                        {
                            defalutGemValues.Add((int)m_selectPath[0].GetGem.Value + 3);

                            if (m_chainType == ChainType.UltimateChain || m_chainType == ChainType.Mix)
                            {
                                ChainTextController.Instance.AddChain(1);
                                hasChain = true;
                            }
                        }
                    }
                    else if (m_ultimateGemType == UltimateGemType.ContinuousOver)
                    {
                        // At least the required length with no Rainbow queues one special gem,
                        // however far over the requirement the path goes.
                        if (!(m_selectPath.Exists(grid => grid.GetGem.Value == Gem.GemValue.Rainbow)) && m_selectPath.Count >= speGemRequireNum)
                        {
                            defalutGemValues.Add((int)m_selectPath[0].GetGem.Value + 3);

                            if (m_chainType == ChainType.UltimateChain || m_chainType == ChainType.Mix)
                            {
                                ChainTextController.Instance.AddChain(1);
                                hasChain = true;
                            }
                        }
                    }
                }

                // Under either Continuous rule counts never carry over, so the icons and counts
                // are zeroed after every clear.
                if (m_ultimateGemType == UltimateGemType.ContinuousJust || m_ultimateGemType == UltimateGemType.ContinuousOver)
                {
                    BattleContorller.Instance.allyIconInfoArea.SetAllEnergyCount(0);
                    gemCountDic.Clear();
                }

                if (hasChain == false)
                {
                    // Don't get any chain in this round, reset the chain value
                    // and reduce energy
                    ChainTextController.Instance.SetChain(0);
                    // A clear without a chain resets the chain to 0 and halves the current energy.
                    EnergyBarController.Instance.MultiplyNowEnergy(0.5f);
                }
                else
                {
                    // A chained clear adds energy based on the chain total after this clear's
                    // additions.
                    EnergyBarController.Instance.AddEnergyByCombo(ChainTextController.Instance.Chain);
                }
            }
        }

        m_selectPath.Clear();
        // m_selectPath is already empty and the gems are no longer SELECT, so the combo text sees
        // 0 and ends the combo rather than cancelling it.
        computeAndChangeCombText();
        StartCoroutine(waitForNext());
        yield return 0;

    }


    // explode nearby rock

    void ExplodeNearbyRock(GemGrid grid)
    {
        List<GemGrid> list = new List<GemGrid>(); // store nearby grid
        var point = grid.Coordinate;
        int x = (int)point.x;
        int y = (int)grid.Coordinate.y;
        for (int colCount = (m_gemMapScaleX - 1); colCount > -1; colCount--)  
        {
            for (int rowCount = (m_gemMapScaleY - 1); rowCount > -1; rowCount--)
            {
                if (Mathf.Abs(colCount - x) + Mathf.Abs(rowCount - y) == 1)
                {
                    list.Add(m_gridMap[colCount, rowCount]);
                }
            }
        }
        foreach (GemGrid g in list)
        {
            if (g.GetGem.State == Gem.GemState.IDEL && g.GetGem.Value == Gem.GemValue.UnclearableRock)
            {
                g.GetGem.State = Gem.GemState.DISAPPEAR;
                GameObject explosion = GameObject.Instantiate(GameplayPrefabHandler.Instance.m_gemExplosionPrefab);
                explosion.transform.SetParent(m_gemFxContainer.transform);
                explosion.transform.localScale = new Vector3(1f, 1f, 1f);
                explosion.transform.position = new Vector3(
                    g.transform.position.x,
                    g.transform.position.y,
                    g.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Leaves isAbleToUltimate unchanged (default true) when coming from either listed scene, when
    /// the current fight is the unlocking stage itself, when no unlock stage is defined, or when
    /// player data is missing. Otherwise ultimates are enabled only if the player has cleared that
    /// stage.
    /// </summary>
    void CheckIsAbleToUltimate()
    {        

        if (BattleContorller.Instance.comeFromScene == SceneName.Temp_FakeData.ToString())
        {
            return;
        }

        if (BattleContorller.Instance.comeFromScene == SceneName.TutorialStartingScene.ToString())
        {
            return;
        }

        if (GameDefinitions.Instance.ULTIMATE_GEM_OPEN_STAGE != null)
        {
            string checkStageID = GameDefinitions.Instance.ULTIMATE_GEM_OPEN_STAGE;


            if (BattleContorller.Instance != null && BattleContorller.Instance.normalFightData != null && BattleContorller.Instance.normalFightData.id == checkStageID)
            {
                return;
            }

            if (DataManager.Instance != null && DataManager.Instance.GetPlayerData != null)
            {
                CampaignStageExcelEntity ctEnitiy = CampaignStageExcelManager.Instance.GetDataByID(checkStageID);
                var result = DataManager.Instance.GetPlayerData.checkStageProgress(ctEnitiy);

                isAbleToUltimate = (result == StageProgressState.cleared);
            }

        }

    }

    /// <summary>
    /// Spawns a line at the start cell's world position and gives it the start-to-end offset in
    /// local coordinates. It is appended to m_gridLineMap so the newest line matches the newest
    /// path cell.
    /// </summary>
    private void createLineEffect(Transform start, Transform end)
    {
        var endPos = end.localPosition;

        Vector2 v2 = new Vector2(endPos.x - start.localPosition.x, end.localPosition.y - start.localPosition.y);

        GameObject lineObj = (GameObject)GameObject.Instantiate(GameplayPrefabHandler.Instance.m_gemLinePrefab, start.position, Quaternion.Euler(0, 0, 0));
        lineObj.transform.SetParent(m_gemLineContainer.transform);
        lineObj.transform.localScale = new Vector3(1f, 1f, 1f);
        GemLine line = lineObj.GetComponent<GemLine>();
        line.m_lineVector = v2;

        m_gridLineMap.Add(line);
    }

    /// <summary>
    /// Removes the newest line, mirroring rowbackSelectPath removing the last path cell. Does
    /// nothing when there are no lines.
    /// </summary>
    private void rowbackLineEffect()
    {
        if (m_gridLineMap.Count > 0)
        {
            GemLine line = m_gridLineMap[m_gridLineMap.Count - 1];
            m_gridLineMap.Remove(line);
            GameObject.Destroy(line.gameObject);
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children are still present while the
    /// loop runs and the list is emptied at once.
    /// </summary>
    private void clearLineEffect()
    {
        foreach (Transform child in m_gemLineContainer.transform) {
            GameObject.Destroy(child.gameObject);
        }
        m_gridLineMap.Clear();
    }

    /// <summary>
    /// The energy is truncated to an int, and an index past the character list is ignored.
    /// </summary>
    void setEnergy(float energy, int index)
    {
        BattleContorller inst = BattleContorller.Instance;
        if (inst.CharaList.Count > index) {
            inst.CharaList[index].Unit.Energy = (int)energy;
        }
    }

    /// <summary>
    /// Recursive flood fill: from a cell, each of the four neighbours that is IDEL and has the same
    /// value is appended to m_selectPath and explored in turn. The Contains check keeps each cell
    /// from being added twice, which is what ends the recursion.
    /// </summary>
    private void findSame(GemGrid grid)
    {
        var pPoint = grid.Coordinate;
        int pX = (int)pPoint.x;
        int pY = (int)grid.Coordinate.y;

        int x;
        int y;

        x = pX + 1;
        if (x < m_gemMapScaleX)
        {
            if ((int)m_gridMap[x, pY].GetGem.State == (int)Gem.GemState.IDEL && grid.GetGem.Value == m_gridMap[x, pY].GetGem.Value)
            {
                if (!m_selectPath.Contains(m_gridMap[x, pY]))
                {
                    m_selectPath.Add(m_gridMap[x, pY]);
                    findSame(m_gridMap[x, pY]);
                }
            }
        }

        x = pX - 1;
        if (x >= 0)
        {
            if ((int)m_gridMap[x, pY].GetGem.State == (int)Gem.GemState.IDEL && grid.GetGem.Value == m_gridMap[x, pY].GetGem.Value)
            {
                if (!m_selectPath.Contains(m_gridMap[x, pY]))
                {
                    m_selectPath.Add(m_gridMap[x, pY]);
                    findSame(m_gridMap[x, pY]);
                }
            }
        }

        y = pY + 1;
        if (y < m_gemMapScaleY)
        {
            if ((int)m_gridMap[pX, y].GetGem.State == (int)Gem.GemState.IDEL && grid.GetGem.Value == m_gridMap[pX, y].GetGem.Value)
            {
                if (!m_selectPath.Contains(m_gridMap[pX, y]))
                {
                    m_selectPath.Add(m_gridMap[pX, y]);
                    findSame(m_gridMap[pX, y]);
                }
            }
        }

        y = pY - 1;
        if (y >= 0)
        {
            if ((int)m_gridMap[pX, y].GetGem.State == (int)Gem.GemState.IDEL && grid.GetGem.Value == m_gridMap[pX, y].GetGem.Value)
            {
                if (!m_selectPath.Contains(m_gridMap[pX, y]))
                {
                    m_selectPath.Add(m_gridMap[pX, y]);
                    findSame(m_gridMap[pX, y]);
                }
            }
        }

    }

    /// <summary>
    /// The staged path through gemDisappearEffect handles sounds, character effects, rainbow, chain
    /// and energy. The immediate path only swaps SELECT gems for explosions, then clears the path,
    /// updates the combo text and starts waitForNext the same way.
    /// </summary>
    private void pathCalculateAndDisappear()
    {
        if (onPathCalculateSuccess != null)
        {
            onPathCalculateSuccess();
        }

        if (m_isSpDisappearEffect)
        {
            StartCoroutine(gemDisappearEffect());
        }
        else
        {
            clearLineEffect();
            foreach (GemGrid grid in m_gridMap)
            {
                if (grid.GetGem.State != Gem.GemState.SELECT) { continue; }
                grid.IsSelect = false;
                grid.GetGem.State = Gem.GemState.DISAPPEAR;
                grid.State = GemGrid.GridState.Normal;
                GameObject explosion = GameObject.Instantiate(GameplayPrefabHandler.Instance.m_gemExplosionPrefab);
                explosion.transform.SetParent(m_gemFxContainer.transform);
                explosion.transform.position = new Vector3(
                    grid.transform.position.x,
                    grid.transform.position.y,
                    grid.transform.position.z);
            }
            m_selectPath.Clear();
            computeAndChangeCombText();
            StartCoroutine(waitForNext());
        }
        
    }

    /// <summary>
    /// The combo is the count of SELECT gems on the whole board, so auto-selected same-colour gems
    /// count even though they are not in m_selectPath. When it is positive, the text and press
    /// sound are updated. At 0, every gem is refreshed and the combo text is reset when cancelling,
    /// or ended otherwise.
    /// </summary>
    private void computeAndChangeCombText(bool isCancel = false)
    {
        int combo = 0;
        int rowLength;
        int columnLength;

        rowLength = m_gridMap.GetLength(0);
        columnLength = m_gridMap.GetLength(1);

        for (var i = 0; i < rowLength; i += 1)
        {
            for (var j = 0; j < columnLength; j += 1)
            {
                GemGrid grid;
                grid = m_gridMap[i, j];
                if (grid.GetGem.State == Gem.GemState.SELECT) { combo += 1; }
            }
        }

        if (combo > 0)
        {
            foreach (GemGrid grid in m_selectPath)
            {
                // Every path gem is given the current path length.
                grid.GetGem.SetOtherSelect(m_selectPath.Count);
            }

            // If the last chosen gem's IsDied is set, the combo display is reset instead of shown.
            if (m_selectPath[m_selectPath.Count - 1].GetGem.IsDied)
            {
                ComboTextController.Instance.Reset();
            }
            else if (!EnergyBarController.Instance.isFever)
            {
                // Outside fever, the ratio is shown once the combo reaches the real-cast minimum,
                // or at once for a path that starts with a value above 2. Shorter normal paths
                // show the count with a ratio of 0.
                if (combo >= GameDefinitions.Instance.MIN_REAL_CAST_GEM_CONNECTION_NUM
                    || (int)m_selectPath[0].GetGem.Value > 2)
                {
                    ComboTextController.Instance.SetCombo(
                        (int)IngameRatio.getGemRatio(combo),
                        combo,
                        m_selectPath[m_selectPath.Count - 1].transform.position
                    );
                }
                else if (combo > 0)
                {
                    ComboTextController.Instance.SetCombo(
                        0,
                        combo,
                        m_selectPath[m_selectPath.Count - 1].transform.position
                    );
                }
            }

            if (DataManager.Instance != null && DataManager.Instance.clientCacheData != null && DataManager.Instance.clientCacheData.isSoundOn && audioClipPress != null)
            {
                GameObject audioObj = new GameObject("One shot audio");
                AudioSource source = (AudioSource)audioObj.AddComponent(typeof(AudioSource));
                source.clip = audioClipPress;
                source.volume = 1f;
                // Pitch rises 0.05 per extra gem; for example a 5-gem combo plays at 1.2.
                source.pitch = 1f + (combo-1)*0.05f;
                source.Play();
                Destroy(audioObj, audioClipPress.length * Time.timeScale);
            }
        }
        else
        {
            rowLength = m_gridMap.GetLength(0);
            columnLength = m_gridMap.GetLength(1);
            for (int rowCount = 0; rowCount < rowLength; rowCount += 1)
            {
                for (int columnCount = 0; columnCount < columnLength; columnCount += 1)
                {
                    var grid = m_gridMap[rowCount, columnCount];
                    grid.GetGem.SetOtherSelect(m_selectPath.Count);
                }
            }

            if (isCancel)
            {
                ComboTextController.Instance.Reset();
            }
            else
            {
                ComboTextController.Instance.EndCombo();
            }
        }

    }

    /// <summary>
    /// Appends one cell to the selection and updates masks, lines, target previews and
    /// auto-selection. calculateDPS is set before the checks, so even refused taps set it. Refused
    /// when input is locked or the cell holds an UnclearableRock.
    /// </summary>
    public void addSelectPath(GemGrid grid)
    {
        // focus calculate DPS
        BattleContorller.Instance.calculateDPS = true;

        if (!IsEnableDragging) {
            return;
        }

        if (grid.GetGem.Value == Gem.GemValue.UnclearableRock) {
            return;
        }

        grid.IsSelect = true;
        grid.GetGem.State = Gem.GemState.SELECT;
        m_selectPath.Add(grid);

        // Every path gem has its selected mask re-applied, not just the new one.
        foreach (GemGrid g in m_selectPath)
        {
            g.GetGem.SetMaskSelect(true);
        }

        if (m_selectPath.Count > 1)
        {
            createLineEffect(m_selectPath[m_selectPath.Count - 2].transform, m_selectPath[m_selectPath.Count - 1].transform);

            // When the new cell differs from the first and indexes a character, that character's
            // targets are previewed for a GemConnection cast. The skill index is value / 3: for
            // example value 4 means character 1 with skill 1.
            if (grid.GetGem.Value != m_selectPath[0].GetGem.Value && (int)grid.GetGem.Value < 99)
            {
                BattleUnitController character = BattleContorller.Instance.CharaList[(int)grid.GetGem.Value % 3];
                FullOSkill targetSkill = OSkillController.Instance.GetSkillBase(character.Unit.Data.m_skillList[(int)grid.GetGem.Value / 3].excelData.skillFunctionName);
                TargetObjectPoolController.Instance.ShowTargets(targetSkill, character, false, character.GetSkillInput(OSkillTriggerType.GemConnection, m_selectPath.Count));
            }
        }
        else if (TargetObjectPoolController.Instance != null && (int)grid.GetGem.Value < 99)
        {
            BattleUnitController character = BattleContorller.Instance.CharaList[(int)grid.GetGem.Value % 3];
            FullOSkill targetSkill = OSkillController.Instance.GetSkillBase(character.Unit.Data.m_skillList[(int)grid.GetGem.Value / 3].excelData.skillFunctionName);
            // For the first cell the trigger type is the OSkillTriggerType member whose number is
            // value / 3, so colour values give member 0 and special values member 1.
            TargetObjectPoolController.Instance.ShowTargets(targetSkill, character, true, character.GetSkillInput((OSkillTriggerType)((int)grid.GetGem.Value / 3), 1));
        }

        // Picking a special gem (3–98) marks every idle same-colour gem on the board SELECT
        // without adding it to m_selectPath. Normal ones are included only when
        // isUltimateGemSelectNormalGem is true.
        if ((int)grid.GetGem.Value > 2 && (int)grid.GetGem.Value < 99)
        {
            int rowLength;
            int columnLength;
            rowLength = m_gridMap.GetLength(0);
            columnLength = m_gridMap.GetLength(1);
            for (int rowCount = 0; rowCount < rowLength; rowCount += 1)
            {
                for (int columnCount = 0; columnCount < columnLength; columnCount += 1)
                {
                    var g = m_gridMap[rowCount, columnCount];
                    if (g.GetGem.State == Gem.GemState.IDEL && (int)g.GetGem.Value < 99 && (int)g.GetGem.Value % 3 == (int)grid.GetGem.Value % 3) {

                        if (isUltimateGemSelectNormalGem || (int)g.GetGem.Value > 2)
                        {
                            g.GetGem.State = Gem.GemState.SELECT;
                            g.GetGem.SetMaskSelect(true);
                        }
                    }
                }
            }
        }

        computeAndChangeCombText();
    }

    /// <summary>
    /// Removes the last cell from the path and its newest line, then recomputes the combo. If the
    /// removed cell was special and no special of that colour remains in the path, the
    /// auto-selected gems of that colour are released too.
    /// </summary>
    public void rowbackSelectPath()
    {
        if (!IsEnableDragging)
        {
            return;
        }
        if (m_selectPath.Count > 0)
        {
            GemGrid grid = m_selectPath[m_selectPath.Count - 1];

            grid.GetGem.State = Gem.GemState.IDEL;
            grid.IsSelect = false;
            m_selectPath.Remove(grid);

            if ((int)grid.GetGem.Value > 2 && (int)grid.GetGem.Value < 99 && !m_selectPath.Exists(p => (int)p.GetGem.Value > 2 && (int)p.GetGem.Value < 99 && (int)p.GetGem.Value % 3 == (int)grid.GetGem.Value % 3))
            {
                foreach (GemGrid g in m_gridMap)
                {
                    if (g.GetGem.State == Gem.GemState.SELECT && !m_selectPath.Contains(g) && (int)g.GetGem.Value < 99 && (int)g.GetGem.Value % 3 == (int)grid.GetGem.Value % 3)
                    {
                        g.GetGem.State = Gem.GemState.IDEL;
                        g.GetGem.SetMaskSelect(false);
                    }
                }
            }
        }

        // Runs even when the path was already empty; rowbackLineEffect then does nothing.
        rowbackLineEffect();

        computeAndChangeCombText();
    }

    /// <summary>
    /// Releases every SELECT gem on the board and clears all masks, the path, the lines and the
    /// target previews. It then resets the combo as a cancel. Does nothing while input is locked,
    /// so endGame calls it before pause.
    /// </summary>
    public void clearSelectPath()
    {
        if (!IsEnableDragging)
        {
            return;
        }
        TargetObjectPoolController.Instance.ClearTargets();
        int rowLength;
        int columnLength;

        rowLength = m_gridMap.GetLength(0);
        columnLength = m_gridMap.GetLength(1);
        for (int rowCount = 0; rowCount < rowLength; rowCount += 1)
        {
            for (int columnCount = 0; columnCount < columnLength; columnCount += 1)
            {
                var grid = m_gridMap[rowCount, columnCount];
                if (grid.GetGem.State == Gem.GemState.SELECT)
                {
                    grid.IsSelect = false;
                    grid.GetGem.State = Gem.GemState.IDEL;
                }

                grid.GetGem.SetMaskSelect(false);
            }
        }
        m_selectPath.Clear();

        clearLineEffect();

        computeAndChangeCombText(true);
    }

    /// <summary>
    /// Resolves a finished selection: input is locked until waitForNext ends, character skills are
    /// cast, and the clear begins. An empty path or locked input returns without changes.
    /// </summary>
    public void pathCalculate()
    {
        if (!IsEnableDragging || m_selectPath.Count == 0)
        {
            return;
        }
        TargetObjectPoolController.Instance.ClearTargets();
        m_isEnableDragging = false;

        BattleContorller currentBattleController = BattleContorller.Instance;
        int gemValue = (int)m_selectPath[0].GetGem.Value;
        int combo = m_selectPath.Count;
        if (currentBattleController.CharaList != null)
        {
            // Only paths at the real-cast minimum cast GemConnection, and only for a character
            // whose index equals some path gem's exact value. Special values (3 and up) match no
            // index, so they trigger nothing here.
            if (combo >= GameDefinitions.Instance.MIN_REAL_CAST_GEM_CONNECTION_NUM)
            {
                for (int i = 0; i < currentBattleController.CharaList.Count; i++)
                {
                    if (m_selectPath.Exists(g => (int)g.GetGem.Value == i))
                    {
                        currentBattleController.CharaList[i].PublicCastSkillByType(OSkillTriggerType.GemConnection, combo);
                    }
                }
            }
        }

        // A first value above 2 recounts the combo over all SELECT gems on the board,
        // auto-selected ones included.
        if (gemValue > 2)
        {
            combo = 0;
            foreach (GemGrid grid in m_gridMap)
            {
                if (grid.GetGem.State == Gem.GemState.SELECT)
                {
                    combo++;
                }
            }
            if (EnergyBarController.Instance != null && EnergyBarController.Instance.isFever)
            {
                // In fever the count is stored against the character; for example a first gem of 5
                // adds to index 2, and EndFever casts later with the total. Values of 99 and above
                // are skipped by the check below.
                int comIndex = gemValue - 3;
                if ((int)m_selectPath[0].GetGem.Value < 99)
                {
                    if (!comboDicForFeverByCharIndex.ContainsKey(comIndex))
                    {
                        comboDicForFeverByCharIndex.Add(comIndex, 0);
                    }
                    comboDicForFeverByCharIndex[comIndex] += combo;

                    FeverUIController.Instance.SetNumber(comIndex, IngameRatio.getGemRatio(comboDicForFeverByCharIndex[comIndex], true));
                    BattleContorller.Instance.cameraTrembling(0.5f);
                }
            }
            else
            {
                for (int i = 0; i < currentBattleController.CharaList.Count; i++)
                {
                    // Outside fever, every character whose colour (value % 3) appears in the path
                    // casts Ultimate at once, and onUltimateCast fires once per such character.
                    if ((int)m_selectPath[0].GetGem.Value < 99 && m_selectPath.Exists(g => (int)g.GetGem.Value % 3 == i))
                    {
                        currentBattleController.CharaList[i].PublicCastSkillByType(OSkillTriggerType.Ultimate, combo);
                        if (BattleContorller.Instance.onUltimateCast != null) { BattleContorller.Instance.onUltimateCast.Invoke(); }
                    }
                }
            }
        }
        
        pathCalculateAndDisappear();
    }

    /// <summary>
    /// Clears the dragging flag and the whole selection. When input is locked it returns before
    /// touching either.
    /// </summary>
    public void pathCalculateCancel()
    {
        if (!IsEnableDragging)
        {
            return;
        }
        IsDragging = false;
        clearSelectPath();
    }

    /// <summary>
    /// Returns null before Init has built the map, or when x or y is at or past the board size;
    /// otherwise it returns the cell at [x, y].
    /// </summary>
    public GemGrid getTargetGrid(int x, int y)
    {
        if (m_gridMap == null)
        {
            return null;
        }
        if (x >= m_gemMapScaleX || y >= m_gemMapScaleY)
        {
            return null;
        }

        return m_gridMap[x, y];
    }

    /// <summary>
    /// keepRenew and waitForNext poll m_isPause and stall until it clears, and input stays locked
    /// meanwhile.
    /// </summary>
    public void pause()
    {
        m_isPause = true;
        m_isEnableDragging = false;
    }

    /// <summary>
    /// Runs fall checks and the DISAPPEAR → PRE_RESPAWN conversion before the coroutines resume,
    /// then unlocks input.
    /// </summary>
    public void endPause()
    {
        gemFalling();
        m_isPause = false;
        m_isEnableDragging = true;
    }

    /// <summary>
    /// Must clear before pausing, because clearSelectPath returns early once dragging is disabled.
    /// </summary>
    public void endGame()
    {
        clearSelectPath();
        pause();
    }

    public void doNothing() { }
    /// <summary>
    /// Lengthens each keepRenew cycle by 0.1 s; fever ending restores the value saved when fever
    /// began.
    /// </summary>
    public void RenewRatioPlus()
    {
        m_keepRenewRatio += 0.1f;
    }
    /// <summary>
    /// There is no lower bound. At zero or below, each keepRenew cycle just yields one frame.
    /// </summary>
    public void RenewRatioMinus()
    {
        m_keepRenewRatio -= 0.1f;
    }
    public void setSilence(BattleUnitController battleUnit, bool isSilence)
    {

    }

    /// <summary>
    /// Stores the caller's list itself. randomGemValue removes from its front and
    /// gemDisappearEffect appends to it, so the caller sees those changes.
    /// </summary>
    public void SetDefaultGemValues(List<int> dgvs)
    {
        defalutGemValues = dgvs;
    }

    /// <summary>
    /// Under Confusion_Colored, colours are shown shifted: the suffix is ((v + 1) % 3) + 1 instead
    /// of (v % 3) + 1, so int value 0 shows sprite 2, 1 shows 3 and 2 shows 1. Confusion_NoColored
    /// shows every colour as 1. Colored is checked first, special gems add "R", and unlisted values
    /// return null.
    /// </summary>
    public Sprite GetGemSprite(Gem.GemValue value)
    {
        if (buffEffectList != null)
        {
            if (buffEffectList.Exists(e => e.buffType == GemBuffEffect.GemBuffType.Confusion_Colored))
            {
                switch (value)
                {
                    case Gem.GemValue.Rainbow:
                        return ImageLoader.LoadSkillPicture("Cube_Idel_1");
                    case Gem.GemValue.Normal_Red:
                    case Gem.GemValue.Normal_Blue:
                    case Gem.GemValue.Normal_Green:
                        return ImageLoader.LoadSkillPicture("Cube_Idel_" + (((int)value + 1) % 3 + 1).ToString());
                    case Gem.GemValue.Special_Red:
                    case Gem.GemValue.Special_Blue:
                    case Gem.GemValue.Special_Green:
                        return ImageLoader.LoadSkillPicture("Cube_Idel_" + (((int)value + 1) % 3 + 1).ToString() + "R");
                    case Gem.GemValue.ClearableRock: return ImageLoader.LoadSkillPicture("Stone2_Idel");
                    case Gem.GemValue.UnclearableRock: return ImageLoader.LoadSkillPicture("Stone1_Idel");
                    default:
                        return null;
                }
            }
            else if (buffEffectList.Exists(e => e.buffType == GemBuffEffect.GemBuffType.Confusion_NoColored))
            {
                switch (value)
                {
                    case Gem.GemValue.Rainbow:
                        return ImageLoader.LoadSkillPicture("Cube_Idel_1");
                    case Gem.GemValue.Normal_Red:
                    case Gem.GemValue.Normal_Blue:
                    case Gem.GemValue.Normal_Green:
                        return ImageLoader.LoadSkillPicture("Cube_Idel_1");
                    case Gem.GemValue.Special_Red:
                    case Gem.GemValue.Special_Blue:
                    case Gem.GemValue.Special_Green:
                        return ImageLoader.LoadSkillPicture("Cube_Idel_1R");
                    case Gem.GemValue.ClearableRock: return ImageLoader.LoadSkillPicture("Stone2_Idel");
                    case Gem.GemValue.UnclearableRock: return ImageLoader.LoadSkillPicture("Stone1_Idel");
                    default:
                        return null;
                }
            }
        }

        switch (value)
        {
            case Gem.GemValue.Rainbow:
                return ImageLoader.LoadSkillPicture("Cube_Idel_1");
            case Gem.GemValue.Normal_Red:
            case Gem.GemValue.Normal_Blue:
            case Gem.GemValue.Normal_Green:
                return ImageLoader.LoadSkillPicture("Cube_Idel_"+ ((int)value % 3 + 1).ToString());
            case Gem.GemValue.Special_Red:
            case Gem.GemValue.Special_Blue:
            case Gem.GemValue.Special_Green:
                return ImageLoader.LoadSkillPicture("Cube_Idel_" + ((int)value % 3 + 1).ToString() + "R");
            case Gem.GemValue.ClearableRock: return ImageLoader.LoadSkillPicture("Stone2_Idel");
            case Gem.GemValue.UnclearableRock : return ImageLoader.LoadSkillPicture("Stone1_Idel");
            default:
                return null;
        }
    }

    /// <summary>
    /// Same mapping as GetGemSprite, but it uses the held ("hold") sprites shown while a gem is
    /// selected.
    /// </summary>
    public Sprite GetSelectGemSprite(Gem.GemValue value)
    {
        if (buffEffectList != null)
        {
            if (buffEffectList.Exists(e => e.buffType == GemBuffEffect.GemBuffType.Confusion_Colored))
            {
                switch (value)
                {
                    case Gem.GemValue.Rainbow:
                        return ImageLoader.LoadSkillPicture("Cube_hold_1");
                    case Gem.GemValue.Normal_Red:
                    case Gem.GemValue.Normal_Blue:
                    case Gem.GemValue.Normal_Green:
                        return ImageLoader.LoadSkillPicture("Cube_hold_" + (((int)value + 1) % 3 + 1).ToString());
                    case Gem.GemValue.Special_Red:
                    case Gem.GemValue.Special_Blue:
                    case Gem.GemValue.Special_Green:
                        return ImageLoader.LoadSkillPicture("Cube_hold_" + (((int)value + 1) % 3 + 1).ToString() + "R");
                    case Gem.GemValue.ClearableRock: return ImageLoader.LoadSkillPicture("Stone2_Hold");
                    case Gem.GemValue.UnclearableRock: return ImageLoader.LoadSkillPicture("Stone1_Hold");
                    default:
                        return null;
                }
            }
            else if (buffEffectList.Exists(e => e.buffType == GemBuffEffect.GemBuffType.Confusion_NoColored))
            {
                switch (value)
                {
                    case Gem.GemValue.Rainbow:
                        return ImageLoader.LoadSkillPicture("Cube_hold_1");
                    case Gem.GemValue.Normal_Red:
                    case Gem.GemValue.Normal_Blue:
                    case Gem.GemValue.Normal_Green:
                        return ImageLoader.LoadSkillPicture("Cube_hold_1");
                    case Gem.GemValue.Special_Red:
                    case Gem.GemValue.Special_Blue:
                    case Gem.GemValue.Special_Green:
                        return ImageLoader.LoadSkillPicture("Cube_hold_1R");
                    case Gem.GemValue.ClearableRock: return ImageLoader.LoadSkillPicture("Stone2_Hold");
                    case Gem.GemValue.UnclearableRock: return ImageLoader.LoadSkillPicture("Stone1_Hold");
                    default:
                        return null;
                }
            }
        }

        switch (value)
        {
            case Gem.GemValue.Rainbow:
                return ImageLoader.LoadSkillPicture("Cube_hold_1");
            case Gem.GemValue.Normal_Red:
            case Gem.GemValue.Normal_Blue:
            case Gem.GemValue.Normal_Green:
                return ImageLoader.LoadSkillPicture("Cube_hold_" + ((int)value % 3 + 1).ToString());
            case Gem.GemValue.Special_Red:
            case Gem.GemValue.Special_Blue:
            case Gem.GemValue.Special_Green:
                return ImageLoader.LoadSkillPicture("Cube_hold_" + ((int)value % 3 + 1).ToString() + "R");
            case Gem.GemValue.ClearableRock: return ImageLoader.LoadSkillPicture("Stone2_Hold");
            case Gem.GemValue.UnclearableRock: return ImageLoader.LoadSkillPicture("Stone1_Hold");
            default:
                return null;
        }
    }

    /// <summary>
    /// A colour gem shows the first skill icon of character value % 3. A special gem shows that
    /// character's player icon, named from "shero" plus its id. Rainbow and rocks have no icon.
    /// </summary>
    public Sprite GetSkillIconSprite(Gem.GemValue value)
    {
        switch (value)
        {
            case Gem.GemValue.Rainbow:
            case Gem.GemValue.ClearableRock:
            case Gem.GemValue.UnclearableRock:
                return null;
            case Gem.GemValue.Normal_Red:
            case Gem.GemValue.Normal_Blue:
            case Gem.GemValue.Normal_Green:
                int index = (int)value % 3;
                string path = BattleContorller.Instance.CharaList[index].Unit.Data.m_skillList[0].excelData.skillIcon;
                return ImageLoader.LoadSkillPicture(path);
            case Gem.GemValue.Special_Red:
            case Gem.GemValue.Special_Blue:
            case Gem.GemValue.Special_Green:
                int charIndex = (int)value % 3;
                int id = BattleContorller.Instance.CharaList[charIndex].Unit.Data.m_id;
                return ImageLoader.LoadPlayerIcon("shero" + id);
            default:
                return null;
        }
    }

    public void ReloadSkillIcon()
    {
        foreach (GemGrid grid in m_gridMap)
        {
            grid.GetGem.ReloadIcon();
        }
    }

    /// <summary>
    /// Only the first buff of each type applies its effect; later ones of that type are just
    /// recorded, so RemoveBuff can tell when the last of them is gone. Different fog types each
    /// reapply, and the newest pattern replaces the old one.
    /// </summary>
    public void ApplyBuff(GemBuffEffect effect)
    {
        if (!buffEffectList.Exists(e => e.buffType == effect.buffType))
        {
            buffEffectList.Add(effect);
            switch (effect.buffType)
            {
                case GemBuffEffect.GemBuffType.None: break;
                case GemBuffEffect.GemBuffType.Fog_Left:
                case GemBuffEffect.GemBuffType.Fog_Right:
                case GemBuffEffect.GemBuffType.Fog_Up:
                case GemBuffEffect.GemBuffType.Fog_Down:
                case GemBuffEffect.GemBuffType.Fog_Alter:
                case GemBuffEffect.GemBuffType.Fog_All:
                case GemBuffEffect.GemBuffType.Fog_Random:
                    SetMaskActiveByType(effect.buffType);
                    break;
                case GemBuffEffect.GemBuffType.Block_Clearable:
                case GemBuffEffect.GemBuffType.Block_Unclearable:
                    if (!buffEffectObjDic.ContainsKey(effect.buffType))
                    {
                        // One visual is kept per block type, created from a Resources prefab under
                        // gemEffectParent.
                        GameObject bEffectPrefab = Resources.Load <GameObject>("PrefabLoader/Gem_Skilleffect_01");
                        GameObject effectInst = Instantiate<GameObject>(bEffectPrefab);
                        effectInst.transform.SetParent(gemEffectParent.transform);
                        effectInst.transform.localPosition = Vector3.zero;
                        effectInst.transform.localScale = Vector3.one;
                        buffEffectObjDic.Add(effect.buffType, effectInst);
                    }
                        
                    break;
                case GemBuffEffect.GemBuffType.Slow_Drop:
                    // Halving m_gemSpeed as well means the fever speed-up and the EndFever reset
                    // keep the slowdown. Example: 300 → 150, fever then runs at 3000.
                    m_gemSpeed /= 2;
                    Gem.FallSpeed /= 2;
                    break;
                case GemBuffEffect.GemBuffType.Confusion_Colored:
                case GemBuffEffect.GemBuffType.Confusion_NoColored:
                    for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
                    {
                        for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
                        {
                            // Assigning each gem its own value again re-runs the Value setter for
                            // every gem while the buff list already contains the confusion type.
                            m_gridMap[columnCount, rowCount].GetGem.Value = m_gridMap[columnCount, rowCount].GetGem.Value;
                        }
                    }
                    break;
                case GemBuffEffect.GemBuffType.ChangeDirection_Bottom:
                    // Flips between the two fall orders; RemoveBuff flips again, restoring the
                    // order held before.
                    if (m_fallingType == GemFallType.LEFT_TO_RIGHT)
                    {
                        m_fallingType = GemFallType.TOP_TO_BOTTOM;
                    }
                    else
                    {
                        m_fallingType = GemFallType.LEFT_TO_RIGHT;
                    }
                    break;
            }
        }
        else
        {
            buffEffectList.Add(effect);
        }
    }

    /// <summary>
    /// Removes this particular instance, then undoes the effect only when no buff of the same type
    /// remains. Example: two Slow_Drop buffs halve the speed once; removing the first changes
    /// nothing, and removing the second doubles it back.
    /// </summary>
    public void RemoveBuff(GemBuffEffect effect)
    {
        if (buffEffectList.Contains(effect))
        {
            buffEffectList.Remove(effect);
        }
        if (!buffEffectList.Exists(e => e.buffType == effect.buffType))
        {
            switch (effect.buffType)
            {
                case GemBuffEffect.GemBuffType.None: break;
                case GemBuffEffect.GemBuffType.Fog_Left:
                case GemBuffEffect.GemBuffType.Fog_Right:
                case GemBuffEffect.GemBuffType.Fog_Up:
                case GemBuffEffect.GemBuffType.Fog_Down:
                case GemBuffEffect.GemBuffType.Fog_Alter:
                case GemBuffEffect.GemBuffType.Fog_All:
                case GemBuffEffect.GemBuffType.Fog_Random:
                    CloseAllMask();
                    break;
                case GemBuffEffect.GemBuffType.Block_Clearable:
                case GemBuffEffect.GemBuffType.Block_Unclearable:
                    if (buffEffectObjDic.ContainsKey(effect.buffType))
                    {
                        // The visual is sent its "End" trigger and dropped from the dictionary, so
                        // a later block buff of that type spawns a new one.
                        buffEffectObjDic[effect.buffType].GetComponent<Animator>().SetTrigger("End");
                        buffEffectObjDic.Remove(effect.buffType);
                    }
                    break;
                case GemBuffEffect.GemBuffType.Slow_Drop:
                    m_gemSpeed *= 2;
                    Gem.FallSpeed *= 2;
                    break;
                case GemBuffEffect.GemBuffType.Confusion_Colored:
                case GemBuffEffect.GemBuffType.Confusion_NoColored:
                    for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
                    {
                        for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
                        {
                            // Re-runs the Value setter on every gem after the confusion type has
                            // left the buff list.
                            m_gridMap[columnCount, rowCount].GetGem.Value = m_gridMap[columnCount, rowCount].GetGem.Value;
                        }
                    }
                    break;
                case GemBuffEffect.GemBuffType.ChangeDirection_Bottom:
                    if (m_fallingType == GemFallType.LEFT_TO_RIGHT)
                    {
                        m_fallingType = GemFallType.TOP_TO_BOTTOM;
                    }
                    else
                    {
                        m_fallingType = GemFallType.LEFT_TO_RIGHT;
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Sets every mask on or off, so a new pattern fully replaces the last. On the default 7×2
    /// board, Fog_Left covers columns 0–3 and Fog_Right columns 3–6, so column 3 is in both. Fog_Up
    /// covers both rows, Fog_Down only row 1, and Fog_Alter covers cells where x + y is even.
    /// </summary>
    private void SetMaskActiveByType(GemBuffEffect.GemBuffType type)
    {
        switch (type)
        {
            case GemBuffEffect.GemBuffType.Fog_Left:
                for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
                {
                    for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
                    {
                        m_maskMap[columnCount, rowCount].SetActive((columnCount <= (m_gemMapScaleX / 2)));
                    }
                }
                break;
            case GemBuffEffect.GemBuffType.Fog_Right:
                for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
                {
                    for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
                    {
                        m_maskMap[columnCount, rowCount].SetActive((columnCount >= (m_gemMapScaleX / 2)));
                    }
                }
                break;
            case GemBuffEffect.GemBuffType.Fog_Up:
                for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
                {
                    for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
                    {
                        m_maskMap[columnCount, rowCount].SetActive((rowCount <= (m_gemMapScaleY / 2)));
                    }
                }
                break;
            case GemBuffEffect.GemBuffType.Fog_Down:
                for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
                {
                    for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
                    {
                        m_maskMap[columnCount, rowCount].SetActive((rowCount >= (m_gemMapScaleY / 2)));
                    }
                }
                break;
            case GemBuffEffect.GemBuffType.Fog_Alter:
                for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
                {
                    for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
                    {
                        m_maskMap[columnCount, rowCount].SetActive(((columnCount + rowCount) % 2 == 0));
                    }
                }
                break;
            case GemBuffEffect.GemBuffType.Fog_All:
                for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
                {
                    for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
                    {
                        m_maskMap[columnCount, rowCount].SetActive(true);
                    }
                }
                break;
            case GemBuffEffect.GemBuffType.Fog_Random:
                for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
                {
                    for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
                    {
                        // Each cell is covered independently with a one-in-two chance, rolled
                        // again every time this runs.
                        m_maskMap[columnCount, rowCount].SetActive((UnityEngine.Random.Range(0,2) == 0));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Fades masks with the "Out" animator trigger rather than deactivating them.
    /// </summary>
    private void CloseAllMask()
    {
        for (int rowCount = 0; rowCount < m_gemMapScaleY; rowCount++)
        {
            for (int columnCount = 0; columnCount < m_gemMapScaleX; columnCount++)
            {
                m_maskMap[columnCount, rowCount].GetComponent<Animator>().SetTrigger("Out");
            }
        }
    }

    /// <summary>
    /// The default 7×2 board has 14 cells, matching the default m_startGemCount, so KEEP_RENEW
    /// starts full.
    /// </summary>
    public int m_gemMapScaleX = 7;
    public int m_gemMapScaleY = 2;

    /// <summary>
    /// Exclusive upper bound for random colour values; 3 gives 0, 1 or 2.
    /// </summary>
    public int m_maxGemNumber = 3;

    public int m_minDragCount = 1;
    public int m_maxDragCount = 5;

    /// <summary>
    /// How many cells KEEP_RENEW fills in Init before keepRenew takes over the rest.
    /// </summary>
    public int m_startGemCount = 14;

    /// <summary>
    /// Base fall speed copied into Gem.FallSpeed; fever multiplies it and Slow_Drop halves it.
    /// </summary>
    public float m_gemSpeed = 300f;
    public float m_gemAcceleration = 100f;

    /// <summary>
    /// Minimum seconds per keepRenew cycle and its first delay. Fever swaps it for 0.05.
    /// </summary>
    public float m_keepRenewRatio = 0.1f;
    /// <summary>
    /// Pause after each single refill, in both keepRenew and falling-respawn AFTER_FALL refills.
    /// </summary>
    public float m_renewGemRatio = 0.05f;
    /// <summary>
    /// Cap on refills per keepRenew cycle, and it only applies while the ally pool holds at least
    /// this many.
    /// </summary>
    public int m_renewGemCount = 3;
    /// <summary>
    /// True drops refilled gems in from their start position; false marks them RESPAWN and settles
    /// them after m_respawnTimeOffset.
    /// </summary>
    public bool m_fallingRespawn = true;

    /// <summary>
    /// Chooses the staged clear in gemDisappearEffect over the immediate one; only the staged clear
    /// updates chains, energy, rainbows and special-gem queues.
    /// </summary>
    public bool m_isSpDisappearEffect = true;
    /// <summary>
    /// Total time the staged clear spreads a normal path over.
    /// </summary>
    public float m_spDisappearTime = 0.3f;
    /// <summary>
    /// Delay in waitForNext before gems start to fall after a clear.
    /// </summary>
    public float m_disappearTimeOffset = 0.2f;
    public float m_respawnTimeOffset = 0.4f;

    /// <summary>
    /// Overwritten from definitions in Init.
    /// </summary>
    public ChainType m_chainType = ChainType.UltimateChain;

    /// <summary>
    /// Objects shown when ultimates are locked; Init toggles them.
    /// </summary>
    public List<GameObject> ultimateLockList = new List<GameObject>();

    /// <summary>
    /// Polled by keepRenew and waitForNext, which stall while it is set.
    /// </summary>
    private bool m_isPause;
    private bool m_isDragging;

    public GemFallType m_fallingType;
    public GemRenewType m_renewTpye;

    /// <summary>
    /// Gate for all selection input. It is false from pathCalculate until waitForNext finishes, and
    /// while paused.
    /// </summary>
    private bool m_isEnableDragging = true;

    /// <summary>
    /// Indexed [x, y], with x below m_gemMapScaleX and y below m_gemMapScaleY.
    /// </summary>
    private GemGrid[,] m_gridMap;

    /// <summary>
    /// The fog mask object for each cell, indexed like m_gridMap.
    /// </summary>
    private GameObject[,] m_maskMap;

    /// <summary>
    /// Cells in the order the player chose them. The first entry decides which kind of clear runs,
    /// and auto-selected same-colour gems are never in it.
    /// </summary>
    private List<GemGrid> m_selectPath = new List<GemGrid>();

    /// <summary>
    /// One line per consecutive pair of path cells, so it holds one fewer entry than a path built
    /// by addSelectPath.
    /// </summary>
    private List<GemLine> m_gridLineMap = new List<GemLine>();

    private IEnumerator m_keepRenewCoroutine;

    /// <summary>
    /// Per-value progress toward special gems. Under Accmulation it carries over between clears;
    /// the Continuous rules empty it after each clear.
    /// </summary>
    private Dictionary<Gem.GemValue, int> gemCountDic = new Dictionary<Gem.GemValue, int>();

    private AudioClip audioClipPress;
    private AudioClip audioClipRelease;
    private AudioClip audioClipDestroy;

    /// <summary>
    /// Indexed by the character's element type as an int.
    /// </summary>
    public List<GemToCharObject> gemToCharacter_PrefabList = new List<GemToCharObject>();
    public GemToCharObject gemToCharacterUltimate_Prefab;
    /// <summary>
    /// Overwritten from definitions in Init.
    /// </summary>
    public UltimateGemType m_ultimateGemType = UltimateGemType.Accmulation;

    private bool isFeverMode = false;
    public GameObject gemEffectParent;

    /// <summary>
    /// Values saved by StartFever and restored by EndFever.
    /// </summary>
    private int m_ori_renewGemCount = 3;
    private float m_ori_keepRenewRatio = 0.1f;
    /// <summary>
    /// Queue of values that randomGemValue hands out before any random roll.
    /// </summary>
    private List<int> defalutGemValues = new List<int>();
    /// <summary>
    /// Character index mapped to the gem count gathered during fever, cast as Ultimate at EndFever.
    /// </summary>
    private Dictionary<int, int> comboDicForFeverByCharIndex = new Dictionary<int, int>();
    private float m_ori_spDisappearTime;
    private float m_ori_disappearTimeOffset;

    /// <summary>
    /// Stays true unless CheckIsAbleToUltimate finds the unlock stage not cleared.
    /// </summary>
    private bool isAbleToUltimate = true;

    /// <summary>
    /// Returns the live array, so changes made through it act on the board directly.
    /// </summary>
    public GemGrid[,] GridMap
    {
        get
        {
            return m_gridMap;
        }
    }

    /// <summary>
    /// Returns the live list; editing it bypasses the state, mask and line updates that the select
    /// methods perform.
    /// </summary>
    public List<GemGrid> SelectPath
    {
        get
        {
            return m_selectPath;
        }
    }

    public bool IsEnableDragging
    {
        get
        {
            return m_isEnableDragging;
        }
    }

    /// <summary>
    /// Cleared by pathCalculateCancel.
    /// </summary>
    public bool IsDragging
    {
        get
        {
            return m_isDragging;
        }
        set
        {
            m_isDragging = value;
        }
    }

    /// <summary>
    /// Sets the scan order for prefill and refills. Both orders start at the highest indices: row
    /// by row for TOP_TO_BOTTOM, column by column for LEFT_TO_RIGHT.
    /// </summary>
    public enum GemFallType
    {
        TOP_TO_BOTTOM,
        LEFT_TO_RIGHT
    }

    /// <summary>
    /// AFTER_FALL refills inside waitForNext after each clear; KEEP_RENEW refills from the
    /// keepRenew coroutine started in Init.
    /// </summary>
    public enum GemRenewType
    {
        AFTER_FALL,
        KEEP_RENEW
    }

    /// <summary>
    /// Init parses the configured name into this enum. RainbowChain counts rainbow cells toward the
    /// chain, UltimateChain counts earned special gems and ultimate clears, and Mix counts both.
    /// </summary>
    public enum ChainType
    {
        RainbowChain = 1,
        UltimateChain = 2,
        Mix = 3
    }

    public enum UltimateGemType
    {
        Accmulation = 0, // base on speGemRequireNum, accmulation energy
        ContinuousOver, // base on speGemRequireNum, get energy when gem number >= speGemRequireNum
        ContinuousJust // base on speGemRequireNum, get energy when gem number == speGemRequireNum
    }

    /// <summary>
    /// Read through isUltimateGemSelectNormalGem when a special gem is picked.
    /// </summary>
    private bool m_isUltimateGemSelectNormalGem = true;

    /// <summary>
    /// Can hold several buffs of one type; only the first applies its effect, and the last one
    /// removed undoes it.
    /// </summary>
    private List<GemBuffEffect> buffEffectList = new List<GemBuffEffect>();

    /// <summary>
    /// One visual effect object per block buff type, created on the first apply and ended on the
    /// last removal.
    /// </summary>
    private Dictionary<GemBuffEffect.GemBuffType, GameObject> buffEffectObjDic
        = new Dictionary<GemBuffEffect.GemBuffType, GameObject>();
}

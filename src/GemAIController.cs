/*
 * While set to a semi or full automatic mode, periodically scans the gem grid in a coroutine and
 * groups idle gems of equal value into connected clusters. When a cluster is big enough for the
 * matching character's ultimate, it is dragged through GemController as a selection path. The mode
 * cycles Manual, Semi, Auto and back to Manual, and each switch is written to the client player
 * data and saved. Update starts Check only when no run is active, guarded by isChecking, which
 * Check clears as its last step. In full-auto mode, when no cluster qualifies and every cell is
 * idle, a special gem is selected instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GemAIController : MonoBehaviour
{
    public enum AIState
    {
        NoAI,
        SemiAuto,
        FullAuto

    }

    /// <summary>
    /// When false, only horizontal and vertical neighbours are kept, because a non-zero product drops
    /// diagonal ones.
    /// </summary>
    public bool isObliqueCount = true;    //是否判定交叉
    public int minimumAutoLinkCount = 4;
    public GameObject autoButtonMask;
    public UnityEngine.UI.Text autoButtonText;

    private float checkingTime;
    private float checkingPeriod = 0.1f;  //檢查週期時間
    private bool isEnableAuto;
    private AIState nowState;
    private bool isChecking;

    public AIState GetState
    {
        get { return nowState; }
    }

    void Start()
    {
        // Restores the saved mode; SwitchToMode also saves it back and sets the button's mask and
        // label.
        SwitchToMode(DataManager.Instance.clientPlayerData.AIState);
    }

    void Update()
    {
        if (nowState != AIState.NoAI && !isChecking)
        {
            isChecking = true;
            StartCoroutine(Check());
        }
    }

    void SwitchToMode(AIState state)
    {
        this.nowState = state;
        DataManager.Instance.clientPlayerData.AIState = nowState;
        DataManager.Instance.saveClientCacheData();
        autoButtonMask.SetActive(nowState != AIState.NoAI);

        if (nowState == AIState.NoAI)
        {
            autoButtonText.text = "Manual";
        }
        else if (nowState == AIState.SemiAuto)
        {
            autoButtonText.text = "Semi";
        }
        else
        {
            autoButtonText.text = "Auto";
        }
    }

    public void SwitchAutoMode()
    {
        switch (nowState)
        {
            case AIState.NoAI:
                SwitchToMode(AIState.SemiAuto);
                break;
            case AIState.SemiAuto:
                SwitchToMode(AIState.FullAuto);
                break;
            case AIState.FullAuto:
                SwitchToMode(AIState.NoAI);
                break;
        }
    }

    IEnumerator Check()
    {
        // Cluster building does not start while a path is still selected.
        while(GemController.Instance.SelectPath.Count > 0)
            yield return null;

        // Maps each grid to its cluster list; after merges, every member of a cluster points to
        // the same List instance.
        Dictionary<GemGrid, List<GemGrid>> connectGridDic = new Dictionary<GemGrid, List<GemGrid>>();

        int i = GemController.Instance.m_gemMapScaleX - 1;
        for (; i >= 0; --i)//判斷X軸
        {
            int j = GemController.Instance.m_gemMapScaleY - 1;
            for (; j >= 0; --j)//判斷Y軸
            {
                // #Step.1 當前判斷基礎寶石
                GemGrid grid = GemController.Instance.GridMap[i, j];
                if (!connectGridDic.ContainsKey(grid))  //連線字典不包含當前寶石 開始
                {
                    // Grids whose gem is not IDEL get no entry, so they belong to no cluster.
                    if (grid.GetGem.State == Gem.GemState.IDEL)
                    {
                        connectGridDic.Add(grid, new List<GemGrid>());
                        connectGridDic[grid].Add(grid);

                        // #Step.2 當前判斷基礎寶石週圍格子
                        List<GemGrid> nearGridList = new List<GemGrid>();
                        // diffX runs from 1 to -1 and diffY from -1 to 1, giving the eight
                        // surrounding offsets. After the bounds checks a corner grid keeps 3 of
                        // them, or 2 without diagonals.
                        for (int diffX = 1; diffX > -2; diffX--)
                        {
                            for (int diffY = -1; diffY < 2; diffY++)
                            {
                                if (diffX == 0 && diffY == 0)//本身
                                {
                                    continue;
                                }

                                if (!isObliqueCount)
                                {
                                    if (diffX * diffY != 0)
                                    {
                                        continue;
                                    }
                                }

                                if (i + diffX >= GemController.Instance.m_gemMapScaleX || i + diffX < 0)//左右超過
                                {
                                    continue;
                                }

                                if (j + diffY >= GemController.Instance.m_gemMapScaleY || j + diffY < 0)//上下超過
                                {
                                    continue;
                                }

                                nearGridList.Add(GemController.Instance.GridMap[i + diffX, j + diffY]);
                            }
                        }

                        // Only neighbours already in the dictionary are merged, which in this
                        // descending scan are the ones visited earlier; a later neighbour joins
                        // when its own turn comes and finds this grid.
                        foreach (GemGrid nearGrid in nearGridList)  // #Step.3 判斷周圍格子是否連線，若是則加入字典
                        {
                            if (nearGrid.GetGem.State == Gem.GemState.IDEL
                                && nearGrid.GetGem.Value == grid.GetGem.Value) // 週圍寶石與基礎寶石同色
                            {
                                // The union keeps nearGrid's members first and then grid's,
                                // without repeats, and is then assigned to every member. For
                                // example, if A and B form [A, B] and C of the same value touches
                                // A, all three end up sharing [A, B, C].
                                if (connectGridDic.ContainsKey(nearGrid))
                                {
                                    //#issue/2284 [空格]配列判斷_非體力寶石誤判
                                    // 原因:出現相連巨大寶石時可能會重複加入grid
                                    var newGridList = new List<GemGrid>();
                                    foreach (var connectGrid in connectGridDic[nearGrid])
                                    {
                                        if (!newGridList.Contains(connectGrid))
                                        {
                                            newGridList.Add(connectGrid);
                                        }
                                    }
                                    foreach (var connectGrid in connectGridDic[grid])
                                    {
                                        if (!newGridList.Contains(connectGrid))
                                        {
                                            newGridList.Add(connectGrid);
                                        }
                                    }
                                    foreach (var conGrid in newGridList)
                                    {
                                        connectGridDic[conGrid] = newGridList;
                                    }
                                }
                            }
                        }
                    }
                }//連線字典不包含當前寶石 結束
            }
        }

        // #Step.4 判斷能否消除，實際拉珠
        bool hasCalculate = false;
        // Each pass lowers the ultimate's required count by requireMinus. Only the full-auto path
        // with a fully idle board and no special gem leaves hasCalculate false, so only that path
        // reaches later passes.
        int requireMinus = 0;
        while (!hasCalculate       //計算影響條件
            && requireMinus < 7)    //數值7,代表空格和體力寶石都湊不到條件，在程式內不會實際判斷。
        {
            // Because lists are shared, a cluster is tested once per member key; the first cluster
            // meeting the threshold is dragged and the loop breaks.
            foreach (KeyValuePair<GemGrid, List<GemGrid>> kvp in connectGridDic)
            {
                if ((int)kvp.Key.GetGem.Value < 3)
                {
                    // Values below 3 pick a character by value % 3. With an ultimateRequireGems of
                    // 5, a cluster needs 5 gems on pass 0 and 3 gems on pass 2.
                    BattleUnitController unit = BattleContorller.Instance.CharaList[(int)kvp.Key.GetGem.Value % 3];
                    if (kvp.Value.Count >= unit.Unit.Data.heroData.heroExcelEntity.ultimateRequireGems - requireMinus)
                    {                                                                            //大絕所需條件數量
                        foreach (GemGrid selectGrid in kvp.Value)   // # Step.4-1 判斷大絕技條件拉珠
                        {
                            // Each gem is rechecked as idle, and each add waits for dragging to be
                            // enabled, because the board can change during the waits.
                            if (selectGrid.GetGem.State == Gem.GemState.IDEL)
                            {
                                while (!GemController.Instance.IsEnableDragging)
                                {
                                    yield return null;
                                }

                                GemController.Instance.addSelectPath(selectGrid);
                                // At 0.08 s per gem, a five-gem path takes about 0.4 s to lay down
                                // before pathCalculate runs on it.
                                yield return new WaitForSeconds(0.08f);
                            }
                        }

                        GemController.Instance.pathCalculate();
                        hasCalculate = true;
                        break;
                    }
                }
            }

            if (nowState == AIState.FullAuto && !hasCalculate)  // # Step.4-2 自走AI推薦拉珠
            {
                int idleCount = 0;
                {
                    int i2 = GemController.Instance.m_gemMapScaleX - 1;
                    for (; i2 >= 0; --i2)//判斷X軸
                    {
                        int j2 = GemController.Instance.m_gemMapScaleY - 1;
                        for (; j2 >= 0; --j2)//判斷Y軸
                        {
                            GemGrid grid = GemController.Instance.GridMap[i2, j2];
                            if (grid.GetGem.State == Gem.GemState.IDEL)
                            {
                                idleCount++;
                            }
                        }
                    }
                }

                // GridMap.Length counts every cell of the 2D array, so this holds only when all
                // cells are idle.
                if (idleCount == GemController.Instance.GridMap.Length)  // #Step.4-2-1 滿格則選特殊寶石
                {
                    int i2 = GemController.Instance.m_gemMapScaleX - 1;
                    for (; i2 >= 0; --i2)//判斷X軸
                    {
                        int j2 = GemController.Instance.m_gemMapScaleY - 1;
                        for (; j2 >= 0; --j2)//判斷Y軸
                        {
                            // The guard keeps only the first special gem in scan order, highest x
                            // then highest y, and selects it as a one-gem path.
                            if (!hasCalculate)
                            {
                                GemGrid grid = GemController.Instance.GridMap[i2, j2];
                                if (grid.GetGem.Value == Gem.GemValue.Special_Blue
                                    || grid.GetGem.Value == Gem.GemValue.Special_Green
                                    || grid.GetGem.Value == Gem.GemValue.Special_Red)
                                {
                                    GemController.Instance.addSelectPath(grid);
                                    GemController.Instance.pathCalculate();
                                    hasCalculate = true;
                                }
                            }
                        }
                    }
                }
                else  // #Step.4-2-2 有空格，不推薦
                {
                    // Any non-idle cell ends the run without a suggestion.
                    hasCalculate = true;
                }
            }
            else
            {
                // Outside full-auto mode there is no fallback, so the loop ends after one pass.
                hasCalculate = true;
            }
            ++requireMinus;
        }

        // #Step.5 拉珠計算推薦結束
        if (hasCalculate)
            yield return new WaitForSeconds(1);

        isChecking = false;

        yield return null;

    }
}

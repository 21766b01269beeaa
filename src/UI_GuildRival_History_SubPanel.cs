/*
 * Summarises a guild's rival season from round data keyed by integer. The sorted keys make rounds
 * come out in ascending key order. SetData stores the data and then rebuilds both the round
 * history grid and the totals. Only final rounds count toward either.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

public class UI_GuildRival_History_SubPanel : MultiUIPanelBase
{
    [SerializeField]
    Text m_totalPointText;
    [SerializeField]
    Text m_highestPointText;
    [SerializeField]
    Text m_winRoundText;
    [SerializeField]
    Text m_loseRoundText;
    [SerializeField]
    GridLayoutGroup historyGrid;

    /// <summary>
    /// Keys are kept in ascending order, which fixes the order of the history items and the round
    /// index each one gets.
    /// </summary>
    SortedDictionary<int, RivalSingleRoundData> seasonData = new SortedDictionary<int, RivalSingleRoundData>();

    /// <summary>
    /// Both overrides ignore playAnimation and only toggle the GameObject.
    /// </summary>
    public override void Show(bool playAnimation)
    {
        gameObject.SetActive(true);
    }
    public override void Hide(bool playAnimation)
    {
        gameObject.SetActive(false);
    }

    void SetHistoryGrid()
    {
        DestroyAllChildGameObject(historyGrid.gameObject);
        if (seasonData != null)
        {
            // Counts only final rounds, so items are numbered 0, 1, 2 with no gaps left by
            // non-final rounds.
            int round = 0;
            foreach (RivalSingleRoundData roundData in seasonData.Values)
            {
                if (roundData.roundRecord.rivalRound.isFinal == true)
                {
                    GuildRival_RoundHistoryItem item = UI_PrefabLoader.Load(PrefabName.GuildRival_RoundHistoryItem, historyGrid.gameObject, GetType()).GetComponent<GuildRival_RoundHistoryItem>();
                    item.SetData(roundData, round);
                    round++;
                }
            }
        }
    }
    void SetTitleInfo()
    {
        if (seasonData != null)
        {
            float totalPoint = 0.0f;
            float highestPoint = 0.0f;
            int winRound = 0;
            int loseRound = 0;

            foreach (RivalSingleRoundData roundData in seasonData.Values)
            {
                if (roundData.roundRecord.rivalRound.isFinal == true)
                {
                    // The own guild's score is guild1Point when it is guild1, otherwise
                    // guild2Point.
                    float point = (roundData.roundRecord.guild1Key.Value == DataManager.Instance.GetPlayerData.guildContainer.selfData.guildKey)
                        ? roundData.roundRecord.guild1Point
                        : roundData.roundRecord.guild2Point;

                    totalPoint += point;
                    // The highest point starts at 0, so if every final round scored 0 or less it
                    // shows 0.
                    if (point > highestPoint)
                    {
                        highestPoint = point;
                    }

                    // Any final round whose winner key is not the own guild's, including one with
                    // no winner, counts as a loss.
                    if (roundData.roundRecord.winnerGuildKey == DataManager.Instance.GetPlayerData.guildContainer.selfData.guildKey)
                    {
                        winRound++;
                    }
                    else
                    {
                        loseRound++;
                    }
                }
            }

            m_totalPointText.text = totalPoint.ToString();
            m_highestPointText.text = highestPoint.ToString();
            m_winRoundText.text = winRound.ToString();
            m_loseRoundText.text = loseRound.ToString();
        }
    }

    /// <summary>
    /// A null argument clears the grid but leaves the previous totals on screen.
    /// </summary>
    public void SetData(SortedDictionary<int, RivalSingleRoundData> seasonData)
    {
        this.seasonData = seasonData;
        SetHistoryGrid();
        SetTitleInfo();
    }
}

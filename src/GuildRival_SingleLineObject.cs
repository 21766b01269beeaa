/*
 * Builds one comparison row for a rival round, pitting the player's guild team power against the
 * opponent's for a single hero property. SetSingleLineData must run first: it stores the round,
 * sums the buffed power of each team, works out the victory points and picks the final or
 * non-final layout. SetPowerBar then scales the bars against a caller-supplied maximum, using the
 * power totals and the player's own hero power kept from that first call. The winnerPower, myPoint
 * and oppPoint properties expose the stored result to whoever compares several rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using System.Linq;

public class GuildRival_SingleLineObject : MonoBehaviour
{
    [SerializeField]
    BarControl m_myPowerBar;
    [SerializeField]
    BarControl m_oppPowerBar;
    [SerializeField]
    Image m_compairIcon;
    [SerializeField]
    Text m_myPowerText;
    [SerializeField]
    Text m_oppPowerText;
    [SerializeField]
    GameObject m_myTeamCountBigIcon;
    [SerializeField]
    GameObject m_oppTeamCountBigIcon;
    [SerializeField]
    Text m_myTeamCountBigText;
    [SerializeField]
    Text m_oppTeamCountBigText;
    [SerializeField]
    GameObject m_centerVPObject;
    [SerializeField]
    GameObject m_myVPObject;
    [SerializeField]
    GameObject m_oppVPObject;
    [SerializeField]
    GameObject m_myHeroTag;

    [SerializeField]
    List<GameObject> m_myTeamCountSmallIcons = new List<GameObject>();
    [SerializeField]
    List<GameObject> m_oppTeamCountSmallIcons = new List<GameObject>();
    [SerializeField]
    List<Text> m_vpTextList = new List<Text>();

    float myPower = 0.0f;
    float oppPower = 0.0f;
    float myHeroFightPower = 0.0f;

    /// <summary>
    /// Larger of the two team powers; on a tie both are equal, so returning oppPower gives the same
    /// number.
    /// </summary>
    public float winnerPower
    {
        get
        {
            return (myPower > oppPower) ? myPower : oppPower;
        }
    }
    /// <summary>
    /// Victory points go to this side only on a strict win, so a tie gives 0 to both myPoint and
    /// oppPoint.
    /// </summary>
    public float myPoint
    {
        get
        {
            return (myPower > oppPower) ? vp : 0.0f;
        }
    }
    public float oppPoint
    {
        get
        {
            return (myPower < oppPower) ? vp : 0.0f;
        }
    }
    RivalSingleRoundData roundData;
    /// <summary>
    /// Victory points for this row, set to victoryBasePoint times the property's buff factor in
    /// SetSingleLineData.
    /// </summary>
    float vp;

    /// <summary>
    /// Resets all per-row totals before recomputing, so a pooled row can be reused for another
    /// property or round without stale values.
    /// </summary>
    public void SetSingleLineData(string propertyId, RivalSingleRoundData roundData, List<HeroDBEntity> myHeroTeam, List<HeroDBEntity> oppHeroTeam)
    {
        this.roundData = roundData;

        m_compairIcon.sprite = ImageLoader.LoadHeroIcon(DataWithIDManager<HeroPropertyExcelEntity, string>.Instance.GetDataByID(propertyId).pic);

        float buffFactor = 1.0f;
        myPower = 0.0f;
        oppPower = 0.0f;
        myHeroFightPower = 0.0f;
        vp = 1.0f;

        HeroDBEntity myHero = null;
        // Finds the local player's hero by matching player keys, and the tag is shown only when it
        // is found; with several matches Find returns the first.
        myHero = myHeroTeam.Find((HeroDBEntity h) => { return h.playerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey; });
        m_myHeroTag.SetActive((myHero!= null));

        // This factor scales only the victory points; the power sums below use the full buffParams
        // set instead.
        buffFactor = roundData.roundRecord.rivalRound.rivalExcel.getBuffParamByProperty(propertyId);
        myPower = myHeroTeam.Sum(h =>
        {
            return RivalRoundResult.getFightPowerWithBuff(h, roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType, roundData.roundRecord.rivalRound.rivalExcel.buffParams);
        });
        oppPower = oppHeroTeam.Sum(h =>
        {
            return RivalRoundResult.getFightPowerWithBuff(h, roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType, roundData.roundRecord.rivalRound.rivalExcel.buffParams);
        });

        if (myHero != null)
        {
            // Kept apart from myPower so SetPowerBar can show how much of the team total comes
            // from the player's own hero.
            myHeroFightPower = RivalRoundResult.getFightPowerWithBuff(myHero, roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType, roundData.roundRecord.rivalRound.rivalExcel.buffParams);
        }

        // Worked example: victoryBasePoint 10 and buff factor 1.5 give vp 15, which every VP label
        // shows and which myPoint or oppPoint returns to the winner.
        vp = roundData.roundRecord.rivalRound.victoryBasePoint * buffFactor;

        foreach (Text vpText in m_vpTextList)
        {
            vpText.text = vp.ToString();
        }

        // A final round reveals both totals and marks the strict winner's VP object; on equal
        // power neither side is marked.
        if (roundData.roundRecord.rivalRound.isFinal)
        {
            m_centerVPObject.SetActive(false);
            HideTeamCount(m_myTeamCountSmallIcons, m_myTeamCountBigIcon);
            HideTeamCount(m_oppTeamCountSmallIcons, m_oppTeamCountBigIcon);
            m_oppPowerBar.gameObject.SetActive(true);

            m_myPowerText.text = myPower.ToString();
            m_oppPowerText.text = oppPower.ToString();

            m_myVPObject.SetActive(myPower > oppPower);
            m_oppVPObject.SetActive(oppPower > myPower);
        }
        else
        {
            // Before the final, the opponent's power stays hidden and only team sizes and the
            // central VP marker are shown, while the player's own power is rounded to a whole
            // number.
            m_centerVPObject.SetActive(true);
            m_myVPObject.SetActive(false);
            m_oppVPObject.SetActive(false);

            SetTeamCount(myHeroTeam.Count, m_myTeamCountSmallIcons, m_myTeamCountBigIcon, m_myTeamCountBigText);
            SetTeamCount(oppHeroTeam.Count, m_oppTeamCountSmallIcons, m_oppTeamCountBigIcon, m_oppTeamCountBigText);

            m_oppPowerText.text = "?????"; 
            m_oppPowerBar.gameObject.SetActive(false);
            m_myPowerText.text = Mathf.RoundToInt(myPower).ToString();
        }

        // Runs in both branches, so the opponent bar never shows a delay segment.
        m_oppPowerBar.SetDelayBarValue(0.0f);
    }
    /// <summary>
    /// Needs SetSingleLineData first, because it reads roundData and the stored totals. The main
    /// bar fills to team power minus the player's hero, and the delay bar to the full power.
    /// Example: myPower 1000, hero 200, maxPower 2000 gives 0.4 and 0.5, and the 0.1 gap is the
    /// player's share, with the text turned green.
    /// </summary>
    public void SetPowerBar(float maxPower)
    {
        if (roundData.roundRecord.rivalRound.isFinal)
        {
            m_myPowerBar.SetBarValue((myPower-myHeroFightPower) / maxPower);
            m_oppPowerBar.SetBarValue(oppPower / maxPower);
            if (myHeroFightPower > 0.0f)
            {
                m_myPowerBar.SetDelayBarValue(myPower / maxPower);
                m_myPowerText.color = Color.green;
            }
            else
            {
                m_myPowerBar.SetDelayBarValue(0.0f);
                m_myPowerText.color = Color.white;
            }
        }
        else
        {
            // Outside the final the opponent bar is hidden by SetSingleLineData, so only the
            // player's bar is set here.
            m_myPowerBar.SetBarValue((myPower - myHeroFightPower) / maxPower);
            if (myHeroFightPower > 0.0f)
            {
                m_myPowerBar.SetDelayBarValue(myPower / maxPower);
                m_myPowerText.color = Color.green;
            }
            else
            {
                m_myPowerBar.SetDelayBarValue(0.0f);
                m_myPowerText.color = Color.white;
            }
        }
    }
    /// <summary>
    /// Used for the final round, where team sizes are not displayed at all.
    /// </summary>
    void HideTeamCount(List<GameObject> teamCountSmallIcons, GameObject teamCountBigIcon)
    {
        teamCountBigIcon.SetActive(false);
        for (int i=0; i<teamCountSmallIcons.Count; i++)
        {
            teamCountSmallIcons[i].SetActive(false);
        }
    }
    /// <summary>
    /// Fewer than 5 members light that many small icons, capped by how many icons the list holds.
    /// At 5 or more, all small icons are hidden and the big icon shows a count label, e.g. 7 gives
    /// "x7".
    /// </summary>
    void SetTeamCount(int count, List<GameObject> teamCountSmallIcons, GameObject teamCountBigIcon, Text m_teamCountBigText)
    {
        if (count < 5)
        {
            teamCountBigIcon.SetActive(false);
            m_teamCountBigText.text = string.Empty;
            for (int i = 0; i < teamCountSmallIcons.Count; i++)
            {
                teamCountSmallIcons[i].SetActive((i < count));
            }
        }
        else
        {
            teamCountBigIcon.SetActive(true);
            m_teamCountBigText.text = "x"+count.ToString();
            for (int i = 0; i < teamCountSmallIcons.Count; i++)
            {
                teamCountSmallIcons[i].SetActive(false);
            }
        }
    }
}

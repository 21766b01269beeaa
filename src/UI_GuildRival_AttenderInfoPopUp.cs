/*
 * Runs a pop-up listing guild rival participants, each shown by an attender prefab in a grid. One
 * overload ranks a guild's members for a recorded round. The other lists players paired with
 * heroes in the dictionary's own order, without round data. Both overloads rebuild the grid and
 * then start a coroutine that turns its children on one per frame. Hide stops that coroutine
 * through the stored enumerator and turns all children off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Linq;
using UnityEngine.UI;

public class UI_GuildRival_AttenderInfoPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// Cached on first access through the UI manager and cleared in OnDestroy, so a recreated panel
    /// is looked up again instead of leaving a destroyed reference.
    /// </summary>
    private static UI_GuildRival_AttenderInfoPopUp m_instance;

    [SerializeField]
    GameObject m_AttenderGrid;
    [SerializeField]
    Text m_TitleText;
    [SerializeField]
    Text m_SubTitleText;

    /// <summary>
    /// Holds the running reveal coroutine so Hide can stop it part-way; showAttender sets it back
    /// to null when it finishes.
    /// </summary>
    IEnumerator m_waitForShow;

    #region public property
    public static UI_GuildRival_AttenderInfoPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildRival_AttenderInfoPopUp>();
            }
            return m_instance;
        }
    }
    #endregion

    #region Unity CallBacks
    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion

    #region Action Function
    /// <summary>
    /// Shows the panel before filling it, then reveals the new entries over the following frames.
    /// </summary>
    public void Show(RivalSingleRoundData roundData, int guildKey, List<PlayerPartialData> memberDatas)
    {
        Show(true);

        setAttenderInfo(roundData, guildKey,memberDatas);

        m_waitForShow = showAttender();
        StartCoroutine(m_waitForShow);
    }
    public void Show(Dictionary<PlayerPartialData, HeroDBEntity> playerWithHeroData)
    {
        Show(true);

        setAttenderInfo(playerWithHeroData);

        m_waitForShow = showAttender();
        StartCoroutine(m_waitForShow);
    }

    public override void Hide(bool playAnimation)
    {
        base.Hide(playAnimation);
        // Stopping the reveal before deactivating children keeps an unfinished coroutine from
        // turning entries back on after the panel is hidden.
        if (m_waitForShow != null)
        {
            StopCoroutine(m_waitForShow);
            m_waitForShow = null;
        }
        foreach (Transform child in m_AttenderGrid.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Yields after each child, so a grid of n entries takes n frames to appear completely.
    /// </summary>
    IEnumerator showAttender()
    {
        foreach (Transform child in m_AttenderGrid.transform)
        {
            child.gameObject.SetActive(true);
            yield return null;
        }

        m_waitForShow = null;
    }

    void setAttenderInfo(RivalSingleRoundData roundData, int guildKey, List<PlayerPartialData> memberDatas)
    {
        m_TitleText.text = PanelContentExcelManager.GetContentText("Guild_Rival_AttenderTitle");
        m_SubTitleText.text = PanelContentExcelManager.GetContentText("Guild_Rival_AttenderSubTitle"); ;

        // Old entries are destroyed first, and a guild with no records in this round leaves the
        // grid empty.
        DestroyAllChildGameObject(m_AttenderGrid);
        if (roundData.personRecordByGuildKey.ContainsKey(guildKey))
        {
            // The descending-power order here is superseded by the Sort below, whose comparer
            // settles every pair by property and then by power on its own.
            var list = roundData.personRecordByGuildKey[guildKey].OrderByDescending(
                p => 
                {
                    return RivalRoundResult.getFightPowerWithBuff(p.Value.heroData, roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType, roundData.roundRecord.rivalRound.rivalExcel.buffParams);
                }).ToList();

            // Groups heroes by the season's comparison property in ascending value, then by buffed
            // power from high to low. Example for element: (element 1, 800), (element 2, 500),
            // (element 1, 300) sort to (1, 800), (1, 300), (2, 500). With None both values stay 0,
            // so only power decides.
            list.Sort((x, y) => {
                HeroDBEntity xhero = x.Value.heroData;
                HeroDBEntity yhero = y.Value.heroData;

                int xProp = 0;
                int yProp = 0;
                switch (roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType)
                {
                    case HeroPropertyType.HeroElement:
                        xProp = (int)xhero.heroExcelEntity.elementType;
                        yProp = (int)yhero.heroExcelEntity.elementType;
                        break;
                    case HeroPropertyType.HeroGender:
                        // A hero whose properties contain "Male" ranks 1 and others 0, so
                        // non-matching heroes sort first.
                        xProp = xhero.heroExcelEntity.heroProperties.Contains("Male") ? 1 : 0;
                        yProp = yhero.heroExcelEntity.heroProperties.Contains("Male") ? 1 : 0;
                        break;
                    case HeroPropertyType.HeroRarity:
                        xProp = (int)xhero.heroExcelEntity.heroRarity;
                        yProp = (int)yhero.heroExcelEntity.heroRarity;
                        break;
                    case HeroPropertyType.HeroType:
                        xProp = (int)xhero.heroExcelEntity.heroType;
                        yProp = (int)yhero.heroExcelEntity.heroType;
                        break;
                    case HeroPropertyType.None:
                        break;
                }
                if(xProp < yProp)
                {
                    return -1;
                }
                else if(xProp > yProp)
                {
                    return 1;
                }
                else
                {
                    float xPower = RivalRoundResult.getFightPowerWithBuff(xhero, roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType, roundData.roundRecord.rivalRound.rivalExcel.buffParams);
                    float yPower = RivalRoundResult.getFightPowerWithBuff(yhero, roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType, roundData.roundRecord.rivalRound.rivalExcel.buffParams);
                    // Negating the comparison puts higher power first.
                    return -1 * xPower.CompareTo(yPower);
                }
            });

            foreach (KeyValuePair<int, XOperation_Rival_PersonalRecord> kvp in list)
            {
                // Records whose player key has no entry in memberDatas get no grid item.
                PlayerPartialData memberData = memberDatas.Find((m) => { return m.playerKey == kvp.Key; });
                if (memberData != null)
                {
                    GameObject attender = UI_PrefabLoader.Load(PrefabName.GuildRival_Attender, m_AttenderGrid, GetType());
                    attender.GetComponent<GuildRival_Attender>().Init(roundData, memberData, kvp.Value.heroData);
                }
            }
        }
    }
    void setAttenderInfo(Dictionary<PlayerPartialData, HeroDBEntity> playerWithHeroData)
    {
        m_TitleText.text = PanelContentExcelManager.GetContentText("Guild_Rival_OppInfoTitle");
        m_SubTitleText.text = PanelContentExcelManager.GetContentText("Guild_Rival_OppInfoSubTitle");; ;

        DestroyAllChildGameObject(m_AttenderGrid);
        foreach (KeyValuePair<PlayerPartialData, HeroDBEntity> kvp in playerWithHeroData)
        {
            GameObject attender = UI_PrefabLoader.Load(PrefabName.GuildRival_Attender, m_AttenderGrid, GetType());
            // This list has no round, so null is passed for round data.
            attender.GetComponent<GuildRival_Attender>().Init(null, kvp.Key, kvp.Value);
        }
    }
    #endregion

    #region IBlackGroundOnClick
    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
    #endregion
}

/*
 * Popup that compares each hero's share of damage in a finished battle, for the player's team and,
 * in arena or summit modes, the opposing team. A caller first picks the setData overload for the
 * battle type, which stores the mode and its data. Showing the popup runs RenewData, which builds
 * the ally list for that mode, fills portraits, frames and damage numbers, resets every bar to
 * zero width, sums each side's damage and enters ProgressAnimate. Update then widens each bar by a
 * fixed rate until it reaches that hero's share of the background width. The static Instance is
 * set in Awake and, if still null, is fetched from the main UI manager.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_AnalysisPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// Update animates the bars only in ProgressAnimate, which RenewData sets at its end.
    /// </summary>
    public enum state
    {
        None,
        DataRenewing,
        ProgressAnimate

    }

    public GameObject enemyStatic;

    public GameObject[] heroGroup;
    public GameObject[] enemyGroup;

    public Image[] portraitAlly;
    public Image[] AllyFrame;
    public Image[] portraitEnemy;
    public Image[] EnemyFrame;

    public Text[] damageAlly;
    public Text[] damageEnemy;

    public GameObject[] progressAlly;
    public GameObject[] progressEnemy;
    public GameObject progressBackground;

    static UI_AnalysisPopUp m_instance;

    /// <summary>
    /// Assigned on each show; RenewData and Update do not read it.
    /// </summary>
    PlayerData pd;

    float AllyTotalDamage = 0f;
    state currentState;
    float EnemyTotalDamage = 0f;

    /// <summary>
    /// Ally hero and fight-data pairs in display order, rebuilt by RenewData and read again by
    /// Update every frame.
    /// </summary>
    List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>> dataList;

    BattleContorller.GameMode m_ingameMode;
    NormalFightData m_normalFightData;
    CoopFightData m_coopFightData;
    FarQuestFightData m_farQuestFightData;
    ArenaFightData m_arenaFightData;
    SummitPVPFightData m_summitFightData;

    SummitArenaRecordDBEntity m_summitRecord;
    /// <summary>
    /// Chooses the three-hero slice for one summit round: battleIndex 1 uses entries 3, 4 and 5.
    /// </summary>
    int m_battleIndex;
    Dictionary<HeroDBEntity, SingleHeroFightData> summitEnemyDataDic;
    /// <summary>
    /// For summit data, false means the stored match record is shown and true means the fight data
    /// just played.
    /// </summary>
    bool m_isResult;

    public static UI_AnalysisPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_AnalysisPopUp>();
            }

            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public void setData(NormalFightData data, BattleContorller.GameMode mode)
    {
        m_normalFightData = data;
        m_ingameMode = mode;
    }

    public void setData(CoopFightData data, BattleContorller.GameMode mode)
    {
        // Stored in both fields because CoopFightData converts to NormalFightData; RenewData reads
        // it through m_normalFightData only when the mode is NormalFight or GuildDungeon.
        m_normalFightData = data;
        m_coopFightData = data;
        m_ingameMode = mode;
    }

    public void setData(FarQuestFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_farQuestFightData = data;
    }

    public void setData(ArenaFightData data, BattleContorller.GameMode mode)
    {
        m_ingameMode = mode;
        m_arenaFightData = data;
    }

    public void setData(SummitArenaRecordDBEntity data, BattleContorller.GameMode mode, int battleIndex, bool result)
    {
        m_ingameMode = mode;
        m_summitRecord = data;
        m_battleIndex = battleIndex;
        m_isResult = result;
    }

    public void setData(SummitPVPFightData data, BattleContorller.GameMode mode, int battleIndex, bool result)
    {
        m_ingameMode = mode;
        m_summitFightData = data;
        m_battleIndex = battleIndex;
        m_isResult = result;
    }

    public override void RenewData()
    {
        AllyTotalDamage = 0f;
        EnemyTotalDamage = 0f;

        // Counts enemy slots filled; after both enemy loops it decides how many enemyGroup entries
        // are enabled.
        int i = 0;

        if (m_ingameMode == BattleContorller.GameMode.NormalFight || m_ingameMode == BattleContorller.GameMode.GuildDungeon)
        {

            dataList = m_normalFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData);
        }
        else if (m_ingameMode == BattleContorller.GameMode.FarQuest)
        {

            dataList = m_farQuestFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData);
        }
        else if (m_ingameMode == BattleContorller.GameMode.PVP)
        {

            dataList = m_arenaFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData);
        }
        else if (m_ingameMode == BattleContorller.GameMode.SummitPVP && !m_isResult)
        {

            dataList = new List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>>();
            List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>> standardList = new List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>>();
            // The player's own heroes sit on the attacker side of the record if the player
            // attacked, otherwise on the enemy side.
            if (m_summitRecord.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
            {
                foreach (var item in m_summitRecord.playerHeroes)
                {
                    var tupleObj = new DorvimexTuple<HeroDBEntity, SingleHeroFightData>();
                    // Rebuilds a HeroDBEntity from the record's heroId, exp, rank and star only,
                    // which is enough for the rank and frame lookups below.
                    var newHero = new HeroDBEntity();
                    newHero.heroId = item.Key.heroId;
                    newHero.exp = item.Key.exp;
                    newHero.rank = item.Key.rank;
                    newHero.star = item.Key.star;
                    tupleObj.item1 = newHero;
                    tupleObj.item2 = item.Value;
                    standardList.Add(tupleObj);
                }

                // Only the three heroes of the chosen round are kept from the full list.
                for (int j = 0 + m_battleIndex * 3; j < 3 + m_battleIndex * 3; j++)
                {
                    dataList.Add(standardList[j]);

                }

            }
            else
            {

                foreach (var item in m_summitRecord.enemyHeroes)
                {
                    var tupleObj = new DorvimexTuple<HeroDBEntity, SingleHeroFightData>();
                    var newHero = new HeroDBEntity();
                    newHero.heroId = item.Key.heroId;
                    newHero.exp = item.Key.exp;
                    newHero.rank = item.Key.rank;
                    newHero.star = item.Key.star;
                    tupleObj.item1 = newHero;
                    tupleObj.item2 = item.Value;
                    standardList.Add(tupleObj);
                }

                for (int j = 0 + m_battleIndex * 3; j < 3 + m_battleIndex * 3; j++)
                {
                    dataList.Add(standardList[j]);

                }
            }
        }

        else if (m_ingameMode == BattleContorller.GameMode.SummitPVP && m_isResult)
        {

            dataList = new List<DorvimexTuple<HeroDBEntity, SingleHeroFightData>>();
            var standardList = m_summitFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData);
            for (int j = 0 + m_battleIndex * 3; j < 3 + m_battleIndex * 3; j++)
            {
                dataList.Add(standardList[j]);

            }
        }

        for (int j = 0; j < dataList.Count; j++)
        {
            // Heroes beyond the number of portrait slots are skipped and left out of the ally
            // total, so the bar shares in Update sum over shown heroes only.
            if (j < portraitAlly.Length)
            {
                Sprite icon = null;
                Sprite frame = null;
                ImageLoader.LoadHeroIconAndFrame(dataList[j].item1.rankEntity.heroIcon, dataList[j].item1.rankDataEntity.framePic, out icon, out frame);
                portraitAlly[j].sprite = icon;
                AllyFrame[j].sprite = frame;
                damageAlly[j].text = dataList[j].item2.damageAmount.ToString();
                // Each bar starts at zero width and keeps its height, so Update grows it from
                // empty.
                progressAlly[j].GetComponent<RectTransform>().sizeDelta = new Vector2(0, progressAlly[j].GetComponent<RectTransform>().sizeDelta.y);
                AllyTotalDamage += dataList[j].item2.damageAmount;
            }
        }

        if (m_ingameMode == BattleContorller.GameMode.PVP)
        {
            Dictionary<HeroDBEntity, SingleHeroFightData> arenaEnemyData = m_arenaFightData.enemyData.arenaDefendTeam;

            foreach (var item in arenaEnemyData)
            {
                Sprite icon = null;
                Sprite frame = null;
                ImageLoader.LoadHeroIconAndFrame(item.Key.rankEntity.heroIcon, item.Key.rankDataEntity.framePic, out icon, out frame);
                portraitEnemy[i].sprite = icon;
                EnemyFrame[i].sprite = frame;
                damageEnemy[i].text = item.Value.damageAmount.ToString();
                progressEnemy[i].GetComponent<RectTransform>().sizeDelta = new Vector2(0, progressEnemy[i].GetComponent<RectTransform>().sizeDelta.y);
                EnemyTotalDamage += item.Value.damageAmount;
                i++;
            }
        }
        else
        {
            // Hides enemy stats for non-arena modes; summit mode turns them back on further down.
            enemyStatic.SetActive(false);
        }

        if (m_ingameMode == BattleContorller.GameMode.SummitPVP)
        {
            if (!m_isResult)
            {

                if (m_summitRecord.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
                {

                    summitEnemyDataDic = new Dictionary<HeroDBEntity, SingleHeroFightData>();
                    // The enemy side is the opposite side of the record to the one used for the
                    // allies above.
                    Dictionary<PartialHeroData, SingleHeroFightData> allData = m_summitRecord.enemyHeroes;
                    List<PartialHeroData> currentRecordKeyList = allData.Keys.ToList();
                    for (int j = 0 + m_battleIndex * 3; j < 3 + m_battleIndex * 3; j++)
                    {
                        var newHero = new HeroDBEntity();
                        newHero.heroId = currentRecordKeyList[j].heroId;
                        newHero.exp = currentRecordKeyList[j].exp;
                        newHero.rank = currentRecordKeyList[j].rank;
                        newHero.star = currentRecordKeyList[j].star;

                        // Fresh entities are used as keys, so each round adds three distinct
                        // entries.
                        summitEnemyDataDic.Add(newHero, allData[currentRecordKeyList[j]]);
                    }
                }
                else
                {
                    summitEnemyDataDic = new Dictionary<HeroDBEntity, SingleHeroFightData>();
                    Dictionary<PartialHeroData, SingleHeroFightData> allData = m_summitRecord.playerHeroes;
                    List<PartialHeroData> currentRecordKeyList = allData.Keys.ToList();
                    for (int j = 0 + m_battleIndex * 3; j < 3 + m_battleIndex * 3; j++)
                    {
                        var newHero = new HeroDBEntity();
                        newHero.heroId = currentRecordKeyList[j].heroId;
                        newHero.exp = currentRecordKeyList[j].exp;
                        newHero.rank = currentRecordKeyList[j].rank;
                        newHero.star = currentRecordKeyList[j].star;

                        summitEnemyDataDic.Add(newHero, allData[currentRecordKeyList[j]]);
                    }
                }
            }
            else
            {
                summitEnemyDataDic = new Dictionary<HeroDBEntity, SingleHeroFightData>();
                for (int j = 0 + m_battleIndex * 3; j < 3 + m_battleIndex * 3; j++)
                {
                    // For the fight just played, each enemy hero's stats are looked up in teamData
                    // by its heroId.
                    summitEnemyDataDic.Add(m_summitFightData.enemyData.heroTeam[j], m_summitFightData.enemyData.teamData[m_summitFightData.enemyData.heroTeam[j].heroId]);
                }
            }

            foreach (var item in summitEnemyDataDic)
            {
                Sprite icon = null;
                Sprite frame = null;
                ImageLoader.LoadHeroIconAndFrame(item.Key.rankEntity.heroIcon, item.Key.rankDataEntity.framePic, out icon, out frame);
                portraitEnemy[i].sprite = icon;
                EnemyFrame[i].sprite = frame;
                damageEnemy[i].text = item.Value.damageAmount.ToString();
                progressEnemy[i].GetComponent<RectTransform>().sizeDelta = new Vector2(0, progressEnemy[i].GetComponent<RectTransform>().sizeDelta.y);
                EnemyTotalDamage += item.Value.damageAmount;
                i++;
            }
            enemyStatic.SetActive(true);
        }
        else
        {
            // Outside summit mode, enemy stats are shown only for arena PVP.
            enemyStatic.SetActive(m_ingameMode == BattleContorller.GameMode.PVP);
        }
        for (int j = 0; j < heroGroup.Length; j++)
        {
            // Ally and enemy rows beyond the filled data are hidden.
            heroGroup[j].SetActive(j < dataList.Count);
        }
        for (int j = 0; j < enemyGroup.Length; j++)
        {
            enemyGroup[j].SetActive(j < i);
        }
        switchState(state.ProgressAnimate);
    }

    public void switchState(state nextState)
    {
        // No state currently needs work on leaving or entering, so this only records nextState.
        if (currentState == state.DataRenewing)
        {

        }

        currentState = nextState;

        if (currentState == state.ProgressAnimate)
        {

        }
    }

    public void Show()
    {
        Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        pd = DataManager.Instance.GetPlayerData;
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    void Start()
    {

    }

    void Update()
    {
        if (currentState == state.ProgressAnimate)
        {

            for (int i = 0; i < dataList.Count; i++)
            {
                if (i < progressAlly.Length)
                {
                    // Target width is this hero's damage share times the background's width,
                    // corrected for the two scales; e.g. 300 of 1000 damage on a 400-wide
                    // background, both scales 1, gives 120. If the total is 0, 0/0 is NaN, the
                    // comparison is false and the bar stays empty.
                    float progressTo = (dataList[i].item2.damageAmount / AllyTotalDamage) * progressBackground.GetComponent<RectTransform>().sizeDelta.x * progressBackground.transform.localScale.x / progressAlly[i].transform.localScale.x;
                    if (progressAlly[i].GetComponent<RectTransform>().sizeDelta.x < progressTo)
                    {
                        // Grows 100 units per second of frame time, so the 120-wide example fills
                        // in about 1.2 seconds and may pass the target by up to one frame's step.
                        progressAlly[i].GetComponent<RectTransform>().sizeDelta = new Vector2(progressAlly[i].GetComponent<RectTransform>().sizeDelta.x + Time.deltaTime * 100, progressAlly[i].GetComponent<RectTransform>().sizeDelta.y);
                    }
                }
            }

            // Enemy bars walk the same collection in the same order RenewData used, so EnemyCount
            // matches the slot each hero was drawn in.
            if (m_ingameMode == BattleContorller.GameMode.PVP)
            {
                int EnemyCount = 0;
                foreach (var item in m_arenaFightData.enemyData.arenaDefendTeam)
                {
                    float progressTo = (item.Value.damageAmount / EnemyTotalDamage) * progressBackground.GetComponent<RectTransform>().sizeDelta.x * progressBackground.transform.localScale.x / progressEnemy[EnemyCount].transform.localScale.x;
                    if (progressEnemy[EnemyCount].GetComponent<RectTransform>().sizeDelta.x < progressTo)
                    {
                        progressEnemy[EnemyCount].GetComponent<RectTransform>().sizeDelta = new Vector2(progressEnemy[EnemyCount].GetComponent<RectTransform>().sizeDelta.x + Time.deltaTime * 100, progressEnemy[EnemyCount].GetComponent<RectTransform>().sizeDelta.y);
                    }
                    EnemyCount++;
                }
            }

            if (m_ingameMode == BattleContorller.GameMode.SummitPVP)
            {

                int EnemyCount = 0;
                foreach (var item in summitEnemyDataDic)
                {
                    float progressTo = (item.Value.damageAmount / EnemyTotalDamage) * progressBackground.GetComponent<RectTransform>().sizeDelta.x * progressBackground.transform.localScale.x / progressEnemy[EnemyCount].transform.localScale.x;
                    if (progressEnemy[EnemyCount].GetComponent<RectTransform>().sizeDelta.x < progressTo)
                    {
                        progressEnemy[EnemyCount].GetComponent<RectTransform>().sizeDelta = new Vector2(progressEnemy[EnemyCount].GetComponent<RectTransform>().sizeDelta.x + Time.deltaTime * 100, progressEnemy[EnemyCount].GetComponent<RectTransform>().sizeDelta.y);
                    }
                    EnemyCount++;
                }
            }
        }
    }

    /// <summary>
    /// A click on the dimmed background closes the popup.
    /// </summary>
    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
}

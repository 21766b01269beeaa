/*
 * Lets the player split heroes into three numbered summit arena teams, either as a defence lineup
 * or as an attack on a given enemy. LoadConfig is the entry point: it restores the mode and enemy,
 * fills the central hero grid, splits the stored team into the shared playerTeamData map, and
 * shows team 1. Clicks on grid or bottom-slot heroes toggle membership in that map, and then
 * refreshLeftTeamData and changeTeamIndex redraw the view from it. Confirm or Go flattens the
 * three teams in key order and sends them to the server as one team.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class UI_SummitTeamArrangePanel : MultiUIPanelBase
{

    /// <summary>
    /// Cached by Instance and cleared in OnDestroy, so a destroyed panel is looked up again.
    /// </summary>
    private static UI_SummitTeamArrangePanel m_instance;

    private UI_SummitTeamArrangePanel_Type summitTeamArrangePanel_Type;
    private PlayerSummitArenaData enemyData;

    /// <summary>
    /// Keys 1 to 3 are team numbers, each holding at most HEROES_PER_TEAM heroes. It is the only
    /// record of the arrangement until Confirm or Go sends it.
    /// </summary>
    private Dictionary<int, List<HeroDBEntity>> playerTeamData = new Dictionary<int, List<HeroDBEntity>>();
    #region Panel Members
    public NewTabGroup teamTabGroup;
    public List<SummitTeamArrangeTeamButton> teamBtns = new List<SummitTeamArrangeTeamButton>();

    public GridLayoutGroup heroGrid;
    public NewTabGroup heroesTabGroup;

    /// <summary>
    /// Keyed by heroId; built once per LoadConfig and then only shown, hidden or reordered.
    /// </summary>
    public Dictionary<int, RealHeroObject> middleHeroObjects = new Dictionary<int, RealHeroObject>();
    /// <summary>
    /// Empty means no attribute tab is chosen, so refreshMiddleArea shows all five types.
    /// </summary>
    private string tabParam = string.Empty;
    public Text txt_SortButton;

    public GameObject enemyArea;
    public Text txtEnemyTeamIndex;
    public Text txtEnemyBattlePoint;
    public List<RealHeroObject> enemeyHeroObjects;

    public List<RealHeroObject> yourHeroObjects = new List<RealHeroObject>();
    public Text txtYourTeamPower;

    public GameObject btnNext;
    public GameObject btnConfirm;
    public GameObject btnGo;
    #endregion


    /// <summary>
    /// One-based, matching the playerTeamData keys and the enemy team offsets.
    /// </summary>
    public int curTeamIndex = 1;

    #region Override Functions
    public static UI_SummitTeamArrangePanel Instance
    {
        get
        {
            if (m_instance == null) m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SummitTeamArrangePanel>();
            return m_instance;
        }
    }

    public override void Initialize()
    {
        base.Initialize();

        // Bottom slots share the grid's click handler, so tapping a hero in the current team
        // removes it.
        foreach (var hero in yourHeroObjects)
        {
            hero.setCallback(onClick_MidOrBotHero);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public UIWidgetConfig CreateConfig(
        UI_SummitTeamArrangePanel_Type summitTeamArrangePanel_Type, PlayerSummitArenaData enemyData = null)
    {
        var ret = base.CreateConfig();
        // Parameter order (0 mode, 1 enemy) must match the positions LoadConfig reads.
        ret.paramList.Add(summitTeamArrangePanel_Type);
        ret.paramList.Add(enemyData);
        return ret;
    }

    public override UIWidgetConfig SaveConfig()
    {
        var ret = base.SaveConfig();
        ret.paramList.Add(summitTeamArrangePanel_Type);
        ret.paramList.Add(enemyData);
        return ret;
    }

    public override void LoadConfig(UIWidgetConfig config)
    {
        base.LoadConfig(config);

        if (config.paramList.Count > 0)
            summitTeamArrangePanel_Type = config.GetParamter<UI_SummitTeamArrangePanel_Type>(0);

        // Reset so a config without an enemy doesn't keep one from an earlier opening, which would
        // show the enemy area.
        enemyData = null;
        if (config.paramList.Count > 1)
            enemyData = config.GetParamter<PlayerSummitArenaData>(1);

        initMiddleArea();               // 中央的英雄資料
        extractPlayerHeroTeam();        // 左邊玩家的三隊資料(玩家準備去攻的他的隊伍)

        heroesTabGroup.init(onClick_changeHeroes);
        teamTabGroup.init(onClick_changeTeam);

        // changeTeamIndex already ends in refreshMiddleArea, so the extra call below redraws the
        // grid a second time.
        refreshLeftTeamData();
        changeTeamIndex(1);             // 這會 refreshMiddleArea
        refreshMiddleArea();
    }

    public void initMiddleArea()
    {
        // Clears the previous opening's objects before rebuilding one RealHeroObject per owned
        // hero.
        DestroyAllChildGameObject(heroGrid.gameObject);
        middleHeroObjects = new Dictionary<int, RealHeroObject>();
        foreach (var h in DataManager.Instance.GetPlayerData.heroDictionary)
        {
            GameObject heroObjGo = UI_PrefabLoader.Load("RealHeroObject", heroGrid.gameObject, GetType());
            var heroObj = heroObjGo.GetComponent<RealHeroObject>();
            heroObj.setData(h.Value);
            heroObj.setCallback(onClick_MidOrBotHero);
            heroObj.setSelection(false);
            this.middleHeroObjects.Add(h.Value.heroId, heroObj);
        }
    }
    #endregion


    #region Data Staff
    public void extractPlayerHeroTeam()
    {
        #region 取出玩家的隊伍
        // Any mode other than AttackEnemy reads the defence team.
        HeroTeamType type = HeroTeamType.HyperArenaDefence;
        if (summitTeamArrangePanel_Type == UI_SummitTeamArrangePanel_Type.AttackEnemy)
            type = HeroTeamType.HyperArenaAttack;
        else if (summitTeamArrangePanel_Type == UI_SummitTeamArrangePanel_Type.DefenceTeam)
            type = HeroTeamType.HyperArenaDefence;

        HeroTeamDBEntity heroTeam = null;
        DataManager.Instance.GetPlayerData.getHeroTeam(out heroTeam, type, 0);

        // The stored team is one flat list that the loop below cuts into consecutive blocks. With
        // HEROES_PER_TEAM = 3 and 7 heroes, team 1 gets indices 0–2, team 2 gets 3–5 and team 3
        // gets only index 6.
        var heroes = heroTeam.getHeroList(DataManager.Instance.GetPlayerData, true);

        playerTeamData = new Dictionary<int, List<HeroDBEntity>>();
        for (int i = 0; i < 3; i++)
        {
            playerTeamData.Add(i+1, new List<HeroDBEntity>());
            for (int j = 0; j < GameDefinitions.Instance.HEROES_PER_TEAM; j++)
            {
                int index = i * GameDefinitions.Instance.HEROES_PER_TEAM + j;
                if (index < heroes.Count)
                    this.playerTeamData[i+1].Add(heroes[index]);
            }
        }
        #endregion
    }

    public void refreshMiddleArea()
    {
        txt_SortButton.text = PanelContentExcelManager.GetContentText(DataManager.Instance.clientPlayerData.heroSortType.ToString());

        List<HeroDBEntity> inTabHeroes = new List<HeroDBEntity>();
        HashSet<AttributeType> inTabTypes = new HashSet<AttributeType>();

        // An empty or unknown tabParam makes Enum.Parse throw; the catch turns that into "all
        // types" and the finally block filters either way.
        try
        {
            AttributeType tabAttrType = (AttributeType)Enum.Parse(typeof(AttributeType), tabParam.ToString());
            inTabTypes.Add(tabAttrType);
        }
        catch (Exception)
        {
            inTabTypes.Add(AttributeType.Warrior);
            inTabTypes.Add(AttributeType.Tank);
            inTabTypes.Add(AttributeType.Ranger);
            inTabTypes.Add(AttributeType.Mage);
            inTabTypes.Add(AttributeType.Healer);
        }
        finally
        {
            foreach (var h in DataManager.Instance.GetPlayerData.heroDictionary.Values.ToList())
            { 
                if (inTabTypes.Contains(h.heroExcelEntity.heroType))
                    inTabHeroes.Add(h);
            }

            inTabHeroes.Sort((HeroDBEntity x, HeroDBEntity y) => {
                return x.CompareTo(DataManager.Instance.GetPlayerData, y, DataManager.Instance.clientPlayerData.heroSortType);
            });
        }

        // Hides everything first so heroes outside the tab disappear. Moving each shown hero to
        // the last sibling then puts the grid in the sorted order.
        foreach (var heroObj in middleHeroObjects.Values.ToList())
            heroObj.gameObject.SetActive(false);

        foreach (var h in inTabHeroes)
        {
            if (middleHeroObjects.ContainsKey(h.heroId))
            {
                var heroObj = middleHeroObjects[h.heroId];
                heroObj.gameObject.SetActive(true);
                heroObj.transform.SetAsLastSibling();

                heroObj.setSelection(false);
                heroObj.setSummitTeamIndex(0);
                // Marks which team holds the hero. Only members of the team being edited are drawn
                // as selected.
                foreach (var td in playerTeamData)
                {
                    if (td.Value.Contains(heroObj.hero))
                    {
                        heroObj.setSummitTeamIndex(td.Key);
                        if (curTeamIndex == td.Key)
                            heroObj.setSelection(true);
                    }
                }
            }
        }
    }

    public void refreshLeftTeamData()
    {
        foreach(var teamBtn in this.teamBtns)
        {
            // Teams missing from the map show zero heroes rather than throwing.
            int heroCount = 0;
            if (playerTeamData.ContainsKey(teamBtn.teamIndex))
                heroCount = playerTeamData[teamBtn.teamIndex].Count;
            teamBtn.setData(teamBtn.teamIndex, heroCount);
        }
    }

    public void changeTeamIndex(int index)
    {
        curTeamIndex = index;

        // The enemy panel needs both attack mode and enemy data; defence mode always hides it.
        bool isShowEnemyArea = false;
        if (summitTeamArrangePanel_Type == UI_SummitTeamArrangePanel_Type.AttackEnemy)
            if(enemyData != null)
                isShowEnemyArea = true;

        enemyArea.SetActive(isShowEnemyArea);
        if (isShowEnemyArea)
        {
            if (enemyData != null)
            {
                float battlepoint = 0;
                List<HeroDBEntity> heroes = new List<HeroDBEntity>();
                for (int i = 0; i < 3; i++)
                {
                    // Reads a block of the enemy's flat list at offset (index - 1) *
                    // HEROES_PER_TEAM. With HEROES_PER_TEAM = 3, team 2 reads entries 3, 4 and 5.
                    int enemyIndex = i + (index - 1) * GameDefinitions.Instance.HEROES_PER_TEAM;
                    heroes.Add(enemyData.heroTeam[enemyIndex]);
                    battlepoint += enemyData.heroTeam[enemyIndex].getFightPower(DataManager.Instance.GetPlayerData, false);
                }

                for (int i = 0; i < heroes.Count; i++)
                    enemeyHeroObjects[i].setData(heroes[i]);

                txtEnemyBattlePoint.text = battlepoint.ToString("0");

                string summitTxt = PanelContentExcelManager.GetContentText("Summit_X_Team");
                txtEnemyTeamIndex.text = string.Format(summitTxt, this.curTeamIndex);
            }
        }

        // All slots are hidden first, so a team with fewer heroes than slots leaves the rest
        // empty. Power still counts every hero in the team, even past the slot count.
        foreach (var heroObj in yourHeroObjects)
            heroObj.gameObject.SetActive(false);

        float teamPower = 0;
        if (playerTeamData.ContainsKey(index))
        {
            for (int i = 0; i < playerTeamData[index].Count; i++)
            {
                if (i < yourHeroObjects.Count)
                {
                    yourHeroObjects[i].gameObject.SetActive(true);
                    yourHeroObjects[i].setData(playerTeamData[index][i]);
                    // Gives bottom-slot heroes the current team number, so a click on one counts
                    // as removal in onClick_MidOrBotHero.
                    yourHeroObjects[i].setSummitTeamIndex(index);
                }
                float heroPower = playerTeamData[index][i].getFightPower(DataManager.Instance.GetPlayerData, true);
                teamPower += heroPower;
            }
        }
        txtYourTeamPower.text = teamPower.ToString("0");

        btnNext.SetActive(false);
        btnConfirm.SetActive(false);
        btnGo.SetActive(false);
        // Teams 1 and 2 offer Next. Team 3 offers Confirm in defence mode or Go in attack mode.
        if (0 < index && index < 3)
            btnNext.SetActive(true);
        else
        {
            if (summitTeamArrangePanel_Type == UI_SummitTeamArrangePanel_Type.DefenceTeam)
                btnConfirm.SetActive(true);
            else
                btnGo.SetActive(true);
        }

        refreshMiddleArea();
    }


    #endregion


    #region Panel Events

    public void onClick_changeHeroes(string tabParam)
    {
        this.tabParam = tabParam;
        this.refreshMiddleArea();
    }
    public void onClick_SortingType()
    {
        // Cycles the sort type forward and wraps at the end. With 4 types and current value 3: (3
        // + 1 + 4) % 4 = 0. The choice is saved to the client cache after the grid is redrawn.
        int numOfType = Enum.GetValues(typeof(HeroSortingType)).Length;
        int changeTo = ((int)DataManager.Instance.clientPlayerData.heroSortType + 1 + numOfType) % numOfType;
        DataManager.Instance.clientPlayerData.heroSortType = (HeroSortingType)changeTo;
        refreshMiddleArea();
        DataManager.Instance.saveClientCacheData();
    }
    public void onClick_changeTeam(string index)
    {
        // Non-numeric tab parameters are swallowed, and numbers outside 1–3 are ignored, so the
        // current team stays unchanged.
        try
        {
            int teamIndex = int.Parse(index);
            if (0 < teamIndex && teamIndex <= 3)
                this.changeTeamIndex(teamIndex);
        }
        catch (Exception) { }
    }
    /// <summary>
    /// Toggles a hero. If it is in the current team it is removed. If it belongs to another team
    /// nothing happens. If it is in no team it joins the current team, but only when that team is
    /// below HEROES_PER_TEAM.
    /// </summary>
    public void onClick_MidOrBotHero(RealHeroObject realheroObj)
    {
        int oldSummitTeamIndex = realheroObj.summitTeamIndex;
        int newSummitTeamIndex = realheroObj.summitTeamIndex;

        bool heroAlreadyInATeam = false;
        foreach (var _playerTeam in playerTeamData)
        {
            if (_playerTeam.Value.Contains(realheroObj.hero))
            {
                // Compares the clicked object's team number, not the team found by the loop, so a
                // stale summitTeamIndex would stop removal.
                if (realheroObj.summitTeamIndex == this.curTeamIndex)
                {
                    _playerTeam.Value.Remove(realheroObj.hero);
                    newSummitTeamIndex = 0;
                }
                heroAlreadyInATeam = true;
            }
        }

        if (heroAlreadyInATeam == false)
        {
            if (playerTeamData.ContainsKey(curTeamIndex) && playerTeamData[curTeamIndex].Count < GameDefinitions.Instance.HEROES_PER_TEAM)
            {
                playerTeamData[curTeamIndex].Add(realheroObj.hero);
                newSummitTeamIndex = curTeamIndex;
            }
        }

        // Redraws only on a real change. changeTeamIndex with the same index rebuilds the bottom
        // slots, enemy area, buttons and grid.
        if (oldSummitTeamIndex != newSummitTeamIndex)
        {
            if (middleHeroObjects.ContainsKey(realheroObj.hero.heroId))
                middleHeroObjects[realheroObj.hero.heroId].setSummitTeamIndex(newSummitTeamIndex);
            refreshLeftTeamData();
            changeTeamIndex(curTeamIndex);
        }
    }

    public void onClick_NextTeam()
    {
        if (curTeamIndex > 0 && curTeamIndex < 3)
        {
            // Clicks the tab button at zero-based position curTeamIndex, which is the tab after
            // the current team when the tabs are listed in team order.
            this.teamTabGroup.tabButtons[curTeamIndex].OnClick();
        }
    }

    public void onClick_ConfrimTeam()
    {
        // screen and other check
        List<HeroDBEntity> totalHeroes = collectPlayerHeroes();
        // All three teams must be full, HEROES_PER_TEAM × 3 heroes in total, before anything is
        // sent. Otherwise an alert is shown and the panel stays open.
        if (totalHeroes.Count < GameDefinitions.Instance.HEROES_PER_TEAM * 3)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.HeroPerTeamNotMatched, 1.5f, new string[0]);
            return;
        }
        
        HeroTeamDBEntity _heroTeam = new HeroTeamDBEntity();
        _heroTeam.heroTeamType = HeroTeamType.HyperArenaDefence;
        _heroTeam.heroTeamIndex = 0;
        _heroTeam.heroTeamName = "SummitArenaDefence";
        foreach (var h in totalHeroes)
            _heroTeam.heroList.Add(h.heroId, new SingleHeroFightData(h.heroId, 100, 0));

        var req = new SetHeroTeam_ClientRequest(_heroTeam);
        // The panel returns to the previous config right after sending, without waiting for a
        // reply.
        req.DoGOP_SendRequest();

        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }

    public void onClick_GoFight()
    {
        HeroTeamDBEntity heroTeam = new HeroTeamDBEntity();
        fightData = new SummitPVPFightData();

        // screen and other check
        List<HeroDBEntity> totalHeroes = collectPlayerHeroes();
        // The same full-team check as for defence, done before any state is changed.
        if (totalHeroes.Count < GameDefinitions.Instance.HEROES_PER_TEAM * 3)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.HeroPerTeamNotMatched, 1.5f, new string[0]);
            return;
        }

        heroTeam = new HeroTeamDBEntity();
        heroTeam.heroTeamType = HeroTeamType.HyperArenaAttack;
        heroTeam.heroTeamIndex = 0;
        heroTeam.heroTeamName = "SummitArenaAttack";
        foreach (var h in totalHeroes)
            heroTeam.heroList.Add(h.heroId, new SingleHeroFightData(h.heroId, 100, 0));

        // Stores the attack team locally before the request, so the fight data below reads the new
        // lineup.
        DataManager.Instance.GetPlayerData.setHeroTeam(HeroTeamType.HyperArenaAttack, heroTeam, 0);

        fightData.enemyData = enemyData;
        // Both sides are converted from flat lists into per-team lists for the fight scene.
        fightData.enemyHeroes = SummitPVPFightData.convertListOfHeroDBEntity_to_ListOfListOfHeroDBEntity(enemyData.heroTeam);
        fightData.playerHeroes = SummitPVPFightData.convertListOfHeroDBEntity_to_ListOfListOfHeroDBEntity( heroTeam.getHeroList(DataManager.Instance.GetPlayerData,true) );
        fightData.playerHeroTeam = heroTeam;

        var req = new HyperArenaStartFight_ClientRequest(heroTeam, enemyData, onClickFightCallback);
        // The scene change waits for onClickFightCallback, which uses the fightData filled in
        // here.
        req.DoGOP_SendRequest(false);
    }

    /// <summary>
    /// Shared between onClick_GoFight and its callback; it is replaced on each Go press.
    /// </summary>
    private SummitPVPFightData fightData = new SummitPVPFightData();
    public void onClickFightCallback(HyperArenaStartFightResponse response) {

        // On success, the fight scene opens and this panel's config is dropped from the stack. On
        // failure, the result code is shown and the arrangement stays as it is.
        if (response.result.IsGeneralSuccsess()) {
            UI_MainUIManager.Instance.SwitchToInGameScene(fightData, null);
            UI_MainUIManager.Instance.DeleteLastConfigStack();
        } else {
            TextAlertSystem.Instance.Show(response.result, 1.5f, new string[0]);
        }
    }
    #endregion

    /// <summary>
    /// Flattens the teams in dictionary enumeration order. Keys are added as 1, 2, 3, so the flat
    /// list matches the block layout that extractPlayerHeroTeam reads back.
    /// </summary>
    private List<HeroDBEntity> collectPlayerHeroes()
    {
        List<HeroDBEntity> heros = new List<HeroDBEntity>();
        foreach (var _playerTeam in playerTeamData)
            foreach (var h in _playerTeam.Value)
                heros.Add(h);
        return heros;
    }



    void OnDestroy()
    {
        // Lets Instance fetch a fresh panel next time instead of returning a destroyed one.
        m_instance = null;
    }

}

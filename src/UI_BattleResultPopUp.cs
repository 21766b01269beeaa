/*
 * Shows the result of a finished battle, driven by a frame-by-frame state machine in Update.
 * OnShow resets the data and enters WaitingResponse, where switchFunctions reads the mode and its
 * fight data once, then polls DataManager every frame for that mode's server response. A response
 * moves the popup through ShowStars and WaitingStarsAnimation into ElseAnimation, whose entry
 * fills the gold and exp texts, hero portraits, dropped items and bar speeds; guild dungeon
 * responses jump straight to ElseAnimation and skip that fill. In ElseAnimation, Update then
 * advances the text counters and grows each hero's exp bar, using lists indexed in parallel by
 * hero slot.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.DataStructures;

public class UI_BattleResultPopUp : MultiUIPopUpPanel
{
    public enum gameOverReason { Fail, TimeOver }
    /// <summary>
    /// Stages that Update walks through; each frame handles one stage and returns.
    /// </summary>
    public enum state{ None, WaitingResponse, ShowStars, WaitingStarsAnimation, ElseAnimation}
    public InGame.TextAnimationController expAnim;
    public InGame.SplitText expSplitTxt;
    public InGame.TextAnimationController goldAnim;
    public InGame.SplitText goldSplitTxt;
    public GameObject starGroup;
    public GameObject[] stars;
    public HeroResultObject[] heroObject;
    public Text level;
    public GameObject heros;
    public GameObject itemPrefab;
    public static readonly Vector3 originalPos = new Vector3(-344f, 0f, 90f);
    public static readonly float xOffset = 85f;
    public List<GameObject> itemObject;
    public GameObject itemArea;
    public GameObject[] expFill;
    /// <summary>
    /// When true, showStars lights the star group and WaitingStarsAnimation waits for its animator;
    /// when false, that wait is skipped.
    /// </summary>
    public bool isStar;
    public GameObject victoryImage;
    public GameObject win;
    public GameObject lose;
    public bool isWin;
    public bool isRetry;
    public GameObject retryButtonWin;
    public GameObject retryButtonLose;
    public GameObject HistoryHighPopUp;
    public GameObject chapterClear;
    public GuildDungeonResultController gdResultController;
    public UI_Mode Mode;
    public BattleContorller.GameMode ingameMode;
    public List<MerchantDBEntity> merchantList;
    public NormalFightData normalFightData;
    public FarQuestFightData farQuestFightData;
    public ArenaFightData arenaFightData;
    public ArenaFinishFightResponse Arenaresponse;
    /// <summary>
    /// Set to WaitingResponse by OnShow; after that, only switchState changes it.
    /// </summary>
    private state currentState;
    private gameOverReason failReason;
    private PlayerData pd;
    /// <summary>
    /// Per-hero bar speed in bar widths per second, filled by calcExpFillSpeed and read in Update
    /// at the same index as heroList.
    /// </summary>
    private List<float> speedList;
    /// <summary>
    /// Per-hero total exp the bar animation runs toward; replaced by a new list whenever a fresh
    /// mode parameter is read, and appended to by calcExpFillSpeed.
    /// </summary>
    private List<float> targetHeroExp;
    private List<ItemDBEntity> itemList;
    /// <summary>
    /// Per-hero exp still to be shown on the bar; Update subtracts the part used up at each
    /// level-up.
    /// </summary>
    private List<float> fightDataSeparateExp = new List<float>();
    private List<HeroDBEntity> heroList = new List<HeroDBEntity>();
    /// <summary>
    /// Heroes gained from full-hero drops; because this is a stack, they are shown in reverse order
    /// of the item list.
    /// </summary>
    private Stack<HeroDBEntity> newHeroList = new Stack<HeroDBEntity>();
    private VictoryCampaignStageResponse normalModeResponse;
    private SetGuildDungeonCheckPointResponse guildDungeonResponse;
    public ItemObject ArenaReward_ItemObject;
    /// <summary>
    /// Set to true by RenewData; OnHide uses it together with the container's state to decide
    /// whether to call onClickReturnToGameHall.
    /// </summary>
    private bool outerCall = true;
    /// <summary>
    /// Divisor in calcExpFillSpeed that spreads a hero's whole bar travel over about three seconds
    /// of Update frames.
    /// </summary>
    private static readonly float levelUpTimes = 3f;
    private static UI_BattleResultPopUp m_instance = null;
    public ItemObject WinReward_ExpObject;
    public ItemObject WinReward_GoldObject;
    /// <summary>
    /// Returns the instance registered by Awake, or fetches one from UI_MainUIManager when none is
    /// registered; OnDestroy clears it so a destroyed popup is not returned.
    /// </summary>
    public static UI_BattleResultPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_BattleResultPopUp>();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Runs once per frame while WaitingResponse. The first block runs only on a frame where the
    /// mode parameter is found: it hides the result panels, re-enables both retry buttons and reads
    /// the fight data for that mode. The second block always runs and checks whether DataManager
    /// holds the response for the current mode; without one, the state stays as it is and the next
    /// frame polls again.
    /// </summary>
    private void switchFunctions()
    {


        // The mode is read into a local: the read removes it, and a failed read on a later polling
        // frame would set the field to the default mode, which polls for no response.
        BattleContorller.GameMode mode;
        if (DataPass.GetParameter(SceneLoadingSystem.INGAME_MODE, out mode))
        {
            ingameMode = mode;
            win.SetActive(false);
            lose.SetActive(false);
            HistoryHighPopUp.SetActive(false);
            starGroup.SetActive(false);
            victoryImage.SetActive(false);
            heros.SetActive(false);
            chapterClear.SetActive(false);
            // Shown again for each result; the modes below hide the ones that do not apply.
            retryButtonWin.SetActive(true);
            retryButtonLose.SetActive(true);
            targetHeroExp = new List<float>();
            // speedList is kept across results and cleared in calcExpFillSpeed, so it is created
            // only once.
            if (this.speedList == null)
            {
                this.speedList = new List<float>();
            }

            if (ingameMode == BattleContorller.GameMode.NormalFight)
            {
                if (DataPass.GetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, out normalFightData, true))
                {
                    // A stage that cannot be replayed hides the win retry button and shows no
                    // stars; any other replay type shows them.
                    if (normalFightData.stageData.campaignReplayAbleType == CampaignReplayAbleType.CannotReplay)
                    {
                        this.retryButtonWin.SetActive(false);
                        isStar = false;
                    }
                    else
                    {
                        isStar = true;
                    }

                    bool b = normalFightData.isWin;
                    // All stars start hidden; showStars later lights as many as the fight earned.
                    for (int i = 0; i < stars.Length; i++)
                    {
                        stars[i].SetActive(false);
                    }
                    level.text = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString();
                    activeWinOrLosePanels(b);
                }
            }
            else if (ingameMode == BattleContorller.GameMode.FarQuest)
            {
                // Far quest results never show stars or the win retry button.
                this.retryButtonWin.SetActive(false);
                if (DataPass.GetParameter(SceneLoadingSystem.FARQUEST_FIGHT_DATA, out farQuestFightData, true))
                {
                   this.isStar = false;
                   this.isWin = farQuestFightData.isWin;
                   this.activeWinOrLosePanels(this.isWin);
                    this.level.text = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString();
                    
                }

            }
            else if (ingameMode == BattleContorller.GameMode.PVP)
            {
                if (DataPass.GetParameter(SceneLoadingSystem.ARENA_FIGHT_DATA, out arenaFightData, true))
                {
                    // Arena results hide both retry buttons and never show stars.
                    this.retryButtonWin.SetActive(false);
                    this.retryButtonLose.SetActive(false);
                    isStar = false;
                    this.isWin = arenaFightData.isAttackerWin;
                    this.activeWinOrLosePanels(this.isWin);
                    this.level.text = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString();
                }
            }
            else if (ingameMode == BattleContorller.GameMode.GuildDungeon)
            {
                // Guild dungeon only reads the fight data; no panels or level text are set up for
                // it.
                DataPass.GetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, out this.normalFightData, true);
            }
        }
        
        if (ingameMode == BattleContorller.GameMode.NormalFight)
        {
            // The response is kept for getMoney, which reads its gained items.
            normalModeResponse = DataManager.Instance.victoryCampaignResponse;
            if (normalModeResponse != null)
            {
                merchantList = normalModeResponse.merchantList;
                this.switchState(state.ShowStars);
            }
        }
        else if (ingameMode == BattleContorller.GameMode.FarQuest)
        {
            FinishFarQuestResponse response = DataManager.Instance.finishFarQuestResponse;
            if (response != null)
            {
                this.switchState(state.ShowStars);
            }
        }
        else if (ingameMode == BattleContorller.GameMode.PVP)
        {
            Arenaresponse = DataManager.Instance.finishArenaResponse;
            if (Arenaresponse != null)
            {
                // The popup is initialised first and its rank text is then read back as an
                // integer, so init must leave an integer there; a rank above zero shows the
                // history-high popup.
                HistoryHighPopUp.GetComponent<UI_NewHighPopUp>().init(pd, Arenaresponse);
                if(int.Parse(HistoryHighPopUp.GetComponent<UI_NewHighPopUp>().forwardRank.text) > 0)
                {
                    HistoryHighPopUp.SetActive(true);
                }
                else
                {
                    HistoryHighPopUp.SetActive(false);
                }
                    this.switchState(state.ShowStars);
            }
        }
        else if (ingameMode == BattleContorller.GameMode.GuildDungeon)
        {
            guildDungeonResponse = DataManager.Instance.setGuildDungeonCheckPointResponse;
            if(guildDungeonResponse != null)
            {
                // Guild dungeon skips the stars; the ElseAnimation entry then does nothing for
                // this mode.
                switchState(state.ElseAnimation);
            }
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Player data is cached for the arena history-high popup. RenewData runs before the state
        // is set, so polling starts with an empty item list and no normal fight data.
        this.pd = DataManager.Instance.GetPlayerData;

        this.gameObject.SetActive(true);
        RenewData();
        currentState = state.WaitingResponse;
    }

    public override void Initialize()
    {
        base.Initialize();
        // Placeholder entities with quantity 0 tie the arena reward slot to diamonds and the win
        // reward slots to player exp and gold.
        Dorvimex.Game.Entity.ItemDBEntity dbEntity = new ItemDBEntity(Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_DIAMOND_ID, 0);
        ArenaReward_ItemObject.setItem(dbEntity);

        Dorvimex.Game.Entity.ItemDBEntity dbEntityExp = new ItemDBEntity(Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_PLAYER_EXP_ID, 0);
        WinReward_ExpObject.setItem(dbEntityExp);

        Dorvimex.Game.Entity.ItemDBEntity dbEntityGold = new ItemDBEntity(Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_GOLD_ID, 0);
        WinReward_GoldObject.setItem(dbEntityGold);
    }

    public override void RenewData()
    {
        itemList = new List<ItemDBEntity>();
        normalFightData = null;
        outerCall = true;
    }
    public void activeWinOrLosePanels(bool isWin)
    {
        // Shows the win panel with the victory sound, or the lose panel with the lose sound.
        if (isWin)
        {
            win.SetActive(true);
            AudioManager.Instance.PlayDefaultClip(PlayAudioType.SE_Victory, 1f);
        }
        else
        {
            lose.SetActive(true);
            AudioManager.Instance.PlayDefaultClip(PlayAudioType.SE_Lose, 1f);
            switch (failReason)
            {
                case gameOverReason.Fail:
                    break;
                case gameOverReason.TimeOver:
                    break;
            }
        }

    }
    public void showStars()
    {
        // The victory image is activated on every path. Stars are lit only for NoLimit and ByStage
        // stages, turning on stars[0] through stars[star - 1], so star must not exceed the array
        // length; with 2 stars earned, stars[0] and stars[1] turn on.
        if (isStar)
        {
            starGroup.SetActive(true);
            if (normalFightData.stageData.campaignReplayAbleType == CampaignReplayAbleType.NoLimit || normalFightData.stageData.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
            {
                for (int i = 0; i < normalFightData.star; i++)
                {
                    stars[i].SetActive(true);
                }
                victoryImage.SetActive(true);
            }
            else
            {
                victoryImage.SetActive(true);
            }
        }
        else
        {
            victoryImage.SetActive(true);
            starGroup.SetActive(false);
        }
    }

    public int getMoney()
    {
        // For normal fights and guild dungeons, rebuilds itemList from the response's gained
        // items, takes the gold entry out and returns its quantity; if there are several gold
        // entries, only the last one is removed and counted. For gained items of 500 gold and two
        // potions, itemList ends up holding only the potions and 500 is returned. showItem relies
        // on this itemList, so getMoney must run first. Other modes return 0.
        if (ingameMode == BattleContorller.GameMode.NormalFight || ingameMode == BattleContorller.GameMode.GuildDungeon)
        {
            itemList = UtilitiesFunctions.getDisplayItemList(normalModeResponse.gainItemList, DataManager.Instance.GetPlayerData);
            ItemDBEntity goldItem = null;
            foreach (ItemDBEntity item in itemList)
            {
                if (item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
                {
                    goldItem = item;
                }
            }
            if (goldItem != null)
                itemList.Remove(goldItem);
            int gold = goldItem != null ? goldItem.quantity : 0;
            return gold;

        }
        else if (ingameMode == BattleContorller.GameMode.FarQuest)
        {
            return 0;
        }
        return 0;

    }

    public void showData()
    {
        heros.SetActive(true);
        // The text is set to zero before the real value, as is done for gold below; arena results
        // keep the zero.
        expAnim.setTextValue(0);
        if (ingameMode == BattleContorller.GameMode.NormalFight)
        {
            expAnim.setTextValue(normalFightData.stageData.playerExp);
        }
        else if (ingameMode == BattleContorller.GameMode.FarQuest)
        {
            expAnim.setTextValue(0);
        }
        int gold = getMoney();
        //this is for animation
        goldAnim.setTextValue(0);
        //this is real number
        goldAnim.setTextValue(gold);
    }

    public void showPortrait()
    {
        // Copies the id, exp and rank of each team hero into new entities, so the bar animation in
        // Update can raise exp on the copies without changing the entities getHeroList returned.
        // heroObject and expFill need at least as many slots as the team has heroes.
        List<HeroDBEntity> oldHeroList = new List<HeroDBEntity>();

        heroList.Clear();
        int i = 0;

        if (ingameMode == BattleContorller.GameMode.NormalFight || ingameMode == BattleContorller.GameMode.GuildDungeon)
        {
            oldHeroList = normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData);
        }
        else if (ingameMode == BattleContorller.GameMode.FarQuest)
        {
            oldHeroList = farQuestFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData);
        }
        else if (ingameMode == BattleContorller.GameMode.PVP)
        {
            oldHeroList = arenaFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData);
        }
        for (int j = 0; j < oldHeroList.Count; j++)
        {
            HeroDBEntity heroData = new HeroDBEntity();
            heroData.heroId = oldHeroList[j].heroId;
            heroData.exp = oldHeroList[j].exp;
            heroData.rank = oldHeroList[j].rank;
            heroList.Add(heroData);
        }

        for (; i < heroList.Count; i++)
        {
            Sprite icon;
            Sprite frame;
            ImageLoader.LoadHeroIconAndFrame(heroList[i].rankEntity.heroIcon, heroList[i].rankDataEntity.framePic, out icon, out frame);
            heroObject[i].init(heroList[i]);
            heroObject[i].setIcon(icon, frame);
            calcExpAndFillAmount(i);
        }

    }

    public void calcExpAndFillAmount(int index)
    {
        // Sets the bar's width to the hero's progress through its level, out of 100; 30 of 120 exp
        // gives 25. Heroes without a next level keep their current width, and modes other than
        // normal fight and guild dungeon change nothing.
        if (ingameMode == BattleContorller.GameMode.NormalFight || ingameMode == BattleContorller.GameMode.GuildDungeon)
        {
            if (heroList[index].levelData.hasNextLevel)
            {
                float fillAmount = (float)heroList[index].levelData.currentExp / (float)heroList[index].levelData.nextLevelExp;
                expFill[index].GetComponent<RectTransform>().sizeDelta = new Vector2(fillAmount * 100, expFill[index].GetComponent<RectTransform>().sizeDelta.y);
            }
        }
        else
        {
            if (ingameMode == BattleContorller.GameMode.FarQuest)
            {

            }
            else if (ingameMode == BattleContorller.GameMode.PVP)
            {
                
            }
        }

    }
    public void showItem()
    {
        // Only normal fights show drops. Old item objects are reset, then one ItemObject is
        // spawned under itemArea for each entry of the gold-free itemList built by getMoney. Each
        // full-hero drop also queues a hero whose id is the drop's hero attribute base value, and
        // showNewHero then starts presenting the queue.
        if (ingameMode == BattleContorller.GameMode.NormalFight)
        {
            ListTool.resetList(itemObject);
            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject obj = UI_PrefabLoader.Load(PrefabName.ItemObject, this.itemArea, this.GetType());
                itemObject.Add(obj);
                ItemObject itemObj = obj.GetComponent<ItemObject>();
                itemObj.setItem(itemList[i]);
                itemObj.setDisplayParameter();
                itemObj.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
                if (itemList[i].excelData.itemType == ItemType.FullHero)
                {
                    ItemAttribute heroItem = itemList[i].excelData.itemAttributes[AttributeType.ItemHero];
                    HeroDBEntity NewHero = new HeroDBEntity() { heroId = heroItem.baseValue };
                    newHeroList.Push(NewHero);
                }
            }
            showNewHero();
        }
    }
    public void DropItem_OnPointerDown(ItemObject itemObj)
	{
        // Pressing an item opens its tooltip at the item's rect, trying the listed sides in order;
        // releasing closes all tooltips.
        RectTransform rt = itemObj.GetComponent<RectTransform>();
        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;
        NewToolTip.instance.Show(rt, content, new List<ToolTipSide>() {ToolTipSide.Top , ToolTipSide.Right ,ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen});
    }
	public void DropItem_OnPointerUp(ItemObject itemObj)
	{
        NewToolTip.instance.closeAll();
    }
    public void showNewHero()
    {
        // Pops one queued hero and shows it with showNewHeroAction as the callback, so heroes are
        // shown one after another until the stack is empty; an empty stack shows nothing.
        if(newHeroList.Count != 0)
        {
            
            HeroDBEntity New = newHeroList.Pop();
            UI_HeroBigPicturePopUp.Instance.Show(New, showNewHeroAction);
        }
    }
    public void showNewHeroAction()
    {
        
        // While heroes remain, the big picture is hidden with false and the next hero is shown
        // through showNewHero; after the last hero, Hide is called with its default argument.
        if (newHeroList.Count != 0)
        {
            UI_HeroBigPicturePopUp.Instance.Hide(false);
            showNewHero();
        }
        else
        {
            UI_HeroBigPicturePopUp.Instance.Hide();
        }
        
    }
    public void calcExpFillSpeed()
    {
        // For each team hero, works out how far its bar must travel and how fast. A fresh entity
        // given the hero's exp yields the old fill; adding the stage's hero exp yields the levels
        // gained and the new fill. Their sum divided by levelUpTimes is the speed: an old fill of
        // 0.5, one level gained and a new fill of 0.25 give 1.75, so 0.583 bar widths per second.
        // It also records each hero's target total exp and the exp still to be shown.
        if (ingameMode == BattleContorller.GameMode.NormalFight || ingameMode == BattleContorller.GameMode.GuildDungeon)
        {
            speedList.Clear();
            fightDataSeparateExp.Clear();
            List<HeroDBEntity> oldHeroList = new List<HeroDBEntity>();

            oldHeroList = normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData);
            for (int i=0; i < oldHeroList.Count; i++)
            {
                HeroDBEntity heroData = new HeroDBEntity();
                heroData.exp += oldHeroList[i].exp;
                int prelevel = heroData.levelData.level;
                float oldFillAmount = (float)heroData.levelData.currentExp / (float)heroData.levelData.nextLevelExp;
                heroData.exp += normalFightData.stageData.heroExp;
                float additionalFillAmount = heroData.levelData.level - prelevel;
                float fillAmount = (float)heroData.levelData.currentExp / (float)heroData.levelData.nextLevelExp;
                float totalFillAmount = oldFillAmount + additionalFillAmount + fillAmount;
                float speed = totalFillAmount / UI_BattleResultPopUp.levelUpTimes;

                targetHeroExp.Add(oldHeroList[i].levelData.totalExp + normalFightData.stageData.heroExp);
                speedList.Add(speed);
                fightDataSeparateExp.Add(normalFightData.stageData.heroExp);
            }
        }
    }

    private void switchState(UI_BattleResultPopUp.state nextState)
    {
        // The exit switch does nothing for any state. Entering ElseAnimation outside guild
        // dungeons runs the display steps in a fixed order: showData fills itemList through
        // getMoney before showItem reads it, and showPortrait and calcExpFillSpeed build the
        // per-hero lists that Update reads.
        switch (currentState)
        {
            case state.ShowStars:
                break;
            case state.WaitingStarsAnimation:
                break;
            case state.ElseAnimation:
                break;
        }
        currentState = nextState;
        switch (currentState)
        {
            case state.ShowStars:
                break;
            case state.WaitingStarsAnimation:
                break;
            case state.ElseAnimation:
                //do the else default animation
                if (ingameMode != BattleContorller.GameMode.GuildDungeon)
                {
                    showData();
                    showPortrait();
                    showItem();
                    calcExpFillSpeed();
                    // A won normal fight whose stage player exp reaches the next level opens the
                    // level-up popup: 80 current exp plus 30 against 100 needed qualifies.
                    // oldPlayer holds the total exp after the gain, so its level data supplies the
                    // new level for the text, and the tuple pairs the current level data with it.
                    if (normalFightData != null && DataManager.Instance.GetPlayerData.playerDBEntity.levelData.currentExp + normalFightData.stageData.playerExp >=
                        DataManager.Instance.GetPlayerData.playerDBEntity.levelData.nextLevelExp && normalFightData.isWin)
                    {
                       
                        PlayerDBEntity oldPlayer = new PlayerDBEntity();
                        oldPlayer.exp = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.totalExp + normalFightData.stageData.playerExp;

                        level.text = oldPlayer.levelData.level.ToString();

                        DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData> tuple = new DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>();
                        tuple.item1 = DataManager.Instance.GetPlayerData.playerDBEntity.levelData;
                        tuple.item2 = oldPlayer.levelData;
                        UI_PlayerLevelUpPopUp.Instance.Show(tuple);
                    }
                }
                break;
        }
    }
    void Update()
    {
        // Advances the state machine one step per frame; because every branch returns, a new
        // state's per-frame work starts on the next frame.
        if (currentState == state.WaitingResponse)
        {
            switchFunctions();
            return;
        }

        if (currentState == state.ShowStars)
        {
            showStars();
            switchState(state.WaitingStarsAnimation);
            return;
        }

        if (currentState == state.WaitingStarsAnimation)
        {
            // With stars shown, the wait ends only once layer 0 of the star animator is in a state
            // named Idle; there is no timeout.
            if(isStar)
            {
                //this is a hacked way.
                if (starGroup.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    switchState(state.ElseAnimation);
                }
            }
            else
            {
                switchState(state.ElseAnimation);
            }
            
            return;
        }

        if (currentState == state.ElseAnimation)
        {
            if(ingameMode == BattleContorller.GameMode.NormalFight)
            {
                expAnim.SyncUpdate(Time.deltaTime);
                expSplitTxt.SyncUpdate(Time.deltaTime);
                goldAnim.SyncUpdate(Time.deltaTime);
                goldSplitTxt.SyncUpdate(Time.deltaTime);
                for (int i = 0; i < heroList.Count; i++)
                {

                    // A bar moves only while the hero has a next level and its exp is below the
                    // target.
                    if (heroList[i].levelData.hasNextLevel && heroList[i].levelData.totalExp < targetHeroExp[i])
                    {

                        // The target fill can pass 1 when the remaining exp crosses a level:
                        // current 60, remaining 70 and 100 needed give 1.3, and the bar grows by
                        // 100 times the speed per second.
                        float targetFillAmount = (heroList[i].levelData.currentExp + fightDataSeparateExp[i]) / heroList[i].levelData.nextLevelExp;
                        Rect rect = expFill[i].GetComponent<RectTransform>().rect;

                        if (rect.width < targetFillAmount * 100)
                        {

                            expFill[i].GetComponent<RectTransform>().sizeDelta = new Vector2(expFill[i].GetComponent<RectTransform>().sizeDelta.x + Time.deltaTime * 100 * speedList[i], expFill[i].GetComponent<RectTransform>().sizeDelta.y);
                            // When the bar reaches full width it restarts at 0. The exp needed to
                            // level (40 in the example) moves from the remaining exp onto the hero
                            // copy, leaving 30, and the portrait shows a level-up; the next target
                            // is then computed from the new level.
                            if (expFill[i].GetComponent<RectTransform>().rect.width >= 100)
                            {
                                expFill[i].GetComponent<RectTransform>().sizeDelta = new Vector2(0, expFill[i].GetComponent<RectTransform>().sizeDelta.y);
                                fightDataSeparateExp[i] -= heroList[i].levelData.nextLevelExp - heroList[i].levelData.currentExp;
                                heroList[i].exp += heroList[i].levelData.nextLevelExp - heroList[i].levelData.currentExp;
                                heroObject[i].setLevelUp();
                            }
                        }
                    }

                }
                
            }
            else if(ingameMode == BattleContorller.GameMode.FarQuest || ingameMode == BattleContorller.GameMode.PVP)
            {
                // Far quest and arena results animate only the text counters; their bars do not
                // move.
                expAnim.SyncUpdate(Time.deltaTime);
                expSplitTxt.SyncUpdate(Time.deltaTime);
                goldAnim.SyncUpdate(Time.deltaTime);
                goldSplitTxt.SyncUpdate(Time.deltaTime);
            }
            return;
        }
    }
    public void onClickRetryButton()
    {
        // Acts only when no unlock notice was shown. It hides the popup, marks a retry and opens
        // stage information and then team arrangement with the last normal fight's stage, so
        // normalFightData must be set.
        if (!CheckSubSystemUnlock())
        {
            this.Hide();
            this.isRetry = true;
            CampaignStageExcelEntity stageData = normalFightData.stageData;
            UI_MainUIManager.Instance.switchPanels(PanelName.StageInformation, true, null, null, stageData, this.normalFightData);
            UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, stageData, this.normalFightData);
        }
    }
    public void onClickReturnToGameHall()
    {
    }

    public void hideAfterAnimation()
    {
        // Hides the popup unless an unlock notice is shown; that notice's button goes to the main
        // page instead.
        if (!CheckSubSystemUnlock())
        {
            this.Hide();
        }
    }

    public void onClickDataButton()
    {
        UI_AnalysisPopUp.Instance.Show();
    }

    public void onClickEnhanceHero()
    {
        this.Hide();
        UI_MainUIManager.Instance.switchPanels(PanelName.HeroList,false);
    }
    protected override void OnHide()
    {
        base.OnHide();

        // When the container is active, a false outerCall is reset to true and a true outerCall
        // calls onClickReturnToGameHall; when the container is inactive, neither happens.
        if (!outerCall && container.activeSelf)
        {
            outerCall = true;
        }
        else if (outerCall && container.activeSelf)
        {
            onClickReturnToGameHall();
        }
    }

    /// <summary>
    /// 検査しサブシステムの通告を表示。
    /// 表示する場合はtrueを返し、しない場合はfalseを返す。
    /// </summary>
    private bool CheckSubSystemUnlock()
    {
        //チュートリアル中の場合表示しない
        if (TutorialUIManager.Instance.IsTutorial)
        {
            return false;
        }

        // The manager's list is copied before sorting so its own order is left unchanged; sorting
        // by ascending required level means the lowest-level qualifying entry is the one
        // announced.
        List<LevelConstraintExcelEntity> unlockList = new List<LevelConstraintExcelEntity>(LevelConstraintExcelManager.Instance.GetList);

        unlockList.Sort((x, y) =>
        {
            return x.levelRequire.CompareTo(y.levelRequire);
        });

        // Only the first entry that shows a guide, has no player flag for its id and whose
        // required level is reached gets a notice on each call.
        foreach (LevelConstraintExcelEntity unlock in unlockList)
        {
            if (unlock.isDisplayGuide)
            {
                //解放したサブシステム
                PlayerData playerData = DataManager.Instance.GetPlayerData;
                //解放したサブシステム中で、解放条件を満足したとこを表示
                if (!playerData.hasFlag(unlock.id))
                {
                    if (playerData.playerDBEntity.levelData.level >= unlock.levelRequire)
                    {
                        // The content text is a format string filled with the entry's name.
                        string content = PanelContentExcelManager.GetContentText("NewSubSystemUnlock");
                        content = string.Format(content, unlock.getName);
                        
                        if (UI_RealConfirmOnlyPopUp.Instance != null)
                        {
                            UI_RealConfirmOnlyPopUp.Instance.Show(string.Empty, content, PanelContentExcelManager.GetContentText("NewSubSystemGo"), () =>
                            {
                                UI_MainUIManager.Instance.switchPanels(PanelName.MainPage);
                            });  
                        }
                        
                        // true is returned even when no confirm popup instance exists, so callers
                        // still skip hiding or retrying.
                        return true;
                    }
                }
            }
        }

        return false;
    }
}

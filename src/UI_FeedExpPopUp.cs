/*
 * Runs the hero exp-feed popup. It gathers every player item whose table data has a hero-exp
 * attribute and lets the player move a target level up, down or to the maximum. For each target it
 * greedily picks item counts that cover the missing exp. Show stores the hero and calls RenewData,
 * which resets the totals, the cached picks in resultDic and the shown slots. expCalc turns a
 * target level into an exp need, expectQuantity builds or reuses the pick for that need and
 * returns the level it would reach, and showItem draws it. currentUsingExp records the last need
 * that produced a pick, and onClickConfirm sends that pick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_FeedExpPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{	
	public Image icon;
	public Image frame;
	public Text targetLevelText;
	public Text level;
    public Text cancelButton;
    public Text levelupButton;
    public Text levelLebel;

    public GameObject itemArea;
    public GameObject confirmButton;
    public GameObject levelUpAnimationArea;

	public GameObject maximumText;


	private int m_level;
    private HeroDBEntity m_hero;
    private int maxHeroLevel;

    /// <summary>
    /// Exp items keyed by negated item id, so iteration visits higher ids first; the greedy pick
    /// walks them in that order.
    /// </summary>
    private SortedList<int, ItemDBEntity> expItems = new SortedList<int, ItemDBEntity>();
    /// <summary>
    /// Cache of picks keyed by exp need, so a repeated need reuses its stored list instead of
    /// recomputing it.
    /// </summary>
    private Dictionary<int, List<ItemDBEntity>> resultDic = new Dictionary<int, List<ItemDBEntity>>();
    private List<GameObject> objectList = new List<GameObject>();
    /// <summary>
    /// Total exp that all owned exp items could give: the sum of quantity times each item's exp
    /// value.
    /// </summary>
    private int currentMaxExp = 0;
    /// <summary>
    /// Exp need of the last pick made; onClickConfirm reads it to find which pick in resultDic to
    /// send.
    /// </summary>
    private int currentUsingExp = 0;

    private static UI_FeedExpPopUp m_instance;
    /// <summary>
    /// Looked up from the main UI manager on demand when Awake has not set it yet; OnDestroy clears
    /// it.
    /// </summary>
    public static UI_FeedExpPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FeedExpPopUp>();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        UI_FeedExpPopUp.m_instance = this;
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnDestroy()
    {
        UI_FeedExpPopUp.m_instance = null;
    }

    #region Initialize

    public override void Initialize()
    {
        base.Initialize();
    }

    #endregion

    #region Event

	public void Show(Dorvimex.Game.Entity.HeroDBEntity hero)
    {
		m_hero = hero;

        RenewData();
        Show(true);
    }

    public override void RenewData()
    {
		maximumText.SetActive(false);
        int count = 0;
        currentMaxExp = 0;
        currentUsingExp = 0;
        resultDic.Clear();

        // The hero level cap comes from the row for the player's own level.
        maxHeroLevel = Dorvimex.Game.Entity.PlayerLevelExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level).maximumHeroLevel;

        ListTool.resetList(objectList);

		Sprite iconSprite = null;
		Sprite frameSprite = null;
		ImageLoader.LoadHeroIconAndFrame (m_hero.rankEntity.heroIcon, m_hero.rankDataEntity.framePic ,out iconSprite, out frameSprite);

		
		icon.sprite = iconSprite;
		frame.sprite = frameSprite;

        // Rebuilt on each refresh from the player's current items, together with currentMaxExp.
        expItems.Clear();
        foreach (var item in DataManager.Instance.GetPlayerData.itemDictionary)
        {
            if (item.Value.excelData != null && item.Value.excelData.itemAttributes.ContainsKey(AttributeType.ItemIncreaseHeroExp))
            {
                // A new entity is built from the id, quantity and point rather than storing the
                // player's entry itself.
                ItemDBEntity newItem = new ItemDBEntity(item.Value.itemId, item.Value.quantity, item.Value.quantityPoint);
                currentMaxExp += item.Value.quantity * item.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue;

                // SortedList.Add throws on a repeated key, so each item id can appear only once
                // among the exp items.
                expItems.Add(-newItem.itemId, newItem);
            }
        }


        // The maximum notice was hidden above and shows again only at the cap; updateButton then
        // greys the confirm button.
        if( m_hero.levelData.level == maxHeroLevel )
		{
			maximumText.SetActive(true);
		}

        updateButton();
		levelLebel.text = m_hero.levelData.level.ToString();
        adjustLevelText();
    }

    /// <summary>
    /// Starts from the hero's level and, below the cap, aims at the next level. If the items can't
    /// reach it, expCalc returns the current level, and that level is shown.
    /// </summary>
    public void adjustLevelText()
    {
        m_level = m_hero.levelData.level;

        if (m_level < maxHeroLevel )
        {
            m_level = expCalc(m_level + 1);
        }

        // 레벨을 표시해준다
        level.text = m_level.ToString();
    }

    /// <summary>
    /// The need is the level's totalExp minus the hero's exp; for example, totalExp 1200 with 900
    /// held gives 300. If all items together give less, or the need is zero or negative, the hero's
    /// current level comes back and currentUsingExp is left unchanged.
    /// </summary>
    public int expCalc(int level)
    {
        HeroLevelExcelEntity levelInfo = HeroLevelExcelManager.Instance.GetDataByID(level);
        int totalExp = levelInfo.totalExp;

        int combinationExp = totalExp - m_hero.exp;

        if(currentMaxExp < combinationExp || combinationExp <= 0 )
        {
            return m_hero.levelData.level;
        }

        return candidateCombination(combinationExp);
    }


    public int candidateCombination(int totalExp)
    {
        int needExp = totalExp;
        // Set only here, so a target rejected in expCalc leaves the previous pick selected for
        // onClickConfirm.
        currentUsingExp = needExp;
        return expectQuantity(expItems, needExp);
    }

    /// <summary>
    /// Returns the level a hero would have after adding the pick's exp. A fresh pick is computed
    /// only when none is cached for this need.
    /// </summary>
    public int expectQuantity( SortedList<int, ItemDBEntity> item, int exp )
    {
        if (resultDic.ContainsKey(exp))
        {
            showItem(exp);

            // A throwaway hero entity holds the hero's exp plus the pick's exp, so its levelData
            // gives the level reached.
            HeroDBEntity checkHero = new HeroDBEntity();
            checkHero.exp = m_hero.exp;

            foreach (var item2 in resultDic[exp])
            {
                checkHero.exp += item2.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue * item2.quantity;
            }

            return checkHero.levelData.level;
        }
        else
        {

            // Greedy walk: each item takes as many units as fit wholly in the remaining need,
            // capped by stock. totalExpSum then holds the exp left in items not yet visited. If
            // that can't cover what remains, this item takes one extra unit to overshoot. Example:
            // need 250, first item 100 exp ×5, second 30 exp ×2, total 560. The first takes 2,
            // leaving 50 with 60 unvisited. The second takes 1, leaving 20 with 0 unvisited, so it
            // takes 2 and the remainder becomes -10.
            int itemQuantity = 0;
            int resultExp = exp;
            int totalExpSum = currentMaxExp;

            List<ItemDBEntity> resultItem = new List<ItemDBEntity>();
            foreach (var res in expItems)
            {

                int usingQuantity = resultExp / res.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue;

                if (usingQuantity > res.Value.quantity)
                {
                    itemQuantity = res.Value.quantity;
                }
                else
                {
                    itemQuantity = usingQuantity;
                }

                // Together with the line after next, this removes the item's whole stock from
                // totalExpSum: the used part here, the unused part there.
                totalExpSum -= res.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue * itemQuantity;
                resultExp -= res.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue * itemQuantity;
                totalExpSum -= res.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue * (res.Value.quantity - itemQuantity);

                if (totalExpSum < resultExp)
                {
                    //처음부터 경험치가 부족하다고 판정
                    itemQuantity++;
                    resultExp -= res.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue;

                }

                // For item id 4042, any need still left adds one more unit, even when the check
                // above did not.
                if (res.Key == -4042 )
                {
                    if( resultExp > 0 )
                    {
                        itemQuantity++;
                    }
                }



                // Items that contribute no units are left out of the pick.
                if (itemQuantity > 0)
                {
                    resultItem.Add(new ItemDBEntity(res.Value.itemId, itemQuantity, res.Value.quantityPoint));
                }

                // Stops once the need is met, so later entries are not visited.
                if (resultExp <= 0)
                {
                    break;
                }
            }         

            // Stored before drawing because showItem reads the pick back from resultDic by exp.
            resultDic.Add(exp, resultItem);
            showItem(exp);

            HeroDBEntity checkHero = new HeroDBEntity();
            checkHero.exp = m_hero.exp;

            foreach (var item2 in resultItem)
            {
                checkHero.exp += item2.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue * item2.quantity;
            }
            
            return checkHero.levelData.level;
        }
    }

    /// <summary>
    /// Clears the current slots, then builds one FeedExpItem per picked entry under itemArea. Each
    /// slot shows a tooltip on press and closes it on release.
    /// </summary>
    public void showItem(int exp)
	{
		ListTool.resetList(objectList);
		

        foreach (var select in resultDic[exp])
        {
            GameObject goItem = UI_PrefabLoader.Load(PrefabName.FeedExpItem, itemArea, GetType());

            ExpItemObject item = goItem.GetComponent<ExpItemObject>();
            item.setItem(select);
            item.setCallback(null, onDown_Item, onUp_Item);

            objectList.Add(goItem);
        }
	}

    /// <summary>
    /// Resets the confirm button to its normal material, then greys it when the hero is at the
    /// level cap.
    /// </summary>
    public void updateButton()
    {
        UI_Utility.ChangeImageMaterial(confirmButton.GetComponent<Image>(), MaterialName.GreyScaleMat_Normal);

        if (m_hero.levelData.level == maxHeroLevel)
        {
            UI_Utility.ChangeImageMaterial(confirmButton.GetComponent<Image>(), MaterialName.GreyScaleMat_GreyScale);
        }
    }

    #endregion

    #region Handle





    #endregion

    #region Command

    protected override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    /// <summary>
    /// Aims one level above the shown target. A pick can overshoot several levels, so the shown
    /// level jumps to whatever expCalc returns. A result no higher than m_level means the items
    /// fall short.
    /// </summary>
    public void onClickPlusLevel()
    { 
        if( m_level < maxHeroLevel )
        {
            int tempLevel = expCalc(m_level + 1);

            if (tempLevel > m_level)
            {
                m_level = tempLevel;
                level.text = m_level.ToString();
            }
            else
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.NoSufficentItems, 1.5f);
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.ReachMaxLevelByHeroLevel, 1.5f);
        }
    }

    /// <summary>
    /// A pick for a lower level can overshoot back to the current target, so the loop keeps
    /// stepping down until expCalc returns a different level. Reaching the hero's own level clears
    /// the slots, since no items are needed.
    /// </summary>
    public void onClickMinusLevel()
    {
        if (m_level - 1 > m_hero.levelData.level)
        {
            int curLevel = m_level;
            m_level--;
            int result = expCalc(m_level);
            while(result == curLevel)
            {
                m_level--;
                result = expCalc(m_level);
            }

            level.text = m_level.ToString();
            
            if( m_level == m_hero.levelData.level )
            {
                ListTool.resetList(objectList);
            }
        }
        else if(m_level - 1 == m_hero.levelData.level)
        {
            // Dropping to the hero's own level needs no items, so the slots are cleared and no
            // pick is computed.
            ListTool.resetList(objectList);

            m_level--;
            level.text = m_level.ToString();
        }
        else
        {
            // The target is already the hero's level, so the slots are cleared and an alert is
            // shown.
            ListTool.resetList(objectList);

            TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, PanelContentExcelManager.GetContentText("ExpFeed_CannotLowerThanCurrentLevel"), 1.5f);
        }      
    }

    /// <summary>
    /// Adds all item exp to the hero's exp in a throwaway entity to find the reachable level, caps
    /// it at maxHeroLevel, then calls expCalc on it to build and show the pick.
    /// </summary>
    public void onClickMaxLevel()
    {
        int tempLevel = 0;
        HeroDBEntity hero = new HeroDBEntity();
        hero.exp = m_hero.exp;
        hero.exp += currentMaxExp;

        if( hero.levelData.level > maxHeroLevel )
        {
            tempLevel = maxHeroLevel;
        }
        else
        {
            tempLevel = hero.levelData.level;
        }

        m_level = tempLevel;
        level.text = m_level.ToString();
		levelLebel.text = m_hero.levelData.level.ToString();
        expCalc(m_level);
    }

    public void onClickConfirm()
    {
        // With no pick for currentUsingExp (the hero at the cap, or too few exp items for the next
        // level) nothing is consumed, and the target is the current level: the alert below says so.
        bool doGOP_IsSuccess = false;
        if (resultDic.ContainsKey(currentUsingExp))
        {
            ConsumeItemsToHero_ClientRequest request = new ConsumeItemsToHero_ClientRequest(resultDic[currentUsingExp]);
            doGOP_IsSuccess = request.DoGOP_AndSendRequest(m_hero);
        }
        if (doGOP_IsSuccess)
        {
            // After a successful consume, a "FeedExp" player flag request is also sent.
            SetPlayerFlagClientRequest request2 = new SetPlayerFlagClientRequest("FeedExp");
            request2.doGopSendRequest();
        }

        if( m_hero.levelData.level == m_level )
        {
            TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, PanelContentExcelManager.GetContentText("ExpFeed_CannotLowerThanCurrentLevel"), 1.5f);
        }

        // RenewData clears resultDic, so the refresh runs only when a pick existed; the success
        // message only when it was consumed (a refused local check has shown its own result).
        if( resultDic.Count > 0 )
        {
            RenewData();
            UI_HeroDetailPanel.Instance.RenewDataCustom(true, true, true, false, false);

            if (doGOP_IsSuccess)
            {
                TextAlertSystem.Instance.Show(TextAlertMessageType.SystemMessage, PanelContentExcelManager.GetContentText("ExpFeed_Success"), 1.5f);
                GameObject goLevelUp = UI_PrefabLoader.Load(PrefabName.HeroLevelUpAnimator, levelUpAnimationArea, GetType());
            }
        }
    }

    public void onClickCancel()
    {
		Hide(true);
    }

    /// <summary>
    /// Tapping the dark background closes the popup, the same as Cancel.
    /// </summary>
    public void BlackBackground_OnClick()
    {
    	Hide(true);
    }

    #endregion

    #region Tooltip Handler

    /// <summary>
    /// Fills the tooltip with the pressed slot's item and anchors it to the slot's RectTransform,
    /// passing a list of candidate sides.
    /// </summary>
    public void onDown_Item(ItemObject itemObj)
    {
        RectTransform itemRT = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item tooltipContent = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        tooltipContent.item = itemObj.item;

        NewToolTip.instance.Show(itemRT, tooltipContent, new List<ToolTipSide>() { 
			ToolTipSide.Top, 
			ToolTipSide.Right, 
			ToolTipSide.Left, 
			ToolTipSide.CenterOfRect, 
			ToolTipSide.CenterOfScreen 
		} );
    }

    public void onUp_Item(ItemObject itemObj)
    {
        // 다른 아이템 버튼을 눌러서 툴팁이 변하지 않는 이상, 아이템 버튼에서 손을 떼면 툴팁을 종료함.
        NewToolTip.instance.closeAll();
    }

    #endregion
}

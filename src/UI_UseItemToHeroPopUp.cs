/*
 * Lets the player pick one of their heroes to receive one unit of an item, within a level window.
 * Show records the item, two callbacks and the window. Opening the panel then resets the list's
 * scroll position and rebuilds the list: old entries are destroyed and one entry is loaded per
 * qualifying hero, with an index-to-hero map linking each entry back to its data. Clicking an
 * entry asks for confirmation, and on confirm a consume request is applied and sent. On success
 * the entry is refreshed and the used-item callback runs, and hiding drops the use callback and
 * runs the hide callback once.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class UI_UseItemToHeroPopUp : MultiUIPopUpPanel
{
    private static UI_UseItemToHeroPopUp m_instance;

    /// <summary>
    /// Lowest hero level allowed in the list, inclusive; Show overwrites it and defaults to 1.
    /// </summary>
    private int m_requireLevel = 1;

    /// <summary>
    /// Exclusive upper bound on hero level: with the default of 60, a level 59 hero is listed and a
    /// level 60 hero is not.
    /// </summary>
    private int m_limitLevel = 60;

    private ItemDBEntity m_usingItem;

    /// <summary>
    /// Maps each list entry's index to the hero it shows, and is cleared and refilled on every
    /// rebuild so it only reflects the current entries.
    /// </summary>
    private Dictionary<int, HeroDBEntity> m_indexToHeroDataDict;

    private System.Action m_usingItemAction;

    private System.Action m_hideAction;

    public ScrollRect HeroScrollView;

    public static UI_UseItemToHeroPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance <UI_UseItemToHeroPopUp>();
            }

            return m_instance;
        }
    }

    public override void Initialize()
    {
        m_indexToHeroDataDict = new Dictionary<int, HeroDBEntity>();
        base.Initialize();
    }

    public void Show(ItemDBEntity usingItem, System.Action usingItemAction, System.Action hideAction, int requireLevel = 1, int limitLevel = 60)
    {
        m_usingItem       = usingItem;
        m_usingItemAction = usingItemAction;
        m_hideAction      = hideAction;
        m_requireLevel    = requireLevel;
        m_limitLevel      = limitLevel;
        base.Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The scroll reset runs before the rebuild, so the new entries start with the content at
        // its origin position.
        ResetScrollView();
        RenewData();
    }

    public void ResetScrollView()
    {
        if (HeroScrollView == null)
        {
            return;
        }

        if (HeroScrollView.content == null)
        {
            return;
        }

        HeroScrollView.content.anchoredPosition3D = Vector3.zero;
    }

    protected override void OnHide()
    {
        base.OnHide();
        MultiUIPanelBase.StopScrollView(HeroScrollView);

        // Both callbacks belong to one Show call: the use callback is dropped and the hide
        // callback runs at most once, so a later Show must supply fresh ones.
        m_usingItemAction = null;
        if (m_hideAction != null)
        {
            m_hideAction();
            m_hideAction = null;
        }
    }

    public override void RenewData()
    {
        base.RenewData();
        clearScrollViewGrid();
        setHeroScrollView();
    }

    private void clearScrollViewGrid()
    {
        if (HeroScrollView == null)
        {
            return;
        }

        if (HeroScrollView.content == null)
        {
            return;
        }

        MultiUIPanelBase.DestroyAllChildGameObject(HeroScrollView.content.gameObject);
    }

    private void setHeroScrollView()
    {
        if (HeroScrollView == null)
        {
            return;
        }

        if (HeroScrollView.content == null)
        {
            return;
        }

        if (m_indexToHeroDataDict.Count > 0)
        {
            m_indexToHeroDataDict.Clear();
        }

        var pd  = DataManager.Instance.GetPlayerData;
        var dic = pd.heroDictionary;

        // Counts only heroes that pass the level filter, so the indexes run contiguously from 0
        // over the visible entries.
        var index = 0;
        foreach (var kvp in dic)
        {
            var hero = kvp.Value;
            if (hero.levelData.level < m_requireLevel)
            {
                continue;
            }

            if (hero.levelData.level >= m_limitLevel)
            {
                continue;
            }

            var   sItemObj = UI_PrefabLoader.Load(PrefabName.HeroListPanel_UseItemSItem, HeroScrollView.content.gameObject, GetType());
            var sItemScript = sItemObj.GetComponent <HeroListPanel_UseItemSItem>();
            // The map is keyed by the entry's m_Index, and HeroSItemOnClick looks heroes up by the
            // index it is called with.
            sItemScript.InitializeSItem(index, new ScrollViewSingleItem.OnClick(HeroSItemOnClick));
            sItemScript.setHero(hero.heroExcelEntity, false);

            renewSItemLevelAndExpBar(sItemObj, hero);
            // The key check keeps a duplicate index from throwing on Add, and the first hero
            // stored for an index is kept.
            if (!m_indexToHeroDataDict.ContainsKey(sItemScript.m_Index))
            {
                m_indexToHeroDataDict.Add(sItemScript.m_Index, hero);
            }

            index += 1;
        }
    }

    private void renewSItemLevelAndExpBar(GameObject sItemObj, HeroDBEntity heroData)
    {
        if (sItemObj == null)
        {
            return;
        }

        // With no item being used, the entry is left exactly as it was loaded.
        if (m_usingItem == null)
        {
            return;
        }

        var sItemScript = sItemObj.GetComponent <HeroListPanel_UseItemSItem>();
        var levelStr    = heroData.levelData.level.ToString();
        var currentExp  = 0;
        var neededExp   = 0;
        var fillrate    = 1.0f;

        if (heroData.levelData.hasNextLevel)
        {
            currentExp = heroData.levelData.currentExp;
            neededExp  = heroData.levelData.nextLevelExp;
            fillrate   = (float)currentExp / (float)neededExp;
        }
        else
        {
            currentExp = heroData.levelData.currentExp;
            neededExp  = heroData.levelData.nextLevelExp;
            fillrate   = (float)currentExp / (float)neededExp;
        }

        sItemScript.setHero(heroData.heroExcelEntity, false);
    }

    /// <summary>
    /// Returns null for an index not in the current map, which the click handler treats as nothing
    /// to do.
    /// </summary>
    private HeroDBEntity getHeroData(int index)
    {
        if (m_indexToHeroDataDict.ContainsKey(index))
        {
            return m_indexToHeroDataDict[index];
        }

        return null;
    }

    public void HeroSItemOnClick(int index, GameObject sItemObj)
    {
        var heroData = getHeroData(index);
        if (heroData == null)
        {
            return;
        }

        if (m_usingItem == null)
        {
            return;
        }

        var msg = PanelContentExcelManager.GetContentText("UseItemToHeroConfirmTitle");
        msg = string.Format(msg, heroData.heroExcelEntity.getName, m_usingItem.excelData.getName);

        var yesOrNoPopUpInst = UI_YesOrNoPopUp.Instance;
        var type             = UI_YesOrNoPopUp.ShowType.DirectYesOrNo;
        var confirmResponse = new System.Action(() =>
        {
            var newItemInstance = new ItemDBEntity();
            // Sends one unit of the item; when the held quantity is 0 the request carries a
            // default-constructed item instead.
            if (m_usingItem.quantity != 0)
            {
                newItemInstance.itemId        = m_usingItem.itemId;
                newItemInstance.quantity      = 1;
                newItemInstance.quantityPoint = 0.0f;
            }

            var cireq      = new ConsumeItemsToHero_ClientRequest(newItemInstance);
            // Applies the operation locally against this hero and sends it. A false result skips
            // every success step, but the confirmation popup still closes.
            var did_GOP_OK = cireq.DoGOP_AndSendRequest(heroData);
            if (did_GOP_OK)
            {
                TextAlertSystem.Instance.Show(TextAlertMessageType.SystemMessage, PanelContentExcelManager.GetContentText("ExpFeed_Success"));
                if (cireq != null && cireq.gop != null && cireq.gop.gainExpGOP != null)
                {
                    var oldLevel = cireq.gop.gainExpGOP.oldLevel.level;
                    var newLevel = cireq.gop.gainExpGOP.newLevel.level;
                    // The level-up animation plays only when the level changed, and is placed at
                    // the position of the hero picture on this entry.
                    if (oldLevel != newLevel)
                    {
                        var hpsis      = sItemObj.GetComponent <HeroListPanel_UseItemSItem>();
                        var animpos    = hpsis.HeroPic.transform.position;
                        var heroAnimor = UI_PrefabLoader.Load(PrefabName.HeroLevelUpAnimator, hpsis.gameObject, GetType());
                        heroAnimor.transform.position = animpos;
                    }
                }

                // The hero is re-read from player data so that the entry and the map reflect the
                // applied experience.
                var newHeroData = updateHeroData(index);
                renewSItemLevelAndExpBar(sItemObj, newHeroData);

                if (m_usingItemAction != null)
                {
                    m_usingItemAction();
                }
                // After the use callback: the last unit used hides this popup, which drops it.
                updateItem();

                // Renewed after this popup may already have hidden itself, so the item list is
                // updated whether or not this popup stays open.
                UI_ItemListPanel.Instance.RenewData();
            }

            UI_YesOrNoPopUp.Instance.Hide(true);
        });

        var cancelResponse = new System.Action(() =>
        {
            UI_YesOrNoPopUp.Instance.Hide(true);
        });

        yesOrNoPopUpInst.Show(type, confirmResponse, cancelResponse, msg, string.Empty);
    }

    private void updateItem()
    {
        if (m_usingItem == null)
        {
            return;
        }

        var pd       = DataManager.Instance.GetPlayerData;
        var itemId   = m_usingItem.itemId;
        // Compares against the player's stored count for this item id; for example, using the last
        // single unit gives 0 and hides the popup.
        var quantity = pd.getItemQuantity(itemId);

        //update this popup
        if (quantity < 1)
        {
            Hide(true);
        }
    }

    private void setHeroData(int index, ref HeroDBEntity newHero)
    {
        // Only replaces an existing entry; an index not in the map is ignored rather than added.
        if (m_indexToHeroDataDict.ContainsKey(index))
        {
            m_indexToHeroDataDict[index] = newHero;
        }
    }

    private HeroDBEntity updateHeroData(int index)
    {
        // Returns the record from getOneHero, which is null when player data has no hero with that
        // id. The map entry is replaced only for a non-null result, and an unknown index returns
        // null.
        var oldHero = getHeroData(index);
        if (oldHero != null)
        {
            var pd     = DataManager.Instance.GetPlayerData;
            var update = pd.getOneHero(oldHero.heroId);
            if (update != null)
            {
                setHeroData(index, ref update);
            }

            return update;
        }

        return oldHero;
    }

    public void CloseButton_OnClick()
    {
        Hide(true);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

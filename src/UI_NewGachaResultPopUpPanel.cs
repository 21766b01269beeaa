/*
 * Shows the results of a gacha pull or a PVP exchange. A Show overload loads a background
 * animation, copies the won items and hides the buttons. showAfterAnimation then adds a rarity
 * effect, and showAfterSecondAnimation starts flyInSequence, which spawns a card for each item,
 * reveals them in order and runs a GainItemGOP for each one against the player's data. Hero and
 * soul gem cards pause the sequence until previousItemDone sets isPreviousSItemDone. currentItem
 * and currentSItem carry the paused card between the coroutine, showAfterFlip and Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_NewGachaResultPopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public float flyinInterval = 0.6f;
    public Sprite itemCardBack;
    public Sprite characterCardBack;
    public GameObject backgroundParent;
    /// <summary>
    /// Handshake flag between the coroutine and the outside: flyInSequence waits while it is false
    /// on a hero or soul gem card, then clears it again.
    /// </summary>
    public bool isPreviousSItemDone = false;
    public GameObject Grid;
    public GameObject showOneButtonObj;
    public GameObject confirmButton;
    public Animator AnimationModel;
    public ItemObject resourceItem;
    public Text ResourceCost;
    public Text title;
    public UI_PartialResouceItem partialResource;
    public Text buyOneButtonText;
    private static UI_NewGachaResultPopUpPanel m_instance;
    private System.Action m_buyAgainAction;
    private System.Action m_confirmAction;
    /// <summary>
    /// Checked against soulgemIsDuplicateGachaIds when soul gem cards are tagged. The gacha Show
    /// sets it from the response and the PVP Show sets a fixed value, while ReShowItemList leaves
    /// it unchanged.
    /// </summary>
    private string gachaID = string.Empty;
    private List<ItemDBEntity> m_itemList = new List<ItemDBEntity>();
    /// <summary>
    /// Maps each card's grid index to its item. flyInSequence fills it and getSItemData reads it.
    /// </summary>
    private Dictionary<int, ItemDBEntity> m_indexToItemDBEntityDict;
    /// <summary>
    /// Children of showOneButtonObj, keyed by GameObject name and rebuilt on every showOneButton
    /// call.
    /// </summary>
    private Dictionary<string, GameObject> m_showOneButtonDict;
    private Stack<HeroDBEntity> heroList = new Stack<HeroDBEntity>();
    private ItemDBEntity currentItem;
    /// <summary>
    /// The card that flyInSequence is paused on. showAfterFlip reads and clears it, and Update
    /// treats a non-null value as a pending pause.
    /// </summary>
    private GachaResultSItem currentSItem;
    private GameObject backgroundAnimation;
    private bool setNextSItem = false;
    /// <summary>
    /// Set by OnClickSkip and reset by each Show and by ReShowItemList.
    /// </summary>
    private bool m_isSkip = false;
    /// <summary>
    /// Soul gem results from these gacha ids are always tagged as duplicates on their card,
    /// whatever the player owns.
    /// </summary>
    private HashSet<string> soulgemIsDuplicateGachaIds = new HashSet<string>
    {
        "SROnly1",
        "SROnly10",
        "URSR1",
        "URSR10"
    };

    /// <summary>
    /// Member names must match child object names under showOneButtonObj, because showOneButton
    /// looks the children up by name.ToString().
    /// </summary>
    public enum ShowOneButtonName 
    {
        BuyOnceButton,
        BuyManyTimesButton
    }

    /// <summary>
    /// 取得此 instance
    /// </summary>
    public static UI_NewGachaResultPopUpPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewGachaResultPopUpPanel>();
            }
            return m_instance;
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        // The list is replaced only on a repeat initialization; the first pass keeps the list from
        // the field initializer.
        if (m_isInitialized)
        {
            m_itemList = new List<ItemDBEntity>();
        }

        m_isSkip = false;
        m_indexToItemDBEntityDict = new Dictionary<int, ItemDBEntity>();
        m_showOneButtonDict = new Dictionary<string, GameObject>();
        base.Initialize();
    }

    /// <summary>
    /// 有要清掉的 panel member data 可以在這裡清
    /// </summary>
    /// <param name="playAnimation">是否需要動畫</param>
    public override void Hide(bool playAnimation = false)
    {
        // m_buyAgainAction is kept if the panel was never initialized, while m_confirmAction is
        // always dropped, so a later Show must pass both actions again.
        if (m_isInitialized)
        {
            m_buyAgainAction = null;
        }
        m_confirmAction = null;
        UI_MainUIManager.Instance.checkExtendButtonsAndReminder();
        base.Hide(playAnimation);
    }

    /// <summary>
    /// 當 Input 道具清單得時候索取道具ＳＩtem的資料
    /// </summary>
    /// <param name="_itemList">道具清單</param>
    public void ReShowItemList(GachaExcelEntity gachaExcel, List<ItemDBEntity> _itemList)
    {
        // Rebuilds the background and items for a new result without touching the buttons, price
        // or stored actions, which stay as the last Show left them. The cards only appear once
        // showAfterSecondAnimation runs.
        m_isSkip = false;
        clearGridAndItemData();

        DestroyAllChildGameObject(backgroundParent);

        backgroundAnimation = UI_PrefabLoader.Load(gachaExcel.displayAnimation, backgroundParent, this.GetType());

        setItemList(_itemList);
    }

    //For PVP, 屬於【消費型玩法結果介面】，所以特化給予：
    //1. 【直接顯示道具】設定
    //2. 【特殊玩法】設定
    public void Show(string displayAnimation, List<ItemDBEntity> gainItems, ShowOneButtonName name, ItemDBEntity priceItemData, System.Action _buyAgainAction, System.Action _confirmAction) {

        // PVP variant. base.Show runs before the content is rebuilt, and gachaID gets a value that
        // is not in soulgemIsDuplicateGachaIds, so no soul gem card here is tagged as a duplicate
        // by gacha id.
        m_isSkip = false;
        base.Show(true);

        DestroyAllChildGameObject(backgroundParent);

        backgroundAnimation = UI_PrefabLoader.Load(displayAnimation, backgroundParent, this.GetType());

        clearGridAndItemData();
        this.gachaID = "ExceptionExchage";

        setItemList(gainItems);
        // The buttons stay hidden until flyInSequence finishes. The actions are only stored here;
        // they fire from the button handlers.
        hideButton(true);
        m_buyAgainAction = _buyAgainAction;
        m_confirmAction = _confirmAction;

        showOneButton(name);

        showPrice(priceItemData);
    }

    //For 召喚系統：採用抽卡系統的介面結果
    public void Show(string displayAnimation, BuyGachaResponse response, ShowOneButtonName name, ItemDBEntity priceItemData, System.Action _buyAgainAction, System.Action _confirmAction, HeroExcelEntity mappingHero = null)
    {
        m_isSkip = false;
        base.Show(true);

        DestroyAllChildGameObject(backgroundParent);

        backgroundAnimation = UI_PrefabLoader.Load(displayAnimation, backgroundParent, this.GetType());

        // A hero is passed to the loaded prefab only when it has an EventGachaChest and a
        // mappingHero was given.
        if (backgroundAnimation.GetComponent<EventGachaChest>() != null && mappingHero != null)
        {
            backgroundAnimation.GetComponent<EventGachaChest>().SetHero(mappingHero);
        }

        clearGridAndItemData();
        // Taken from the server response, so duplicate tagging of soul gems follows the gacha that
        // was pulled.
        this.gachaID = response.updateGachaData.gachaId;

        setItemList(response.getItems);
        hideButton(true);
        m_buyAgainAction = _buyAgainAction;
        m_confirmAction = _confirmAction;

        showOneButton(name);

        showPrice(priceItemData);
    }

    public void showAfterAnimation() {
        // Finds the highest hero rarity among soul gem items, comparing by the enum's underlying
        // order and starting from N. A pull with no soul gems, or whose hero lookups return null,
        // gets the N effect. Full hero items are not counted.
        HeroRarity currentRarity = HeroRarity.N;
        foreach (ItemDBEntity item in m_itemList) {
            if (item.excelData.itemType == ItemType.HeroSoulGem && item.excelData.itemAttributes.ContainsKey(AttributeType.ItemHeroSoulGem)) {
                ItemAttribute attribute = item.excelData.itemAttributes[AttributeType.ItemHeroSoulGem];
                HeroExcelEntity data = HeroExcelManager.Instance.GetDataByID(attribute.baseValue);
                if (data != null) {
                    if (data.heroRarity > currentRarity) {
                        currentRarity = data.heroRarity;
                    }
                }
            }
        }

        // The effect prefab is added under backgroundParent next to the existing background, which
        // is not destroyed first. A rarity outside these four cases loads nothing.
        switch (currentRarity) {
            case HeroRarity.N:
                backgroundAnimation = UI_PrefabLoader.Load("Gacha_open_effect_N", backgroundParent, this.GetType());
                break;
            case HeroRarity.R:
                backgroundAnimation = UI_PrefabLoader.Load("Gacha_open_effect_R", backgroundParent, this.GetType());
                break;
            case HeroRarity.SR:
                backgroundAnimation = UI_PrefabLoader.Load("Gacha_open_effect_SR", backgroundParent, this.GetType());
                break;
            case HeroRarity.UR:
                backgroundAnimation = UI_PrefabLoader.Load("Gacha_open_effect_UR", backgroundParent, this.GetType());
                break;
            default:
                break;
        }
    }

    public void showAfterSecondAnimation() {
        // With no grid or no items there is nothing to animate, so the coroutine is not started.
        if (Grid == null || m_itemList.Count <= 0) {
            return;
        }

        StartCoroutine(flyInSequence());
    }

    public void closeAnimations()
    {
        DestroyAllChildGameObject(backgroundParent);
    }

    public void textLocalization()
    {
        buyOneButtonText.text = PanelContentExcelManager.GetContentText("GachaResult_Single");
        title.text = PanelContentExcelManager.GetContentText("GachaResult_Title");
    }

    public void showNewHero()
    {
        // Pops one hero per call. showNewHeroAction is passed as the popup callback and chains to
        // the next hero until the stack is empty, then hides the popup with animation.
        if (heroList.Count != 0)
        {
            HeroDBEntity hero = heroList.Pop();
            UI_HeroBigPicturePopUp.Instance.Show(hero, showNewHeroAction);
        }
    }

    public void showNewHeroAction()
    {
        if (heroList.Count != 0)
        {
            UI_HeroBigPicturePopUp.Instance.Hide();
            showNewHero();
        }
        else
        {
            UI_HeroBigPicturePopUp.Instance.Hide(true);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
       
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
    }

    private void showPrice(ItemDBEntity priceItem)
    {
        // With no price item the previous price display is left as it was.
        if (priceItem == null)
        {
            return;
        }

        resourceItem.setItem(priceItem);
        string price = priceItem.quantity.ToString();
        // partialResource shows how many of the price item the player holds now, while
        // ResourceCost shows the price.
        int nowCount = DataManager.Instance.GetPlayerData.getItemQuantity(priceItem.itemId);
        partialResource.item = new ItemDBEntity(priceItem.itemId, nowCount);
      
        if (ResourceCost != null)
        {
            ResourceCost.text = price;
        }
    }

    #region State switch
    private void setShowOneButton()
    {
        if (showOneButtonObj == null)
        {
            return;
        }

        if (m_showOneButtonDict.Count > 0)
        {
            m_showOneButtonDict.Clear();
        }
    
        // The map is rebuilt from the children on every call. If two children share a name, only
        // the first is kept.
        for (int i = 0; i < showOneButtonObj.transform.childCount; i++)
        {
            GameObject key = showOneButtonObj.transform.GetChild(i).gameObject;
            if (!m_showOneButtonDict.ContainsKey(key.name))
            {
                m_showOneButtonDict.Add(key.name, key);
            }
        }
    }

    private void hideAllShowOneButton()
    {
        if (m_showOneButtonDict.Count <= 0)
        {
            return;
        }

        foreach (KeyValuePair<string, GameObject> keyValuePair in m_showOneButtonDict)
        {
            keyValuePair.Value.SetActive(false);
        }
    }

    private void showOneButton(ShowOneButtonName name)
    {
        setShowOneButton();
        hideAllShowOneButton();
        // Example: BuyManyTimesButton activates only the child with that name. If no child
        // matches, every button stays hidden.
        if (m_showOneButtonDict.ContainsKey(name.ToString()))
        {
            m_showOneButtonDict[name.ToString()].SetActive(true);
        }
    }
    #endregion


    private void setItemList(List<ItemDBEntity> newItemList)
    {
        // The flag is reset so that the first hero or soul gem card of the new result waits for a
        // fresh previousItemDone.
        isPreviousSItemDone = false;
        if (m_itemList.Count > 0)
        {
            m_itemList.Clear();
        }

        // Items are copied into the panel's own list, so later changes to newItemList do not
        // affect the reveal.
        for (int i = 0; i < newItemList.Count; i++)
        {
            ItemDBEntity item = newItemList[i];
            m_itemList.Add(item);
        }  
    }

    private void clearGridAndItemData()
    {
        // Without a grid, the index map is not cleared either.
        if (Grid == null)
        {
            return;
        }

        if (m_indexToItemDBEntityDict.Count > 0)
        {
            m_indexToItemDBEntityDict.Clear();
        }

        DestroyAllChildGameObject(Grid);
    }

    IEnumerator flyInSequence() {
        // The grid is hidden while every card is spawned and initialized, then shown, so all cards
        // appear together before they fly in.
        Grid.SetActive(false);
        List<GameObject> sItemList = new List<GameObject>();
        //======
        for (int i = 0; i < m_itemList.Count; i++) {
            //物件複製
            GameObject sItemObj = UI_PrefabLoader.Load(PrefabName.GachaResultSItem, Grid, this.GetType());
            sItemList.Add(sItemObj);
            //資料replace
            GachaResultSItem sItem = sItemList[i].GetComponent<GachaResultSItem>();
            sItem.init(m_itemList[i]);
            //init for data dictionary
            if (sItem != null) {
                // The same index keys m_indexToItemDBEntityDict for getSItemData.
                sItem.m_Index = i;
                if (!m_indexToItemDBEntityDict.ContainsKey(sItem.m_Index)) {
                    m_indexToItemDBEntityDict.Add(sItem.m_Index, m_itemList[i]);
                }
            }
        }

        Grid.SetActive(true);

        // Each card gets its P1ToP2 trigger flyinInterval seconds after the one before. With the
        // default 0.6 and ten items, the fly-in takes six seconds.
        for (int i = 0; i < sItemList.Count; i++) {
            sItemList[i].GetComponent<Animator>().SetTrigger("P1ToP2");
            yield return new WaitForSeconds(flyinInterval);
        }

        //=====
        for (int i = 0; i < sItemList.Count; i++) {

            // The second pass reveals the cards in order, first showing each with its original
            // item.
            sItemList[i].GetComponent<Animator>().SetTrigger("Show");
            sItemList[i].GetComponent<GachaResultSItem>().setItem(m_itemList[i]);

            //英雄或靈魂寶石道具會停止出現並等待玩家點擊查看物品
            if (m_itemList[i].excelData.itemType == ItemType.FullHero || m_itemList[i].excelData.itemType == ItemType.HeroSoulGem) {
                sItemList[i].GetComponent<GachaResultSItem>().state = "ShowItem";
                currentItem = m_itemList[i];
                currentSItem = sItemList[i].GetComponent<GachaResultSItem>();
               
                // Waits one frame at a time until previousItemDone sets the flag, then clears it
                // for the next card.
                while (!isPreviousSItemDone) {
                    yield return new WaitForEndOfFrame();
                }

                isPreviousSItemDone = false;

                GachaResultSItem.TagType tagType = GachaResultSItem.TagType.None;
                int heroId = 0;
                int quantity = 0;
                // Starts as the won item. Only a duplicate full hero changes it to that hero's
                // soul gem.
                int changeItemId = m_itemList[i].itemId;
                bool isHero = false;
                bool isDuplicate = false;

                if (m_itemList[i].excelData.itemType == ItemType.HeroSoulGem) {
                    isDuplicate = false;
                    isHero = false;
                    heroId = m_itemList[i].excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
                    quantity = m_itemList[i].quantity;

                    if (this.soulgemIsDuplicateGachaIds.Contains(this.gachaID)) {
                        isDuplicate = true;
                    }
                } else if (m_itemList[i].excelData.itemType == ItemType.FullHero) {
                    heroId = m_itemList[i].excelData.itemAttributes[AttributeType.ItemHero].baseValue;

                    // Owned hero: the card shows COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO of the
                    // hero's soul gem and is marked as a duplicate. Unowned hero: the card shows
                    // one full hero.
                    if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroId)) {
                        //重複的道具兌換成hero靈魂寶石
                        isDuplicate = true;
                        isHero = false;
                        HeroExcelEntity tempHero = HeroExcelManager.Instance.GetDataByID(heroId);
                        changeItemId = tempHero.soulGemItemId;
                        quantity = GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO;
                    } else {
                        isDuplicate = false;
                        isHero = true;
                        quantity = 1;
                    }
                }

                HeroExcelEntity currentHero = HeroExcelManager.Instance.GetDataByID(heroId);
                if (isHero) {
                    tagType = GachaResultSItem.TagType.FullHero;
                } else if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroId)) {
                    HeroDBEntity heroData = DataManager.Instance.GetPlayerData.heroDictionary[heroId];
                    // Example for a soul gem of an owned hero: holding 20, winning 5 and an
                    // addStarPrice of 25 gives 25 >= 25, so StarUp; winning 4 gives None. The held
                    // count is read before this card's GainItemGOP runs.
                    if (DataManager.Instance.GetPlayerData.getItemQuantity(m_itemList[i].itemId) + quantity >= heroData.starPriceEntity.addStarPrice) {
                        tagType = GachaResultSItem.TagType.StarUp;
                    } else {
                        tagType = GachaResultSItem.TagType.None;
                    }
                } else {
                    // Unowned hero: if the held plus won count reaches the summon price of the
                    // hero's starting star, the tag is Summon. Otherwise it is New only when the
                    // player holds none of the won item yet.
                    int needGem = HeroStarPriceExcelManager.Instance.GetDataByID(currentHero.startingStar).summonPrice;
                    if (DataManager.Instance.GetPlayerData.getItemQuantity(m_itemList[i].itemId) + quantity >= needGem) {
                        tagType = GachaResultSItem.TagType.Summon;
                    } else if (DataManager.Instance.GetPlayerData.getItemQuantity(m_itemList[i].itemId) == 0) {
                        tagType = GachaResultSItem.TagType.New;
                    } else {
                        tagType = GachaResultSItem.TagType.None;
                    }
                }

                // The card is redrawn with the possibly converted item and then tagged.
                sItemList[i].GetComponent<GachaResultSItem>().setItem(new ItemDBEntity(changeItemId, quantity));
                sItemList[i].GetComponent<GachaResultSItem>().SetTag(tagType, isDuplicate);

                // The gain always uses the original item id and quantity, even when the card shows
                // converted soul gems.
                GainItemGOP gainItem = new GainItemGOP(m_itemList[i].itemId, m_itemList[i].quantity);
                gainItem.execute(DataManager.Instance.GetPlayerData);
            } else { //其他道具會出現數秒後自動消失
                currentItem = m_itemList[i];
                GainItemGOP gainItem = new GainItemGOP(m_itemList[i].itemId, m_itemList[i].quantity);
                gainItem.execute(DataManager.Instance.GetPlayerData);
                // All other items wait a fixed flyinInterval instead of a player action.
                yield return new WaitForSeconds(flyinInterval);
            }
        }

        // The buttons return only after every card has been revealed.
        hideButton(false);
    }

    public void OnClickSkip() {
        m_isSkip = true;
    }

    //假如中途暗牌的時候有抽到自己有的物品會有以下處理:
    //1. 如果是soulgem，直接跳出show的視窗
    //2. 如果是英雄，會先兌換成soulgem，在跳出show的視窗
    //3. 如果是英雄，且身上沒有該英雄，則需要跳出大頭貼視窗告知其獲得新的英雄並且留下，點擊過後恢復暗牌動作
    public void showAfterFlip()
    {
        // Acts only while flyInSequence has a paused card. With skip on, a soul gem gets no popup
        // and an owned full hero keeps currentItem set, so Update releases the pause. A new full
        // hero still shows its big picture, whose callback calls previousItemDone.
        if (currentItem != null && currentSItem != null)
        {
            if (currentItem.excelData.itemType == ItemType.HeroSoulGem)
            {
                if (!m_isSkip)
                {
                    UI_GachaShowHeroPopUp.Instance.Show(currentItem, currentSItem);
                    // Keeps the coroutine waiting until the popup reports back through
                    // previousItemDone.
                    isPreviousSItemDone = false;
                }
                currentItem = null;
                currentSItem = null;

            }
            else if (currentItem.excelData.itemType == ItemType.FullHero)
            {
                if (currentItem.excelData.itemAttributes.ContainsKey(AttributeType.ItemHero))
                {
                    int heroId = currentItem.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    HeroExcelEntity hero = HeroExcelManager.Instance.GetDataByID(heroId);
                    //有票的話
                    if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroId))
                    {
                        if (!m_isSkip)
                        {
                            ItemDBEntity heroSoulGem = new ItemDBEntity(hero.soulGemItemId, GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO);
                            UI_GachaShowHeroPopUp.Instance.Show(heroSoulGem, currentSItem, true);
                            isPreviousSItemDone = false;
                            currentItem = null;
                            currentSItem = null;
                        }
                    }
                    else
                    {
                        //init for Hero
                        HeroDBEntity hero2 = new HeroDBEntity {
                            heroId = heroId,
                            exp = 0,
                            rank = 1,
                            star = hero.startingStar,
                        };
                        // The hero record is built only for the big-picture display, at rank 1
                        // with zero exp and the hero's starting star.
                        HeroDBEntity currentHero = hero2;
                        UI_HeroBigPicturePopUp.Instance.Show(currentHero, () => { UI_HeroBigPicturePopUp.Instance.Hide(true); previousItemDone(); });
                        isPreviousSItemDone = false;
                        currentItem = null;
                        currentSItem = null;
                    }
                }
            }
        }
    }

    public void BlackBackground_OnClick()
    {
        Confirm_OnClick();
    }

    public void ShowOneButton_OnClick()
    {
        if (m_buyAgainAction != null)
        {
            m_buyAgainAction();
        }
    }

    public void Confirm_OnClick()
    {
        // The confirm action runs before Hide, because Hide nulls m_confirmAction.
        if (m_confirmAction != null)
        {
            m_confirmAction();
        }
        //程式獲得data後才Refresh金幣的顯示
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        this.Hide(true);
    }

    private ItemDBEntity getSItemData(int index)
    {
        // Returns null for any index that no card was registered under.
        if (m_indexToItemDBEntityDict.ContainsKey(index))
        {
            return m_indexToItemDBEntityDict[index];
        }
        return null;
    }

    private void hideButton(bool isHide) {
        if (isHide) {
            showOneButtonObj.SetActive(false);
            confirmButton.SetActive(false);
        } else {
            showOneButtonObj.SetActive(true);
            confirmButton.SetActive(true);
        }
    }

    public void onclickB()
    {
    }

    void Update() {
        //按下skip後，會自動跳過自己身上有票時候的停止
        if (m_isSkip && currentSItem != null) {
            // While skip is on, a paused card is released every frame, so the sequence runs
            // through without waiting for clicks.
            previousItemDone();
        }
    }

    public void previousItemDone()
    {
        // The big-picture callback in showAfterFlip and Update on skip both call this;
        // flyInSequence consumes the flag and clears it.
        isPreviousSItemDone = true;
    }

    void Awake()
    {
        // Registers the live panel so that Instance needs no manager lookup.
        m_instance = this;
    }
}

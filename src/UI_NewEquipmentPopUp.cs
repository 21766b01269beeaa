/*
 * Popup for one equipment slot of a hero: the left side shows the item in that slot with its level
 * requirement, either a confirm area or a combine-and-equip area with gold cost, and a grid of
 * recipe materials; the right side shows either the item's attributes or where a selected material
 * comes from. Show packs hero, slot and selected material into a UIWidgetConfig and loads it, and
 * OnLoadConfig stores those values and calls RenewData, which redraws both sides. SaveConfig
 * rebuilds the same config from the stored fields. Clicking a material sets m_subItem, highlights
 * it and switches the right side, and clicking the main item clears it again. The equip button
 * re-checks the combine-and-equip rules, sends the request, updates the UI at once, and the
 * callback later logs an analytics event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

using Dorvimex.Game.Utilities;



public class UI_NewEquipmentPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_NewEquipmentPopUp _instance;


    /// <summary>
    /// If no instance has woken yet, one is requested from the main UI manager; afterwards the
    /// cached value is returned.
    /// </summary>
    public static UI_NewEquipmentPopUp Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewEquipmentPopUp>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Read through Instance by changeTextColorWithAvalible, not through this object.
    /// </summary>
    public Color AvalibleColor = new Color(0, 0, 0);
    public Color NotAvalibleColor = new Color(1, 0, 0);

    /// <summary>
    /// Alternate row colors for the attribute list, switched only for rows that are actually added.
    /// </summary>
    public Color oddColor = Color.white;
    public Color evenColor = Color.gray;

    public GameObject leftRegion;
    public GameObject rightMainRegion;
    public GameObject rightSubRegion;

    //LEFT AREA
    //main
    public ItemObject mainItemObj;
    public GameObject leftEquipButtonArea;
    public GameObject leftConfirmButtonArea;
    public Text leftItemName;
    public Text leftItemLevel;
    public GridLayoutAutoAdjust leftMaterialGrid;
    public Image leftBtnEquipMask;
    public Text leftCombineGoldCost;
    public ItemObject costGoldItemObj;


    //RIGHT AREA
    //main
    public GridLayoutGroup rightMainAttrGrid;

    //sub
    public ItemObject MatItemObject;
    public Text rightSubItemName;
    public GridLayoutGroup rightSubStageGrid;

    private HeroDBEntity m_currentHero;
    /// <summary>
    /// Key into the hero's equipItemDict naming the slot this popup shows.
    /// </summary>
    private int m_equipPos;
    private ItemDBEntity m_currentItem;
    /// <summary>
    /// Material picked on the left; null means the right side shows the main item's attributes.
    /// </summary>
    private ItemDBEntity m_subItem;
    private SingleEquipment currentEq;

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
        // The gold cost icon is set once to a gold entity with quantity 0; only the cost text
        // changes on later renews.
        costGoldItemObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0, 0));
    }

    /// <summary>
    /// The order matters: OnLoadConfig reads index 0 as the hero, 1 as the slot and 2 as the
    /// selected material.
    /// </summary>
    public UIWidgetConfig CreateConfig(HeroDBEntity hero, int equipPos, ItemDBEntity subItem)
    {
        UIWidgetConfig config = new UIWidgetConfig(this);
        config.paramList.Add(hero);
        config.paramList.Add(equipPos);
        config.paramList.Add(subItem);
        return config;
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);

        // An empty parameter list leaves the stored fields as they were and skips RenewData.
        if (config.paramList.Count > 0)
        {
            HeroDBEntity hero = config.GetParamter<HeroDBEntity>(0);
            m_currentHero = hero;

            int equipPos = config.GetParamter<int>(1);
            m_equipPos = equipPos;

            ItemDBEntity subItem = config.GetParamter<ItemDBEntity>(2);
            m_subItem = subItem;

            RenewData();
        }
    }

    public override UIWidgetConfig SaveConfig()
    {
        UIWidgetConfig config = CreateConfig(m_currentHero, m_equipPos, m_subItem);
        return config;
    }

    public void Show(HeroDBEntity hero, int equipPos, ItemDBEntity subItem, SingleEquipment se)
    {
        // The config is loaded and the panel redrawn before currentEq is set; neither RenewData
        // nor renewLeft reads currentEq.
        LoadConfig(CreateConfig(hero, equipPos, subItem));
        currentEq = se;
        Show(true);
    }

    private void renewLeft()
    {
        // Reset first so an empty slot does not keep the last item; with nothing in the slot the
        // whole left side is skipped and keeps its old widgets.
        m_currentItem = null;
        if (m_currentHero.equipItemDict.ContainsKey(m_equipPos))
        {
            //  equip
            m_currentItem = m_currentHero.equipItemDict[m_equipPos];
        }



        if (m_currentItem != null)
        {
            mainItemObj.setItem(m_currentItem);
            mainItemObj.imgItemPic.sprite = ImageLoader.LoadEquipPic(m_currentItem.excelData.itemPic);
            mainItemObj.imgItemBack.sprite = ImageLoader.LoadEquipFrame(m_currentItem.excelData.itmeBackPic);
            mainItemObj.imgItemFrame.sprite = ImageLoader.LoadEquipFrame(m_currentItem.excelData.rankExcelEntity.rankPic);
            leftItemName.text = m_currentItem.excelData.getName;
            leftItemLevel.text = m_currentItem.excelData.requireLevel.ToString();
            changeTextColorWithAvalible(m_currentHero.levelData.level >= m_currentItem.excelData.requireLevel, leftItemLevel);


            // A non-negative enchantValue shows the confirm area. Otherwise the equip area shows
            // the gold cost, colored by whether the player's gold covers combineGoldPrice (price
            // 500 with 300 gold is drawn in NotAvalibleColor), and the mask covers the equip
            // button while the combine-and-equip check fails.
            if (m_currentItem.enchantValue >= 0)
            {
                leftEquipButtonArea.SetActive(false);
                leftConfirmButtonArea.SetActive(true);
            }
            else
            {
                leftEquipButtonArea.SetActive(true);
                leftConfirmButtonArea.SetActive(false);

                leftCombineGoldCost.text = m_currentItem.excelData.combineGoldPrice.ToString();
                changeTextColorWithAvalible(DataManager.Instance.GetPlayerData.getItemQuantity(GameDefinitions.Instance.ITEM_GOLD_ID) >= m_currentItem.excelData.combineGoldPrice, leftCombineGoldCost);
                leftBtnEquipMask.gameObject.SetActive(!UI_Utility.checkCombineAndEquip(m_currentHero, m_equipPos, true, true, true).IsGeneralSuccsess());
            }

            leftMaterialGrid.cleanAllChild();
            foreach (ItemDBEntity matItem in m_currentItem.excelData.combineMatrialsItemList)
            {
                //材料，當前所持，需要

                int needQuan = matItem.quantity;
                // A fresh entity carries the player's owned count as its quantity, while the
                // recipe's own quantity is passed separately as the need. Example: a recipe
                // needing 2 while the player holds 5 gives an entity of quantity 5 with need 2.
                ItemDBEntity matItemNew = new ItemDBEntity(matItem.itemId, DataManager.Instance.GetPlayerData.getItemQuantity(matItem.itemId), 0);

                GameObject o = UI_PrefabLoader.Load(PrefabName.EquipMaterialItem, leftMaterialGrid.gameObject, GetType());
                EquipMaterialItem eqItem = o.GetComponent<EquipMaterialItem>();
                eqItem.SetParameter(matItemNew, needQuan, onClick_EquipMaterialItem);
            }
            // Highlighting runs after the grid is filled, because it walks the grid's children.
            refreshLeftMaterialHighLight();
            leftMaterialGrid.autoAdjust();
        }

    }

    /// <summary>
    /// An entry is highlighted only when its item id equals the selected material's id; with no
    /// selection, every entry is unlit.
    /// </summary>
    public void refreshLeftMaterialHighLight()
    {
        for (int i = 0; i < leftMaterialGrid.transform.childCount; i++)
        {
            Transform t = leftMaterialGrid.transform.GetChild(i);
            EquipMaterialItem eqItem = t.gameObject.GetComponent<EquipMaterialItem>();
            if (m_subItem != null)
                eqItem.displayEnlighted(m_subItem.itemId == eqItem.item.itemId);
            else
                eqItem.displayEnlighted(false);
        }
    }

    public void renewRight()
    {
        if (m_subItem == null)
        {
            rightMainRegion.SetActive(true);
            rightSubRegion.SetActive(false);
            DestroyAllChildGameObject(rightMainAttrGrid.gameObject);

            //add attribute
            bool odd = true;
            // With no item in the slot the attribute grid stays empty.
            if (m_currentItem != null)
            foreach (var kp in m_currentItem.excelData.itemAttributes)
            {
                int baseValue = kp.Value.baseValue;
                // Attributes whose baseValue is exactly 100 get no row, and the row color
                // alternates only across rows that are added.
                if (baseValue != 100)
                {
                    AttributeObject att = UI_PrefabLoader.Load(PrefabName.AttributeObject, rightMainAttrGrid.gameObject, GetType()).GetComponent<AttributeObject>();
                    Color color = odd ? oddColor : evenColor;
                    att.setData(kp.Value, color, m_currentHero);
                    odd = !odd;
                }
            }
        }
        else
        {
            rightMainRegion.SetActive(false);
            rightSubRegion.SetActive(true);

            MatItemObject.setItem(m_subItem);
            rightSubItemName.text = m_subItem.excelData.getName;
            DestroyAllChildGameObject(rightSubStageGrid.gameObject);
            // The stage list for the selected material is built by a shared utility, with
            // onClick_MaterialStage as each stage's click handler.
            Utility.fillItemComeFromData(m_subItem.excelData, rightSubStageGrid.gameObject, onClick_MaterialStage);
        }
    }

    public override void RenewData()
    {
        base.RenewData();
        renewLeft();
        renewRight();
    }

    /// <summary>
    /// The colors come from Instance, so the values set on the registered instance apply.
    /// </summary>
    public void changeTextColorWithAvalible(bool isAvalible, Text text)
    {
        if (isAvalible)
        {
            text.color = Instance.AvalibleColor;
        }
        else
        {
            text.color = Instance.NotAvalibleColor;
        }
    }

    public void onClick_EquipItemToHero()
    {
        // Same check with the same flags as the one driving the equip mask in renewLeft, so the
        // button's result matches what the mask showed.
        GameOPResultCode gop = UI_Utility.checkCombineAndEquip(m_currentHero, m_equipPos, true, true, true);
        if (gop.IsGeneralSuccsess())
        {
            List<int> equipList = new List<int>();
            equipList.Add(m_equipPos);
            HeroCombineAndEquip_ClientRequest cr = new HeroCombineAndEquip_ClientRequest(m_currentHero, equipList, onHeroCAndECallback);
            // The UI updates after this line run right after sending and do not wait for
            // onHeroCAndECallback; the popup hides and the slot plays its equip animation.
            cr.DoGop_AndSenRequest();


            //cosmetic fix
            UI_HeroDetailPanel.Instance.RenewDataCustom(true, true, false, false, true);
            renewLeft();
            Hide(true);
            currentEq.setEquipAnimation();
        }
        else
        {
            TextAlertSystem.Instance.Show(gop, 1.5f);
            // Of the failure codes, only NoSufficentGold also triggers the hero panel's
            // item-not-enough action; every failure shows its code as an alert for 1.5 seconds.
            if (gop == GameOPResultCode.NoSufficentGold)
            {
                UI_HeroDetailPanel.Instance.itemNotEnoughAction();
            }
        }

    }

    public void onHeroCAndECallback(HeroCombineAndEquip_ClientRequest cr)
    {
        // On a mismatch the player sees a system error and the hero panel hides, but the logging
        // below still runs.
        if (!cr.isIdentical)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.SystemError, 1.5f);
            UI_HeroDetailPanel.Instance.Hide(true);
        }

        //log
        List<ItemDBEntity> itemList = new List<ItemDBEntity>();
        // For each slot whose result is a success, the recipe materials of the item now in that
        // slot are gathered. Example: two successful slots whose recipes list 3 materials each
        // give 6 entries.
        foreach (KeyValuePair<int, GameOPResultCode> predict in cr.response.equipItemResult)
        {
            if (predict.Value.IsGeneralSuccsess())
            {
                ItemDBEntity item = new ItemDBEntity(cr.hero.equipItemDict[predict.Key].itemId, 1, 0);
                itemList.AddRange(item.excelData.combineMatrialsItemList);
            }
        }

        // Dictionary.Add throws if the dictionary from GetDimensionDic already holds any of these
        // keys.
        Dictionary<DimensionName, string> extraInfo = DataManager.Instance.GetDimensionDic();
        extraInfo.Add(DimensionName.CURRENT_UI, PathName.新版羅萬英雄裝備按鈕.ToString()); //用作來源路徑
        extraInfo.Add(DimensionName.TARGET_CHARACTER_ID, cr.hero.heroId.ToString());
        extraInfo.Add(DimensionName.IS_DELETE, "Delete");
        extraInfo.Add(DimensionName.EVENT_TYPE, "HeroEquipItemOperation");
        Dictionary<MetricName, string> metric = Utility.GetMetricDicByItemList(itemList, false);

        // Logged with category "Hero", action "Equip", a label carrying the hero id and a value of
        // 0, plus the dimensions and material metrics built above.
        GoogleAnalyticsV4.instance.LogEvent("Hero", "Equip", "HeroId:" + cr.hero.heroId, 0L, extraInfo, metric);
    }

    /// <summary>
    /// Clearing the selection returns the right side to the attribute view and unlights every
    /// material.
    /// </summary>
    public void onClick_MainEquip()
    {
        m_subItem = null;
        refreshLeftMaterialHighLight();
        renewRight();
    }

    public void onClick_EquipMaterialItem(EquipMaterialItem matButton)
    {
        // The selected material is the grid entry's own entity, whose quantity is the owned count
        // and not the recipe need.
        m_subItem = matButton.item;
        refreshLeftMaterialHighLight();
        renewRight();
    }

    public void onClick_MaterialStage(EquipMaterialGetFromItem stageButton)
    {
    }

    /// <summary>
    /// Tapping the dark background closes the popup.
    /// </summary>
    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
}

/*
 * Turns a campaign sweep response into a queue of display entries and reveals them one at a time
 * in a scrolling grid. Show builds the queue and showOver starts the chain. Each row's done
 * callback calls looperFunction again until the queue is empty and the popup is marked finished.
 * Hiding is allowed only once finished or after the background is clicked. Hiding then steps
 * through a raid boss notice and black merchant guides, one popup at a time.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UI_NewSweepResultPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_NewSweepResultPopUp m_instance;

    /// <summary>
    /// isFinish is set once every queued entry has been shown, and forceFinish is set by a
    /// background click. Hide does nothing unless one of them is true.
    /// </summary>
    private bool isFinish = false;
    private bool forceFinish = false;

    public GameObject gridObject;
    private RectTransform gridRect;

    public GameObject scrollViewObject;
    private float scrollViewHeight;
    /// <summary>
    /// Running y for the next row; it starts at 0 and goes negative as rows stack downward.
    /// </summary>
    private float yPosition;

    public RaidBossDBEntity raidBoss;

    public Queue<SweepResultEntry> entryQueue = new Queue<SweepResultEntry>();

    public float TEXT_DELAY_TIME = 0.2f;
    public float GOLD_XP_DELAY_TIME = 0.6f;
    public float ITEM_DELAY_TIME = 0.1f;

    public Queue<MerchantDBEntity> newMerchantQueue = new Queue<MerchantDBEntity>();

    /// <summary>
    /// Fetched from the UI manager when no instance is stored yet; Awake stores it and OnDestroy
    /// clears it.
    /// </summary>
    public static UI_NewSweepResultPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewSweepResultPopUp>();
            }

            return m_instance;
        }
    }

    public override void Initialize()
    {
        if (m_isInitialized == false)
        {
        }
        base.Initialize();
    }

    public void Show(SweepCampaignResponse response)
    {
        base.Show();
        isFinish = false;
        forceFinish = false;

        // Resets the layout: the grid is shrunk to zero height and emptied before new rows are
        // added.
        yPosition = 0;
        scrollViewHeight = scrollViewObject.GetComponent<RectTransform>().rect.height;
        gridRect = gridObject.GetComponent<RectTransform>();
        gridRect.sizeDelta = new Vector2(gridRect.rect.size.x, yPosition);

        MultiUIPanelBase.DestroyAllChildGameObject(gridObject);

        entryQueue = new Queue<SweepResultEntry>();
        List<DropAndSweepItemList> completeItemList = UtilitiesFunctions.getDisplayItemList(response.realItems, DataManager.Instance.GetPlayerData);
        Dictionary<int, ItemDBEntity> sweepItemDict = new Dictionary<int, ItemDBEntity>();

        int waveCount = 1;

        // For each wave the queue gets a wave label, a gold and exp row and an item grid, in that
        // order.
        foreach(DropAndSweepItemList perWaveItemList in completeItemList)
        {
            string waveText = PanelContentExcelManager.GetContentText("Sweep_WaveCount");
            waveText = string.Format(waveText, waveCount.ToString());

            entryQueue.Enqueue(new StringSweepResultEntry(waveText, TEXT_DELAY_TIME));

            int goldCount = 0;

            CampaignStageExcelEntity excelEntity = CampaignStageExcelManager.Instance.GetDataByID(response.id);

            List<ItemDBEntity> itemList = new List<ItemDBEntity>();
            // Gold is taken out of the wave's drops for the gold and exp row, and everything else
            // goes to the item grid. Without a gold drop the count stays 0.
            foreach(ItemDBEntity dropItem in perWaveItemList.dropItemList)
            {
                if(dropItem.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
                {
                    goldCount = dropItem.quantity;
                } else
                {
                    itemList.Add(dropItem);
                }
            }

            entryQueue.Enqueue(new GoldAndExpSweepResultEntry(goldCount, excelEntity.playerExp, GOLD_XP_DELAY_TIME));

            entryQueue.Enqueue(new ItemListSweepResultEntry(itemList, ITEM_DELAY_TIME));

            // Sweep items are summed by item id across all waves and shown once at the end: id 5
            // with 2 in wave 1 and 3 in wave 2 becomes one entry of 5.
            foreach(ItemDBEntity sweepItem in perWaveItemList.sweepItemList)
            {
                if(sweepItemDict.ContainsKey(sweepItem.itemId) == false)
                {
                    sweepItemDict.Add(sweepItem.itemId, new ItemDBEntity(sweepItem.itemId, 0));
                }

                sweepItemDict[sweepItem.itemId].quantity += sweepItem.quantity;
                sweepItemDict[sweepItem.itemId].quantityPoint += sweepItem.quantityPoint;
            }

            waveCount++;
        }

        string addItemText = PanelContentExcelManager.GetContentText("Sweep_AdditionalItems");

        entryQueue.Enqueue(new StringSweepResultEntry(addItemText, TEXT_DELAY_TIME));

        entryQueue.Enqueue(new ItemListSweepResultEntry(sweepItemDict.Values.ToList(), ITEM_DELAY_TIME));

        newMerchantQueue = new Queue<MerchantDBEntity>();
        // Each merchant is queued for a popup after hiding. The player's merchant dictionary is
        // updated straight away, replacing any entry with the same id.
        if(response.merchantList != null)
        {
            foreach(MerchantDBEntity merchant in response.merchantList)
            {
                newMerchantQueue.Enqueue(merchant);
                DataManager.Instance.GetPlayerData.merchantDictionary[merchant.merchantId] = merchant;
            }
        }

        // raidBoss is overwritten only when the response has one; closeRaidBossPopup clears it
        // after its notice is shown.
        if (response.raidBoss != null)
        {
            raidBoss = response.raidBoss;
        }
    }

    public void showOver()
    {
        startFunction();
    }

    public void startFunction()
    {
        looperFunction(null);
    }

    /// <summary>
    /// Passed as each row's done callback, so rows appear strictly one after another; the item
    /// argument is not used.
    /// </summary>
    public void looperFunction(SweepResultEntry_Item item)
    {
        if (entryQueue.Count > 0)
        {
            SweepResultEntry entry = entryQueue.Dequeue();

            System.Type type = entry.GetType();

            GameObject loadObject = null;
            SweepResultEntry_Item entryItem = null;
            if (type == typeof(StringSweepResultEntry))
            {
                loadObject = UI_PrefabLoader.Load(PrefabName.StringSweepResultEntry_Item, gridObject, GetType());
            }
            else if (type == typeof(GoldAndExpSweepResultEntry))
            {
                loadObject = UI_PrefabLoader.Load(PrefabName.GoldAndExpSweepResultEntry_Item, gridObject, GetType());
            }
            else if (type == typeof(ItemListSweepResultEntry))
            {
                loadObject = UI_PrefabLoader.Load(PrefabName.ItemListSweepResultEntry_Item, gridObject, GetType());
            }

            if(loadObject != null)
            {
                entryItem = loadObject.GetComponent<SweepResultEntry_Item>();
            }

            // Entry types with no prefab, or a prefab without the component, are skipped by moving
            // straight to the next entry.
            if (entryItem == null)
            {
                looperFunction(null);
            } else
            {
                entryItem.setData(entry, looperFunction);
                entryItem.show();

                yPosition = entryItem.setPosition(yPosition);

                // The grid grows to the stacked height but never below the viewport: yPosition
                // -350 with a 600 viewport gives 600, and -900 gives 900.
                float newRectHeight = yPosition * -1;
                if (newRectHeight <= scrollViewHeight)
                {
                    newRectHeight = scrollViewHeight;
                }

                gridRect.sizeDelta = new Vector2(gridRect.rect.size.x, newRectHeight);

                if(entryItem.entry.isChangePosition)
                {
                    // A normalized position of 0 scrolls to the bottom so the newest row is
                    // visible.
                    scrollViewObject.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 0;
                }
            }
        }
        else
        {
            finishFunction();
        }
    }

    public void finishFunction()
    {
        isFinish = true;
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

    public void Item_OnPointerDown(ItemObject itemObj)
    {
        ItemDBEntity item = itemObj.item;

        RectTransform itemRect = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();

        content.item = item;

        NewToolTip.instance.Show(itemRect, content, new List<ToolTipSide>()
        {
            ToolTipSide.Right,
            ToolTipSide.Left,
            ToolTipSide.CenterOfRect,
            ToolTipSide.CenterOfScreen
        });
    }

    public void Item_OnPointerUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }

    public override void Hide(bool playAnimation = true)
    {
        // Ignores hide requests while rows are still being revealed, unless a background click
        // forced it.
        if(forceFinish == true || isFinish == true)
        {
            base.Hide(playAnimation);

            getNextPopup();
        }
    }

    public void getNextPopup()
    {
        // Shows follow-up popups one at a time, the raid boss notice first and then each queued
        // merchant; the close and cancel actions call this again for the next one.
        if(raidBoss != null)
        {
            string raidBossText = string.Format(PanelContentExcelManager.GetContentText("RaidBoss_FromSweep_Content"), raidBoss.ActivityExcel.getName, raidBoss.level.ToString());

            UI_RealConfirmOnlyPopUp.Instance.Show(
                PanelContentExcelManager.GetContentText("RaidBoss_FromSweep_Title"),
                raidBossText,
                PanelContentExcelManager.GetContentText("RaidBoss_FromSweep_Confirm"),
                closeRaidBossPopup
            );

        } else if (newMerchantQueue.Count > 0)
        {
            MerchantDBEntity merchant = newMerchantQueue.Dequeue();

            string merchantId = merchant.merchantId;

            if(merchantId == GameDefinitions.Instance.BLACK_MERCHANT_ID)
            {
                string merchantName = merchant.excelEntity.getName;

                UI_YesOrNoPopUp.Instance.ShowGuide(guideToTargetAction, guidePopUpCancelAction, guidePopUpOnShowAction, guidePopUpOnHideAction, "GetNewMerchantTitle", string.Empty, merchantName);
            }
            else
            {
                // Merchants other than the black merchant get no popup and are skipped.
                getNextPopup();
            }
        }
    }

    public void closeRaidBossPopup()
    {
        UI_RealConfirmOnlyPopUp.Instance.Hide();
        raidBoss = null;

        getNextPopup();
    }

    /// <summary>
    /// Unlike the cancel action, this does not call getNextPopup.
    /// </summary>
    private void guideToTargetAction(bool saveConfig)
    {
        ActionPool.GoToBlackMerchantAction(saveConfig);
    }

    private void guidePopUpCancelAction()
    {
        UI_YesOrNoPopUp.Instance.Hide();

        getNextPopup();
    }

    private void guidePopUpOnShowAction()
    {

    }

    private void guidePopUpOnHideAction()
    {

    }

    public void BlackBackground_OnClick()
    {
        // Lets a background click close the popup before all rows have been revealed.
        forceFinish = true;
        Hide();
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}

/*
 * Shows the result of a special gacha draw that missed the bonus. Show reads the BuyGachaResponse
 * for the next draw's bonus chance, the draw price and the remaining quota. It then rebuilds the
 * item grid from the returned items and opens the panel. Retry hands control back to
 * UI_SpecialGachaPanelPopUp.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class UI_SpecialGachaLose_PopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public Text rateText;
    public Text costCount;
    public Image costItemImage;
    public Button retryButton;
    public Text retryButtonText;

    private static UI_SpecialGachaLose_PopUp m_instance;
    public GridLayoutGroup itemGrid;

    private List<ItemDBEntity> itemList;

    public static UI_SpecialGachaLose_PopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = (UI_SpecialGachaLose_PopUp)UI_MainUIManager.Instance.tryGetInstance<UI_SpecialGachaLose_PopUp>();
            }
            return m_instance;
        }
    }

    public void Show(BuyGachaResponse response)
    {
        // Reads the rule entry for the next attempt, bonusPoolTime + 1, capped at the table count.
        // With bonusPoolTime 2 it uses entry 3, formatted to two decimals with a percent sign.
        rateText.text = response.updateGachaData.excelEntity.ruleTable[Mathf.Min(response.updateGachaData.excelEntity.ruleTable.Count, response.updateGachaData.bonusPoolTime + 1)].bonusPoolChance.ToString("F2") + "%";
        costCount.text = response.updateGachaData.excelEntity.gachaPrice.quantity.ToString();
        costItemImage.sprite = ImageLoader.LoadItemPic(response.updateGachaData.excelEntity.gachaPrice.excelData.itemPic);

        int count = response.updateGachaData.bonusPoolTime;
        int max = response.updateGachaData.excelEntity.maxGachaCount;
        // Retry is disabled once the bonus-pool count reaches maxGachaCount, for example 5 of 5.
        if (count >= max)
        {
            retryButtonText.text = PanelContentExcelManager.GetContentText("ExGachaButton_NoQuota");
            retryButton.interactable = false;
        }
        else
        {
            retryButtonText.text = PanelContentExcelManager.GetContentText("ExGachaButton_Retry");
            retryButton.interactable = true;
        }

        itemList = response.getItems;

        UpdateData();
        Show(true);
    }

    public void OnRetryClick()
    {
        // Sends a new draw through the main gacha panel, which opens this popup or the win popup
        // again when its animation ends, then closes this popup.
        UI_SpecialGachaPanelPopUp.Instance.OnGachaButtonClick();
        Hide(false);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    private void UpdateData()
    {
        // Old item objects are destroyed first so that repeated shows do not stack; a null list
        // leaves the grid empty.
        MultiUIPanelBase.DestroyAllChildGameObject(itemGrid.gameObject);
        if (itemList != null)
        {
            foreach (ItemDBEntity item in itemList)
            {
                ItemObject obj = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid.gameObject, GetType()).GetComponent<ItemObject>();
                obj.setDisplayParameter(true, true, true, true);
                obj.setItem(item);
            }
        }
    }
}

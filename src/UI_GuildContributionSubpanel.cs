/*
 * Shows one guild merchant row and handles buying from it. Init draws the title, the reward item
 * icons (with a tooltip while pressed), the quota, the price and the guild exp text. A purchase
 * finds the guild shop building's level, runs a local check, asks for confirmation and then sends
 * the request. On success the response refreshes player guild data and several guild panels.
 * Heroes gained are then shown one after another before the parent popup is rebuilt.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_GuildContributionSubpanel : MonoBehaviour
{
  /// <summary>
  /// Heroes from the last purchase, together with the index of the next one to display.
  /// </summary>
  private List<HeroDBEntity> heroListWaitingForUpdate = new List<HeroDBEntity>();
  private int curUpdateHeroIndex;
  public Text titleText;
  public Transform itemGrid;
  public ItemObject itemPrefab;
  public Text quotaText;
  public Text costText;
  public ItemObject costItem;
  public Text gainGuildExpText;
  private GuildMerchantDBEntity m_merchant;

  /// <summary>
  /// Can be called again on the same row with the merchant returned by a purchase, so it clears the
  /// item grid first.
  /// </summary>
  public void Init(GuildMerchantDBEntity merchant)
  {
    this.m_merchant = merchant;
    MultiUIPanelBase.DestroyAllChildGameObject(((Component) this.itemGrid).gameObject);
    this.titleText.text = merchant.excelEntity.getName;
    using (List<Dorvimex.Game.Entity.ItemDBEntity>.Enumerator enumerator = merchant.excelEntity.itemList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        Dorvimex.Game.Entity.ItemDBEntity current = enumerator.Current;
        ItemObject itemObject = UnityEngine.Object.Instantiate<ItemObject>(this.itemPrefab);
        itemObject.item = current;
        itemObject.setDisplayParameter(true, true, true, true);
        itemObject.transform.SetParent(this.itemGrid);
        itemObject.transform.localScale = this.itemPrefab.transform.localScale;
        // Tooltips open on pointer down and close on pointer up, so an item's details show only
        // while it is held.
        itemObject.setCallback((Action<ItemObject>) null, new Action<ItemObject>(this.OnPointerDown_SingleItem), new Action<ItemObject>(this.OnPointerUp_SingleItem));
      }
    }
    this.quotaText.text = PanelContentExcelManager.GetContentText("Guild_DistributionTime");
    // Fills the two placeholders of the localized template with the player's guild contribution
    // count and the merchant's aquireTime.
    this.quotaText.text = string.Format(this.quotaText.text, (object) DataManager.Instance.GetPlayerData.guildContainer.selfData.guildContributionCount, (object) merchant.excelEntity.aquireTime.ToString());
    this.costText.text = merchant.excelEntity.itemPrice.quantity.ToString();
    this.costItem.item = merchant.excelEntity.itemPrice;
    this.gainGuildExpText.text = PanelContentExcelManager.GetContentText("Guild_GainExp");
    this.gainGuildExpText.text = string.Format(this.gainGuildExpText.text, (object) merchant.excelEntity.gainGuildExp.ToString());
  }

  public void OnDistributionButtonClick()
  {
    List<GuildBuildingDBEntity> guildBuildings = DataManager.Instance.GetPlayerData.guildContainer.guildBuildings;
    // shopLevel stays 0 when there are no buildings or none has the GuildShop attribute. If
    // several match, the last one wins.
    int shopLevel = 0;
    if (guildBuildings != null)
    {
      using (List<GuildBuildingDBEntity>.Enumerator enumerator = guildBuildings.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          GuildBuildingDBEntity current = enumerator.Current;
          if (DataWithIDManager<GuildBuildingExcelEntity, int>.Instance.GetDataByID(current.buildingId).attribute == "GuildShop")
            shopLevel = current.levelData.level;
        }
      }
    }
    BuyGuildMerchantGOP guildMerchantGop = new BuyGuildMerchantGOP(this.m_merchant.merchantId, shopLevel);
    // Validates against local player data before any request. On failure only the result code is
    // shown and no confirmation appears.
    GameOPResultCode gameOpResultCode = guildMerchantGop.check(DataManager.Instance.GetPlayerData);
    if (!gameOpResultCode.IsGeneralSuccsess())
    {
      TextAlertSystem.Instance.Show(gameOpResultCode, 1.5f);
    }
    else
    {
      string exMessage = PanelContentExcelManager.GetContentText("Guild_ConfirmDistribution");
      UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, (Action) (() =>
      {
        // The request is built inside the Yes handler, so nothing is sent unless the player
        // confirms.
        BuyGuildMerchant_CR request = new BuyGuildMerchant_CR(this.m_merchant.merchantId, shopLevel, new Action<BuyGuildMerchantResponse>(this.onResponseCallback));
        request.DoGOP_SendRequest(false);
        // Keeps the gop's gainHeroes list so onResponseCallback can show each hero after a
        // successful reply.
        this.heroListWaitingForUpdate = request.gop.gainHeroes;
        UI_YesOrNoPopUp.Instance.Hide(true);
      }), (Action) (() => UI_YesOrNoPopUp.Instance.Hide(true)), exMessage, string.Empty);
    }
  }

  private void onResponseCallback(BuyGuildMerchantResponse response)
  {
    if (response.result.IsGeneralSuccsess())
    {
      UI_MainUIManager.Instance.RenewResourcesPanelAction();
      TextAlertSystem.Instance.Show(TextAlertMessageType.SystemMessage, PanelContentExcelManager.GetContentText("Guild_DistributionSuccess"), 1.5f);
      // Redraws this row from the merchant in the response before the guild container is merged
      // and dependent panels are refreshed.
      this.Init(response.merchant);
      // The info, territory and mission panels are refreshed after this merge, so they read the
      // updated guild container.
      DataManager.Instance.GetPlayerData.guildContainer.absorbNewData(response.guildContainer);
      UI_GuildInfoPanel.Instance.SetInfoData();
      UI_GuildTerritoryDetailPopup.Instance.SetBuildingData();
      UI_GuildMissionsPanel.Instance.SetMissionData();
      // With heroes to show, rebuilding the parent list waits until the last hero popup closes.
      // Otherwise the list, including this row, is rebuilt at once.
      if (this.heroListWaitingForUpdate.Count > 0)
      {
        this.curUpdateHeroIndex = 0;
        this.showGetHeroPopup();
      }
      else
        UI_GuildContributionDetailPopup.Instance.SetData();
    }
    else
      TextAlertSystem.Instance.Show(response.result, 1.5f);
  }

  /// <summary>
  /// Passes itself as the popup's close callback, so each close advances the queue. Example with 2
  /// heroes: index 0 is shown and the index becomes 1; on close hero 1 is shown and the index
  /// becomes 2; on the next close 2 is not less than 2, so the popup hides and the list is rebuilt.
  /// </summary>
  private void showGetHeroPopup()
  {
    if (this.curUpdateHeroIndex < this.heroListWaitingForUpdate.Count)
    {
      HeroDBEntity hero = this.heroListWaitingForUpdate[this.curUpdateHeroIndex];
      ++this.curUpdateHeroIndex;
      // Hides any hero popup still open before showing the next hero.
      UI_HeroBigPicturePopUp.Instance.Hide(false);
      UI_HeroBigPicturePopUp.Instance.Show(hero, new Action(this.showGetHeroPopup));
    }
    else
    {
      UI_HeroBigPicturePopUp.Instance.Hide(true);
      UI_GuildContributionDetailPopup.Instance.SetData();
    }
  }

  /// <summary>
  /// Anchors the item tooltip to the pressed icon's RectTransform, offering Top, Bottom and screen
  /// center as placement sides.
  /// </summary>
  private void OnPointerDown_SingleItem(ItemObject itemObj)
  {
    Dorvimex.Game.Entity.ItemDBEntity item = itemObj.item;
    RectTransform component = ((Component) itemObj).GetComponent<RectTransform>();
    NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
    content.item = item;
    NewToolTip.instance.Show(component, (NewToolTipContent) content, new List<ToolTipSide>()
    {
      ToolTipSide.Top,
      ToolTipSide.Bottom,
      ToolTipSide.CenterOfScreen
    });
  }

  private void OnPointerUp_SingleItem(ItemObject itemObj)
  {
    NewToolTip.instance.closeAll();
  }
}

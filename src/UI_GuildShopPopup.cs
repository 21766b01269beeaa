/*
 * Builds the guild shop popup: one item for each guild-shop merchant, locked or open depending on
 * the level of the building whose attribute is "GuildShop". Clicking an open item looks up its
 * merchant by index, checks the purchase locally with BuyGuildMerchantGOP, asks for confirmation
 * and then sends BuyGuildMerchant_CR. A successful response refreshes resources, this grid and the
 * territory popup, then shows the gained heroes one at a time. Awake registers the singleton and
 * OnDestroy clears it; Instance falls back to UI_MainUIManager when none is registered.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Photon;
using Dorvimex.Game.IngameData;
using Dorvimex.Core.Data;
using Dorvimex.Game.XOperation;

public class UI_GuildShopPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
	private static UI_GuildShopPopup m_instance;
	public static UI_GuildShopPopup Instance
	{
	    get
	    {
	        if (m_instance == null)
	        {
	            m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildShopPopup>();
	        }
	        return m_instance;
	    }
	}

	public Transform itemGrid;
	public Text shopNameText;

	/// <summary>
	/// Maps each created item's m_Index to the merchant it shows; both click handlers use it to
	/// find the clicked merchant.
	/// </summary>
	Dictionary<int, GuildMerchantDBEntity> m_indexToSItemDict = new Dictionary<int, GuildMerchantDBEntity>();

    /// <summary>
    /// Heroes gained by the last confirmed purchase, taken from the request's gop and shown only
    /// after a successful response.
    /// </summary>
    List<HeroDBEntity> heroListWaitingForUpdate = new List<HeroDBEntity>();
    /// <summary>
    /// Position in heroListWaitingForUpdate of the next hero to show.
    /// </summary>
    int curUpdateHeroIndex;

    /// <summary>
    /// Level of the guild shop building, recomputed in SetData and passed to both the local check
    /// and the buy request.
    /// </summary>
    int shopLevel;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Show(bool playAnimation)
    {
        // SetData runs before base.Show, so every opening rebuilds the grid from the current
        // player data.
        SetData();
        base.Show(playAnimation);
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

	public void SetData()
	{
		// Old item objects and index mappings are dropped first so that indexes restart at 0 for
		// the new build.
		MultiUIPanelBase.DestroyAllChildGameObject (itemGrid.gameObject);
		m_indexToSItemDict.Clear();
		var merchants = DataManager.Instance.GetPlayerData.guildMerchantList;
		int sItemIndex = 0;

        var guArr = DataManager.Instance.GetPlayerData.guildContainer.guildBuildings;
        if(guArr != null)
        {
            foreach (var element in guArr)
            {
                // A building whose excel attribute is "GuildShop" supplies shopLevel; if several
                // match, the last one wins, and if none match, shopLevel keeps its previous value.
                if(DataWithIDManager<GuildBuildingExcelEntity, int>.Instance.GetDataByID(element.buildingId).attribute == "GuildShop")
                {
                    shopLevel = element.levelData.level;
                }
            }
        }

		foreach(var element in merchants.Values)
		{
			// Merchants without excel data are skipped and use up no index.
			if(element.excelEntity == null)
				continue;

			// Only merchants of type guildShop appear; the name text is overwritten for each one,
			// so it ends up showing the last one's name.
			if(element.excelEntity.merchantType == GuildMerchantType.guildShop)
			{
				shopNameText.text = element.excelEntity.getName;

				var sItemObj = UI_PrefabLoader.Load(PrefabName.ShopPanel_SItem, itemGrid.gameObject, GetType());
				var shopSItemUI = sItemObj.GetComponent<ShopPanel_SItem>();
				if(shopSItemUI != null)
				{
					shopSItemUI.SetParameter(element);

                    // Example: a constraint of 3 with shopLevel 2 locks the item, giving it the
                    // disabled colour, the not-enough-level click handler and a require text
                    // formatted with 3; a constraint equal to shopLevel leaves the item open.
                    if(element.excelEntity.guildLevelConstraint > shopLevel)
                    {
                        shopSItemUI.InitializeSItem(sItemIndex, ShopItem_OnClick_NotEnoughShopLevel);
                        shopSItemUI.ChangeItemPicAndBackgroundColor(shopSItemUI.disableColor);

                        string shopLevelRequireText = PanelContentExcelManager.GetContentText("Guild_RequireShopLevel");
                        shopLevelRequireText = string.Format(shopLevelRequireText, element.excelEntity.guildLevelConstraint);
                        shopSItemUI.SetRequireLevelText(shopLevelRequireText);
                    }
                    else
                    {
    					shopSItemUI.InitializeSItem(sItemIndex, ShopItem_OnClick);
    					shopSItemUI.ChangeItemPicAndBackgroundColor(shopSItemUI.enableColor);
                    }

					// The dictionary is cleared at the start of each SetData, so each index maps to
					// the merchant shown in the current build.
					if(!m_indexToSItemDict.ContainsKey(shopSItemUI.m_Index))
					{
						m_indexToSItemDict.Add(shopSItemUI.m_Index, element);
					}

					// The index advances only for items that have a ShopPanel_SItem component, so
					// shown items are numbered without gaps.
					sItemIndex ++;
				}
			}
		}
	}

    public void ShopItem_OnClick_NotEnoughShopLevel(int index, GameObject sItemObj)
    {
        // The alert gets the merchant's required level as its argument.
        TextAlertSystem.Instance.Show(GameOPResultCode.GuildShopLevelNotEnough, 1.5f, m_indexToSItemDict[index].excelEntity.guildLevelConstraint.ToString());
    }

    public void ShopItem_OnClick(int index, GameObject sItemObj)
    {
		var m_merchant = m_indexToSItemDict [index];

        
        var gop_buyMerchant = new BuyGuildMerchantGOP(m_merchant.merchantId, shopLevel);
        // The check runs against local player data with the same merchant and shopLevel the
        // request will use; a failing result is shown and nothing is sent.
        var check = gop_buyMerchant.check(DataManager.Instance.GetPlayerData);

        if(!check.IsGeneralSuccsess())
        {
            TextAlertSystem.Instance.Show(check, 1.5f);
            return;
        }

        string sConfirm = PanelContentExcelManager.GetContentText("Guild_ConfirmBuy");
        // The confirm text gets the remaining purchases, aquireTime minus count: with 5 and 2 it
        // shows "3".
        sConfirm = string.Format(sConfirm, (m_merchant.excelEntity.aquireTime - m_merchant.count).ToString());

        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, () => 
            {
        		var cr_buyMerchant = new BuyGuildMerchant_CR(m_merchant.merchantId, shopLevel, onResponseCallback);
        		cr_buyMerchant.DoGOP_SendRequest(false);

                // Gained heroes are read from the request's gop right after sending, then kept
                // until onResponseCallback reports success.
                heroListWaitingForUpdate = cr_buyMerchant.gop.gainHeroes;

                UI_YesOrNoPopUp.Instance.Hide(true);
            }, () =>
            {
                UI_YesOrNoPopUp.Instance.Hide(true);
            }, 
            sConfirm,
            string.Empty
        );
    }

    void onResponseCallback(BuyGuildMerchantResponse response)
    {
        if(response.result.IsGeneralSuccsess())
        {
            UI_MainUIManager.Instance.RenewResourcesPanelAction();

            string buySuccessText = PanelContentExcelManager.GetContentText("Guild_BuySuccess");

            if(response.merchant.excelEntity.gainGuildExp > 0)
            {
                // The exp text is appended before string.Format runs, so a placeholder anywhere in
                // the combined text is filled with gainGuildExp.
                buySuccessText += PanelContentExcelManager.GetContentText("Guild_GainExp");
                buySuccessText = string.Format(buySuccessText, response.merchant.excelEntity.gainGuildExp.ToString());
            }

            TextAlertSystem.Instance.Show(TextAlertMessageType.SystemMessage, buySuccessText, 1.5f);

            // The grid is rebuilt so counts and locks match the new data, and the territory popup
            // is rebuilt as well.
            SetData();
            UI_GuildTerritoryDetailPopup.Instance.SetBuildingData();

            if(heroListWaitingForUpdate.Count > 0)
            {
                // Showing the heroes restarts from the first one in the list.
                curUpdateHeroIndex = 0;
                showGetHeroPopup();
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }
    }

    /// <summary>
    /// Passes itself as the popup's close callback, so the heroes chain: with two heroes, index 0
    /// shows, its callback shows index 1, and the next callback finds index 2 equal to Count and
    /// hides the popup.
    /// </summary>
    void showGetHeroPopup()
    {
        if (curUpdateHeroIndex < heroListWaitingForUpdate.Count)
        {
            var targetHeroData = heroListWaitingForUpdate[curUpdateHeroIndex];
            curUpdateHeroIndex++;
            UI_HeroBigPicturePopUp.Instance.Hide(false);
            UI_HeroBigPicturePopUp.Instance.Show(targetHeroData, showGetHeroPopup);
        }
        else
        {
            UI_HeroBigPicturePopUp.Instance.Hide(true);
        }
    }
}

/*
 * Shows one enchant slot of a hero and runs the roll-then-keep flow for it. init builds one
 * attribute row per configured attribute and shows the first boost item and first material cost.
 * onClickEnchant sends the roll with the current boost flag, and enchantResponse writes the rolled
 * values into both the rows and the cached player data. onClickConfirm or onClickDiscard then
 * keeps or drops the roll on the server, and both callbacks call init again. init needs heroId to
 * be present in the cached hero dictionary.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.UI;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Data;

public class EnchantAttributeArea : MonoBehaviour
{

    #region References
    public GameObject attributeArea;
    public GameObject enchantButton;
    public GameObject confirmButton;

    public UnityEngine.UI.Image boostCheck;

    public UnityEngine.UI.Image boostItemIcon;
    public UnityEngine.UI.Text boostItemQuantity;
    public UnityEngine.UI.Image resourceItemIcon;
    public UnityEngine.UI.Text resourceItemQuantity;
    #endregion

    #region Variable
    /// <summary>
    /// Maps each attribute to its row object so that enchantResponse can find the row that a rolled
    /// value belongs to.
    /// </summary>
    private Dictionary<AttributeType, GameObject> attributeList = new Dictionary<AttributeType, GameObject>();
    private HeroDBEntity currentHero;
    private int currentEnchantId;
    private bool isBoost = false;
    #endregion

    /// <summary>
    /// The config key joins the two ids with an underscore, so hero 12 with enchant 3 reads entry
    /// "12_3". init can be called again on the same object, because resetDictionary first removes
    /// the old rows.
    /// </summary>
    public void init(int heroId, int enchantId)
    {
        enchantButton.SetActive(false);
        confirmButton.SetActive(false);
        // The boost icon is redrawn from the current flag, so a boost that was ticked before a
        // re-init stays shown as ticked.
        checkBoost();
        currentEnchantId = enchantId;
        currentHero = DataManager.Instance.GetPlayerData.heroDictionary[heroId];
        // Clearing first matters, because Dictionary.Add throws on a duplicate key when init runs
        // again for the same enchant.
        resetDictionary();
        HeroEnchantExcelEntity enchantEntity = HeroEnchantExcelManager.Instance.GetDataByID(heroId.ToString() + "_" + enchantId.ToString());
        foreach (KeyValuePair<AttributeType, float> item in enchantEntity.enchantAttribute)
        {
            GameObject attributeUnit = UI_PrefabLoader.Load(PrefabName.EnchantAttribute, attributeArea, this.GetType());
            attributeList.Add(item.Key, attributeUnit);
            attributeUnit.GetComponent<EnchantAttribute>().init(heroId, enchantId, item.Key, item.Value);
        }
        // Only the first entry of each of boostList and materialList is displayed, and either list
        // must hold at least one entry.
        boostItemIcon.sprite = ImageLoader.LoadItemPic(DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(enchantEntity.boostList[0].itemId).itemPic);
        boostItemQuantity.text = enchantEntity.boostList[0].quantity.ToString();
        resourceItemIcon.sprite = ImageLoader.LoadItemPic(DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(enchantEntity.materialList[0].itemId).itemPic);
        resourceItemQuantity.text = enchantEntity.materialList[0].quantity.ToString();
        // The enchant button becomes usable only after every row and cost has been filled in.
        enchantButton.SetActive(true);
    }

    private void resetDictionary()
    {
        foreach (KeyValuePair<AttributeType, GameObject> item in attributeList)
        {
            GameObject.Destroy(item.Value);
        }
        attributeList.Clear();
}


    public void onClickEnchant()
    {
        // The result comes back asynchronously through enchantResponse.
        HeroEnchant_ClientRequest request = new HeroEnchant_ClientRequest(currentHero.heroId, currentEnchantId, isBoost, enchantResponse);
        request.DoGOp_SendRequest();
    }
    /// <summary>
    /// On success the enchant button gives way to the confirm button, so the player must keep or
    /// discard the roll before rolling again.
    /// </summary>
    public void enchantResponse(HeroEnchantResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            enchantButton.SetActive(false);
            confirmButton.SetActive(true);
            foreach (KeyValuePair<AttributeType, float> item in response.addValue)
            {
                // A rolled attribute that has no row, or no entry in the cached enchant data, is
                // skipped instead of added.
                if (attributeList.ContainsKey(item.Key))
                {
                    attributeList[item.Key].GetComponent<EnchantAttribute>().setAddValue(item.Value);
                }
                if (DataManager.Instance.GetPlayerData.heroDictionary[currentHero.heroId].enchantDic[currentEnchantId].attributeDic.ContainsKey(item.Key))
                {
                    DataManager.Instance.GetPlayerData.heroDictionary[currentHero.heroId].enchantDic[currentEnchantId].attributeDic[item.Key].addValue = item.Value;
                }
            }
            // Each returned item replaces the cached entry with the same itemId, so the server's
            // counts overwrite the local ones.
            for (int i = 0; i < response.returnItems.Count; i++)
            {
                DataManager.Instance.GetPlayerData.itemDictionary[response.returnItems[i].itemId] = response.returnItems[i];
            }
            UI_EnchantPanel.Instance.effectUnit.SetActive(true);
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result);
        }
    }

    public void onClickConfirm()
    {
        // The same request type serves both keeping and discarding, and the boolean picks which
        // one.
        HeroConfirmEnchant_ClientRequest request = new HeroConfirmEnchant_ClientRequest(currentHero.heroId, currentEnchantId, true, onConfirmResponse);
        request.DoGOp_SendRequest();
    }
    public void onClickDiscard()
    {
        HeroConfirmEnchant_ClientRequest request = new HeroConfirmEnchant_ClientRequest(currentHero.heroId, currentEnchantId, false, onConfirmCancel);
        request.DoGOp_SendRequest();
    }

    public void onConfirmCancel(ConfirmEnchantResponse response)
    {
        // A discard re-runs init, which removes the rolled values from the rows and brings back
        // the enchant button.
        init(currentHero.heroId, currentEnchantId);
    }
    public void onConfirmResponse(ConfirmEnchantResponse response)
    {
        // The result alert is shown whether or not the confirm succeeded, and then the area and
        // the enchant panel are rebuilt.
        TextAlertSystem.Instance.Show(response.result);
        init(currentHero.heroId, currentEnchantId);
        UI_EnchantPanel.Instance.refreshData();
    }

    /// <summary>
    /// Flips the flag that the next onClickEnchant sends.
    /// </summary>
    public void onClickBoostBox()
    {
        if (isBoost)
        {
            isBoost = false;
        }
        else
        {
            isBoost = true;
        }
        checkBoost();
    }

    /// <summary>
    /// A ticked box uses the normal material and an unticked box uses the greyscale material.
    /// </summary>
    public void checkBoost()
    {
        if (isBoost)
        {
            UI_Utility.ChangeImageMaterial(boostCheck, MaterialName.GreyScaleMat_Normal);
        }
        else
        {
            UI_Utility.ChangeImageMaterial(boostCheck, MaterialName.GreyScaleMat_GreyScale);
        }
    }
}

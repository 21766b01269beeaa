/*
 * Buys an item from a guild merchant and reports a successful purchase to Google Analytics. A
 * local check runs against the player data, and the buy request is sent only if that check passes.
 * The reporting builds a dimension dictionary for gained items and a copy for the spent price, and
 * logs one event for each. It then logs one extra event for each gained hero or hero soul gem. The
 * merchant's type picks between the guild shop and donation paths throughout.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class BuyGuildMerchant_CR : ClientRequestBaseClass<BuyGuildMerchantResponse>
{
    string merchantId;
    int shopLevel;
    Action<BuyGuildMerchantResponse> callback;

    public BuyGuildMerchantGOP gop;

    public BuyGuildMerchant_CR(string merchantId, int shopLevel, Action<BuyGuildMerchantResponse> callback = null)
    {
        this.merchantId = merchantId;
        this.shopLevel = shopLevel;
        this.callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        // The local check is kept in the public gop field and stays readable after this call.
        gop = new BuyGuildMerchantGOP(merchantId, shopLevel);
        gop.execute(DataManager.Instance.GetPlayerData);
        if (gop.result.IsGeneralSuccsess())
        {
            BuyGuildMerchantRequest req = new BuyGuildMerchantRequest(merchantId);
            // The request is sent with a fresh empty action list and false as the third argument,
            // unlike the other requests here, which pass true.
            base.sendRequest(req, new List<Action>(), false, callback);
        }
        else
        {
            // A failed local check only shows its result through the text alert, and nothing is
            // sent.
            TextAlertSystem.Instance.Show(gop.result, 1.5f);
        }
    }

    protected override void receiveServerResponseCallBack(BuyGuildMerchantResponse response)
    {
        // The base handling runs before the result is checked, so it sees failed responses too. On
        // failure the error handler is called afterwards.
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            // Dictionary.Add throws on a duplicate key, so the dictionary returned here must not
            // already contain Path or GainOrDelete.
            Dictionary<DimensionName, string> dimDic = DataManager.Instance.GetDimensionDic();
            if (response.merchant.excelEntity.merchantType == GuildMerchantType.guildShop)
            {
                dimDic.Add(DimensionName.Path, PathName.Shop_Guild.ToString());
            }
            else
            {
                dimDic.Add(DimensionName.Path, PathName.GuildDonate.ToString());
            }

            // The copy is taken before GainOrDelete is added, so the gain and delete dictionaries
            // differ only in that entry.
            Dictionary<DimensionName, string> dimDicByItemId = new Dictionary<DimensionName, string>(dimDic);
            dimDic.Add(DimensionName.GainOrDelete, "Gain");
            dimDicByItemId.Add(DimensionName.GainOrDelete, "Delete");

            List<ItemDBEntity> gainItemList = response.merchant.excelEntity.itemList;
            Dictionary<MetricName, string> gainMetricDic = Utility.GetMetricDicByItemList(gainItemList, true);

            // The price is a single item, so it is wrapped in a one-element list to reuse the same
            // metric builder.
            List<ItemDBEntity> useItemList = new List<ItemDBEntity>();
            useItemList.Add(response.merchant.excelEntity.itemPrice);
            Dictionary<MetricName, string> deleteMetricDic = Utility.GetMetricDicByItemList(useItemList, false);

            if (response.merchant.excelEntity.merchantType == GuildMerchantType.guildShop)
            {
                // The gain event carries the value 0, while the spend event carries the price
                // quantity. For a price of 200 of some item, the second event's value is 200.
                GoogleAnalyticsV4.instance.LogEvent(PathName.ShopBuy.ToString(), "GuildShop", "MerchantId:" + response.merchant.merchantId, 0, dimDic, gainMetricDic);
                GoogleAnalyticsV4.instance.LogEvent(PathName.ShopBuy.ToString(), "GuildShop", "ItemId:" + response.merchant.excelEntity.itemPrice.itemId, response.merchant.excelEntity.itemPrice.quantity, dimDicByItemId, deleteMetricDic);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent(PathName.GuildDonate.ToString(), response.merchant.excelEntity.merchantType.ToString(), "MerchantId:" + response.merchant.merchantId, 0, dimDic, gainMetricDic);
                GoogleAnalyticsV4.instance.LogEvent(PathName.GuildDonate.ToString(), response.merchant.excelEntity.merchantType.ToString(), "ItemId:" + response.merchant.excelEntity.itemPrice.itemId, response.merchant.excelEntity.itemPrice.quantity, dimDicByItemId, deleteMetricDic);
            }

            // Only FullHero and HeroSoulGem items get an extra event. Other item types are
            // reported only by the merchant-level events above.
            foreach (var item in gainItemList)
            {
                if (item.excelData.itemType == ItemType.FullHero)
                {
                    // Each extra event copies the gain dimensions, so it keeps Path and Gain and
                    // adds the class type.
                    Dictionary<DimensionName, string> subDimDic = new Dictionary<DimensionName, string>(dimDic);
                    // The hero id comes from the item's ItemHero attribute. It is used to look up
                    // the hero's starting star, whose summon price becomes the metric.
                    int targetHeroId = item.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    subDimDic.Add(DimensionName.ClassType, (targetHeroId).ToString());
                    Dictionary<MetricName, string> metricDic = new Dictionary<MetricName, string>();
                    var data = HeroExcelManager.Instance.GetDataByID(targetHeroId);
                    var star = HeroStarPriceExcelManager.Instance.GetDataByID(data.startingStar);
                    metricDic.Add(MetricName.SummonGemCost, star.summonPrice.ToString());
                    if (response.merchant.excelEntity.merchantType == GuildMerchantType.guildShop)
                    {
                        GoogleAnalyticsV4.instance.LogEvent(PathName.ShopBuy.ToString(), "GuildShop", "MerchantId:" + response.merchant.merchantId, 0, subDimDic, metricDic);
                    }
                    else
                    {
                        GoogleAnalyticsV4.instance.LogEvent(PathName.GuildDonate.ToString(), response.merchant.excelEntity.merchantType.ToString(), "MerchantId:" + response.merchant.merchantId, 0, subDimDic, metricDic);
                    }
                }
                else if (item.excelData.itemType == ItemType.HeroSoulGem)
                {
                    Dictionary<DimensionName, string> subDimDic = new Dictionary<DimensionName, string>(dimDic);
                    subDimDic.Add(DimensionName.ClassType, item.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue.ToString());
                    Dictionary<MetricName, string> metricDic = new Dictionary<MetricName, string>();
                    // For soul gems the metric is the item quantity itself, not a looked-up price.
                    metricDic.Add(MetricName.SummonGemCost, item.quantity.ToString());
                    if (response.merchant.excelEntity.merchantType == GuildMerchantType.guildShop)
                    {
                        GoogleAnalyticsV4.instance.LogEvent(PathName.ShopBuy.ToString(), "GuildShop", "MerchantId:" + response.merchant.merchantId, 0, subDimDic, metricDic);
                    }
                    else
                    {
                        GoogleAnalyticsV4.instance.LogEvent(PathName.GuildDonate.ToString(), response.merchant.excelEntity.merchantType.ToString(), "MerchantId:" + response.merchant.merchantId, 0, subDimDic, metricDic);
                    }
                }
            }
        }
        else
        {
            // handleResponseError is called after the base handling has already run on this failed
            // response.
            handleResponseError();
            return;
        }
    }
}

/*
 * Applies one or more items to a hero. Each item runs through a local game operation against the
 * cached player data, and the items that pass are collected. Analytics events are then logged, and
 * the collected items are sent to the server in one request. Processing stops at the first failing
 * item, but the items before it are still sent.
 */
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class ConsumeItemsToHero_ClientRequest : ClientRequestBaseClass<ConsumeItemsToHeroResponse>
{
    public ConsumeItemToHeroGOP gop;
    /// <summary>
    /// Items the caller asked to use; set by either constructor and not changed afterwards.
    /// </summary>
    private List<ItemDBEntity> m_usingItemList = new List<ItemDBEntity>();
    /// <summary>
    /// Items whose local operation succeeded; filled by DoGOP_AndSendRequest and emptied again by
    /// SendRequest once they are packed into a request.
    /// </summary>
    private List<ItemDBEntity> m_usedItemList = new List<ItemDBEntity>();

    public ConsumeItemsToHero_ClientRequest(ItemDBEntity _usingItem)
    {
        m_usingItemList = new List<ItemDBEntity>();
        m_usingItemList.Add(_usingItem);
    }

    public ConsumeItemsToHero_ClientRequest(List<ItemDBEntity> _usingItemList)
    {
        m_usingItemList = _usingItemList;
    }

    /// <summary>
    /// Returns true only when every item passed locally and a request was sent. Example: with items
    /// A, B, C where B fails, A is sent, C is never tried and the result is false. If A fails,
    /// nothing is sent and the result is false.
    /// </summary>
    public bool DoGOP_AndSendRequest(HeroDBEntity hero)
    {
        if (hero == null)
            return false;

        if (m_usingItemList.Count == 0)
            return false;

        //USE GOP
        PlayerData response = DataManager.Instance.GetPlayerData;
        bool isBreak = false;
        m_usedItemList = new List<ItemDBEntity>();

        // Level captured before any item is applied, so the level gain can be measured afterwards.
        int tempHeroLevel = hero.levelData.level;
        foreach (var usingItem in m_usingItemList)
        {
            gop = new ConsumeItemToHeroGOP(hero.heroId,usingItem.itemId,usingItem.quantity);
            gop.execute(response);

            if (!gop.result.IsGeneralSuccsess())
            {
                showGOP_result(gop);
                isBreak = true;
                break;
            }
            m_usedItemList.Add(usingItem);
        }
        // The loop runs at least once because the list is non-empty, so gop holds the last
        // executed operation. It succeeded only if no item broke the loop, so analytics are logged
        // only when all items passed.
        if(gop.result.IsGeneralSuccsess())
        {
            var dimensionDic = DataManager.Instance.GetDimensionDic();
            var metricDic = new Dictionary<MetricName, string>();
            dimensionDic.Add(DimensionName.OBJECT, "Hero");
            dimensionDic.Add(DimensionName.ACTION_ID, hero.heroId.ToString());
            dimensionDic.Add(DimensionName.CHANGE_SOURCE, "ConsumeItemsToHeroOperation");
           
            //Level
            int heroLevel = hero.levelData.level;
            // Example: level 10 before and 12 after logs a level-up event with value 2.
            if(heroLevel != tempHeroLevel)
            {
                // A copy is made so the Gain change type is not added to dimensionDic, which gets
                // its own Delete change type below.
                var dimension = new Dictionary<DimensionName, string>(dimensionDic);
                dimension.Add(DimensionName.CHANGE_TYPE,"Gain");
                var metric = new Dictionary<MetricName, string>();
                metric.Add(MetricName.VALUE, (heroLevel-tempHeroLevel).ToString());
                GoogleAnalyticsV4.instance.LogEvent("Hero", "LevelUp", "HeroId:" + hero.heroId, heroLevel - tempHeroLevel, dimension, metric);
            }
            //Exp
            dimensionDic.Add(DimensionName.CHANGE_TYPE, "Delete");
            // Reports the experience from the last executed operation as a negative number, e.g.
            // 300 is sent as -300.
            metricDic.Add(MetricName.GA_1, (-1*gop.gainExpGOP.exp).ToString());
            GoogleAnalyticsV4.instance.LogEvent("UseItem", "ToHero", "HeroId:" + hero.heroId, heroLevel - tempHeroLevel, dimensionDic, metricDic);
            
        }
        if (m_usedItemList.Count == 0)
            return false;

        SendRequest(hero);
        return !isBreak;
    }

    public void SendRequest(HeroDBEntity hero)
    {
        Dictionary<ItemDBEntity, int> m_itemHeroDic = new Dictionary<ItemDBEntity, int>();
        foreach (var item in m_usedItemList)
        {
            // Each used item is copied into a new entity with its id, its quantity and 0 as the
            // third constructor argument, and mapped to the hero id.
            ItemDBEntity newEntry = new ItemDBEntity(item.itemId, item.quantity, 0);
            m_itemHeroDic.Add(newEntry, hero.heroId);
        }
        // Cleared so that a later call cannot resend the same items.
        m_usedItemList = new List<ItemDBEntity>();

        ConsumeItemsToHeroRequest request = new ConsumeItemsToHeroRequest(m_itemHeroDic);
        sendRequest(request, null, false, null);
    }

    protected override void receiveServerResponseCallBack(ConsumeItemsToHeroResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            handleResponseError();
        }
    }
}

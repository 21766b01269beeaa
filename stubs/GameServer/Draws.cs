// Stand-in for what the game's server yields at a draw and at an exception exchange (not rebuilt):
// one row of the pool for each draw, picked by the game's own GachaEntryPool.getRandomItem, which
// weights each row by its chance column (GachaMatchExcelEntity's chance for a nested pool,
// GachaItemExcelEntity's itemChance for an item), and the items that an exchange's rows name. A hero
// is drawn as its FullHero item, as the tables name it. A draw's answer carries its price as the
// client shows it (the row's gachaPrice, or alternativePrice where the request pays that; none for a
// draw that the request marks free), which the client takes; the wheel's counters and the records
// stay as the generic rule leaves them (none): the server's checks and records are not rebuilt.
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

namespace GameServer
{
    public partial class LoopbackGameServer
    {
        /// <summary>
        /// BuyGacha: for each of the gacha's gachaTimes draws, one row of its pool
        /// (normalGachaPoolId's match rows and the GachaItemExcelEntity rows they list), in getItems
        /// as the row's item and quantity (times the multipliers of the pools it came through); in
        /// costItem the draw's price, unless the request marks it free (BuyGachaAllowType.IsFree).
        /// </summary>
        void Yield(BuyGachaRequest request, BuyGachaResponse response, PlayerData playerData)
        {
            GachaExcelEntity gacha = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(request.gachaId);
            if (gacha != null && request.allowType != BuyGachaAllowType.IsFree)
            {
                response.costItem = request.isUsingAlternativePrice ? gacha.alternativePrice : gacha.gachaPrice;
            }
            for (int i = 0; gacha != null && i < gacha.gachaTimes; i++)
            {
                GachaItemExcelEntity row = gacha.normalGachaPool.getRandomItem(playerData);
                if (row != null)
                {
                    response.getItems.Add(row.itemDBEntity);
                }
            }
        }

        /// <summary>
        /// BuyOneRoulette: one slot of the wheel's pool (roulettePoolId's nested pools), and one row of
        /// that slot: gainitem the row's item and quantity, matchPoolId the slot's pool id (the slot
        /// that the wheel turns to).
        /// </summary>
        void Yield(BuyOneRouletteRequest request, BuyOneRouletteResponse response, PlayerData playerData)
        {
            RouletteExcelEntity wheel = DataWithIDManager<RouletteExcelEntity, string>.Instance.GetDataByID(request.routeletteId);
            GachaItemExcelEntity row = wheel == null ? null : wheel.roulettePool.getRandomItem(playerData);
            if (row != null)
            {
                response.gainitem = row.itemDBEntity;
                response.matchPoolId = wheel.roulettePool.previousIdsFromRandomItem;
            }
        }

        /// <summary>
        /// BuyExceptionExchange: what the exchange gives, by its first ExceptionExchangeSubExcelEntity
        /// row whose condition the player's record meets: the items that the row's exchange rules
        /// name, each of a quantity between the rule's bounds (the game's own getItemEntries and
        /// getItem), for the row's price.
        /// </summary>
        void Yield(BuyExceptionExchangeRequest request, BuyExceptionExchangeResponse response, PlayerData playerData)
        {
            ExceptionExchangeSubExcelEntity offer = ExceptionExchangeSubExcelManager.Instance.getAllByMainId(request.mainId).FirstOrDefault(sub => sub.isMatchCondiction(playerData));
            if (offer != null)
            {
                response.gainItems = offer.getItemEntries().ConvertAll(entry => entry.getItem());
                response.deleteItem = offer.price;
            }
        }
    }
}

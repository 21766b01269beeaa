// Stand-in for the game's server (not rebuilt), its part in what some actions yield: after the
// generic rule (LoopbackGameServer.Respond) has filled the answer, each Yield below puts in it what
// the action gives as the tables or the player's record name it, in the fields that the client's
// handler reads. No game rule is applied and the player's record is not changed:
//   OpenFarQuestChest: the items of the chest at that place (NewPlayer.csv's "farquest" row).
//   XOpBuyGift:        the GiftExcelEntity row's price taken and items given, and the player's
//                      purchase of it counted once.
//   ChangeNickName:    the name and the count that the request carries, under the answer's names.
//   GetLegacyCode:     a code made for the member at its first request, kept for it while the
//                      server runs (the same code when asked again).
//   SweepCampaign:     for each run of the sweep, the stage's drops (its realDropItems groups, rolled
//                      by the table's own getRandomDropItems).
// The sweep tickets that a sweep spends are NewPlayer.csv's "item" row of ITEM_SWEEP_TICKET_ID.
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

namespace GameServer
{
    public partial class LoopbackGameServer
    {
        /// <summary>The legacy code made for each member (by member key), under m_lock.</summary>
        readonly Dictionary<int, string> legacyCodes = new Dictionary<int, string>();

        /// <summary>The chest at the request's place on the record's far-quest map gives its items.</summary>
        void Yield(OpenFarQuestChestRequest request, OpenFarQuestChestResponse response, PlayerData playerData)
        {
            FarQuestChestDBEntity chest;
            if (playerData.farQuestChestTable.TryGetValue(request.farQuestChestProgress, out chest))
            {
                response.itemList = chest.chestItemList;
            }
        }

        /// <summary>
        /// The gift row (the request's giftId is its GiftExcelEntity id) takes its item price and gives
        /// its items; the player's record of it comes back counted once more than the record holds.
        /// </summary>
        void Yield(XOpBuyGiftRequest request, XOpBuyGiftResponse response, PlayerData playerData)
        {
            GiftExcelEntity gift = GiftExcelManager.Instance.GetDataByID(request.giftId);
            if (gift == null)
            {
                return;
            }
            response.removeItem = gift.itemPrice;
            response.gainItems = gift.gainItemList;
            XOperation_Gift_PersonalRecord held;
            playerData.personalGiftRecordTable.TryGetValue(gift.id, out held);
            response.personalRecord = new XOperation_Gift_PersonalRecord { giftId = gift.id, playerKey = playerData.playerDBEntity.playerKey,
                count = held == null ? 0 : held.count, totalCount = held == null ? 0 : held.totalCount, prevUpdateTime = DateTime.Now };
            response.personalRecord.addCount(1);
        }

        /// <summary>The new name and count that the request carries (nickname, changeNewNicknameCount).</summary>
        void Yield(ChangeNickNameRequest request, ChangeNickNameResponse response, PlayerData playerData)
        {
            response.newNickName = request.nickname;
            response.count = request.changeNewNicknameCount;
        }

        /// <summary>The member's legacy code, made at its first request and kept for that member.</summary>
        void Yield(GetLegacyCodeRequest request, GetLegacyCodeResponse response, PlayerData playerData)
        {
            string code;
            if (!legacyCodes.TryGetValue(playerData.playerDBEntity.memberKey, out code))
            {
                code = Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
                legacyCodes[playerData.playerDBEntity.memberKey] = code;
            }
            response.legacyCode = code;
        }

        /// <summary>Each run of the sweep drops what the stage's drop groups roll.</summary>
        void Yield(SweepCampaignRequest request, SweepCampaignResponse response, PlayerData playerData)
        {
            CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(request.id);
            if (stage == null)
            {
                return;
            }
            for (int i = 0; i < request.sweepCount; i++)
            {
                response.realItems.Add(new DropAndSweepItemList { dropItemList = stage.getRandomDropItems() });
            }
        }
    }
}

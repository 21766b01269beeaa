/*
 * Builds a protobuf-serializable snapshot of operation configuration for one server.
 * getAllByInclude reads the singleton managers in two passes. The first pass collects operations
 * whose status at the local current time is Working or Display, together with the base records of
 * sub-operations attached to PackageMissionMain operations. The second pass takes each resulting
 * operation key and copies the matching rows from the ratio, exchange, daily, mission, payment,
 * campaign, gacha, gift, leaderboard, item-drop, accumulated-payment and rival managers into the
 * typed lists. getAllByNotIgnore turns an ignore set into an include set and delegates, and the
 * gift server-record table is filled only through setServerRecord.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using Dorvimex.Game.XOperation;
using ProtoBuf;

namespace Dorvimex.Game.XData
{
    /// <summary>
    /// 創個坑讓我塞東西
    /// </summary>
    [ProtoContract]
    public class XWholeDatas
    {
        /// <summary>
        /// Sections requested for this snapshot, serialized with the data; null means no filter was
        /// given. It is set by getAllByInclude and holds the set built by getAllByNotIgnore when
        /// that method is the caller.
        /// </summary>
        [ProtoMember(10)]
        public HashSet<PlayerDataType> includeTypes;

		/// <summary>
		/// getAllByInclude replaces this list outright, while every other list below is only
		/// appended to, so a second call on the same instance adds their entries again.
		/// </summary>
		[ProtoMember(40)]
		public List<Game.XOperation.XOperationBase> xOperationBaseList = new List<Game.XOperation.XOperationBase>();

		[ProtoMember(50)]
		public List<Game.XOperation.XOperation_Ratio> xOprationRatioList = new List<XOperation.XOperation_Ratio>();

		[ProtoMember(60)]
		public List<Game.XOperation.XOperation_ItemDrop> xOperationItemDropList = new List<Game.XOperation.XOperation_ItemDrop>();

		[ProtoMember(70)]
		public List<Game.XOperation.XOperation_Exchange> xOperationExchangeList = new List<Game.XOperation.XOperation_Exchange>();

		[ProtoMember(80)]
		public List<XAnnouncement> aAnnouncementList = new List<Game.XOperation.XAnnouncement>();

		[ProtoMember(90)]
		public List<XOperation.XOperation_Daily> xOperationDailyList = new List<Game.XOperation.XOperation_Daily>();

		[ProtoMember(100)]
		public List<XOperation.XOperation_Mission> xOperationMissionList = new List<Game.XOperation.XOperation_Mission>();

		[ProtoMember(110)]
		public List<XOperation.XOperation_Payment> xOperationPaymentList = new List<Game.XOperation.XOperation_Payment>();

		[ProtoMember(120)]
		public List<Game.XOperation.XOperation_Campaign> xOperationCampaignList = new List<XOperation.XOperation_Campaign>();

		[ProtoMember(130)]
		public List<Game.XOperation.XOperation_Gacha> xOperationGachaList = new List<XOperation.XOperation_Gacha>();

		[ProtoMember(140)]
		public List<Game.XOperation.XOperation_Gift> xOperationGiftList = new List<XOperation.XOperation_Gift>();

		/// <summary>
		/// getAllByInclude never touches this table; besides the initializer it is assigned only by
		/// setServerRecord.
		/// </summary>
		[ProtoMember(150)]
		public Dictionary<int,Entity.XOperation_Gift_ServerRecord> serverGiftRecordTable = new Dictionary<int, XOperation_Gift_ServerRecord>();

		[ProtoMember(160)]
		public List<Game.XOperation.XOperation_LeaderBoard> xOperationLeaderboardList = new List<XOperation.XOperation_LeaderBoard>();

		[ProtoMember(170)]
		public List<Game.XOperation.XOperation_AccumPayment> xOperationAccumPaymentList = new List<XOperation.XOperation_AccumPayment>();

		[ProtoMember(180)]
		public List<Game.XOperation.XOperation_Sub> xOperationSubList = new List<XOperation.XOperation_Sub>();

		[ProtoMember(190)]
		public List<Game.XOperation.XOperation_RivalSeason> xOperationRivalSeasonList = new List<XOperation.XOperation_RivalSeason>();

		[ProtoMember(200)]
		public List<Game.XOperation.XOperation_RivalRound> xOperationRivalRoundList = new List<XOperation.XOperation_RivalRound>();


		public void setServerRecord(Dictionary<int,Entity.XOperation_Gift_ServerRecord> serverGiftRecordTable)
		{
			// The caller's dictionary object itself is stored, so later changes to it are visible
			// here until the snapshot is serialized.
			this.serverGiftRecordTable = serverGiftRecordTable;
		}
			
        /// <summary>
        /// Fills the lists for serverId. A null includeTypes runs both blocks below; otherwise only
        /// XO_OperationBase and XAnnoucement in the set are checked, and any other member has no
        /// effect here.
        /// </summary>
        public void getAllByInclude(int serverId, HashSet<PlayerDataType> includeTypes = null)
        {
            this.includeTypes = includeTypes;

            if (includeTypes == null || includeTypes.Contains(PlayerDataType.XO_OperationBase))
            {
                //Find all explanation key
                Dictionary<int, Dorvimex.Game.XOperation.XOperationBase> explanationKeyTable = new Dictionary<int, Game.XOperation.XOperationBase>();

                //do it first important!!! to save xoperationbase as operation excpet the sub.
                var allOperations = Dorvimex.Game.XOperation.XOperationBaseManager.Instance.getAllWithStatus(DateTime.Now,
                    new HashSet<XOperationStatus>()
                    {
                        XOperationStatus.Working,
						XOperationStatus.Display
                    }, serverId);

                // Keeps each operation once by key, with the first seen winning. This loop must
                // finish before the collection loop, because the table's values become the keys
                // that every related lookup uses.
                foreach (var sub in allOperations)
                {
                    if (!explanationKeyTable.ContainsKey(sub.key))
                    {
                        explanationKeyTable.Add(sub.key, sub);
                    }
                    //暫時由主活動輸出子活動，因為主活動受到伺服器活動日程影響
                    if (sub.opeationType == XOpeartionType.PackageMissionMain)
                    {
                        // The base record that each sub-operation package points to through
                        // subXOPKey is added to the table, so its related rows are collected below
                        // even when getAllWithStatus did not return it. For example, main key 5
                        // with packages pointing at 12 and 13 yields table keys 5, 12 and 13.
                        if (Dorvimex.Game.XOperation.XOperation_SubManager.Instance.byOperationTable.ContainsKey(sub.key))
                        {
                            foreach (var subOpearationPackage in Dorvimex.Game.XOperation.XOperation_SubManager.Instance.byOperationTable[sub.key].Values)
                            {
                                xOperationSubList.Add(subOpearationPackage);
                                var data =
                                    Dorvimex.Game.XOperation.XOperationBaseManager.Instance.GetDataByID(
                                        subOpearationPackage.subXOPKey);
                                // A package whose base record is missing stays in
                                // xOperationSubList; only the base is skipped.
                                if (data != null && !explanationKeyTable.ContainsKey(data.key))
                                {
                                    explanationKeyTable.Add(data.key, data);
                                }
                            }
                        }
                    }

                }

                // Rebuilt from the table, so it holds no duplicate keys.
                xOperationBaseList = explanationKeyTable.Values.ToList();
                foreach (var explanation in xOperationBaseList)
                {

                    // Ratio rows use the operation's key as their own ID and are looked up only
                    // for IncreaseRatio operations.
                    if (explanation.opeationType == XOpeartionType.IncreaseRatio)
                    {

                        XOperation_Ratio xOpRatio = DataWithIDManager<Game.XOperation.XOperation_Ratio, int>.Instance.GetDataByID(explanation.key);
                        if (xOpRatio != null)
                        {
                            xOprationRatioList.Add(xOpRatio);
                        }

                    }
                    // The exchange, gacha, gift and rival-round indexes map an operation key to a
                    // keyed dictionary whose Values are enumerated. The daily, mission and payment
                    // loops enumerate key/value pairs and take each Value.
                    if (Game.XOperation.XOperation_ExchangeManager.Instance.byOperationTable.ContainsKey(explanation.key))
                    {
                        foreach (var xOpExchange in Game.XOperation.XOperation_ExchangeManager.Instance.byOperationTable[explanation.key].Values)
                        {

                            xOperationExchangeList.Add(xOpExchange);
                        }
                    }
                    if (Game.XOperation.XOperation_DailyManager.Instance.byOperationTable.ContainsKey(explanation.key))
                    {
                        foreach (var xOpDaily in Game.XOperation.XOperation_DailyManager.Instance.byOperationTable[explanation.key])
                        {
                            xOperationDailyList.Add(xOpDaily.Value);
                        }
                    }
                    if (Game.XOperation.XOperation_MissionManager.Instance.byOperationTable.ContainsKey(explanation.key))
                    {
                        foreach (var xOpMission in Game.XOperation.XOperation_MissionManager.Instance.byOperationTable[explanation.key])
                        {
                            xOperationMissionList.Add(xOpMission.Value);
                        }
                    }
                    if (Game.XOperation.XOperation_PaymentManager.Instance.byOperationTable.ContainsKey(explanation.key))
                    {
                        foreach (var xOpPayment in Game.XOperation.XOperation_PaymentManager.Instance.byOperationTable[explanation.key])
                        {
                            xOperationPaymentList.Add(xOpPayment.Value);
                        }
                    }
                    // Campaigns have no per-operation index, so every campaign is scanned once for
                    // each operation and matched on xOp_key.
                    foreach (var xOpCampaign in DataWithIDManager<Game.XOperation.XOperation_Campaign, int>.Instance.GetList)
                    {
                        if (xOpCampaign.xOp_key == explanation.key)
                        {
                            xOperationCampaignList.Add(xOpCampaign);
                        }
                    }
                    if (Game.XOperation.XOperation_GachaManager.Instance.byOperationTable.ContainsKey(explanation.key))
                    {
                        foreach (var xOpGacha in Game.XOperation.XOperation_GachaManager.Instance.byOperationTable[explanation.key].Values)
                        {
                            xOperationGachaList.Add(xOpGacha);
                        }
                    }
                    if (Game.XOperation.XOperation_GiftManager.Instance.byOperationTable.ContainsKey(explanation.key))
                    {
                        foreach (var xOpGift in Game.XOperation.XOperation_GiftManager.Instance.byOperationTable[explanation.key].Values)
                        {
                            xOperationGiftList.Add(xOpGift);
                        }
                    }
                    // The leaderboard index holds one entry per operation key, not a collection.
                    if (Game.XOperation.XOperation_LeaderBoardManager.Instance.byOperationTable.ContainsKey(explanation.key))
                    {
                        // Only this key's leaderboard entry is added.
                        xOperationLeaderboardList.Add(Game.XOperation.XOperation_LeaderBoardManager.Instance.byOperationTable[explanation.key]);
                    }
                    if (XOperation_ItemDropManager.Instance.byOperationTable.ContainsKey(explanation.key))
                    {
                        foreach (var xOpItemDrop in XOperation_ItemDropManager.Instance.byOperationTable[explanation.key])
                        {
                            xOperationItemDropList.Add(xOpItemDrop);
                        }
                    }
                    // The added row comes from the operation's own accumPaymentData property. The
                    // manager index serves only as a presence check, and a null property adds
                    // nothing.
                    if (XOperation_AccumPaymentManager.Instance.byOperationTable.ContainsKey(explanation.key))
                    {
                        if (explanation.accumPaymentData != null)
                        {
                            xOperationAccumPaymentList.Add(explanation.accumPaymentData);
                        }


                    }

                    // A season is added only when the manager knows the key and the operation's
                    // rivalSeasonData is non-null.
                    if (XOperation_RivalSeasonManager.Instance.byOperationTable.ContainsKey(explanation.key))
                    {
                        if (explanation.rivalSeasonData != null)
                        {
                            xOperationRivalSeasonList.Add(explanation.rivalSeasonData);

                            // Rounds are looked up by the season's own key, not by the operation
                            // key.
                            if (XOperation_RivalRoundManager.Instance.byOperationTable.ContainsKey(explanation.rivalSeasonData.key))
                            {
                                foreach (var xOpRivalRound in XOperation_RivalRoundManager.Instance.byOperationTable[explanation.rivalSeasonData.key].Values)
                                {
                                    xOperationRivalRoundList.Add(xOpRivalRound);
                                }
                            }


                        }


                    }
                }
            }

            // Announcements are chosen independently of the operation block: only those whose
            // schedule reports Display at the current local time are kept, and disabled ones
            // report NotEnable and are left out.
            if (includeTypes == null || includeTypes.Contains(PlayerDataType.XAnnoucement))
            {
                foreach (var xOpAnnoucement in Dorvimex.Core.Data.DataWithIDManager<Dorvimex.Game.XOperation.XAnnouncement, int>.Instance.GetList)
                {
                    if (xOpAnnoucement.getOperationStatus(DateTime.Now) == XOperationStatus.Display)
                    {
                        aAnnouncementList.Add(xOpAnnoucement);
                    }
                }
            }
        }

        /// <summary>
        /// Turns an exclusion set into the include set used by getAllByInclude. For example,
        /// ignoring only XAnnoucement yields every other enum value, so the operation block runs
        /// and the announcement block does not. An empty ignore set yields every value, which
        /// collects the same sections as null but stores a full set in includeTypes instead of
        /// null.
        /// </summary>
        public void getAllByNotIgnore(int serverId, HashSet<PlayerDataType> ignoreTypes = null)
        {
            if (ignoreTypes == null)
            {
                getAllByInclude(serverId, null);
            }
            else
            {
                HashSet<PlayerDataType> includetTypes = new HashSet<PlayerDataType>();
                foreach (PlayerDataType pdType in System.Enum.GetValues(typeof(PlayerDataType)))
                {
                    if (ignoreTypes.Contains(pdType) == false)
                    {
                        includetTypes.Add(pdType);
                    }
                }
                getAllByInclude(serverId, includetTypes);
            }

        }
    }
}

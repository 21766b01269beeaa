/*
 * Represents one operation row and decides its state at a given time, with or without a player.
 * Raw string columns are parsed into cached lists and judgers the first time they are read: server
 * keys, the two constraint id lists, and the two time-judger strings. resetAll drops the
 * constraint and judger caches so they are parsed again. getOperationStatus checks isEnable first,
 * then player constraints, then the working and display time judgers. Each extension getter
 * fetches its data once from the matching manager's byOperationTable by this row's key, and only
 * when opeationType matches that extension.
 */
namespace Dorvimex.Game.XOperation
{
	using System;

	using System.Xml.Serialization;
	using System.Data.Entity;
	using System.Data.Entity.ModelConfiguration;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Collections.Generic;
	using System.Linq;

	using ProtoBuf;
	using Dorvimex.Core.Data;
	using Dorvimex.Core.DataStructures;
	using Dorvimex.Game.Utilities;
	using Dorvimex.Game.Entity;

	using UnityEngine;

	[Table("xo_operation_base")]
	[ProtoContract]
	public class XOperationBase : DateTimeEventDataWithID<int>
	{
		/// <summary>
		/// Cache for serverKeyList, filled on first read; resetAll does not clear it.
		/// </summary>
		private List<int> _serverKeyList;
		[NotMapped]
		private List<ConstraintExcelEntity> _constraintList;
		[NotMapped]
		private List<ConstraintExcelEntity> _displayConstraintList;
		[NotMapped]
		private DateTimeJudger _workingTimeJudger;
		[NotMapped]
		private DateTimeJudger _displayTimeJudger;
		[NotMapped]
		private XOperation_Ratio _ratioExtend;
		[NotMapped]
		private List<XOperation_ItemDrop> _itemDropExtendList;
		[NotMapped]
		private List<XOperation_Exchange> _exchangeExtendList;
		[NotMapped]
		private SortedDictionary<int, XOperation_Daily> _dailyExtendTable;
		[NotMapped]
		private List<XOperation_Mission> _missionExtendList;
		[NotMapped]
		private SortedDictionary<int, XOperation_Payment> _paymentExtendTable;
		[NotMapped]
		private XOperation_Campaign _campaignExtend;
		[NotMapped]
		private List<XOperation_Gacha> _gachaExtendList;
		[NotMapped]
		private Dictionary<int, XOperation_Gift> _giftExtendTable;
		[NotMapped]
		private XOperation_LeaderBoard _leaderBoardData;
		[NotMapped]
		private XOperation_AccumPayment _accumPaymentData;
		[NotMapped]
		private XOperation_RivalSeason _rivalSeasonData;
		[NotMapped]
		private Dictionary<int, XOperation_Sub> _subTable;

		public XOperationBase()
		{
		}

		/// <summary>
		/// ID returns key, so the base manager indexes operation rows by key.
		/// </summary>
		public override int ID
		{
			get
			{
				return key;
			}
		}

		[ProtoMember(10)]
		[Key]
		public int key { get; set; }

		[ProtoMember(12)]
		public int sequence { get; set; }

		[ProtoMember(15)]
		public string serverKeys { get; set; }

		public List<int> serverKeyList
		{
			get
			{
				if (_serverKeyList == null)
				{
					_serverKeyList = new List<int>();
					// A null or "0" value means every server: the list is filled from the
					// ServerDataExcelEntity rows loaded at the time of the first read.
					if (serverKeys == null || serverKeys == "0")
					{
						foreach (ServerDataExcelEntity server in DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetList)
						{
							_serverKeyList.Add(server.serverId);
						}
					}
					else
					{
						// Otherwise the ids are colon-separated, e.g. "3:7" gives [3, 7].
						// int.Parse throws FormatException on a part that is not a number,
						// including the empty part a trailing colon produces.
						string[] parts = serverKeys.Split(':');
						foreach (string part in parts)
						{
							int serverKey = int.Parse(part);
							_serverKeyList.Add(serverKey);
						}
					}
				}
				return _serverKeyList;
			}
		}

		[Required]
		[ProtoMember(20)]
		public XOpeartionType opeationType { get; set; }

		[StringLength(200)]
		[Required]
		[ProtoMember(30)]
		public string strName { get; set; }

		[StringLength(500)]
		[ProtoMember(40)]
		[Required]
		public string strTime { get; set; }

		[ProtoMember(50)]
		[Required]
		[StringLength(1000)]
		public string strDesc { get; set; }

		[StringLength(500)]
		[Required]
		[ProtoMember(60)]
		public string pic { get; set; }

		[StringLength(500)]
		[Required]
		[ProtoMember(65)]
		public string leftPic { get; set; }

		[StringLength(1000)]
		[ProtoMember(68)]
		public string strConstraintList { get; set; }

		[NotMapped]
		public List<ConstraintExcelEntity> constraintList
		{
			get
			{
				if (_constraintList == null)
				{
					_constraintList = new List<ConstraintExcelEntity>();
					// A null string caches an empty list, so later changes to strConstraintList
					// take effect only after resetAll.
					if (strConstraintList == null)
					{
						return _constraintList;
					}
					// Ids are colon-separated and trimmed, so "101: 102" looks up "101" and "102".
					// An id with no row, or whose constraintType is None, is dropped without
					// error.
					string[] ids = strConstraintList.Split(':');
					foreach (string id in ids)
					{
						ConstraintExcelEntity constraint = ConstraintExcelManager.Instance.GetDataByID(id.Trim());
						if (constraint == null || constraint.constraintType == ConstrinatType.None)
						{
							continue;
						}
						_constraintList.Add(constraint);
					}
				}
				return _constraintList;
			}
		}

		[StringLength(1000)]
		[ProtoMember(69)]
		public string strDisplayConstraintList { get; set; }

		[NotMapped]
		public List<ConstraintExcelEntity> displayConstraintList
		{
			get
			{
				if (_displayConstraintList == null)
				{
					// Parsed the same way as constraintList. getOperationStatus reads this list
					// only after a player has failed at least one working constraint.
					_displayConstraintList = new List<ConstraintExcelEntity>();
					if (strDisplayConstraintList == null)
					{
						return _displayConstraintList;
					}
					string[] ids = strDisplayConstraintList.Split(':');
					foreach (string id in ids)
					{
						ConstraintExcelEntity constraint = ConstraintExcelManager.Instance.GetDataByID(id.Trim());
						if (constraint == null || constraint.constraintType == ConstrinatType.None)
						{
							continue;
						}
						_displayConstraintList.Add(constraint);
					}
				}
				return _displayConstraintList;
			}
		}

		[StringLength(1000)]
		[ProtoMember(70)]
		[Required]
		public string strWorkingTimeJudger { get; set; }

		[NotMapped]
		public DateTimeJudger workingTimeJudger
		{
			get
			{
				if (_workingTimeJudger == null)
				{
					// Parsed once from strWorkingTimeJudger and parsed again only after resetAll
					// clears the cache.
					_workingTimeJudger = DateTimeJudger.convert(strWorkingTimeJudger);
				}
				return _workingTimeJudger;
			}
		}

		[StringLength(1000)]
		[ProtoMember(80)]
		[Required]
		public string strDisplayTimeJudger { get; set; }

		[NotMapped]
		public DateTimeJudger displayTimeJudger
		{
			get
			{
				if (_displayTimeJudger == null)
				{
					_displayTimeJudger = DateTimeJudger.convert(strDisplayTimeJudger);
				}
				return _displayTimeJudger;
			}
		}

		[ProtoMember(90)]
		[Required]
		public NavigationType clickAction { get; set; }

		[ProtoMember(100)]
		[Required]
		[StringLength(300)]
		public string clickActionParam { get; set; }

		[ProtoMember(110)]
		[Required]
		public bool isEnable { get; set; }

		[ProtoMember(120)]
		[Required]
		public bool isDisplayTime { get; set; }

		public XOperationStatus getOperationStatus(DateTime dt, PlayerData playerData)
		{
			// A disabled row stops here, whatever the time or player.
			if (!isEnable)
			{
				return XOperationStatus.NotEnable;
			}
			// Without a player, a row with constraints counts as Working and its time judgers are
			// never checked. getAllWithStatus always passes null, so its constrained rows take
			// this path.
			if (playerData == null && constraintList.Count > 0)
			{
				return XOperationStatus.Working;
			}
			// With a player, constraints alone decide and the time judgers are skipped. Every
			// constraint must pass, and the loop checks all of them without stopping early.
			if (playerData != null && constraintList.Count > 0)
			{
				bool isWorking = true;
				foreach (ConstraintExcelEntity constraint in constraintList)
				{
					if (!ConstraintExcelManager.Instance.isAvalible(constraint.id, playerData).IsGeneralSuccsess())
					{
						isWorking = false;
					}
				}
				if (isWorking)
				{
					return XOperationStatus.Working;
				}
				// Reached when some working constraint fails. An empty display list leaves
				// isDisplay true, so the result is Display.
				bool isDisplay = true;
				foreach (ConstraintExcelEntity constraint in displayConstraintList)
				{
					if (!ConstraintExcelManager.Instance.isAvalible(constraint.id, playerData).IsGeneralSuccsess())
					{
						isDisplay = false;
					}
				}
				if (isDisplay)
				{
					return XOperationStatus.Display;
				}
				return XOperationStatus.NotDisplay;
			}
			// A row without constraints is judged by time. If the working judger's previous event
			// for dt has the exact label "Open", the row is Working; otherwise the display judger
			// gets the same test, and any other outcome gives NotDisplay.
			DorvimexTuple<DateTime, string> workingEvent = workingTimeJudger.getPreviousEvent(dt);
			if (workingEvent.item2 == "Open")
			{
				return XOperationStatus.Working;
			}
			DorvimexTuple<DateTime, string> displayEvent = displayTimeJudger.getPreviousEvent(dt);
			if (displayEvent.item2 == "Open")
			{
				return XOperationStatus.Display;
			}
			return XOperationStatus.NotDisplay;
		}

		/// <summary>
		/// Clears only the constraint and judger caches, so the next read parses them again from
		/// their string columns.
		/// </summary>
		public void resetAll()
		{
			_constraintList = null;
			_displayConstraintList = null;
			_workingTimeJudger = null;
			_displayTimeJudger = null;
		}

		[NotMapped]
		public XOperation_Ratio ratioExtend
		{
			get
			{
				// Null for any other operation type, or when no ratio row has this key. A miss
				// leaves the cache null, so the lookup is tried again on each read.
				if (opeationType == XOpeartionType.IncreaseRatio && _ratioExtend == null)
				{
					_ratioExtend = DataWithIDManager<XOperation_Ratio, int>.Instance.GetDataByID(key);
				}
				return _ratioExtend;
			}
		}

		[NotMapped]
		public List<XOperation_ItemDrop> itemDropExtendList
		{
			get
			{
				// Null for other types. For CampaignItemDrops, a missing entry caches an empty
				// list, so rows added to the manager later are not picked up.
				if (opeationType == XOpeartionType.CampaignItemDrops && _itemDropExtendList == null)
				{
					if (XOperation_ItemDropManager.Instance.byOperationTable.ContainsKey(key))
					{
						_itemDropExtendList = XOperation_ItemDropManager.Instance.byOperationTable[key];
					}
					else
					{
						_itemDropExtendList = new List<XOperation_ItemDrop>();
					}
				}
				return _itemDropExtendList;
			}
		}

		[NotMapped]
		public List<XOperation_Exchange> exchangeExtendList
		{
			get
			{
				if (opeationType == XOpeartionType.ItemExchange && _exchangeExtendList == null)
				{
					if (XOperation_ExchangeManager.Instance.byOperationTable.ContainsKey(key))
					{
						// Values.ToList() takes a copy of the exchange rows at first read, so
						// later changes in the manager do not appear here.
						_exchangeExtendList = XOperation_ExchangeManager.Instance.byOperationTable[key].Values.ToList();
					}
					else
					{
						_exchangeExtendList = new List<XOperation_Exchange>();
					}
				}
				return _exchangeExtendList;
			}
		}

		[NotMapped]
		public SortedDictionary<int, XOperation_Daily> dailyExtendTable
		{
			get
			{
				if (opeationType == XOpeartionType.ExtraDailyBonus && _dailyExtendTable == null)
				{
					if (XOperation_DailyManager.Instance.byOperationTable.ContainsKey(key))
					{
						// The manager's own SortedDictionary is returned, ordered by dayCount.
						// Later AddDataByID and DelDataByID calls on XOperation_DailyManager
						// therefore show up here.
						_dailyExtendTable = XOperation_DailyManager.Instance.byOperationTable[key];
					}
					else
					{
						_dailyExtendTable = new SortedDictionary<int, XOperation_Daily>();
					}
				}
				return _dailyExtendTable;
			}
		}

		[NotMapped]
		public List<XOperation_Mission> missionExtendList
		{
			get
			{
				// Two operation types share the mission rows. Any other type gets null, not an
				// empty list.
				if (opeationType == XOpeartionType.ExtraMission || opeationType == XOpeartionType.PackageMissionSub)
				{
					if (_missionExtendList == null)
					{
						if (XOperation_MissionManager.Instance.byOperationTable.ContainsKey(key))
						{
							_missionExtendList = XOperation_MissionManager.Instance.byOperationTable[key].Values.ToList();
						}
						else
						{
							_missionExtendList = new List<XOperation_Mission>();
						}
					}
				}
				return _missionExtendList;
			}
		}

		[NotMapped]
		public SortedDictionary<int, XOperation_Payment> paymentExtendTable
		{
			get
			{
				if (opeationType == XOpeartionType.PurchaseBonus && _paymentExtendTable == null)
				{
					if (XOperation_PaymentManager.Instance.byOperationTable.ContainsKey(key))
					{
						_paymentExtendTable = XOperation_PaymentManager.Instance.byOperationTable[key];
					}
					else
					{
						_paymentExtendTable = new SortedDictionary<int, XOperation_Payment>();
					}
				}
				return _paymentExtendTable;
			}
		}

		[NotMapped]
		public XOperation_Campaign campaignExtend
		{
			get
			{
				if (opeationType == XOpeartionType.ExtraCampaign && _campaignExtend == null)
				{
					_campaignExtend = DataWithIDManager<XOperation_Campaign, int>.Instance.GetDataByID(key);
				}
				return _campaignExtend;
			}
		}

		[NotMapped]
		public List<XOperation_Gacha> gachaExtendList
		{
			get
			{
				// Gacha and roulette operations read the same gacha rows, copied with ToList as
				// missions are.
				if (opeationType == XOpeartionType.ExtraGacha || opeationType == XOpeartionType.ExtraRoulette)
				{
					if (_gachaExtendList == null)
					{
						if (XOperation_GachaManager.Instance.byOperationTable.ContainsKey(key))
						{
							_gachaExtendList = XOperation_GachaManager.Instance.byOperationTable[key].Values.ToList();
						}
						else
						{
							_gachaExtendList = new List<XOperation_Gacha>();
						}
					}
				}
				return _gachaExtendList;
			}
		}

		[NotMapped]
		public Dictionary<int, XOperation_Gift> giftExtendTable
		{
			get
			{
				// Three buyable operation types share the gift rows, keyed by the inner int of the
				// manager's table.
				if (opeationType == XOpeartionType.BuyableGift || opeationType == XOpeartionType.BuyableLevel || opeationType == XOpeartionType.BuyableMonth)
				{
					if (_giftExtendTable == null)
					{
						if (XOperation_GiftManager.Instance.byOperationTable.ContainsKey(key))
						{
							_giftExtendTable = XOperation_GiftManager.Instance.byOperationTable[key];
						}
						else
						{
							_giftExtendTable = new Dictionary<int, XOperation_Gift>();
						}
					}
				}
				return _giftExtendTable;
			}
		}

		[NotMapped]
		public XOperation_LeaderBoard leaderBoardData
		{
			get
			{
				// Unlike the list getters, a missing entry leaves null instead of an empty object,
				// so a LeaderBoard row can still return null.
				if (opeationType == XOpeartionType.LeaderBoard && _leaderBoardData == null && XOperation_LeaderBoardManager.Instance.byOperationTable.ContainsKey(key))
				{
					_leaderBoardData = XOperation_LeaderBoardManager.Instance.byOperationTable[key];
				}
				return _leaderBoardData;
			}
		}

		[NotMapped]
		public XOperation_AccumPayment accumPaymentData
		{
			get
			{
				// Same rule as leaderBoardData: null when no accum payment row exists for this
				// key.
				if (opeationType == XOpeartionType.AccumPayment && _accumPaymentData == null && XOperation_AccumPaymentManager.Instance.byOperationTable.ContainsKey(key))
				{
					_accumPaymentData = XOperation_AccumPaymentManager.Instance.byOperationTable[key];
				}
				return _accumPaymentData;
			}
		}

		[NotMapped]
		public XOperation_RivalSeason rivalSeasonData
		{
			get
			{
				if (opeationType == XOpeartionType.RivalSeason && _rivalSeasonData == null && XOperation_RivalSeasonManager.Instance.byOperationTable.ContainsKey(key))
				{
					_rivalSeasonData = XOperation_RivalSeasonManager.Instance.byOperationTable[key];
				}
				return _rivalSeasonData;
			}
		}

		[NotMapped]
		public Dictionary<int, XOperation_Sub> subTable
		{
			get
			{
				// Only PackageMissionMain rows read sub entries; a missing entry caches an empty
				// dictionary.
				if (opeationType == XOpeartionType.PackageMissionMain && _subTable == null)
				{
					if (XOperation_SubManager.Instance.byOperationTable.ContainsKey(key))
					{
						_subTable = XOperation_SubManager.Instance.byOperationTable[key];
					}
					else
					{
						_subTable = new Dictionary<int, XOperation_Sub>();
					}
				}
				return _subTable;
			}
		}

		public bool isPlayerConstraint
		{
			get
			{
				// True only when at least one constraint resolved. Ids that had no row or had type
				// None do not count.
				if (constraintList.Count > 0)
				{
					return true;
				}
				return false;
			}
		}
	}
}

/*
 * Stores a player's progress on one mission (id, counter, finished and enabled flags) in the
 * mission_record table. It reports that progress as a (current, required) pair. The static
 * requirement for missionId is looked up from the mission spreadsheet data. The requirement type
 * then picks how current progress is computed: from the player's heroes, level, items, stage
 * clears, purchase totals, recorded history, a daily time window, or the stored progressCount.
 * Most branches turn any parsing or lookup failure into a not-finished result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// 玩家任務記錄 
	/// </summary>
	[Table("mission_record")]
	[ProtoContract]
	public class MissionRecordDBEntity
	{
		#region Public Fields

		/// <summary>
		/// 預設建構函式
		/// </summary>
		public MissionRecordDBEntity() { }

		#endregion

		#region Public Properties

		/// <summary>
		/// 主鍵
		/// </summary>
		[Key]
		public int key { get; set; }

        /// <summary>
        /// 玩家外鍵資料
        /// </summary>
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

		/// <summary>
		/// 玩家鍵值
		/// </summary>
		public int playerKey { get; set; }

		/// <summary>
		/// 任務編號
		/// </summary>
		[Required]
		[ProtoMember(10)]
		public int missionId { get; set; }

		/// <summary>
		/// 進度計數
		/// </summary>
		[ProtoMember(20)]
		[Required]
		public int progressCount { get; set; }

		/// <summary>
		/// 是否已完成
		/// </summary>
		[ProtoMember(30)]
		[Required]
		public bool isFinished { get; set; }

		/// <summary>
		/// 是否啟用
		/// </summary>
		[Required]
		[ProtoMember(40)]
		public bool isEnable { get; set; }

		/// <summary>
		/// This is not cached: each read repeats the lookup in MissionExcelManager by missionId, so
		/// it follows the loaded spreadsheet data and may be null for an unknown id.
		/// </summary>
		[NotMapped]
		public MissionExcelEntity excelData
		{
			get
			{
				return MissionExcelManager.Instance.GetDataByID(this.missionId);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// 取得當前進度
		/// </summary>
		/// <param name="playerData"></param>
		/// <returns></returns>
		public DorvimexTuple<int, int> getCurrentProgress( PlayerData playerData )
		{
			// A missing spreadsheet row makes the mission count as not finished, (0,1). Otherwise
			// the requirement type, parameters and count from that row go to the overload below.
			DorvimexTuple<int, int> notFinish = new DorvimexTuple<int, int>( 0, 1 );
			DorvimexTuple<int, int> finish = new DorvimexTuple<int, int>( 1, 1 );

			if ( excelData == null )
				return notFinish;		

			return this.getCurrentProgress( playerData, excelData.missionRequireType, excelData.requireParams, excelData.requireCount );
		}

		/// <summary>
		/// 取得當前進度
		/// </summary>
		/// <param name="playerData"></param>
		/// <returns></returns>
		public DorvimexTuple<int, int> getCurrentProgress( PlayerData playerData, MissionRequireType missionRequireType, List<string> requireParams, int requireCount )
		{
			// Results are (current, required) pairs. notFinish (0,1) and finish (1,1) encode
			// yes/no requirements as 0 of 1 and 1 of 1.
			DorvimexTuple<int, int> notFinish = new DorvimexTuple<int, int>( 0, 1 );
			DorvimexTuple<int, int> finish = new DorvimexTuple<int, int>( 1, 1 );

			switch ( missionRequireType )
			{
				case MissionRequireType.False:
					return notFinish;

				case MissionRequireType.True:
					return finish;

				// Builds two events repeating every day: "Open" at requireParams[0] hours and
				// "Close" at requireParams[1] hours after GameDefinitions.DATETIME_MIN_VALUE.
				// Fractional hours are accepted, so "9.5" means 9 h 30 min. The mission reads as
				// finished only when the event getLastEvent reports up to the player's
				// synchronized now is the "Open" one. Missing or non-numeric parameters give
				// notFinish.
				case MissionRequireType.TimeEvent:
					try
					{
						DateTimeEvent startEvent = new DateTimeEvent();
						float startHour = Convert.ToSingle( requireParams[0] );
						startEvent.dataString = "Open";
						startEvent.eventType = DateTimeEventType.EveryInterval;
						startEvent.startTime = GameDefinitions.DATETIME_MIN_VALUE.AddHours( startHour );
						startEvent.timeInterval = new TimeSpan( 1, 0, 0, 0 );

						DateTimeEvent endEvent = new DateTimeEvent();
						float endHour = Convert.ToSingle( requireParams[1] );
						endEvent.dataString = "Close";
						endEvent.eventType = DateTimeEventType.EveryInterval;
						endEvent.startTime = GameDefinitions.DATETIME_MIN_VALUE.AddHours( endHour );
						endEvent.timeInterval = new TimeSpan( 1, 0, 0, 0 );

						DateTimeEventList eventList = new DateTimeEventList();
						eventList.eventList.Add( startEvent );
						eventList.eventList.Add( endEvent );

						DorvimexTuple<DateTime, string> lastTuple = null;

						eventList.getLastEvent( GameDefinitions.DATETIME_MIN_VALUE, playerData.synchronizedNowTime, out lastTuple );

						if ( lastTuple != null && lastTuple.item2 == "Open" )
						{
							return finish;
						}
						else
						{
							return notFinish;
						}
					}
					catch ( Exception )
					{
						return notFinish;
					}

				// Counts heroes whose star is at least requireParams[0] and requires
				// requireParams[1] of them. Example: params "3","5" with heroes at 2, 3 and 4
				// stars returns (2,5).
				case MissionRequireType.HeroCountWithStars:
					try
					{
						int qualification = Convert.ToInt32( requireParams[0] );
						int needHeroCount = Convert.ToInt32( requireParams[1] );

						int hasHeroCount = 0;
						foreach ( HeroDBEntity hero in playerData.heroDictionary.Values )
						{
							if ( hero.star >= qualification )
							{
								hasHeroCount++;
							}
						}

						return new DorvimexTuple<int, int>( hasHeroCount, needHeroCount );
					}
					catch ( Exception )
					{
						return notFinish;
					}

				// Same counting as above, but compares each hero's levelData.level with the
				// threshold.
				case MissionRequireType.HeroCountWithLevel:
					try
					{
						int qualification = Convert.ToInt32( requireParams[0] );
						int needHeroCount = Convert.ToInt32( requireParams[1] );

						int hasHeroCount = 0;
						foreach ( HeroDBEntity hero in playerData.heroDictionary.Values )
						{
							if ( hero.levelData.level >= qualification )
							{
								hasHeroCount++;
							}
						}

						return new DorvimexTuple<int, int>( hasHeroCount, needHeroCount );
					}
					catch ( Exception )
					{
						return notFinish;
					}

				// Same counting again, comparing each hero's rank with the threshold.
				case MissionRequireType.HeroRankCount:
					try
					{
						int qualification = Convert.ToInt32( requireParams[0] );
						int needHeroCount = Convert.ToInt32( requireParams[1] );

						int hasHeroCount = 0;
						foreach ( HeroDBEntity hero in playerData.heroDictionary.Values )
						{
							if ( hero.rank >= qualification )
							{
								hasHeroCount++;
							}
						}

						return new DorvimexTuple<int, int>( hasHeroCount, needHeroCount );
					}
					catch ( Exception )
					{
						return notFinish;
					}

				// Uses the player's lifetime purchased diamonds against requireCount, with no
				// parameter parsing, so nothing here is caught.
				case MissionRequireType.TotalPaymentForDiamond:
					int totalPurchaseDiamond = playerData.playerDBEntity.totalPurchaseDiamond;
					return new DorvimexTuple<int, int>( totalPurchaseDiamond, requireCount );

				// requireParams[0] is a campaign stage id string. An unknown stage, or any state
				// other than cleared, counts as not finished.
				case MissionRequireType.StageClear:
					try
					{
						string campaignStageId = requireParams[0];
						CampaignStageExcelEntity campaignStageEntity = CampaignStageExcelManager.Instance.GetDataByID( campaignStageId );

						if ( campaignStageEntity == null )
							return notFinish;

						StageProgressState progress = playerData.checkStageProgress( campaignStageEntity );
						if ( progress == StageProgressState.cleared )
						{
							return finish;
						}
						else
						{
							return notFinish;
						}
					}
					catch ( Exception )
					{
						return notFinish;
					}
				// When the level parameter cannot be read, the target falls back to
				// PLAYER_MAX_LEVEL, not (0,1), so the player's real level is still shown.
				case MissionRequireType.PlayerLevel:
					try
					{
						int playerLevel = Convert.ToInt32( requireParams[0] );

						return new DorvimexTuple<int, int>( playerData.playerDBEntity.levelData.level, playerLevel );
					}
					catch ( Exception )
					{
						return new DorvimexTuple<int, int>( playerData.playerDBEntity.levelData.level, GameDefinitions.Instance.PLAYER_MAX_LEVEL );
					}
				// Campaign stars are counted as the quantity of the ITEM_STAR_ID item the player
				// holds.
				case MissionRequireType.TotalCampaignStar:
					return new DorvimexTuple<int, int>( playerData.getItemQuantity( GameDefinitions.Instance.ITEM_STAR_ID ), requireCount );

				// A hero the player does not own counts as 0 stars rather than failing. The three
				// branches below do the same for rank, level and fight power.
				case MissionRequireType.TargetHeroStar:
					try
					{
						int heroId = Convert.ToInt32( requireParams[0] );
						int needStar = Convert.ToInt32( requireParams[1] );

						int hasStar = 0;
						if ( playerData.heroDictionary.ContainsKey( heroId ) )
						{
							hasStar = playerData.heroDictionary[heroId].star;
						}

						return new DorvimexTuple<int, int>( hasStar, needStar );
					}
					catch ( Exception )
					{
						return notFinish;
					}

				case MissionRequireType.TargetHeroRank:
					try
					{
						int heroId = Convert.ToInt32( requireParams[0] );
						int needRank = Convert.ToInt32( requireParams[1] );

						int hasRank = 0;
						if ( playerData.heroDictionary.ContainsKey( heroId ) )
						{
							hasRank = playerData.heroDictionary[heroId].rank;
						}

						return new DorvimexTuple<int, int>( hasRank, needRank );
					}
					catch ( Exception )
					{
						return notFinish;
					}

				case MissionRequireType.TargetHeroLevel:
					try
					{
						int heroId = Convert.ToInt32( requireParams[0] );
						int needLevel = Convert.ToInt32( requireParams[1] );

						int hasLevel = 0;
						if ( playerData.heroDictionary.ContainsKey( heroId ) )
						{
							hasLevel = playerData.heroDictionary[heroId].levelData.level;
						}

						return new DorvimexTuple<int, int>( hasLevel, needLevel );
					}
					catch ( Exception )
					{
						return notFinish;
					}
				case MissionRequireType.TargetHeroFightPower:
					try
					{
						int heroId = Convert.ToInt32( requireParams[0] );
						int needFightPower = Convert.ToInt32( requireParams[1] );

						int hasFightPower = 0;
						if ( playerData.heroDictionary.ContainsKey( heroId ) )
						{
							hasFightPower = playerData.heroDictionary[heroId].fightPower;
						}

						return new DorvimexTuple<int, int>( hasFightPower, needFightPower );
					}
					catch ( Exception )
					{
						return notFinish;
					}
				// The history type comes from excelData.missionRequireType, not from the argument,
				// by a direct numeric enum cast. The stored float count is floored, so 7.9 counts
				// as 7. A null excelData or a bad parameter is caught and gives (0, requireCount).
				case MissionRequireType.ObtainItemHistory:
				case MissionRequireType.SpendItemHistory:
					try
					{
						int itemId = Convert.ToInt32( requireParams[0] );
						PlayerHistroyType historyType = (PlayerHistroyType) excelData.missionRequireType;

						float currentCount = playerData.missionController.getHistoryCount( historyType, itemId );
						return new DorvimexTuple<int, int>( (int) Math.Floor( currentCount ), requireCount );
					}
					catch ( Exception )
					{
						return new DorvimexTuple<int, int>( 0, requireCount );
					}
				// Hero level-up history is read with parameter id 0, as one total not split by
				// item.
				case MissionRequireType.HeroLevelUpHistory:
					try
					{
						PlayerHistroyType historyType = (PlayerHistroyType) excelData.missionRequireType;
						float currentCount = playerData.missionController.getHistoryCount( historyType, 0 );
						return new DorvimexTuple<int, int>( (int) Math.Floor( currentCount ), requireCount );
					}
					catch ( Exception )
					{
						return new DorvimexTuple<int, int>( 0, requireCount );
					}
				// Adds up the ObtainItem history over every item in the item table whose type is
				// HeroSoulGem, then floors the sum.
				case MissionRequireType.ObtainHeroSoulGemHistory:
					try
					{
						float allCount = 0;
						foreach ( ItemExcelEntity itemEntity in Dorvimex.Core.Data.DataWithIDManager<ItemExcelEntity, int>.Instance.GetList )
						{
							if ( itemEntity.itemType == ItemType.HeroSoulGem )
							{
								float count = playerData.missionController.getHistoryCount( PlayerHistroyType.ObtainItem, itemEntity.id );
								allCount += count;
							}
						}

						return new DorvimexTuple<int, int>( (int) Math.Floor( allCount ), requireCount );
					}
					catch ( Exception )
					{
						return new DorvimexTuple<int, int>( 0, requireCount );
					}
				// Daily mission completion history is read with parameter id 0, like the level-up
				// history.
				case MissionRequireType.FinishDailyMissionHistory:
					try
					{
						PlayerHistroyType historyType = (PlayerHistroyType) excelData.missionRequireType;
						float currentCount = playerData.missionController.getHistoryCount( historyType, 0 );
						return new DorvimexTuple<int, int>( (int) Math.Floor( currentCount ), requireCount );
					}
					catch ( Exception )
					{
						return new DorvimexTuple<int, int>( 0, requireCount );
					}


				// These bonus types always read as not finished through this method.
				case MissionRequireType.MonthlyPaidBonus:
				case MissionRequireType.AdvMonthlyPaidBonus:
					return notFinish;
			}

			// Any requirement type not handled above uses the stored progressCount against
			// requireCount, so that counter must be kept up to date elsewhere.
			return new DorvimexTuple<int, int>( this.progressCount, requireCount );
		}

		#endregion
	}
}

/*
 * Holds one guardian chest group row with a display item and a base recharge time. It works out
 * how far a player has climbed the group's steps, which are GuardianChestSubExcelEntity rows held
 * by GuardianChestSubExcelManager.Instance. It also scales the recharge time by the player's VIP
 * ratio.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using ProtoBuf;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class GuardianChestGroupExcelEntity : DateTimeEventDataWithID<int>
	{
		private static string s_GuardianChestNameCategory="GuardianChestNameCategory";

		public override int ID
		{
			get
			{
				return groupId;
			}
		}

		[CSVData("groupId", Translator = "StringToInt")]
		[ProtoMember(10)]
		public int groupId { get; set; } 

		/// <summary>
		/// NotMapped keeps this computed name out of Entity Framework mapping.
		/// </summary>
		[NotMapped]
		public string getName
		{
			get
			{
				return  Localizer.GetLocalization(s_GuardianChestNameCategory, groupId.ToString(), true);
			}
		}
			

		[CSVData("displayItemId", Translator = "StringToInt")]
		[ProtoMember(20)]
		public int displayItemId { get; set; } 

		[CSVData("rechargeBaseTime",Translator="StringToTimeSpan")]
		[ProtoMember(30)]
		public TimeSpan rechargeBaseTime { get; set; } 



		/// <summary>
		/// Steps are checked in ascending subId. current is the last step met before the first
		/// unmet one, and next is the step with subId current+1, or 1 if none was met. A gap in the
		/// subIds leaves next null, as does a group missing from the sub table.
		/// </summary>
		public void getCurrentAndNextSubExcel(PlayerData playerData, out GuardianChestSubExcelEntity current, out GuardianChestSubExcelEntity next)
		{
			current = null;
			next = null;

			var groupTable = GuardianChestSubExcelManager.Instance.getOneGroup (groupId);
			var recordDBEntity = new MissionRecordDBEntity ();
			foreach (var item in groupTable) 
			{
				var data = recordDBEntity.getCurrentProgress (playerData, item.Value.missionRequireType, item.Value.requireParams, item.Value.requireCount);

				if (data.item1 >= data.item2) 
				{
					current = item.Value;
				} 
				else 
				{
					break;
				}
			}

			int nextIndex = 1;
			if (current != null) nextIndex = current.subId + 1;

			if (groupTable.ContainsKey (nextIndex)) 
			{
				next = groupTable [nextIndex];
			}
		}

		public TimeSpan getTimeSpanAffectByVIP(PlayerData playerData)
		{
			VIPLevelData vipLevelData = playerData.playerDBEntity.VIPLevelData;
			float persent = vipLevelData.vipExcelData.guardianChestRechargeRatio;
			double timeSecond = this.rechargeBaseTime.TotalSeconds;

			// The VIP ratio is a percentage: a 3600 s base with ratio 80 gives 2880 s, floored to
			// whole seconds.
			timeSecond = timeSecond * 0.01 * persent;

			TimeSpan result = new TimeSpan (0, 0, 0, (int)Math.Floor (timeSecond));
			return result;
		}
	}
}

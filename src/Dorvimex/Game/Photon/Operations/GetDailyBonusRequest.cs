// Dorvimex.Game.Photon.Operations.GetDailyBonusRequest
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Request type carrying three integers, year, month and dailyCount, under tags 10, 20 and 30,
	/// with operation code 26 shared by GetDailyBonusResponse.
	/// </summary>
	[ProtoContract]
	public class GetDailyBonusRequest : RequestBase
	{
		/// <summary>
		/// Nothing in this type checks ranges, so values such as month 13 or year 0 are carried as
		/// given.
		/// </summary>
		[ProtoMember(10)]
		public int year;

		[ProtoMember(20)]
		public int month;

		[ProtoMember(30)]
		public int dailyCount;

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 26;
			}
		}

		public override string levelConstraintName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Evaluates to "DailyBonusPage", the SubSystemType member name used for the level
				// check.
				return SubSystemType.DailyBonusPage.ToString();
			}
		}

		private GetDailyBonusRequest()
		{
		}

		/// <summary>
		/// Arguments map one to one onto the fields in the same order as their tags.
		/// </summary>
		public GetDailyBonusRequest(int year, int month, int dailyCount)
		{
			this.year = year;
			this.month = month;
			this.dailyCount = dailyCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override RequestBase CreateInstanceFromString(string str)
		{
			// On a failed deserialize all three values read as 0.
			GetDailyBonusRequest getDailyBonusRequest = new GetDailyBonusRequest();
			getDailyBonusRequest.Deserialize(str);
			return getDailyBonusRequest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Copies the three integers only when OperationBase.Deserialize returns an object;
			// otherwise the current values stay unchanged.
			GetDailyBonusRequest getDailyBonusRequest = OperationBase.Deserialize<GetDailyBonusRequest>(str);
			if (getDailyBonusRequest != null)
			{
				year = getDailyBonusRequest.year;
				month = getDailyBonusRequest.month;
				dailyCount = getDailyBonusRequest.dailyCount;
			}
		}
	}
}

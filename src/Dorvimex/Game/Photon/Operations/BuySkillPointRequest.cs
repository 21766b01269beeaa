/*
 * Sends the purchase count for skill points under the hero skill level constraint and round-trips
 * it through OperationBase; the reply is BuySkillPointResponse.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Buys skill points; buyCount is the number of the purchase today, which sets its price.
	/// </summary>
	[ProtoContract]
	public class BuySkillPointRequest : RequestBase
	{
		/// <summary>
		/// Set by the caller; this class neither counts purchases nor checks the value.
		/// </summary>
		[ProtoMember(10)]
		public int buyCount;

		private BuySkillPointRequest()
		{
		}

		public BuySkillPointRequest(int buyCount)
		{
			this.buyCount = buyCount;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.BuySkillPointOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.HeroSkill.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			BuySkillPointRequest instance = new BuySkillPointRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// On a null parse, buyCount keeps its previous value.
		/// </summary>
		public override void Deserialize(string str)
		{
			BuySkillPointRequest value = OperationBase.Deserialize<BuySkillPointRequest>(str);
			if (value != null)
			{
				this.buyCount = value.buyCount;
			}
		}
	}
}

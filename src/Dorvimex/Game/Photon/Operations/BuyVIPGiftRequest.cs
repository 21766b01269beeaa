/*
 * Sends the id of the VIP level whose gift is to be bought, under the payment level constraint,
 * and converts itself to and from a string through OperationBase.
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
	/// Buys the gift of one VIP level.
	/// </summary>
	[ProtoContract]
	public class BuyVIPGiftRequest : RequestBase
	{
		/// <summary>
		/// Only carried; nothing here checks it against the player's VIP level.
		/// </summary>
		[ProtoMember(10)]
		public int vipId;

		private BuyVIPGiftRequest()
		{
		}

		public BuyVIPGiftRequest(int vipId)
		{
			this.vipId = vipId;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.BuyVIPGiftOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.Payment.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			BuyVIPGiftRequest instance = new BuyVIPGiftRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// A null parse leaves vipId unchanged.
		/// </summary>
		public override void Deserialize(string str)
		{
			BuyVIPGiftRequest value = OperationBase.Deserialize<BuyVIPGiftRequest>(str);
			if (value != null)
			{
				this.vipId = value.vipId;
			}
		}
	}
}

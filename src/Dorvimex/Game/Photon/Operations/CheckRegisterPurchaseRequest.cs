/*
 * Carries one product id for a check on whether its purchase may be registered. The id round-trips
 * as a string through OperationBase, and CreateInstanceFromString rebuilds a request from that
 * string.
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
	/// Asks whether the purchase of one product may be registered.
	/// </summary>
	[ProtoContract]
	public class CheckRegisterPurchaseRequest : RequestBase
	{
		/// <summary>
		/// Tag 10 names this field on the protobuf wire, so it must stay the same on both ends.
		/// </summary>
		[ProtoMember(10)]
		public string targetId = string.Empty;

		private CheckRegisterPurchaseRequest()
		{
		}

		public CheckRegisterPurchaseRequest(string targetId)
		{
			this.targetId = targetId;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.CheckRegisterPurchaseOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.Payment.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			CheckRegisterPurchaseRequest instance = new CheckRegisterPurchaseRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			CheckRegisterPurchaseRequest value = OperationBase.Deserialize<CheckRegisterPurchaseRequest>(str);
			// A null result leaves targetId as it was, which is the empty string on an instance
			// made by CreateInstanceFromString.
			if (value != null)
			{
				this.targetId = value.targetId;
			}
		}
	}
}

/*
 * Returns one result code for an awaken equipment rank-up, converted to and from a string through
 * OperationBase.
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
	/// Reply to AwakenEquipRankUpRequest.
	/// </summary>
	[ProtoContract]
	public class AwakenEquipRankUpResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		private AwakenEquipRankUpResponse()
		{
		}

		public AwakenEquipRankUpResponse(GameOPResultCode result)
		{
			this.result = result;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.AwakenEquipRankUpOperation; }
		}

		/// <summary>
		/// Creates an empty reply through the private constructor and fills it by Deserialize; on a
		/// null parse, result keeps the enum's default value.
		/// </summary>
		public override ResponseBase CreateInstanceFromString(string str)
		{
			AwakenEquipRankUpResponse instance = new AwakenEquipRankUpResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			AwakenEquipRankUpResponse value = OperationBase.Deserialize<AwakenEquipRankUpResponse>(str);
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}

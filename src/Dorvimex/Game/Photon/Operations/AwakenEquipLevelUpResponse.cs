/*
 * Returns a single result code for an awaken equipment level-up, and round-trips it through an
 * OperationBase string.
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
	/// Reply to AwakenEquipLevelUpRequest.
	/// </summary>
	[ProtoContract]
	public class AwakenEquipLevelUpResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		private AwakenEquipLevelUpResponse()
		{
		}

		public AwakenEquipLevelUpResponse(GameOPResultCode result)
		{
			this.result = result;
		}

		/// <summary>
		/// Same code as AwakenEquipLevelUpRequest, which is how this reply is matched to that
		/// request.
		/// </summary>
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.AwakenEquipLevelUpOperaition; }
		}

		/// <summary>
		/// Builds through the private constructor, the only way to get an instance besides the
		/// public one that takes a result.
		/// </summary>
		public override ResponseBase CreateInstanceFromString(string str)
		{
			AwakenEquipLevelUpResponse instance = new AwakenEquipLevelUpResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// A null parse leaves result unchanged.
		/// </summary>
		public override void Deserialize(string str)
		{
			AwakenEquipLevelUpResponse value = OperationBase.Deserialize<AwakenEquipLevelUpResponse>(str);
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}

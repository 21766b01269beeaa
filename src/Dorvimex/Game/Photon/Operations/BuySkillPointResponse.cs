/*
 * Returns one result code for a skill point purchase, under the same operation code as its
 * request.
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
	/// Reply to BuySkillPointRequest.
	/// </summary>
	[ProtoContract]
	public class BuySkillPointResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		private BuySkillPointResponse()
		{
		}

		public BuySkillPointResponse(GameOPResultCode result)
		{
			this.result = result;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.BuySkillPointOperation; }
		}

		/// <summary>
		/// Makes an empty reply with the private constructor, then parses the string into it.
		/// </summary>
		public override ResponseBase CreateInstanceFromString(string str)
		{
			BuySkillPointResponse instance = new BuySkillPointResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// Copies result from the parsed instance only when there is one.
		/// </summary>
		public override void Deserialize(string str)
		{
			BuySkillPointResponse value = OperationBase.Deserialize<BuySkillPointResponse>(str);
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}

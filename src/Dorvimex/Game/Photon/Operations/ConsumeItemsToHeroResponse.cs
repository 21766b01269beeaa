/*
 * Answers a use-items-on-heroes request with one overall result code, under
 * ConsumeItemsToHeroOperation; it carries no per-item results.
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
	/// Reply to ConsumeItemsToHeroRequest.
	/// </summary>
	[ProtoContract]
	public class ConsumeItemsToHeroResponse : ResponseBase
	{
		/// <summary>
		/// Tag 10; on a null decode it stays at the enum's zero member.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Lets CreateInstanceFromString create an empty instance to fill; kept private so other
		/// code must pass a result.
		/// </summary>
		private ConsumeItemsToHeroResponse()
		{
		}

		public ConsumeItemsToHeroResponse(GameOPResultCode result)
		{
			this.result = result;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ConsumeItemsToHeroOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			ConsumeItemsToHeroResponse instance = new ConsumeItemsToHeroResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			ConsumeItemsToHeroResponse value = OperationBase.Deserialize<ConsumeItemsToHeroResponse>(str);
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}

/*
 * Returns a result code with the list of items the player gained from using an item, under
 * ConsumeItemToPlayerOperation, the code the request also uses.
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
	/// Reply to ConsumeItemToPlayerRequest with the items gained.
	/// </summary>
	[ProtoContract]
	public class ConsumeItemToPlayerResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Starts as an empty list so an instance never begins with null; the public constructor
		/// and Deserialize replace it with the caller's or the decoded list rather than copying it.
		/// </summary>
		[ProtoMember(20)]
		public List<ItemDBEntity> getItems = new List<ItemDBEntity>();

		private ConsumeItemToPlayerResponse()
		{
		}

		public ConsumeItemToPlayerResponse(GameOPResultCode result, List<ItemDBEntity> getItems)
		{
			this.result = result;
			this.getItems = getItems;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ConsumeItemToPlayerOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			ConsumeItemToPlayerResponse instance = new ConsumeItemToPlayerResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			ConsumeItemToPlayerResponse value = OperationBase.Deserialize<ConsumeItemToPlayerResponse>(str);
			if (value != null)
			{
				this.result = value.result;
				// Assigns the decoded list itself, so this instance and the decoded copy share one
				// list object.
				this.getItems = value.getItems;
			}
		}
	}
}

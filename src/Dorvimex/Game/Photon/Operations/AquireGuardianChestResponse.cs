/*
 * Holds the outcome of acquiring a guardian chest as a protobuf message: a result code, group and
 * sub ids, a gain count, the granted items and a chest record. Serialize and Deserialize go
 * through OperationBase's generic string helpers, and CreateInstanceFromString builds an empty
 * instance and fills it from such a string.
 */
namespace Dorvimex.Game.Photon.Operations
{
	using System.Collections.Generic;
	using Dorvimex.Core.Photon.Operations;
	using Dorvimex.Game.Entity;
	using Dorvimex.Game.Utilities;
	using ProtoBuf;

	[ProtoContract]
	public class AquireGuardianChestResponse : ResponseBase
	{
		/// <summary>
		/// Protobuf identifies fields by these numbers, so renumbering one breaks reading data
		/// serialized earlier.
		/// </summary>
		[ProtoMember(5)]
		public GameOPResultCode resultCode;

		[ProtoMember(10)]
		public int groupId;

		[ProtoMember(20)]
		public int subId;

		[ProtoMember(30)]
		public int gainCount;

		/// <summary>
		/// Starts as an empty list, so an instance built with the parameterless constructor holds
		/// no null list until deserialization replaces it.
		/// </summary>
		[ProtoMember(40)]
		public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

		[ProtoMember(50)]
		public GuardianChestDBEntity dbRecord;

		private AquireGuardianChestResponse()
		{
		}

		public AquireGuardianChestResponse(GameOPResultCode resultCode, int groupId, int subId, int gainCount, List<ItemDBEntity> itemList, GuardianChestDBEntity dbRecord)
		{
			this.resultCode = resultCode;
			this.groupId = groupId;
			this.subId = subId;
			this.gainCount = gainCount;
			// Stores the caller's list reference rather than a copy, so later changes to that list
			// show here.
			this.itemList = itemList;
			this.dbRecord = dbRecord;
		}

		public override byte Code
		{
			get { return 126; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			AquireGuardianChestResponse response = new AquireGuardianChestResponse();
			response.Deserialize(str);
			return response;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize<AquireGuardianChestResponse>(this);
		}

		public override void Deserialize(string str)
		{
			AquireGuardianChestResponse response = OperationBase.Deserialize<AquireGuardianChestResponse>(str);
			// If the helper returns null, every field keeps its current value.
			if (response != null)
			{
				this.resultCode = response.resultCode;
				this.groupId = response.groupId;
				this.subId = response.subId;
				this.gainCount = response.gainCount;
				this.itemList = response.itemList;
				this.dbRecord = response.dbRecord;
			}
		}
	}
}

/*
 * Asks to add experience to one guild building, sending the amount and the building id under
 * protobuf tags 10 and 20. Deserialize copies both from the object OperationBase decodes.
 */
using System.Security.Cryptography;
using ExitGames.Client.Photon;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GuildBuildingExpUpRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GuildBuildingExpUpOperation;	}
		}

		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}

		[ProtoMember(10)]
		public int exp;

		[ProtoMember(20)]
		public int buildingId;

		private GuildBuildingExpUpRequest (){}

		/// <summary>
		/// Both parameters are int, so swapped arguments still compile: new
		/// GuildBuildingExpUpRequest(50, 3) means exp 50 for building 3, while (3, 50) means exp 3
		/// for building 50.
		/// </summary>
		public GuildBuildingExpUpRequest (int exp, int buildingId)
		{
			this.exp = exp;
			this.buildingId = buildingId;
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			GuildBuildingExpUpRequest instance = new GuildBuildingExpUpRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GuildBuildingExpUpRequest>(this);
		}

		public override void Deserialize (string str)
		{
			GuildBuildingExpUpRequest requestData = OperationBase.Deserialize <GuildBuildingExpUpRequest> (str);
			// On a null decode a freshly built instance keeps exp and buildingId at 0.
			if (requestData != null) {
				this.exp = requestData.exp;
				this.buildingId = requestData.buildingId;
			}
		}
	}
}

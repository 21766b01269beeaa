/*
 * Holds the result code the server returns for a saved hero team, under the same
 * SetHeroTeamOpeartion code as the request. Serialize and Deserialize both go through
 * OperationBase, and CreateInstanceFromString fills an empty instance from text.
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
	/// Reply to SetHeroTeamRequest.
	/// </summary>
	[ProtoContract]
	public class SetHeroTeamResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		private SetHeroTeamResponse()
		{
		}

		public SetHeroTeamResponse(GameOPResultCode result)
		{
			this.result = result;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.SetHeroTeamOpeartion; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			SetHeroTeamResponse instance = new SetHeroTeamResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			SetHeroTeamResponse value = OperationBase.Deserialize<SetHeroTeamResponse>(str);
			// A null decode leaves result unchanged rather than resetting it.
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}

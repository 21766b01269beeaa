/*
 * Sends an e-mail address to ask for a device-transfer code and names NoConstraint as its
 * constraint, unlike the other requests here.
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
	/// Asks for the code that carries the account over to another device, sent to the given e-mail address.
	/// </summary>
	[ProtoContract]
	public class GetLegacyCodeRequest : RequestBase
	{
		/// <summary>
		/// Defaults to empty, so a request built by the private constructor or left by a null
		/// decode carries an empty address; this class does not check the format.
		/// </summary>
		[ProtoMember(10)]
		public string email = string.Empty;

		private GetLegacyCodeRequest()
		{
		}

		public GetLegacyCodeRequest(string email)
		{
			this.email = email;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.GetLegacyCodeOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			GetLegacyCodeRequest instance = new GetLegacyCodeRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			GetLegacyCodeRequest value = OperationBase.Deserialize<GetLegacyCodeRequest>(str);
			// The address is replaced only when decoding gives an instance.
			if (value != null)
			{
				this.email = value.email;
			}
		}
	}
}

/*
 * Carries the result code that answers a keep-or-drop enchant confirmation, under the same
 * ConfirmEnchantOperation code as ConfirmEnchantRequest so the two pair up.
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
	/// Reply to ConfirmEnchantRequest.
	/// </summary>
	[ProtoContract]
	public class ConfirmEnchantResponse : ResponseBase
	{
		/// <summary>
		/// The only field, under protobuf tag 10; a null decode leaves it at the enum's zero
		/// member.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode result;

		private ConfirmEnchantResponse()
		{
		}

		/// <summary>
		/// Public constructor for the sender; CreateInstanceFromString uses the private one
		/// instead.
		/// </summary>
		public ConfirmEnchantResponse(GameOPResultCode result)
		{
			this.result = result;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ConfirmEnchantOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			ConfirmEnchantResponse instance = new ConfirmEnchantResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			ConfirmEnchantResponse value = OperationBase.Deserialize<ConfirmEnchantResponse>(str);
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}

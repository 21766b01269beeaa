/*
 * Returns the login outcome to the client: a GameOPResultCode, the member entity and the legacy
 * code, sent under tags 10, 20 and 30. Its Code is LogInOperation, which pairs it with
 * LogInRequest. It is rebuilt from a string by CreateInstanceFromString followed by Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class LogInResponse : ResponseBase
	{
		#region Variables
		[ProtoMember(10)]
		public GameOPResultCode Result;
		[ProtoMember(20)]
		public MemberDBEntity memberDbEntity;
		[ProtoMember(30)]
		public string legacyCode = string.Empty;

		private LogInResponse()
		{
		}
		public LogInResponse(GameOPResultCode result, MemberDBEntity memberDbEntity, string legacyCode)
		{
			this.Result = result;
			this.memberDbEntity = memberDbEntity;
			this.legacyCode = legacyCode;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.LogInOperation; }
		}
		#endregion

		public override ResponseBase CreateInstanceFromString(string str)
		{
			var instance = new LogInResponse();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			// When parsing returns null, all three fields keep what the private constructor left:
			// a default result, a null member and an empty legacyCode.
			LogInResponse value = OperationBase.Deserialize<LogInResponse>(str);
			if (value != null)
			{
				this.Result = value.Result;
				this.memberDbEntity = value.memberDbEntity;
				this.legacyCode = value.legacyCode;
			}
		}
	}
}

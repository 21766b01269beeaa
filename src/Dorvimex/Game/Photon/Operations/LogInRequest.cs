/*
 * Carries a login attempt to the server: the member entity, the chosen server ID, whether the
 * first tutorial is shown, and a legacy code string. The public constructor makes sure member is
 * never null. Serialize and Deserialize pass all four fields, tags 10 to 40, through
 * OperationBase.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class LogInRequest : RequestBase
	{
		#region Variables
		[ProtoMember(10)]
		public MemberDBEntity member;

		[ProtoMember(20)]
		public int serverId;

		[ProtoMember(30)]
        public bool isShowFirstTutorial;

        [ProtoMember(40)]
        public string legacyCode = string.Empty; 

		private LogInRequest()
		{
		}
		/// <summary>
		/// When the caller omits legacyCode it defaults to an empty string, the same value as the
		/// field initializer.
		/// </summary>
		public LogInRequest(MemberDBEntity member, int serverId, bool isShowFirstTutorial, string legacyCode = "")
		{
			this.member = member;
			this.serverId = serverId;
			
			// A null member is replaced with a new empty MemberDBEntity, so the message always
			// serializes a member object.
			if (this.member == null)
			{
				this.member = new MemberDBEntity();
			}

            this.isShowFirstTutorial = isShowFirstTutorial;
            this.legacyCode = legacyCode;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.LogInOperation; }
		}
		public override string levelConstraintName
        {
            get { return Utilities.SubSystemType.NoConstraint.ToString(); }
        }
		#endregion

		public override RequestBase CreateInstanceFromString(string str)
		{
			var instance = new LogInRequest();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			LogInRequest value = OperationBase.Deserialize<LogInRequest>(str);
			if (value != null)
			{
				this.member = value.member;
                this.serverId = value.serverId;
                this.isShowFirstTutorial = value.isShowFirstTutorial;
                this.legacyCode = value.legacyCode;
			}
		}
	}
}

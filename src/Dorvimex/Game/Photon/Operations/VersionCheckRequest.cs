/*
 * Sends the client's version and device type for a version check. System.Version is not a protobuf
 * member, so Serialize first writes it into VersionText, and Deserialize parses VersionText back
 * into Version. That order keeps the two fields in step.
 */
using System;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;

using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {

	[ProtoContract]
	public class VersionCheckRequest : RequestBase
	{
		#region Variables
		public Version Version;

		[ProtoMember(10)]
		public string VersionText;


		[ProtoMember(20)]
		public DorvimexDeviceType DeviceType;

		private VersionCheckRequest()
		{
		}

		public VersionCheckRequest(Version version, DorvimexDeviceType deviceType)
		{
		    this.Version = version;
			this.DeviceType = deviceType;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.VersionCheckOperation; }
		}
		public override string levelConstraintName
        {
            get { return Utilities.SubSystemType.NoConstraint.ToString(); }
        }
		#endregion

		public override RequestBase CreateInstanceFromString(string str)
		{
			var instance = new VersionCheckRequest();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			// This must run before serializing, or the text that goes out would be stale. Version
			// must be non-null here, or calling ToString throws.
			this.VersionText = this.Version.ToString();
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			VersionCheckRequest value = OperationBase.Deserialize<VersionCheckRequest>(str);
			if (value != null)
			{
				this.VersionText = value.VersionText;
				// For example, the text 1.2.3 becomes major 1, minor 2, build 3. Null or malformed
				// text makes the Version constructor throw.
				this.Version = new Version(this.VersionText);

				this.DeviceType = value.DeviceType;
			}
		}
	}
}

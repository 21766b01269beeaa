/*
 * Returns the version check outcome: a result code, the server version, an asset bundle version
 * and a map of byte arrays keyed by string. As in the request, ServerVersion is not serialized
 * directly: Serialize copies it into ServerVersionText, and Deserialize rebuilds it with new
 * Version. All other members are copied from the parsed object as they are.
 */
using System;
using Dorvimex.Core;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

using UnityEngine;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations {

	[ProtoContract]
	public class VersionCheckResponse : ResponseBase
	{
		#region Variables
		[ProtoMember(10)]
		public VersionCheckResultCode Result;

		public Version ServerVersion;

		[ProtoMember(20)]
		public string ServerVersionText;

		[ProtoMember(30)]
		public TotalAssetBundleVersion assetBundleVersion;
        
		// Resources Data
		[ProtoMember(40)]
		public Dictionary<string, byte[]> allExcelData = new Dictionary<string, byte[]>();

		private VersionCheckResponse()
		{
		}
		/// <summary>
		/// The allExcelData argument replaces the empty dictionary from the field initializer, so
		/// passing null leaves the field null.
		/// </summary>
		public VersionCheckResponse(VersionCheckResultCode result, Version serverVersion, TotalAssetBundleVersion assetBundleVersion, Dictionary<string, byte[]> allExcelData)
		{
			this.Result = result;
			this.ServerVersion = serverVersion;
			this.assetBundleVersion = assetBundleVersion;
			this.allExcelData = allExcelData;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.VersionCheckOperation; }
		}
		#endregion

		public override ResponseBase CreateInstanceFromString(string str)
		{
			var instance = new VersionCheckResponse();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			this.ServerVersionText = ServerVersion.ToString();
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			VersionCheckResponse value = OperationBase.Deserialize<VersionCheckResponse>(str);
			if (value != null)
			{
				this.Result = value.Result;

				this.ServerVersionText = value.ServerVersionText;
				// A null or malformed ServerVersionText throws here, before assetBundleVersion and
				// allExcelData are copied.
				this.ServerVersion = new Version(this.ServerVersionText);
			
				this.assetBundleVersion = value.assetBundleVersion;
	            
				this.allExcelData = value.allExcelData;
			}
		}
	}
}

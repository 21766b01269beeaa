/*
 * Describes one asset bundle row keyed by assetBundleName, filled from CSV columns and serialized
 * through protobuf-net tags. AssetBundleExcelManager adds nothing to its generic base.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
	public class AssetBundleExcelEntity : DataWithID<string> 
	{
		public AssetBundleExcelEntity()
		{

		}
		
		public override string ID
		{
			get { return assetBundleName; }
		}
        [ProtoMember(10)]
        [CSVData("assetBundleName")]
        public string assetBundleName { get; set; }
        [ProtoMember(20)]
        [CSVData("filePath")]
		public string filePath {get;set;}
        [ProtoMember(30)]
        [CSVData("isCreateAB", Translator = "StringToTFBool")]
        public bool isCreateAB { get; set; }
		/// <summary>
		/// Enum columns pass their target type through EnumType, so a new enum column needs both
		/// Translator and EnumType set.
		/// </summary>
		[ProtoMember(35)]
		[CSVData("assetBundlePreloadType", Translator = "StringToEnumObject", EnumType = typeof(AssetBundlePreloadType))]
		public AssetBundlePreloadType assetBundlePreloadType { get; set; }
        [ProtoMember(40)]
        [CSVData("loadABTime", Translator = "StringToEnumObject", EnumType = typeof(LoadABTimeType))]
        public LoadABTimeType loadABTime { get; set; }
        /// <summary>
        /// With no Translator, compressType keeps the raw cell text.
        /// </summary>
        [ProtoMember(50)]
        [CSVData("compressType")]
        public string compressType { get; set; }
	}

	public class AssetBundleExcelManager : DataWithIDManager<AssetBundleExcelEntity,string>
	{
	}
	
}

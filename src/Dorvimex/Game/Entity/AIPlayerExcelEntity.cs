/*
 * Holds one AI player row, keyed by memberName, with two separate hero setups: a regular one and a
 * summit one, each with its own level, team, star and rank. Each property carries a CSVData
 * attribute that names its CSV column and, where needed, a translator by name. It also carries a
 * protobuf-net ProtoMember tag, so one value has both a column and a wire number.
 * AIPlayerExcelManager adds nothing to its generic base.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dorvimex.Game.Utilities;
using ProtoBuf;
namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class AIPlayerExcelEntity : DataWithID<string> 
	{
		public AIPlayerExcelEntity()
		{

		}
		
		/// <summary>
		/// The key is memberName, so two rows with the same memberName resolve to the same ID.
		/// </summary>
		public override string ID
		{
			get { return memberName; }
		}
		/// <summary>
		/// Under protobuf-net, tag numbers identify members on the wire, so changing one stops
		/// older serialized data from filling that member.
		/// </summary>
		[ProtoMember(10)]
		[CSVData("memberName")]
		public string memberName{get;set;}
		[ProtoMember(20)]
		[CSVData("playerNickName")]
		public string playerNickName{get;set;}
		[ProtoMember(30)]
		[CSVData("playerPicName")]
		public string playerPicName{get;set;}
		[ProtoMember(40)]
		[CSVData("level", Translator = "StringToInt")]
		public int level{get;set;}
		[ProtoMember(50)]
		[CSVData("arenaExp", Translator = "StringToInt")]
		public int arenaExp{get;set;}
		[ProtoMember(55)]
		[CSVData("arenaELO", Translator = "StringToFloat")]
		public float arenaELO{get;set;}

		[ProtoMember(59)]
		[CSVData("heroLevel", Translator = "StringToInt")]
		public int heroLevel { get; set; }
		[ProtoMember(60)]
		[CSVData("heroTeam", Translator = "StringToIntList")]
		public List<int> heroTeam{get;set;}
		[ProtoMember(70)]
		[CSVData("heroStar", Translator = "StringToInt")]
		public int heroStar{get;set;}
		[ProtoMember(80)]
		[CSVData("heroRank", Translator = "StringToInt")]
		public int heroRank{get;set;}

		[ProtoMember(85)]
		[CSVData("summitHeroLevel", Translator = "StringToInt")]
		public int summitHeroLevel { get; set; }
		[ProtoMember(90)]
		[CSVData("summitHeroTeam", Translator = "StringToIntList")]
		public  List<int> summitHeroTeam  {get;set;}
		[ProtoMember(100)]
		[CSVData("summitHeroStar", Translator = "StringToInt")]
		public int summitHeroStar{get;set;}
		[ProtoMember(110)]
		[CSVData("summitHeroRank", Translator = "StringToInt")]
		public int summitHeroRank{get;set;}
		
	}


	public class AIPlayerExcelManager : DataWithIDManager<AIPlayerExcelEntity, string>
	{

	}
}

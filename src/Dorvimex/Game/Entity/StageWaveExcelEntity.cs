/*
 * Maps a stage wave row from CSV to its display settings, intro options and list of spawn events.
 * Copy builds an independent copy, so SetBaseLevel can set levels on it without touching the
 * entity it came from.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Data;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class StageWaveExcelEntity : DataWithID<int>
	{
		public override int ID {
			get {
				return id;
			}
		}


		[ProtoMember(10)]
		[CSVData("id",Translator = "StringToInt")]
		public int id {
			get;
			set;
		}

		[ProtoMember(20)]
		[CSVData("displayWaveType",Translator="StringToEnumObject", EnumType=typeof(DisplayWaveType))]
		public DisplayWaveType displayWaveType {
			get;
			set;
		}

		[ProtoMember(30)]
		[CSVData("displayWaveCount", Translator="StringToInt")]
		public int displayWaveCount {
			get;
			set;
		}

		[ProtoMember(40)]
		[CSVData("stageWaveData",Translator = "StringToStageWaveList")]
		public List<StageWaveEntry> stageWaveData {
			get;
			set;
		}

		[CSVData("isIntro", Translator="StringToTFBool")]
		[ProtoMember(50)]
		public bool isIntro {
			get;
			set;
		}

		[ProtoMember(60)]
		[CSVData("introPrefab")]
		public string introPrefab {
			get;
			set;
		}

		#region CSV to data param

		/// <summary>
		/// Every inner list becomes an entry, even one whose tokens all fail to parse.
		/// </summary>
		public object StringToStageWaveList(string str)
		{
			List<StageWaveEntry> returnList = new List<StageWaveEntry> ();
			List<StringList> stringList = (List<StringList>)StringToListOfStringList (str);
			foreach(StringList a in stringList){
				StageWaveEntry dbEntity = new StageWaveEntry(a);

				returnList.Add (dbEntity);
			}
			return returnList;
		}

		#endregion
		public void Copy(StageWaveExcelEntity excel)
		{
			this.id = excel.id;
			this.displayWaveCount = excel.displayWaveCount;
			this.displayWaveType = excel.displayWaveType;
			// Uses a new list of new entries because SetBaseLevel changes entries in place, and
			// sharing them would change the source too.
			this.stageWaveData = new List<StageWaveEntry>();

			foreach(StageWaveEntry entry in excel.stageWaveData)
			{
				StageWaveEntry newEntry = new StageWaveEntry();
				newEntry.Copy(entry);

				this.stageWaveData.Add(newEntry);
			}
			this.introPrefab = excel.introPrefab;
			this.isIntro = excel.isIntro;
		}

		public void SetBaseLevel(int baseLevel)
		{
			foreach(StageWaveEntry entry in this.stageWaveData)
			{
				// Offset 2 with base 10 gives 12; calling again replaces the value rather than
				// adding to it.
				entry.realLevel = entry.levelOffset + baseLevel;
			}
		}
	}
}

/*
 * Holds one spawn event of a stage wave, parsed from a list of tagged tokens, serialized with
 * protobuf and copyable for per-stage level changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Data;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class StageWaveEntry{
		[ProtoMember(10)]
		public StageWaveEventType eventType;

		[ProtoMember(20)]
		public int id;

		[ProtoMember(30)]
		public float seconds= 0;

		[ProtoMember(40)]
		public int count   = 0;

		[ProtoMember(45)]
		public int type    = 0;

		[ProtoMember(50)]
		public int levelOffset=0;

		[ProtoMember(55)]
		public int realLevel=0;

		[ProtoMember(60)]
		public int waveCount=0;   //if it are more than 1, this event will repeat again and again

		[ProtoMember(70)]
		public float size=0f;
			
		[ProtoMember(80)]
		public string onHitPassiveStr = "None";

		public bool isSummon = false;
		public bool isSummoning = false;

		/// <summary>
		/// Each token's first character picks the field and the rest is its value: m monster id, l
		/// levelOffset, t type, c count, d seconds, w waveCount, s size, o passive name.
		/// ["m101","l2","c3","d1.5"] gives monster 101, offset 2, count 3 and 1.5 seconds. Unknown
		/// tags are ignored, and a token that fails to parse leaves its field at the default.
		/// </summary>
		public StageWaveEntry(StringList strList)
		{
			foreach (string str in strList.List)
			{
				try
				{
					string item  = str.Substring(1);
					switch (str[0] )
					{
					case 'm':
						this.eventType = StageWaveEventType.Monster;
						this.id = Convert.ToInt32(item);
						break;

					case 'l':
						this.levelOffset = Convert.ToInt32 (item); 
						break;

					case 't':
						this.type = Convert.ToInt32(item);
						break;

					case 'c':
						this.count = Convert.ToInt32(item);
						break;

					case 'd':
						// Invariant culture parses "1.5" with a dot as the decimal mark whatever
						// the device locale.
						this.seconds = Convert.ToSingle(item, CultureInfo.InvariantCulture);
						break;
						// event times
					case 'w':
						this.waveCount = Convert.ToInt32(item);
						break;
						
						// size
					case 's':
						size = Convert.ToSingle (item, CultureInfo.InvariantCulture);
						break;

						// passive name 
					case 'o':
						onHitPassiveStr = item;
						break;


					default:
						break;
					}
				}
				catch (Exception e)
				{
				}
			}
		}

		public StageWaveEntry (){
			
		}

		public void Copy(StageWaveEntry entry)
		{
			// Copies every serialized field plus isSummon; isSummoning keeps this object's own
			// value.
			this.eventType = entry.eventType;
			this.id = entry.id;
			this.seconds = entry.seconds;
			this.count = entry.count;
			this.type = entry.type;
			this.levelOffset = entry.levelOffset;
			this.realLevel = entry.realLevel;
			this.waveCount = entry.waveCount;
			this.size = entry.size;
			this.onHitPassiveStr = entry.onHitPassiveStr;
			this.isSummon = entry.isSummon;
		}
	}
}

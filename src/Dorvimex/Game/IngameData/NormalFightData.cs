/*
 * Holds a protobuf-serialized stage fight result (win flag, stage id, stars, reward items, raid
 * boss state and damage) and resolves the stage, chapter and episode data from that id.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.IngameData
{
	[ProtoContract]
	public class NormalFightData :FightDataBase
	{
		[ProtoMember(110)]
		public bool isWin;
		[ProtoMember(120)]
		public string id;
		[ProtoMember(140)]
		public int star;

		[ProtoMember(150)]
		public List<ItemDBEntity> itemList = new List<ItemDBEntity>();
		[ProtoMember(160)]
		public RaidBossDBEntity raidBoss;
		[ProtoMember(170)]
		public int bossKey;
		[ProtoMember(180)]
		public int friendId;
		[ProtoMember(191)]
		public bool star1;
		[ProtoMember(192)]
		public bool star2;
		[ProtoMember(193)]
		public bool star3;

		[ProtoMember(200)]
		public BattleResultState resultState;

		[ProtoMember(210)]
		public long currentRaidDamage;

		public NormalFightData ()
		{
		}
		public NormalFightData (string _id){
			id = _id;
		}

		/// <summary>
		/// Goes from id to stage entity to chapter entity to episode id, so id must be set first;
		/// each read repeats the manager lookup.
		/// </summary>
		public string episodeId{
			get{
				return chapterData.episodeId;
			}
		}
		public CampaignChapterExcelEntity chapterData{
			get{
				return stageData.getChapterExcelEntity;
			}
		}
		public Dorvimex.Game.Entity.CampaignStageExcelEntity stageData{
			get{
				return Dorvimex.Game.Entity.CampaignStageExcelManager.Instance.GetDataByID(id);
			}
		}

		/// <summary>
		/// Hands the raw rewards and the player's data to the shared utility, which builds the list
		/// shown to the player.
		/// </summary>
		public List<ItemDBEntity> getDisplayItemList(PlayerData playerData){
			return UtilitiesFunctions.getDisplayItemList(itemList, playerData);
		}
	}
}

/*
 * Maps one far quest enemy entry to the farquest_enemy table, with the wave count, enemy id and
 * creation time. The wave count selects the level definition and the enemy id the stage
 * definition, both fetched on every access, and the two together give the monsters to display.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
	[global::ProtoBuf.ProtoContract]
	[Table("farquest_enemy")]
	public class FarQuestEnemyDBEntity
	{
		[Key]
		public int farQuestKey { get; set; }

		[global::ProtoBuf.ProtoMember(10)]
		[Required]
		public int enemyWaveCount { get; set; }

		[global::ProtoBuf.ProtoMember(20)]
		[Required]
		public int enemyId { get; set; }

		[Required]
		[global::ProtoBuf.ProtoMember(30)]
		public DateTime createTime { get; set; }

		public FarQuestLevelExcelEntity levelExcelEntity
		{
			get
			{
				return DataWithIDManager<FarQuestLevelExcelEntity, int>.Instance.GetDataByID(this.enemyWaveCount);
			}
		}

		public FarQuestStageExcelEntity stageExcelEntity
		{
			get
			{
				return DataWithIDManager<FarQuestStageExcelEntity, int>.Instance.GetDataByID(this.enemyId);
			}
		}

		/// <summary>
		/// Needs both definitions: the level's levelAdjust is passed to the stage to build the
		/// list, and if either definition is missing the result is an empty list.
		/// </summary>
		public List<MonsterExcelEntity> getDisplayMonster(PlayerData playerData)
		{
			if (this.stageExcelEntity != null && this.levelExcelEntity != null)
			{
				int adjust = this.levelExcelEntity.levelAdjust;
				return this.stageExcelEntity.getMonsterDisplayList(playerData, adjust);
			}
			return new List<MonsterExcelEntity>();
		}

		public override string ToString()
		{
			return string.Format("Count={0} \nenemyId={1}", this.enemyWaveCount, this.enemyId);
		}
	}
}

/*
 * Holds one player's raid boss for an activity and the attack records against it, stored in the
 * raid_boss and raid_boss_record tables and sent over protobuf. Boss stats come from activity and
 * stage wave tables. getBossWaveExcelData builds a per-level copy of the first wave once, and
 * maxHp and getBossExcelData read its first entry. Encount, Dead and Escape move state forward,
 * and each does nothing when called from a state it does not accept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table("raid_boss")]
	public class RaidBossDBEntity
	{
		/// <summary>
		/// activityId is assigned before ActivityExcel is read, because that lookup needs it to
		/// find the base encounter chance. escapeTime stays at DateTime.MinValue until Encount sets
		/// it.
		/// </summary>
		public RaidBossDBEntity(string activityId, int playerKey, string playerName, int level = 1)
		{
			this.activityId = activityId;
			this.playerKey = playerKey;
			this.playerName = playerName;
			this.damage = 0;
			this.level = level;
			this.currentEncounterChance = ActivityExcel.baseEncounterChance;
			this.recordList = new List<RaidBossRecordDBEntity>();
			this.encounterTime = DateTime.MinValue;
			this.escapeTime = DateTime.MinValue;
			this.state = RaidBossState.WaitingForEncount;
		}
		public RaidBossDBEntity()
		{
			
		}

		[ProtoMember(10)]
		[Key]
		public int bossKey { get; set; }

		[ProtoMember(20)]
		[Required]
		public string activityId { get; set; }
		/// <summary>
		/// Filled from activityId on first read and then reused.
		/// </summary>
		private RaidBossActivityExcelEntity _activityExcel;
		public RaidBossActivityExcelEntity ActivityExcel
		{
			get
			{
				if (_activityExcel == null)
				{
					_activityExcel = DataWithIDManager<RaidBossActivityExcelEntity, string>.Instance.GetDataByID(activityId);
				}
				return _activityExcel;
			}
		}
		[ForeignKey("playerKey")]
		public PlayerDBEntity bossOwner { get; set; }

		[ProtoMember(25)]
		public int playerKey { get; set; }

		[ProtoMember(30)]
		[Required]
		public string playerName { get; set; }

		[ProtoMember(40)]
		[Required]
		public long damage { get; set; }

		[ProtoMember(60)]
		[Required]
		public float currentEncounterChance { get; set; }

		[ProtoMember(70)]
		[Required]
		public DateTime encounterTime { get; set; }

		[ProtoMember(80)]
		[Required]
		public DateTime escapeTime { get; set; }

		[ProtoMember(90)]
		[Required]
		public int level { get; set; }

		[ProtoMember(100)]
		[Required]
		public RaidBossState state { get; set; }
		
		private StageWaveExcelEntity _waveExcelData;

		public bool isDead 
		{
			get
			{
				// Damage within one millionth of maxHp is snapped up to maxHp. For example, with
				// maxHp 10,000,000, any damage above 9,999,990 becomes 10,000,000. Reading isDead
				// can therefore change damage.
				if (damage > maxHp * 0.999999)
					damage = maxHp;
				return damage >= maxHp;
			}
		}
		/// <summary>
		/// Before Encount, escapeTime is DateTime.MinValue, so this is already true. It is also
		/// true whenever the activity is outside its time window.
		/// </summary>
		public bool isEscape { get { return (ActivityExcel.isActivityInTime(DateTime.Now) == false) || (DateTime.Now > escapeTime); } }
		public long maxHp
		{
			get 
			{ 
				// HP is the table's base life times the count coefficient and the level step,
				// multiplied by the level and hp coefficients floored to two decimals, then
				// floored to a whole number.
				StageWaveExcelEntity waveExcel = getBossWaveExcelData();
				StageWaveEntry waveEntry = waveExcel.stageWaveData[0];
				MonsterLevelExcelEntity monsterLevelExcel =
					DataWithIDManager<MonsterLevelExcelEntity, Int32>.Instance.
					GetDataByID(waveEntry.realLevel);
				MonsterTypeExcelEntity monsterTypeExcel =
					DataWithIDManager<MonsterTypeExcelEntity, Int32>.Instance.
					GetDataByID(waveEntry.type);
				MonsterCountExcelEntity monsterCountExcel =
					DataWithIDManager<MonsterCountExcelEntity, Int32>.Instance.
					GetDataByID(waveEntry.waveCount);
				// Each boss level adds 25%, so level 1 gives 1.0 and level 5 gives 2.0.
				float monsterStepCoeff = 1 + (level-1) * 0.25f;
				// Truncates to two decimals: for example, 1.5 × 1.237 = 1.8555 becomes 1.85.
				double realMonsterCoeff = System.Math.Floor((double)monsterLevelExcel.monsterLevelCoeff * (double)monsterLevelExcel.hpCoeff * 100)/100;
				double hp =
					monsterTypeExcel.monsterTypeAttributeBase[AttributeType.Life] *
					monsterCountExcel.monsterCountCoeff[AttributeType.Life] * monsterStepCoeff;
				long hpInt = (long)Math.Floor(realMonsterCoeff * hp);
				return hpInt;
			}
		}

		public MonsterExcelEntity getBossExcelData()
		{
			StageWaveExcelEntity waveExcel = getBossWaveExcelData();
			StageWaveEntry waveEntry = waveExcel.stageWaveData[0];
			MonsterExcelEntity monsterExcelEntity = MonsterExcelManager.Instance.GetDataByID(waveEntry.id);
			return monsterExcelEntity;
		}

		public StageWaveExcelEntity getBossWaveExcelData()
		{
			if (_waveExcelData == null)
			{
				// A fresh entity is filled by Copy, so the base level and size set below go on
				// this instance rather than on the object the data manager returns.
				_waveExcelData = new StageWaveExcelEntity();

				_waveExcelData.Copy(
					DataWithIDManager<StageWaveExcelEntity, Int32>.Instance.
					GetDataByID(ActivityExcel.stageExcel.stageWaveIdList[0]));

				// Level 1 keeps the table's base level, while level 3 with a step of 5 raises it
				// by 10.
				_waveExcelData.SetBaseLevel((level - 1) * ActivityExcel.bossLevelStep);

				for (int i = 0; i < _waveExcelData.stageWaveData.Count; i++)
				{
					StageWaveEntry stageWaveEntry = _waveExcelData.stageWaveData[i];

					// Size grows by 0.02 per level and caps at 2: level 10 gives 1.2, and level 50
					// and above give 2.
					stageWaveEntry.size = Math.Min(2, 1 + level * 0.02f);
				}
			}

			return _waveExcelData;
		}
		
		[NotMapped]
		[ProtoMember(110)]
		public List<RaidBossRecordDBEntity> recordList = new List<RaidBossRecordDBEntity>();

		/// <summary>
		/// Copies only damage, encounter chance, the two times and state. Keys, activity, level,
		/// owner and recordList are left as they are.
		/// </summary>
		public void CopyPartialData(RaidBossDBEntity newData)
		{
			damage = newData.damage;
			currentEncounterChance = newData.currentEncounterChance;
			encounterTime = newData.encounterTime;
			escapeTime = newData.escapeTime;
			state = newData.state;
		}

		public void Encount()
		{
			// The times are set only on this transition, so repeated calls keep the first escape
			// deadline.
			if (state == RaidBossState.WaitingForEncount)
			{
				state = RaidBossState.Encounting;
				encounterTime = DateTime.Now;
				escapeTime = encounterTime + ActivityExcel.escapeTime;
			}
		}

		public void Dead()
		{
			if (state == RaidBossState.Encounting)
			{
				state = RaidBossState.Dead;
			}
		}

		public void Escape()
		{
			// Dead and Escape are final, because none of these methods leaves either state.
			if (state == RaidBossState.Encounting 
				|| state == RaidBossState.WaitingForEncount)
			{
				state = RaidBossState.Escape;
			}
		}

		public bool isAbleToGetReward(int playerKey)
		{
			// Returns the flag of the first record whose attackerKey matches, and a player with no
			// record gets false.
			if (recordList == null || recordList.Count == 0)
			{
				return false;
			}
			RaidBossRecordDBEntity record = recordList.Find(r => r.attackerKey == playerKey);
			return record != null && record.isAbleToGetReward;
		}

		public enum RaidBossState
		{
			WaitingForEncount = 0,
			Encounting = 1,
			Escape = 2,
			Dead = 3
		}

		/// <summary>
		/// bossOwner is formatted through its own ToString, and null prints as empty.
		/// </summary>
		public override string ToString()
		{
			return
				string.Format(
					"a {0},bo {1},lv {2},pk {3},st {4}",
					activityId, bossOwner, level, playerKey, state);
		}
	}

	[ProtoContract]
	[Table("raid_boss_record")]
	public class RaidBossRecordDBEntity
	{
		public RaidBossRecordDBEntity()
		{

		}

		[ProtoMember(10)]
		[Key]
		public int recordKey { get; set; }

		[ForeignKey("bossKey")]
		public RaidBossDBEntity raidBoss { get; set; }
		[ProtoMember(12)]
		public int bossKey { get; set; }

		[ProtoMember(15)]
		[Required]
		public int attackerKey { get; set; }

		[ProtoMember(20)]
		[Required]
		public string attackerNickName { get; set; }

		[ProtoMember(30)]
		[Required]
		public int attackerLevel { get; set; }

		[ProtoMember(40)]
		[Required]
		public long damage { get; set; }

		[ProtoMember(50)]
		[Required]
		public string usingTeamString { get; set; }

		[ProtoMember(60)]
		[Required]
		public DateTime attackTime { get; set; }

		[ProtoMember(70)]
		[Required]
		public bool isAbleToGetReward { get; set; }
	}
}

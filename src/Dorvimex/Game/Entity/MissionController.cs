/*
 * Tracks a player's missions and history counters in memory. recordTable holds one
 * MissionRecordDBEntity per mission id and historyTable holds counters by history type and
 * parameter id; both are serialized, while typeToIdTable, an index from requirement type to
 * mission ids, is not and has to be rebuilt with reAddAllRecord after decoding. Game events enter
 * through addMissionCount or finishStage, which add progress to enabled records found through that
 * index. finishMissionAndCheckNewMission marks a record done, grants its bonus items and calls
 * recheckAllMission, which creates records for missions whose prerequisite is finished and that
 * checkAvalible accepts.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Factory;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using UnityEngine;
namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class MissionController
	{
		/// <summary>
		/// Not a ProtoMember, so it is empty after deserialization until reAddAllRecord runs;
		/// addMissionCount reaches only missions listed here.
		/// </summary>
		public Dictionary<MissionRequireType,HashSet<int>> typeToIdTable = new Dictionary<MissionRequireType, HashSet<int>>();
		[ProtoMember(10)]
		public Dictionary<int,MissionRecordDBEntity> recordTable = new Dictionary<int, MissionRecordDBEntity>();
		[ProtoMember(20)]
		public Dictionary<PlayerHistroyType,Dictionary<int,PlayerHistoryDBEntity>> historyTable = new Dictionary<PlayerHistroyType, Dictionary<int, PlayerHistoryDBEntity>>();
		/// <summary>
		/// Applies count to every enabled record indexed under rType in one of three ways:
		/// parameter-matched types add count only when the mission's first requirement parameter
		/// equals inputId, TargetRaidBossLevel replaces progress with count, and every other type
		/// adds count unconditionally.
		/// </summary>
		public void addMissionCount(MissionRequireType rType, int count = 1,string inputId = ""){
			if (this.typeToIdTable.ContainsKey(rType)) {
				foreach(int mid in this.typeToIdTable[rType]){
					if(this.recordTable.ContainsKey(mid)&&this.recordTable[mid].isEnable){
						// For example, a SpecificCampaignVictoryCount mission whose
						// requireParams[0] is "Elite" gains count only when finishStage passes
						// episodeId "Elite".
						if(rType == MissionRequireType.ObtainItemCount||
							rType ==  MissionRequireType.SpendItemCount ||
							rType == MissionRequireType.BuyMerchantItemCount||
							rType == MissionRequireType.TargetHeroIncreaseFightPower||
							rType == MissionRequireType.TargetHeroIncreaseEquip||
							rType == MissionRequireType.TargetHeroIncreaseLevel||
							rType == MissionRequireType.TargetHeroIncreaseRank||
							rType == MissionRequireType.TargetHeroIncreaseStar||
							rType == MissionRequireType.SpecificCampaignVictoryCount){
							// Any exception here, such as from a null excelData or an empty
							// requireParams, is swallowed, so that one mission is skipped and the
							// loop goes on.
							try{
								string param0 = this.recordTable[mid].excelData.requireParams[0];
								if(param0 == inputId){
									this.recordTable[mid].progressCount+=count;

								}
							}catch(Exception){
							}
						}else if(rType == MissionRequireType.TargetRaidBossLevel){
							// This branch runs outside any try block, so an exception while
							// reading the parameter propagates to the caller and stops the
							// remaining missions.
							string param0 = this.recordTable[mid].excelData.requireParams[0];
							if(param0 == inputId){
								this.recordTable[mid].progressCount = count;
							}
						}else{
							// Plain accumulation: a NormalCount mission at progress 2 given count
							// 1 moves to 3.
							this.recordTable[mid].progressCount+=count;
						}
							
					}
				}
			}
		}
		/// <summary>
		/// A record whose missionId already exists is not replaced, but the id is still indexed; a
		/// record without excelData is stored yet never indexed, so addMissionCount skips it.
		/// </summary>
		public void addRecord(MissionRecordDBEntity record){
			if(!this.recordTable.ContainsKey(record.missionId)){
				this.recordTable.Add (record.missionId, record);
			}
			if (record.excelData != null) {
				if(!this.typeToIdTable.ContainsKey(record.excelData.missionRequireType)){
					this.typeToIdTable.Add(record.excelData.missionRequireType,new HashSet<int>());
				}
				this.typeToIdTable[record.excelData.missionRequireType].Add(record.missionId);
			}
		}
		/// <summary>
		/// Rebuilds the index from recordTable; HashSet ignores ids already present, so repeated
		/// calls add no duplicates.
		/// </summary>
		public void reAddAllRecord(){
			foreach(var item in this.recordTable)
			{
				var record = item.Value;
				if (record.excelData != null) {
					if(!this.typeToIdTable.ContainsKey(record.excelData.missionRequireType)){
						this.typeToIdTable.Add(record.excelData.missionRequireType,new HashSet<int>());
					}
					this.typeToIdTable[record.excelData.missionRequireType].Add(record.missionId);
				}
			}
		}
		/// <summary>
		/// Normal and NormalPlus chapters feed NormalCount, Elite and ElitePlus feed EliteCount,
		/// WeekDay feeds WeekdayCount, and every chapter also feeds SpecificCampaignVictoryCount
		/// keyed by its episodeId; a stage without a chapter changes nothing.
		/// </summary>
		public void finishStage(CampaignStageExcelEntity stage,int count = 1){
			CampaignChapterExcelEntity theChapter = stage.getChapterExcelEntity;
			if(theChapter!=null){
				switch (theChapter.episodeId) {
				case "Normal":
				case "NormalPlus":
					this.addMissionCount(MissionRequireType.NormalCount,count);
					break;
				case "Elite":
				case "ElitePlus":
					this.addMissionCount(MissionRequireType.EliteCount,count);
					break;
				case "WeekDay":
					this.addMissionCount(MissionRequireType.WeekdayCount,count);
					break;
				}
				this.addMissionCount(MissionRequireType.SpecificCampaignVictoryCount,count, theChapter.episodeId);
			}
		}
		public bool isFinished(int id)
		{
			// Id 0 counts as finished, matching recheckAllMission where requirePreviousMission 0
			// means there is no prerequisite; unknown ids count as unfinished.
			if (id == 0) {
				return true;
			}
			return this.recordTable.ContainsKey(id) && this.recordTable[id].isFinished;
		}
		public bool finishMissionAndCheckNewMission(int id, PlayerData pData){
			// Only a known, unfinished mission is marked and rewarded, so a second call grants no
			// bonus again; the recheck runs either way and the method returns false on every path,
			// dropping the list of new records.
			if (this.recordTable.ContainsKey (id) && !this.recordTable[id].isFinished) {
				this.recordTable [id].isFinished = true;
				if (this.recordTable [id].excelData != null && this.recordTable [id].excelData.bonusTokenList != null) {
					foreach (var item in this.recordTable[id].excelData.bonusTokenList) {
						GainItemGOP changeItemGOP = new GainItemGOP (item);
						changeItemGOP.execute (pData);
					}
				}
			}
            recheckAllMission(pData);
			return false;
		
		}
		/// <summary>
		/// Considers only missions without a record: those with no prerequisite or whose
		/// prerequisite record is finished; each that also passes checkAvalible gets a new record,
		/// which is returned. A mission chained behind one created in this same pass waits for a
		/// later call, because new records start unfinished.
		/// </summary>
		public List<MissionRecordDBEntity> recheckAllMission(PlayerData pData)
		{
			List<MissionRecordDBEntity> haveNewMissionList = new List<MissionRecordDBEntity> ();
			foreach (var aMission in MissionExcelManager.Instance.GetList)
			{
				bool needCheck = false;
				if (!this.recordTable.ContainsKey (aMission.id)) {
					if (aMission.requirePreviousMission == 0) {
						needCheck = true;
					} else {
						if (this.recordTable.ContainsKey (aMission.requirePreviousMission) && this.recordTable[aMission.requirePreviousMission].isFinished) {
							needCheck = true;
						}
					}
				}
				if (needCheck && aMission.checkAvalible (pData,this,true)) {
					MissionRecordDBEntity newRecord = this.createNewRecord (aMission, pData);
					haveNewMissionList.Add (newRecord);
				}

			}
			return haveNewMissionList;
		
		}

		/// <summary>
		/// Creates a missing record without checking prerequisites or checkAvalible.
		/// </summary>
		public MissionRecordDBEntity getOrCreateRecord(MissionExcelEntity mission, PlayerData pData)
		{
			if (!this.recordTable.ContainsKey (mission.id)) {
				return this.createNewRecord (mission, pData);
			}
			return this.recordTable [mission.id];
		}

		/// <summary>
		/// New records start enabled, unfinished and at progress 0 and go through addRecord so they
		/// are indexed by requirement type; for an existing id the stored record is re-indexed and
		/// returned unchanged.
		/// </summary>
		public MissionRecordDBEntity createNewRecord(MissionExcelEntity mission, PlayerData pData){
			if (!this.recordTable.ContainsKey (mission.id)) {
				MissionRecordDBEntity entity = DataFactoryBase.Instance.createMissionRecord(pData, pData.playerDBEntity);
				entity.progressCount = 0;
				entity.missionId = mission.id;
				entity.isFinished = false;
				entity.isEnable = true;
				this.addRecord(entity);
				return entity;
			}
			this.addRecord (this.recordTable [mission.id]);
			return this.recordTable [mission.id];
		}

		/// <summary>
		/// Keeps the first history for each type and paramId pair; a later entry with the same pair
		/// is ignored, not merged.
		/// </summary>
		public void addHistory(PlayerHistoryDBEntity history){
			if (!this.historyTable.ContainsKey (history.historyType)) {
				this.historyTable.Add(history.historyType, new Dictionary<int, PlayerHistoryDBEntity>());
			}
			Dictionary<int, PlayerHistoryDBEntity> thisDic = this.historyTable [history.historyType];
			if (!thisDic.ContainsKey (history.paramId)) {
				thisDic.Add (history.paramId, history);
			}

		}
		/// <summary>
		/// Creates an entry starting at quantity or adds to the existing one: calls with quantity 1
		/// then 2.5 for the same type and paramId leave 3.5.
		/// </summary>
		public void addHistoryQuantity(PlayerData playerData,PlayerHistroyType historyType,int paramId=0,float quantity = 1){
			if (!this.historyTable.ContainsKey (historyType)) {
				this.historyTable.Add(historyType, new Dictionary<int, PlayerHistoryDBEntity>());
			}
			Dictionary<int, PlayerHistoryDBEntity> thisDic = this.historyTable [historyType];
			if (!thisDic.ContainsKey (paramId)) {
				PlayerHistoryDBEntity newEntity = DataFactoryBase.Instance.createHistoryDBEntity (playerData, playerData.playerDBEntity.playerKey);
				newEntity.historyType = historyType;
				newEntity.paramId = paramId;
				newEntity.quantity = quantity;
				thisDic.Add (paramId, newEntity);
			} else {
				thisDic[paramId].quantity += quantity;
			}

		}

		/// <summary>
		/// Returns 0 for a missing type or paramId, so a counter never created and one holding zero
		/// look the same.
		/// </summary>
		public float getHistoryCount(PlayerHistroyType historyType,int paramId=0){
			if (!this.historyTable.ContainsKey (historyType)) {
				return 0;
			}
			if (!this.historyTable [historyType].ContainsKey (paramId)) {
				return 0;
			}
			return this.historyTable [historyType] [paramId].quantity;
		}
	}
}

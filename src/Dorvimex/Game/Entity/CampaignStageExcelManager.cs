/*
 * Indexes campaign stage rows by chapter and stage number on top of the inherited ID store, and
 * answers lookups from that index. The lookups are per-chapter sorted stages, a chapter split into
 * blocks, and filters by drop item, episode or clear bonus. Init builds the chapter index once
 * from the loaded list. AddDataByID and the remove methods then keep the index in step with the
 * base table, so it stays correct only when entries change through them.
 */
using UnityEngine;
using System.Collections.Generic;   
using System;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.DataStructures;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
	
namespace Dorvimex.Game.Entity
{
	public class CampaignStageExcelManager : DataWithIDManager<CampaignStageExcelEntity,string> {
		public static CampaignStageExcelManager Instance = new CampaignStageExcelManager();

		//chapterId, stageId , dataStringId
		private Dictionary<string, SortedDictionary<int, CampaignStageExcelEntity>> stageTable;

		protected override bool Init (bool forceInit = false)
		{
			var result = base.Init (forceInit);

			// Built only while null, so later Init calls keep the index as AddDataByID and the
			// remove methods left it; a row repeating a chapterId and stageId overwrites the
			// earlier one.
			if (stageTable == null) {
				stageTable = new Dictionary<string, SortedDictionary<int, CampaignStageExcelEntity>> ();
				foreach (var item in m_list) {
					if (!stageTable.ContainsKey (item.chapterId)) {
						stageTable.Add (item.chapterId, new SortedDictionary<int, CampaignStageExcelEntity> ());
					}
					stageTable[item.chapterId][item.stageId] = item;
				}
			}

			return result;

		}

		//get stage data list by chapter and sort by stageId
		public SortedDictionary<int, CampaignStageExcelEntity> getStagesInOneChapter(string chapter){
			// Returns the live inner dictionary, so a caller that changes it changes the index; an
			// unknown chapter gets a new empty one.
			if (stageTable.ContainsKey (chapter)) {
				return stageTable [chapter];
			}
			return new SortedDictionary<int, CampaignStageExcelEntity> ();
		}
			
		/// <summary>
		/// Splits a chapter's stages, in stageId order, into consecutive blocks. A block closes
		/// after a stage whose replay type is not CannotReplay, after one with clear bonus items,
		/// or after the last stage. An open block is also flushed when the replay type changes.
		/// Example: stages 1 and 2 CannotReplay with bonus items on 2, 3 CannotReplay and 4
		/// replayable give [1,2], [3], [4].
		/// </summary>
		public List<List<CampaignStageExcelEntity>> getChapterStagesAsBlock(string chapter){
			var totalList = getStagesInOneChapter (chapter);
			var output = new List<List<CampaignStageExcelEntity>> (); 
			if (totalList != null && totalList.Count > 0) {
				bool stopFlag = false;
				CampaignReplayAbleType currentReplayAbleType = totalList.Values.First ().campaignReplayAbleType;
				List<CampaignStageExcelEntity> currentBlock = new List<CampaignStageExcelEntity> ();
				foreach (var t in totalList) {
					// if difference type, addToOutput
					if (currentReplayAbleType != t.Value.campaignReplayAbleType) {
						if (currentBlock.Count > 0) {
							var tmpBlock = currentBlock;
							output.Add (tmpBlock);
							currentBlock = new List<CampaignStageExcelEntity> ();
						}
					}
					currentReplayAbleType = t.Value.campaignReplayAbleType;

					// if campaign ReplayAble type != 0, addToOutput
					if (t.Value.campaignReplayAbleType != CampaignReplayAbleType.CannotReplay) {
						stopFlag = true;
					}

					// if it is clear bonus, addToOutput
					else if (null !=  t.Value.clearBonusItems && t.Value.clearBonusItems.Count > 0) {
						stopFlag = true;
					}   

					// is last one, addToOutput
					else if (t.Key == totalList.Keys.Last()) {
						stopFlag = true;
					}

					currentBlock.Add (t.Value);

					if (stopFlag) {
						var outputBlock = currentBlock;
						output.Add (outputBlock);
						currentBlock = new List<CampaignStageExcelEntity> ();
						stopFlag = false;
					}
				}
			}
			return output;
		}

		public CampaignStageExcelEntity getStage(string episode,int chapter, int stage){
			// The key is episode, chapter and stage joined by underscores, so ("e1", 2, 3) looks
			// up "e1_2_3".
			return CampaignStageExcelManager.Instance.GetDataByID (episode+"_"+chapter.ToString () + "_" + stage.ToString());
		}

		public List<CampaignStageExcelEntity> getStagesDropItem(int itemId)
		{
			List<CampaignStageExcelEntity> result = new List<CampaignStageExcelEntity>();
			// Scans every stage, and a stage is added once however often the item id appears in
			// its list.
			foreach (CampaignStageExcelEntity stageEntity in this.GetList)
			{
				if (stageEntity.displayDropItems.Contains(itemId))
				{
					result.Add(stageEntity);
				}
			}
			return result;
		}

		public void removeAllDataByCID(string chapterId){
			//Get CID's table
			List<DorvimexTuple<string,int>> removeIdList = new List<DorvimexTuple<string,int>> ();
			if (stageTable.ContainsKey (chapterId)) {
				foreach (var stageInfo in stageTable [chapterId]) {
					removeIdList.Add (new DorvimexTuple<string, int> (chapterId, stageInfo.Key));
				}
			}
			foreach (var d in removeIdList) {
				removeDataByCSID (d.item1, d.item2);
			}
		}

		public void removeDataByCSID(string chapterId, int stageId){
			DelDataByID (chapterId + "_" + stageId);
			// A stage missing from the index is ignored here after the base removal.
			if (stageTable.ContainsKey (chapterId) && stageTable[chapterId].ContainsKey(stageId)) {
				stageTable [chapterId].Remove (stageId);
			}

		}

		public override void AddDataByID (CampaignStageExcelEntity value, string id)
		{
			//important before super.(it will use table containKey, but its new object id is diff to old id, so it will parse error) 
			if (m_tbl.ContainsKey (value.ID)) {
				removeDataByCSID (value.chapterId, value.stageId);
			}

			//important set table
			var cid = value.chapterId;
			var sid = value.stageId;
			if (!stageTable.ContainsKey (cid)) {
				stageTable.Add (cid, new SortedDictionary<int, CampaignStageExcelEntity> ());
			}
			stageTable [cid] [sid] = value;

			// Stored in the base table under chapterId_stageId, so chapter "c1" stage 4 gives
			// "c1_4", the same key removeDataByCSID deletes.
			base.AddDataByID (value, cid + "_" + sid);
		}

		public List<CampaignStageExcelEntity> getBonusStageData(string episodeId) 
		{
			var stageList = getStageByEpisode (episodeId);
			var resultEntityList = new List<CampaignStageExcelEntity>();
			// Keeps stages with clear bonus items and non-empty bonus text whose chapter entity
			// reports the same episode, in base-list order.
			for (int i = 0; i < stageList.Count; i++) {
				if(	null != stageList [i].clearBonusItems && stageList [i].clearBonusItems.Count > 0 &&
					null != stageList [i].getBonusText && stageList [i].getBonusText != string.Empty) 
				{
					if (stageList [i].getChapterExcelEntity.episodeId == episodeId) {
						resultEntityList.Add (stageList [i]);
					}
				}
			}
			return resultEntityList;
		}
		/// <summary>
		/// Same bonus test as getBonusStageData, applied to one chapter in stageId order.
		/// </summary>
		public List<CampaignStageExcelEntity> getBonusStageDataByChapter(string chapter){
			var stageList = getStagesInOneChapter (chapter).Values.ToList ();
			var resultEntityList = new List<CampaignStageExcelEntity>();
			for (int i = 0; i < stageList.Count; i++) {
				if(	null != stageList [i].clearBonusItems && stageList [i].clearBonusItems.Count > 0 &&
					null != stageList [i].getBonusText && stageList [i].getBonusText != string.Empty) 
				{
					resultEntityList.Add (stageList [i]);
				}
			}
			return resultEntityList;
		}
		/// <summary>
		/// Linear scan keeping base-list order; an unknown episode yields an empty list.
		/// </summary>
		public List<CampaignStageExcelEntity> getStageByEpisode(string episodeId){
			var allStage = GetList;
			var resultList = new List<CampaignStageExcelEntity> ();
			for (int i = 0; i < allStage.Count; i++) {
				if (allStage [i].episodeId == episodeId) {
					resultList.Add (allStage [i]);

				}
			}  
			return resultList;
		}
	}
}

/*
 * Tracks a player's campaign star records both as rows of the "star" table and as an in-memory
 * lookup keyed by episode ID, then chapter ID, then stage ID. StarContainer is filled by setData,
 * which files each StarDBEntity under the episode, chapter and stage it resolves through the
 * campaign data managers. The getData overloads resolve a stage definition and return its record.
 * When none exists, they create and insert a zero-star record through DataFactoryBase, so reads
 * can grow the table. StarDBEntity persists only the stage id string and the star value, and looks
 * up its stage, chapter and episode anew on every access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;

using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class StarContainer
    {
        /// <summary>
        /// This is the container's only serialized member; the nesting mirrors the keys that
        /// setData and getData derive from each stage.
        /// </summary>
        [ProtoMember(10)]
        public Dictionary<string, Dictionary<int, Dictionary<int, StarDBEntity>>> dataTable = new Dictionary<string, Dictionary<int, Dictionary<int, StarDBEntity>>>();
        public StarContainer() { }
        //<episode id, <chapter id, <stage id, star quota>>>

        public StarContainer(ICollection<StarDBEntity> starData)
        {
            setData(starData);      
        }

        /// <summary>
        /// Merges into whatever dataTable already holds, and a record whose stage key already
        /// exists replaces the earlier one. Each record's keys come from the stage lookup chain, so
        /// an id with no stage definition throws NullReferenceException here.
        /// </summary>
        public void setData(ICollection<StarDBEntity> starData)
        {
            foreach (StarDBEntity starentity in starData)
            {
                //<episode id, <chapter id, <stage id. star quota>>>
                if (!dataTable.ContainsKey(starentity.episodeId))
                {
                    dataTable.Add(starentity.episodeId, new Dictionary<int, Dictionary<int, StarDBEntity>>());
                }
                if (!dataTable[starentity.episodeId].ContainsKey(starentity.chapterId))
                {
                    dataTable[starentity.episodeId].Add(starentity.chapterId, new Dictionary<int, StarDBEntity>());

                }

                dataTable[starentity.episodeId][starentity.chapterId][starentity.stageId] = starentity;

            }            
        }

        public StarDBEntity getData(String id, PlayerData playerData)
        {
            CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(id);
            return getData(stage, playerData);
        }

        public StarDBEntity getData(string episodeId, int chapter, int stage, PlayerData playerData)
        {
            CampaignStageExcelEntity stageEntity = CampaignStageExcelManager.Instance.getStage(episodeId, chapter, stage);
            return getData(stageEntity, playerData);
        }

        /// <summary>
        /// A null stage returns null without touching dataTable. Otherwise, missing episode and
        /// chapter levels are created, and a missing stage gets a new record from createStarRecord
        /// with id set to the stage's ID and star 0. That record stays in the table, so later calls
        /// return the same object.
        /// </summary>
        public StarDBEntity getData(CampaignStageExcelEntity s, PlayerData playerData)
        {
            StarDBEntity ret = null;
            if (s != null)
            {
                //<episode id, <chapter id, <stage id, star quota>>>
                if (!dataTable.ContainsKey(s.episodeId))
                {
                    dataTable.Add(s.episodeId, new Dictionary<int, Dictionary<int, StarDBEntity>>());
                }
                if (!dataTable[s.episodeId].ContainsKey(s.getChapterExcelEntity.chapterId))
                {
                    dataTable[s.episodeId].Add(s.getChapterExcelEntity.chapterId, new Dictionary<int, StarDBEntity>());

                }
                if (!dataTable[s.episodeId][s.getChapterExcelEntity.chapterId].ContainsKey(s.stageId))
                {
                    ret = DataFactoryBase.Instance.createStarRecord(playerData, playerData.playerDBEntity);
                    ret.id = s.ID;
                    ret.star = 0x00000000;
                    dataTable[s.episodeId][s.getChapterExcelEntity.chapterId].Add(s.stageId, ret);//default value
                }
                ret = dataTable[s.episodeId][s.getChapterExcelEntity.chapterId][s.stageId];
                
            }
            return ret;
        }

        /// <summary>
        /// Creates empty episode and chapter levels when they are absent and returns the live inner
        /// dictionary, so entries added to it appear in the container; it never creates stage
        /// records.
        /// </summary>
        public Dictionary<int, StarDBEntity> getChapterTable(string episodeId, int chapter)
        {

            //<episode id, <chapter id, <stage id, star quota>>>
            if (!dataTable.ContainsKey(episodeId))
            {
                dataTable.Add(episodeId, new Dictionary<int, Dictionary<int, StarDBEntity>>());
            }
            if (!dataTable[episodeId].ContainsKey(chapter))
            {
                dataTable[episodeId].Add(chapter, new Dictionary<int, StarDBEntity>());
            }

            return dataTable[episodeId][chapter];
        }
    }




    [ProtoContract]
    [Table("star")]
    public class StarDBEntity
    {
        public StarDBEntity()
    	{
    	}
        [ProtoMember(10)]
    	[Key]
        public int key { get;set;}
        [ForeignKey("playerKey")]
        public PlayerDBEntity playerDBEntity { get; set; }
        [ProtoMember(20)]
        [Required]
        public int playerKey { get; set; }

        [ProtoMember(30)]
    	public string id { get; set; }
    	[ProtoMember(40)]
    	public int star { get; set; }

    	/// <summary>
    	/// Resolved from id on every read with nothing cached, so stageId, chapterId and episodeId
    	/// each repeat the lookup chain. If the lookup yields null, stageId, chapter and the
    	/// members after them throw NullReferenceException.
    	/// </summary>
    	[NotMapped]
    	public CampaignStageExcelEntity stage
        {
        	get
            {
        		return CampaignStageExcelManager.Instance.GetDataByID(id);
        	}
        }
    	[NotMapped]
    	public int stageId {get{return stage.stageId;}}

    	[NotMapped]
    	public CampaignChapterExcelEntity chapter
        {
        	get
            {
        		return stage.getChapterExcelEntity;
        	}
        }
        [NotMapped]
        public int chapterId { get { return chapter.chapterId; } }

    	[NotMapped]
    	public CampaignEpisodeExcelEntity episode
        {
        	get
            {
        		return chapter.getEpisodeExcelEntity;
        	}
        }
        [NotMapped]
        public string episodeId { get { return episode.episodeId; } }
        
    }
}

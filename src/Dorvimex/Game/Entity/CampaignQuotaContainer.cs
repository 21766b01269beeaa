/*
 * Keeps a player's campaign replay quotas in a three-level table keyed by episode id, chapter id
 * and stage id, and hands out the quota record for a stage. setData loads stored records into the
 * table. getData finds the stage definition, picks the key from its replay type, then creates a
 * record, returns an unstored placeholder, or refreshes an existing record against the refresh
 * rule. getChapterTable creates any missing level on the way, so lookups also grow the table,
 * which is the only state and the one serialized member.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class CampaignQuotaContainer
    {
        /// <summary>
        /// Episode id to chapter id to key; the key is a stage id for per-stage quotas and 0 for a
        /// quota shared by a whole chapter. Serialized as protobuf field 10.
        /// </summary>
        [ProtoMember(10)]
        public Dictionary<string, Dictionary<int, Dictionary<int, CampaignQuotaDBEntity>>> dataTable = new Dictionary<string, Dictionary<int, Dictionary<int, CampaignQuotaDBEntity>>>();

        /// <summary>
        /// Leaves the table empty until setData is called.
        /// </summary>
        public CampaignQuotaContainer()
        {
        }

        public CampaignQuotaContainer(ICollection<CampaignQuotaDBEntity> datas)
        {
            setData(datas);
        }

        public void setData(ICollection<CampaignQuotaDBEntity> datas)
        {
            // Creates missing episode and chapter levels, then stores each record under its
            // stageId, so a later record with the same episode, chapter and stage replaces an
            // earlier one. A chapter-wide record is only found by getData if it carries stage id
            // 0.
            foreach (var item in datas)
            {
                if (!dataTable.ContainsKey(item.episodeId))
                {
                    dataTable.Add(item.episodeId, new Dictionary<int, Dictionary<int, CampaignQuotaDBEntity>>());
                }
                if (!dataTable[item.episodeId].ContainsKey(item.chapterId))
                {
                    dataTable[item.episodeId].Add(item.chapterId, new Dictionary<int, CampaignQuotaDBEntity>());
                }
                dataTable[item.episodeId][item.chapterId][item.stageId] = item;
            }
        }

        /// <summary>
        /// Resolves the stage definition from the stage manager and defers to the overload below,
        /// where an unknown stage yields null.
        /// </summary>
        public CampaignQuotaDBEntity getData(string episodeId, int chapter, int stage, PlayerData playerData)
        {
            var stageExcel = CampaignStageExcelManager.Instance.getStage(episodeId, chapter, stage);
            return getData(stageExcel, playerData);
        }

        public CampaignQuotaDBEntity getData(CampaignStageExcelEntity stageExcel, PlayerData playerData)
        {
            // No stage definition means no quota.
            if(stageExcel == null)
            {
                return null;
            }
            var id = stageExcel.stageId;
            // Fetching the chapter table here also creates empty episode and chapter levels for
            // this stage, even when nothing is added later.
            var chapterTable = getChapterTable(stageExcel.episodeId, stageExcel.getChapterExcelEntity.chapterId);

            // ByChapter stages share the slot at key 0, so every stage of the chapter draws from
            // the same record; other types keep the stage id.
            if(stageExcel.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
            {
                id = stageExcel.stageId;
            }
            else if (stageExcel.campaignReplayAbleType == CampaignReplayAbleType.ByChapter)
            {
                id = 0;
            }

            CampaignQuotaDBEntity quota = null;
            // A missing entry is created and stored only for limited replay types; the default
            // value and NoLimit fall to the else branch.
            if (!chapterTable.ContainsKey(id))
            {
                if(stageExcel.campaignReplayAbleType != default(CampaignReplayAbleType) &&
                   stageExcel.campaignReplayAbleType != CampaignReplayAbleType.NoLimit)
                {
                    // The factory builds the record for this player, and it is added to the table
                    // before its fields are set, so the stored entry and the returned one are the
                    // same object.
                    quota = DataFactoryBase.Instance.createCampaignStage(playerData, playerData.playerDBEntity);
                    chapterTable.Add(id, quota);
                    // A chapter quota records the chapter's ID and a stage quota the stage's ID,
                    // and either starts at its maximum.
                    if (stageExcel.campaignReplayAbleType == CampaignReplayAbleType.ByChapter)
                    {
                        quota.id = stageExcel.getChapterExcelEntity.ID;
                        quota.idType = CampaignQuotaDBEntity.IdType.Chapter;
                        quota.quota = quota.maximumQuota;
                    }
                    else if (stageExcel.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
                    {
                        quota.id = stageExcel.ID;
                        quota.idType = CampaignQuotaDBEntity.IdType.Stage;
                        quota.quota = quota.maximumQuota;                        
                    }
                    // Sets the start point for the next refresh check.
                    quota.lastCheckDate = playerData.synchronizedNowTime;
                }
                else
                {
                    // Unlimited stages get a fresh record that is never put in the table, so each
                    // call returns a new object and nothing about it is kept.
                    quota = new CampaignQuotaDBEntity();
                    quota.id = stageExcel.ID;
                    quota.player = playerData.playerDBEntity;
                }                
            }
            else
            {
                quota = chapterTable[id];
                DorvimexTuple<DateTime, string> eventData = null;
                // If the refresh rule reports an event between the last check and now, the quota
                // refills to its maximum and refreshCount resets. For example, last checked
                // yesterday evening, an event this morning, now noon: the quota refills once.
                if (GameDefinitions.Instance.PLAYER_FUNCTION_REFRESH_RULE.getFirstEvent(quota.lastCheckDate, playerData.synchronizedNowTime, out eventData))
                {
                    quota.quota = quota.maximumQuota;
                    quota.refreshCount = 0;
                }
                // Updated on every lookup, so the next call only counts events after this moment.
                quota.lastCheckDate = playerData.synchronizedNowTime;
            }
            return quota;
        }

        /// <summary>
        /// Never returns null; when the episode or chapter level is absent it is created and added
        /// to dataTable first.
        /// </summary>
        public Dictionary<int, CampaignQuotaDBEntity> getChapterTable(string episodeId, int chapter)
        {
            if (!dataTable.ContainsKey(episodeId))
            {
                dataTable.Add(episodeId, new Dictionary<int, Dictionary<int, CampaignQuotaDBEntity>>());
            }
            if (!dataTable[episodeId].ContainsKey(chapter))
            {
                dataTable[episodeId].Add(chapter, new Dictionary<int, CampaignQuotaDBEntity>());
            }
            return dataTable[episodeId][chapter];
        }

        /// <summary>
        /// A stage counts as passed when the player's star record exists with at least one star;
        /// the quota table is not read.
        /// </summary>
        public bool checkStagePassed(string episodeId, int chapterId, int stageId, PlayerData playerData)
        {
            var star = playerData.starContainer.getData(episodeId, chapterId, stageId, playerData);
            if(star!=null && star.star > 0)
            {
                return true;
            }
            return false;
        }

        public bool checkStagePassed(string id, PlayerData playerData)
        {
            // Unknown stage ids count as not passed; otherwise the stage's episode, chapter and
            // stage ids go to the overload above.
            var starExcel = CampaignStageExcelManager.Instance.GetDataByID(id);
            if (starExcel == null) return false;
            return checkStagePassed(starExcel.episodeId, starExcel.getChapterExcelEntity.chapterId, starExcel.stageId, playerData);
        }
    }
}

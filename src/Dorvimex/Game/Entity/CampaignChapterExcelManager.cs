/*
 * Keeps one shared manager for chapter rows and, next to the base lookup by ID, an index from
 * episode id to that episode's chapters sorted by chapterId. Init builds the index once from the
 * loaded list, and AddDataByID keeps it in step for rows added later. Both read the index without
 * a null check, so Init has to run before getChaptersInOneEpisode or AddDataByID.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
	public class CampaignChapterExcelManager : DataWithIDManager<CampaignChapterExcelEntity, string>
	{
		#region Instance

		public static CampaignChapterExcelManager Instance = new CampaignChapterExcelManager();

		#endregion


       Dictionary<string, SortedDictionary<int, CampaignChapterExcelEntity>> chapterTypeTable;

        protected override bool Init(bool forceInit = false)
        {
            bool result = base.Init(forceInit);

            // The index is built only while it is null, so a forced re-init of the base data keeps
            // the old index.
            if (chapterTypeTable == null)
            {
                chapterTypeTable = new Dictionary<string, SortedDictionary<int, CampaignChapterExcelEntity>>();

                foreach (CampaignChapterExcelEntity item in m_list)
                {
                    if (!chapterTypeTable.ContainsKey(item.episodeId))
                    {
                        chapterTypeTable.Add(item.episodeId, new SortedDictionary<int, CampaignChapterExcelEntity>());
                    }

                    // Indexer assignment is used instead of Add, so a second row with the same
                    // episodeId and chapterId replaces the first rather than throwing.
                    chapterTypeTable[item.episodeId][item.chapterId] = item;
                }
            }


            return result;
        }

        /// <summary>
        /// The stored dictionary itself is returned, iterated in ascending chapterId, so edits made
        /// by callers change the index. An unknown episode gets a fresh empty dictionary.
        /// </summary>
        public SortedDictionary<int, CampaignChapterExcelEntity> getChaptersInOneEpisode(string episodeId)
        {
            if (chapterTypeTable.ContainsKey(episodeId))
            {
                return chapterTypeTable[episodeId];
            }

            return new SortedDictionary<int, CampaignChapterExcelEntity>();
        }


        public override void AddDataByID(CampaignChapterExcelEntity value, string id)
        {
            base.AddDataByID(value, id);

            if (!chapterTypeTable.ContainsKey(value.episodeId))
            {
                chapterTypeTable.Add(value.episodeId, new SortedDictionary<int, CampaignChapterExcelEntity>());
            }

            chapterTypeTable[value.episodeId][value.chapterId] = value;
        }
    }
}

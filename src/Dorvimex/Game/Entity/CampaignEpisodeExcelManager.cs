/*
 * Keeps one shared manager for episode rows and adds a query that picks the episodes placed at a
 * given location.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
	public class CampaignEpisodeExcelManager : DataWithIDManager<CampaignEpisodeExcelEntity, string>
	{
		#region Instance

		public static CampaignEpisodeExcelManager Instance = new CampaignEpisodeExcelManager();

        #endregion


        /// <summary>
        /// Every row is compared with ordinal, case-sensitive string equality. The matches come
        /// back in a new list in GetList order, which is empty when nothing matches. A null
        /// location matches rows whose location is null.
        /// </summary>
        public List<CampaignEpisodeExcelEntity> getEpisodeByLocation(string location)
        {
            List<CampaignEpisodeExcelEntity> result = new List<CampaignEpisodeExcelEntity>();


            List<CampaignEpisodeExcelEntity> temp = GetList;

            for(int i =0; i < temp.Count; i++)
            {
                if (temp[i].location == location)
                {
                    result.Add(temp[i]);
                }
            }

            return result;
        }
    }
}

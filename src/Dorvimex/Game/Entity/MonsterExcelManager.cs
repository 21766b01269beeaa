/*
 * Loads monster rows through the base manager, then copies each one into farQuestMonsterIdTable
 * keyed by id, reached through the shared Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class MonsterExcelManager : DataWithIDManager<MonsterExcelEntity, int>
    {
		public static MonsterExcelManager Instance = new MonsterExcelManager();

        public Dictionary<int, MonsterExcelEntity> farQuestMonsterIdTable = new Dictionary<int, MonsterExcelEntity>();

        protected override bool Init(bool forceInit = false)
        {
            if (base.Init(forceInit))
            {
                foreach (var entity in this.m_list)
                {
                    // The first row with a given id wins, and the table is not cleared beforehand,
                    // so entries added by an earlier Init are kept rather than replaced.
                    if (!this.farQuestMonsterIdTable.ContainsKey(entity.id))
                    {
                        this.farQuestMonsterIdTable.Add(entity.id, entity);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

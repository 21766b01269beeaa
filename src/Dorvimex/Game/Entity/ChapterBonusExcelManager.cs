/*
 * Groups chapter reward rows by chapter and orders them by required stars after the inherited
 * store loads them; callers read this through getBonusInOneChapter or the public field.
 */
using UnityEngine;
using System.Collections.Generic;   
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.DataStructures;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
	public class ChapterBonusExcelManager : DataWithIDManager<ChapterBonusExcelEntity,int>{
		public static ChapterBonusExcelManager Instance = new ChapterBonusExcelManager();

		//chapterId, requireStars
		public Dictionary<string, SortedDictionary<int, ChapterBonusExcelEntity>> chapterBonusTable = new Dictionary<string, SortedDictionary<int, ChapterBonusExcelEntity>>();

		protected override bool Init (bool forceInit = false)
		{
			var result = base.Init (forceInit);

			// Filled only when base Init succeeds, and never cleared. A row repeating a chapter
			// and requireStars is skipped, keeping the first, which also keeps
			// SortedDictionary.Add from throwing on a duplicate key.
			if (result) {
				foreach (var item in m_list) {
					if (!chapterBonusTable.ContainsKey (item.chapterId)) {
						chapterBonusTable.Add (item.chapterId, new SortedDictionary<int, ChapterBonusExcelEntity> ());
					}
					if (!chapterBonusTable [item.chapterId].ContainsKey (item.requireStars)) {
						chapterBonusTable [item.chapterId].Add (item.requireStars, item);
					}
				}
			}
			return result;
		}
			
		//get bonus data list by chapter and sort by requireStars
		public SortedDictionary<int, ChapterBonusExcelEntity> getBonusInOneChapter(string chapter){
			// Unknown chapters return null rather than an empty table, so callers must check.
			if (chapterBonusTable.ContainsKey (chapter)) {
				return chapterBonusTable [chapter];
			}
			return null;
		}

	}
}

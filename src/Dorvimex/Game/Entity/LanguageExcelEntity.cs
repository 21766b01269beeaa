/*
 * Language table rows pair an id with a display name. The manager maps a requested language name
 * to an id present in the table, falling back step by step.
 */
using System.Linq;
using ProtoBuf;
using Dorvimex.Game.UI;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class LanguageExcelEntity : DataWithID<string>
    {
        public override string ID
        {
            get { return id; }
        }

        [CSVData("id")]
        [ProtoMember(10)]
        public string id
        { get; set; }

        [CSVData("displayName")]
        [ProtoMember(20)]
        public string displayName
        { get; set; }
    }

    public class LanguageExcelManager : DataWithIDManager<LanguageExcelEntity, string>
    {
        /// <summary>
        /// 单例模式
        /// </summary>
        public static LanguageExcelManager Instance = new LanguageExcelManager();

        /// <summary>
        /// 当语言名不在语言表的时候，后推
        /// </summary>
        public string getLangFileName(string oriName)
        {
            // An exact match is returned unchanged.
            if (GetTable.ContainsKey(oriName))
            {
                return oriName;
            }

            // Otherwise the part before the first hyphen is tried, so "zh-CN" falls back to "zh"
            // when only that row exists.
            if (oriName.Contains('-'))
            {
                string impliedName = oriName.Substring(0, oriName.IndexOf('-'));
                if (GetTable.ContainsKey(impliedName))
                {
                    return impliedName;
                }
            }

            if (GetList.Count > 0)
            {
                // As a last resort it returns the first row in load order.
                return GetList[0].id;
            }

            // An empty string means the table has no rows at all.
            return string.Empty;
        }
    }
}

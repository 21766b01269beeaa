/*
 * Describes unlock conditions, keyed by an id string, with a required level, an enable mode, flags
 * for notifying an unlock event and showing a finger guide, and a localized name. The singleton
 * manager's GetDataByType looks rows up by a SubSystemType member's name. For those lookups to
 * hit, the ids must match the enum names exactly.
 */
using ProtoBuf;
using Dorvimex.Game.UI;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;


namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class LevelConstraintExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// 开启条件名称字典
        /// </summary>
        public static string s_LevelConstraintCategory = "LevelConstraintCategory";

        public override string ID
        {
            // The CSV id is used unchanged as the key. The id comment above lists the two forms it
            // takes: a city-stage condition and a sub-system id.
            get { return id; }
        }

        /// <summary>
        /// 1）city2 =城堡二阶条件
        /// 2） SYSTEM_XX = 需要类似评估的副系统ID（即是它对应的副系统评估，受副系统激活的影响）
        /// </summary>
        [CSVData("id")]
        [ProtoMember(10)]
        public string id
        { get; set; }

        /// <summary>
        /// 开启条件名称
        /// </summary>
        public string getName
        {
            // The name is localized with the id text as key under the category in
            // s_LevelConstraintCategory.
            get { return Localizer.GetLocalization(s_LevelConstraintCategory, id.ToString()); }
        }

        /// <summary>
        /// 需要城堡达到的等级
        /// </summary>
        [CSVData("levelRequire", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int levelRequire
        { get; set; }

        /// <summary>
        /// 触发类型
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("enableMode", Translator = "StringToEnumObject", EnumType = typeof(SubSystemEnableType))]
        [ProtoMember(30)]
        public SubSystemEnableType enableMode
        { get; set; }

        /// <summary>
        /// 是否通知外层解锁事件
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("isNotifyEvent", Translator = "StringToTFBool")]
        [ProtoMember(40)]
        public bool isNotifyEvent
        { get; set; }

        /// <summary>
        /// 是否支持手指引导
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("isDisplayGuide", Translator = "StringToTFBool")]
        [ProtoMember(50)]
        public bool isDisplayGuide
        { get; set; }
    }

    public class LevelConstraintExcelManager : DataWithIDManager<LevelConstraintExcelEntity, string>
    {
        /// <summary>
        /// 单例模式
        /// </summary>
        public static LevelConstraintExcelManager Instance = new LevelConstraintExcelManager();

        public LevelConstraintExcelEntity GetDataByType(SubSystemType subSystemType)
        {
            // Enum ToString yields the member name, for example a member named X looks up row "X".
            // A value with no named member yields its number as text instead.
            return GetDataByID(subSystemType.ToString());
        }
    }
}

/*
 * Describes one tutorial text row keyed by a string id, with its type, a title ID and a picture
 * name. Content and title are not stored text: each read looks them up in localization, content by
 * id and title by tutorialTitleNameID, with error logging off.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using Dorvimex.SevenSouls.Utilities.Localization;
namespace Dorvimex.Game.Entity
{
    [ProtoContract]
	public class TutorialTextExcelEntity : DataWithID<string> 
	{
		public TutorialTextExcelEntity()
		{

		}
		
		public override string ID
		{
			get { return id; }
		}
        /// <summary>
        /// BattleTutorialExcelEntity.showText refers to rows of this table by this id.
        /// </summary>
        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }
        [ProtoMember(20)]
        [CSVData("tutorialType", Translator = "StringToEnumObject", EnumType = typeof(TutorialType))]
        public TutorialType tutorialType { get; set; }
        [ProtoMember(40)]
        [CSVData("tutorialContent")]
        private static string s_tutorialContentCategory = "TutorialContentCategory";
        public string tutorialContent
        {
            get
            {
                return Localizer.GetLocalization(s_tutorialContentCategory, id.ToString(), isShowErrorLog: false);
            }
        }
        [ProtoMember(50)]
        [CSVData("tutorialTitleNameID", Translator = "StringToInt")]
        public int tutorialTitleNameID { get; set; }
        [ProtoMember(60)]
		[CSVData("tutorialTitleName")]
		private static string s_tutorialTitleNameCategory = "TutorialTitleNameCategory";
        public string tutorialTitleName
        {
            get
            {
                return Localizer.GetLocalization(s_tutorialTitleNameCategory, tutorialTitleNameID.ToString(), isShowErrorLog: false);
            }
        }
        [ProtoMember(70)]
        [CSVData("showPicName")]
        public string showPicName { get; set; }
		
	}

    public class TutorialTextExcelManager : DataWithIDManager<TutorialTextExcelEntity, string>
    {

    }
}

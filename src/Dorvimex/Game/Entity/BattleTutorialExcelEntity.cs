/*
 * Describes one battle tutorial step keyed by an integer id, with its trigger and finish
 * conditions kept as raw strings. GetTextList turns the showText IDs into TutorialTextExcelEntity
 * rows by looking each one up in TutorialTextExcelManager.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
	public class BattleTutorialExcelEntity : DataWithID<int> 
	{

		public BattleTutorialExcelEntity()
		{

		}
		
		public override int ID
		{
			get { return id; }
		}
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }
        [ProtoMember(20)]
        [CSVData("triggerStageId")]
        public string triggerStageId { get; set; }
        [ProtoMember(30)]
        [CSVData("triggerCondition")]
        public string triggerCondition { get; set; }
        [ProtoMember(40)]
        [CSVData("finishCondition")]
        public string finishCondition { get; set; }

        /// <summary>
        /// These fields start as empty lists, so GetTextList can loop over showText when no value
        /// was assigned.
        /// </summary>
        [ProtoMember(50)]
        [CSVData("gemState", Translator = "StringToListOfStringList")]
        public List<StringList> gemState = new List<StringList>();
        [ProtoMember(60)]
        [CSVData("showText", Translator = "StringToStringList")]
        public List<string> showText = new List<string>();
        [ProtoMember(70)]
        [CSVData("hintPath", Translator = "StringToIntList")]
        public List<int> hintPath = new List<int>();

        /// <summary>
        /// Keeps showText order and silently drops IDs with no matching row: for showText a, b, c
        /// with b missing, the result holds the rows for a and c.
        /// </summary>
        public List<TutorialTextExcelEntity> GetTextList()
        {
            List<TutorialTextExcelEntity> textExcelList = new List<TutorialTextExcelEntity>();
            foreach(string textID in showText) {
                TutorialTextExcelEntity textExcel = TutorialTextExcelManager.Instance.GetDataByID(textID);
                if (textExcel != null) {
                    textExcelList.Add(textExcel);
                }
            }

            return textExcelList;
        }
	}

    public class BattleTutorialExcelManager : DataWithIDManager<BattleTutorialExcelEntity, int>
    {

    }

}

/*
 * Describes one dialogue line whose key joins its id with a subId. leftName, rightName and content
 * are not stored columns. Each read looks them up in localization with that joined key, using a
 * separate category for each. DialogueExcelManager.getDialogue collects every line that shares an
 * id.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
	public class DialogueExcelEntity : DataWithID<string> 
	{
        
		private static string s_DialogLeftCategory = "DialogLeftCategory";
        private static string s_DialogRightCategory = "DialogRightCategory";
        private static string s_DialogContentCategory = "DialogContentCategory";

		public DialogueExcelEntity()
		{

		}
		
		/// <summary>
		/// An id of 12 and a subId of 3 give 12_3, which is also the localization key for the three
		/// text properties.
		/// </summary>
		public override string ID
		{
			get { return id+"_"+subId; }
		}
        

        [ProtoMember(10)][CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }
		[ProtoMember(20)][CSVData("subId", Translator = "StringToInt")]
        public int subId { get; set; }

        /// <summary>
        /// Computed rather than serialized or read from CSV, which leaves tags 30, 50 and 90
        /// unused. Missing translations are not logged.
        /// </summary>
        public string leftName
        {
            get
            {
                return Localizer.GetLocalization(s_DialogLeftCategory, ID + "", isShowErrorLog: false);
            }
        }
        [ProtoMember(40)][CSVData("leftIcon")]
        public string leftIcon { get; set; }
        
        public string rightName
        {
            get
            {
                return Localizer.GetLocalization(s_DialogRightCategory, ID + "", isShowErrorLog: false);
            }
        }
        [ProtoMember(60)][CSVData("rightIcon")]
        public string rightIcon { get; set; }
        [ProtoMember(70)][CSVData("BGM")]
        public string BGM { get; set; }
        [ProtoMember(80)][CSVData("centerIcon")]
        public string centerIcon { get; set; }
        
        public string content
        {
            get
            {
                return Localizer.GetLocalization(s_DialogContentCategory, ID.ToString(), isShowErrorLog: false);
            }
        }
        [ProtoMember(100)][CSVData("command")]
        public string command { get; set; }
        
        
	}

    public class DialogueExcelManager : DataWithIDManager<DialogueExcelEntity, string>
    {
        public static DialogueExcelManager Instance = new DialogueExcelManager();

        /// <summary>
        /// Scans every row linearly. Results keep GetList order, and an unknown id returns an empty
        /// list.
        /// </summary>
        public List<DialogueExcelEntity> getDialogue(int id)
        {
            List<DialogueExcelEntity> list = new List<DialogueExcelEntity>();
            var tmpList = GetList;
            for(int i=0;i<tmpList.Count;i++)
            {
                if(tmpList[i].id == id)
                {
                    list.Add(tmpList[i]);
                }

            }
            return list;
        }

    }


	
}

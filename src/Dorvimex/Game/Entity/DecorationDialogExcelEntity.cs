/*
 * Chooses which decoration dialog line to show a player. Each row has a priority, conditions
 * parsed from one CSV cell by StirngToConditionDic, a percent chance, and a contentId that becomes
 * a localization key. After a base load, DecorationDialogExcelManager groups rows by priority.
 * getDialog then walks the groups from the highest priority down: rows whose conditions all hold
 * roll their chance, and the first group with any survivor supplies one random pick.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class DecorationDialogExcelEntity : DateTimeEventDataWithID<int>
    {
        /// <summary>
        /// The first cell of each condition group is parsed into these names with Enum.Parse. None
        /// and Click parse, but IsConditionMeet gives them no check.
        /// </summary>
        public enum ConditionType
        {
            None = 0,
            Payment = 1,
            NewUser = 2,
            HasSystemToUnlock = 3,
            Click = 4,
            DayTime = 5,
            NightTime = 6,
            Hour = 7
        }
        private static string s_decorationDialogCategory = "DecorationDialogCategory";

		public DecorationDialogExcelEntity()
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
        [CSVData("priority", Translator = "StringToInt")]
        public int priority { get; set; }
        [ProtoMember(30)]
        [CSVData("condition", Translator = "StirngToConditionDic")]
        public Dictionary<ConditionType, List<string>> condition { get; set; }
        [ProtoMember(40)]
        [CSVData("showChance", Translator = "StringToFloat")]
        public float showChance { get; set; }
        [ProtoMember(50)]
        [CSVData("contentId")]
        public string contentId { get; set; }
        [ProtoMember(60)]
        [CSVData("clickAction", Translator = "StringToEnumObject"  , EnumType = typeof(NavigationType))]
        public NavigationType clickAction { get; set; }
        [ProtoMember(70)]
        [CSVData("clickActionParam")]
        public string clickActionParam { get; set; }

        /// <summary>
        /// The key joins the picture name and contentId with an underscore: lamp and 3 give lamp_3
        /// in DecorationDialogCategory.
        /// </summary>
        public string GetContentString(string decorationPicName)
        {
            return Localizer.GetLocalization(s_decorationDialogCategory, decorationPicName + "_" + contentId, isShowErrorLog: false);
        }

        public object StirngToConditionDic(string str)
        {
            Dictionary<ConditionType, List<string>> ret = new Dictionary<ConditionType, List<string>>();
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                return ret;
            }
            // Each inner list is one condition whose first item is the type and whose remaining
            // items are its arguments, so Hour, 9, 10 becomes Hour mapped to [9, 10].
            List<StringList> ls = (List<StringList>)StringToListOfStringList(str);
            foreach(StringList stringList in ls)
            {
                try
                {
                    // Enum.Parse is case-sensitive here and also accepts numeric text such as 7.
                    // An empty group, an unknown name, or a second group of the same type throws.
                    // The catch skips only that group, so the first group of each type is kept.
                    ConditionType type = (ConditionType)Enum.Parse(typeof(ConditionType), stringList.List[0]);
                    List<string> list = new List<string>();
                    for(int i=1; i<stringList.List.Count; i++)
                    {
                        list.Add(stringList.List[i]);
                    }
                    ret.Add(type, list);
                }
                catch (Exception e)
                {
                    continue;
                }

            }
            return ret;
        }

        /// <summary>
        /// Conditions combine with AND. Once a failing condition sets result to false, nothing sets
        /// it back, so the loop runs to the end. A null table counts as met.
        /// </summary>
        public bool IsConditionMeet(PlayerData playerData)
        {
            bool result = true;
            if(condition == null)
            {
                return true;
            }
            foreach (KeyValuePair<ConditionType, List<string>> kv in condition)
            {
                switch (kv.Key)
                {
                    // Met while total purchased diamonds stay at or below the argument, so 0
                    // admits only players who bought nothing. int.Parse throws on non-numeric
                    // text, and nothing here catches it.
                    case ConditionType.Payment:
                        if(playerData.playerDBEntity.totalPurchaseDiamond > int.Parse(kv.Value[0]))
                        {
                            result = false;
                        }
                        break;
                    case ConditionType.NewUser:
                        // Met until registerTime plus the parsed span has passed on the
                        // synchronized clock.
                        TimeSpan ts = (TimeSpan)StringToTimeSpan(kv.Value[0]);
                        if (playerData.synchronizedNowTime > (playerData.playerDBEntity.registerTime + ts))
                        {
                            result = false;
                        }
                        break;
                    case ConditionType.HasSystemToUnlock:
                        // Met only while a matching LevelConstraintExcelEntity exists and the
                        // player's level is still below its levelRequire. An unknown ID always
                        // fails.
                        LevelConstraintExcelEntity entity = LevelConstraintExcelManager.Instance.GetDataByID(kv.Value[0]);
                        if (entity == null)
                            result = false;
                        else if (playerData.playerDBEntity.levelData.level >= entity.levelRequire)
                        {
                            result = false;
                        }
                        break;
                    // DayTime covers hours 6 through 16 inclusive. NightTime is its exact
                    // complement: 17 to 23 and 0 to 5.
                    case ConditionType.DayTime:
                        if (playerData.synchronizedNowTime.Hour > 16 || playerData.synchronizedNowTime.Hour < 6)
                        {
                            result = false;
                        }
                        break;
                    case ConditionType.NightTime:
                        if(playerData.synchronizedNowTime.Hour <= 16 && playerData.synchronizedNowTime.Hour >= 6)
                        {
                            result = false;
                        }
                        break;
                    case ConditionType.Hour:
                        // The hour is compared as decimal text, so arguments must be written as 9,
                        // not 09.
                        if(!kv.Value.Contains(""+ playerData.synchronizedNowTime.Hour))
                        {
                            result = false;
                        }
                        break;

                }

            }
            return result;

        }
	}



    public class DecorationDialogExcelManager : DataWithIDManager<DecorationDialogExcelEntity, int>
    {
        public static DecorationDialogExcelManager Instance = new DecorationDialogExcelManager();
        public SortedDictionary<int, List<DecorationDialogExcelEntity>> dialogExcelPriorityDic = new SortedDictionary<int, List<DecorationDialogExcelEntity>>(new DialogPriorityComparer());
        
        protected override bool Init(bool forceInit = false)
        {
            // Grouping happens only after a successful base load.
            bool ret = base.Init(forceInit);
            if (ret)
            {
                dialogExcelPriorityDic.Clear();
                foreach (DecorationDialogExcelEntity entity in GetList)
                {
                    if (!dialogExcelPriorityDic.ContainsKey(entity.priority))
                    {
                        dialogExcelPriorityDic.Add(entity.priority, new List<DecorationDialogExcelEntity>());
                    }
                    dialogExcelPriorityDic[entity.priority].Add(entity);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns null when no group yields a candidate. A lower group is reached only when every
        /// row in the higher groups failed its conditions or its roll.
        /// </summary>
        public DecorationDialogExcelEntity getDialog(PlayerData playerData)
        {
            List<DecorationDialogExcelEntity> ls = new List<DecorationDialogExcelEntity>();
            foreach(List<DecorationDialogExcelEntity> entityList in dialogExcelPriorityDic.Values)
            {
                foreach(DecorationDialogExcelEntity entity in entityList)
                {
                    if (entity.IsConditionMeet(playerData))
                    {
                        System.Random rnd = new System.Random();
                        // Next(100) yields 0 to 99, so showChance acts as a percent. A value of 30
                        // passes on 30 of 100 draws, 100 or more always passes, and 0 or less
                        // never does.
                        int i = rnd.Next(100);
                        if (i < entity.showChance)
                        {
                            ls.Add(entity);
                        }
                            
                    }
                }
                if(ls.Count >0 )
                {
                    break;
                }
            }
            if(ls.Count == 0)
            {
                return null;
            }
            System.Random r = new System.Random();
            int idx = r.Next(ls.Count);
            
            return ls[idx];
        }
        public class DialogPriorityComparer : IComparer<int>
        {
            public DialogPriorityComparer() { }

            /// <summary>
            /// The order is reversed: priorities 1, 5, 3 iterate as 5, 3, 1.
            /// </summary>
            public int Compare(int x, int y)
            {
                if (x < y) { return 1; }
                if (x > y) { return -1; }
                return 0;
            }
        }


    }

}

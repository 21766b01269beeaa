using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Core.Data
{
    /// <summary>
    /// The cell translators shared by every table row. A [CSVData] attribute names one of these
    /// (or one written on the row class itself) as its Translator; each takes the cell text and
    /// returns the value for the member. Lists are written with ':' between values and ';'
    /// between groups, e.g. "101:5;102:1".
    /// </summary>
    public class DataBase
    {
        public const char LIST_SPLIT_MARK = ':';
        public const char GROUP_SPLIT_MARK = ';';

        public static DateTime CurrentTime
        {
            get { return DateTime.Now; }
        }

        private static string clean(string str)
        {
            if (str == null)
                return string.Empty;
            return str.Replace("\n", string.Empty).Replace("\r", string.Empty).Trim();
        }

        public object StringToInt(string str)
        {
            str = clean(str);
            if (str == string.Empty)
                return 0;
            return Convert.ToInt32(str);
        }

        /// <summary>
        /// An empty cell reads as -1 instead of 0.
        /// </summary>
        public object StringToIntNullReturnNegative(string str)
        {
            str = clean(str);
            if (str == string.Empty)
                return -1;
            return Convert.ToInt32(str);
        }

        public object StringToFloat(string str)
        {
            str = clean(str);
            if (str == string.Empty)
                return 0f;
            return Convert.ToSingle(str, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "T"/"TRUE"/"1" (any case) is true, anything else false.
        /// </summary>
        public object StringToTFBool(string str)
        {
            str = clean(str).ToUpperInvariant();
            return str == "T" || str == "TRUE" || str == "1";
        }

        /// <summary>
        /// Parses the member name (or number) of the given enum; an empty cell gives the enum's
        /// zero value.
        /// </summary>
        public object StringToEnumObject(string str, Type enumType)
        {
            str = clean(str);
            if (str == string.Empty)
                return Enum.ToObject(enumType, 0);
            return Enum.Parse(enumType, str, true);
        }

        public object StringToStringList(string str)
        {
            List<string> result = new List<string>();
            str = clean(str);
            if (str == string.Empty)
                return result;
            foreach (string part in str.Split(LIST_SPLIT_MARK))
            {
                result.Add(part.Trim());
            }
            return result;
        }

        public object StringToIntList(string str)
        {
            List<int> result = new List<int>();
            foreach (string part in (List<string>)StringToStringList(str))
            {
                if (part != string.Empty)
                    result.Add(Convert.ToInt32(part));
            }
            return result;
        }

        public object StringToListOfStringList(string str)
        {
            List<StringList> result = new List<StringList>();
            str = clean(str);
            if (str == string.Empty)
                return result;
            foreach (string group in str.Split(GROUP_SPLIT_MARK))
            {
                if (group.Trim() == string.Empty)
                    continue;
                StringList list = new StringList();
                list.List = (List<string>)StringToStringList(group);
                result.Add(list);
            }
            return result;
        }

        /// <summary>
        /// "key:value;key:value"; a later repeat of a key overwrites the earlier one.
        /// </summary>
        public object StringToIntIntDictionary(string str)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();
            foreach (StringList pair in (List<StringList>)StringToListOfStringList(str))
            {
                if (pair.List.Count == 2)
                    result[Convert.ToInt32(pair.List[0])] = Convert.ToInt32(pair.List[1]);
            }
            return result;
        }

        /// <summary>
        /// "start:end", both ends included; a single number is a range of one value.
        /// </summary>
        public object StringToIntRange(string str)
        {
            List<int> values = (List<int>)StringToIntList(str);
            if (values.Count == 0)
                return new IntRange(0, 0);
            return new IntRange(values[0], values[values.Count - 1]);
        }

        public object StringToFloatRange(string str)
        {
            List<string> values = (List<string>)StringToStringList(str);
            if (values.Count == 0)
                return new FloatRange(0f, 0f);
            return new FloatRange((float)StringToFloat(values[0]), (float)StringToFloat(values[values.Count - 1]));
        }
    }
}

using System;

namespace Dorvimex.Core.Libraries.CSV
{
    /// <summary>
    /// Marks a member of a table row as filled from the column named here. Translator names the
    /// method (on the row, or inherited from DataBase) that turns the cell text into the value;
    /// without one the text itself is stored. EnumType is passed as the translator's second
    /// argument, for StringToEnumObject.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class CSVDataAttribute : Attribute
    {
        public CSVDataAttribute(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }

        public string Translator { get; set; }

        public Type EnumType { get; set; }
    }
}

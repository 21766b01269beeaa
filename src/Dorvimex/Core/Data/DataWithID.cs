namespace Dorvimex.Core.Data
{
    /// <summary>
    /// One row of a table (or one stored record), found in its manager by ID. Each row class
    /// overrides ID with its key member.
    /// </summary>
    public class DataWithID<TKey> : DataBase
    {
        public virtual TKey ID
        {
            get { return default(TKey); }
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Core.Data
{
    /// <summary>
    /// Holds one table: the rows in file order (m_list) and by ID (m_tbl). The rows come from
    /// DataStream, a protobuf list of TEntity written by CSVConverter, read on the first Init;
    /// records sent by the server are added with AddDataByID or absorbAllData instead. Reads do not
    /// load: the loader calls Initialize, and a manager's own Init may rebuild its indexes there.
    /// A subclass declaring its own static Instance registers itself as the shared instance when
    /// it is created, so DataWithIDManager&lt;TEntity, TKey&gt;.Instance and the subclass's
    /// Instance are the same object.
    /// </summary>
    public class DataWithIDManager<TEntity, TKey> where TEntity : DataWithID<TKey>
    {
        private static DataWithIDManager<TEntity, TKey> s_instance;

        public static DataWithIDManager<TEntity, TKey> Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // A table's own manager class registers itself from its static Instance, so it
                    // is created first wherever the table is reached from.
                    foreach (System.Type type in typeof(TEntity).Assembly.GetTypes())
                    {
                        if (type.BaseType == typeof(DataWithIDManager<TEntity, TKey>))
                            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    }
                    if (s_instance == null)
                        new DataWithIDManager<TEntity, TKey>();
                }
                return s_instance;
            }
        }

        protected List<TEntity> m_list = new List<TEntity>();
        protected Dictionary<TKey, TEntity> m_tbl = new Dictionary<TKey, TEntity>();
        protected bool m_inited = false;

        /// <summary>
        /// The table's bytes, read (and then dropped) by the next Init.
        /// </summary>
        public Stream DataStream { get; set; }

        public DataWithIDManager()
        {
            s_instance = this;
        }

        public void Initialize(bool forceInit = false)
        {
            Init(forceInit);
        }

        /// <summary>
        /// Loads the table once (or again when forced) and returns true when it did; rows with
        /// a repeated ID stay in m_list, and m_tbl keeps the first of them.
        /// </summary>
        protected virtual bool Init(bool forceInit = false)
        {
            if (!forceInit && m_inited)
                return false;

            m_list = new List<TEntity>();
            m_tbl = new Dictionary<TKey, TEntity>();
            if (DataStream != null)
            {
                Stream stream = DataStream;
                DataStream = null;
                switch (CSVConverter.DefaultCryption)
                {
                    case CSVConverter.CryptOption.Base64:
                        stream = new CryptoStream(stream, new FromBase64Transform(), CryptoStreamMode.Read);
                        break;
                    case CSVConverter.CryptOption.No:
                        break;
                }
                List<TEntity> rows = ProtoBuf.Serializer.Deserialize<List<TEntity>>(stream);
                stream.Close();
                if (rows != null)
                    m_list.AddRange(rows);
            }
            foreach (TEntity row in m_list)
            {
                if (!m_tbl.ContainsKey(row.ID))
                    m_tbl.Add(row.ID, row);
            }
            m_inited = true;
            return true;
        }

        public List<TEntity> GetList
        {
            get
            {
                return m_list;
            }
        }

        public Dictionary<TKey, TEntity> GetTable
        {
            get
            {
                return m_tbl;
            }
        }

        /// <summary>
        /// Null when no row has this ID.
        /// </summary>
        public virtual TEntity GetDataByID(TKey id)
        {
            TEntity result;
            if (id != null && m_tbl.TryGetValue(id, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Adds the row, or replaces the row that has this ID.
        /// </summary>
        public virtual void AddDataByID(TEntity value, TKey id)
        {
            TEntity old;
            if (m_tbl.TryGetValue(id, out old))
            {
                int index = m_list.IndexOf(old);
                if (index >= 0)
                    m_list[index] = value;
                else
                    m_list.Add(value);
            }
            else
            {
                m_list.Add(value);
            }
            m_tbl[id] = value;
        }

        public virtual void DelDataByID(TKey id)
        {
            TEntity old;
            if (m_tbl.TryGetValue(id, out old))
            {
                m_tbl.Remove(id);
                m_list.Remove(old);
            }
        }

        /// <summary>
        /// Empties the table and marks it loaded, so that it is filled only by what is added next.
        /// </summary>
        public virtual void clearAllAndSetAsInit()
        {
            m_list = new List<TEntity>();
            m_tbl = new Dictionary<TKey, TEntity>();
            m_inited = true;
        }

        public void absorbAllData(List<TEntity> list)
        {
            if (list == null)
                return;
            foreach (TEntity value in list)
            {
                AddDataByID(value, value.ID);
            }
        }
    }
}

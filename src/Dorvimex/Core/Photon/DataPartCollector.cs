using System.Collections.Generic;

namespace Dorvimex.Core.Photon
{
    /// <summary>
    /// Use to collect split data part into a whole piece of data
    /// </summary>
    public class DataPartCollector
    {
        /// <summary>
        /// 255 marks "no code yet", so a real message using code 255 is never locked in and accepts
        /// every code.
        /// </summary>
        public static readonly byte DefaultCode = 255;
        // Ensure that the first part won't startly ignore from its header.
        byte m_code = DefaultCode;

        // Unknown length because of last part marker is not arrive.
        private int m_totalParts = 0;


        // The whole piece of data is filled
        public bool IsFull = false;

        //Collects all the data part, keyed by part index
        private Dictionary<int, string> m_dataParts = new Dictionary<int, string>();

        public string Data = null;

        public byte Code { get { return m_code; } }

        public void Insert(byte code, string data, int part, bool isLastPart)
        {
            //Initialize the Header of DataPartCollector.
            if (m_code == DefaultCode)
            {
                m_code = code;
            }
            //If the insert data header mismatched, drop the part.
            else if (m_code != code)
            {
                // Once the first part fixes the code, parts with other codes are dropped until the
                // collector is rebuilt; the code is not reset after assembly.
                return;
            }

            //A part index must not be negative.
            if (part < 0)
            {
                return;
            }

            //Get the total length
            if (isLastPart)
            {
                // The total is only known when the last part arrives; parts may come in any order.
                m_totalParts = part + 1;
            }

            // A duplicate index overwrites the earlier part without changing the count.
            m_dataParts[part] = data;


            //Every part is filled.
            if ((m_totalParts != 0) && (m_dataParts.Count == m_totalParts))
            {
                IsFull = true;
                // The count can match while indices are missing, for example parts 0, 2, 5 with
                // last part 1 gives total 2 and count 3 mismatching, or stray high indices filling
                // the count.
                for (int i = 0; (i < m_totalParts) && (IsFull); i++)
                {
                    if (!m_dataParts.ContainsKey(i))
                    {
                        IsFull = false;
                    }
                }


                //When data is full, combine all the slices.
                if (IsFull)
                {
                    // Data keeps the last assembled message until the next one completes; IsFull
                    // stays true after assembly.
                    Data = null;
                    for (int i = 0; i < m_totalParts; i++)
                    {
                        Data += m_dataParts[i];
                    }
                    
                    //Clear the list for repetitive assembly.
                    m_dataParts.Clear();
                    m_totalParts = 0;
                }
            }
        }
    }
}

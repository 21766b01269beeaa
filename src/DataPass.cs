using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static store for handing values between screens by string key; it lives for the whole process.
/// </summary>
public class DataPass
{

    private DataPass()
    {

    }
    static Dictionary<string, object> m_parameters = new Dictionary<string, object>();

    /// <summary>
    /// try to get the specific arguments from the data passing 
    /// </summary>
    /// <param name="str"></param>
    /// <param name="obj"></param>
    /// <returns> is caught, otherwise out null</returns>
    public static bool GetParameter(string str, out object obj)
    {
        bool result = GetParameter(str, out obj, true);
        return result;
    }
    /// <summary>
    /// try to get the specific arguments from the data passing 
    /// </summary>
    /// <param name="str"></param>
    /// <param name="obj"></param>
    /// <returns> is caught, otherwise out null</returns>
    public static bool GetParameter<T>(string str, out T obj)
    {
        // The parameter is removed after a successful read, as with the non-generic form.
        bool result = GetParameter<T>(str, out obj, true);
        return result;

    }
    /// <summary>
    /// try to get the specific arguments from the data passing 
    /// </summary>
    /// <param name="str"></param>
    /// <param name="obj"></param>
    /// <returns> is caught, otherwise out null</returns>
    public static bool GetParameter(string str, out object obj, bool deleteOnGet)
    {
        bool result = m_parameters.TryGetValue(str, out obj);
        if (result)
        {
            if (deleteOnGet)
            {
                m_parameters.Remove(str);
            }
        }
        return result;
    }
    /// <summary>
    /// try to get the specific arguments from the data passing 
    /// </summary>
    /// <param name="str"></param>
    /// <param name="obj"></param>
    /// <returns> is caught, otherwise out null</returns>
    public static bool GetParameter<T>(string str, out T obj, bool deleteOnGet)
    {
        object outObj = null;

        bool result;
        obj = default(T);
        result = m_parameters.TryGetValue(str, out outObj);
        if (result)
        {
            if (deleteOnGet)
            {
                m_parameters.Remove(str);
            }
        }
        if (result)
        {
            // The cast throws InvalidCastException when the stored value is not a T; the key has
            // already been removed by then when deleteOnGet is true.
            obj = (T)outObj;
        }

        return result;
    }
    /// <summary>
    /// try to delete the specific arguments from the data passing 
    /// </summary>
    /// <param name="str"></param>
    /// <returns> true if it was deleted, otherwise false</returns>
    public static bool ClearParameter(string str)
    {
        if (m_parameters.ContainsKey(str))
        {
            m_parameters.Remove(str);
            return true;
        }
        return false;
    }

    /// <summary>
    /// set the specific arguments from the data passing. if contains the element is true, it will replace. 
    /// </summary>
    /// <param name="str"></param>
    /// <param name="obj"></param>
    /// <returns>it false if it replace the data, otherwise true</returns>
    public static bool SetParameter(string str, object obj , bool replace = true)
    {

        // Returns false whenever the key already exists, whether or not replace overwrote it; true
        // only for a new key.
        if (m_parameters.ContainsKey(str))
        {
            if (replace)
            {
                m_parameters[str] = obj;
            }
            return false;
        }
        m_parameters[str] = obj;
        return true;
    }

    /// <summary>
    /// set the specific arguments from the data passing. if contains the element is true, it will replace. 
    /// </summary>
    /// <param name="str"></param>
    /// <param name="obj"></param>
    /// <returns>it false if it replace the data, otherwise true</returns>
    public static bool SetParameter<T>(string str, T obj , bool replace=true)
    {

        if (m_parameters.ContainsKey(str))
        {
            if (replace)
            {
                m_parameters[str] = obj;
            }
            return false;
        }
        m_parameters[str] = obj;
        return true;
    }

    public static bool HasParameter(string str)
    {
        return m_parameters.ContainsKey(str);
    }
}

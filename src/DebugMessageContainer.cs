/*
 * Keeps one shared log of debug text lines with a size cap, which a UI reader pulls by index.
 * DebugLog writes into the lazily created single instance. Each message is split so that every
 * stored entry is one line ending in a newline. The oldest lines are dropped once the cap is
 * passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugMessageContainer
{
    /// <summary>
    /// GetInstance
    /// </summary>
    private static DebugMessageContainer m_instance = null;
    private static System.Object syncRoot = new System.Object();

    public static DebugMessageContainer GetInstance
    {
        get
        {
            if (m_instance == null)
            {
                lock (syncRoot)
                {
                    m_instance = new DebugMessageContainer();
                }
            }
            return m_instance;
        }
    }

    public static void DebugLog(string debugMsg)
    {
        GetInstance.Add(debugMsg);
    }
    
    private DebugMessageContainer()
    {

    }
    
    private List<string> m_debugMsgList = new List<string>();
    private int m_maxListCount = 500;

    public void Add(string msg)
    {
        // Splitting on newlines turns a message "a\nb" into two entries, "a\n" and "b\n". A
        // message that ends in a newline adds one more entry holding just "\n".
        var splitMsg = msg.Split('\n');
        foreach (var element in splitMsg)
        {
            var newMsg = element + "\n";
            m_debugMsgList.Add(newMsg);
        }

        // Trims from the front so the newest 500 lines remain. For example, adding 3 lines to a
        // full list removes the 3 oldest.
        while (m_debugMsgList.Count > m_maxListCount)
        {
            m_debugMsgList.RemoveAt(0);
        }
    }

    public int getListCount()
    {
        return m_debugMsgList.Count;
    }

    public string getTargetIndex(int index)
    {
        // An index past the end returns null instead of throwing.
        if (index >= m_debugMsgList.Count)
        {
            return null;
        }

        return m_debugMsgList[index];
    }
}

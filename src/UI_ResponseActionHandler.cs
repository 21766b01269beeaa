/*
 * Stores a list of callbacks per client request name. When DoAction is called for that name, it
 * runs them one per frame on CoroutineRunner and then deletes the entry, so each registration runs
 * once. The dictionary is created lazily on first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_ResponseActionHandler
{
    private static Dictionary<string, List<System.Action>> m_responseActionDict;

    public static void AddToDict(string clientRequestName, List<System.Action> responseActionList)
    {
        initQueue();
        // Null lists are ignored, and a name already present keeps its first list until the run
        // for it removes the entry.
        if(responseActionList != null && !m_responseActionDict.ContainsKey(clientRequestName))
        {
            m_responseActionDict.Add(clientRequestName, responseActionList);
        }

    }

    private static void initQueue()
    {
        if(m_responseActionDict == null)
        {
            m_responseActionDict = new Dictionary<string, List<System.Action>>();
        }
    }

    /// <summary>
    /// 作Server Response
    /// </summary>
    public static void DoAction(string clientRequestName)
    {
        initQueue();
        if(m_responseActionDict.Count>0 && m_responseActionDict.ContainsKey(clientRequestName))
        {
            var actionList = m_responseActionDict[clientRequestName];
            if (actionList != null)
            {
                CoroutineRunner.Instance.StartCoroutine(doActionList(actionList, clientRequestName));
            }
        }
    }

    /// <summary>
    /// Three actions run over three frames, each followed by a yield, and the entry is removed
    /// after the last one; an empty list is removed at once, without yielding.
    /// </summary>
    public static IEnumerator doActionList(List<System.Action> actionList,string clientRequestName)
    {
        //有訊息時
        if (actionList.Count > 0)
        {
            var doCounter = 0;
            while (true)
            {
                //判斷做完所有訊息回應操作
                if (doCounter >= actionList.Count)
                {
                    break;
                }
                //做訊息回應操作
                System.Action action = actionList[doCounter];
                action.Invoke();
                doCounter++;
                yield return null;
            }
            //移除原本的訊息
            removeAction(clientRequestName);
            yield return null;
        }
        else
        {
            removeAction(clientRequestName);
        }
    }

    private static void removeAction(string clientRequestName)
    {
        if (m_responseActionDict.ContainsKey(clientRequestName))
        {
            m_responseActionDict.Remove(clientRequestName);
        }
    }

}

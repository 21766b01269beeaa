/*
 * Pairs a time with a callback and its arguments, and ParamEventComparer orders such events by
 * time so a list sorts earliest first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 带参数的回调时间
/// </summary>
public class ParamEvent
{
    public float time;
    public ParamsDelegate paramsDelegate;
    public object[] objs;
    public ParamEvent(float _time,ParamsDelegate _paramsDelegate,object[] _objs)
    {
        time = _time;
        paramsDelegate = _paramsDelegate;
        objs = _objs;
    }
    public delegate void ParamsDelegate(params object[] objs);
    public void invoke()
    {
        // Without a delegate, invoke does nothing.
        if(paramsDelegate!=null)
        {
            paramsDelegate(objs);
        }
    }
}

public class ParamEventComparer :IComparer<ParamEvent>
{
    int IComparer<ParamEvent>.Compare(ParamEvent a,ParamEvent b)
    {
        return a.time.CompareTo(b.time);
    }

}

/*
 * Keeps reusable instances of a component prefab. New clones go under parentTransform and are
 * recorded in both the full list and the free queue. getOneComponent takes from that queue,
 * creating one first if it is empty, and destroyOneComponent only queues an instance again. Two
 * subclasses also point each new instance back at its pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Component 箱子
/// </summary>
[System.Serializable]
public class ComponentPool<T> where T : Component
{
    public Transform parentTransform;
    public T componentPrefab;
    private List<T> _allComponent = new List<T>();
    public List<T> allComponent
    {
        get
        {
            return _allComponent;
        }
    }

    /// <summary>
    /// Free instances awaiting reuse, while allComponent keeps every instance created, in use or
    /// not.
    /// </summary>
    public Queue<T> destroyPool = new Queue<T>();

    public virtual void init(int count=0){
        for(int i=0;i<count;++i){
            createOneAndPutInDestroy();
        }
    }

    public virtual T createOneAndPutInDestroy(){
        T t = GameObject.Instantiate(componentPrefab) as T;
        t.transform.SetParent(parentTransform);
        // Scale is set to one after reparenting, so the clone takes on its parent's scale.
        t.transform.localScale = Vector3.one;
        destroyPool.Enqueue(t);
        allComponent.Add(t);
        return t;
    }

    public virtual T getOneComponent(){
        if(destroyPool.Count == 0){
            createOneAndPutInDestroy();
        }
        return destroyPool.Dequeue();
    }

    public virtual void destroyOneComponent(T t){
        destroyPool.Enqueue(t);
    }
}

/// <summary>
/// 宝石箱子
/// </summary>
[System.Serializable]
public class GemPool : ComponentPool<ReGemContainer>
{
    
}

/// <summary>
/// 宝石连线箱子
/// </summary>
[System.Serializable]
public class GemLinePool : ComponentPool<ReGemLine>
{
    
}

/// <summary>
/// 通用视觉效果箱子
/// </summary>
[System.Serializable]
public class RE_GenericEffectPool : ComponentPool<RE_GenericEffect>
{
    public override RE_GenericEffect createOneAndPutInDestroy()
    {
        RE_GenericEffect re_gem = base.createOneAndPutInDestroy();
        re_gem.targetPool = this;
        return re_gem;
    }
}
/// <summary>
/// 消除后的 宝石球 飘到人头上箱子
/// </summary>
[System.Serializable]
public class RE_GemToCharPool : ComponentPool<GemToCharObject>
{
    public override GemToCharObject createOneAndPutInDestroy()
    {
        GemToCharObject re_gem = base.createOneAndPutInDestroy();
        re_gem.targetPool = this;
        return re_gem;
    }
}

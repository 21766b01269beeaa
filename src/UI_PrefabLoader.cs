/*
 * Creates and recycles UI GameObjects by prefab name, keeping its tables in static state shared by
 * all callers. Templates live in m_prefabDict, filled by Initialize from the Pool children or
 * lazily from Resources. Load hands out a queued recycled instance if there is one, and otherwise
 * instantiates a template and names it after the prefab. DestroyGameObject uses that name to queue
 * the object for reuse, up to a per-name cap, or else destroys it. changeSceneClear destroys every
 * template and queued instance and empties all three tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class UI_PrefabLoader : MonoBehaviour{
   
    /// <summary>
    /// This is the per-name cap on queued instances; objects returned beyond it are destroyed.
    /// </summary>
    public const int MAX_SAMEKIND_OBJECT_IN_POOL = 10;

    public GameObject Pool;
    public GameObject RealObjectPool;
    

    /// <summary>
    /// Awake sets this. Without it, returned objects are destroyed immediately and templates loaded
    /// from Resources get no parent.
    /// </summary>
    static UI_PrefabLoader _instance = null;
    /// <summary>
    /// AssetBunlde的GameObject池，放引用
    /// </summary>
    protected static Dictionary<string, GameObject> m_prefabDict = new Dictionary<string, GameObject>();
    /// <summary>
    /// 实体GameObject池，存放显示后return所有的GO
    /// </summary>
    protected static Dictionary<string, Queue<GameObject>> realObjectPool = new Dictionary<string, Queue<GameObject>>();
    /// <summary>
    /// 当指定类型的GameObject被全部Hide时进行destory
    /// </summary>
    public static Dictionary<System.Type, List<GameObject>> gameobjectRetrunWhenHide = new Dictionary<System.Type, List<GameObject>>();


    public static UI_PrefabLoader Instance
    {
        get { return _instance; }
    }


    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 每次场景切换时清空
    /// </summary>
    public void changeSceneClear()
    {
        foreach (GameObject go in m_prefabDict.Values)
        {
            Destroy(go);
        }
        foreach (Queue<GameObject> queue in realObjectPool.Values)
        {
            foreach (GameObject subQueueItem in queue)
            {
                Destroy(subQueueItem);
            }
        }
        m_prefabDict.Clear();
        realObjectPool.Clear();
        gameobjectRetrunWhenHide.Clear();
    }

    public void Initialize()
    {
        // The tables are replaced rather than cleared, so instances queued before are no longer
        // tracked but are not destroyed.
        m_prefabDict = new Dictionary<string, GameObject>();
        realObjectPool =new Dictionary<string, Queue<GameObject>>();

        for (int i = 0; i < Pool.transform.childCount; i++)
        {
            GameObject tempGameObject = Pool.transform.GetChild(i).gameObject;
            // Templates are keyed by GameObject name, and when two Pool children share a name only
            // the first is kept.
            if (tempGameObject != null && !m_prefabDict.ContainsKey(tempGameObject.name))
            {
                m_prefabDict.Add(tempGameObject.name, tempGameObject);
            }
        }
        // Deactivating both containers keeps the templates and parked instances hidden.
        Pool.SetActive(false);
        RealObjectPool.SetActive(false);
    }

    public static GameObject Load(PrefabName prefabName,
        GameObject parentGameObject,
        System.Type parentType)
    {
        return Load(prefabName.ToString(), parentGameObject, parentType);
    }


    public static GameObject Load(string prefabName,
        GameObject parentGameObject,
        System.Type parentType)
    {
        GameObject item = Load(prefabName);
        if (parentGameObject != null)
        {
            // Passing false keeps the local transform values, which are then reset so the item
            // sits at the parent's origin at unit scale; rotation is left unchanged.
            item.transform.SetParent(parentGameObject.transform, false);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
        }
        return item;
    }

    /// <summary>
    /// 加载 GameObject 该prefab是自己控制是DestroyGameObject或者是new
    /// </summary>
    /// <param name="prefabName"></param>
    /// <returns></returns>
    public static GameObject Load(PrefabName prefabName)
    {
        return Load(prefabName.ToString());
    }

    public static GameObject Load(string prefabName)
    {
        if (realObjectPool.ContainsKey(prefabName.ToString()))
        {
            if (realObjectPool[prefabName.ToString()].Count > 0)
            {
                // A recycled instance is returned as it is, still under RealObjectPool until the
                // caller reparents it.
                GameObject returnObject = realObjectPool[prefabName.ToString()].Dequeue();
                return returnObject;
            }
        }
        GameObject go = null;
        string tempPrefabName = prefabName.ToString();
        if (m_prefabDict.ContainsKey(tempPrefabName))
        {
            
            GameObject tempGo = m_prefabDict[tempPrefabName];
            if (tempGo != null)
            {
                go = GameObject.Instantiate(tempGo) as GameObject;
                // The copy takes the prefab name instead of the Instantiate default because
                // DestroyGameObject finds pools by name.
                go.name = prefabName.ToString();
            }
        }
        if (go == null)
        {
            GameObject tempGo = Resources.Load<GameObject>("PrefabLoader/" + prefabName.ToString());

            if (tempGo != null)
            {
                // A copy of the Resources asset becomes the stored template and is parked under
                // Pool.
                GameObject templateGo = GameObject.Instantiate(tempGo) as GameObject;

                if (Instance != null)
                {
                    templateGo.transform.SetParent(Instance.Pool.transform);
                }
                m_prefabDict.Add(prefabName.ToString(), templateGo);
                // The name is now registered, so the recursive call takes the template branch and
                // instantiates a named copy.
                return Load(prefabName);
            }   
        }
        // The result is null when the name is not queued, not registered and not found under
        // Resources/PrefabLoader.
        return go;
    }

    /// <summary>
    /// 将该Prefab返回池子中，返回是否已回收
    /// </summary>
    /// <param name="gameObj"></param>
    public static bool DestroyGameObject(GameObject gameObj)
    {
        bool recyled = false;
        if (gameObj != null && Instance != null && Instance.RealObjectPool != null)
        {
            #region 可recycle
            // The object moves under RealObjectPool before the pool decision, so even one
            // destroyed afterwards leaves its old parent first.
            gameObj.transform.SetParent(Instance.RealObjectPool.transform);
            // Only names with a registered template can be recycled; any other object is
            // destroyed.
            if (m_prefabDict.ContainsKey(gameObj.name))
            {
                if (!realObjectPool.ContainsKey(gameObj.name))
                {
                    realObjectPool.Add(gameObj.name, new Queue<GameObject>());
                }
                if (realObjectPool[gameObj.name].Count < MAX_SAMEKIND_OBJECT_IN_POOL)
                {
                    recyled = true;
                    realObjectPool[gameObj.name].Enqueue(gameObj);
                }
            }
            #endregion
            if (!recyled)
            {
                // Destroy is deferred to the end of the frame, so the object still exists until
                // then.
                Destroy(gameObj);
            }
            
        }
        else//不可复用即立刻销毁
        {
            // Without a loader instance or pool container, the object is removed immediately.
            DestroyImmediate(gameObj);
        }
        return recyled;
    }

    public static void returnAllObjectWhenHide(System.Type parenetObjectType)
    {

    }

    /// <summary>
    /// Returns the registered template itself rather than a copy, or null for an unknown name.
    /// </summary>
    static GameObject getPrefab(PrefabName prefabName)
    {
        string prefabKey = prefabName.ToString();

        if (m_prefabDict.ContainsKey(prefabKey))
        {
            GameObject go = m_prefabDict[prefabKey];
            return go;
        }
        else
        {

            return null;
        }
    }

    #region ResourceManager Type Load For some specific
    public static GameObject getMainUI_BG(string name)
    {
        // Looks up a cached asset under the Decoration_ prefix and returns an unparented copy, or
        // null if nothing is cached under that name.
        GameObject tempObject = AssetBundleCacheManager.Instance.getMainAssetFromCache<GameObject>("Decoration_" + name);

        if (tempObject != null)
        {
            return GameObject.Instantiate(tempObject);
        }
        return null;
    }
    public static GameObject getMainUI_Char(string name)
    {
        // Uses the same Decoration_ lookup as getMainUI_BG.
        GameObject tempObject = AssetBundleCacheManager.Instance.getMainAssetFromCache<GameObject>("Decoration_" + name);

        if (tempObject != null)
        {
            return GameObject.Instantiate(tempObject);
        }
        return null;
    }
    #endregion
}

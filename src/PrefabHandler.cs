/*
 * Holds prefabs and sprites assigned in the scene for gameplay, and exposes them through a static
 * Instance that is set in Awake and cleared on destroy. A character prefab is looked up by name in
 * the hero prefab list first, then in the asset bundle cache, then loaded from an asset bundle.
 * The other lookups search the preload lists by name. A second component holds two common skill
 * prefabs with the same self-registering Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

/// <summary>
/// Serializable so that arrays of it can be filled in the inspector.
/// </summary>
[System.Serializable]
public class EnemyPrefabWithAttackList
{
    public GameObject model;

    public string[] attackList;
}

/// <summary>
/// 儲存道具的預設檔
/// </summary>
public class GameplayPrefabHandler : MonoBehaviour
{
    #region 實踐單件模式
    /// <summary>
    /// Instance is null before any handler wakes and after it is destroyed. A later handler's Awake
    /// replaces an earlier one.
    /// </summary>
    private static GameplayPrefabHandler m_instance;
    #endregion

    #region 遊戲的物件
    public EnemyPrefabWithAttackList[] m_enemyPrefabs;
    public PrefabOfNameToModel[] m_heroPrefabs;
    #endregion

    #region 介面的物件
    public GameObject m_hpBarPreFab;
    public GameObject m_DamageNumberPrefab;
    public GameObject m_buffTextPrefab;
    #endregion

    #region Skills
    public GameObject m_skillCastPrefab;
    public GameObject m_skillFxPrefab;
    public GameObject m_ultimateCutInPrefab;
    #endregion

    #region grid gem
    public GameObject m_gemGridPrefab;
    public GameObject m_gemPrefab;
    public GameObject m_gemLinePrefab;
    public GameObject m_gemExplosionPrefab;
    public GameObject m_gemMaskPrefab;
    #endregion

    /// <shadow/>
    public GameObject m_shadowPrefab;

    /// <ground small cube/>
    public LittleCubeController littleCubePrefab;

    /// <Element Icons/>
    public List<Sprite> m_elementIconSprite;

    public List<PrefabOfNameToModel> prefabToPreload;

    public List<Sprite> charSpriteToPreload;
    public List<Sprite> skillSpriteToPreload;
    public List<Sprite> heroIconSpriteToPreload;

    #region Unity函數
    public static GameplayPrefabHandler Instance
    {
        get { return m_instance; }
    }
    #endregion

    #region Unity函數
    private void Awake()
    {
        m_instance = this;

        initElementIcons();
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
    #endregion
    #region Unity函數



    void initElementIcons()
    {
        // Icons load only when none were assigned: one per ElementType name in declaration order,
        // each named after its element plus "Icon". This puts each icon at the same position as
        // its element in the enum.
        if (this.m_elementIconSprite == null || this.m_elementIconSprite.Count == 0)
        {
            this.m_elementIconSprite = new List<Sprite>();
            foreach (var element in System.Enum.GetNames(typeof(Dorvimex.Game.Utilities.ElementType)))
            {
                var sprite = ImageLoader.LoadHeroIcon(element + "Icon");
                this.m_elementIconSprite.Add(sprite);
            }
        }
    }
    #endregion

    #region 函式
    public static GameObject getCharacterPrefab(string name)
    {
        GameObject obj = null;
        // When there is no instance or no hero list, the lookup goes straight to the cache and
        // bundle steps. A name with no match in the list does the same.
        if (m_instance != null && m_instance.m_heroPrefabs != null)
        {
            foreach (var prefabofname in m_instance.m_heroPrefabs)
            {
                if (prefabofname.name == name) return prefabofname.model;
            }
        }
        {
            // For the name "X", the cache key is "X.unity3d", the folder is "_Character_" and the
            // path pattern is Assets/Media/Ingame/Character/X/{0}.prefab.
            var objectName = name + ".unity3d";
            {
                var folder = "_Character_";

                // An asset already in the bundle cache is returned without going to the bundle
                // reader.
                obj = AssetBundleCacheManager.Instance.getMainAssetFromCache<GameObject>(objectName);
                if (obj != null)
                {
                    return obj;
                }

                obj = DorvimexAssetBundleReader.LoadAsset<GameObject>(folder, "Assets/Media/Ingame/Character/" + name + "/{0}.prefab", objectName);

                return obj;
            }
        }
    }

    public static GameObject getBossCutInEffect(string name)
    {
        GameObject obj = null;

        var objectName = "CutInEffect.unity3d";
        // Here the given name is the folder and the bundle key is fixed, the reverse of
        // getCharacterPrefab.
        var folder = name;

        obj = DorvimexAssetBundleReader.LoadAsset<GameObject>(folder, "Assets/Media/Ingame/Textures/FX/CutInEffect/{0}.prefab", objectName);

        return obj;
    }

    public GameObject GetPreloadPrefab(string name)
    {
        // Matches on each entry's name and returns its model, or null when no entry has that name.
        var ret = prefabToPreload.Find(go => go.name == name);
        if (ret != null)
            return ret.model;
        else
            return null;
    }

    public Sprite GetPreloadCharSprite(string name)
    {
        // List.Find returns the first sprite whose name matches, or null when none does. The skill
        // and hero icon lookups below work the same way.
        var sprite = charSpriteToPreload.Find(s => s.name == name);
        return sprite;
    }

    public Sprite GetPreloadSkillSprite(string name)
    {
        var sprite = skillSpriteToPreload.Find(s => s.name == name);
        return sprite;
    }


    public Sprite GetPreloadHeroIconSprite(string name)
    {
        var sprite = heroIconSpriteToPreload.Find(s => s.name == name);
        return sprite;
    }
    #endregion
}

public class SkillCommonPrefabHandler : MonoBehaviour
{
    #region 實踐單件模式
    private static SkillCommonPrefabHandler m_instance;
    #endregion

    public GameObject m_landBreakPrefab;
    public GameObject m_explosionPrefab;

    public static SkillCommonPrefabHandler Instance
    {
        get { return m_instance; }
    }

    #region Unity函數
    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
    #endregion
}

/*
 * Caches the main object of each asset bundle under its bundle name, so later requests skip the
 * slow bundle read. Awake fills two tables per preload type: the asset name to load, and a
 * file-name pattern that is joined to the entry's filePath. preloadCache uses those tables to load
 * the object and store it. getMainAssetFromCache normalises the key, preloads through the data
 * table on a miss, and then casts the cached object. Awake must have run before either method,
 * since the tables are only filled there.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.IO;
using System.Collections.Generic;

public class AssetBundleCacheManager : MonoBehaviour
{
    static AssetBundleCacheManager _intance;
    public static AssetBundleCacheManager Instance { get { return _intance; } }

    void Awake()
    {
        _intance = this;

        // Clearing first means a repeat fill never throws a duplicate-key error from Add.
        mainAssetNameTable.Clear();
        suffixTable.Clear();

        // Only these two preload types get entries, so any other type skips the cache branch in
        // preloadCache.
        mainAssetNameTable.Add(AssetBundlePreloadType.MainAsset_Character, "0_Main");
        suffixTable.Add(AssetBundlePreloadType.MainAsset_Character, "{0}.prefab");

        mainAssetNameTable.Add(AssetBundlePreloadType.MainAsset_Decoration, "0_Main");
        suffixTable.Add(AssetBundlePreloadType.MainAsset_Decoration, "{0}.prefab");
    }

    public Dictionary<AssetBundlePreloadType, string> mainAssetNameTable = new Dictionary<AssetBundlePreloadType, string>();
    public Dictionary<AssetBundlePreloadType, string> suffixTable = new Dictionary<AssetBundlePreloadType, string>();
    public Dictionary<string, Object> mainPrefabCaches = new Dictionary<string, Object>();

    public void clearAllCache()
    {
        mainPrefabCaches.Clear();
    }

    /// <summary>
    /// 預先將prefab等會使用AssetBundle功能解開來放進Cache中，後續讀取才能直接拿出在實體化，IO速度是很重的。
    /// </summary>
    /// <param name="abExcel"></param>
    public void preloadCache(AssetBundleExcelEntity abExcel)
    {

        if (abExcel == null)
        {
            return;
        }

        if (mainAssetNameTable.ContainsKey(abExcel.assetBundlePreloadType))
        {
            string mainAssetName = mainAssetNameTable[abExcel.assetBundlePreloadType];

            // Any key already present is never loaded again, even if the object stored for it is
            // null.
            if (!mainPrefabCaches.ContainsKey(abExcel.assetBundleName))
            {
                // For example, entry "hero01" with filePath "Chars" loads "0_Main" from path
                // Combine("Chars", "{0}.prefab") in bundle file "hero01.unity3d".
                Object obj = DorvimexAssetBundleReader.LoadAsset<Object>(mainAssetNameTable[abExcel.assetBundlePreloadType], Path.Combine(abExcel.filePath, suffixTable[abExcel.assetBundlePreloadType]), abExcel.assetBundleName + ".unity3d");
                mainPrefabCaches[abExcel.assetBundleName] = obj;
            }
        }
        // ImageLoader has no table entry, so for that type only this branch runs, and nothing is
        // added to mainPrefabCaches.
        if (abExcel.assetBundlePreloadType == AssetBundlePreloadType.ImageLoader)
        {
            ImageLoader.LoadImage(string.Empty, string.Empty, abExcel.assetBundleName);
        }
    }

    public T getMainAssetFromCache<T>(string abName) where T : Object
    {
        //cache Key名不用.unity3d結尾
        string cacheKey = abName;
        // "hero01.unity3d" becomes "hero01", so both spellings share one cache key; a null abName
        // throws here.
        if (abName.EndsWith(".unity3d"))
        {
            cacheKey = cacheKey.Remove(cacheKey.Length - ".unity3d".Length);
        }

        if (!mainPrefabCaches.ContainsKey(cacheKey))
        {
            AssetBundleExcelEntity abExcel = DataWithIDManager<AssetBundleExcelEntity, string>.Instance.GetDataByID(cacheKey);
            if (abExcel == null)
            {
                return null;

            }
            // preloadCache may still add nothing (for example an ImageLoader type or one without
            // table entries), so the key is checked again below.
            preloadCache(abExcel);
        }
        if (mainPrefabCaches.ContainsKey(cacheKey))
        {
            // A cached object of another type gives null through the as-cast, not an exception.
            return mainPrefabCaches[cacheKey] as T;

        }
        return null;
    }

}

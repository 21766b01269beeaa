/*
 * Keeps a process-wide static cache of loaded AssetBundles keyed by bundle name, filled by
 * coroutines that load from the data server, the streaming assets folder or a local path, and read
 * by LoadAsset, LoadAllAsset and LoadAssetAsync, which see only bundles already cached. InLoading
 * holds names with a WWW download in progress; other loaders of the same name wait on it frame by
 * frame, and isDone reports when it is empty. A separate reference count per name lets
 * RemoveReference unload a bundle when its count reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Utilities;
using UnityEngine;
using System.IO;

public class DorvimexAssetBundleReader {
    /// <summary>
    /// 已讀取並快取的AssetBundle
    /// </summary>
    public static Dictionary<string, AssetBundle> AssetBundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// 正在讀取中的AssetBundle
    /// </summary>
    private static HashSet<string> InLoading = new HashSet<string>();

    /// <summary>
    /// Counts are kept apart from the AssetBundles cache: a bundle loaded without AddReference is
    /// never unloaded by RemoveReference.
    /// </summary>
    public static Dictionary<string, int> AssetBundleReferenceCount = new Dictionary<string, int>();

    /// <summary>
    /// Progress counter for LoadAssetBundles: reset at its start and raised after each bundle, so
    /// for three bundles it reads 0, 1, 2, then 3.
    /// </summary>
    public static int CurrentCompletes = 0;

    /// <summary>
    /// Only WWW-based loads add names to InLoading, so file loads never change this value.
    /// </summary>
    public static bool isDone {
        get { return InLoading.Count == 0; }
    }

    public static T LoadAsset<T>(string asset, string editorFormat, string bundleName) where T : UnityEngine.Object {
        if (asset == null) {
            asset = string.Empty;
        }
        // Any exception while loading from a cached bundle returns null, the same result as an
        // uncached bundle, so callers must check for null.
        if (AssetBundles.ContainsKey(bundleName)) {
            T myAsset = null;
            try {
                myAsset = (T)AssetBundles[bundleName].LoadAsset(asset, typeof(T));
            } catch (Exception) {
                return myAsset;
            }

            return myAsset;
        }
        return null;
    }

    public static List<T> LoadAllAsset<T>(string editorFormat, string bundleName) where T : UnityEngine.Object {
        List<T> resultList = new List<T>();
        // Always returns a list: empty when the bundle is not cached or loading fails.
        if (AssetBundles.ContainsKey(bundleName)) {
            try {
                var myAssets = (T[])AssetBundles[bundleName].LoadAllAssets<T>();
                resultList = myAssets.ToList();
            } catch (Exception) {
                return resultList;
            }
            return resultList;
        }
        return resultList;
    }

    public static AssetBundleRequest LoadAssetAsync<T>(string asset, string editorFormat, string bundleName) where T : UnityEngine.Object {
        if (asset == null) {
            asset = string.Empty;
        }

        // Null when the bundle is not cached, so the request must be checked before waiting on it.
        if (AssetBundles.ContainsKey(bundleName)) {
            return AssetBundles[bundleName].LoadAssetAsync(asset, typeof(T));
        }
        return null;
    }

    public static AssetBundle LoadAssetBundleFromLocal(string bundleName) {
        AssetBundle result = null;

        // Returns null both when the file cannot be loaded and when the bundle is already cached;
        // in the second case the existing bundle stays in AssetBundles.
        if (!AssetBundles.ContainsKey(bundleName)) {
            result = AssetBundle.LoadFromFile(Path.Combine(Config.DataServerAddress, bundleName));

            if (result != null) {
                AssetBundles[bundleName] = result;
            }
        }
        return result;
    }

    public static IEnumerator LoadAssetBundleFromWWW(string bundleName, int version, uint crc, bool replace, Action<string> callback = null, Action errorCallback = null) {
        // yield return 0 waits one frame, so a second request for the same name waits until the
        // first download leaves InLoading, then finds it cached and skips the download unless
        // replace is set.
        while (InLoading.Contains(bundleName)) {
            yield return 0;
        }

        if (!AssetBundles.ContainsKey(bundleName) || replace) {
            // Marking the name first keeps isDone false and holds back concurrent loaders until
            // the download ends.
            InLoading.Add(bundleName);

            // The address is built by plain concatenation, with no separator added.
            WWW CurrentWWW = new WWW(Config.DataServerAddress + bundleName);
            yield return CurrentWWW;

            if (CurrentWWW.error != null) {
                if (errorCallback != null) {
                    errorCallback();
                }
            } else {
                // With replace set, the previous bundle is unloaded before it is overwritten.
                UnloadAssetBundle(bundleName);
                AssetBundles[bundleName] = CurrentWWW.assetBundle;
            }

            // Removed after both success and error, so a failed download does not leave waiting
            // loaders blocked.
            InLoading.Remove(bundleName);

            CurrentWWW = null;
        }

        // The callback also runs after a failed download and when the bundle was already cached,
        // so counting callbacks counts finished attempts, not successes.
        if (callback != null) {
            callback(bundleName);
        }
        yield return null;
    }

    /// <summary>
    /// Same steps as LoadAssetBundle: a synchronous file load with no InLoading mark.
    /// </summary>
    public static IEnumerator LoadAssetBundleNew(string bundleName, int version, uint crc, bool replace, Action<string> callback = null, Action errorCallback = null) {
        while (InLoading.Contains(bundleName)) {
            yield return 0;
        }

        if (!AssetBundles.ContainsKey(bundleName) || replace) {
            AssetBundle targetAB = AssetBundle.LoadFromFile(Path.Combine(Config.StreamAddressForABLoad, bundleName));
            if (targetAB != null) {
                AssetBundles[bundleName] = targetAB;
            }
        }

        if (callback != null) {
            callback(bundleName);
        }
        yield return null;
    }

    /// <summary>
    /// Loads synchronously with LoadFromFile and never adds to InLoading; with no pending WWW load
    /// of the name, it loads and calls back before StartCoroutine returns. A null load leaves the
    /// cache unchanged, and the callback still runs.
    /// </summary>
    public static IEnumerator LoadAssetBundle(string bundleName, int version, uint crc, bool replace, Action<string> callback = null, Action errorCallback = null) {
        while (InLoading.Contains(bundleName)) {
            yield return 0;
        }

        if (!AssetBundles.ContainsKey(bundleName) || replace) {
            AssetBundle targetAB = AssetBundle.LoadFromFile(Path.Combine(Config.StreamAddressForABLoad, bundleName));
            if (targetAB != null) {
                AssetBundles[bundleName] = targetAB;
            }
        }
        if (callback != null) {
            callback(bundleName);
        }
        yield return null;
    }

    public static IEnumerator LoadAssetBundles(Dictionary<string, UnityAssetBundleInformation> bundles, MonoBehaviour caller, bool replace) {
        CurrentCompletes = 0;
        foreach (string bundleName in bundles.Keys) {
            // Each yield waits for the nested coroutine to finish, so bundles load one after
            // another.
            yield return caller.StartCoroutine(LoadAssetBundle(bundleName, bundles[bundleName].Version, bundles[bundleName].CRC, replace));
            CurrentCompletes += 1;
        }

        yield return null;
    }

    /// <summary>
    /// Uses the same InLoading guard; a failed load is dropped without any callback and leaves the
    /// cache unchanged.
    /// </summary>
    public static IEnumerator LoadStreamingBundle(string bundleName, bool replace) {
        while (InLoading.Contains(bundleName)) {
            yield return 0;
        }

        if (!AssetBundles.ContainsKey(bundleName) || replace) {
            InLoading.Add(bundleName);

            WWW CurrentWWW = new WWW(Path.Combine(Application.streamingAssetsPath, bundleName));
            yield return CurrentWWW;

            if (CurrentWWW.error == null) {
                AssetBundles[bundleName] = CurrentWWW.assetBundle;
            }

            InLoading.Remove(bundleName);

            CurrentWWW = null;
        }
        yield return null;
    }

    public static void AddReference(string name) {
        if (AssetBundleReferenceCount.ContainsKey(name)) {
            AssetBundleReferenceCount[name]++;
        } else {
            AssetBundleReferenceCount[name] = 1;
        }
    }

    /// <summary>
    /// Two AddReference calls then one RemoveReference leave 1 and keep the bundle; a second
    /// RemoveReference reaches 0, unloads it and deletes the entry. Unknown names are ignored.
    /// </summary>
    public static void RemoveReference(string name) {
        if (AssetBundleReferenceCount.ContainsKey(name)) {
            AssetBundleReferenceCount[name]--;
            if (AssetBundleReferenceCount[name] == 0) {
                UnloadAssetBundle(name);
                AssetBundleReferenceCount.Remove(name);
            }
        }
    }

    /// <summary>
    /// Unload(false) releases the bundle but leaves assets already loaded from it alive; missing
    /// names are ignored.
    /// </summary>
    public static void UnloadAssetBundle(string bundleName) {
        if (AssetBundles.ContainsKey(bundleName)) {
            AssetBundles[bundleName].Unload(false);
            AssetBundles.Remove(bundleName);
        }
    }

    public static void UnloadAllAssetBundle() {
        // Keys are copied first because removing entries from a Dictionary while enumerating it
        // throws.
        List<string> allBundleKeys = new List<string>();
        foreach (var pair in AssetBundles) {
            allBundleKeys.Add(pair.Key);
        }

        foreach (var key in allBundleKeys) {
            UnloadAssetBundle(key);
        }
    }
}

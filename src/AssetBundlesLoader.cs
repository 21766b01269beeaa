using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AssetBundlesLoader : MonoBehaviour
{
    /// <summary>
    /// Bytes per kilobyte; KB * KB converts between megabytes and bytes, e.g. 80 * KB * KB =
    /// 83,886,080 bytes.
    /// </summary>
    private const int KB = 1024;
    /// <summary>
    /// Passed both to the download and to IsVersionCached, so the yellow highlight in OnGUI checks
    /// the same version that downloads store.
    /// </summary>
    private const int Version = 0;

    private List<string> urls;

    /// <summary>
    /// Active downloads keyed by their WWW, with the URL as the value; OnGUI reads each progress
    /// value from here until the coroutine removes the entry.
    /// </summary>
    private Dictionary<WWW, string> wwwList = new Dictionary<WWW, string>();
    /// <summary>
    /// Every message with its type, added by AddMessage and read by OnGUI, both under
    /// addMessageLock; entries are only ever appended.
    /// </summary>
    private List<KeyValuePair<string, LogType>> log = new List<KeyValuePair<string, LogType>>();

    private Vector2 scrollVector = Vector2.zero;
    private float logWidth;
    private float logHeight;

    private object addMessageLock = new object();

    void Start()
    {
        Application.logMessageReceivedThreaded += AddMessage;

        Caching.maximumAvailableDiskSpace = 80 * KB * KB; // 80 MB

        urls = new List<string>()
        {
            "http://bundles-host.example/temp/android/1.bin",
            "http://bundles-host.example/temp/android/2.bin",
            "http://bundles-host.example/temp/android/3.bin",
            "http://bundles-host.example/temp/android/4.bin",
            "http://bundles-host.example/temp/android/5.bin",
            "http://bundles-host.example/temp/android/6.bin",
            "http://bundles-host.example/temp/android/7.bin"
        };
    }

    void LoadAssetBundle(string url)
    {
        StartCoroutine(DownloadAssetBundle(url, Version));
    }

    System.Collections.IEnumerator DownloadAssetBundle(string url, int version)
    {
        // Waits one frame at a time until Unity reports the cache ready before starting the load.
        while (!Caching.ready)
        {
            yield return null;
        }

        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
        {
            // Registered before the yield so OnGUI can draw this download's progress bar while it
            // runs.
            wwwList.Add(www, url);

            Debug.Log("Loading AssetBundle: " + url);
            yield return www;
            Debug.Log("Loaded AssetBundle: " + url);

            if (www.error == null)
            {
                // Reading assetBundle loads the bundle; Unload(true) releases it together with its
                // loaded assets, so nothing stays in memory.
                var ab = www.assetBundle;
                if (ab != null)
                {
                    ab.Unload(true);
                    Debug.Log("Unloaded AssetBundle: " + url);
                }
            }
            else
            {
                Debug.LogErrorFormat("Download AssetBundle '{0}' error: {1}", url, www.error);
            }

            if (wwwList.ContainsKey(www))
                wwwList.Remove(www);

            www.Dispose();
        }
    }

    /// <summary>
    /// Lays widgets out by hand: top is the running y position, advanced 20 per label, 25 for the
    /// button row and 30 per bundle row.
    /// </summary>
    void OnGUI()
    {
        var top = 5f;

        GUI.Label(new Rect(0, top, Screen.width, 20), string.Format("IsCachingEnabled = '{0}'", Caching.enabled));
        top += 20;

        GUI.Label(new Rect(0, top, Screen.width, 20), string.Format("IsCachingReady = '{0}'", Caching.ready));
        top += 20;

        GUI.Label(new Rect(0, top, Screen.width, 20), string.Format("MaxDiskSpace = {0:0.0 MB}", (float)Caching.maximumAvailableDiskSpace / (KB * KB)));
        top += 20;

        GUI.Label(new Rect(0, top, Screen.width, 20), string.Format("SpaceFree = {0:0.0 MB}", (float)Caching.spaceFree / (KB * KB)));
        top += 20;

        // A zero or negative cache limit shows 0 instead of dividing; e.g. 40 MB used of 80 MB
        // prints 50.0%.
        GUI.Label(new Rect(0, top, Screen.width, 20), string.Format("SpaceOccupied = {0:0.0 MB} ({1:0.0%})", (float)Caching.spaceOccupied / (KB * KB), Caching.maximumAvailableDiskSpace <= 0 ? 0 : (float)Caching.spaceOccupied / Caching.maximumAvailableDiskSpace));
        top += 20;

        if (GUI.Button(new Rect(0, top, 150, 25), "Clean Cache"))
        {
            Caching.CleanCache();
        }
        top += 25;

        GUI.Label(new Rect(0, top, Screen.width, 20), string.Format("-------- AssetBundles[{0}] --------", urls.Count()));
        top += 20;

        var num = 1;

        foreach (var url in urls)
        {
            if (GUI.Button(new Rect(0, top, 37.5f, 25), "D" + (num++)))
                LoadAssetBundle(url);

            var color = GUI.color;
            // A URL already cached at Version is drawn in yellow; GUI.color is restored after the
            // label so later widgets keep the original colour.
            if (Caching.IsVersionCached(url, Version))
                GUI.color = Color.yellow;
            GUI.Label(new Rect(42.5f, top, Screen.width, 20), url);
            top += 30;
            GUI.color = color;
        }

        GUI.Label(new Rect(0, top, Screen.width, 20), string.Format("------------ Loading[{0}] ------------", wwwList.Count()));
        top += 20;

        foreach (var kvp in wwwList)
        {
            GUI.HorizontalScrollbar(new Rect(0, top + 3, Screen.width, 25), 0, kvp.Key.progress, 0, 1);
            GUI.Label(new Rect(5, top, Screen.width, 20), kvp.Value);
            top += 20;
        }

        if (!wwwList.Any())
            top += 20;

        GUI.Label(new Rect(0, top, Screen.width, 20), string.Format("-------------- Log[{0}] --------------", log.Count()));
        top += 20;

        // The content size only grows here: the width is at least the screen width, and the height
        // is the larger of last frame's row total and the space left below the header.
        logWidth = Mathf.Max(logWidth, Screen.width);
        logHeight = Mathf.Max(logHeight, Screen.height - top - 5);

        scrollVector = GUI.BeginScrollView(new Rect(0, top + 5, Screen.width, Screen.height - top - 5), scrollVector, new Rect(0, 0, logWidth, logHeight));
        GUI.Box(new Rect(0, 0, logWidth, logHeight), string.Empty);

        // Reset so the loop below can add up this frame's rows; the total only sizes the scroll
        // content on the next frame, so new messages appear in the scroll area one frame late.
        logHeight = 0;

        lock (addMessageLock)
        {
            num = 1;

            var content = new GUIContent();
            foreach (var kvp in log)
            {
                content.text = kvp.Key;
                logWidth = Mathf.Max(logWidth, GUI.skin.label.CalcSize(content).x);


                var color = GUI.color;
                // Log entries keep the current colour, warnings are drawn in yellow, and every
                // other type is drawn in red.
                if (kvp.Value != LogType.Log)
                    GUI.color = kvp.Value == LogType.Warning ? Color.yellow : Color.red;

                GUI.Label(new Rect(5, logHeight, Screen.width, 20), string.Format("{0}) {1}", num++, kvp.Key));
                logHeight += 20;

                GUI.color = color;
            }
        }

        GUI.EndScrollView();
    }

    /// <summary>
    /// Subscribed in Start to the threaded log event; only the text and type are stored, and the
    /// stack trace is dropped.
    /// </summary>
    private void AddMessage(string text, string stackTrace, LogType type)
    {
        lock (addMessageLock)
        {
            log.Add(new KeyValuePair<string, LogType>(text, type));
        }
    }
}

/*
 * Rewrites a UI text every frame with the cache's size limit, free space and used space, each
 * converted from bytes to megabytes with one decimal, e.g. 83,886,080 bytes shows as 80.0 MB.
 */
using UnityEngine;
using UnityEngine.UI;

public class CacheDataTest : MonoBehaviour {
	private const int KB = 1024;

    public Text debugText;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		string showStr = string.Format("MaxDiskSpace = {0:0.0 MB}", (float)Caching.maximumAvailableDiskSpace / (KB * KB));
		showStr += "\n" + string.Format("SpaceFree = {0:0.0 MB}", (float)Caching.spaceFree / (KB * KB));
		showStr += "\n" + string.Format("SpaceOccupied = {0:0.0 MB}", (float)Caching.spaceOccupied / (KB * KB));
		
		debugText.text = showStr;
	}
}

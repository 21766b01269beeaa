/*
 * Holds a bundle file name for a loader test; Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadWWWFileTester : MonoBehaviour {

	string fileName = "ServerDataExcelEntity.bytes";

	void Update () {
	}
}

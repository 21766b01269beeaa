using UnityEngine;

/// <summary>
/// Timer component; both lifecycle methods do nothing.
/// </summary>
public class GeneralTimer : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}

using UnityEngine;

/// <summary>
/// Animation event receiver that lets the result panel continue once the start effect ends.
/// </summary>
public class UI_GachaStartEffect : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void eventTriggerShowNext() {
        UI_NewGachaResultPopUpPanel.Instance.showAfterAnimation();
    }
}

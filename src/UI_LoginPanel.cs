using UnityEngine;

/// <summary>
/// Every show of the login panel starts with the announcement hidden.
/// </summary>
public class UI_LoginPanel : MultiUIPanelBase {
    public GameObject AnnouncementPanel;

    protected override void OnShow() {
        base.OnShow();
        AnnouncementPanel.SetActive(false);
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}

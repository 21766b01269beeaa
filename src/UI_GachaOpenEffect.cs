/*
 * Passes two public event calls to UI_NewGachaResultPopUpPanel: one shows the items, the other
 * closes its animations.
 */
using UnityEngine;

public class UI_GachaOpenEffect : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void eventTriggerShowItems()
    {
        UI_NewGachaResultPopUpPanel.Instance.showAfterSecondAnimation();
    }

    public void eventTriggerCloseAnimation()
    {
        UI_NewGachaResultPopUpPanel.Instance.closeAnimations();
    }
}

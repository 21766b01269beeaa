/*
 * Alert panel that hides itself through its manager when closed.
 */
using UnityEngine;

public class HorazonAlertPanel : Sample_MultiUIPanelBase
{
    public void onBtnCloseClick()
    {
        UIManagerInstance.hideOnePanel<HorazonAlertPanel>();
    }

}

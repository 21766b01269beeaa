/*
 * Panel whose button returns the interface to the last saved scene.
 */
using UnityEngine;

public class HorazonGoBackPanel : Sample_MultiUIPanelBase
{
    public void onGoBackButtonClick()
    {
        SampleHorazonUIManager.Instance.goToPreviousConfig();
    }

}

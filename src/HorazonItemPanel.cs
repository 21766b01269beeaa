/*
 * Panel with no behaviour beyond the shared panel base.
 */
using UnityEngine;

public class HorazonItemPanel : Sample_MultiUIPanelBase
{

}

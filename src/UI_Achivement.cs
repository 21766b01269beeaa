/*
 * Panel with an empty constructor, config method and data refresh.
 */
using UnityEngine;

public class UI_Achivement : MultiUIPanelBase
{
    public UI_Achivement()
    {
    }

    public void CreatConfig()
    {
    }

    public override void RenewData()
    {
    }
}

/*
 * Scroll-view item for mission records. It overrides the initialize and setData methods of
 * AbstractScrollViewItem.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class MissionSItem: AbstractScrollViewItem<MissionRecordDBEntity>
{

    public override void initialize()
    {
       
    }

    public override void setData(MissionRecordDBEntity tData)
    {
       
    }
	
	
	
}

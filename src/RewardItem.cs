/*
 * Shows one reward item through an ItemObject together with its amount text.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;




public class RewardItem : MonoBehaviour
{
	
	/**是否初始化過了*/
	private bool isInit = false;
	
	
	public ItemObject itemObj;
	public Text Amount;
	
	
	/// <summary>
	/// The item passes to itemObj, which renders it. The amount shows the item's quantity. isInit
	/// is set on the first call.
	/// </summary>
	public void SetParameter(ItemDBEntity item)
	{
		if (!isInit) 
        {


			isInit = true;
		}

        itemObj.setItem(item);
        Amount.text = item.quantity.ToString();
	}
	
	
}

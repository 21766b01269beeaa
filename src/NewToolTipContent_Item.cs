using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// Tooltip of one item: its icon, name, description and how many of it the player owns.
/// </summary>
public class NewToolTipContent_Item : NewToolTipContent
{
    public ItemObject itemObj;
    public Text txtName;
    public Text txtDescription;
    public Text txtOwnQuantity;

    public ItemDBEntity item;

    public override void refresh()
    {
        if (item == null)
        {
            return;
        }
        itemObj.setItem(item);
        txtName.text = item.excelData.getName;
        txtDescription.text = item.getDisplayString;
        txtOwnQuantity.text = DataManager.Instance.GetPlayerData.getItemQuantity(item.itemId).ToString();
    }
}

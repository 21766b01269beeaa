/*
 * Shows one exp-feed item slot. Assigning an item passes it to the inner ItemObject and rewrites a
 * two-line quantity label: the picked count on top, and the player's inventory count in
 * parentheses below.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class ExpItemObject : MonoBehaviour {
    public ItemObject itemObject;
    public Text txtQuantity;

    ItemDBEntity _item;
    /// <summary>
    /// The setter always calls renew, so the label follows each assignment; a null item blanks it.
    /// </summary>
    public ItemDBEntity item
    {
        get
        {
            return _item;
        }
        set
        {
            _item = value;
            renew();
        }
    }

    public void setItem(ItemDBEntity item)
    {
        this.item = item;

        itemObject.setItem(item);
    }

    public void setCallback(System.Action<ItemObject> onClick = null, System.Action<ItemObject> onPointerDown = null, System.Action<ItemObject> onPointerUp = null)
    {
        itemObject.setCallback(onClick, onPointerDown, onPointerUp);
    }

    public void renew()
    {
        if (item != null)
        {
            if (item.quantity <= 999)
            {
                txtQuantity.text = item.quantity.ToString();
            }
            else
            {
                // Counts above 999 show whole thousands, cut off by integer division. For example,
                // 2500 gives 2500 / 1000 = 2 and the text "2k".
                int value1 = item.quantity / 1000;
                txtQuantity.text = value1.ToString() + "k";
            }

            //Inventory quantity
            int invQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(item.itemId);
            if (invQuantity <= 999)
            {
                // This is appended after the pick count, so the label reads, for example, "12"
                // over "(40)".
                txtQuantity.text += "\n(" + invQuantity.ToString() + ")";
            }
            else
            {
                int value2 = invQuantity / 1000;
                txtQuantity.text += "\n(" + value2.ToString() + "k)";
            }
                        
        }
        else
        {   
            txtQuantity.text = string.Empty;
        }
    }
}

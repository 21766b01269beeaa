/*
 * A gacha info row that shows an item's name and passes the item to the ItemObject on the same
 * GameObject.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using UnityEngine.UI;

public class GachaInfoSItem : MonoBehaviour
{
    public Text nameText;

    public void init(ItemDBEntity item)
    {
        nameText.text = item.excelData.getName;
        // Requires an ItemObject component on this GameObject.
        gameObject.GetComponent<ItemObject>().setItem(item);
    }

    void Start()
    {

    }

    void Update()
    {
        
    }
}

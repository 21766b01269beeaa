/*
 * Shows one equipment slot as a button. Setting equipItem stores the item and redraws the label
 * and colour at once. A click is passed to onClickCallback with the button itself, so the owner
 * can read its index and item.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class FakeEquipButton : MonoBehaviour
{
    public Text txtName;
    public Image imgButton;

    public System.Action<FakeEquipButton> onClickCallback;

    public int index;

    private ItemDBEntity _equipItem;
    public ItemDBEntity equipItem
    {
        get
        {
            return _equipItem;
        }
        set
        {
            _equipItem = value;
            refreshUI();
        }
    }
	// Use this for initialization
	void Start ()
	{
	    refreshUI();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void refreshUI()
    {
        // An empty slot shows no name on red. An item with a non-negative enchantValue shows
        // white, and a negative one shows gray.
        if (this._equipItem == null)
        {
            this.txtName.text = string.Empty;
            this.imgButton.color = Color.red;
        }
        else
        {
            this.txtName.text = _equipItem.excelData.getName;
            if (_equipItem.enchantValue >= 0)
            {
                this.imgButton.color = Color.white;
            }
            else
            {
                this.imgButton.color = Color.gray;
            }

        }
    }

    public void onClick()
    {
        if (this.onClickCallback != null)
        {
            this.onClickCallback(this);
        }
    }
}

/*
 * Shows one material needed for equipment, with its item icon, name, owned count and required
 * count. Setting item or requireQuantity redraws the row each time. The owned count takes the
 * popup's available color when the owned amount is at least the required amount. Every redraw
 * clears the highlight, and OnClick hands the row to the callback given to SetParameter.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class EquipMaterialItem : ScrollViewSingleItem{
    
    // 傳入參數(自動renew)
    private ItemDBEntity m_item;
    private int m_requireQuantity;
    // 資料區域
    public ItemObject itemObject;
    public Text ItemName;
    public Text ItemOwning;
    public Text ItemRequire;
    // 背景
    public Image ObjBackground;
    //parameter OnClick callback
    private System.Action<EquipMaterialItem> onClickCallback = null;

    // 初始化
    private bool isInit = false;

    // 數字有亮部分的顏色
    public Color NotEnlightColor = Color.white;
    public Color EnlightColor = Color.blue;

    /// <summary>
    /// The setter redraws right away, using the current requireQuantity.
    /// </summary>
    public ItemDBEntity item
    {
        get
        {
            return m_item;
        }

        set
        {
            m_item = value;
            renewData();
        }
    }

    public int requireQuantity
    {
        get
        {
            return m_requireQuantity;
        }

        set
        {
            m_requireQuantity = value;
            renewData();
        }
    }


    /// <summary>
    /// Only flips the flag; renewData calls it on every redraw.
    /// </summary>
    private void init()
    {
        if(!isInit)
        {
            isInit = true;
        }
    }


    //use this to set value to UIItem
    public void SetParameter(ItemDBEntity item, int requireQuantity, System.Action<EquipMaterialItem> onClickCallback)
    {
        // 會renew兩次資料
        this.item = item;
        this.requireQuantity = requireQuantity;
        // Stored after both redraws, which do not read it.
        this.onClickCallback = onClickCallback;
    }

    private void renewData()
    {
        init();
        // 檢查null
        if (m_item == null)
        {
            // A null item clears the slot and shows an empty owned count in the available color.
            itemObject.setItem(null);
            ItemName.text = string.Empty;
            
            ItemOwning.text = string.Empty;
            ItemRequire.text = string.Empty;
            UI_NewEquipmentPopUp.Instance.changeTextColorWithAvalible(true, ItemOwning);
        }
        else
        {
            itemObject.setItem(item);
            ItemName.text = item.excelData.getName;
            
            ItemOwning.text = item.quantity.ToString();
            ItemRequire.text = requireQuantity.ToString();
            // Example: owning 3 with 5 required gives false, so "3" takes the not-available color.
            UI_NewEquipmentPopUp.Instance.changeTextColorWithAvalible((item.quantity >= requireQuantity), ItemOwning);
        }
        // Every redraw turns the highlight off, so callers must call displayEnlighted(true) again
        // afterwards.
        displayEnlighted(false);

    }

    public void displayEnlighted(bool isEnlight)
    {
        // 顯示需求active的部分
        if(isEnlight)
        {
            ObjBackground.color = EnlightColor;
        }
        else
        {
            ObjBackground.color = NotEnlightColor;
        }
    }

    void Awake()
    {

    }

	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void OnClick()
    {
        if(onClickCallback != null)
        {
            onClickCallback(this);
        }
    }

}

/*
 * A row showing an item picture, its frame and an owned/required amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class Equipment_PopUpPanel_CombineSubPanel_SItem : ScrollViewSingleItem{

    public Image ItemPicture;
    public Image ItemFrame;
    public Text Amount;
    
    /// <summary>
    /// A null sprite keeps the current one. The amount is joined with a slash, so "3" and "5" show
    /// "3/5".
    /// </summary>
    public void SetInformation(Sprite _itemPicture,Sprite _itemFrame,string _nowAmount, string _requiredAmount){
        if (ItemPicture != null || ItemPicture != null) 
        {
            if (_itemPicture != null)
            {
                ItemPicture.sprite = _itemPicture;
            }
        }

        if (ItemFrame != null && _itemFrame != null)
        {
            ItemFrame.sprite = _itemFrame;
        }       
        
        if(Amount != null || Amount != null)
        {
            Amount.text = _nowAmount + "/" + _requiredAmount;
        }
    }
}

/*
 * A row showing an item picture, its frame and an optional arrow.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentSubPanel_CombineAndGetFrom_SItem : ScrollViewSingleItem{

    public Image ItemPicture;
    public Image ItemFrame;
    public Image Arrow;

    /// <summary>
    /// Null sprites leave the current ones in place. The arrow is switched only when its active
    /// state differs from showArrow, and a missing Arrow reference is skipped.
    /// </summary>
    public void SetInformation(Sprite _itemPicture , Sprite _itemFrame,bool showArrow){
        
        if (ItemPicture != null && _itemPicture != null)
        {
            ItemPicture.sprite = _itemPicture;
        }

        if (ItemFrame != null && _itemFrame != null)
        {
            ItemFrame.sprite = _itemFrame;
        }

        if(Arrow != null)
        {
            if(showArrow)
            {
                if (!Arrow.gameObject.activeSelf)
                {
                    Arrow.gameObject.SetActive(true);
                }
            }
            else
            {
                if (Arrow.gameObject.activeSelf)
                {
                    Arrow.gameObject.SetActive(false);
                }
            }
            
        }
    }
}

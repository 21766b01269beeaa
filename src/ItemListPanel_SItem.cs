/*
 * List item showing an item picture, a frame and a quantity. A null image or text reference is
 * skipped, and an empty quantity string keeps the previous text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemListPanel_SItem : ScrollViewSingleItem
{

    public Image ItemPic;
    public Text Quantity;
    public Image Frame;

	public void SetInformation(Sprite _itemPic, Sprite _frame, string _quantity)
	{
		if (ItemPic != null)
		{
			ItemPic.sprite = _itemPic;
		}
		if (Frame != null)
		{
			Frame.sprite = _frame;
		}
		if (Quantity != null && _quantity != string.Empty)
		{
			Quantity.text = _quantity;
		}
	}
}

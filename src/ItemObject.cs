/*
 * Reusable item icon made of four parts: a rank background, an item picture, a rank frame and a
 * quantity text. Each part can be hidden through its show flag. Assigning the item property, or
 * calling setDisplayParameter, runs renew, which loads sprites and the picture material from the
 * item's excel data. Click and pointer events are passed to optional callbacks that receive this
 * object. replaceByPrefab swaps an instance already in the scene for a fresh copy loaded from
 * Resources and carries its state across.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool showBack = true;
    public bool showItem = true;
    public bool showFrame = true;
    public bool showQuantity = true;

    public Image imgItemBack;
    public Image imgItemPic;
    public Image imgItemFrame;
    public Text txtQuantity;

    public Material blingMaterial;
    public Material rainbowMaterial;

    /// <summary>
    /// Backing field for the item property. Write through the property so that renew runs.
    /// </summary>
    ItemDBEntity _item;
    Action<ItemObject> onClick;
    Action<ItemObject> onPointerDown;
    Action<ItemObject> onPointerUp;

	public void OnPointerDown(PointerEventData eventData)
	{
		if (onPointerDown != null) 
		{
			onPointerDown (this);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (onPointerUp != null) 
		{
			onPointerUp (this);
		}
	}

	/// <summary>
	/// Returns null for null input. Otherwise it instantiates the prefab, centres its anchors, and
	/// puts it in the original's place: same parent, sibling index, scale and local position. It
	/// then copies the item, show flags, callbacks and name, and destroys the original.
	/// </summary>
	public static ItemObject replaceByPrefab(ItemObject itemObj)
	{
		if (itemObj == null) 
		{
			return null;
		}

		GameObject obj = (GameObject)  GameObject.Instantiate (Resources.Load ("PrefabLoader/ItemObject"));

		ItemObject newObj = obj.GetComponent<ItemObject> ();

		newObj.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
		newObj.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);


		newObj.transform.SetParent (itemObj.transform.parent);
		newObj.transform.SetSiblingIndex (itemObj.transform.GetSiblingIndex());

		newObj.transform.localScale = itemObj.transform.localScale;
		newObj.transform.localPosition = itemObj.transform.localPosition;

		// setItem renders once with the prefab's default flags; setDisplayParameter then renders
		// again with the copied flags.
		newObj.setItem(itemObj.item);
		newObj.setDisplayParameter (itemObj.showBack, itemObj.showItem, itemObj.showFrame, itemObj.showQuantity);
		newObj.setCallback (itemObj.onClick, itemObj.onPointerDown, itemObj.onPointerUp);
		newObj.name = itemObj.name;

		// In the copy, hidden parts are destroyed rather than disabled. Destroyed Unity objects
		// compare equal to null, so the null checks in renew skip them afterwards.
		if (!itemObj.showBack) 
		{
			DestroyImmediate ( newObj.imgItemBack.gameObject);
		}
		if (!itemObj.showItem) 
		{
			DestroyImmediate ( newObj.imgItemPic.gameObject);
		}
		if (!itemObj.showFrame) 
		{
			DestroyImmediate ( newObj.imgItemFrame.gameObject);
		}
		if (!itemObj.showQuantity) 
		{
			DestroyImmediate ( newObj.txtQuantity.gameObject);
		}

		// The original is destroyed at once, so callers must keep only the returned object.
		DestroyImmediate (itemObj.gameObject);

		return newObj;
	}


    public ItemDBEntity item
    {
        set
        {
            _item = value;

            renew();
        }
        get
        {
            return _item;
        }
    }

	public void setItem(ItemDBEntity item)
	{
		this.item = item;
	}

    /// <summary>
    /// Every flag defaults to true, so a call with no arguments shows all four parts.
    /// </summary>
    public void setDisplayParameter(bool showBack = true, bool showItem = true, bool showFrame = true, bool showQuantity = true)
    {
        this.showBack = showBack;
        this.showItem = showItem;
        this.showFrame = showFrame;
        this.showQuantity = showQuantity;

        renew();
    }

    public void setCallback(Action<ItemObject> onClick = null, Action<ItemObject> onPointerDown = null, Action<ItemObject> onPointerUp = null)
    {
        this.onClick = onClick;
        this.onPointerDown = onPointerDown;
        this.onPointerUp = onPointerUp;
    }

    /// <summary>
    /// A null item, or one without excel data, clears every sprite and the quantity text. Otherwise
    /// each visible part is loaded from the item's rank and picture data. In both cases, each part
    /// is finally enabled or disabled by its flag.
    /// </summary>
    public void renew()
    {
        if (item == null || item.excelData == null)
        {
            if (imgItemBack != null)
                imgItemBack.sprite = null;
            if (imgItemPic != null)
                imgItemPic.sprite = null;
            if (imgItemFrame != null)
                imgItemFrame.sprite = null;

            if (txtQuantity != null)
                txtQuantity.text = string.Empty;
        }
        else
        {
            if (imgItemBack != null && showBack)
            {
                imgItemBack.sprite = ImageLoader.LoadItemFrame(item.excelData.rankExcelEntity.backPic);
            }
            if (imgItemPic != null && showItem)
            {
                imgItemPic.sprite = ImageLoader.LoadItemPic(item.excelData.itemPic);
                
            }
			if (imgItemFrame != null && showFrame)
			{
				imgItemFrame.sprite = ImageLoader.LoadItemFrame(item.excelData.rankExcelEntity.rankPic);
			}

			// VertIndexAsUV1 is added to the picture only when it is missing, so repeated renews
			// do not stack copies.
			if (imgItemPic != null && imgItemPic.GetComponent<VertIndexAsUV1>() == null) 
			{
				imgItemPic.gameObject.AddComponent<VertIndexAsUV1> ();
			}


			// Bling and Rainbow use the materials assigned in the inspector, and None clears the
			// material. Any other value leaves the current material in place.
			if (imgItemPic != null)
			switch (item.excelData.showMaterial) 
			{
				case ItemShowMaterialType.Bling:         

					imgItemPic.material = this.blingMaterial;
					
					break;
				case ItemShowMaterialType.None:
					
					imgItemPic.material = null;
							
					break;
				case ItemShowMaterialType.Rainbow:
							
					imgItemPic.material = this.rainbowMaterial;

					break;
			}


			if (txtQuantity != null && showQuantity) {
				// Quantities up to 999999 are shown in full. Larger ones use integer division by
				// 1000 plus a green k, so 1234567 shows as 1234k.
				if (item.quantity <= 999999) {
					txtQuantity.text = item.quantity.ToString ();
				} else {
					int showValue = item.quantity / 1000;
					txtQuantity.text = showValue.ToString () + "<color=#60FF00>k</color>";
				}
			}

        }

        // This runs after both branches, so the enabled state always follows the show flags, even
        // for an empty item.
        if (imgItemBack != null)
            imgItemBack.enabled = showBack;
        if (imgItemPic != null)
            imgItemPic.enabled = showItem;
        if (imgItemFrame != null)
            imgItemFrame.enabled = showFrame;
        if (txtQuantity != null)
            txtQuantity.enabled = showQuantity;
    }

    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }

    /// <summary>
    /// The quantity text is set to white first. It turns red when the player has no entry for this
    /// item id, or owns fewer than item.quantity; for example, needing 10 and owning 7 gives red.
    /// Nothing happens if either the item or the text is null.
    /// </summary>
    public void SetQuantityTextRedIfNotEnough()
    {
        if (item != null && txtQuantity != null)
        {
            txtQuantity.color = Color.white;

            if (DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(item.itemId))
            {
                if (DataManager.Instance.GetPlayerData.itemDictionary[item.itemId].quantity < item.quantity)
                    txtQuantity.color = Color.red;
            }
            else
            {
                txtQuantity.color = Color.red;
            }
        }
    }
}

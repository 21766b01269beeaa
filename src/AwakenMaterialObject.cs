/*
 * Displays an item needed as a material, with a background, a picture, a frame and an
 * "owned/required" count read from the player's inventory, and forwards click and pointer events
 * to callbacks. Setting the item or the display flags calls renew, which redraws everything from
 * the current ItemDBEntity and flags. replaceByPrefab swaps a placed instance for a fresh prefab
 * copy that carries over its layout, item, flags and callbacks. playAnimation shows
 * materialAnimation until the next renew hides it, and SetQuantityTextRedIfNotEnough recolors the
 * count against the inventory.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class AwakenMaterialObject : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Image imgItemBack;
    public Image imgItemPic;
    public Image imgItemFrame;
    public Text txtQuantity;

    public Material blingMaterial;
    public Material rainbowMaterial;

    ItemDBEntity _item;

    Action<AwakenMaterialObject> onClick;
    Action<AwakenMaterialObject> onPointerDown;
    Action<AwakenMaterialObject> onPointerUp;

    public GameObject materialAnimation;

    public bool showBack = true;
    public bool showItem = true;
    public bool showFrame = true;
    public bool showQuantity = true;

    /// <summary>
    /// Returns null for null input. Otherwise the original object is destroyed, so callers must
    /// keep the returned instance instead.
    /// </summary>
    public static AwakenMaterialObject replaceByPrefab(AwakenMaterialObject itemObj)
    {
        if (itemObj == null)
        {
            return null;
        }

        GameObject newObj = (GameObject)(Resources.Load("PrefabLoader/AwakenMaterialObject"));

        newObj = (GameObject)(GameObject.Instantiate(newObj));

        AwakenMaterialObject material = newObj.GetComponent<AwakenMaterialObject>();

        material.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.5f, 0.5f);
        material.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.5f, 0.5f);

        material.transform.SetParent (itemObj.transform.parent);
        // Copying parent, sibling index, scale and local position keeps the copy in the old
        // object's place in layout and draw order.
        material.transform.SetSiblingIndex (itemObj.transform.GetSiblingIndex ());
        material.transform.localScale = itemObj.transform.localScale;
        material.transform.localPosition = itemObj.transform.localPosition;

        // renew runs twice here: once after the item is set and again after the copied flags are
        // applied. The callbacks are copied last, and renew does not use them.
        material.setItem(itemObj.item);
        material.setDisplayParameter(itemObj.showBack, itemObj.showItem, itemObj.showFrame, itemObj.showQuantity);
        material.setCallback(itemObj.onClick, itemObj.onPointerDown, itemObj.onPointerUp);

        material.name = itemObj.name;

        // Hidden parts are destroyed outright, not just disabled. renew null-checks every part,
        // and Unity reports destroyed objects as null, so later redraws skip the missing parts.
        if (itemObj.showBack == false)
        {
            DestroyImmediate(material.imgItemBack.gameObject);
        }

        if (itemObj.showItem == false)
        {
            DestroyImmediate(material.imgItemPic.gameObject);
        }

        if (itemObj.showFrame == false)
        {
            DestroyImmediate(material.imgItemFrame.gameObject);
        }

        if (itemObj.showQuantity == false)
        {
            DestroyImmediate(material.txtQuantity.gameObject);
        }

        DestroyImmediate(itemObj.gameObject);

        return material;
    }

    /// <summary>
    /// Pointer events only call the stored callbacks; a null callback makes the event do nothing.
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null)
        {
            onPointerDown(this);
        }
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
        {
            onPointerUp(this);
        }
    }

    public ItemDBEntity item
    {
        set
        {
            _item = value;
            renew();
        }
        get{
            return _item;
        }
    }

    public void setItem(ItemDBEntity item)
    {
        this.item = item;
    }

    public void setDisplayParameter( bool showBack = true, bool showItem = true, bool showFrame = true, bool showQuantity = true)
    {
        this.showBack = showBack;
        this.showItem = showItem;
        this.showFrame = showFrame;
        this.showQuantity = showQuantity;

        renew();
    }

    public void setCallback(Action<AwakenMaterialObject> onClick = null, Action<AwakenMaterialObject> onPointerDown = null, Action<AwakenMaterialObject> onPointerUp = null)
    {
        this.onClick = onClick;
        this.onPointerDown = onPointerDown;
        this.onPointerUp = onPointerUp;
    }

    public void renew()
    {
		// Any redraw hides the animation started by playAnimation.
		materialAnimation.SetActive(false);
        // Null item or missing table data clears the sprites and text of the parts that still
        // exist.
        if (item == null || item.excelData == null)
        {
            if (imgItemBack != null) { imgItemBack.sprite = null; }
            if (imgItemPic != null) { imgItemPic.sprite = null; }
            if (imgItemFrame != null) { imgItemFrame.sprite = null; }
            if (txtQuantity != null) { txtQuantity.text = string.Empty; }
        }
        else
        {
            if (imgItemBack != null && showBack) { imgItemBack.sprite = ImageLoader.LoadItemFrame(item.excelData.rankExcelEntity.backPic); }
            if (imgItemPic != null && showItem) { imgItemPic.sprite = ImageLoader.LoadItemPic(item.excelData.itemPic); }
            if (imgItemFrame != null && showFrame) { imgItemFrame.sprite = ImageLoader.LoadItemFrame(item.excelData.rankExcelEntity.rankPic); }

            // The check keeps a single VertIndexAsUV1 on the picture however often renew runs.
            if(imgItemPic != null && imgItemPic.GetComponent<VertIndexAsUV1>() == null)
            {
                imgItemPic.gameObject.AddComponent<VertIndexAsUV1>();
            }

            // The picture's material follows the item's showMaterial setting. A value not listed
            // here leaves the current material in place.
            if (imgItemPic != null)
            switch (item.excelData.showMaterial)
            {
                case ItemShowMaterialType.Bling:
                    imgItemPic.material = blingMaterial;
                    break;
                case ItemShowMaterialType.None:
                    imgItemPic.material = null;
                    break;
                case ItemShowMaterialType.Rainbow:
                    imgItemPic.material = rainbowMaterial;
                    break;
            }
            if (txtQuantity != null && showQuantity) {
                // The owned count is 0 when the item id is absent from the inventory. Counts up to
                // 999999 are shown whole. Larger ones are divided by 1000 with integer division
                // and marked with k, so 2,345,678 shows as "2345k".
                int playerItemCount = 0;
                if (DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(item.itemId))
                {
                    playerItemCount = DataManager.Instance.GetPlayerData.itemDictionary[item.itemId].quantity;
                }

                if (playerItemCount <= 999999)
                {
                    txtQuantity.text = playerItemCount.ToString();
                }
                else
                {
                    int playerItemCountk = playerItemCount / 1000;

                    txtQuantity.text = playerItemCountk.ToString() + "<color=#60FF00>k</color>";
                }
            }

            // The required quantity is appended under the same rule, giving text such as "5/10"
            // for 5 owned of 10 needed.
            if ( txtQuantity != null && showQuantity) {
                if (item.quantity <= 999999)
                {
                    txtQuantity.text += "/" + item.quantity.ToString();
                }
                else
                {
                    int itemQuantity = item.quantity / 1000;
                    txtQuantity.text += "/" + itemQuantity.ToString() + "<color=#60FF00>k</color>";
                }
            }
        }

        // This runs in both branches, so a part set hidden is disabled even when there was no item
        // to draw.
        if (imgItemBack != null) { imgItemBack.enabled = showBack; }
        if (imgItemPic != null) { imgItemPic.enabled = showItem; }
        if (imgItemFrame != null) { imgItemFrame.enabled = showFrame; }
        if (txtQuantity != null) { txtQuantity.enabled = showQuantity; }
    }

    /// <summary>
    /// No handler interface is tied to this method; it fires onClick only when something else
    /// invokes it.
    /// </summary>
    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }

    /// <summary>
    /// Changes quantity text for related ItemDBEntity: turn to normal color if player has enough, 
    /// otherwise turn to red color.
    /// </summary>
    public void SetQuantityTextRedIfNotEnough()
    {
        // The color starts from white so an earlier red does not persist. An item absent from the
        // inventory counts as not enough.
        if (item != null && txtQuantity != null)
        {
            txtQuantity.color = Color.white;
            if (DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(item.itemId))
            {
                {
                    if (DataManager.Instance.GetPlayerData.itemDictionary[item.itemId].quantity < item.quantity)
                    {
                        txtQuantity.color = Color.red;
                    }
                }
            }
            else
            {
                txtQuantity.color = Color.red;
            }
        }
    }

    public void playAnimation()
    {
        materialAnimation.SetActive(true);
    }

}

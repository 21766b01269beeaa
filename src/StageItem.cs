/*
 * Drives one stage button in a scroll list: its picture, a star image whose fill amount shows
 * progress, an optional reward tag item, and whether the button takes clicks. Callers set each
 * piece separately. IsClickable reflects the last SetClickable call, and StageItemButton looks up
 * the Button on every access.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// Stage item.
/// </summary>
public class StageItem : ScrollViewSingleItem {
    public Image ItemPic;
    public Image Star;
    public GameObject starBackground;
    public GameObject tagObj;

    bool m_isClickable = true;

    public bool IsClickable {
        get {
            return m_isClickable;
        }
    }

    public Button StageItemButton {
        get {
            return GetComponent<Button>();
        }
    }

    public void SetInformation(Sprite _itemPic, float _starFillAmount) {
        ItemPic.sprite = _itemPic;
        if (Star != null) {
            Star.fillAmount = _starFillAmount;
        }
    }

    /// <summary>
    /// A non-null item creates a new item icon under tagObj on every call, scaled to 0.8 and
    /// anchored at the lower-left corner. FullHero items pass false as the last display flag. A
    /// null item hides the tag.
    /// </summary>
    public void SetTagItem(ItemDBEntity item) {
        if(tagObj != null){
            if(item != null){
                tagObj.SetActive(true);

                GameObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, tagObj, GetType());
                ItemObject itemObject = itemObj.GetComponent<ItemObject>();
                itemObject.setItem(item);
                itemObject.setDisplayParameter(true, true, true, item.excelData.itemType != ItemType.FullHero);
                itemObject.transform.localScale = Vector3.one * 0.8f;
                itemObject.GetComponent<RectTransform>().anchorMin = Vector2.zero;
                itemObject.GetComponent<RectTransform>().anchorMax = Vector2.zero;
                itemObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            }else{
                tagObj.SetActive(false);
            }
        }
    }

    public void SetStarFillAmount(float fillAmount, StageProgressState state) {
        if (Star != null) {
            Star.fillAmount = fillAmount;

            // With zero fill the star background hides unless the stage is the newest, so the
            // newest stage still shows empty stars. Any nonzero fill turns the background back on.
            if (fillAmount == 0f && starBackground != null && state != StageProgressState.Newest) {
                starBackground.SetActive(false);
            } else if (fillAmount != 0f && starBackground != null && !starBackground.activeSelf) {
                starBackground.SetActive(true);
            }
        }
    }

    public void SetClickable(bool isClickable) {
        m_isClickable = isClickable;
        if (isClickable) {
            if (StageItemButton != null) {
                StageItemButton.enabled = true;
            }
        } else {
            if (StageItemButton != null) {
                StageItemButton.enabled = false;
            }
        }
    }

    /// <summary>
    /// Sets the color of the item picture.
    /// </summary>
    /// <param name="color">Color.</param>
    public void SetItemPictureColor(Color color) {
        if (ItemPic == null) {
            return;
        }

        // Keeps the picture's own alpha and takes only the RGB values of the given color.
        ItemPic.color = new Color(color.r, color.g, color.b, ItemPic.color.a);
    }



    /// <summary>
    /// Only the exact base icon name switches to the unplayable sprite. Any other icon name leaves
    /// the picture unchanged.
    /// </summary>
    public void setUnPlayablePic(string icon)
    {
        if (icon == "Map_IconS")
        {
            ItemPic.sprite = ImageLoader.LoadStagePic("Map_IconS03");
        }
    }

    public void setNextStagePic(string icon)
    {
        if (icon == "Map_IconS")
        {
            ItemPic.sprite = ImageLoader.LoadStagePic("Map_IconS02");
        }
    }

    public void setOpenChest(string name){
        ItemPic.sprite = ImageLoader.LoadStagePic(name);
    }

}

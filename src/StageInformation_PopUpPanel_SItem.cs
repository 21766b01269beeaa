/*
 * Fills a stage tooltip entry with an item picture, a frame, an element icon and a boss tag. The
 * picture and frame are skipped when their Image is unassigned, but bossTag and elementType must
 * be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class StageInformation_PopUpPanel_SItem : ToolTipSItem {
    public Image ItemPic;
    public Image ItemFrame;
    public Text bossTag;
    public Image elementType;

    public void SetInformation(Sprite _itemPic, Sprite _itemFrame, bool isBoss, Sprite element) {
        if (ItemPic != null) {
            ItemPic.sprite = _itemPic;
        }

        if (ItemFrame != null) {
            ItemFrame.sprite = _itemFrame;
        }

        if (isBoss) {
            bossTag.gameObject.SetActive(true);
        } else {
            bossTag.gameObject.SetActive(false);
        }

        elementType.sprite = element;
    }
}

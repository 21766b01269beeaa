/*
 * Fills one mail attachment cell from an item entity. It loads the item picture and the frame for
 * the item's rank through ImageLoader, sets both sprites, and shows the quantity after an X.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class MailContentItem : MonoBehaviour
{
    public Image icon;
    public Image frame;
    public Text amount;

    public void init(ItemDBEntity ide)
    {
        Sprite sprite, frameSprite;
        string rankPic = ide.excelData.rankExcelEntity.rankPic;
        string itemPic = ide.excelData.itemPic;
        ImageLoader.LoadItemPicAandFrame(itemPic, rankPic, out sprite, out frameSprite);
        icon.sprite = sprite;
        frame.sprite = frameSprite;
        // A quantity of 5 is shown as X5.
        amount.text = "X" + ide.quantity;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

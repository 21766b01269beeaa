/*
 * Binds one row of the mail list to a mail entity. init fills the translated title, sender and
 * send time, previews a gift item and applies the read styling. The stored key is what onClickMail
 * passes to UI_MailPopUp.setUpContent to open the detail view.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class MailPrefab : MonoBehaviour
{
    public Sprite readBackgroundSprite;
    public Sprite unReadBackgroundSprite;
    public Text title;
    public ItemObject displayItem;
    public Text from;
    public Text time;
    public Image readBack;
    public ItemObject item;
    public Text mailAuthor;
    public int id;

    public void init(int key, MailDBEntity mde)
    {
        title.text = mde.getTranslateTitle();
        mailAuthor.text = PanelContentExcelManager.GetContentText("Mail_Author");

        // Only the first gift is previewed. A mail with no gifts gets an item built from the
        // empty-mail id with zero values.
        if (mde.giftItems.Count != 0)
        {
            displayItem.setItem(mde.giftItems[0]);
        }
        else
        {
            ItemDBEntity ide = new ItemDBEntity(GameDefinitions.Instance.ITEM_EMPTY_MAIL_ID, 0, 0);
            displayItem.setItem(ide);
        }

        from.text = mde.getTranslateSender();
        time.text = mde.mailTime.ToString();

        setIsRead(mde.isRead);

        id = key;
    }

    public void setIsRead(bool isRead)
    {
        if (isRead == true)
        {
            readBack.sprite = readBackgroundSprite;
            // Read mail dims the item picture to a dark grey tint. Unread mail restores white, so
            // the sprite shows unchanged.
            item.imgItemPic.color = new Color(0.2784314f, 0.2784314f, 0.2784314f);
        }
        else
        {
            readBack.sprite = unReadBackgroundSprite;
            item.imgItemPic.color = new Color(1f, 1f, 1f);
        }
    }

    public void onClickMail()
    {
        UI_MailPopUp.Instance.setUpContent(id);
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

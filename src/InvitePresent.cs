/*
 * Fills one invite-reward row: it loads the reward item's picture and rank frame, shows the reward
 * quantity, and titles the row with its invite milestone. The progress reads 1/1 once the player's
 * invite count reaches that milestone, and 0/1 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class InvitePresent : MonoBehaviour
{
    public Image icon;
    public Image frame;
    public Text title;
    public Image awardIcon;
    public Image awardFrame;
    public Text amount;
    public Text currentInviteNum;
    public Text maxInviteNum;

    int id;
    public void init(ItemDBEntity IDE, int id, int counter)
    {
        Sprite IIcon = null, rimage = null;
        var itemIconString = IDE.excelData.itemPic;
        var frameIconString = IDE.excelData.rankExcelEntity.rankPic;
        ImageLoader.LoadItemPicAandFrame(itemIconString, frameIconString, out IIcon, out rimage);
        icon.sprite = IIcon;
        frame.sprite = rimage;
        // id is zero-based, so id 0 is the one-invite milestone and id 2 reads "Success invite 3
        // players".
        title.text = "Success invite " + (id + 1).ToString() + " players";
        amount.text = IDE.quantity.ToString();
        // Example: with counter 2, rows with id 0 and 1 show 1, and the row with id 2 shows 0.
        if (id + 1 <= counter)
        {
            currentInviteNum.text = "1";
        }
        else
        {
            currentInviteNum.text = "0";
        }
        maxInviteNum.text = "1";
    }

    #region Unity Function
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
}

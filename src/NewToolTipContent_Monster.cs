/*
 * Fills the monster tooltip from the MonsterExcelEntity set on monster each time refresh runs;
 * with no monster set, the fields keep whatever they showed before.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// Tooltip of one enemy monster: its picture, frame, element, level, name and description.
/// </summary>
public class NewToolTipContent_Monster : NewToolTipContent
{
    public Image imgMonsterPic;
    public Image imgMonsterFrame;
    public Image imgElementType;
    public Text txtLevel;
    public Text txtName;
    public Text txtDescription;

    public MonsterExcelEntity monster;

    public override void refresh()
    {
        if (monster == null)
        {
            return;
        }
        Sprite picSprite = null;
        Sprite frameSprite = null;
        // Picture and frame come from one loader call and are assigned together, so both images
        // change on the same refresh.
        ImageLoader.LoadMonsterPictureAndFrame(monster.picture, monster.frame, out picSprite, out frameSprite);
        imgMonsterPic.sprite = picSprite;
        imgMonsterFrame.sprite = frameSprite;
        imgElementType.sprite = ImageLoader.LoadHeroAttributeIcon(monster.elementType);
        // Level 12 shows as Lv.12.
        txtLevel.text = "Lv." + monster.level.ToString();
        txtName.text = monster.getName;
        txtDescription.text = monster.getDescription;
    }
}

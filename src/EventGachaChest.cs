/*
 * Shows a hero in a chest slot: SetHero stores the hero entity and at once sets the portrait and
 * three element-dependent sprites from it.
 */
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventGachaChest : MonoBehaviour
{
    public Image charImage;
    public Image light1;
    public Image light2;

    public List<Sprite> light1SpriteList = new List<Sprite>();
    public List<Sprite> light2SpriteList = new List<Sprite>();
    public List<Sprite> bgSpriteList = new List<Sprite>();
    public Image bg;

    /// <summary>
    /// Only SetHero assigns this, and every branch of refreshImage reads it.
    /// </summary>
    HeroExcelEntity heroExcel;
    public void SetHero(HeroExcelEntity heroExcel)
    {
        this.heroExcel = heroExcel;
        refreshImage();
    }

    private void refreshImage()
    {
        if (charImage != null)
        {
            // The id is zero-padded to three digits, so id 7 loads the icon named rheroicon_007.
            charImage.sprite = ImageLoader.LoadHeroIcon("rheroicon_" + heroExcel.id.ToString("000"));
        }
        if (light1 != null)
        {
            // The element type's integer value indexes all three sprite lists, so each list needs
            // an entry at every element value in use.
            light1.sprite = light1SpriteList[(int)heroExcel.elementType];
        }
        if (light2 != null)
        {
            light2.sprite = light2SpriteList[(int)heroExcel.elementType];
        }
        if (bg != null)
        {
            bg.sprite = bgSpriteList[(int)heroExcel.elementType];
        }
    }
}

/*
 * One monster icon in the far-quest enemy team grid. setData loads its picture, frame and element
 * icon, and pressing the icon shows a monster tooltip that closes again on release.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System;
using System.Collections.Generic;

public class UI_FQ_SingleMonster : MonoBehaviour
{
    public Image monsterPic;
    public Image monsterFrame;
    public Image elementType;
    public MonsterExcelEntity monster;
    public Action<UI_FQ_SingleMonster> onClickCallback;
   
    public void setData(int fqWaveIndex ,MonsterExcelEntity _data)
    {
        monster = _data;
        // A null monster is still stored, but the three images keep whatever sprites they already
        // had.
        if (monster != null)
        {
            Sprite picSprite = null;
            Sprite frameSprite = null;

            string imgUrl = monster.picture;
            string frameUrl = monster.frame;

            ImageLoader.LoadMonsterPictureAndFrame(imgUrl, frameUrl, out picSprite, out frameSprite);

            monsterPic.sprite = picSprite;
            monsterFrame.sprite = frameSprite;
            elementType.sprite = ImageLoader.LoadHeroAttributeIcon(_data.elementType);
        }
    }

    public void OnClick()
    {
        if (this.onClickCallback != null)
        {
            onClickCallback(this);
        }
    }

    //ON pointer
    public void OnPointerDown()
    {
        var rtForMonstor = this.gameObject.GetComponent<RectTransform>();
        var contentMonster = NewToolTip.instance.getContent<NewToolTipContent_Monster>();
        contentMonster.monster = this.monster;
        // The tooltip is anchored to this icon's RectTransform and given a list of sides, starting
        // with Bottom, for its placement.
        NewToolTip.instance.Show(rtForMonstor, contentMonster, new List<ToolTipSide> { ToolTipSide.Bottom, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    public void OnPointerUp()
    {
        // Closes every open tooltip, not only the one this icon opened.
        NewToolTip.instance.closeAll();
    }
}

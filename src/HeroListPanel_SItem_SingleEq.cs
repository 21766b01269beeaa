/*
 * Turns one equipment slot of a hero into an icon state. UI_Utility.checkEquipIconStatus reports
 * three flags, and setItem first resets the item object and both plus images. It then turns on at
 * most one of them and returns the matching EquipStatus so a caller can combine the states of
 * several slots. An equipped slot shows its item. Otherwise a green or yellow plus appears only
 * when equipment of another rank exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class HeroListPanel_SItem_SingleEq : MonoBehaviour
{
    public enum EquipStatus
    {
        Equip,
        Green,
        Yellow,
        None,
    }

    bool isInit;

    public ItemObject itemObj;
    public Image greenPlus, yellowPlus;

    public HeroListPanel_SItem_SingleEq()
    {

    }

    void init()
    {
    }

    public EquipStatus setItem(HeroDBEntity heroData, int equipPos, ItemDBEntity item)
    {
        if (!isInit)
        {
            isInit = true;
            init();
        }

        bool hasEquip;
        bool canEquip;
        bool hasOtherRankEq;
        UI_Utility.checkEquipIconStatus(heroData, equipPos, out hasEquip, out canEquip, out hasOtherRankEq);

        // Everything starts hidden so a reused slot never keeps the previous hero's icon.
        itemObj.gameObject.SetActive(false);
        greenPlus.enabled = false;
        yellowPlus.enabled = false;
        if (hasEquip)
        {
            itemObj.gameObject.SetActive(true);
            itemObj.setItem(item);
            return EquipStatus.Equip;
        }
        else if (hasOtherRankEq)
        {
            if (canEquip)
            {// 可穿卻沒裝備
                greenPlus.enabled = true;
                return EquipStatus.Green;
            }
            else
            {// 可穿卻無法穿的(階級不符)
                yellowPlus.enabled = true;
                return EquipStatus.Yellow;
            }
        }
        else
        {// 無裝備可穿
            return EquipStatus.None;
        }
    }
}

/*
 * Shows one equipment slot. The handler calls init once to wire the click and hide the plus marks.
 * setParameter then shows a hero's item at one position, picking a normal or greyscale icon and
 * maybe a green or yellow plus mark. Clicks go back to the handler with this slot, so it can read
 * hero and equipPos.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using Dorvimex.Game.Entity;
using UnityEngine.EventSystems;

public class SingleEquipment : MonoBehaviour {
    public ItemObject itemObj;
    public Image plusImage;
    public Text plusText;
    public HeroDBEntity hero;
    public int equipPos = 0;
    private Action<SingleEquipment> onClickCallback;
    public Color colorGreen = new Color();
    public Color colorYellow = new Color();

    public void init(Action<SingleEquipment> onClickCallback) {
        this.onClickCallback = onClickCallback;
        itemObj.setCallback(onClick, null, null);
        plusImage.gameObject.SetActive(false);
        plusText.gameObject.SetActive(false);

        // Passing true also finds texts on inactive children, such as the hidden plus text.
        LocalizationText[] localizationTexts = this.gameObject.GetComponentsInChildren<LocalizationText>(true);
        foreach (LocalizationText text in localizationTexts) {
            if (text != null) {
                text.replaceText();
            }
        }
    }
    /// <summary>
    /// item must not be null, since its excelData is read at once.
    /// </summary>
    public void setParameter(HeroDBEntity hero, ItemDBEntity item, int equipPos) {
        this.hero = hero;
        this.equipPos = equipPos;
        itemObj.item = item;
        itemObj.imgItemPic.sprite = ImageLoader.LoadEquipPic(item.excelData.itemPic);
        itemObj.imgItemBack.sprite = ImageLoader.LoadEquipFrame(item.excelData.itmeBackPic);
        itemObj.imgItemFrame.sprite = ImageLoader.LoadEquipFrame(item.excelData.rankExcelEntity.rankPic);

        // The marks are hidden first, so a reused slot never keeps a stale mark from an earlier
        // hero or item.
        plusImage.gameObject.SetActive(false);
        plusText.gameObject.SetActive(false);

        bool isLevelEquip;
        bool isMaterialEnough;
        bool needShowPlus;
        UI_Utility.checkEquipIconStatus(hero, equipPos,out isLevelEquip,out isMaterialEnough,out needShowPlus);
        MaterialName mat = MaterialName.GreyScaleMat_GreyScale;
        // When isLevelEquip is true, the icon uses the normal material and no mark shows.
        // Otherwise it goes greyscale. If needShowPlus is set, isMaterialEnough picks the green
        // plus with the able-to-equip text, or the yellow plus with the level-not-enough text.
        if (isLevelEquip) {
            mat = MaterialName.GreyScaleMat_Normal;
        } else {
            mat = MaterialName.GreyScaleMat_GreyScale;
            if (needShowPlus) {
                if (isMaterialEnough) {
                    plusImage.gameObject.SetActive(true);
                    plusImage.sprite = ImageLoader.LoadEquipPic("greenPlus");
                    plusText.gameObject.SetActive(true);
                    plusText.text = PanelContentExcelManager.GetContentText("Hero_Equip_AbleToEquip");
                    plusText.color = colorGreen;
                } else {
                    plusImage.gameObject.SetActive(true);
                    plusImage.sprite = ImageLoader.LoadEquipPic("yellowPlus");
                    plusText.gameObject.SetActive(true);
                    plusText.text = PanelContentExcelManager.GetContentText("Hero_Equip_LevelNotEnough");
                    plusText.color = colorYellow;
                }
            }
        }
        UI_Utility.ChangeImageMaterial(itemObj.imgItemPic,mat);
    }
    public enum EquipStatus {
        Equip = 0,
        GreenPlus = 1,
        YellowPlus = 2,
        NoMaterial = 3
    }
    public void closePlusMark() {
        plusImage.gameObject.SetActive(false);
        plusText.gameObject.SetActive(false);
    }
    /// <summary>
    /// The effect prefab is loaded with this object as its parent argument, and its Animator gets
    /// the Show trigger.
    /// </summary>
    public void setEquipAnimation() {
        GameObject focusBox = UI_PrefabLoader.Load(PrefabName.GetEquippedEffect, this.gameObject, this.GetType());
        Animator animator = focusBox.GetComponent<Animator>();
        animator.SetTrigger("Show");
    }
    /// <summary>
    /// The ItemObject argument is ignored. The callback gets this slot instead.
    /// </summary>
    private void onClick(ItemObject obj) {
        if (onClickCallback != null) {
            onClickCallback(this);
        }
    }
}

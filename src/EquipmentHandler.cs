/*
 * Runs a row of equipment slots made from this object's children. Initialize must come before
 * Renew: it builds equipList and sends each slot's click through onEquipClick to the caller's
 * handler. Renew then fills the slots from a hero's equipped items.
 */
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class EquipmentHandler : MonoBehaviour{

    public List<SingleEquipment> equipList = new List<SingleEquipment>();
    public Color EquipmentLevelEnoughColor = Color.white;
    public Color EquipmentLevelNotEnoughColor = Color.red;
    public float EquipmentEnable_GreyScaleEffectAmount;
    public float EquipmentDisable_GreyScaleEffectAmount = 1.0f;
    public Action<SingleEquipment> singleOnClick;

    void Awake() {

    }
    // Use this for initialization
    void Start () {

    }
    public void Initialize(Action<SingleEquipment> singleOnClick) {
        this.singleOnClick = singleOnClick;
        initChilds();
    }
    private void initChilds() {
        // The list is rebuilt on each call. Every child must carry a SingleEquipment, or
        // equip.init throws on the null.
        equipList = new List<SingleEquipment>();
        for (int i = 0; i < this.transform.childCount; i++) {
            Transform child = this.transform.GetChild(i);
            SingleEquipment equip = child.GetComponent<SingleEquipment>();
            equipList.Add(equip);
            equip.init(onEquipClick);
        }
    }
    public void Renew(HeroDBEntity hero) {
        if (hero == null) return;
        // Slots are filled in the dictionary's enumeration order, not by key, and the key becomes
        // the slot's equipPos. Entries beyond the slot count are dropped. Slots beyond the entry
        // count keep their old data.
        int index = 0;
        foreach(KeyValuePair<int,ItemDBEntity> item in hero.equipItemDict) {
            if (index < equipList.Count) {
                equipList[index].setParameter(hero, item.Value, item.Key);
            }
            index++;
        }
    }
    /// <summary>
    /// With a null handler from Initialize, clicks do nothing.
    /// </summary>
    private void onEquipClick(SingleEquipment obj) {
        if (singleOnClick != null) {
            singleOnClick(obj);
        }
    }
    public void closeAllPlusMark() {
        foreach (SingleEquipment equip in equipList) {
            equip.closePlusMark();
        }
    }
}

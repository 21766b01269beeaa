/*
 * Lists received items in a scrolling grid and can report back to the caller when closed. Either
 * Show overload fills itemList, rebuilds the grid through UpdateData, opens the panel and stores a
 * callback with a value to hand back. OnHide invokes that callback once and clears it. The black
 * background object is turned on in OnShow and off in AfterHide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Dorvimex.Game.Entity;
using System;

public class UI_GetDiamondPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
    private static UI_GetDiamondPopup m_instance;
    public static UI_GetDiamondPopup Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GetDiamondPopup>();
            }
            return m_instance;
        }
    }

    public GridLayoutGroup itemGrid;
    public ScrollRect scrollRect;
    public GameObject blackBackGround;

    List<ItemDBEntity> itemList;

    System.Action<object> onHideCallback;
    object returnObj;

    void Awake() {
        m_instance = this;
    }

    void OnDestroy() {
        m_instance = null;
    }

    public virtual void Show(List<ItemDBEntity> itemList, System.Action<object> onHideCallback = null, object returnObj = null) {
        this.itemList = itemList;
        UpdateData();

        Show(true);
        this.onHideCallback = onHideCallback;
        this.returnObj = returnObj;

        // Only the list overload hides the payment popup's rank-up animation, and only when that
        // popup exists.
        if(UI_PaymentPopUp.Instance != null) {
            UI_PaymentPopUp.Instance.rankUpAnimation.gameObject.SetActive(false);
        }
    }

    public virtual void Show(Dictionary<int, ItemDBEntity> itemDic, System.Action<object> onHideCallback = null, object returnObj = null) {
        itemList = new List<ItemDBEntity>();

        // Items keep the dictionary's enumeration order.
        foreach (ItemDBEntity itemDB in itemDic.Values) {
            itemList.Add(itemDB);
        }

        UpdateData();

        Show(true);
        this.onHideCallback = onHideCallback;
        this.returnObj = returnObj;
    }

    protected override void OnShow() {
        base.OnShow();
        blackBackGround.SetActive(true);
    }

    protected override void OnHide() {
        base.OnHide();

        // 检查附加按钮。
        UI_MainUIManager.Instance.checkExtendButtonsAndReminder();
        // The callback is cleared after one call, so a later hide does not repeat it.
        if (onHideCallback != null) {
            onHideCallback(returnObj);
        }
        onHideCallback = null;

    }

    public void AfterHide() {
        blackBackGround.SetActive(false);
    }

    public void BlackBackground_OnClick() {
        Hide(true);
    }

    void UpdateData() {
        // Existing entries are destroyed first, so each Show replaces the grid; a null list leaves
        // it empty.
        DestroyAllChildGameObject(itemGrid.gameObject);

        if (itemList != null) {
            foreach (var v in itemList) {
                ItemObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid.gameObject, GetType()).GetComponent<ItemObject>();
                itemObj.setDisplayParameter(true, true, true, true);
                itemObj.setItem(v);
            }
        }

        // The scroll is reset to the top (position 1) at the end of the frame by a coroutine run
        // on CoroutineRunner rather than on this panel.
        CoroutineRunner.Instance.StartCoroutine(LateUpdateScrollRect());
    }

    IEnumerator LateUpdateScrollRect() {
        yield return new WaitForEndOfFrame();

        scrollRect.verticalNormalizedPosition = 1;
    }
}

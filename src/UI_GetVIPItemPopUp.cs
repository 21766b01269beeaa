/*
 * Shows received VIP items in a scrolling grid behind a black background object. Both Show
 * overloads rebuild the grid through UpdateData before opening. OnShow turns the background on,
 * AfterHide turns it off, and OnHide refreshes the main UI's extend buttons and reminders.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Dorvimex.Game.Entity;

public class UI_GetVIPItemPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {
    private static UI_GetVIPItemPopUp m_instance;
    public static UI_GetVIPItemPopUp Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GetVIPItemPopUp>();
            }
            return m_instance;
        }
    }

    public GridLayoutGroup itemGrid;
    public ScrollRect scrollRect;
    public GameObject blackBackGround;

    List<ItemDBEntity> itemList;

    void Awake() {
        // Registers this object so Instance needs no UI manager lookup once it has awoken;
        // OnDestroy clears it.
        m_instance = this;
    }

    void OnDestroy() {
        m_instance = null;
    }

    public virtual void Show(List<ItemDBEntity> itemList) {
        this.itemList = itemList;
        UpdateData();

        Show(true);
    }

    public virtual void Show(Dictionary<int, ItemDBEntity> itemDic) {
        itemList = new List<ItemDBEntity>();

        // The dictionary overload copies its values in enumeration order.
        foreach (ItemDBEntity itemDB in itemDic.Values) {
            itemList.Add(itemDB);
        }

        UpdateData();

        Show(true);
    }

    protected override void OnShow() {
        base.OnShow();
        blackBackGround.SetActive(true);
    }

    protected override void OnHide() {
        base.OnHide();
        // 检查附加按钮。
        UI_MainUIManager.Instance.checkExtendButtonsAndReminder();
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

        // The scroll to the top (position 1) is applied at the end of the frame, on
        // CoroutineRunner.
        CoroutineRunner.Instance.StartCoroutine(LateUpdateScrollRect());
    }

    IEnumerator LateUpdateScrollRect() {
        yield return new WaitForEndOfFrame();

        scrollRect.verticalNormalizedPosition = 1;
    }
}

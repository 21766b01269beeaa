/*
 * Shows a titled grid of received items. Both Show overloads rebuild the grid from itemList
 * through UpdateData, store the title text and then open the panel, whose OnShow writes the title.
 * Closing refreshes the main UI's extend buttons and reminders.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Dorvimex.Game.Entity;

public class UI_GetItemPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {
    private static UI_GetItemPopUp m_instance;
    public static UI_GetItemPopUp Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GetItemPopUp>();
            }
            return m_instance;
        }
    }

    public Text txtItemFrom;
    public GridLayoutGroup itemGrid;
    public ScrollRect scrollRect;

    List<ItemDBEntity> itemList;

    string displayStr = string.Empty;

    void Awake() {
        m_instance = this;
    }

    void OnDestroy() {
        m_instance = null;
    }

    public virtual void Show(List<ItemDBEntity> itemList, string displayStr = "") {
        this.itemList = itemList;
        UpdateData();
        // displayStr must be set before Show(true), since OnShow reads it.
        this.displayStr = displayStr;

        Show(true);
    }

    public virtual void Show(Dictionary<int, ItemDBEntity> itemDic, string displayStr = "") {
        itemList = new List<ItemDBEntity>();

        foreach (ItemDBEntity itemDB in itemDic.Values) {
            itemList.Add(itemDB);
        }

        UpdateData();
        this.displayStr = displayStr;

        Show(true);
    }

    protected override void OnShow() {
        base.OnShow();

        // An empty title, the default, falls back to the "ArenaWin_RewardGain" panel text.
        if (displayStr == string.Empty) {
            txtItemFrom.text = PanelContentExcelManager.GetContentText("ArenaWin_RewardGain");
        } else {
            txtItemFrom.text = displayStr;
        }
    }

    protected override void OnHide() {
        base.OnHide();

        // 检查附加按钮。
        UI_MainUIManager.Instance.checkExtendButtonsAndReminder();
    }

    public void BlackBackground_OnClick() {
        Hide(true);
    }

    void UpdateData() {
        DestroyAllChildGameObject(itemGrid.gameObject);

        // A null list leaves the grid empty; otherwise one ItemObject prefab is created under the
        // grid for each item, all with the same display flags.
        if(itemList != null) {
            foreach(var v in itemList) {
                ItemObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid.gameObject, GetType()).GetComponent<ItemObject>();
                itemObj.setDisplayParameter(true, true, true, true);
                itemObj.setItem(v);
            }
        }

        // Scrolls to the top (position 1) at the end of the frame, through CoroutineRunner.
        CoroutineRunner.Instance.StartCoroutine(LateUpdateScrollRect());
    }

    IEnumerator LateUpdateScrollRect() {
        yield return new WaitForEndOfFrame();

        scrollRect.verticalNormalizedPosition = 1;
    }
}

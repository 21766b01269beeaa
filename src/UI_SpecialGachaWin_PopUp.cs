/*
 * Shows the items won from a special gacha. Show picks a highlight effect from the first item's
 * rank, stores the list, rebuilds the grid with one item object per entry and opens the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class UI_SpecialGachaWin_PopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public GridLayoutGroup itemGrid;
    private List<ItemDBEntity> itemList;

    public GameObject urEffect, srEffect;

    private static UI_SpecialGachaWin_PopUp m_instance;
    public static UI_SpecialGachaWin_PopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = (UI_SpecialGachaWin_PopUp)UI_MainUIManager.Instance.tryGetInstance<UI_SpecialGachaWin_PopUp>();
            }
            return m_instance;
        }
    }

    public void Show(List<ItemDBEntity> itemList)
    {
        urEffect.SetActive(false);
        srEffect.SetActive(false);
        // Only the first item's rank counts, so the list must hold at least one item. Rank 8 turns
        // on srEffect, rank 9 turns on urEffect, and any other rank turns on neither. Both effects
        // are switched off first so effects from an earlier show do not remain.
        if (itemList[0].excelData.itemRank == 8)
        {
            srEffect.SetActive(true);
        }
        else if (itemList[0].excelData.itemRank == 9)
        {
            urEffect.SetActive(true);
        }
        this.itemList = itemList;
        UpdateData();
        Show(true);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    private void UpdateData()
    {
        // Destroys the previous grid children before loading new ones; a null list leaves the grid
        // empty.
        MultiUIPanelBase.DestroyAllChildGameObject(itemGrid.gameObject);
        if (itemList != null)
        {
            foreach (ItemDBEntity item in itemList)
            {
                ItemObject obj = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid.gameObject, GetType()).GetComponent<ItemObject>();
                obj.setDisplayParameter(true, true, true, true);
                obj.setItem(item);
            }
        }
    }
}

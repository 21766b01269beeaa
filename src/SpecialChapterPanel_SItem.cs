/*
 * Shows one campaign chapter in a scroll list with its picture, title, description, a lock mask
 * and a grid of preview items, and reports taps through onClickCallback. Setting the chapter
 * property goes through SetParameter, which stores the chapter, runs a chapter check against the
 * current player data and rebuilds the whole view.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

public class SpecialChapterPanel_SItem : ScrollViewSingleItem {
    public Image imgChapterPic;
    public Text txtTitle;
    public Text txtDesc;
    public Image imgMask;
    public GridLayoutGroup grid;
    public Action<SpecialChapterPanel_SItem> onClickCallback;

    CampaignChapterExcelEntity m_chapter;
    public CheckCampaignChapterGOP gop;

    public CampaignChapterExcelEntity chapter {
        get {
            return m_chapter;
        }

        set {
            SetParameter(value);
        }
    }

    public void SetParameter(CampaignChapterExcelEntity _chapter) {
        m_chapter = _chapter;
        // The check result decides the mask. General success and a no-quota result both hide it,
        // and any other result shows it, so a chapter that has used up its quota still looks open.
        gop = new CheckCampaignChapterGOP(m_chapter.ID);
        gop.execute(DataManager.Instance.GetPlayerData);

        imgChapterPic.sprite = ImageLoader.LoadOtherPic(m_chapter.picture);
        txtTitle.text = m_chapter.getName;
        txtDesc.text = m_chapter.getDescription;

        //判斷是否開啟
        if (gop.result.IsGeneralSuccsess()) {
            imgMask.gameObject.SetActive(false);
        } else if (gop.result == GameOPResultCode.ThisChapterHasNoQuotaToPlayable) {
            imgMask.gameObject.SetActive(false);
        } else {
            imgMask.gameObject.SetActive(true);
        }
        


        // Old icons are cleared first so that repeated calls do not stack them. IDs with no item
        // data are skipped, and each shown item is built with quantity zero.
        MultiUIPanelBase.DestroyAllChildGameObject(grid.gameObject);
        foreach (int item in m_chapter.displayItems) {
            ItemExcelEntity itemExcel = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(item);
            if(itemExcel != null){
                GameObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, grid.gameObject, GetType());
                ItemObject itemObject = itemObj.GetComponent<ItemObject>();
                itemObject.setItem(new ItemDBEntity(itemExcel.id, 0, 0));
                itemObject.setDisplayParameter(true, true, true, false);
            }
        }
    }

    public void OnClick_WholeButton() {
        if (onClickCallback != null) {
            onClickCallback(this);
        }
    }

    void Awake() {

    }

    void Start() {

    }

    void Update() {

    }

}

/*
 * Popup that shows a campaign chapter's title, description and sub-name, plus a grid of the
 * distinct items dropped across that chapter's stages. Pressing an item opens a tooltip and
 * releasing it closes all tooltips. Instance falls back to a lookup through UI_MainUIManager when
 * no instance has registered itself in Awake. Show must be given a non-null chapter, because its
 * fields are read right away.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

public class UI_SpecialChapterInfo_Popup : MultiUIPopUpPanel, IBlackGroundOnClick
{
	static UI_SpecialChapterInfo_Popup m_instance;
	static public UI_SpecialChapterInfo_Popup Instance {
		get {
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SpecialChapterInfo_Popup>();
			}
			return m_instance;
		}
	}

	public Text txtTitle;
	public Text txtDesc;
	public Text txtDesc2;

	public GridLayoutGroup grid;

    /// <summary>
    /// Holds the chapter most recently passed to Show.
    /// </summary>
    public CampaignChapterExcelEntity chapter;
	
	#region MonoBehaviour
    void Awake() {
		m_instance = this;
	}

    void OnDestroy() {
		m_instance = null;
	}
    #endregion

    public void Show(CampaignChapterExcelEntity chapter)
    {
		base.Show (true);

		this.chapter = chapter;
		this.txtTitle.text = this.chapter.getName;
        this.txtDesc.text = this.chapter.getDescription;
        this.txtDesc2.text = this.chapter.getSubName;

        var stageDict = CampaignStageExcelManager.Instance.getStagesInOneChapter(chapter.ID);
        // Removes duplicates by itemId, and the first stage's entity wins. For example, if two
        // stages both drop item 5, only one icon appears.
        var itemsDict = new Dictionary<int, ItemDBEntity>();
        foreach(var stage in stageDict.Values){
            foreach(var item in stage.displayDropItemsEntity){
                if(!itemsDict.ContainsKey(item.itemId)){
                    itemsDict.Add(item.itemId, item);
                }
            }
        }

		// Clears the icons from any earlier Show, so showing the popup again does not add to the
		// old ones.
		MultiUIPanelBase.DestroyAllChildGameObject(this.grid.gameObject);
		foreach(var item in itemsDict.Values){
			// Items with no excel data are skipped and get no icon.
			if(item != null && item.excelData != null){
				var itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, this.grid.gameObject, this.GetType()).GetComponent<ItemObject>();
				itemObj.setItem(item);
				itemObj.setDisplayParameter(true, true, true);
                // Only the press and release callbacks are set, and the first callback is null.
                itemObj.setCallback(null, this.onItemDown, this.onItemUp);
			}
        }

    }
    void onItemDown(ItemObject itemObj)
    {
		RectTransform rect = itemObj.GetComponent<RectTransform>();

		var content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		content.item = itemObj.item;
		// Candidate sides for the tooltip are passed as Top, Right and Left, then centred on the
		// item, then centred on the screen.
		NewToolTip.instance.Show(rect, content
		                         , new List<ToolTipSide>{ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen});
	}

	void onItemUp(ItemObject obj)
    {
		// Closes every open tooltip, not only the one opened by onItemDown.
		NewToolTip.instance.closeAll();
	}

	public void BlackBackground_OnClick()
    {
		// A click on the dark backdrop hides the popup with animation.
		this.Hide(true);
	}
}

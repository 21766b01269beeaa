/*
 * Pops up the bonus for entering a new arena rank: the rank's trophy images and one item object
 * per entering bonus item, each showing a tooltip while pressed. Hiding it by any route, including
 * a background click, calls the win popup's onClosePopup, which resumes or ends the exp animation.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_PVPTrophyBonusPopup : MultiUIPopUpPanel , IBlackGroundOnClick
{

	private static UI_PVPTrophyBonusPopup m_instance;
	public Image imgTrophyPic;
	public Image imgTrophyLevel;

	public GridLayoutGroup grid;
	
	public static UI_PVPTrophyBonusPopup Instance {
		get {
			if(m_instance == null){
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PVPTrophyBonusPopup>();
			}
			return m_instance;
		}
	}

	void Awake(){
		m_instance = this;
	}

	void OnDestroy(){
		m_instance = null;
	}

	public void show(ArenaRankExcelEntity excel){
		// Clears items left from an earlier show before adding the new ones.
		DestroyAllChildGameObject(grid.gameObject);
		imgTrophyPic.sprite = ImageLoader.LoadOtherPic(excel.picBack);
		imgTrophyLevel.sprite = ImageLoader.LoadOtherPic(excel.picFront);
		foreach(ItemDBEntity item in excel.enteringBonus){
			GameObject go = UI_PrefabLoader.Load(PrefabName.ItemObject,grid.gameObject,this.GetType());
			ItemObject itemObj = go.GetComponent<ItemObject>();
			
			itemObj.setItem(item);
			itemObj.setDisplayParameter(true,true,true,true);
			// Only press and release callbacks are set: press opens the item tooltip, release
			// closes all tooltips.
			itemObj.setCallback(null,DropItem_OnPointerDown,DropItem_OnPointerUp);
		}
		Show();
	}
	
	public void DropItem_OnPointerDown (ItemObject itemObj)
	{
		RectTransform rect = itemObj.GetComponent<RectTransform> ();
		
		NewToolTipContent_Item tooltip = NewToolTip.instance.getContent<NewToolTipContent_Item> ();
		
		tooltip.item = itemObj.item;
		
		// The candidate tooltip sides are passed in this order.
		NewToolTip.instance.Show(rect, tooltip, new System.Collections.Generic.List<ToolTipSide> (){
			ToolTipSide.Top,
			ToolTipSide.Right,
			ToolTipSide.Left,
			ToolTipSide.CenterOfRect,
			ToolTipSide.CenterOfScreen}
		);
	}
	
	public void DropItem_OnPointerUp (ItemObject itemObj)
	{
		NewToolTip.instance.closeAll ();
	}

	protected override void OnShow ()
	{
		base.OnShow ();
	}

	protected override void OnHide ()
	{
		base.OnHide ();
		UI_PVPResultWinPopup.Instance.onClosePopup();
	}


	public void BlackBackground_OnClick(){
		Hide ();
	}
}

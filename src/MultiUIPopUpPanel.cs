/*
 * A pop-up panel that keeps a shared black background in step with which pop-ups are open. Showing
 * adds the panel to UI_BlackBackgroundController's stack and moves it to the last sibling so it
 * draws on top. Hiding removes it from that stack and moves it to the first sibling. Both then ask
 * the controller to update, and every controller call is skipped when no controller instance
 * exists.
 */
using UnityEngine;

public class MultiUIPopUpPanel : MultiUIPanelBase{

	protected override void OnHide()
	{
		base.OnHide();
		PopUpOnHideAction(this);
	}

	/// <summary>
	/// Without an Animator no Hide animation will run, so the background is updated again straight
	/// after the base hide.
	/// </summary>
	public override void Hide( bool playAnimation = true ) 
	{
		base.Hide(playAnimation);
		//有限情況下直接執行背景關閉
		if (AnimationControl == null && UI_BlackBackgroundController.Instance != null) 
		{
			UI_BlackBackgroundController.Instance.UpdateBackground();
		}
	}
	
	protected override void OnShow()
	{
		base.OnShow();
		PopUpOnShowAction(this);
	}

	/// <summary>
	/// A null transform is ignored.
	/// </summary>
	public static void ShowPopUpAsFirstSibling(Transform panelTransform) 
	{
		if (panelTransform == null) 
		{
			return;
		}
		panelTransform.SetAsFirstSibling();
	}
	
	public static void ShowPopUpAsLastSibling(Transform panelTransform) 
	{
		if (panelTransform == null) 
		{
			return;
		}
		panelTransform.SetAsLastSibling();
	}
	
	public static void ResetBlackBackground( ) 
	{
		if ( UI_BlackBackgroundController.Instance != null) {
			UI_BlackBackgroundController.Instance.ResetBackground();
		}
	}  
	
	public static void UpdateBlackBackground( ) 
	{
		if ( UI_BlackBackgroundController.Instance != null) {
			UI_BlackBackgroundController.Instance.UpdateBackground();
		}
	}		
	
	//重疊面板關閉
	public static void PopUpOnHideAction( MultiUIPanelBase popUp ) 
	{
		if (popUp == null) {
			return;
		}
		
		if ( UI_BlackBackgroundController.Instance != null) {
			UI_BlackBackgroundController.Instance.RemoveFromPopUpShowStack(popUp);
		}
		
		MultiUIPopUpPanel.ShowPopUpAsFirstSibling(popUp.transform);
		MultiUIPopUpPanel.UpdateBlackBackground();		
	}
	
	//重疊面板顯示
	public static void PopUpOnShowAction( MultiUIPanelBase popUp ) 
	{
		if (popUp == null) {
			return;
		}
		
		if ( UI_BlackBackgroundController.Instance != null) {
			UI_BlackBackgroundController.Instance.AddToPopShowStack(popUp);
		}		
		MultiUIPopUpPanel.ShowPopUpAsLastSibling(popUp.transform);
		MultiUIPopUpPanel.UpdateBlackBackground();
		
	}
}

/*
 * Pop-up variant of the tab scroll-view panel that manages the shared black background itself.
 * Showing pushes the panel onto the controller's pop-up stack, moves it to the last sibling and
 * refreshes the background. Hiding pops it and refreshes. Every helper skips the controller call
 * when no controller Instance exists.
 */
using UnityEngine;

public abstract class TEMP_UI_RefreshScrollView_PopUpPanel<T> : UI_RefreshScrollView_TabPanel<T>
{
	protected override void OnHide ()
	{
		base.OnHide ();

		TEMP_UI_RefreshScrollView_PopUpPanel<T>.PopUpOnHideAction(this);
	}

	public override void Hide (bool playAnimation = true)
	{
		base.Hide (playAnimation);

		// When the panel has no AnimationControl, the background is refreshed straight after the
		// base Hide as well.
		if(this.AnimationControl == null)
		{
			if(UI_BlackBackgroundController.Instance != null)
			{
				UI_BlackBackgroundController.Instance.UpdateBackground();
			}
		}
	}

	protected override void OnShow ()
	{
		base.OnShow ();

		TEMP_UI_RefreshScrollView_PopUpPanel<T>.PopUpOnShowAction(this);
	}

	public static void ShowPopUpAsFirstSibling(Transform panelTransform)
	{
		if(panelTransform == null)
		{
			return;
		}

		// The first sibling is drawn beneath its siblings under the same parent, and the last
		// sibling is drawn above them.
		panelTransform.SetAsFirstSibling();
	}

	public static void ShowPopUpAsLastSibling(Transform panelTransform)
	{
		if(panelTransform == null)
		{
			return;
		}

		panelTransform.SetAsLastSibling();
	}

	public static void ResetBlackBackground()
	{
		if(UI_BlackBackgroundController.Instance != null)
		{
			UI_BlackBackgroundController.Instance.ResetBackground();
		}
	}

	public static void UpdateBlackBackground()
	{
		if(UI_BlackBackgroundController.Instance != null)
		{
			UI_BlackBackgroundController.Instance.UpdateBackground();
		}
	}

	/// <summary>
	/// Null panels are ignored. The background is refreshed after the stack removal so it reflects
	/// the remaining pop-ups.
	/// </summary>
	public static void PopUpOnHideAction(MultiUIPanelBase popUp)
	{
		if (popUp == null)
		{
			return;
		}


		if(UI_BlackBackgroundController.Instance != null)
		{
			UI_BlackBackgroundController.Instance.RemoveFromPopUpShowStack(popUp);
		}

		UpdateBlackBackground();
	}

	public static void PopUpOnShowAction(MultiUIPanelBase popUp)
	{
		if (popUp == null)
		{
			return;
		}

		if(UI_BlackBackgroundController.Instance != null)
		{
			// The panel is pushed before it is moved to the top and before the background refresh,
			// so UpdateBackground sees it on the stack.
			UI_BlackBackgroundController.Instance.AddToPopShowStack(popUp);
		}

		ShowPopUpAsLastSibling(popUp.transform);

		UpdateBlackBackground();
	}
}

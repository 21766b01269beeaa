/*
 * Pop-up variant of the tab scroll-view panel that delegates its show and hide bookkeeping to
 * MultiUIPopUpPanel's static helpers.
 */
using UnityEngine;

public abstract class UI_RefreshScrollView_PopUpPanel<T> : UI_RefreshScrollView_TabPanel<T>
{
    public override void Hide (bool playAnimation = true)
	{
		base.Hide (playAnimation);

		// Without an AnimationControl, the background is refreshed immediately after Hide.
		if(this.AnimationControl == null)
		{
			if(UI_BlackBackgroundController.Instance != null)
			{
				UI_BlackBackgroundController.Instance.UpdateBackground();
			}
		}
	}

	protected override void OnHide ()
	{
		base.OnHide ();

		MultiUIPopUpPanel.PopUpOnHideAction(this);
	}

	protected override void OnShow ()
	{
		base.OnShow ();

		MultiUIPopUpPanel.PopUpOnShowAction(this);
	}
}

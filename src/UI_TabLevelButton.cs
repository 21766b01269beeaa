/*
 * General level button for tabs; its active image is enabled after every click, even refused ones.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using UnityEngine.Events;

public class UI_TabLevelButton : UI_GeneralLevelButton
{

	public Image activeImage;

	override public void onClick ()
	{
		base.onClick ();
		activeImage.enabled = true;
	}
}

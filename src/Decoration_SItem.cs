/*
 * Shows one decoration in a selection grid, with its picture, lock state and unlock options.
 * setData loads the picture, applies a greyscale material while the decoration is still locked,
 * and hides the check mark and both unlock buttons. Update then runs every frame. While the unlock
 * moment is still ahead it shows a countdown and the diamond-unlock button; once that moment has
 * passed it shows the time-unlock button instead. The three click handlers pass this object to
 * callbacks registered through setCallback and do nothing when none was given.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

public class Decoration_SItem : MonoBehaviour {

	public DecorationDBEntity data;

	public Image image;
	public Image imgCheckMark;
	public Image imgLock;
	public Text txtUpper;
	public Text txtLower;
	public Button btnLockByTime;
	public Button btnLockByDiamond;
	public ItemObject diamondObj;
	public Text txtDiamondCost;

	private System.Action<Decoration_SItem> callback;
	private System.Action<Decoration_SItem> diamondUnlockCallback;
	private System.Action<Decoration_SItem> timeUnlockCallback;

	public void setCallback(System.Action<Decoration_SItem> callback, System.Action<Decoration_SItem> diamondUnlockCallback, System.Action<Decoration_SItem> timeUnlockCallback)
	{
		this.callback = callback;
		this.diamondUnlockCallback = diamondUnlockCallback;
		this.timeUnlockCallback = timeUnlockCallback;
	}

	/// <summary>
	/// Must run before the first Update, which reads data without a null check.
	/// </summary>
	public void setData(DecorationDBEntity data)
	{
		this.data = data;

		image.sprite = ImageLoader.LoadDecorationPic(data.excelData.picName);
		if(data.decorationUnlock == DecorationUnlockType.NotUnlock)
		{
			Material mat = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_GreyScale);
			image.material = mat;
		}
		else
		{
			Material mat = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_Normal);
			image.material = mat;
		}

		imgLock.gameObject.SetActive(data.decorationUnlock == DecorationUnlockType.NotUnlock);
		imgCheckMark.gameObject.SetActive(false);
		btnLockByTime.gameObject.SetActive(false);
		btnLockByDiamond.gameObject.SetActive(false);

		// The diamond icon and cost are filled even when unlocked; Update decides whether the
		// diamond button is visible.
		diamondObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID,0,0));
		txtDiamondCost.text = data.excelData.directlyUnlockDiamond.ToString();
	}

	public void setCheckMark(bool isActive)
	{
		imgCheckMark.gameObject.SetActive(isActive);
	}

	public void setLockMark(bool isActive)
	{
		imgLock.gameObject.SetActive(isActive);
	}

	public void Update()
	{
		if (data.decorationUnlock == DecorationUnlockType.NotUnlock)
		{

			// The unlock moment is the player's register time plus the decoration's
			// timeAfterStart, compared against the synchronized current time.
			DateTime dtUnlock = DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.Add(data.excelData.timeAfterStart);
			DateTime dtCurrent = DataManager.Instance.GetPlayerData.synchronizedNowTime;

			if (dtUnlock > dtCurrent)
			{
				TimeSpan ts = dtUnlock.Subtract(dtCurrent);
				string upperString = PanelContentExcelManager.GetContentText("Decoration_UnlockTimeUpper");
				// Days and the HH:mm:ss string are passed as format arguments 0 and 1 of the
				// localized pattern.
				string days = ts.Days.ToString();
				string HHmmss = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(ts);
				txtUpper.text = string.Format(upperString, days, HHmmss);
				txtLower.text = PanelContentExcelManager.GetContentText("Decoration_UnlockTimeLower");

				btnLockByTime.gameObject.SetActive(false);
				btnLockByDiamond.gameObject.SetActive(true);
			}
			else
			{
				// The unlock time has passed but the decoration is still marked locked, so the
				// time-unlock button replaces the diamond one.
				txtUpper.text = string.Empty;
				txtLower.text = string.Empty;

				btnLockByTime.gameObject.SetActive(true);
				btnLockByDiamond.gameObject.SetActive(false);
			}
		}
		else
		{
			txtUpper.text = string.Empty;
			txtLower.text = string.Empty;

			btnLockByTime.gameObject.SetActive(false);
			btnLockByDiamond.gameObject.SetActive(false);
		}
	}

	public void onClick()
	{
		if (callback != null)
		{
			callback(this);
		}
	}

	public void onClick_UnlockByTime()
	{
		if(timeUnlockCallback != null)
		{
			timeUnlockCallback(this);
		}
	}

	public void onClick_UnlockByDiamond()
	{
		if(diamondUnlockCallback != null)
		{
			diamondUnlockCallback(this);
		}
	}

}

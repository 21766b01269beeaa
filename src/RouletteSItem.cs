/*
 * One entry in a roulette list. init stores the entry's ids, table row and click callback, loads
 * its main picture, and resets the reminder, highlight and operation timer. The owner later calls
 * setXOPData and setHighlight to change its state, and a click hands the entry back through the
 * callback.
 */
using UnityEngine;

using System;
using UnityEngine.UI;

using Dorvimex.Game.XOperation;
using Dorvimex.Game.Entity;

public class RouletteSItem : MonoBehaviour {
	
	public Image imgMain;
	public Image imgHighLight;

	public UI_XOperation_Timer xopTimer;

	public string rouletteId {
		get;
		set;
	}

	public int xopId {
		get;
		set;
	}

	public XOperationBase xopBase;

	public RouletteExcelEntity excelData;

	public Action<RouletteSItem> onClickCallback;

	public void init( string rouletteId, int xopId, RouletteExcelEntity excelData, Action<RouletteSItem> onClickCallback ){
		this.rouletteId		= rouletteId;
		this.xopId			= xopId;
		this.excelData		= excelData;
		this.onClickCallback= onClickCallback;

		// A picture path that begins with "http" is fetched through the coroutine runner; any
		// other value is loaded as a local sprite.
		if (excelData.pic.StartsWith ("http")) {
			ImageLoader.loadImageFromWWW (CoroutineRunner.Instance, imgMain, excelData.pic);
		} else {
			imgMain.sprite = ImageLoader.LoadOtherPic (excelData.pic);
		}

		refreshReminder ();
		setHighlight (false);
		setXOPData (null);
	}

	public void setXOPData ( XOperationBase xop ){
		xopBase = xop;
		// Null hides the timer, so init starts every entry with no operation attached.
		if (xop == null) {
			xopTimer.gameObject.SetActive (false);
		}else{
			xopTimer.gameObject.SetActive (true);
			xopTimer.setData (xop);
		}
	}

	public void setHighlight( bool isHighLight ){
		imgHighLight.gameObject.SetActive (isHighLight);
	}

	public void onClick(){
		if (onClickCallback != null) {
			onClickCallback.Invoke (this);
		}
	}

	public GameObject reminder;
	public void refreshReminder(){
		if (reminder != null && excelData != null) {
			// Shown only when the player holds at least the alternative price; for example,
			// holding 5 against a quantity of 5 shows it and holding 4 hides it.
			reminder.SetActive (DataManager.Instance.GetPlayerData.getItemQuantity (excelData.alternativePrice.itemId) >= excelData.alternativePrice.quantity);
		}
	}
}

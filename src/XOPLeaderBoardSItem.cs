/*
 * One button in the leaderboard strip. init binds an operation key, a table row, a click callback
 * and an optional operation, and fills in the name, the icon and, when an operation is given, the
 * timer. The panel then calls setButtonActive and setOpData to show the button and setSelecting to
 * mark it. A click passes the button itself to the callback.
 */
using UnityEngine;

using System;
using UnityEngine.UI;

using Dorvimex.Game.XOperation;
using Dorvimex.Game.Entity;

public class XOPLeaderBoardSItem : MonoBehaviour {

	public int xopKey;
	public XopLeaderboardExcelEntity excelData;

	public Text txtName;
	public Image imgMain;
	public Image imgIcon;
	public Sprite sprSelect;
	public Sprite sprNonSelect;
	public GameObject activityTime;
	public Image selectFrame;
	public CanvasGroup canvasGroup;

	private Action<XOPLeaderBoardSItem> callback;
	private XOperationBase xOpData;
	private Sprite currentSprite;

	public void init( int xopKey, XopLeaderboardExcelEntity excelData, Action<XOPLeaderBoardSItem> callback, XOperationBase xOp = null ){
		this.xopKey		= xopKey;
		this.excelData	= excelData;
		this.callback	= callback;
		xOpData			= xOp;
		// Cleared so the next setSelecting loads the picture for the new operation.
		currentSprite	= null;

		txtName.text = excelData.getName;
		Sprite icon = ImageLoader.LoadOtherPic (excelData.param2Icon);
		// When no icon sprite is found, the icon image is hidden.
		if (icon == null) {
			imgIcon.gameObject.SetActive (false);
		} else {
			imgIcon.gameObject.SetActive (true);
			imgIcon.sprite = icon;
		}

		if (xOp != null) {
			activityTime.GetComponent<UI_XOperation_Timer> ().setData (xOp);
		}
		setSelecting (false);
	}

	public void setSelecting( bool isSelect ){
		// Buttons with an operation show the operation's picture and only the frame changes on
		// selection; buttons without one switch between the select and non-select sprites.
		if (xOpData != null && currentSprite == null) {
			if (imgMain != null) {
				if (xOpData.pic.StartsWith ("http")) {
					ImageLoader.loadImageFromWWW (CoroutineRunner.Instance, imgMain, xOpData.pic);
					currentSprite = imgMain.sprite;
				} else {
					imgMain.sprite = ImageLoader.LoadOtherPic (xOpData.pic);
				}
			}
		} else if (xOpData == null) {
			imgMain.sprite = isSelect ? sprSelect : sprNonSelect;
		}
		selectFrame.enabled = isSelect;
	}

	public void setButtonActive( bool isActive ){
		// An inactive button keeps its place in the layout but is invisible at alpha 0 and cannot
		// be clicked.
		canvasGroup.alpha = isActive ? 1f : 0f;
		gameObject.GetComponent<Button> ().interactable = isActive;
	}

	public void setOpData( bool isShow ){
		activityTime.SetActive (isShow);
		txtName.gameObject.SetActive (!isShow);
		imgIcon.gameObject.SetActive (!isShow);
	}

	public void onClick(){
		if (callback != null) {
			callback.Invoke (this);
		}
	}
}

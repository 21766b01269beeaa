/*
 * Shows one day's cell in a daily sign-in list: the reward item and its name, a check mark once
 * claimed, a highlighted background for the current day, and a VIP double-reward label. Both
 * public init overloads first call the private init, which clears the check mark, stores the day
 * number in id and wires the ItemObject's click, press and release events back to this cell. They
 * then set the checked state, the VIP label and the highlight. Item events are passed on to the
 * callbacks given to setCallback, with this cell as the argument instead of the ItemObject.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using UnityEngine;
using UnityEngine.UI;

public class SignInItem : MonoBehaviour{
	public Sprite today;
	public Sprite notToday;
	public ItemObject itemObj;
	public GameObject hasCheckParts;
	public bool hasChecked = false;
	public GameObject doubleLabel;
	public Image background;

	public Text txtItemName;
	public Image imgVIP;

	public GameObject hintAnimation;
	public Image imgVIPBonusNotGet;

    public int id;
    public DailyBonusExcelEntity excelData;
    // menu
    public System.Action<SignInItem> onClick_Callback;
    public System.Action<SignInItem> onPointerDown_Callback;
    public System.Action<SignInItem> onPointerUp_Callback;

    public void init(DailyBonusExcelEntity dailyBonus) {
        excelData = dailyBonus;
        this.init(dailyBonus.dayCount, dailyBonus.normalItem);

        PlayerDBEntity player = DataManager.Instance.GetPlayerData.playerDBEntity;
        // A day counts as claimed if it is before the player's dailyBonusCount, or equals it and
        // the normal bonus was taken. With dailyBonusCount 3, days 1 and 2 are checked; day 3 is
        // checked only when isNormalDailyBonusGot is true.
        bool gotReward = dailyBonus.dayCount < player.dailyBonusCount || (dailyBonus.dayCount == player.dailyBonusCount && player.isNormalDailyBonusGot);
        this.setAsChecked(gotReward);
        this.setDailyVIPLevel(dailyBonus.requestVIPLevel);
        // setShiningEffect can turn the hint animation on but never off, so it is cleared here
        // first; a reused cell would otherwise keep animating after its day moved on.
        hintAnimation.SetActive(false);
        this.setShiningEffect(dailyBonus.isShining);

        // The marker is shown only for claimed days whose VIP requirement the player missed. For
        // example, requestVIPLevel 2, a player at VIP 1 and a claimed day show the marker.
        bool bVIPBonusNotGet = player.VIPLevelData.level < dailyBonus.requestVIPLevel && gotReward;
        imgVIPBonusNotGet.gameObject.SetActive(bVIPBonusNotGet);
    }

    public void init(XOperationBase xOperation, XOperation_Daily daily, XOperation_Daily_Record record, bool isEnable = true) {

        this.init(daily.dayCount, daily.normalItem);
        
        // Both sides of the condition test currentDays + 1 > dayCount, so the result does not
        // depend on isTodaySignIn. With currentDays 3, days 1 to 3 are checked and day 4 is not.
        bool gotReward = record.isTodaySignIn && record.currentDays + 1 > daily.dayCount || (!record.isTodaySignIn && record.currentDays + 1 > daily.dayCount);
        
        this.setAsChecked(gotReward);
        this.setDailyVIPLevel(daily.doubleVIPLevel);
        hintAnimation.SetActive(false);
        // Only the next unsigned day shines, and only while today is unsigned and the cell is
        // enabled. With currentDays 3 and no sign-in today, day 4 shines.
        bool isShiningEffect = isEnable && (daily.dayCount == record.currentDays + 1 && !record.isTodaySignIn);
        this.setShiningEffect(isShiningEffect);
        imgVIPBonusNotGet.gameObject.SetActive (false);
    }

    /// <summary>
    /// A level above zero shows the double label and loads the VIP icon from the VIP table's
    /// picSmall. Zero or below hides the label and leaves imgVIP's sprite as it was.
    /// </summary>
    private void setDailyVIPLevel(int vipLevel) {
        // set vip double label and icon
        if (vipLevel > 0) {
            this.setDoubleLabel(true);
            VIPExcelEntity vipData = VIPExcelManager.Instance.GetDataByID(vipLevel);
            this.imgVIP.sprite = ImageLoader.LoadOtherPic(vipData.picSmall);
        } else {
            this.setDoubleLabel(false);
        }
    }

    private void setShiningEffect(bool isShining) {
        if (isShining) {
            background.sprite = today;
            hintAnimation.SetActive(true);
        } else {
            background.sprite = notToday;
        }
    }

	//--------------------Public--------------------
	private void init(int sendID, ItemDBEntity itemData)
	{
		// The check mark is reset here, so each public init must call setAsChecked after this to
		// show the real state.
		hasCheckParts.SetActive(false);
		hasChecked = false;
		id = sendID;

		itemObj.setItem(itemData);        
		itemObj.setDisplayParameter(true, true, true, true);
		// The cell's own handlers are registered, so item events reach whatever callbacks are set
		// on this cell at the time of the event.
		itemObj.setCallback(onClick_Item, onPointerDown_Item, onPointerUp_Item);
		txtItemName.text = itemData.excelData.getName;
	}

	/// <summary>
	/// Press and release default to null, so a call that gives only a click handler also clears any
	/// earlier press and release handlers.
	/// </summary>
	public void setCallback(System.Action<SignInItem> onClick_Callback, System.Action<SignInItem> onPointerDown_Callback = null, System.Action<SignInItem> onPointerUp_Callback = null)
    {
        this.onClick_Callback = onClick_Callback;
        this.onPointerDown_Callback = onPointerDown_Callback;
        this.onPointerUp_Callback = onPointerUp_Callback;
    }

	/// <summary>
	/// Keeps the visible check parts and the hasChecked flag in step. The parameter defaults to
	/// true.
	/// </summary>
	public void setAsChecked(bool isChecked = true) {
        hasCheckParts.SetActive(isChecked);
		hasChecked = isChecked;
	}

    private void setDoubleLabel(bool isDouble) {
        
        // Shows or hides the label so a reused item matches its current day.
        if (!isDouble) {
            doubleLabel.SetActive(false);
        } else {
            doubleLabel.SetActive(true);
        }
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

	#region Menu
    // menu
	/// <summary>
    /// 點擊道具時的出現的Menu
    /// </summary>
    /// <param name="item"></param>
    public void onClick_Item(ItemObject item)
	{
        // The callback receives this cell, not the item, so listeners can read id and excelData.
        // When no callback is set, nothing happens.
        if (onClick_Callback != null)
		{
			onClick_Callback(this);
		}
	}
	
	public void onPointerDown_Item(ItemObject item)
	{
		if(onPointerDown_Callback != null)
		{
			onPointerDown_Callback(this);
		}
	}
	
	public void onPointerUp_Item(ItemObject item)
	{
		if(onPointerUp_Callback != null)
		{
			onPointerUp_Callback(this);
		}
	}
	#endregion
}

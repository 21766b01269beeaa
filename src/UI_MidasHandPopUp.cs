/*
 * Exchanges diamonds for gold a limited number of times, with the allowance taken from the
 * player's VIP level data. OnShow caches the player data that RenewData and onClickUse read, so it
 * must run before any use. A use is run against that local data through UseMidasHandGOP and the UI
 * updates at once. The request is then sent and a result row is added to the grid. The server
 * reply only records flags and logs analytics; Update shows the alert or redraws on the following
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_MidasHandPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public Text diamondAmount;
	public Text goldAmount;
	public Text currentTimes;
	public Text maxTimes;
	public GameObject ContentAvailable;
	public GameObject ContentUnAvailable;
	public Text useButton;

	private static UI_MidasHandPopUp m_instance;

	private PlayerData pd = null;
	private bool isEnalbe = false;
	/// <summary>
	/// Set by the full-data reload after a failed server reply; Update then redraws from the
	/// reloaded data.
	/// </summary>
	private bool renewFlag = false;

	/// <summary>
	/// Set with getResponse when a reply arrives; Update shows its result and clears both.
	/// </summary>
	private bool responseFlag = false;
	private UseMidasHandResponse getResponse = null;

	public ItemObject diamondObj;
	public ItemObject goldObj;
	public GameObject result;
	public ScrollRect scrollRect;
	public GridLayoutGroup grid;

	private bool isRegisterCallbacks = false;

	public static UI_MidasHandPopUp Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_MidasHandPopUp> ();
			}
			return m_instance;
		}
	}


	#region implemented abstract members of MultiUIPopUpPanel

	void Awake ()
	{
		m_instance = this;
	}

	public override void Initialize ()
	{
		base.Initialize ();
		// The diamond and gold icons are item views with zero quantity, used only to display the
		// two currencies.
		diamondObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID,0,0));
		goldObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID,0,0));
	}

	public override void RenewData ()
	{
		int remainCount = 0;
		isEnalbe = false;
		// Remaining uses are the VIP allowance minus uses so far, e.g. an allowance of 5 with 2
		// used leaves 3 and shows "2 /" "5".
		remainCount = pd.playerDBEntity.VIPLevelData.vipExcelData.midasHandCount - pd.playerDBEntity.midasHandCount;
		currentTimes.text = pd.playerDBEntity.midasHandCount.ToString () + " /";
		maxTimes.text = pd.playerDBEntity.VIPLevelData.vipExcelData.midasHandCount.ToString ();
		ContentAvailable.SetActive (false);
		ContentUnAvailable.SetActive (false);
		if (remainCount > 0) {
			ContentAvailable.SetActive (true);	
			// The price is looked up by the number of uses already made, so the first use reads
			// index 0 of MIDAS_HAND_PRICE. The gold gained comes from the player's level data.
			diamondAmount.text = GameDefinitions.Instance.MIDAS_HAND_PRICE.getIndexOrDefault<int> (pd.playerDBEntity.midasHandCount).ToString ();
			goldAmount.text = pd.playerDBEntity.levelData.playerLevelData.midasHandValue.ToString ();
			useButton.text = PanelContentExcelManager.GetContentText ("Midashand_UseButtonText");
			isEnalbe = true;
		} else {
			ContentUnAvailable.SetActive (true);
			useButton.text = PanelContentExcelManager.GetContentText ("Midashand_UseButtonCheckVIPText");
		}
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		pd = DataManager.Instance.GetPlayerData;
		// Clears result rows from earlier openings before redrawing.
		DestroyAllChildGameObject (this.grid.gameObject);
		result.SetActive (false);
		RenewData ();
	}

	protected override void OnHide ()
	{
		base.OnHide ();
	}

	#endregion



	public void BlackBackground_OnClick ()
	{
		Hide (true);
	}

	public void onClickUse ()
	{
		int usedCount = 0;
		usedCount = pd.playerDBEntity.midasHandCount;
		// The diamond check runs before the allowance check, so a player without enough diamonds
		// gets the alert and the pop-up closes even when no uses remain.
		if (pd.getDiamondValue () < GameDefinitions.Instance.MIDAS_HAND_PRICE.getIndexOrDefault<int> (pd.playerDBEntity.midasHandCount)) {		
			Hide (true);
			TextAlertSystem.Instance.Show (GameOPResultCode.NoSufficentDiamond, 1.5f);
			return;
		}

		if (isEnalbe) {
			// The operation is built with the use number about to be made, e.g. 3 after two uses.
			UseMidasHandGOP midasHandGOP = new UseMidasHandGOP (usedCount + 1);
			GameOPResultCode opResultCode = GameOPResultCode.NotExcute;
			opResultCode = midasHandGOP.execute (pd);
			if (opResultCode == GameOPResultCode.Success) {
				result.SetActive (true);				
				RenewData ();
				UI_MainUIManager.Instance.RenewResourcesPanelAction ();
				// The reply handler is registered before sending so the reply is caught.
				registerCallbacks ();
				UseMidasHandRequest request = new UseMidasHandRequest (midasHandGOP.count);
				DorvimexPhotonClientWrapper.Instance.SendRequest (request,false);
				GameObject sItemObj = UI_PrefabLoader.Load (PrefabName.MidasHand_SItem,this.grid.gameObject,this.GetType());
				MidasHand_SItem sItem = sItemObj.GetComponent<MidasHand_SItem> ();
				sItem.setData (midasHandGOP);
				// Parity of the grid's child count after adding this row picks an alternating row
				// style; the first row (count 1) is odd.
				sItem.setOddSprite (!(this.grid.transform.childCount % 2 == 0));
				// Scrolls to the bottom so the newest result row is visible.
				scrollRect.verticalNormalizedPosition = 0;
				UI_NewDailyPopup.Instance.refreshAllMissions();
			} else {
				return;
			}
		} else {
			// With no uses left the button opens the VIP payment panel instead.
			UI_PaymentPopUp.Instance.Show (UI_PaymentPopUp.SubPanelName.VIP);
			return;
		}
	}

	/// <summary>
	/// The flag keeps the handler from being registered more than once per instance; OnDestroy
	/// unregisters it.
	/// </summary>
	public void registerCallbacks ()
	{
		if (!isRegisterCallbacks) {
			DorvimexPhotonClientWrapper.Instance.registerCallback<UseMidasHandResponse> (handleUseMidasHandRequest,false);
			isRegisterCallbacks = true;
		}
	}

	public void unregisterCallbacks ()
	{
		DorvimexPhotonClientWrapper.Instance.unregisterCallback<UseMidasHandResponse> (handleUseMidasHandRequest);
	}

	/// <summary>
	/// A failed result triggers a full reload whose callback sets renewFlag. Either way the reply
	/// is stored for Update and logged as two analytics events. dimension2 is copied before
	/// ItemAction is added, so the gain event gets "Gain" and the price event gets "Delete".
	/// </summary>
	public void handleUseMidasHandRequest (UseMidasHandResponse response)
	{
		if (response.resultCode != GameOPResultCode.Success) {
			UIHandleError.ReloadAllData (handleReloadCallback);
		}
		getResponse = response;
		responseFlag = true;
		Dictionary<DimensionName,string> dimension = DataManager.Instance.GetDimensionDic();
		dimension.Add (DimensionName.ModuleName,PathName.Shop.ToString());
		dimension.Add (DimensionName.ModuleAction,"UseMidasHandOperation");
		Dictionary<DimensionName,string> dimension2 = new Dictionary<DimensionName, string> (dimension);
		dimension.Add (DimensionName.ItemAction,"Gain");
		dimension2.Add (DimensionName.ItemAction,"Delete");
		List<ItemDBEntity> gainItemList = new List<ItemDBEntity> ();
		gainItemList.Add (response.gainItem);
		Dictionary<MetricName,string> gainMetric = Utility.GetMetricDicByItemList (gainItemList,true);
		List<ItemDBEntity> priceItemList = new List<ItemDBEntity> ();
		priceItemList.Add (response.priceItem);
		Dictionary<MetricName,string> priceMetric = Utility.GetMetricDicByItemList (priceItemList, false);
		GoogleAnalyticsV4.instance.LogEvent("UseMidasHand", "Gain",
			response.gainItem.itemId.ToString(), 
			response.gainItem.quantity,dimension,gainMetric);
		GoogleAnalyticsV4.instance.LogEvent("UseMidasHand", "Delete",
			response.priceItem.itemId.ToString(), 
			response.priceItem.quantity,dimension2,priceMetric);
	}

	public void handleReloadCallback (GetAllDataResponse response)
	{
		renewFlag = true;
	}

	void OnDestroy ()
	{
		unregisterCallbacks ();
		m_instance = null;
	}

	void Start ()
	{
		
	}
	
	/// <summary>
	/// Applies what the reply handler and reload callback recorded. It redraws from reloaded data,
	/// shows the stored result code, then clears the reply and rechecks the main UI's extend
	/// buttons and reminders.
	/// </summary>
	void Update ()
	{
		if (renewFlag) {
			RenewData ();
			renewFlag = false;
		}
		if (responseFlag) {
			if (getResponse.resultCode != GameOPResultCode.Success) {
				TextAlertSystem.Instance.Show (getResponse.resultCode, 1.5f);
			} else {
				TextAlertSystem.Instance.Show (getResponse.resultCode, 1.5f);
			}						
			responseFlag = false;
			getResponse = null;
			UI_MainUIManager.Instance.checkExtendButtonsAndReminder ();
		}
	}
}

/*
 * Shows roulette draws. Show lists the roulettes available to the player as selectable entries.
 * Picking one requests that roulette's data from the server, then fills the wheel slots and the
 * cost, counter and bonus displays. A draw response gives the won slot, spinToTarget plans a
 * slowing spin, and Update animates it frame by frame, then unlocks input, refreshes the counts
 * and pops up the reward. currentData is null while a selection request is pending, and gainItem
 * is set only during a spin.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.XOperation;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;

public class UI_RoulettePanel : MultiUIPanelBase {

	protected static UI_RoulettePanel m_instance;

	public GameObject blockMask;

	public Text txtMainTitle;

	public GridLayoutGroup rouletteArea;
	public GameObject itemObjectsArea;
	public Text txtDrawCounter;
	public ItemObject itemNormalDraw;
	public RectTransform rectOutterRoulette;
	public GameObject areaBonus;
	public Text txtBonusCounter;
	public Image imgBonusBar;
	public Text txtBonusDisplayText;
	public Text txtResetTime;
	public Text txtResetCounter;
	public UI_XOperation_Timer xopTimer;
	public Text txtName;
	public Text txtDesc;
	public Image imgSalesman;
	public ItemObject itemChangePrice;
	public Text txtChangePrice;

	/// <summary>
	/// Entries keyed by roulette id, then by operation id; a repeated pair keeps only the last
	/// entry built.
	/// </summary>
	Dictionary<string, Dictionary<int, RouletteSItem>> sitemTable = new Dictionary<string, Dictionary<int, RouletteSItem>>();

	RouletteDBEntity currentData;

	[HideInInspector]
	public bool isNormalDraw;

	public List<ItemObject> itemObjects = new List<ItemObject>();

	[Tooltip("轉輸的次數會是整數，尾數會再加0,125秒。EX:3.5秒(1秒4圈+1秒3,5圈+1秒4圈+0.125秒尾數4,75圈)")]
	public int MIN_SPIN_TIMES = 5;
	public int MAX_SPIN_TIMES = 7;
	public float SPIN_TOTAL_TIME = 3.0f;

	public float FINAL_SPEED = 20f;
	public float FINAL_MIN_TIME = 0.3f;
	public float FINAL_MAX_TIME = 0.5f;

	/// <summary>
	/// Reward of the draw in progress; set from a successful draw response and cleared by Update
	/// when the spin ends.
	/// </summary>
	ItemDBEntity gainItem;

	public static UI_RoulettePanel Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RoulettePanel>();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// timer counts the remaining spin time down from SPIN_TOTAL_TIME; finalTimer is the random
	/// length of the constant-speed tail; speed is the starting extra speed added on top of
	/// FINAL_SPEED.
	/// </summary>
	float timer = 0;
	float finalTimer = 0;
	float speed = 0;

	void Awake() {
		m_instance = this;
	}

	void OnDestroy() {
		m_instance = null;
	}

	void Update() {
		if (currentData != null) {
			DorvimexTuple<System.DateTime, string> nextEvent = null;
			// Counts down to the next automatic reset after the synchronized server time, and
			// shows a dash when no later reset is scheduled.
			bool hasNext = currentData.excelEntity.autoResetTime.getFirstEvent(DataManager.Instance.GetPlayerData.synchronizedNowTime, System.DateTime.MaxValue, out nextEvent);
			if (hasNext) {
				System.TimeSpan span = nextEvent.item1.Subtract(DataManager.Instance.GetPlayerData.synchronizedNowTime);
				txtResetTime.text = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(span);
			} else {
				txtResetTime.text = "-";
			}
		}

		if (gainItem != null && timer > 0) {
			// Clamping to timer makes the last step subtract exactly the remaining time, so timer
			// lands on 0 and the equality check below fires.
			float deltaTime = Mathf.Min(timer, Time.deltaTime);


			// Extra speed falls linearly from full at the start to zero when finalTimer seconds
			// remain, then stays zero; sampling at the middle of the step keeps the summed
			// rotation equal to the planned distance.
			float direction = (timer - finalTimer - deltaTime / 2) / (SPIN_TOTAL_TIME - finalTimer);
			direction = Mathf.Clamp01(direction);

			float thisSpeed = direction * speed + FINAL_SPEED;

			// The negative angle turns the wheel clockwise, matching the negative slot angles set
			// up in spinToTarget.
			float newRot = deltaTime * thisSpeed * -1;
			rectOutterRoulette.Rotate (0, 0, newRot);


			timer -= deltaTime;



			// When the spin finishes, input is unlocked and resources and costs are refreshed
			// before the reward popup; clearing gainItem makes this block run once.
			if (timer == 0 && gainItem != null) {

				blockMask.SetActive(false);
				UI_MainUIManager.Instance.RenewResourcesPanelAction();
				refreshCountAndCost();

				UI_ConfirmOnlyPopUp.Instance.Show(PanelContentExcelManager.GetContentText("GetRewardTitle"), new List<ItemDBEntity>{gainItem}, null);

				refreshAllReminder();

				gainItem = null;
				finalTimer = 0;

			}
		}
	}



	public override void Initialize () {
		LevelConstraintExcelEntity entity = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.Roulette);
		txtMainTitle.text = entity.getName;

		base.Initialize();
	}

	public override void Show (bool playAnimation) {

		AquireForRouletteGOP gop = new AquireForRouletteGOP();
		gop.execute(DataManager.Instance.GetPlayerData);

		// Rebuilds the entry list from scratch each time the panel opens.
		MultiUIPanelBase.DestroyAllChildGameObject(rouletteArea.gameObject);
		sitemTable.Clear();
		foreach (DorvimexTuple<int, RouletteExcelEntity, XOperationBase> tuple in gop.avalibleRoulettes) {
			GameObject prefabObj = UI_PrefabLoader.Load(typeof(RouletteSItem).ToString(), rouletteArea.gameObject, this.GetType());
			RouletteSItem sitem = prefabObj.GetComponent<RouletteSItem>();
			sitem.init(tuple.item2.id, tuple.item1, tuple.item2, onClick_SItem);
			sitem.setXOPData(tuple.item3);

			if (!sitemTable.ContainsKey(tuple.item2.id)) {
				sitemTable.Add(tuple.item2.id, new Dictionary<int, RouletteSItem>());
			}
			sitemTable[tuple.item2.id][tuple.item1] = sitem;
		}
		// Selects the first available roulette; First throws if the list is empty, so at least one
		// roulette must be available.
		showTargetRoulette(gop.avalibleRoulettes.First());

		base.Show (true);
		blockMask.SetActive(false);

	}

	protected override void OnLoadConfig (UIWidgetConfig config) {
		base.OnLoadConfig (config);
	}

	/// <summary>
	/// Rebuilds the roulette tuple from the clicked entry so it takes the same path as the initial
	/// selection.
	/// </summary>
	private void onClick_SItem(RouletteSItem sitem) {
		DorvimexTuple<int, RouletteExcelEntity, XOperationBase> data = new DorvimexTuple<int, RouletteExcelEntity, XOperationBase>(sitem.xopId, sitem.excelData, sitem.xopBase);
		showTargetRoulette(data);
	}

	/// <summary>
	/// Highlights only the entry matching both the roulette id and the operation id. It then clears
	/// currentData and hides the slots until the server reply arrives in onTargetRouletteDataBack.
	/// </summary>
	public void showTargetRoulette(DorvimexTuple<int, RouletteExcelEntity, XOperationBase> rouletteData) {

		foreach (KeyValuePair<string, Dictionary<int, RouletteSItem>> kvp1 in sitemTable) {
			foreach (KeyValuePair<int, RouletteSItem> kvp2 in kvp1.Value) {
				if (kvp1.Key == rouletteData.item2.id && kvp2.Key == rouletteData.item1) {
					kvp2.Value.setHighlight(true);
				} else {
					kvp2.Value.setHighlight(false);
				}
			}
		}

		List<int> list = new List<int>();
		// The resource bar shows the first normal-price item and the alternative-price item.
		list.Add(rouletteData.item2.price[0].itemId);
		list.Add(rouletteData.item2.alternativePrice.itemId);
		UI_PartialResourcePanel.Instance.Show(list, false);

		currentData = null;
		itemObjectsArea.gameObject.SetActive(false);

		// false requests the roulette's data without a reset; onClick_ResetCounter sends true.
		RefreshSingleRouletteClientRequest gop = new RefreshSingleRouletteClientRequest(rouletteData.item2.id, rouletteData.item1, false, onTargetRouletteDataBack);
		gop.doGopSendRequest();

		xopTimer.setData(rouletteData.item3);
	}

	private void onTargetRouletteDataBack(RefreshSingleRouletteResponse response) {

		if (response.result.IsGeneralSuccsess()) {
			currentData = response.updateRouletteData;


			// Fills no more slots than the smallest of the entry count, the configured roulette
			// size and the slot objects; a slot whose match or item row is missing keeps its
			// previous item.
			int count = Mathf.Min(response.updateRouletteData.itemEntry.Count, GameDefinitions.Instance.ROULETTE_ITEM_COUNT);
			count = Mathf.Min(count, itemObjects.Count);

			for (int i = 0; i < count; i++) {
				GachaMatchExcelEntity matchExcel = GachaMatchExcelManager.Instance.GetDataByID(response.updateRouletteData.itemEntry[i].matchId);
				GachaItemExcelEntity itemExel = GachaItemExcelManager.Instance.GetDataByID(response.updateRouletteData.itemEntry[i].itemExcelId);
				if (matchExcel != null && itemExel != null && itemExel.itemDBEntity != null) {

					ItemDBEntity item = new ItemDBEntity(itemExel.itemDBEntity.itemId, itemExel.itemDBEntity.quantity, 0f);
					// The shown quantity is the base quantity times the match multiplier, e.g. 50
					// × 3 = 150.
					item.quantity *= matchExcel.quantityMultiply;

					itemObjects[i].setItem(item);
					itemObjects[i].setCallback(null, onPointerDown_Item, onPointerUp_Item);
				}

			}

			itemObjectsArea.gameObject.SetActive(true);
			// Puts slot 0 back at angle zero, the reference that spinToTarget uses for target
			// angles.
			rectOutterRoulette.localRotation = Quaternion.Euler(0, 0, 0);

			// Defaults to the normal price whenever the player holds less of the alternative-price
			// item than one draw costs.
			isNormalDraw = DataManager.Instance.GetPlayerData.getItemQuantity(this.currentData.excelEntity.alternativePrice.itemId) < this.currentData.excelEntity.alternativePrice.quantity;


			refreshNameDescPic();
			refreshCountAndCost();

			UI_MainUIManager.Instance.RenewResourcesPanelAction();

		} else {
			TextAlertSystem.Instance.Show(response.result, 1.5f);
		}
	}

	private void onPointerDown_Item(ItemObject itemObj) {
		ItemDBEntity item = itemObj.item;

		RectTransform rect = itemObj.GetComponent<RectTransform>();
		NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		content.item = item;
		NewToolTip.instance.Show(rect, content, new List<ToolTipSide>() { ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
	}
	private void onPointerUp_Item(ItemObject item) {
		NewToolTip.instance.closeAll();
	}

	private void refreshNameDescPic() {
		// Falls back to a default picture and blank texts when the roulette has no excel row.
		if (currentData.excelEntity != null) {

			imgSalesman.sprite = ImageLoader.LoadOtherPic(currentData.excelEntity.salesmanPic);

			txtName.text = currentData.excelEntity.getName;
			txtDesc.text = currentData.excelEntity.getDesc;

		} else {

			imgSalesman.sprite = ImageLoader.LoadOtherPic("ShopNpc");

			txtName.text = string.Empty;
			txtDesc.text = string.Empty;
		}

	}

	private void refreshCountAndCost() {
		if (currentData != null) {

			// Reloads the entry from the player's roulette data so the counters reflect the latest
			// draw or reset; that entry must exist.
			currentData = DataManager.Instance.GetPlayerData.rouletteDictionary[currentData.rouletteId][currentData.xopId];

			VIPExcelEntity VIP = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData;
			txtDrawCounter.text = currentData.drawCounter + "/" + VIP.routelleMaxCount;

			string changePriceWarningFormat = PanelContentExcelManager.GetContentText("Roulette_ChangePrice");
			// The active price goes on the draw button and the other price in the switch slot,
			// whose text names the item switched to; the normal price depends on the number of
			// draws made.
			if (isNormalDraw) {
				itemNormalDraw.setItem(this.currentData.excelEntity.getPriceItem(currentData.drawCounter));

				ItemDBEntity changePrice = this.currentData.excelEntity.alternativePrice;
				itemChangePrice.setItem(changePrice);
				txtChangePrice.text = string.Format(changePriceWarningFormat, changePrice.excelData.getName);
			} else {
				itemNormalDraw.setItem(this.currentData.excelEntity.alternativePrice);

				ItemDBEntity changePrice = this.currentData.excelEntity.getPriceItem(currentData.drawCounter);
				itemChangePrice.setItem(changePrice);
				txtChangePrice.text = string.Format(changePriceWarningFormat, changePrice.excelData.getName);

			}


			txtResetCounter.text = currentData.resetCounter + "/" + VIP.routelleResetMaxCount;

			if (this.currentData.excelEntity.bonusRuleId <= 0) {
				areaBonus.SetActive(false);

				txtBonusCounter.text = string.Empty;
				imgBonusBar.fillAmount = 0;
			} else {
				areaBonus.SetActive(true);


				int current = currentData.bonusCounter;
				// The bonus maximum is the last rule-table key minus one; e.g. a last key of 11
				// with 4 bonus points shows 4/10, with the bar at 0.4.
				int max = this.currentData.excelEntity.ruleTable.Keys.Last() - 1;
				txtBonusCounter.text = current + "/" + max;
				imgBonusBar.fillAmount = ((float)current) / ((float)max);

				if (current >= max ) {
					txtBonusDisplayText.text = PanelContentExcelManager.GetContentText("Roulette_LuckyValueInfoMax");
				} else {
					txtBonusDisplayText.text = PanelContentExcelManager.GetContentText("Roulette_LuckyValueInfo");
				}
			}
		}
	}

	public void onClick_ResetCounter() {
		if (currentData == null) {
			return;
		}

		VIPExcelEntity VIP = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData;

		int current = currentData.resetCounter;
		int max = VIP.routelleResetMaxCount;

		// Rejects the reset locally once resets reach the VIP quota, without contacting the
		// server.
		if (current >= max) {
			TextAlertSystem.Instance.Show(GameOPResultCode.RouletteRefreshReachMaximumQuota, 1.5f);
			return;
		}

		ItemDBEntity cost = this.currentData.excelEntity.getResetItem(current);

		string txt = PanelContentExcelManager.GetContentText("Roulette_RefreshConfirm");
		// Fills the confirmation text with the cost quantity, the cost item's name and the
		// used/maximum resets.
		txt = string.Format(txt, cost.quantity, cost.excelData.getName, current + " / " + max);

		UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.DirectYesOrNo, delegate {

			// true asks the server to reset this roulette; the reply refills the wheel through
			// onTargetRouletteDataBack.
			RefreshSingleRouletteClientRequest gop = new RefreshSingleRouletteClientRequest(this.currentData.rouletteId, this.currentData.xopId, true, onTargetRouletteDataBack);
			gop.doGopSendRequest();

			UI_YesOrNoPopUp.Instance.Hide(true);

		}, delegate {

			UI_YesOrNoPopUp.Instance.Hide(true);

		}, txt, string.Empty);
	}

	public void onClick_Draw() {
		if (currentData == null) {
			return;
		}

		// The flag is true when the alternative price is selected.
		BuyOneRoulette_ClientRequest gop = new BuyOneRoulette_ClientRequest(this.currentData.rouletteId, this.currentData.xopId, !isNormalDraw , onBuyOneRouletteResponse);
		gop.doGopSendRequest();
	}

    private void spinToTarget(int targetIndex) {
		
		// Blocks input for the whole spin; Update lifts the mask when timer reaches zero.
		blockMask.SetActive(true);

		Vector3 euler = rectOutterRoulette.localRotation.eulerAngles;

		float startRot = (euler.z + 360)  % 360;
		float perItem = 360f / GameDefinitions.Instance.ROULETTE_ITEM_COUNT;
		// Slots sit at negative multiples of perItem; e.g. with 8 slots perItem is 45, and slot 2
		// gives (−90 + 360) % 360 = 270.
		float finalRot = (targetIndex * perItem * -1 + 360) % 360;

		int spinTimes = UnityEngine.Random.Range(MIN_SPIN_TIMES, MAX_SPIN_TIMES - 1);

		// Total clockwise travel is the start angle down to the target plus whole turns; e.g. from
		// 0 to 270 with 5 turns it is 0 − 270 + 1800 = 1530 degrees.
		float totalDrop = 	(startRot - finalRot + spinTimes * 360);

		finalTimer = UnityEngine.Random.Range(FINAL_MIN_TIME, FINAL_MAX_TIME);
		// FINAL_SPEED runs for the whole spin, so its share (3 s × 20 = 60) is removed, leaving
		// 1470 degrees for the slowing part.
		totalDrop -= SPIN_TOTAL_TIME * (FINAL_SPEED);

		timer = SPIN_TOTAL_TIME;
		// A linear fall from speed to zero over SPIN_TOTAL_TIME − finalTimer covers half of speed
		// times that span, so the distance is doubled; with finalTimer 0.4 this gives 1470 × 2 /
		// 2.6 ≈ 1131 degrees per second.
		speed = (totalDrop * 2 / (SPIN_TOTAL_TIME - finalTimer)); 
	}


	// 切抽卡模式
	public void onClick_changeDrawMethod() {
		// Swaps which price the next draw uses and redraws the cost displays.
		isNormalDraw = !isNormalDraw;
		refreshCountAndCost();
	}


	public void onBuyOneRouletteResponse(BuyOneRouletteResponse response) {
		if (response.result.IsGeneralSuccsess()) {
			int matchIndex = response.matchPoolId;
			// Maps the server's match pool id to its index in the roulette pool's entry list, and
			// that index is used as the target slot.
			int targetIndex = this.currentData.excelEntity.roulettePool.entryList.FindIndex(a => a.specId == matchIndex);

			// Set before spinning, so the spin starts in the next Update.
			gainItem = response.gainitem;

			spinToTarget(targetIndex);

		} else {
			TextAlertSystem.Instance.Show(response.result, 1.5f);

			// A failed draw redraws the costs so the display matches the current data.
			refreshCountAndCost();
		}
	}


	/// <summary>
	/// Refreshes the reminder on every roulette entry after a draw completes.
	/// </summary>
	private void refreshAllReminder() {
		if (sitemTable != null) {
			foreach (Dictionary<int, RouletteSItem> dict in sitemTable.Values) {
				foreach (RouletteSItem item in dict.Values) {
					item.refreshReminder();
				}
			}
		}

	}
}

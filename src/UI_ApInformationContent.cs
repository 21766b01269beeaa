/*
 * When init is called, fills an energy info panel from the player data. It shows the synchronized
 * current time, the purchases made against the VIP limit, the seconds until the next energy and
 * until full energy, and the per-energy recovery setting divided by 60.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class UI_ApInformationContent : MonoBehaviour {

	public Text time;
	public Text currentBuy;
	public Text recoverTimePerAp;
	public Text recoverTimeAll;
	public Text recoverTimeInterval;

	// Use this for initialization
	public void init () {
		var playerData = DataManager.Instance.GetPlayerData;
		time.text = playerData.synchronizedNowTime.ToString("hh:mm:ss");
		// Shown as bought / limit, for example "2 / 5".
		currentBuy.text = (playerData.playerDBEntity.buyEnergyCount.ToString() + " / " + 
		                   playerData.playerDBEntity.VIPLevelData.vipExcelData.buyEnergyCount.ToString());
		
		recoverTimePerAp.text = playerData.playerDBEntity.getNextEnergySeconds(playerData).ToString();
		recoverTimeAll.text = playerData.playerDBEntity.getFullEnergySeconds(playerData).ToString();
		recoverTimeInterval.text = ( GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY / 60 ).ToString();
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

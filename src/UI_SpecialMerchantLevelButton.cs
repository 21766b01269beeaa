/*
 * Button for a named merchant that stays visible, with a countdown, only while the merchant is
 * open and the player's VIP level is below the merchant's auto-refresh level. Update refreshes the
 * countdown each frame. onClick refuses with a closed alert before falling back to the base gate
 * check.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using UnityEngine.Events;

public class UI_SpecialMerchantLevelButton : UI_LevelButtonBase
{
	public Button button;
	public Text latestTimeText;


	public string MerchantName = string.Empty;

	protected override void Update()
	{
		base.Update();

		// This default is shown once the close time is no longer after now. Minutes are not
		// wrapped into hours, so 125 minutes and 7 seconds reads "125:07".
		string timerstr = "000:00";

		if (checkExist ())
		{
			var info = DataManager.Instance.GetPlayerData.merchantDictionary [MerchantName];
			var latestUpdateTime = info.latestUpdateTime;
			var open = info.excelEntity.OpenTime;
			var latestCloseTime = latestUpdateTime.Add (open);
			if (latestCloseTime > DataManager.Instance.GetPlayerData.synchronizedNowTime)
			{
				var timeSpan = latestCloseTime.Subtract (DataManager.Instance.GetPlayerData.synchronizedNowTime);
				timerstr = System.Math.Floor(timeSpan.TotalMinutes).ToString ("00") + ":" + timeSpan.Seconds.ToString ("00");
			}
		
			latestTimeText.text = timerstr;
			button.gameObject.SetActive (true);
		} else
		{
			button.gameObject.SetActive (false);
		}
	}

	protected bool checkExist()
	{
		if (DataManager.Instance != null && DataManager.Instance.GetPlayerData != null && DataManager.Instance.GetPlayerData.merchantDictionary != null && DataManager.Instance.GetPlayerData.merchantDictionary.ContainsKey (MerchantName))
		{
			var info = DataManager.Instance.GetPlayerData.merchantDictionary [MerchantName];
			if (DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.level < info.excelEntity.autoRefreshVIPLevel)
			{
				var latestUpdateTime = info.latestUpdateTime;
				var open = info.excelEntity.OpenTime;
				// The close time is the last update plus the open duration. A merchant updated at
				// 10:00 with 30 minutes open counts as open until 10:30.
				var latestCloseTime = latestUpdateTime.Add (open);
				if (latestCloseTime > DataManager.Instance.GetPlayerData.synchronizedNowTime)
				{
					return true;
				}
			}
		}
		return false;
	}

	override public void onClick()
	{
		if (checkExist () == false)
		{
			TextAlertSystem.Instance.Show (GameOPResultCode.MerchantIsClosed, 1.5f);
		} else
		{
			base.onClick ();
		}
	}
}

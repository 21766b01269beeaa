/*
 * Shows or hides a purchase button for one payment entry, based on a check run against the local
 * player data, and gives a countdown timer a window from the player's registration to registration
 * plus the entry's timeAfterRegister. Callers re-run the check through setData.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RegisterPurchaseButton : MonoBehaviour
{
	public UI_XOperation_Timer		timer;

	public PaymentExcelEntity		data;
	

	public void setData(PaymentExcelEntity data)
	{
		this.data = data;
		checkAvalible();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void checkAvalible()
	{
		if (data != null)
		{
			// The check runs synchronously on the local player data, and its result alone decides
			// visibility.
			CheckRegisterPurchaseGOP gop = new CheckRegisterPurchaseGOP(data.id);
			gop.execute(DataManager.Instance.GetPlayerData);
			if (!gop.result.IsGeneralSuccsess())
			{
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(true);
			}

			// Holds the registration time, not the current time; with a timeAfterRegister of 3
			// days the timer closes three days after registration.
			string nowTimeText = DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.ToString("yyyy-MM-dd HH-mm-ss");
			DateTime endTime = DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.Add(data.timeAfterRegister);
			string endTimeText = endTime.ToString("yyyy-MM-dd HH-mm-ss");

			string strWorkingTimeJudger = string.Format("Open:OneTime:{0}:0-0-0-0;Close:OneTime:{1}:0-0-0-0", nowTimeText, endTimeText);
			XOperationBase temp = new XOperationBase()
			{
				key                     = int.MaxValue,
				strWorkingTimeJudger    = strWorkingTimeJudger,
				strDisplayTimeJudger    = "ALL",
				isEnable                = true,
				isDisplayTime           = true,
			};
			timer.setData(temp);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}

/*
 * Shows the content object only while an extra-gacha operation is in its working state, and opens
 * the special gacha pop-up for that operation on click. UpdateOPData picks the first working
 * ExtraGacha operation from the manager's list. Update re-checks that operation's status each
 * frame against the synchronized server time and searches again once it stops working.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class SpecialGachaEntryController : MonoBehaviour
{
	public GameObject content;

	XOperationBase opData = null;
	// Use this for initialization
	void Start ()
	{
		UpdateOPData ();
	}

	void GetXData()
	{
		opData = null;

		var dataTypes = new HashSet<PlayerDataType> ();
		dataTypes.Add (PlayerDataType.XO_OperationBase);
		var op = new GetXDataClientRequest (dataTypes, res => 
			{
				UpdateOPData();
			});
		op.doGopSendRequest ();
	}

	void UpdateOPData()
	{
		foreach ( var i in XOperationBaseManager.Instance.GetList)
		{
			var status = i.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
			if (i.opeationType == XOpeartionType.ExtraGacha && status == XOperationStatus.Working)
			{
				opData = i;
				break;
			}
		}
		if (opData == null)
		{
			content.SetActive (false);
		} else
		{
			content.SetActive (true);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (opData != null)
		{
			var status = opData.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);

			if (content.activeSelf == true && status != XOperationStatus.Working)
			{
				// Cleared first because UpdateOPData only assigns when it finds a match; without
				// this, the ended operation would stay selected.
				opData = null;
				UpdateOPData ();
			}

			if (content.activeSelf == false && status == XOperationStatus.Working)
			{
				content.SetActive (true);
			}

		}
		else
		{
			if (content.activeSelf == true)
			{
				content.SetActive (false);
			}
		}
	}

	public void OnClick()
	{
		if (opData != null)
		{
			UI_SpecialGachaPanelPopUp.Instance.Show (opData);
		}

	}
}

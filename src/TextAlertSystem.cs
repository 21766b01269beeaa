/*
 * Maps each TextAlertMessageType to the TextAlertObjects listed for it in alertList and shows one
 * type at a time on a shared countdown. Start builds the table and closes every object
 * immediately, so a Show that runs before Start finds nothing to open. Showing a type opens all
 * its objects with the new message and instantly closes objects of other types except Coop. Update
 * counts the duration down and then plays Close on every object still open. The result-code
 * overload picks either a text alert or a confirmation popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

[System.Serializable]
public class TextAlertData
{
	public TextAlertMessageType textAlertMessageType;
	public TextAlertObject textAlertObject;
}

public class TextAlertSystem : MonoBehaviour {

	public List<TextAlertData> alertList = new List<TextAlertData>();
	private Dictionary<TextAlertMessageType,List<TextAlertObject>> alertTable = new Dictionary<TextAlertMessageType, List<TextAlertObject>>();

	// Single Instance
	private static TextAlertSystem m_instance;
	public static TextAlertSystem Instance{
		get{
			return m_instance;
		}
	}

    /// <summary>
    /// General success codes go out as a SystemMessage and unlisted codes as an Alert, both with
    /// the code's display string built from paramList; the listed shortage and quota codes open
    /// popups instead and do not use duration.
    /// </summary>
    public void Show(GameOPResultCode resultCode, float duration = 1.5f, params string[] paramList)
    {
        if (resultCode.IsGeneralSuccsess())
        {
            Show(TextAlertMessageType.SystemMessage, 
                resultCode.getDisplayString (paramList), duration);
        }

        // TVT2 special cases
        else if (resultCode == GameOPResultCode.NoSufficentGold)
        {
            UI_YesOrNoPopUp.Instance.Show(
                UI_YesOrNoPopUp.ShowType.YesOrNo,
                () =>
                {
                    UI_YesOrNoPopUp.Instance.Hide(false);
                    UI_MidasHandPopUp.Instance.Show(false);
                },
                () =>
                {
                    UI_YesOrNoPopUp.Instance.Hide(false);
                },
               "Gacha_GoMidas");
        }
        // TVT2 special cases
        else if (resultCode == GameOPResultCode.EnergyIsNotEnough)
        {
            UI_YesOrNoPopUp.Instance.Show(
                UI_YesOrNoPopUp.ShowType.YesOrNo,
                () =>
                {
                    UI_YesOrNoPopUp.Instance.Hide(false);
                    UI_APPurchasePopUp.Instance.Show(false);
                },
                () =>
                {
                    UI_YesOrNoPopUp.Instance.Hide(false);
                },
               "NoEnergy_GoBuy");
        }
        else if (resultCode == GameOPResultCode.NoSufficentDiamond)
        {
            UI_GoToVIPPopUp.Instance.Show(
                   PanelContentExcelManager.GetContentText("GoToVIP_Alert"),
                   PanelContentExcelManager.GetContentText("GoToVIP_NoDiamond"),
                    () =>
                    {
                        UI_GoToVIPPopUp.Instance.Hide(false);
                        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale);
                    },
                    () =>
                    {
                        UI_GoToVIPPopUp.Instance.Hide(false);
                    });
        }
        else if (resultCode == GameOPResultCode.BuyEnergyReachMaximumCount ||
            resultCode == GameOPResultCode.MidasHandReachMaximumCount ||
            resultCode == GameOPResultCode.MerchantQuotaReachMaximumTimes ||
            resultCode == GameOPResultCode.NoFarQuestRefreshQuota ||
            resultCode == GameOPResultCode.ThisCampaignReachMaxmimumRefreshTime ||
            resultCode == GameOPResultCode.ArenaFightHasNoQuota ||
            resultCode == GameOPResultCode.HyperArenaNoQuota)
        {
            // The code's own text is followed by the text asking for a higher VIP level; accepting
            // opens the payment popup on its VIP page.
            string DisplayString = resultCode.getDisplayString(paramList);
            UI_GoToVIPPopUp.Instance.Show(
                PanelContentExcelManager.GetContentText("GoToVIP_Alert"),
                DisplayString + PanelContentExcelManager.GetContentText("GoToVIP_RequireHighVIP"),
                 () =>
                 {
                     UI_GoToVIPPopUp.Instance.Hide(false);
                     UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.VIP);
                 },
                 () =>
                 {
                     UI_GoToVIPPopUp.Instance.Hide(false);
                 });
        }
        else
        {
            Show(TextAlertMessageType.Alert,
                resultCode.getDisplayString(paramList), duration);
        }

    }

    public void Show(TextAlertMessageType type, string content, float duration = 1.5f)
	{
		// Coop objects are left as they are whenever another type is shown.
		foreach (var alert in alertTable) {
			List<TextAlertObject> list = alert.Value;

			foreach (var obj in list) {
				// Open SpecialObject
				if (alert.Key == type) {
					obj.animator_Show ();
					obj.message = content;
				} else if (alert.Key != TextAlertMessageType.Coop) {
					// Close Every Other Object
					obj.animator_ImmediateClose ();
				}
			}
		}

		// A new Show replaces the remaining time instead of adding to it.
		isSthOpening = true;
		currentDuration = duration;
	}

	private float currentDuration = 0; 
	private bool isSthOpening = false;

	// Use this for initialization
	void Awake () {
		m_instance = this;
	}

	void Start () {
		// Initialze Table
		foreach (var obj in alertList) {
			// Entries with the same type share one list.
			if (!alertTable.ContainsKey (obj.textAlertMessageType)) {
				alertTable.Add (obj.textAlertMessageType, new List<TextAlertObject> ());
			}
			alertTable[obj.textAlertMessageType].Add (obj.textAlertObject);
		}

		// Close All Alert
		foreach (var alert in alertTable) {
			List<TextAlertObject> list = alert.Value;

			foreach (var obj in list) {
				obj.animator_ImmediateClose ();
			}
		}
	}

	void Update () {
		if (isSthOpening) {
			// Clamped so the countdown stops at zero. isSthOpening is never set back to false, so
			// from then on closeAllObject runs every frame; the isOpen check limits that to one
			// Close per object.
			currentDuration = Mathf.Clamp (currentDuration - Time.deltaTime, 0, float.MaxValue);

			if (currentDuration <= 0) {
				// Close All objectt, if is open
				closeAllObject ();
			}
		}
	}

	private void closeAllObject()
	{
		foreach (var alert in alertTable) {
			List<TextAlertObject> list = alert.Value;

			foreach (var obj in list) {
				// Only open objects get Close, so repeated calls do not trigger alerts that are
				// already closed.
				if(obj.isOpen){
					obj.animator_Close ();
				}
			}
		}
	}
}

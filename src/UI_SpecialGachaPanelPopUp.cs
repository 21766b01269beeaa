/*
 * Runs a time-limited special gacha tied to one XOperationBase. Show stores the operation, and
 * RefreshData derives the title, bonus-pool count, next chance and button state from the first
 * gacha in its list and the player's saved gacha time. The button sends a BuyGachaClientRequest.
 * On success the reply updates local items and plays a win or lose animation; when it ends,
 * RefreshData runs and the matching result popup opens with the stored response. Update counts
 * down to the operation's next close and disables the button once time is up.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;

public class UI_SpecialGachaPanelPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public Text titleText;
    public Text countText;
    public Text rateText;

    public Text buttonText;
    public Button gachaButton;
    public UI_XOperationSubPanel_Gacha gachaPanel;
    public Text timerText;

    private static UI_SpecialGachaPanelPopUp m_instance;
    /// <summary>
    /// Set only by Show. While it is null the button and Update do nothing, and RefreshData shows
    /// an alert.
    /// </summary>
    private XOperationBase mData;

    private GameObject aniObj;
    /// <summary>
    /// Kept from the last reply so the animation end handlers can pass its items, or the whole
    /// reply, to the result popups.
    /// </summary>
    private BuyGachaResponse response;

    public static UI_SpecialGachaPanelPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = (UI_SpecialGachaPanelPopUp)UI_MainUIManager.Instance.tryGetInstance<UI_SpecialGachaPanelPopUp>();
            }
            return m_instance;
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(XOperationBase data)
    {
        mData = data;
        Show(true);
        RefreshData();
    }

    private void RefreshData()
    {
        if (mData != null)
        {
            GachaExcelEntity excel = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(mData.gachaExtendList[0].gachaName);
            titleText.text = excel.getName;

            // The player's record is nested by gacha id, then by operation ID; with no record the
            // count stays 0.
            GachaTimeDBEntity gachaTime = null;
            if (DataManager.Instance.GetPlayerData.gachaDictionary.ContainsKey(excel.id) &&
                DataManager.Instance.GetPlayerData.gachaDictionary[excel.id].ContainsKey(mData.ID))
            {
                gachaTime = DataManager.Instance.GetPlayerData.gachaDictionary[excel.id][mData.ID];
            }
            int count = 0;
            int max = excel.maxGachaCount;
            if (gachaTime != null)
            {
                count = gachaTime.bonusPoolTime;
            }
            countText.text = count + "/" + max;
            // Chance for the next attempt is count + 1 capped at the table count, so with count 0
            // it reads entry 1.
            rateText.text = excel.ruleTable[Mathf.Min(excel.ruleTable.Count, count + 1)].bonusPoolChance.ToString("F2") + "%";
            // There are three button states. If the quota is used up (count >= max), the count
            // shows in red and the button is disabled. If a bonus was already won, the button is
            // disabled with the finish text; otherwise it is enabled. For max 3 and count 3 the
            // text reads 3/3 in red.
            if (count >= max)
            {
                countText.color = Color.red;
                buttonText.text = PanelContentExcelManager.GetContentText("ExGachaButton_NoQuota");
                gachaButton.interactable = false;
            }
            else
            {
                countText.color = Color.white;
                if (gachaTime != null && gachaTime.alreadyGetOneBonus)
                {
                    buttonText.text = PanelContentExcelManager.GetContentText("ExGachaButton_Finish");
                    gachaButton.interactable = false;
                }
                else
                {
                    buttonText.text = PanelContentExcelManager.GetContentText("ExGachaButton_Normal");
                    gachaButton.interactable = true;
                }
            }

            gachaPanel.setData(mData, null);
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.XOperationIsNotWorking);
        }
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    public void OnGachaButtonClick()
    {
        if (mData != null)
        {
            BuyGachaClientRequest req = new BuyGachaClientRequest(mData.gachaExtendList[0].gachaName, mData.key, BuyGachaAllowType.NoMatter, null, false, onRecieveResponse);
            req.doGopSendRequest();
        }
    }

    private void onRecieveResponse(BuyGachaResponse response)
    {
        this.response = response;
        if (response.result.IsGeneralSuccsess())
        {
            // Applies the cost and gained items to the local player data before any animation
            // plays, so the refreshed panels see the new totals.
            DeleteItemGOP delGop = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity);
            delGop.execute(DataManager.Instance.GetPlayerData);

            foreach (ItemDBEntity item in response.getItems)
            {
                GainItemGOP gainGop = new GainItemGOP(item);
                gainGop.execute(DataManager.Instance.GetPlayerData);
            }
            //Show animation !!!!
            aniObj = UI_PrefabLoader.Load(PrefabName.SpecialGacha, this.gameObject, this.GetType());
            // alreadyGetOneBonus in the updated gacha data chooses win or lose, and each end-state
            // behaviour of the animator gets the matching end handler.
            if (response.updateGachaData.alreadyGetOneBonus)
            {
                aniObj.SetActive(true);
                aniObj.GetComponent<Animator>().Play("win");

                EndStateBehavior[] behaviours = aniObj.GetComponent<Animator>().GetBehaviours<EndStateBehavior>();
                foreach (EndStateBehavior behaviour in behaviours)
                {
                    behaviour.m_onEnd = OnGachaAniWinEnd;
                }
            }
            else
            {
                aniObj.SetActive(true);
                aniObj.GetComponent<Animator>().Play("lose");

                EndStateBehavior[] behaviours = aniObj.GetComponent<Animator>().GetBehaviours<EndStateBehavior>();
                foreach (EndStateBehavior behaviour in behaviours)
                {
                    behaviour.m_onEnd = OnGachaAniLoseEnd;
                }
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result);
        }
    }

    private void OnGachaAniWinEnd()
    {
        // Removes the animation object, then refreshes so the button reflects the new count before
        // the result popup opens.
        if (aniObj != null)
            GameObject.Destroy(aniObj);
        RefreshData();
        UI_SpecialGachaWin_PopUp.Instance.Show(response.getItems);
    }

    private void OnGachaAniLoseEnd()
    {
        if (aniObj != null)
            GameObject.Destroy(aniObj);
        RefreshData();
        UI_SpecialGachaLose_PopUp.Instance.Show(response);
    }

    void Update()
    {
        if (mData != null)
        {
            DateTime now = DataManager.Instance.GetPlayerData.synchronizedNowTime;
            // Runs every frame and measures the remaining time to the next close event; 1 h 5 min
            // 9 s shows as 01:05:09.
            TimeSpan restTime = mData.workingTimeJudger.getNextCloseEvent(now).item1.Subtract(now);
            if (restTime.TotalSeconds > 0)
            {
                timerText.text = restTime.Hours.ToString("00") + ":" + (restTime.Minutes).ToString("00") + ":" + (restTime.Seconds).ToString("00");
            }
            else
            {
                // Once time is up, this overrides the button state set by RefreshData on every
                // frame.
                timerText.text = PanelContentExcelManager.GetContentText("ExGachaTime_Over");
                buttonText.text = PanelContentExcelManager.GetContentText("ExGachaTime_Over");
                gachaButton.interactable = false;
            }
        }
    }
}

/*
 * A raid boss alert that closes itself after a set time. Show sets the message, restarts the timer
 * and, when an image is assigned, uses the monster picture from the first raid boss activity
 * active at the synchronized current time. While the popup is shown, Update adds frame time and
 * hides it once showTime seconds have passed. The go button opens the raid boss list and closes
 * the alert.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_RaidBossAlertPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //單一遊戲，小工具那些可以靜態，lock等等，然後放上去Editor改Object的資訊
    //Instance 見名思意是Object  original Instance : UI_RaidBossAlertPopUp Instance :some
    private static UI_RaidBossAlertPopUp m_instance;
    public static UI_RaidBossAlertPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RaidBossAlertPopUp>();
            }
            return m_instance;
        }
    }

    public Text contentText;
    public Image raidbossImage;
    /// <summary>
    /// The display time is in seconds, compared against the elapsed time added up in Update.
    /// </summary>
    public float showTime = 5f;
    private float duringTime;

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(string content)
    {
        // Every Show restarts the countdown, so a repeated alert again gets the full showTime.
        duringTime = 0;
        contentText.text = content;
        List<RaidBossActivityExcelEntity> raidBossActivityExcelEntities = RaidBossActivityExcelManager.Instance.GetList;
        if (raidbossImage != null)
        {
            foreach (var item in raidBossActivityExcelEntities)
            {
                if (item.isActivityInTime(DataManager.Instance.GetPlayerData.synchronizedNowTime))
                {
                    // The monster comes from the first entry of the first wave, so index 0 must
                    // exist in both lists.
                    MonsterExcelEntity monsterExcelEntity = MonsterExcelManager.Instance.GetDataByID(item.stageExcel.stageWaveList[0].stageWaveData[0].id);
                    raidbossImage.sprite = ImageLoader.LoadMonsterPic(monsterExcelEntity.picture);
                    // The first active activity wins; if none is active, the image keeps its
                    // previous sprite.
                    break;
                }
            }
        }
        base.Show();
    }
    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    public void OnGoButtonClick()
    {
        UI_RaidBossListPopUp.Instance.Show();
        Hide();
    }

    private void Update()
    {
        if (m_isShow)
        {
            duringTime += Time.deltaTime;
            if (duringTime >= showTime)
            {
                // The timer is reset when the alert hides itself, as well as in Show.
                duringTime = 0;
                Hide();
            }
        }
    }
}

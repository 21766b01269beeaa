/*
 * Shows the win result of a summit arena fight. setData keeps the fight data and logs an analytics
 * event that lists the hero ids, and Show then polls DataManager for the finish response. While
 * waiting, it resends the stored finish request at 2.5 and 5 seconds and gives up at 10 seconds
 * through the manager's loading timeout. Once the response arrives, it writes the final talent
 * count to the player's items, animates the amount gained and reveals the team rows half a second
 * apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InGame;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_SummitPVPResultWinPopup : MultiUIPopUpPanel {

    private static UI_SummitPVPResultWinPopup m_instance;
    public static UI_SummitPVPResultWinPopup Instance
    {
        get
        {
            if (m_instance == null) m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SummitPVPResultWinPopup>();
            return m_instance;
        }
    }

    public List<UI_SummitPvPResultTeamItem> teamItems;

    public TextAnimationController talentAnim;
    public SplitText talentSplitTxt;
    
    public SummitPVPFightData m_fightData;

    float responseTimeOut;
    bool firstResend;
    bool secondResend;

    ItemDBEntity gainItem;

    public void setData(SummitPVPFightData fightData) {
        m_fightData = fightData;
        // Ids are joined with commas, for example 101, 102 and 103 become "101,102,103". A comma
        // goes before every id except the first.
        string heroSkinIdText = string.Empty;

        foreach (HeroExcelEntity hero in m_fightData.playerHeroTeam.getHeroExcelList()) {
            if (heroSkinIdText != string.Empty) heroSkinIdText += ",";
            heroSkinIdText += hero.id;
        }

        var dic = DataManager.Instance.GetDimensionDic();
        dic.Add(DimensionName.Stage, heroSkinIdText);
        dic.Add(DimensionName.ClickArea, PathName.Hyper.ToString());
        dic.Add(DimensionName.Activity, "HyperArenaFinishFightOperation");

        GoogleAnalyticsV4.instance.LogEvent("HyperArenaFinishFight", "Win", "PVP2", 0, dic);
    }

    public override void Show(bool playAnimation = true) {
        // The popup is always shown without animation, whatever playAnimation is.
        base.Show(false);

        // Resetting the timer and both flags gives every Show a full ten-second window with both
        // resends.
        responseTimeOut = 0;
        firstResend = false;
        secondResend = false;
        CoroutineRunner.Instance.StartCoroutine(WaitForResponse());
    }

    IEnumerator WaitForResponse() {
        // Checked every frame. Resends go out once after 2.5 s and once after 5 s, and at 10 s the
        // loop stops with the response still null, so the talent and team UI are not set.
        while (DataManager.Instance.finishHyperArenaResponse == null) {
            responseTimeOut += Time.deltaTime;
            if (responseTimeOut > 2.5f && !firstResend) {
                firstResend = true;
                resendRequest();
            }
            if (responseTimeOut > 5 && !secondResend) {
                secondResend = true;
                resendRequest();
            }
            if (responseTimeOut >= 10) {
                responseTimeOut = 0;
                UI_MainUIManager.Instance.LoadingTimeOutFunc();
                break;
            }
            yield return null;
        }

        if (DataManager.Instance.finishHyperArenaResponse != null) {
            ItemDBEntity currentTalentSnapPoint = DataManager.Instance.finishHyperArenaResponse.finalTalentItem;
            ItemDBEntity currentTalentNow = DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_TALENT_ID];
            DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_TALENT_ID].quantity = DataManager.Instance.finishHyperArenaResponse.finalTalentItem.quantity;
            gainItem = DataManager.Instance.finishHyperArenaResponse.gainItem;

            setTalentUI();
        }
    }

    void resendRequest() {
        if (DataManager.Instance.finishHyperArenaRequest != null) {
            DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishHyperArenaRequest);
        }
    }

    void setTalentUI() {
        int gainTalent = gainItem.quantity;

        talentAnim.setTextValue( gainTalent );

        setTeamUI();
    }

    void setTeamUI() {
        StartCoroutine(startSet());
    }

    /// <summary>
    /// Each row's coroutine is awaited before the next one starts, so rows appear at 0, 0.5, 1.0
    /// seconds and so on.
    /// </summary>
    public IEnumerator startSet() {
        for (int i = 0; i < teamItems.Count; i++) {
            yield return StartCoroutine(indivisulSet<int>(i));
        }
    }

    public IEnumerator indivisulSet<T>(int num) {
        teamItems[num].gameObject.SetActive(true);

        teamItems[num].init(m_fightData, num);

        yield return new WaitForSeconds(0.5f);
    }

    void Awake() {
        m_instance = this;
    }

    void OnDestroy() {
        m_instance = null;
    }
	
	// Update is called once per frame
	void Update () {
        // The talent text animations are advanced by hand every frame with this frame's delta
        // time.
        talentAnim.SyncUpdate( Time.deltaTime );
        talentSplitTxt.SyncUpdate( Time.deltaTime );
    }

    public void onclickReturn() {
        Hide();
    }
}

/*
 * Runs the arena win result screen as a state machine kept in expStatus. setToInit fills hero
 * panels, rank sprites and the trophy bar and sets Start; Update then polls DataManager for the
 * finish-fight response, resending the stored request and timing out. On success playAll computes
 * the exp gained and a coroutine plays damage and heal bars, crowns and the rank star, after which
 * Update feeds the gain into the bar frame by frame. A full bar hands control to the trophy bar
 * and the rank-up and bonus popups, whose closing calls onClosePopup to resume; BeforeEnd shows
 * the buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class UI_PVPResultWinPopup : MultiUIPopUpPanel
{
	
	//====================================================
	
	private static UI_PVPResultWinPopup m_instance;

	public UI_PVPResultTrophyTotal trophyTotal;
	public List<UI_PVPSingleHeroPanel> heroObjects = new List<UI_PVPSingleHeroPanel>();
	public GameObject rankStarObj;
	public Image imgRankFront;
	public Image imgRankBack;
	public GameObject bothDetailButton;
	public GameObject nextButton;

	public float TIME_DAMAGE_AND_LIFE = 1f;
	public float TIME_CROWN_DISPLAY = 0.5f;
	public float TIME_STAR_RANK = 1f;
	public float TIME_ARENA_EXP_FULL_BAR = 1.5f;

	public List<Sprite> sptRankFront = new List<Sprite>();
	public List<Sprite> sptRankBack = new List<Sprite>();

	//====================================================

	public ArenaFightData arenaFightData;
	EXPEffectStatus _expStatus;
	ArenaRankLevelData currentLevelData;

	float fillAmount;
	int remainExp;

	float disconnectTimeOut;
	bool firstResend;
	bool secondResend;
	ArenaFinishFightResponse arenaResponse;

	//====================================================

	public static UI_PVPResultWinPopup Instance {
		get {
			if(m_instance == null){
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PVPResultWinPopup>();
			}
			return m_instance;
		}
	}
	
	//====================================================
	public EXPEffectStatus expStatus{
		get{
			return _expStatus;
		}
		set{
			_expStatus = value;
		}
	}

	/// <summary>
	/// Fills hard-coded data for three heroes, sets the stored arena exp to 33 and runs setToInit
	/// and playAll directly, without waiting for Update.
	/// </summary>
	public void tempFunction(){
		DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp = 33;
		remainExp = 100; 
		arenaFightData = new ArenaFightData();
		arenaFightData.isAttackerWin = true;
		arenaFightData.playerHeroTeam = new HeroTeamDBEntity();
		arenaFightData.playerHeroTeam.heroList.Add(1,new SingleHeroFightData(1,100f,0f));
		arenaFightData.playerHeroTeam.heroList[1].damageAmount = 1250;
		arenaFightData.playerHeroTeam.heroList[1].healAmount = 1025;
		arenaFightData.playerHeroTeam.heroList.Add(2,new SingleHeroFightData(2,0f,0f));
		arenaFightData.playerHeroTeam.heroList[2].damageAmount = 1851;
		arenaFightData.playerHeroTeam.heroList[2].healAmount = 124;
		arenaFightData.playerHeroTeam.heroList.Add(4,new SingleHeroFightData(3,100f,0f));
		arenaFightData.playerHeroTeam.heroList[4].damageAmount = 1400;
		arenaFightData.playerHeroTeam.heroList[4].healAmount = 521;

		setToInit();
		playAll();
	}

	public void setData(ArenaFightData data, BattleContorller.GameMode mode){
		arenaFightData = data;
		setToInit ();
	}

	/// <summary>
	/// Always passes false to the base, so the playAnimation argument has no effect on this popup.
	/// </summary>
	public override void Show(bool playAnimation  = true){
		base.Show(false);
	}

	//====================================================
	public void setToInit(){

		// Builds the hero id list for analytics, e.g. ids 3, 7 and 12 give "3,7,12"; a comma goes
		// before every id but the first.
		string CollectHeroes = string.Empty;
		foreach( var hero in arenaFightData.playerHeroTeam.getHeroExcelList()){
			if( CollectHeroes != string.Empty){
				CollectHeroes += ",";
			}
			CollectHeroes += hero.id;
		}

		var operationDimensions = DataManager.Instance.GetDimensionDic();
		operationDimensions.Add( DimensionName.PvP_Hero, CollectHeroes);
		operationDimensions.Add( DimensionName.Fight_PathName, PathName.PVP .ToString());
		operationDimensions.Add( DimensionName.Operation_Name, "ArenaFinishFightOperation");
		GoogleAnalyticsV4.instance.LogEvent("ArenaFinishFight","Win","PVP",0,operationDimensions);

		foreach( UI_PVPSingleHeroPanel singlePanel in heroObjects){
			singlePanel.setToInit();
		}
	
		int lifeCount = 0;
		int index = 0;
		
		// Assigns heroes to panels in list order and counts survivors, meaning heroes whose life
		// percentage is above zero.
		foreach(DorvimexTuple<HeroDBEntity,SingleHeroFightData> heroKVP in arenaFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData)){

			heroObjects[index].heroObject.setHero(heroKVP.item1);

			index ++;


			if(heroKVP.item2.lifePercentage > 0){
				lifeCount ++;
			}	

		}

		rankStarObj.SetActive(false);
		// The survivor count picks the rank sprites: one survivor uses index 0, three use index 2.
		imgRankFront.sprite = sptRankFront[lifeCount - 1];
		imgRankBack.sprite = sptRankBack[lifeCount - 1];
		
		// init comes before setData so the top-level cap is recomputed for this result.
		trophyTotal.init (DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp);
		
		trophyTotal.setPlus (-1);
		trophyTotal.setData (DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp,-1,true);
		
		bothDetailButton.SetActive(false);
		nextButton.SetActive(false);

		// Start makes Update begin polling for the server response.
		expStatus = EXPEffectStatus.Start;
		
		int totalExp = DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp;
		currentLevelData = ArenaRankExcelManager.Instance.getLevelDataFromExp(totalExp);
		
		// The starting fill matches the bar just drawn, e.g. 33 of 100 gives 0.33, so the gain
		// animates on from there.
		fillAmount = ((float)currentLevelData.currentExp / (float)trophyTotal.displayNextExp);

		// Resets the resend timer and flags for this result.
		disconnectTimeOut = 0f;
		firstResend = false;
		secondResend = false;

	}

	public void playAll(){

		// The gain is the response's new arena exp minus the stored one, e.g. 150 - 120 = 30; this
		// method leaves the stored value as it is, so the bar animates from the old total.
		remainExp = arenaResponse.yourNewData.arenaExp - DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp;

		container.SetActive(true);
		expStatus = EXPEffectStatus.DisplayDamageAndHeal;

		StartCoroutine(playAllCoroutine());

	}

	IEnumerator playAllCoroutine(){

		// Totals are summed first so each hero's bar can show its share of the team.
		float totalDamage = 0f;
		float totalHeal = 0f;

		foreach(DorvimexTuple<HeroDBEntity,SingleHeroFightData> heroKVP in arenaFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData)){
			totalDamage += heroKVP.item2.damageAmount;
			totalHeal += heroKVP.item2.healAmount;
		}

		int index = 0;
		long maxDamage = -1;
		int maxDamageIndex = -1;

		long maxHeal = -1;
		int maxHealIndex = -1;
		
		foreach(DorvimexTuple<HeroDBEntity,SingleHeroFightData> heroKVP in arenaFightData.playerHeroTeam.getHeroAndDataList(DataManager.Instance.GetPlayerData)){
			
			long damageAmount = heroKVP.item2.damageAmount;
			// A long divided by a float gives a fractional share, e.g. 1250 of 4501 damage is
			// about 0.28.
			float damageRatio = damageAmount/totalDamage;
			
			heroObjects[index].setBarAnimation(true,
			                               damageAmount,
			                               damageRatio,
			                               TIME_DAMAGE_AND_LIFE);
			
			// The strict comparison keeps the first hero in list order on a tie for the crown.
			if(damageAmount > maxDamage){
				maxDamage = damageAmount;
				maxDamageIndex = index;
			}
			
			long healAmount = heroKVP.item2.healAmount;
			float healRatio = healAmount/totalHeal;
			
			heroObjects[index].setBarAnimation(false,
			                               healAmount,
			                               healRatio,
			                               TIME_DAMAGE_AND_LIFE);
			
			if(healAmount > maxHeal){
				maxHeal = healAmount;
				maxHealIndex = index;
			}
			
			index ++;			
		}
		
		// Each phase waits on its public timing field: bars, then crowns, then the rank star, then
		// exp gain.
		yield return new WaitForSeconds(TIME_DAMAGE_AND_LIFE);
		
		heroObjects[maxDamageIndex].damageCrown.SetActive(true);
		heroObjects[maxHealIndex].healCrown.SetActive(true);
		
		yield return new WaitForSeconds(TIME_CROWN_DISPLAY);
		
		rankStarObj.SetActive(true);
		
		yield return new WaitForSeconds(TIME_STAR_RANK);
		
		// GainingEXP hands the rest of the animation to Update.
		expStatus = EXPEffectStatus.GainingEXP;
		trophyTotal.setPlus(remainExp);
	}

	//====================================================

	void Awake(){
		// Registers this object as the singleton; OnDestroy clears it so Instance looks it up
		// again.
		m_instance = this;
	}
	
	void OnDestroy(){
		m_instance = null;
	}

	//====================================================

	void Start () {
	}

	private void Update () {
		if(expStatus == EXPEffectStatus.Start){
			arenaResponse = DataManager.Instance.finishArenaResponse;
			if(arenaResponse != null)
			{
				if(arenaResponse.result.IsGeneralSuccsess ())			// Reward
				{
					// playAll needs arenaResponse, which is set just above.
					playAll();
				}
				else
				{
					// On a season update the player entity is replaced with the one sent back, and
					// confirming the popup goes back to the previous screen.
					if(arenaResponse.result == GameOPResultCode.ArenaIsNotAvalibleForSeaonUpdate)
					{
						DataManager.Instance.GetPlayerData.playerDBEntity = arenaResponse.yourNewData;
						UI_RealConfirmOnlyPopUp.Instance.Show(PanelContentExcelManager.GetContentText ("Arena_NotAvalibleFight_Title"),
						                                      PanelContentExcelManager.GetContentText ("Arena_NotAvalibleFight_Content"),
						                                      PanelContentExcelManager.GetContentText ("Arena_NotAvalibleFight_Confirm"),
						                                      delegate {
																UI_MainUIManager.Instance.GoBackPreviousConfig();
																UI_RealConfirmOnlyPopUp.Instance.Hide();
						                                }
						);
					}
					else
					{
						TextAlertSystem.Instance.Show(arenaResponse.result, 1.5f);
						UI_MainUIManager.Instance.GoBackPreviousConfig ();
					}

					// Any failure ends the state machine, so Update stops polling.
					expStatus = EXPEffectStatus.End;
				}
			}
			else{
				// With no response yet, elapsed time drives two resends, after 3 and after 6
				// seconds, each sent once thanks to its flag, and a timeout at 10 seconds.
				disconnectTimeOut += Time.deltaTime;
				if(disconnectTimeOut > 3f && !firstResend){
					firstResend = true;
					DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishArenaRequest,false);
				}
				if(disconnectTimeOut > 6f && !secondResend){
					secondResend = true;
					DorvimexPhotonClientWrapper.Instance.SendRequest(DataManager.Instance.finishArenaRequest,false);
				}
				if(disconnectTimeOut >= 10f){
					expStatus = EXPEffectStatus.Error;
					UI_MainUIManager.Instance.LoadingTimeOutFunc();
				}
			}
		}
		else if(expStatus == EXPEffectStatus.GainingEXP){
			// An empty gain ends the animation, though the rest of this frame still runs.
			if(remainExp <= 0){
				expStatus = EXPEffectStatus.BeforeEnd;
			}
			
			// The bar grows at a fixed rate, so an empty bar fills in TIME_ARENA_EXP_FULL_BAR
			// seconds whatever the gain.
			fillAmount += Time.deltaTime/TIME_ARENA_EXP_FULL_BAR;
			if(fillAmount >= 1f){
				fillAmount = 1f;
			}
			int fillAmountToExp = Mathf.FloorToInt(fillAmount * trophyTotal.displayNextExp);
			
			int expGain = 0;
			
			// With displayNextExp 100 and fill 0.4 (40 exp), currentExp 33 and remainExp 20 give
			// 53, above 40, so 7 is gained and 13 remains; once the fill covers all the rest, it
			// is gained in full and the gain ends.
			if(currentLevelData.currentExp + remainExp > fillAmountToExp){
				expGain = (fillAmountToExp - currentLevelData.currentExp);
			}
			else{
				expGain = remainExp;
				expStatus = EXPEffectStatus.BeforeEnd;
			}
			
			remainExp -= expGain;
			
			// Checked after the branch above, so a full bar takes the rank-up path even when the
			// gain just ran out; playBarAnimation receives the level data before this frame's gain
			// is added.
			if(fillAmount == 1f){
				expStatus = EXPEffectStatus.RankUpBarAnimation;
				
				trophyTotal.playBarAnimation(currentLevelData);
			}
			
			currentLevelData.currentExp += expGain;
			currentLevelData.totalExp += expGain;
			
			// zeroToNext false keeps a just-completed level shown full instead of as zero of the
			// next level.
			trophyTotal.setData(currentLevelData.totalExp,fillAmount,false);
		}
		else if(expStatus == EXPEffectStatus.BeforeEnd){
			bothDetailButton.SetActive(true);
			nextButton.SetActive(true);
			expStatus = EXPEffectStatus.End;
			
			// Redraws with zeroToNext true so the final state shows the level actually reached.
			trophyTotal.setData (currentLevelData.totalExp,-1,true);
		}
	}
	
	//====================================================
	public void endOfBarRankAnimation(ArenaRankExcelEntity excel){
		
		// Shows the rank-up popup and redraws the bar at the exp of the new rank.
		PVPTrophyRankUPPopup.Instance.show(excel);
		
		expStatus = EXPEffectStatus.RankUpEffectAnimation;
		trophyTotal.setData(excel.exp,-1,true);
	}
	
	public void endOfRankEffectAnimation(ArenaRankExcelEntity excel){
		
		UI_PVPTrophyBonusPopup.Instance.show(excel);
		
		expStatus = EXPEffectStatus.RankUpPopUpShowing;
		
		// Reloads the level data at the new rank's exp so filling resumes from there.
		currentLevelData = ArenaRankExcelManager.Instance.getLevelDataFromExp(excel.exp);
	}
	
	public void onClosePopup(){
		// A remainExp of 0 still returns to GainingEXP, where Update moves straight to BeforeEnd;
		// the new level's bar restarts at fill 0.
		if(remainExp >= 0){
			fillAmount = 0f;
			expStatus = EXPEffectStatus.GainingEXP;
		}
		else{
			expStatus = EXPEffectStatus.BeforeEnd;
		}
	}
	//====================================================

	public void onClickAnalysisButton(){
		UI_AnalysisPopUp.Instance.setData(arenaFightData,BattleContorller.GameMode.PVP);

		UI_AnalysisPopUp.Instance.GetComponent<Canvas>().sortingOrder = 30003;
		UI_AnalysisPopUp.Instance.Show();
	}
	
	public void onClickReturnToMain(){
		// Passes the stored response to DataManager again before the PvP panel refreshes its own
		// and opponent data.
		ArenaFinishFightResponse backup = DataManager.Instance.finishArenaResponse;
		DataManager.Instance.recieveArenaResponse(backup);
		
		UI_PvPPanel.Instance.refreshSelfData();
		UI_PvPPanel.Instance.refreshOpponentData();
		
		Hide();
	}
}

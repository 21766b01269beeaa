/*
 * Leaderboard panel with a strip of board buttons and a list of ranking rows for the chosen board.
 * OnShow empties the list, turns the personal and guild tabs on or off, then settingXOPButtons
 * fills the strip and clicks its first button. Always-enabled boards go through
 * onClick_showNormalBoard, which requests a board type once and caches its rows, own row and guild
 * map by type. Operation boards go through onClick_XOPCallback, which sends a request on every
 * click. The Always, Personal and Guild handlers set enableMode and isGuild and rebuild the strip,
 * and the guild-only toggle hides rows of the list already shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Data;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

public class UI_RankingPanel : MultiUIPanelBase
{
	private static UI_RankingPanel m_instance;
	public RankMember selfData;
	public ScrollRect scrollView;
	public GridLayoutGroup rankArea;
	public GridLayoutGroup xopButtonArea;
	private List<XOPLeaderBoardSItem> leaderBoardList;
	/// <summary>
	/// Cached rows per board type, kept together with urDataTable (the player's own row) and
	/// allplayerGuildTable (guild by player key); showNormalWithType reuses the cache only when the
	/// first two both hold the type.
	/// </summary>
	private Dictionary<LeaderBoardType,List<DorvimexTuple<int,PlayerDBEntity>>> allPlayerDataTable = new Dictionary<LeaderBoardType, List<DorvimexTuple<int, PlayerDBEntity> > >();
	private Dictionary<LeaderBoardType,DorvimexTuple<int,PlayerDBEntity>> urDataTable = new Dictionary<LeaderBoardType, DorvimexTuple<int, PlayerDBEntity>>();
	private Dictionary<LeaderBoardType,Dictionary<int,DorvimexTuple<int,string>>> allplayerGuildTable = new Dictionary<LeaderBoardType, Dictionary<int, DorvimexTuple<int, string> > >();
	private List<GameObject> objectList = new List<GameObject>();
	/// <summary>
	/// isGuild chooses which operation boards settingXOPButtons lists; isGuildOnly is the current
	/// state of the guild-only filter and is reset on each board click.
	/// </summary>
	private bool isGuild = false;
	private bool isGuildOnly = false;
	/// <summary>
	/// Starts at AlwaysEnable and is not reset by OnShow, so a later show keeps the last tab's
	/// mode.
	/// </summary>
	GachaEnableMode enableMode = GachaEnableMode.AlwaysEnable;

	//info Panel
	public Text txtParam1;
	public Text txtParam2;
	public Text txtGainItems;
	public Button btnInfo;
	public Text guildOnlyTxt;


	public GameObject normalSaperateBar;
	public GameObject xOpSaperateBar;
	public GameObject xOpSaperateObj;
	public GameObject normalButton;
	public GameObject personalButton;
	public GameObject guildButton;
	public GameObject guildOnlyButton;

	private XOPLeaderBoardSItem currentSItem;


	#region Singleton
	public static UI_RankingPanel Instance
	{
		get
		{
			if (m_instance == null)
			{
				// Falls back to the main UI manager when Awake has not stored an instance yet.
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RankingPanel>();
			}
			return m_instance;
		}
	}

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}
	#endregion

	protected override void OnShow(){
		base.OnShow ();

		// Players with no guild, or below Elder, do not get the guild-only button;
		// switchSaperateBar repeats this check because it can turn the button back on.
		if( DataManager.Instance.GetPlayerData.guildContainer.selfData == null || DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition < GuildPositionType.Elder ){
			guildOnlyButton.SetActive(false);
		}

		// Clearing these means each board is requested again the first time it is opened after the
		// panel shows.
		allPlayerDataTable.Clear ();
		urDataTable.Clear ();

		startingSetEmpty ();
		checkButtonContent ();
		settingXOPButtons ();
	}

	protected override void OnHide(){
	}

	public override void Initialize()
	{
		// Buttons are collected before base initialization; later calls to collectButtons find the
		// list already filled and do nothing.
		this.collectButtons ();
		base.Initialize ();
	}

	/// <summary>
	/// 先進來的時候騙人用的 空的畫面
	/// </summary>
	public void startingSetEmpty(){		
		// Removes every row and resets the own-row display to no data, so the list stays blank
		// until a response fills it.
		MultiUIPanelBase.DestroyAllChildGameObject(rankArea.gameObject);
		selfData.init ();
	}

	#region XOP
	private void collectButtons(){
		if( leaderBoardList == null ){
			// Includes inactive children, so hidden buttons in the strip are found as well.
			leaderBoardList = xopButtonArea.GetComponentsInChildren<XOPLeaderBoardSItem>(true).ToList ();
		}
	}

	/// <summary>
	/// Each tab is switched on when at least one leaderboard operation of its kind (guild or
	/// personal, taken from the table row) is Working or Display. Operations with no leaderboard
	/// data or no table row are skipped.
	/// </summary>
	private void checkButtonContent(){
		this.personalButton.SetActive (false);
		this.guildButton.SetActive (false);
		foreach( XOperationBase xop in XOperationBaseManager.Instance.GetList ){
			if (xop.opeationType == XOpeartionType.LeaderBoard) {
				if( xop.leaderBoardData != null ){
					XopLeaderboardExcelEntity excelData = DataWithIDManager<XopLeaderboardExcelEntity, int>.Instance.GetDataByID (xop.leaderBoardData.leaderBoardId);
					if (excelData != null) {
						XOperationStatus opStatus = xop.getOperationStatus (DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
						if(opStatus == XOperationStatus.Working || opStatus == XOperationStatus.Display){						
							if (!excelData.isGuild) {
								personalButton.SetActive (true);
								continue;
							}
						}
						if(opStatus == XOperationStatus.Working || opStatus == XOperationStatus.Display){							
							if (excelData.isGuild) {
								guildButton.SetActive (true);
							}
						}
					}
				}
			}
		}
	}

	private void settingXOPButtons(){
		collectButtons ();
		// Every button is deselected and hidden, and the separator is hidden, so only the buttons
		// filled below are shown.
		foreach( XOPLeaderBoardSItem sitem in leaderBoardList ){
			sitem.setSelecting (false);
			sitem.setButtonActive (false);
			xOpSaperateObj.SetActive(false);
		}
		// Working operations fill buttons from index 0, Display operations follow after the
		// separator, and in AlwaysEnable mode the fill starts again at 0 with table rows. Entries
		// beyond the number of buttons are dropped.
		int unUsedButtonIndex = 0;
		List<XOperationBase> displayList = new List<XOperationBase>();
		//激漏
		if(enableMode == GachaEnableMode.XOpEnable){
			foreach( XOperationBase xop in XOperationBaseManager.Instance.GetList ){
				if (xop.opeationType == XOpeartionType.LeaderBoard) {
					if (xop.leaderBoardData != null) {
						XopLeaderboardExcelEntity excelData = DataWithIDManager<XopLeaderboardExcelEntity, int>.Instance.GetDataByID (xop.leaderBoardData.leaderBoardId);
						// Only boards whose guild flag matches the current tab are listed.
						if( excelData != null && isGuild == excelData.isGuild ){
							XOperationStatus opStatus = xop.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime,DataManager.Instance.GetPlayerData);
							if ( opStatus == XOperationStatus.Working) {
								if (unUsedButtonIndex < leaderBoardList.Count) {
									leaderBoardList [unUsedButtonIndex].init (xop.key, excelData, onClick_XOPCallback, xop);
									leaderBoardList [unUsedButtonIndex].setButtonActive (true);
									leaderBoardList [unUsedButtonIndex].setOpData (true);
									unUsedButtonIndex++;
								}
							}else if( opStatus == XOperationStatus.Display ){
								displayList.Add( xop );
							}
						}
					}
				}
			}
		}

		// The separator moves to sibling index unUsedButtonIndex, so two working boards put it at
		// index 2, ahead of the display-only ones.
		if (displayList.Count > 0) {
			if (unUsedButtonIndex == 0) {
				xOpSaperateObj.transform.SetSiblingIndex (unUsedButtonIndex);
			} else {
				xOpSaperateObj.transform.SetSiblingIndex (unUsedButtonIndex);
			}
			xOpSaperateObj.SetActive (true);
		}

		for( int i = 0; i < displayList.Count; i++ ){
			XopLeaderboardExcelEntity excelData = DataWithIDManager<XopLeaderboardExcelEntity, int>.Instance.GetDataByID (displayList [i].leaderBoardData.leaderBoardId);
			if (unUsedButtonIndex < leaderBoardList.Count) {
				leaderBoardList [unUsedButtonIndex].init (displayList [i].key, excelData, onClick_XOPCallback, displayList [i] );
				leaderBoardList [unUsedButtonIndex].setButtonActive (true);
				leaderBoardList [unUsedButtonIndex].setOpData (true);
				unUsedButtonIndex++;
			}
		}
		//被動
		if(enableMode == GachaEnableMode.AlwaysEnable){
			// In this mode the operation loop did not run, so numbering starts again at 0 and the
			// table rows of this type fill the buttons with key 0 and no operation.
			unUsedButtonIndex = 0;
			foreach( XopLeaderboardExcelEntity xop in DataWithIDManager<XopLeaderboardExcelEntity,int>.Instance.GetList ){
				if( xop.enableType == enableMode && unUsedButtonIndex < leaderBoardList.Count ) {
					leaderBoardList [unUsedButtonIndex].init (0,xop, onClick_showNormalBoard, null);
					leaderBoardList [unUsedButtonIndex].setButtonActive (true);
					leaderBoardList [unUsedButtonIndex].setOpData (false);
					unUsedButtonIndex++;
				}
			}
		}

		// Clicking the first button runs its callback, so a board is loaded as soon as the strip
		// is built.
		leaderBoardList.First ().onClick ();
	}


	private void setAllSitemSelecting(XOPLeaderBoardSItem sitem){
		foreach (XOPLeaderBoardSItem item in leaderBoardList) {
			// Compared by reference, so only the button that was passed in is marked as selected.
			item.setSelecting (item == sitem);
		}
	}

	private void setTitleText(XOPLeaderBoardSItem sitem){
		currentSItem = sitem;
		txtParam1.text = sitem.excelData.getParam1Name;
		txtParam2.text = sitem.excelData.getParam2Name;
		// The info button shows only for operation boards, since OnClick_ShowRankingBonus looks up
		// an operation by the button's key.
		if (sitem.excelData.enableType == GachaEnableMode.XOpEnable) {
			btnInfo.gameObject.SetActive (true);
		} else {
			btnInfo.gameObject.SetActive (false);
		}

		// The gain-items label shows only when the board's bonus table has entries.
		List<XopLeaderboardBonusExcelEntity> list = XopLeaderboardBonusExcelManager.Instance.getListById (sitem.excelData.bonusTableId);
		if (list.Count > 0) {
			txtGainItems.gameObject.SetActive (true);
		} else {
			txtGainItems.gameObject.SetActive (false);
		}
	}
	#endregion

	#region 被動類型排行
	private void onClick_showNormalBoard(XOPLeaderBoardSItem sitem){
		// Each board switch drops the guild-only filter, so all rows show again and the label
		// returns to the guild-only text.
		isGuildOnly = false;
		selectGuildMember (false);

		LeaderBoardType type = sitem.excelData.leaderBoardType;
		setTitleText( sitem );
		setAllSitemSelecting (sitem);
		showNormalWithType( type, sitem.excelData.id );
	}

	private void showNormalWithType(LeaderBoardType lbType, int excelId){
		// A normalized vertical position of 1 is the top of the scroll view.
		scrollView.verticalNormalizedPosition = 1;
		// Without cached data for this type, it sends a request whose response goes to
		// getListResponse; that method caches the data and calls back here, which then takes the
		// render branch.
		if (allPlayerDataTable.ContainsKey (lbType) == false || urDataTable.ContainsKey (lbType) == false) {
			GetLeaderBoardClientRequest request = new GetLeaderBoardClientRequest( lbType, 1, 30, excelId, getListResponse );
			request.DoGOP_SendRequest (false);
		} else {
			XopLeaderboardExcelEntity excelData = DataWithIDManager<XopLeaderboardExcelEntity,int>.Instance.GetDataByID( excelId );
			MultiUIPanelBase.DestroyAllChildGameObject(rankArea.gameObject);
			if (excelData != null) {
				foreach (DorvimexTuple<int, PlayerDBEntity> data in allPlayerDataTable [lbType]) {
					GameObject listGameObj = UI_PrefabLoader.Load( PrefabName.RankMember, this.rankArea.gameObject, this.GetType ());
					DorvimexTuple<int,string>guild;
					// A player with no entry in the guild map gets a null guild for their row.
					if( allplayerGuildTable[lbType].ContainsKey( data.item2.playerKey ) ){
						guild = allplayerGuildTable[lbType][ data.item2.playerKey ];
					}
					else
					{
						guild = null;
					}
					listGameObj.GetComponent<RankMember>().init( data, excelData, guild );
					objectList.Add (listGameObj);
				}
				selfData.init( urDataTable[lbType], excelData, null );
			}
		}
	}

	public void getListResponse(GetLeaderBoardResponse response){		
		// Each of the three tables drops any earlier entry for the type before Add, so a repeated
		// response replaces the data instead of making Dictionary.Add throw on a duplicate key.
		if( allPlayerDataTable.ContainsKey( response.leaderBoardType ) )
			allPlayerDataTable.Remove (response.leaderBoardType);
		allPlayerDataTable.Add (response.leaderBoardType, response.targetData);
		if( urDataTable.ContainsKey( response.leaderBoardType ) )
			urDataTable.Remove( response.leaderBoardType);
		urDataTable.Add (response.leaderBoardType, response.urData);
		if (allplayerGuildTable.ContainsKey (response.leaderBoardType))
			allplayerGuildTable.Remove (response.leaderBoardType);
		allplayerGuildTable.Add (response.leaderBoardType, response.targetGuildData);
		showNormalWithType( response.leaderBoardType, response.excelId );
	}
	#endregion

	#region XOP類型排行

	/// <summary>
	/// Operation boards are not cached: each click sends a new request by operation key, which is
	/// answered in onXOpLeaderboardCallback.
	/// </summary>
	public void onClick_XOPCallback( XOPLeaderBoardSItem sitem ){
		isGuildOnly = false;
		selectGuildMember (false);
		currentSItem = sitem;
		setAllSitemSelecting (sitem);		
		setTitleText( sitem );
		XOpGetLeaderBoard_ClientRequest request = new XOpGetLeaderBoard_ClientRequest(sitem.xopKey,onXOpLeaderboardCallback);
		request.doGopSendRequest();

	}

	public void onXOpLeaderboardCallback(XOpGetLeaderBoardResponse response){
		scrollView.verticalNormalizedPosition = 1;
		// The table row is looked up from the response, not from the clicked button. If no row is
		// found, the list stays empty and the own row is reset.
		XopLeaderboardExcelEntity excelData = DataWithIDManager<XopLeaderboardExcelEntity,int>.Instance.GetDataByID( response.excelId );
		MultiUIPanelBase.DestroyAllChildGameObject(rankArea.gameObject);
		if (excelData != null) {
			foreach (XOperation_LeaderBoard_Record data in response.rankRecords.Values) {
				GameObject listGameObj = UI_PrefabLoader.Load( PrefabName.XopRankMember, this.rankArea.gameObject, this.GetType ());
				listGameObj.GetComponent<RankMember>().init( data, excelData );
			}
			selfData.init( response.selfRecord, excelData );
		}
		else
		{
			selfData.init();
		}
	}
	#endregion

	public void OnClick_ShowRankingBonus(){
		// Looks up the operation of the last selected button. Always-enabled buttons carry key 0,
		// and setTitleText hides the info button for those.
		XOperationBase xop = XOperationBaseManager.Instance.GetDataByID (currentSItem.xopKey);
		if (xop != null) {
			UI_LeaderboardInfoPopup.Instance.Show (xop,currentSItem.excelData);
		}
	}

	/// <summary>
	/// Each tab handler sets the mode and guild flag, swaps the separator bar, rebuilds the strip
	/// and scrolls back to the top.
	/// </summary>
	public void onClick_Always(){
		enableMode = GachaEnableMode.AlwaysEnable;
		this.isGuild = false;
		switchSaperateBar (false);
		settingXOPButtons ();
		scrollView.verticalNormalizedPosition = 1;
	}
	public void onClick_Personal(){
		enableMode = GachaEnableMode.XOpEnable;
		this.isGuild =false;
		switchSaperateBar (true);
		settingXOPButtons ();
		scrollView.verticalNormalizedPosition = 1;
	}
	public void onClick_Guild(){
		enableMode = GachaEnableMode.XOpEnable;
		this.isGuild = true;
		switchSaperateBar (true);
		settingXOPButtons ();
		scrollView.verticalNormalizedPosition = 1;
	}

	public void onClick_GuildOnly(){
		// Each press flips between showing guild rows only and showing all rows.
		isGuildOnly = !isGuildOnly;
		selectGuildMember (isGuildOnly);
	}

	public void selectGuildMember( bool isSelect ){
		// Only players ranked above Member filter the rows; everyone else just gets the label
		// update.
		if (DataManager.Instance.GetPlayerData.guildContainer.selfData != null && DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition > GuildPositionType.Member ) {
			List<RankMember> members = rankArea.GetComponentsInChildren<RankMember> (true).ToList ();
			for (int i = 0; i < members.Count; i++) {
				// A row whose getPlayerData equals the player's own guild key stays visible; every
				// other row is shown or hidden according to the flag.
				if (DataManager.Instance.GetPlayerData.guildContainer.guildData.guildKey == members [i].getPlayerData ()) {
					continue;
				}
				members [i].gameObject.SetActive( !isSelect );
			}
		}
		switchGuildOnlyTxt ();
	}	

	public void switchSaperateBar(bool isXop){
		if( isXop ){
			normalSaperateBar.SetActive( false );
			xOpSaperateBar.SetActive( true );
			// On operation tabs the guild-only button is hidden for guild boards; the rank check
			// below can still hide it on any tab.
			guildOnlyButton.SetActive( !isGuild );
		}else{
			normalSaperateBar.SetActive( true );
			xOpSaperateBar.SetActive( false );
			guildOnlyButton.SetActive( true );
		}

		if( DataManager.Instance.GetPlayerData.guildContainer.selfData == null || DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition < GuildPositionType.Elder ){
			guildOnlyButton.SetActive(false);
		}
	}

	public void switchGuildOnlyTxt(){
		// The label names what the next press will do: show all rows while filtering, or switch to
		// guild-only otherwise.
		if (isGuildOnly) {
			guildOnlyTxt.text = PanelContentExcelManager.GetContentText ("LeaderBoard_ShowAllButton");
		} else {
			guildOnlyTxt.text = PanelContentExcelManager.GetContentText ("LeaderBoard_GuildOnlyButton");
		}
	}
}

/*
 * Campaign map panel that shows one episode's chapters in a three-slot sliding panel (left,
 * middle, right), with arrow buttons to move between chapters, a first-visit chapter popup and an
 * optional hint arrow over a marked stage. Its state is episodeId, currentChapter and two mark
 * values, saved as four config parameters in that order and read back by OnLoadConfig, which then
 * calls refreshData. refreshData picks a chapter, and setData fills the three slots with the
 * previous, current and next chapters. After each slide, finishMovementCallback shifts
 * currentChapter and refills the slot that moved. Stage blocks register their GameObjects through
 * addStageBlocks so the hint arrow can find them.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class UI_NewCampaignPanel : MultiUIPanelBase {
	static UI_NewCampaignPanel m_instance;
	public Button btnBack;
	public Button btnNext;
	public InsideMovingPanel insideMovingPanel;
	public GameObject hintArrow;

	public string episodeId;
	public int currentChapter;
	/// <summary>
	/// A value of -1 in either mark means there is no hint target.
	/// </summary>
	private int markSpecialChapter = -1;
	private int markSpecialStage = -1;
	/// <summary>
	/// Maps chapter number to stage number to the registered stage block object.
	/// </summary>
	private Dictionary<int, Dictionary<int, GameObject>> stageObjectDic = new Dictionary<int, Dictionary<int, GameObject>>();

	/// <summary>
	/// Returns the instance set in Awake, or otherwise asks UI_MainUIManager for one; OnDestroy
	/// clears the instance.
	/// </summary>
	public static UI_NewCampaignPanel Instance {
		get {
			if (m_instance == null)
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewCampaignPanel>();

			return m_instance;
		}
	}

	void Awake() {
		m_instance = this;
	}

	void OnDestroy() {
		m_instance = null;
	}

	public override void Initialize() {
		base.Initialize();
	}

	protected override void OnShow() {
		base.OnShow ();
	}

	protected override void OnHide() {
		insideMovingPanel.middleArea.gameObject.GetComponent<NewCampaignChapter> ().deleteUseless ();
		base.OnHide ();
	}

	/// <summary>
	/// Parameter order is fixed: indexes 0 to 3 are read back in the same order by OnLoadConfig.
	/// </summary>
	public override UIWidgetConfig CreateConfig() {
		var config = base.CreateConfig ();
		config.paramList.Add (episodeId);
		config.paramList.Add (currentChapter);
		config.paramList.Add (markSpecialChapter);
		config.paramList.Add (markSpecialStage);
		return config;
	}

	public override UIWidgetConfig SaveConfig() {
		return CreateConfig ();
	}

	public UIWidgetConfig CreateConfig(string _episodeId, int _currentChapter, int _markSpecialChapter = -1, int _markSpecialStage = -1) {
		var config = base.CreateConfig ();
		config.paramList.Add (_episodeId);
		config.paramList.Add (_currentChapter);
		config.paramList.Add (_markSpecialChapter);
		config.paramList.Add (_markSpecialStage);
		return config;
	}

	protected override void OnLoadConfig (UIWidgetConfig config)
	{
		episodeId = config.GetParamter<string> (0);
		currentChapter = config.GetParamter<int> (1);
		markSpecialChapter = config.GetParamter<int> (2);
		markSpecialStage = config.GetParamter<int> (3);
		// The state is rebuilt before the base class finishes loading.
		refreshData ();
		base.OnLoadConfig (config);
	}

	public void directLoadConfig(string _episodeId, int _currentChapter) {
		// Because the overload's defaults are used, the hint marks are reset to -1.
		var config = CreateConfig (_episodeId, _currentChapter);
		OnLoadConfig (config);
	}

	public void refreshData() {
		hintArrow.SetActive (false);

		// Chapter keys take the form "episodeId_chapter", for example "E1_3". A chapter that is
		// missing or belongs to another episode is reset to -1.
		if (currentChapter != -1) {
			var exCheck = CampaignChapterExcelManager.Instance.GetDataByID (episodeId + "_" + currentChapter.ToString ());
			if (exCheck == null || exCheck.episodeId != episodeId) {
				currentChapter = -1;
			}
		}
		if (currentChapter == -1) {			
			var episodeStageArray = CampaignStageExcelManager.Instance.getStageByEpisode(episodeId);
			// Each stage that is not OverProgress overwrites currentChapter, so the result is the
			// chapter of the last such stage in the returned order. If every stage is
			// OverProgress, the value stays -1.
			foreach (var stage in episodeStageArray) {
				var progress = DataManager.Instance.GetPlayerData.checkStageProgress (stage);

				if (progress != StageProgressState.OverProgress) {
					currentChapter = stage.getChapterExcelEntity.chapterId;
				}
			}
		}
		setData (currentChapter);
	}

	public void setData(int chapterId) {
		currentChapter = chapterId;

		insideMovingPanel.reset ();
		// Slots are filled with the chapter before, the current chapter and the chapter after.
		insideMovingPanel.realLeftArea.GetComponent<NewCampaignChapter> ().setData (episodeId + "_" + (chapterId - 1).ToString());
		insideMovingPanel.realMiddleArea.GetComponent<NewCampaignChapter> ().setData (episodeId + "_" + (chapterId).ToString());
		insideMovingPanel.realRightArea.GetComponent<NewCampaignChapter> ().setData (episodeId + "_" + (chapterId + 1).ToString());
		checkMovingButtons ();  

		this.StartCoroutine (checkHintSystem());
	}

	public void goToAnotherChapter(bool isRight) {
		insideMovingPanel.middleArea.gameObject.GetComponent<NewCampaignChapter> ().deleteUseless ();
		// Queues a slide that startMovementCheck guards and that finishMovementCallback completes.
		insideMovingPanel.enqueueFunction (isRight, startMovementCheck, finishMovementCallback);
	}

	/// <summary>
	/// 基於相鄰章節是否有效去開關箭頭按鈕
	/// </summary>
	private void checkMovingButtons() {
		btnBack.gameObject.SetActive (checkChapterAvalible (currentChapter - 1));
		btnNext.gameObject.SetActive (checkChapterAvalible (currentChapter + 1));
	}
	/// <summary>
	/// 初始視窗的Hint提示檢查系統
	/// </summary>
	/// <returns>無返回值</returns>
	private IEnumerator checkHintSystem() {
		// Waits one frame first. After the chapter-open check, the arrow is placed only when both
		// marks are set, and the lookup requires that block to be registered through
		// addStageBlocks.
		yield return 0;
		checkChapterOpen ();
		if (markSpecialChapter != -1 && markSpecialStage != -1) {
			hintArrow.transform.position = stageObjectDic [markSpecialChapter] [markSpecialStage].transform.position;
			hintArrow.SetActive (true);
		}

	}

	private bool startMovementCheck(InsideMovement movement) {
		int chapterId;
		if (movement.isLeft) {
			chapterId = currentChapter - 1;
		} else {
			chapterId = currentChapter + 1;
		}
		return checkChapterAvalible (chapterId);
	}
	/// <summary>
	/// 檢查當下章節是否為有效，無主線章節該關卡為無效。玩家進度不到該章節為無效。
	/// </summary>
	/// <returns><c>true</c> if this instance is check chapter avalible the specified chapterId; otherwise, <c>false</c>.</returns>
	/// <param name="chapterId">Chapter identifier.</param>
	private bool checkChapterAvalible(int chapterId) {
		// A chapter is available when it has stages and its first returned stage is not
		// OverProgress.
		var fastStageArray = CampaignStageExcelManager.Instance.getStagesInOneChapter (episodeId + "_" + chapterId.ToString());
		if (fastStageArray.Count == 0) { return false; }

		var firstStage = fastStageArray.First ().Value;
		var firstStageProgress = DataManager.Instance.GetPlayerData.checkStageProgress (firstStage);

		if (firstStageProgress != StageProgressState.OverProgress) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Shifts the chapter by one and reloads the slot that moved with the chapter beyond the new
	/// one. Sliding right from 3, for example, gives current 4 and loads 5.
	/// </summary>
	private void finishMovementCallback(InsideMovement movement, RectTransform changeRect) {
		if (movement.isLeft) {
			currentChapter--;
			changeRect.GetComponent<NewCampaignChapter> ().setData (episodeId + "_" + (currentChapter - 1).ToString());
		} else {
			currentChapter++;
			changeRect.GetComponent<NewCampaignChapter> ().setData (episodeId + "_" + (currentChapter + 1).ToString());
		}
		checkChapterOpen ();
		checkMovingButtons ();
	}
	/// <summary>
	/// 用來做 MapExit接起，所使用切換分頁功能
	/// </summary>
	/// <param name="parameter">Parameter.</param>
	public void onChangeTabFunction(string parameter) {
		string episodeIdParameter = parameter;
		// Selecting the current episode does nothing. Any other episode reloads with chapter -1,
		// so refreshData picks the chapter from progress.
		if (episodeIdParameter == episodeId) { return; }

		directLoadConfig (episodeIdParameter, -1);
	}

	public void enterCampaignStage(NewCampaignStageBlock stageBlock) {
		// Both success and ThisStageHasNoQuotaToPlayable open stage information; any other result
		// shows an alert.
		var op = new CheckCampaignStageGOP (stageBlock.stage.ID,false,false,false);
		op.execute (DataManager.Instance.GetPlayerData);
		if (op.result.IsGeneralSuccsess ()) {
			var data = new NormalFightData (stageBlock.stage.ID);
			UI_MainUIManager.Instance.switchPanels (PanelName.StageInformation, true, null, null, stageBlock.stage, data);
		} else if (op.result == GameOPResultCode.ThisStageHasNoQuotaToPlayable) {			
			
			var data = new NormalFightData (stageBlock.stage.ID);
			UI_MainUIManager.Instance.switchPanels (PanelName.StageInformation, true, null, null, stageBlock.stage, data);
		} else {
			TextAlertSystem.Instance.Show (op.result);
		}
	}

	public void addStageBlocks(GameObject stageBlocks, int chapter, int stage) {
		if (!stageObjectDic.ContainsKey (chapter)) {
			stageObjectDic.Add (chapter, new Dictionary<int, GameObject> ());
		}
		// Registering the same chapter and stage again replaces the earlier object.
		if (!stageObjectDic [chapter].ContainsKey (stage)) {
			stageObjectDic [chapter].Add (stage, stageBlocks);
		} else {
			stageObjectDic [chapter] [stage] = stageBlocks;
		}
	}

	public void CloseHint()
	{
	}



	private void checkChapterOpen() {
		CampaignChapterExcelEntity chEx = CampaignChapterExcelManager.Instance.GetDataByID (episodeId + "_" + currentChapter.ToString ());
		// The CHAPTER_OPEN_ flag limits the popup to chapters that do not yet have it, and the
		// request then sets that flag.
		if (chEx != null && chEx.isAbleToShowChapterOpen	&& !DataManager.Instance.GetPlayerData.hasFlag("CHAPTER_OPEN_" + chEx.ID)) {
			UI_ChapterOpenPopUp.Instance.Show (true);
			SetPlayerFlagClientRequest request = new SetPlayerFlagClientRequest ("CHAPTER_OPEN_" + chEx.ID);
			request.doGopSendRequest ();
		}
	}

	public void clearAnimation(NormalFightData data, int oriStar) {
		// A better star result plays the win animation from the original star count; otherwise the
		// panel only redraws.
		if (data.star > oriStar) {
			insideMovingPanel.middleArea.gameObject.GetComponent<NewCampaignChapter> ().campaignWinAnimation (data, oriStar);
		} else {
			this.refreshData ();
		}
	}
}

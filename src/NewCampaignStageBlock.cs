/*
 * Renders one stage entry of a campaign chapter: icon, name, star slots, first clear-reward item,
 * energy cost, co-op marker, an extra-stage hero condition, and a status that follows the player's
 * progress. setData stores the chapter and stage and immediately redraws through refreshData.
 * onClick passes the block to UI_NewCampaignPanel.enterCampaignStage unless the stage's progress
 * is OverProgress. UpdateShowType switches between the normal area and the star-rule area.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;
using System.Linq;
using System.Collections.Generic;


public class NewCampaignStageBlock : MonoBehaviour {
	public Sprite lockImage;
	public Sprite hasFinishImage;
	public Sprite sprStarBack;
	public Sprite sprStarFront;
	public Sprite sprArrowBack;
	public Sprite sprArrowFront;
	public CampaignChapterExcelEntity chapter;
	public CampaignStageExcelEntity stage;
	public Image imgChapterIcon;
	public ItemObject gainItemObject;
	public Text txtStageName;
	public Image statusImage;
	public ItemObject itemObject;
	public List<Image> imgSlot = new List<Image>();
	public GameObject check;
	public GameObject conditionArea;
	public Text conditionText;
	public Image conditionIcon;
	public Text energyCost;
	public GameObject currentStage;
	public GameObject coopIcon;
	public GameObject normalArea;
	public GameObject starArea;
	public List<Text> starConditionTextList = new List<Text> ();

	private Color colorHighlight = Color.yellow;
	private Color colorNormal = Color.white;
	private Color colorNotyet = Color.grey;

	public void setData(CampaignChapterExcelEntity chapter, CampaignStageExcelEntity stage) {
		this.chapter = chapter;
		this.stage = stage;
		refreshData ();
	}

	private void refreshData() {
		// If either the chapter or the stage is missing, the block hides itself instead of
		// drawing.
		if (chapter != null && stage != null) {
			var showStage = stage;
			int maximum_star = 0;
			int star = 0;
			Sprite frontSprite = null;
			Sprite backSprite = null;
			ItemDBEntity clearBounsItem = null;
			currentStage.SetActive (false);
			if (showStage != null) {
				imgChapterIcon.sprite = ImageLoader.LoadStagePic (showStage.icon);
				txtStageName.text = showStage.getName;
				maximum_star = GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE;
				// A stage with no star record counts as 0 stars.
				StarDBEntity data = DataManager.Instance.GetPlayerData.starContainer.getData (showStage, DataManager.Instance.GetPlayerData);
				star = 0;
				if (data != null) {
					star = data.star;
				}
				frontSprite = sprStarFront;
				backSprite = sprStarBack;
				if (showStage.clearBonusItems!=null) {
					clearBounsItem = showStage.clearBonusItems.FirstOrDefault ();
				}
				// The three rule texts are written only when the list holds at least three
				// entries.
				if (starConditionTextList.Count > 2) {
					starConditionTextList [0].text = showStage.campaignStarRule1.getDisplayString;
					starConditionTextList [1].text = showStage.campaignStarRule2.getDisplayString;
					starConditionTextList [2].text = showStage.campaignStarRule3.getDisplayString;
				}
			}
			// Earned slots use the front sprite, the remaining slots up to the maximum use the
			// back sprite, and extra slots are hidden. With a maximum of 3, 2 stars and 4 slots,
			// the result is front, front, back, hidden.
			for (int i = 0; i < imgSlot.Count; i++) {
				if (i < star && i < maximum_star) {
					imgSlot [i].gameObject.SetActive (true);
					imgSlot [i].sprite = frontSprite;
				} else if (i < maximum_star) {
					imgSlot [i].gameObject.SetActive (true);
					imgSlot [i].sprite = backSprite;
				} else {
					imgSlot [i].gameObject.SetActive (false);
				}
			}
			StageProgressState progress = this.hasCurrentStage ();
            // For the newest stage, a regular stage in the "campaign" location shows the
            // current-stage marker and no status icon. Extra stages or other locations instead
            // show the finished icon when the quota container reports the stage as passed.
            if (progress==StageProgressState.Newest) {
				if (!stage.isExtra && stage.getChapterExcelEntity.getEpisodeExcelEntity.location == "campaign") {
					currentStage.SetActive (true);
					statusImage.gameObject.SetActive (false);
				} 
				else 
				{ 					
					gameObject.GetComponent<Image> ().color = colorNormal;
					bool isPassed = DataManager.Instance.GetPlayerData.campaignQuotaContainer.checkStagePassed (stage.ID, DataManager.Instance.GetPlayerData);
					if (isPassed) {
						statusImage.sprite = hasFinishImage;
						statusImage.gameObject.SetActive (true);
					} else {
						statusImage.gameObject.SetActive (false);
					}
				}
			} else if (progress == StageProgressState.OverProgress) {
				gameObject.GetComponent<Image> ().color = colorNormal;
				statusImage.sprite = hasFinishImage;
				statusImage.gameObject.SetActive (true);
			} else {
				statusImage.sprite = lockImage;
				gameObject.GetComponent<Image> ().color = colorNotyet;
				statusImage.gameObject.SetActive (true);
			}

			if (stage.clearBonusItems!=null && stage.clearBonusItems.Count > 0) {
				itemObject.setItem (stage.clearBonusItems [0]);
				itemObject.gameObject.SetActive (true);
			} else {
				itemObject.gameObject.SetActive (false);
			}

			// The check mark needs exactly 3 stars, independent of MAXIMUM_STAR.
			if (star == 3) {
				check.SetActive (true);
			} else {
				check.SetActive (false);
			}
			// The condition area is reset hidden on every redraw. It is shown only for extra
			// stages with at least one required hero property, and the icon comes from the first
			// property.
			conditionArea.SetActive (false);
			if (stage.isExtra && stage.requireHeroProperties != null && stage.requireHeroProperties.Count > 0) {
				conditionArea.SetActive (true);
				conditionText.text = stage.getConditionText;
				conditionIcon.sprite = ImageLoader.LoadStageConditionIcon (stage.requireHeroProperties [0]);
			}
			energyCost.text = stage.totalEnergy.ToString();
			if (stage.isAbleToCoop != CampaignCoopType.None) {
				coopIcon.SetActive (true);
			} else {
				coopIcon.SetActive (false);
			}
		} else {
			this.gameObject.SetActive (false);
		}
	}
    private StageProgressState hasCurrentStage() {
		return DataManager.Instance.GetPlayerData.checkStageProgress (stage);
    }

	/// <summary>
	/// OverProgress stages ignore clicks; every other state asks the panel to enter the stage.
	/// </summary>
	public void onClick() {
		var progress = this.hasCurrentStage ();
		if (progress == StageProgressState.OverProgress) {
			return;
		}
		UI_NewCampaignPanel.Instance.enterCampaignStage (this);
	}

	public void UpdateShowType(NewCampaignChapter.ShowType showType){						
		if(showType==NewCampaignChapter.ShowType.Normal){
			normalArea.SetActive (true);
			starArea.SetActive (false);	
		}else{
			normalArea.SetActive (false);
			starArea.SetActive (true);
		}
			
	}
}

/*
 * Shows a chapter's star-milestone reward track: a row of bars and chests sized to the chapter's
 * bonus entries, a "current / total" star count, and a preview of the last milestone's first
 * reward item. setData must run first, because it stores the chapter, loads the bonus table, lays
 * out bars and chests through setBarAndChestWithCount, and then fills the bars through
 * setFillAmount. setFillAmount and setFillAmountWithAnimation both read chapterBonusExcel and
 * realCount, which that setup sets. onClick sends a claim request and rebuilds the whole view with
 * setData when the response arrives.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class NewCampaignChapterBonus : MonoBehaviour {
	public RectTransform BarArea;
	public Text txtStar;
	public RectTransform ChestArea;
	public List<ChapterBonusBar> chapterBonusBars = new List<ChapterBonusBar>();
	public List<ChapterBonusChest> chapterBonusChests = new List<ChapterBonusChest>();
	public CampaignStarAnimation_SItem starObject;
	public GameObject rewardObj;
	public ItemObject rewardItem;

	/// <summary>
	/// Fixed number of slots that are hidden past realCount; the bar and chest lists are indexed up
	/// to this limit.
	/// </summary>
	private int maxChestCount = 3;
	private int realCount;
	private CampaignChapterExcelEntity chapterExcel;
	private SortedDictionary<int, ChapterBonusExcelEntity> chapterBonusExcel;

	public void setData(CampaignChapterExcelEntity _chapterExcel) {
		if (_chapterExcel == null) {
			setBarAndChestWithCount (0);
		} else {
			chapterExcel = _chapterExcel;
			// Entries come back keyed and sorted, and the i-th entry later drives the i-th bar and
			// chest.
			chapterBonusExcel = ChapterBonusExcelManager.Instance.getBonusInOneChapter (_chapterExcel.ID);
			if (chapterBonusExcel == null) {
				setBarAndChestWithCount (0);
			} else {
				setBarAndChestWithCount (chapterBonusExcel.Count);

				// Stars the player has earned, summed over every stage record in this chapter.
				int maxStarInChapter = 0;
				var currentChapterStarDB = DataManager.Instance.GetPlayerData.starContainer.getChapterTable (chapterExcel.episodeId, chapterExcel.chapterId);
				foreach (var Stage in currentChapterStarDB) {
					maxStarInChapter += Stage.Value.star;
				}

				// Only replayable stages count toward the total, at MAXIMUM_STAR each. For
				// example, 4 stages with one CannotReplay and a maximum of 3 give 9.
				int totalStar = 0;
				var chapterStages = CampaignStageExcelManager.Instance.getStagesInOneChapter (_chapterExcel.ID);
				foreach (var stage in chapterStages) {
					if (stage.Value.campaignReplayAbleType != Dorvimex.Game.Utilities.CampaignReplayAbleType.CannotReplay)
						totalStar += GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE;
				}
				setFillAmount (maxStarInChapter, totalStar);
			}
		}
		// The star shine stays hidden until starShine turns it on.
		starObject.shineImage.gameObject.SetActive (false);
	}

	/// <summary>
	/// 設定在章節獎勵列表中的Bar與寶箱數量
	/// </summary>
	/// <param name="count">要顯示的項目數量</param>
	private void setBarAndChestWithCount(int count) {
		// Shows at most as many entries as the shorter of the bar and chest lists. For example, 5
		// bonus entries with 3 bars and 3 chests gives realCount 3.
		int minCount = Mathf.Min (chapterBonusBars.Count, chapterBonusChests.Count);
		realCount = Mathf.Clamp (count, 0, minCount);		

		// Returning here on zero is what keeps the null-chapter and null-table paths away from the
		// chapter and bonus lookups below.
		if (realCount == 0) {
			this.gameObject.SetActive (false);
			return;
		}

		this.gameObject.SetActive (true);
		for (int i = 0; i < realCount; i++) {
			var bar = chapterBonusBars[i];
			bar.gameObject.SetActive (true);
			// Bars split BarArea evenly. For a width of 600 and realCount 3, they sit at x 0, 200
			// and 400, each 200 wide. The fill starts at 0 and setFillAmount sets the real value
			// afterwards.
			bar.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (i*(BarArea.sizeDelta.x / realCount), bar.GetComponent<RectTransform> ().anchoredPosition.y);
			bar.setWidth (BarArea.sizeDelta.x / realCount);
			bar.setFillAmount (0);
		}

		for (int i = realCount; i < maxChestCount; i++) {
			var bar = chapterBonusBars[i];
			bar.gameObject.SetActive (false);
		}

		int maxStarInChapter = 0;
		var currentChapterStarDB = DataManager.Instance.GetPlayerData.starContainer.getChapterTable (chapterExcel.episodeId, chapterExcel.chapterId);
		foreach (var Stage in currentChapterStarDB) {
			maxStarInChapter += Stage.Value.star;
		}

		// SortedDictionary values come out in ascending key order, so index i matches the i-th
		// bonus entry.
		var chapterBonusExcelArray = chapterBonusExcel.Values.ToList ();

		for (int i = 0; i < realCount; i++) {
			var chest = chapterBonusChests[i];
			chest.gameObject.SetActive (true);
			// Each chest sits at the right end of its bar segment, offset by 43. For width 600 and
			// realCount 3 this gives 157, 357 and 557.
			float pointX = (i+1)*(ChestArea.sizeDelta.x / realCount) - 43;
			chest.rectTransform.anchoredPosition = new Vector2 (pointX, chest.rectTransform.anchoredPosition.y);

			var chapterBonusExcelData = chapterBonusExcelArray [i];

			// If the player table has no entry for this bonus, it counts as not yet claimed.
			bool isAqurie = false;
			if ( DataManager.Instance.GetPlayerData.chapterBonusTable.ContainsKey (chapterBonusExcelData.id) )
				isAqurie = DataManager.Instance.GetPlayerData.chapterBonusTable [chapterBonusExcelData.id].isAqurie;
			
			bool haveChest = false;
			// A chest is claimable only when earned stars reach requireStars and the bonus has not
			// been claimed.
			if (maxStarInChapter >= chapterBonusExcelData.requireStars && !isAqurie) {
				haveChest = true;
			}

			chest.setData (chapterBonusExcelData, isAqurie, haveChest);

			// Only the last milestone drives the reward preview. It is hidden once claimed;
			// otherwise it shows the first element of itemList, which must therefore hold at least
			// one item.
			if (i == realCount-1) {
				if (isAqurie) {
					rewardObj.SetActive (false);
				} else {
					rewardItem.setDisplayParameter (false, true, false, true);
					rewardItem.setItem (chapterBonusExcelData.itemList [0]);
					rewardObj.SetActive (true);
				}
			}
		}
		for (int i = realCount; i < maxChestCount; i++) {
			var chest = chapterBonusChests [i];
			chest.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Each bar covers the star range from the previous entry's requireStars up to its own. A
	/// reached bar is full; otherwise its fill is the fraction of that range. With requireStars 5
	/// and 10 and currentStar 7, the first bar gets 1 and the second gets (7-5)/(10-5)=0.4.
	/// </summary>
	public void setFillAmount(int currentStar, int totalStar) {
		txtStar.text = currentStar.ToString () + " / " + totalStar.ToString ();

		var chapterBonusExcelArray = chapterBonusExcel.Values.ToList ();

		int lastRequireStars = 0;
		for (int i = 0; i < realCount; i++) {
			var chapterBonusBarData = chapterBonusBars [i];
			var chapterBonusExcelData = chapterBonusExcelArray [i];
			if (  currentStar >= chapterBonusExcelData.requireStars) {
				chapterBonusBarData.setFillAmount (1);
			} else {
				float unit = (float)(currentStar - lastRequireStars) / (chapterBonusExcelData.requireStars - lastRequireStars);
				chapterBonusBarData.setFillAmount (unit);
			}
			lastRequireStars = chapterBonusExcelData.requireStars;
		}
	}

	public void setFillAmountWithAnimation(int currentStar, int increase, int totalStar, System.Action<bool> callback, bool isNew) {
		txtStar.text = currentStar.ToString () + " / " + totalStar.ToString ();

		var chapterBonusExcelArray = chapterBonusExcel.Values.ToList ();

		// lastStars is the count before the gain. A chest shines when its requireStars lies above
		// lastStars and at or below currentStar. Going from 4 to 11 with requireStars 5 and 10
		// marks both chests.
		int lastStars = currentStar - increase;
		bool isShine = false;
		List<ChapterBonusChest> tempChest = new List<ChapterBonusChest> ();
		for (int i = 0; i < realCount; i++) {
			var chapterBonusExcelData = chapterBonusExcelArray [i];
			if (lastStars >= chapterBonusExcelData.requireStars) {
				continue;
			} else if (currentStar >= chapterBonusExcelData.requireStars) {
				isShine = true;
				tempChest.Add (chapterBonusChests [i]);
			}
		}

		int lastRequireStars = 0;
		// Uses the same range-fraction rule as setFillAmount, but each bar animates in its own
		// coroutine.
		for (int i = 0; i < realCount; i++) {
			var chapterBonusBarData = chapterBonusBars [i];
			var chapterBonusExcelData = chapterBonusExcelArray [i];

			if (  currentStar >= chapterBonusExcelData.requireStars) {
				StartCoroutine (chapterBonusBarData.setFillAmountWithAnimation (1));
			} else {
				StartCoroutine (chapterBonusBarData.setFillAmountWithAnimation ((float)(currentStar - lastRequireStars) / (chapterBonusExcelData.requireStars - lastRequireStars)));
			}
			lastRequireStars = chapterBonusExcelData.requireStars;
		}
		// The last argument equals increase, and it sets how long shineTogether waits.
		StartCoroutine (shineTogether(tempChest, isShine, callback, isNew, currentStar-lastStars));
	}
	/// <summary>
	/// Waits 0.15 seconds per gained star (4 stars gives 0.6 s). If any milestone was crossed, it
	/// triggers Shine on every bar and on the crossed chests. The callback runs with isNew whether
	/// or not anything shone.
	/// </summary>
	public IEnumerator shineTogether(List<ChapterBonusChest> chest, bool isShine, System.Action<bool> callback, bool isNew, float star) {
		yield return new WaitForSeconds (0.15f * star);
		if (isShine) {
			for (int i = 0; i < chapterBonusBars.Count; i++) {
				chapterBonusBars [i].gameObject.GetComponent<Animator> ().SetTrigger ("Shine");
			}
			for (int i = 0; i < chest.Count; i++) {
				chest[i].gameObject.GetComponent<Animator> ().SetTrigger ("Shine");
			}
		}
		callback.Invoke (isNew);
	}

	/// <summary>
	/// Claims this chapter's bonuses by chapter ID. Success shows the received items and renews
	/// resources, and a failure shows the result code. Both paths then call setData again so claim
	/// state and chests are redrawn.
	/// </summary>
	public void onClick() {
		ObtainChapterBonusInOneChapter_ClientRequest request = new ObtainChapterBonusInOneChapter_ClientRequest (
              chapterExcel.ID,
			response => {
				if (response.resultCode.IsGeneralSuccsess ()) {
					UI_GetItemPopUp.Instance.Show(response.itemList,string.Empty);
					UI_MainUIManager.Instance.RenewResourcesPanelAction();
				} else {
					TextAlertSystem.Instance.Show(response.resultCode);
				}
				setData(chapterExcel);
				return;
			});
		request.DoGOP_SendRequest ();
	}
	/// <summary>
	/// Turns on the shine image that setData hides and fires the Scale and Shine triggers.
	/// </summary>
	public void starShine() {
		starObject.shineImage.gameObject.SetActive (true);
		starObject.animator.SetTrigger ("Scale");
		starObject.animator.SetTrigger ("Shine");
	}
}

/*
 * Draws the arena trophy bar: current exp, the exp shown as the bar's maximum, a "+gain" label and
 * the trophy mark, all resolved from a total exp through ArenaRankExcelManager. init clears the
 * cached top-level cap and should run before a new series of setData calls, since setData computes
 * that cap only while getMaxChangeExp is still -1. playBarAnimation passes the rank to the trophy
 * mark when a next level exists, else reports straight back to the win popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_PVPResultTrophyTotal : MonoBehaviour
{
	public UI_PVPResultTrophyMark trophyMark;
	public Image imgExpBar;
	public Text txtExpCurrent;
	public Text txtExpMax;
	public Text txtExpPlus;

	private int _displayNextExp;
	private int getMaxChangeExp = -1;
	private int hardDisplayNextExp = -1;

	/// <summary>
	/// Returns the computed cap once one exists for the top level, otherwise the next level exp
	/// from the last init or setData.
	/// </summary>
	public int displayNextExp{
		get{
			if(hardDisplayNextExp > 0){
				return hardDisplayNextExp;
			}
			return _displayNextExp;
		}
	}

	public void init(int totalExp){
		getMaxChangeExp = -1;
		hardDisplayNextExp = -1;
		ArenaRankLevelData levelData = ArenaRankExcelManager.Instance.getLevelDataFromExp(totalExp);
		_displayNextExp = levelData.nextLevelExp;
	}

	public void setPlus(int plusExp){
		if(plusExp < 0){
			txtExpPlus.text = string.Empty;
		}
		else{
			txtExpPlus.text = "+" + plusExp;
		}
	}

	public void setData(int totalExp, float fillAmount = -1f, bool zeroToNext = true){
		ArenaRankLevelData levelData = ArenaRankExcelManager.Instance.getLevelDataFromExp(totalExp);
		// With zeroToNext false, a total that sits exactly at the start of a level is resolved one
		// exp lower and its counters are advanced by one, so the lower level is shown at its end
		// rather than the new level at zero.
		if(levelData.totalExp != 0 && !zeroToNext && levelData.currentExp == 0){
			levelData = ArenaRankExcelManager.Instance.getLevelDataFromExp(totalExp - 1);
			levelData.currentExp ++;
			levelData.totalExp ++;
		}

		_displayNextExp = levelData.nextLevelExp;

		// A negative next level exp marks the last level; the largest win gain is then scanned
		// once and kept until init clears it.
		if(levelData.nextLevelExp < 0 && getMaxChangeExp == -1){
			foreach(ArenaChangeExcelEntity change in ArenaChangeExcelManager.Instance.GetList){
				if(change.expGainWhenAttackWin > getMaxChangeExp){
					getMaxChangeExp = change.expGainWhenAttackWin;
				}
			}
			// The cap rounds current exp down to a multiple of the largest win gain and adds two
			// gains: with currentExp 45 and a largest gain of 20, 45 / 20 is 2, and (2 + 2) * 20
			// gives 80.
			hardDisplayNextExp = (levelData.currentExp / getMaxChangeExp + 2) * getMaxChangeExp;
		}

		// A negative fillAmount means derive the fill from the counters; callers animating the bar
		// pass their own.
		if(fillAmount < 0f){
			imgExpBar.fillAmount = (float)levelData.currentExp / (float)displayNextExp;
		}
		else{
			imgExpBar.fillAmount = fillAmount;
		}

		txtExpCurrent.text = levelData.currentExp.ToString();
		txtExpMax.text = "/" + displayNextExp.ToString();
		trophyMark.setData(levelData.excelEntity);
	}

	public void playBarAnimation(ArenaRankLevelData currentRankData){
		trophyMark.setData(currentRankData.excelEntity);
		if(currentRankData.hasNextLevel){
			ArenaRankExcelEntity nextExcel = ArenaRankExcelManager.Instance.getDataFromLevel(currentRankData.level + 1);
			trophyMark.setNextData(nextExcel);
			trophyMark.playAnimation();
		}
		else{
			UI_PVPResultWinPopup.Instance.endOfBarRankAnimation(currentRankData.excelEntity);
		}
	}
}

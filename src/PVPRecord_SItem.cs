/*
 * Draws one line of the summit arena record list from the local player's point of view. It
 * compares player keys to decide whether the local player was the attacker. It then shows the
 * other player's icon, name and level, and the local side's talent change. The banner reads win or
 * lose, and the talent text turns green on a win and red on a loss. Detail opens the per-battle
 * popup for the stored record.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class PVPRecord_SItem : MonoBehaviour {
	public Image imgWinLoseBanner;
	public Text txtWinLoseText;
	public Image imgPlayerIcon;
	public Text txtPlayerName;
	public Text txtPlayerLevel;
	public Text txtBattleTime;
	public Text txtTalent;
	public Image imgRevenge;
	public Image imgDetail;
	public Sprite winBanner;
	public Sprite loseBanner;
	private SummitArenaRecordDBEntity summitRecord;
	/// <summary>
	/// Green used for the talent change text on a win. Losses use Color.red.
	/// </summary>
	private Color getTalentColor = new Color(64F / 255F, 255F / 255F, 76F / 255F);

	public void init(SummitArenaRecordDBEntity summitRecord)
	{
		this.summitRecord = summitRecord;
		// 在该记录里判断自己是挑战者
		bool isAttacker = true;
		if (summitRecord.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) {
			// 自己是攻击方
			isAttacker = true;
		} else {
			// 自己是防守方
			isAttacker = false;
		}
		if (isAttacker) {
			// 显示防守方数据（对面）
			imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(summitRecord.defenderPartialData.picName);
			txtPlayerName.text = summitRecord.defenderPartialData.nickName;
			txtPlayerLevel.text = summitRecord.defenderPartialData.levelData.level.ToString();
			// The talent change shown is always the local player's own: the attacker's field here,
			// the defender's field below.
			txtTalent.text = summitRecord.attackerTalentChange.ToString("0");
		} else {
			// 显示进攻方数据（对面）
			imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(summitRecord.attackerPartialData.picName);
			txtPlayerName.text = summitRecord.attackerPartialData.nickName;
			txtPlayerLevel.text = summitRecord.attackerPartialData.levelData.level.ToString();
			txtTalent.text = summitRecord.defenderTalentChange.ToString("0");
		}
		// Example: as defender (isAttacker false) with isAttackerWin false, the two values match,
		// so the local player won.
		bool isWin = (isAttacker == summitRecord.isAttackerWin);
		if (isWin) {
			// 显示胜利UI
			imgWinLoseBanner.sprite = winBanner;
			txtWinLoseText.text = PanelContentExcelManager.GetContentText("Summit_Record_Win");
			txtTalent.color = getTalentColor;
		} else {
			// 显示失败UI
			imgWinLoseBanner.sprite = loseBanner;
			txtWinLoseText.text = PanelContentExcelManager.GetContentText("Summit_Record_Lose");
			txtTalent.color = Color.red;
		}
		// The time is shown relative to the player data's synchronizedNowTime, not the device
		// clock.
		txtBattleTime.text = PanelContentExcelManager.getLatestTimeString(summitRecord.datetime, DataManager.Instance.GetPlayerData.synchronizedNowTime);
	}

	public void onClick_Revenge()
	{
	}

	/// <summary>
	/// Passes the whole record, and the detail popup builds one row for each entry in its
	/// winLoseList.
	/// </summary>
	public void onClick_Detail()
	{
		UI_PVPRecordDetailPopup.Instance.Show(summitRecord);
	}
}

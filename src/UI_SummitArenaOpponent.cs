/*
 * Card for one summit arena opponent. Setting data fills in the name, icon and talent at once and
 * puts a placeholder in the power text. setFightPower, run as a coroutine, then adds up the team's
 * fight power one hero per frame and replaces the placeholder. Holding the icon shows a summit
 * tooltip for the opponent, and letting go closes all tooltips. The challenge button passes the
 * card to onChallengeCallback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class UI_SummitArenaOpponent : MonoBehaviour {
	public Image imgPlayerIcon;
	public Text txtName;
	public Text txtExp;
	public Text txtPower;
	public Text txtTalent;

	public Image imgArenaRankBack;	// 敌人挑战排名前面的背框，为了修改N位时的位置
	public Image imgArenaRankFront;	// 敌人挑战排名后面的背框，为了修改N位时的位置

	private PlayerSummitArenaData _data;

	public Action<UI_SummitArenaOpponent> onChallengeCallback;	// 挑战激发
	public PlayerSummitArenaData data
	{
		get {
			return _data;
		}
		set {
			_data = value;
			// A null value is stored, but the previous texts and icon stay in place.
			if (_data != null) {
				txtName.text = _data.nickName;
				imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon(_data.picName);
				// 计算玩家的 Talent
				float totalTalent = 0f;

				// The talent shown is the opponent's talentQuantity multiplied by SUMMIT_PVP_GET
				// and printed with no decimals.
				totalTalent = _data.talentQuantity * GameDefinitions.Instance.SUMMIT_PVP_GET;

				txtPower.text = "Loading";
				txtTalent.text = totalTalent.ToString("0");
			}
		}
	}

	/// <summary>
	/// data must be set first, since this reads _data.heroTeam. It yields before each hero, so each
	/// calculation lands on a later frame. Example: three heroes finish after three yields.
	/// </summary>
	public IEnumerator setFightPower()	// 异步计算战斗力
	{
		float power = 0f;
		foreach (HeroDBEntity hero in _data.heroTeam)
		{
			yield return null;
			power += hero.getFightPower(DataManager.Instance.GetPlayerData, true);
		}
		txtPower.text = power.ToString("0");
	}

	#region Popup Event
	#region PlayerIcon
	public void pointerDown_PlayerIcon()
	{
		RectTransform trans = imgPlayerIcon.gameObject.GetComponent<RectTransform>();

		//玩家当前的信息
		PlayerData playerData = DataManager.Instance.GetPlayerData;
	
		NewToolTipContent_SummitPVP summitPvp = NewToolTip.instance.getContent<NewToolTipContent_SummitPVP>();
		summitPvp.setData(data);
		// The tooltip is anchored to the icon's RectTransform and is offered these sides for
		// placement.
		NewToolTip.instance.Show(trans,summitPvp,new List<ToolTipSide>() {ToolTipSide.Top,ToolTipSide.Left,ToolTipSide.Right,ToolTipSide.CenterOfScreen});
	}
	
	public void pointerUp_PlayerIcon()
	{
		NewToolTip.instance.closeAll();
	}
	#endregion
	#endregion

	/// <summary>
	/// With no callback assigned, the click does nothing.
	/// </summary>
	public void btnOnClick_Challenge() {
		if (onChallengeCallback != null) {
			onChallengeCallback(this);
		}
	}

}

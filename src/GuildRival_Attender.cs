/*
 * Fills one guild-rival participant card with the player's level, name and portrait, the chosen
 * hero, and the hero's value under the current round's rules. With round data, the value is the
 * fight power recomputed with the round's compare type and buff table, coloured against the plain
 * fight power. The card then lists which of the hero's other properties the round raises or
 * lowers. Without round data, the plain fightPower is shown in white and the compare icon is
 * hidden. Clicking another player's card searches that player by nickname and opens the friend
 * detail popup with the result.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class GuildRival_Attender : MonoBehaviour {

	[SerializeField]
	private Image m_playerHeadIcon;
	[SerializeField]
	private Text m_playerName;
	[SerializeField]
	private Text m_playerLv;
	[SerializeField]
	private HeroObject m_heroObject;
	[SerializeField]
	private Text m_heroValue;
	[SerializeField]
	private GridLayoutGroup heroBonusGrid;
	[SerializeField]
	private Image m_compareIcon;

	/// <summary>
	/// Kept from Init so OnClickAttender can compare player keys and search by nickname; Init must
	/// run before a click.
	/// </summary>
	private PlayerPartialData memberData;
	
	/// <summary>
	/// Reads back from the hero object, so it returns whatever hero the last Init set.
	/// </summary>
	public HeroDBEntity GetCurrentHero{ get { return m_heroObject.hero;}}

	public void Init(RivalSingleRoundData roundData, PlayerPartialData memberData,HeroDBEntity hero  )
	{
		this.memberData = memberData;
		
		// Clears earlier bonus items so a repeated Init does not stack them.
		MultiUIPanelBase.DestroyAllChildGameObject(heroBonusGrid.gameObject);
		
		m_playerLv.text = memberData.levelData.level.ToString();
		m_playerName.text = memberData.nickName;
		m_playerHeadIcon.sprite = ImageLoader.LoadPlayerIcon (memberData.picName);
		
		m_heroObject.setHero(hero);

		if(roundData != null)
		{
			float heroValue = RivalRoundResult.getFightPowerWithBuff(hero, roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType, roundData.roundRecord.rivalRound.rivalExcel.buffParams);
			m_heroValue.text = heroValue.ToString();

			// If buffs turn a fight power of 1000 into 1200, the value shows green; 800 shows red;
			// an unchanged 1000 shows white.
			if(heroValue > hero.getFightPower())
			{
				m_heroValue.color = Color.green;
			}
			else if(heroValue < hero.getFightPower())
			{
				m_heroValue.color = Color.red;
			}
			else
			{
				m_heroValue.color = Color.white;
			}
			// The first property row whose type matches the season's compare type supplies the
			// compare icon; no match hides the icon.
			string name = string.Empty;
			foreach (HeroPropertyExcelEntity excel in hero.heroExcelEntity.heroPropertyDatas) 
			{
				if (excel.propertyType == roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType) 
				{
					name = excel.pic;
					break;
				}
			}
			if (!string.IsNullOrEmpty(name)) 
			{
				m_compareIcon.sprite = ImageLoader.LoadHeroIcon (name);
				m_compareIcon.gameObject.SetActive(true);
			}
			else
			{
				m_compareIcon.gameObject.SetActive(false);
			}
		}
		else
		{
			m_compareIcon.gameObject.SetActive(false);
			
			m_heroValue.text = hero.fightPower.ToString();
			m_heroValue.color = Color.white;
		}
		if(roundData != null)
		{
			// Adds one bonus item per hero property that has a buff entry and a known property
			// row, skipping the compare type, which the icon already shows. A multiplier above 1
			// gets the "up" text, below 1 the "down" text, and exactly 1 adds nothing.
			foreach (string id in hero.heroExcelEntity.heroProperties) 
			{
				var propertyExcel = HeroPropertyExcelManager.Instance.GetDataByID(id);
				if(roundData.roundRecord.rivalRound.rivalExcel.buffParams.ContainsKey(id) && propertyExcel != null && propertyExcel.propertyType != roundData.roundRecord.rivalRound.rivalSeason.rivalCompareType)
				{
					float value = roundData.roundRecord.rivalRound.rivalExcel.buffParams[id];
					if (value > 1)
					{
						GuildRival_HeroBonusItem item =  UI_PrefabLoader.Load(PrefabName.GuildRival_HeroBonusItem, heroBonusGrid.gameObject, GetType()).GetComponent<GuildRival_HeroBonusItem>();	
						item.SetData(id, PanelContentExcelManager.GetContentText("Guild_Rival_HeroPropUp"));
					}
					else if (value < 1)
					{
						GuildRival_HeroBonusItem item = UI_PrefabLoader.Load(PrefabName.GuildRival_HeroBonusItem, heroBonusGrid.gameObject, GetType()).GetComponent<GuildRival_HeroBonusItem>();	
						item.SetData(id, PanelContentExcelManager.GetContentText("Guild_Rival_HeroPropDown"));
					}
				}
			}	
		}
	}
	/// <summary>
	/// A click on the player's own card does nothing.
	/// </summary>
	public void OnClickAttender()
	{
		if (memberData.playerKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) {
			SearchPlayerClientRequest req = new SearchPlayerClientRequest (null, memberData.nickName, clickSearchCallback);
			req.doGopSendRequest ();
		}
	}
	
	/// <summary>
	/// On success this opens the friend detail popup with the found player's data; on failure it
	/// shows the result code for 1.5 seconds.
	/// </summary>
	public void clickSearchCallback(SearchPlayerResponse response){
		if (response.result.IsGeneralSuccsess ()) {
			UI_FriendDetailPopUp.Instance.Show (response.player, AddFriendState.Other,response.hero, null, response.arenaData, response.hyperArenaData);
		} 
		else 
		{
			TextAlertSystem.Instance.Show (response.result, 1.5f,new string[]{});
		}
	}
}

/*
 * Fills one row of the guild-rival round history from the player's point of view. It first works
 * out whether the player's guild is guild1 or guild2 of the round record. It then puts the
 * player's guild name, icon, win or lose marker and points on one side and the other guild's on
 * the opposite side. Finally it settles the round and adds one point item per line, coloured by
 * which side won that line.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Data;

public class GuildRival_RoundHistoryItem : MonoBehaviour {

	[SerializeField]
	private Text roundTitleText;
	[SerializeField]
	private Text myGuildNameText;
	[SerializeField]
	private Text oppGuildNameText;
	[SerializeField]
	private Image myGuildImage;
	[SerializeField]
	private Image oppGuildImage;
	[SerializeField]
	private GameObject myGuildWinObj;
	[SerializeField]
	private GameObject myGuildLoseObj;
	[SerializeField]
	private GameObject oppGuildWinObj;
	[SerializeField]
	private GameObject oppGuildLoseObj;
	[SerializeField]
	private Text myGuildPointText;
	[SerializeField]
	private Text oppGuildPointText;

	[SerializeField]
	private GridLayoutGroup linePointGrid;

	/// <summary>
	/// All three colours default to white until set on the component.
	/// </summary>
	[SerializeField]
	private Color winColor = Color.white;

	[SerializeField]
	private Color tieColor = Color.white;
	
	[SerializeField]
	private Color loseColor = Color.white;
	public void SetData(RivalSingleRoundData roundData, int index)
	{
		MultiUIPanelBase.DestroyAllChildGameObject(linePointGrid.gameObject);

		string roundTitle = PanelContentExcelManager.GetContentText("Guild_Rival_RoundInfo");

		// index is zero-based, so index 0 shows as round 1.
		roundTitleText.text = string.Format (roundTitle, index+1);

		// Every swap below depends on this flag; a player guild matching neither key is treated as
		// guild2.
		bool iAmGuild1 = (roundData.roundRecord.guild1Key == DataManager.Instance.GetPlayerData.guildContainer.getGuildKey());

		int myGuildKey = DataManager.Instance.GetPlayerData.guildContainer.getGuildKey();
		int oppGuildKey = iAmGuild1 ? roundData.roundRecord.guild2Key.Value : roundData.roundRecord.guild1Key.Value;
		string oppGuildName = iAmGuild1 ? roundData.roundRecord.guild2.guildName : roundData.roundRecord.guild1.guildName;

		myGuildNameText.text = DataManager.Instance.GetPlayerData.guildContainer.guildData.guildName;
		oppGuildNameText.text = oppGuildName;
		myGuildImage.sprite = ImageLoader.LoadHeroIcon (iAmGuild1? roundData.roundRecord.guild1.guildPicFrontName : roundData.roundRecord.guild2.guildPicFrontName);
		oppGuildImage.sprite = ImageLoader.LoadHeroIcon (iAmGuild1? roundData.roundRecord.guild2.guildPicFrontName : roundData.roundRecord.guild1.guildPicFrontName);

		// Each side's lose marker is the inverse of its win marker, so a winnerGuildKey matching
		// neither guild shows both sides as lost.
		myGuildWinObj.SetActive(roundData.roundRecord.winnerGuildKey == myGuildKey);
		myGuildLoseObj.SetActive(!myGuildWinObj.activeSelf);
		oppGuildWinObj.SetActive(roundData.roundRecord.winnerGuildKey == oppGuildKey);
		oppGuildLoseObj.SetActive(!oppGuildWinObj.activeSelf);

		myGuildPointText.text = iAmGuild1 ? roundData.roundRecord.guild1Point.ToString() : roundData.roundRecord.guild2Point.ToString();
		oppGuildPointText.text = iAmGuild1 ? roundData.roundRecord.guild2Point.ToString() : roundData.roundRecord.guild1Point.ToString();

		// Each line's pair holds guild1's score in item1 and guild2's in item2; the key is the
		// property ID passed to the point item.
		var settelResult = roundData.Settle();

		foreach(var kp in settelResult.pointDicByLine)
		{
			float point = 0;
			
			Color color = tieColor;

			var item = UI_PrefabLoader.Load(PrefabName.GuildRival_RoundHistoryPointItem, linePointGrid.gameObject, GetType()).GetComponent<GuildRival_RoundHistoryPointItem>();

			// The shown point is the line winner's score. With item1 5 and item2 3 and the player
			// as guild2, the item shows 5 in loseColor; equal scores show 0 in tieColor.
			if(kp.Value.item1 > kp.Value.item2)
			{
				color = iAmGuild1 ? winColor : loseColor;
				point = kp.Value.item1;
			}
			else if(kp.Value.item1 < kp.Value.item2)
			{
				color = iAmGuild1 ? loseColor : winColor;
				point = kp.Value.item2;
			}

			item.SetData(kp.Key, point, color);
		}
	}
	
}

/*
 * Fills one selectable friend row with the player's nickname, level, playerFunctionTime value, a
 * token icon and the hero they lend, and shows how many tokens choosing them adds. Call init
 * before onClick, because onClick sends the stored player and hero as a tuple to the select-friend
 * popup and then calls the team-arrange panel's click handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

public class SelectFriend_SItem : MonoBehaviour {
    public Text playerName;
    public Text playerLevel;
    public Text lastUpdate;
    public Text tokenAdd;
    public Image token;
    public RealHeroObject heroObject;
	
    PlayerPartialData playerData;
    HeroDBEntity heroData;
    public void init(PlayerPartialData pd, HeroDBEntity hd) {
        playerName.text = pd.nickName;
        playerLevel.text = pd.levelData.level.ToString();
        lastUpdate.text = pd.playerFunctionTime.ToString();
        token.sprite = ImageLoader.LoadItemPic(Dorvimex.Core.Data.DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(GameDefinitions.Instance.SELECT_FRIEND_TOKEN.itemId).itemPic);


        // Friends and non-friends add different token quantities. A player whose key is already in
        // the used list shows +0 either way.
        if (DataManager.Instance.friendList.ContainsKey(pd)) {
            if (DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList.Contains(pd.playerKey) == false) {
                tokenAdd.text = "+" + GameDefinitions.Instance.SELECT_FRIEND_TOKEN.quantity.ToString();
            } else {
                tokenAdd.text = "+0";
            }
        } else {
            if (DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList.Contains(pd.playerKey) == false) {
                tokenAdd.text = "+" + GameDefinitions.Instance.SELECT_NOTFRIEND_TOKEN.quantity.ToString();
            } else {
                tokenAdd.text = "+0";
            }
        }


        heroObject.setData(hd);

        // These two fields are stored only so that onClick can hand them on later.
        playerData = pd;
        heroData = hd;
    }

    public void onClick() {
        UI_SelectFriendPopUp.Instance.currentSelectPlayerData = new DorvimexTuple<PlayerPartialData, HeroDBEntity>(playerData, heroData);
        UI_TeamArrangePanel.Instance.onClick_GO_or_GO();
    }
}

/*
 * Lists up to ten helper candidates for a team. Show stores the leader-list response and a target
 * level, and the OnShow override rebuilds the list through RenewData. RenewData sorts the player's
 * friends into used and unused by usedFriendList. It takes at most five unused friends, fills up
 * to ten with leaders from the response who are not friends, and spawns a SelectFriend_SItem for
 * each one. Each hero shown is capped at the target level. onClickEnterWithoutFriend tells the
 * team panel to start without a helper.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex;
using Dorvimex.Core;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Photon.Operations;

public class UI_SelectFriendPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {
    //--------------------Component Area--------------------
    public GameObject friendGrid;

    //--------------------Private Variable Area--------------------
    static private UI_SelectFriendPopUp m_instance = null;

    /// <summary>
    /// Must be set through Show before the panel shows, because RenewData reads leaderList from it.
    /// </summary>
    private GetLeaderListResponse responseData;

    //--------------------Public Method Area--------------------
    public static UI_SelectFriendPopUp Instance{
        get{
            if(m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SelectFriendPopUp>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Inits this instance.
    /// 給原生的Awake防呆用。
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
	
    public DorvimexTuple<PlayerPartialData, HeroDBEntity> currentSelectPlayerData;

    private int targetLevel;

    /// <summary>
    /// Holds the spawned entry objects. ListTool.resetList is applied to it at the start of each
    /// rebuild.
    /// </summary>
    private List<GameObject> friendObj = new List<GameObject> ();
    public GameObject noFriendObj;

    /// <summary>
    /// 當Show時,要帶入開啟的GetLeaderListResponse。
    /// 用法如下。
    /// UI_SelectFriendPopUp.Instance.Show(...);
    /// </summary>
	public void Show(GetLeaderListResponse response, int averageLevel)
    {
        this.responseData = response;
        this.targetLevel = averageLevel;
        Show();
    }

    //--------------------Private Method Area--------------------
    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public override void RenewData (){
        // Collects the playerKey of every friend, used or not, so that no friend is added again
        // from the leader list.
        List<int> mapPlayerKeyHistory = new List<int>();

        Dictionary<PlayerPartialData, HeroDBEntity> mapFriend           = new Dictionary<PlayerPartialData, HeroDBEntity>();
        Dictionary<PlayerPartialData, HeroDBEntity> mapFriendNotUsed    = new Dictionary<PlayerPartialData, HeroDBEntity>();
        Dictionary<PlayerPartialData, HeroDBEntity> mapFriendUsed       = new Dictionary<PlayerPartialData, HeroDBEntity>();

        ListTool.resetList (friendObj);
        if(DataManager.Instance.friendList != null){            
            foreach(KeyValuePair<PlayerPartialData, HeroDBEntity> pair in DataManager.Instance.friendList)
            {
                // Friends whose playerKey is in usedFriendList have already helped and go to the
                // used map. That map is filled but never shown.
                if (DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList.Contains(pair.Key.playerKey)) {
                    mapFriendUsed.Add(pair.Key, pair.Value);
                } else {
                    mapFriendNotUsed.Add(pair.Key, pair.Value);
                }

                mapPlayerKeyHistory.Add(pair.Key.playerKey);
            }
        }

        // 先塞沒輔助過的好友
        foreach (KeyValuePair<PlayerPartialData, HeroDBEntity> pair in mapFriendNotUsed) {
            // At most five unused friends are added. The loop keeps running but adds nothing once
            // five are in.
            if(mapFriend.Count < 5)
                mapFriend.Add (pair.Key, pair.Value);
        }

        // 剩下的位子用推薦名單塞
		if(responseData.leaderList != null){
            foreach(KeyValuePair<PlayerPartialData, HeroDBEntity> pair in responseData.leaderList)
            {
                // Leaders fill the list up to ten entries in total. With 3 unused friends, up to 7
                // leaders are added; with 8 unused friends, 5 of them are taken plus up to 5
                // leaders.
                if (mapFriend.Count < 10 && !mapPlayerKeyHistory.Contains(pair.Key.playerKey))
                {
                    mapFriend.Add(pair.Key, pair.Value);
                }
            }
		}

        // Items are built for every entry in mapFriend, whether or not a leader list came back.
        if (mapFriend.Count > 0) {
            foreach (KeyValuePair<PlayerPartialData, HeroDBEntity> pair in mapFriend) {
                GameObject obj = UI_PrefabLoader.Load(PrefabName.SelectFriend_SItem, friendGrid, this.GetType());
                // 把好友輔助英雄等級縮到不超過玩家的隊伍平均等級
                HeroDBEntity hero = pair.Value;
                // For example, a level 60 hero with targetLevel 45 is shown at 45; a level 40 hero
                // is shown unchanged.
                if (hero.levelData.level > this.targetLevel) {
                    // A copy is lowered, so the friend list's and the response's own hero keeps
                    // its level for the next opening.
                    hero = ProtoBuf.Serializer.DeepClone(pair.Value);
                    hero.levelData.level = this.targetLevel;
                }
                // The entry gets the capped hero, so any level it displays or passes on is the
                // capped one.
                obj.GetComponent<SelectFriend_SItem> ().init (pair.Key, hero);
                friendObj.Add (obj);
            }
		}

        // The empty-state object shows only when there are no friends and no leaders to list.
        this.noFriendObj.SetActive (mapFriend.Count == 0);
    }

	public void BlackBackground_OnClick()
    {
        Hide();
    }

	public void onClickEnterWithoutFriend(){
        // The flag is cleared before onClick_GO_or_GO, so that call runs with no friend invited.
        UI_TeamArrangePanel.Instance.shouldInviteFriend = false;
        UI_TeamArrangePanel.Instance.onClick_GO_or_GO ();
    }
}

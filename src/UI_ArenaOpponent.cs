/*
 * Shows one arena opponent as a card. Setting playerArenaData fills in the portrait, name, rank
 * badge, experience reward and total team power, or hides the card when the value is null. The two
 * buttons pass the card itself to whichever callbacks the owner has set. Pressing the portrait
 * opens a tooltip about the opponent, and releasing it closes the tooltips. Visibility is
 * controlled through a CanvasGroup, which the RequireComponent attribute keeps on the object.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[RequireComponent( typeof( CanvasGroup ) )]
public class UI_ArenaOpponent : MonoBehaviour {

    public Image imgPlayerIcon;

    public Text txtName;

    public Text txtExp;//战胜它可以得到的exp
    public Text txtPower;

    public Image imgArenaRankBack;
    public Image imgArenaRankFront;
    

    public Text challengeButtonText;
    
    public Action<UI_ArenaOpponent> onInformationCallback;
    public Action<UI_ArenaOpponent> onChallengeCallback;

    private PlayerArenaData _playerArenaData;

    public PlayerArenaData playerArenaData {
        get {
            return _playerArenaData;
        }
        // Setting null hides the card through its CanvasGroup and clears its texts; the object stays
        // active.
        set {
            _playerArenaData = value;
            if( _playerArenaData == null ) {
                setVisible( false );
                imgPlayerIcon.sprite = null;
                txtName.text = string.Empty;
                txtExp.text = string.Empty;
                txtPower.text = string.Empty;
            } else {
                setVisible( true );
                Sprite sprite = ImageLoader.LoadPlayerIcon( _playerArenaData.picName );
                imgPlayerIcon.sprite = sprite;
                txtName.text = _playerArenaData.nickName;


                // The reward depends on two levels: the local player's arena rank level and the
                // opponent's. The text is computed only here, so it goes stale if the player's own
                // rank changes, until the property is set again.
                ArenaRankLevelData myArenaLevelData = DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData;
                ArenaRankLevelData targetArenaLevelData = _playerArenaData.arenaLevelData;

                imgArenaRankBack.sprite = ImageLoader.LoadOtherPic( targetArenaLevelData.excelEntity.picBack );
                imgArenaRankFront.sprite = ImageLoader.LoadOtherPic( targetArenaLevelData.excelEntity.picFront );

                // The arena change table is looked up by the pair of levels, the player's own
                // level first and the target's second.
                ArenaChangeExcelEntity entity = ArenaChangeExcelManager.Instance.getDataByDiffer( myArenaLevelData.level, targetArenaLevelData.level );

                txtExp.text = "+" + entity.expGainWhenAttackWin;

                // Power is the sum over the hero keys of the defending team, and the dictionary
                // values are not read. An empty team shows 0.
                float fightPower = 0;
                foreach( HeroDBEntity heroDBEntity in _playerArenaData.arenaDefendTeam.Keys ) {
                    fightPower += heroDBEntity.getFightPower( DataManager.Instance.GetPlayerData, false );
                }

                // The "0" format rounds to a whole number, so 1234.6 is shown as "1235".
                txtPower.text = fightPower.ToString( "0" );
                challengeButtonText.text = PanelContentExcelManager.GetContentText( "Arena_Challenge" );
            }
        }
    }

    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 设置该UI是否可见. 
    /// </summary>
    /// <param name="isVisible"></param>
    public void setVisible( bool isVisible ) {
        // Alpha and raycast blocking change together, so a hidden card takes no input.
        if( isVisible ) {
            GetComponent<CanvasGroup>().alpha = 1;
        } else {
            GetComponent<CanvasGroup>().alpha = 0;
        }
        GetComponent<CanvasGroup>().blocksRaycasts = isVisible;
    }

    // =========================================================================
    // UI事件.
    // =========================================================================

    // 点击查看对手信息按钮.
    public void btnOnClick_Information() {
        if( onInformationCallback != null ) {
            onInformationCallback( this );
        }
    }

    // 点击挑战按钮.
    public void btnOnClick_Challenge() {
        if( onChallengeCallback != null ) {
            onChallengeCallback( this );
        }
    }

    // 长按玩家头像，查看玩家阵型.
    public void pointerDown_PlayerIcon () {
        // The tooltip is anchored to the portrait's rect. The candidate sides are passed in this
        // order: top, left, right, then centre of screen.
        RectTransform tempRect = imgPlayerIcon.gameObject.GetComponent<RectTransform> ();
        
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        NewToolTipContent_ArenaOpponent content = NewToolTip.instance.getContent<NewToolTipContent_ArenaOpponent> ();

        // This reads playerArenaData through the property. A hidden card blocks no raycasts, so
        // the portrait normally gets this press only while data is set.
        content.setData( playerArenaData );

        NewToolTip.instance.Show( tempRect,content, new List<ToolTipSide>{ ToolTipSide.Top, ToolTipSide.Left, ToolTipSide.Right, ToolTipSide.CenterOfScreen } );

        string testString = string.Empty;
        foreach( var heroData in playerArenaData.arenaDefendTeam.Keys ) {
            testString = string.Empty + heroData.heroId + "=>" ;
            foreach( var skillData in heroData.getAllSkills( DataManager.Instance.GetPlayerData ) ) {
                testString += ", " + skillData.skillId + "(" + skillData.level + ")";
            }
        }
    }

    public void pointerUp_PlayerIcon() {
        // Releasing the portrait closes the tooltips through closeAll.
        NewToolTip.instance.closeAll();
    }

}

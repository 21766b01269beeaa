/*
 * Shows the local player's profile page: name, portrait, level, experience, maximum hero level,
 * player key and, for a guild member, the guild's name and id. RenewData runs when a config is
 * loaded and again when the portrait change response arrives. Changing the portrait builds one
 * choice per hero table entry and opens the icon selection popup. The picked front picture is then
 * sent to the server, and the response hides the popup and refreshes the page. Other buttons open
 * popups or panels, return to the starting scene, or go back to the previous config.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.UI;
using UnityEngine;
using UnityEngine.UI;

public class UI_PlayerSettingPanel : MultiUIPanelBase
{
    #region 单例相关
    private static UI_PlayerSettingPanel m_instance;
    public static UI_PlayerSettingPanel Instance {
        get{
            if( m_instance == null ) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PlayerSettingPanel>();;
            }
            return m_instance;
        }
    }
    #endregion

    public Text txtPlayerName;
    public Image imgPlayerIcon;
    public Text txtLevel;
    public Text txtExp;
    public Text txtHeroLevel;
    public Text playerKey;

    public GameObject objHasGuild;//有公会
    public GameObject objNoGuild;//没公会
    public Text txtGuildName;
    public Text txtGuildId;
    
    protected override void OnLoadConfig( UIWidgetConfig config ) {
		base.OnLoadConfig( config );
        RenewData();
	}
    
    public override void RenewData() {
		base.RenewData ();

        PlayerData playerData = DataManager.Instance.GetPlayerData;

        txtPlayerName.text = playerData.playerDBEntity.nickname;
        imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon( playerData.playerDBEntity.picName );
        txtLevel.text = playerData.playerDBEntity.levelData.level.ToString();
        // The experience text is filled even at the last level, unlike the bar in the header
        // panel.
        txtExp.text = playerData.playerDBEntity.levelData.currentExp + " / " + playerData.playerDBEntity.levelData.nextLevelExp;//等级slider上的数值：exp/upExp
        txtHeroLevel.text = playerData.playerDBEntity.levelData.playerLevelData.maximumHeroLevel.ToString();
        
        this.playerKey.text = playerData.playerDBEntity.playerKey.ToString();
        // Membership needs both the player's own record and the guild record, plus a position
        // other than awaiting approval or none. A pending applicant counts as not being in a
        // guild.
        bool isInGuild = playerData.guildContainer.selfData != null &&
                        playerData.guildContainer.guildData != null &&
                        playerData.guildContainer.selfData.guildPosition != GuildPositionType.AwaitForJoin &&
                        playerData.guildContainer.selfData.guildPosition != GuildPositionType.None;

        this.objHasGuild.SetActive( isInGuild );
        // Exactly one of the two guild groups is active at a time.
        this.objNoGuild.SetActive( ! isInGuild );

        // The guild texts are written only for members, so a non-member's hidden group keeps
        // whatever text it had.
        if( isInGuild ) {
            this.txtGuildName.text = playerData.guildContainer.guildData.guildName;
            txtGuildId.text = playerData.guildContainer.guildData.guildKey.ToString();
        }

    }

    /// <summary>
    /// 更换昵称
    /// </summary>
    public void OnClick_ChangeNickName() {
        UI_ChangeNamePopUp.Instance.Show(true);
    }

    /// <summary>
    /// 更换头像
    /// </summary>
    public void OnClick_ChangePlayerPic() {

        Dictionary <string, IconStruct> iconDic = new Dictionary<string, IconStruct>();

        List<GameObject> list = new List<GameObject>();

        // Each key and front name is the same string built from the hero id, for example "shero12"
        // for id 12, and every entry gets the same rank frame. Dictionary.Add throws on a
        // duplicate key, so two hero entries with the same id would stop the popup from opening.
        foreach( HeroExcelEntity hero in HeroExcelManager.Instance.GetList ) {
            string key = "shero" + hero.id;
            IconStruct icons = new IconStruct("shero" + hero.id, "heroRank_01");//普通头像
            iconDic.Add( key, icons );
        }

        UI_SelectIconPopUp.Instance.setTitle( PanelContentExcelManager.GetContentText( "PlayerSetting_ChangeIconButton" ) );
        
        UI_SelectIconPopUp.Instance.Show( callbackSelectImage, iconDic, ImageLoader.LoadPlayerIcon, ImageLoader.LoadHeroFrame );
    }

    public void callbackSelectImage( IconStruct iconStruct ) {
        // Only the front name from the selection goes into the request. The frame argument is a
        // fixed string, not the chosen backPicName.
        ChangePlayerPicClientRequest changePicRequest = new ChangePlayerPicClientRequest( iconStruct.frontPicName, "DefaultFrameName" , changePicCallback );
        changePicRequest.doGopSendRequest();

    }

    private void changePicCallback( ChangePlayerPicResponse obj ) {
        // The popup is hidden here, after the server answers, rather than when the choice is made.
        UI_SelectIconPopUp.Instance.Hide( true );
        this.RenewData();
    }

    public void OnClick_GoToGuild() {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        // This repeats the membership test from RenewData on the current data, so any guild change
        // since the last refresh is taken into account.
        bool isInGuild = playerData.guildContainer.selfData != null &&
                        playerData.guildContainer.guildData != null &&
                        playerData.guildContainer.selfData.guildPosition != GuildPositionType.AwaitForJoin &&
                        playerData.guildContainer.selfData.guildPosition != GuildPositionType.None;

        if (isInGuild) {
            UI_MainPagePanel.Instance.onClickGuild();
        }
        else {
            // Otherwise an alert shows the not-in-guild result code.
            TextAlertSystem.Instance.Show(GameOPResultCode.YouAreNotInGuild, 1.5f);
        }

    }

    public void OnClick_ReturnToLoginPage() {
        ChangeSceneHelper.gotoStartingScene();
    }

    public void OnClick_SystemSetting() {

        UI_SystemSettingPanel.Instance.Show(true);
    }

    public void OnClick_Close() {
        UI_MainUIManager.Instance.GoBackPreviousConfig();
    }

    #region LifeCircle
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    // Use this for initialization
    void Start()
    {

        
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion
}

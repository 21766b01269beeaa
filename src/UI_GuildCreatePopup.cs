/*
 * Popup that collects a new guild's name, picture, join type and minimum level, then hands them to
 * the callback passed to Show. Show resets the name and picture and fills in the cost from game
 * definitions. The join type and level fields keep their values between openings and are changed
 * with wrapping arrow buttons. The picture comes from a hero-icon picker that this popup fills and
 * closes. Confirm sends nothing while the name is empty.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_GuildCreatePopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public InputField guildNameInput;
    
    public Text costText;

    /// <summary>
    /// Shows the currency item used to pay the creation price.
    /// </summary>
    public ItemObject costItem;

    public Image guildPic;

    public Text guildTypeText;

    public Text limitLevelText;

    //Singleton Declaration
    private static UI_GuildCreatePopup m_instance;
    public static UI_GuildCreatePopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildCreatePopup>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Set on every Show and called by ConfirmButton_OnClick with name, sprite name, join type and
    /// level.
    /// </summary>
    private System.Action<string, string, GuildJoinType, int> confirmCallback = null;

    /// <summary>
    /// Kept across openings, because Show does not reset it.
    /// </summary>
    private GuildJoinType currentJoinType = GuildJoinType.AgreementRequire;

    /// <summary>
    /// Starts at 1, which may lie below the configured minimum; the first arrow click then wraps
    /// it, for example from 1 to 2 and, if the minimum is above 2, on to the maximum.
    /// </summary>
    private int currentLimitLevel = 1;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(System.Action<string, string, GuildJoinType, int> confirmCallback)
    {
        this.confirmCallback = confirmCallback;
        this.guildNameInput.text = string.Empty;
        this.guildTypeText.text = getGuildJoinTypeStr(currentJoinType);
        limitLevelText.text = currentLimitLevel.ToString();
        // Resets the picture to the default icon, which is also the first name in the picker list.
        this.guildPic.sprite = ImageLoader.LoadHeroIcon("h1t1");
        this.costText.text = GameDefinitions.Instance.PRICE_OF_CREATE_GUILD.ToString();
        // The item entity is built only to show the currency icon; its other two arguments are
        // zero.
        costItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0,0));
        this.Show(true);
    }

    /// <summary>
    /// A missing input field reads as an empty name, and ConfirmButton_OnClick rejects that.
    /// </summary>
    private string getInputName()
    {
        if (this.guildNameInput == null)
        {
            return string.Empty;
        }
        else
            return this.guildNameInput.text;
    }

    public void BlackBackground_OnClick()
    {
        this.Hide(true);
    }

    public void ConfirmButton_OnClick()
    {
        string guildName = this.getInputName();
        // With no callback, the click does nothing and the popup stays open.
        if (confirmCallback != null)
        {
            if (guildName==string.Empty)
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.PleaseEnterData, 1.5f);
            }
            else
            {
                // The sprite's name is what is sent as the picture name.
                confirmCallback(guildName, guildPic.sprite.name,currentJoinType,currentLimitLevel);
                Hide(true);
            }

        }
    }

    public void OnEditPicButtonClick()
    {
        Dictionary<string, IconStruct> testList = new Dictionary<string, IconStruct>();
        List<GameObject> labelList = new List<GameObject>();
        // Builds 43 × 2 = 86 icon names, from h1t1 and h1t2 up to h43t2; each key is unique, so
        // Add never throws.
        for (int i = 1; i < 44; i++)
        {
            for (int j = 1; j < 3; j++)
            {
                string imgName = "h" + i.ToString() + "t" + j.ToString();
                IconStruct iconS = new IconStruct(imgName, string.Empty);
                testList.Add(imgName, iconS);
            }
        }

        UI_SelectIconPopUp.Instance.setTitle(PanelContentExcelManager.GetContentText("Guild_Create_SelectPic"));
        UI_SelectIconPopUp.Instance.Show(callbackSelectImage, testList, ImageLoader.LoadHeroIcon, null);
    }

    public void callbackSelectImage(IconStruct iconStruct)
    {
        // Only the front picture name of the chosen icon is used.
        this.guildPic.sprite = ImageLoader.LoadHeroIcon(iconStruct.frontPicName);
        UI_SelectIconPopUp.Instance.Hide(true);
    }

    public void onClick_Manage_Setting_ChangeType( bool isLeft )
    {
        // The index arithmetic treats the join types as numbered 0 to count minus 1.
        string[] names = System.Enum.GetNames(typeof(GuildJoinType));
        int joinTypeIndex = (int)currentJoinType;
        if (isLeft)
        {
            // Adding the length before the modulo keeps the result non-negative; with three types,
            // going left from 0 gives (0 - 1 + 3) % 3 = 2.
            joinTypeIndex = (joinTypeIndex - 1 + names.Length) % names.Length;
        }
        else
        {
            joinTypeIndex = (joinTypeIndex + 1 + names.Length) % names.Length;
        }
        currentJoinType = (GuildJoinType)joinTypeIndex;
        guildTypeText.text = getGuildJoinTypeStr( currentJoinType );
    }

    /// <summary>
    /// Steps the level one at a time and wraps at both ends; with a minimum of 10 and a maximum of
    /// 60, going left from 10 gives 60 and going right from 60 gives 10.
    /// </summary>
    public void onClick_Manage_Setting_ChangeLevel( bool isLeft )
    {
        int minLimit = GameDefinitions.Instance.MINIMUM_JOIN_GUILD_LEVEL;
        int maxLimit = GameDefinitions.Instance.PLAYER_MAX_LEVEL;

        if (isLeft)
        {
            currentLimitLevel--;
        }
        else
        {
            currentLimitLevel++;
        }

        if (currentLimitLevel < minLimit)
        {
            currentLimitLevel = maxLimit;
        }

        if (currentLimitLevel > maxLimit)
        {
            currentLimitLevel = minLimit;

        }
        limitLevelText.text = currentLimitLevel.ToString();
    }

    private string getGuildJoinTypeStr(GuildJoinType gJoinType)
    {
        // The content key is built from the enum member's name.
        return PanelContentExcelManager.GetContentText("Guild_Type_" + gJoinType);
    }
}

/*
 * Drives a pop-up that shows one item's picture, frame, name, quantity and description, plus one
 * bottom button and a hint line chosen for that item. Show packs hero and item into a config,
 * LoadConfig reads it back through OnLoadConfig, and RenewData then fills the view and picks the
 * button and hint. The choice follows one of two paths set by the isFrom_HeroDetail_Equipment
 * flag: the hero's equipment status when the flag is set, or the item's combine materials
 * otherwise. The Combine and GetFrom buttons slide the pop-up left and open the companion sub
 * panel. The Equip button sends a request whose success callback runs the stored action and hides
 * the pop-up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System.Linq;

public class UI_EquipmentPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public UI_Equipment_PopUpSubPanel_CombineAndGetFrom Equipment_PopUpSubPanel_CombineAndGetFrom;

    public Image ItemPic;
    public Image ItemFrame;
    public Text ItemName;
    public Text ItemQuantity;
    public Text ItemDescription;
    public GameObject HintText;
    public GameObject ButtonPool;
    public GameObject SubPanels;
    public GameObject ButtonColorMask;

    /// <summary>
    /// Singleton reference set in Awake and cleared in OnDestroy. Instance is null before Awake
    /// runs and after the pop-up is destroyed.
    /// </summary>
    private static UI_EquipmentPopUp m_instance;
    private ItemDBEntity m_currentItem;
    private HeroDBEntity m_currentHero;
    /// <summary>
    /// Slot index passed with the item in the equip request; the one-argument Show resets it to 0.
    /// </summary>
    private int m_equipmentIndex = 0;

    /// <summary>
    /// Text captured from the scene in Initialize. The required-level hint is rebuilt by appending
    /// the level to this label, so it must be read before any hint text is written.
    /// </summary>
    private string m_defaultItemQuantityLabel;
    private string m_requiredLevelDefaultLabel;

    private EquipmentStatus m_equipmentState;

    /// <summary>
    /// Keyed by child GameObject name under ButtonPool. BottomButtonSwitch looks buttons up by
    /// ButtonName.ToString(), so child names must match the enum members exactly.
    /// </summary>
    private Dictionary<string, GameObject> m_buttonDict;
    /// <summary>
    /// When false, every bottom-button click handler returns at once; only the black background can
    /// still close the pop-up.
    /// </summary>
    private bool m_isBottomButtonWork = true;
    private bool m_isFrom_HeroDetail_Equipment = false;

    private EquipAction m_equipAction;
    public delegate void EquipAction();

    /// <summary>
    /// Positions in UIWidgetConfig.paramList. CreateConfig and SaveConfig must add values in this
    /// exact order for OnLoadConfig's indexed reads to match.
    /// </summary>
    private enum Parameter
    {
        HeroDBEntity_Hero,
        ItemDBEntity_Item,
        string_SubPanelClassName,
        UIWidgetConfig_config,
    };

    public enum ButtonName
    {
        Equip,
        Combine,
        GetFrom,
        Confirm
    };

    public enum HintTextType
    {
        BindToHero,
        RequiredHeroLevel
    };

    #region Colors
    public string ItemQuantity_HexColor = "1300FFFF";

    public Color TextHint_HeroLevelIsEnoughColor = Color.green;
    public Color TextHint_HeroLevelNotEnoughColor = Color.red;
    public Color TextHint_BindToHeroColor = Color.green;

	public Color TextHint_NotFromHeroDetailPanelColor = Color.green;
    #endregion
    public static UI_EquipmentPopUp Instance
    {
        get
        {
            return m_instance;
        }
    }

    public ItemDBEntity GetCurrentItem
    {
        get 
        { 
            return m_currentItem; 
        }
    }

    private GameObject m_bindHeroTextObj
    {
        get
        {
            if ( HintText != null || HintText != null )
            {
                // Assumes the bind-to-hero hint is child 0 of HintText; ShowHintText relies on
                // this order.
                return HintText.transform.GetChild(0).gameObject;
            }
            return null;
        }
    }

    private GameObject m_requiredLevelTextObj
    {
        get
        {
            if (HintText != null || HintText != null)
            {
                // Assumes the required-level hint is child 1 of HintText.
                return HintText.transform.GetChild(1).gameObject;
            }
            return null;
        }
    }

    #region MonoBehaviour
    void Awake()
    {
        m_instance = this;
        m_buttonDict = new Dictionary<string, GameObject>();
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    #endregion
    public override void Initialize()
    {
        base.Initialize();
        // Registers each pooled button once. Duplicate names keep the first child found, and the
        // ContainsKey check makes repeated Initialize calls harmless.
        if (ButtonPool != null || ButtonPool != null)
        {
            for (int i = 0; i < ButtonPool.transform.childCount; i++)
            {
                GameObject buttonObj = ButtonPool.transform.GetChild(i).gameObject;
                if ( !m_buttonDict.ContainsKey(buttonObj.name) )
                {
                    m_buttonDict.Add( buttonObj.name, buttonObj );
                }
            }
        }

        if ( ItemQuantity != null || ItemQuantity != null )
        {
            m_defaultItemQuantityLabel = ItemQuantity.text;
        }

        if ( m_requiredLevelTextObj != null || m_requiredLevelTextObj != null )
        {
            m_requiredLevelDefaultLabel = m_requiredLevelTextObj.GetComponent<Text>().text;
        }

        // Assumes the sub panel field is assigned in the scene. It starts hidden so the pop-up
        // first opens centered.
        Equipment_PopUpSubPanel_CombineAndGetFrom.Initialize();
        Equipment_PopUpSubPanel_CombineAndGetFrom.Hide(true);
    }

    /// <summary>
    /// Builds the four-entry config in Parameter order. The empty sub panel name makes OnLoadConfig
    /// take its second branch unless the converter resolves an empty name to a panel.
    /// </summary>
    public UIWidgetConfig CreateConfig( ItemDBEntity _item, HeroDBEntity _hero )
    {
        UIWidgetConfig config = new UIWidgetConfig(this);
        config.paramList.Add(_hero);
        config.paramList.Add(_item);
        config.paramList.Add(string.Empty); //string_SubPanelClassName,
        config.paramList.Add(null); //UIWidgetConfig_config,
        return config;
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);

        if (config.paramList.Count > 0)
        {
			HeroDBEntity hero = config.GetParamter<HeroDBEntity>( (int)Parameter.HeroDBEntity_Hero );
            m_currentHero = hero;

            ItemDBEntity item = config.GetParamter<ItemDBEntity>( (int)Parameter.ItemDBEntity_Item );
            m_currentItem = item;

            // Runs after hero and item are stored, because RenewData reads both fields.
            RenewData();

            string subPanelClassName = config.GetParamter<string>((int)Parameter.string_SubPanelClassName);
            MultiUIPanelBase subPanel = UI_MultiUIPanelConverter.GetMultiUIPanelBase(subPanelClassName);

            // A resolvable sub panel name means the saved state had the side panel open, so it is
            // reopened and the pop-up is held to the left. Otherwise it is held at center.
            if (subPanel != null)
            {
                Equipment_PopUpSubPanel_CombineAndGetFrom.Show(m_currentItem);
                AnimatorSetTrigger("HoldAtLeft");
            }
            else
            {
                Equipment_PopUpSubPanel_CombineAndGetFrom.Hide(true);
                AnimatorSetTrigger("HoldAtCenter");
            }
        }
    }

    public override UIWidgetConfig SaveConfig()
    {
        UIWidgetConfig config = new UIWidgetConfig(this);

        config.paramList.Add(m_currentHero);
        config.paramList.Add(m_currentItem);

        // An inactive sub panel is saved as an empty name, so reloading restores the centered
        // layout.
        if ( !Equipment_PopUpSubPanel_CombineAndGetFrom.gameObject.activeSelf )
        {
            config.paramList.Add(string.Empty);
        }
        else
        {
            string className = UI_MultiUIPanelConverter.ConvertToClassName(Equipment_PopUpSubPanel_CombineAndGetFrom);
            config.paramList.Add(className);
        }

        UIWidgetConfig subPanelConfig = Equipment_PopUpSubPanel_CombineAndGetFrom.SaveConfig();
        // The nested config is stored in string form inside this config's fourth slot.
        subPanelConfig.ConvertMultiUIPanelBaseToString();
        config.paramList.Add(subPanelConfig);
        return config;
    }


    /// <summary>
    /// Show the PopUp and content.
    /// </summary>
    /// <param name="item">Item.</param>
    public void Show( ItemDBEntity item )
    {
        Show(item, null, 0, false, null);
    }

    /// <summary>
    /// Stores the caller's context before LoadConfig, since RenewData branches on the flag and
    /// later uses the index. A null action leaves any earlier stored action in place.
    /// </summary>
    public void Show( ItemDBEntity item, HeroDBEntity hero, int equipmentIndex, bool isFrom_HeroDetail_Equipment, EquipAction _equipAction )
    {
        m_isFrom_HeroDetail_Equipment = isFrom_HeroDetail_Equipment;
        m_equipmentIndex = equipmentIndex;

        if (_equipAction != null)
        {
            m_equipAction = _equipAction;
        }
            
        LoadConfig( CreateConfig(item, hero) );
        Show(true);
    }

    public override void RenewData()
    {
        base.RenewData();
        RefreshItemInformation();

        // Order matters: checkEquipmentState sets m_equipmentState, and the button and hint
        // methods that follow both switch on it.
        if (m_isFrom_HeroDetail_Equipment)
        {
            checkEquipmentState();
            ShowButtonByEquipmentState();
            ShowHintText();
        }
        else
        {
            ShowButtonByItemType();

			// Outside the hero detail view, no hero comparison is made; the required level is
			// always shown in a single fixed color.
			ShowHintText(HintTextType.RequiredHeroLevel, TextHint_NotFromHeroDetailPanelColor, m_currentItem.excelData.requireLevel.ToString() );
        }
    }


    //check what status is tween current hero and current item;
    private void checkEquipmentState()
    {
        // With no hero or item, the state keeps its previous value.
        if (m_currentHero != null && m_currentItem != null)
        {
            m_equipmentState = UI_Utility.GetEquipmentStatus(m_currentItem, m_currentHero);
        }
    }


    /// <summary>
    /// Refresh the equipment bottom button information.
    /// </summary>
    public void BottomButtonRefresh()
    {
        // Only acts in the hero detail context. If the player owns at least one of this item,
        // Equip becomes usable; at zero it stays visible but masked and inert.
        if (m_isFrom_HeroDetail_Equipment)
        {
            PlayerData playerData = DataManager.Instance.GetPlayerData;
            int currentHeroHasItem = playerData.getItemQuantity(m_currentItem.itemId);

            // Writes the bare number, without the color markup SetParameter adds.
            ItemQuantity.text = playerData.getItemQuantity(m_currentItem.itemId).ToString();
            if (currentHeroHasItem >= 1 )
            {
                BottomButtonSwitch(ButtonName.Equip, true);
            }
            else
            {
                BottomButtonSwitch(ButtonName.Equip, false);
            }
        }
    }

    #region BottomButton
    /// <summary>
    ///Switch the bottom button which you want.
    /// </summary>
    /// <param name="btnName">Button name.</param>
    /// <param name="isButtonWork">If set to <c>true</c> is button work.</param>
    private void BottomButtonSwitch( ButtonName btnName, bool isButtonWork = true )
    {
        // An unknown button name leaves the current buttons as they are, but the work flag below
        // is still updated.
        string btnStrName = btnName.ToString();
        if ( m_buttonDict.ContainsKey(btnStrName) )
        {
            HideAllBottomButton();
            if (m_buttonDict[btnStrName] != null)
            {
                m_buttonDict[btnStrName].SetActive(true);
                // The mask covers the button only when it is disabled. For example, (Equip, false)
                // shows Equip with the mask on and makes clicks ignored.
                bool isActive = false;
                if (!isButtonWork)
                {
                    isActive = true;
                }
                activeButtonColorMask(isActive);
            }
        }
        m_isBottomButtonWork = isButtonWork;
    }

    private void activeButtonColorMask( bool isActive )
    {
        if (ButtonColorMask == null)
        {
            return;
        }
        ButtonColorMask.SetActive(isActive);
    }

    /// <summary>
    /// Hides all of the bottom buttom.
    /// </summary>
    public void HideAllBottomButton()
    {
        foreach ( GameObject buttonObj in m_buttonDict.Values )
        {
            if ( buttonObj != null )
            {
                if ( buttonObj.gameObject.activeSelf )
                {
                    buttonObj.gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion
    /// <summary>
    /// Refreshs the item information.
    /// </summary>
    public void RefreshItemInformation()
    {
        if (m_currentItem != null)
        {
            Sprite itemPic = null;
            Sprite itemFrame = null;

            // Looks up the picture and rank frame sprites by name, and reads the count from the
            // player's current inventory.
            string itemPicName = m_currentItem.excelData.itemPic;
            string rankPicName = m_currentItem.excelData.rankExcelEntity.rankPic;

            ImageLoader.LoadItemPicAandFrame( itemPicName, rankPicName, out itemPic, out itemFrame );
        
            int itemQuantity = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentItem.itemId);

            string itemName = m_currentItem.excelData.getName;
            string itemDescription = m_currentItem.getDisplayString;
            
            SetParameter( itemPic, itemFrame, itemQuantity.ToString(), itemName, itemDescription );
        }
    }

    #region HintText
    private void ShowHintText()
    {
        bool canEquip = true;
        // Compares item and hero levels. For example, requireLevel 30 with hero level 25 gives
        // false, and the level hint turns red by default.
        if( m_currentItem.excelData.requireLevel > m_currentHero.levelData.level )
        {
            canEquip = false;
        }

        Color hintTextColor = Color.white;

        // Worn or equippable items show the bind-to-hero hint. Any other state shows the required
        // level, colored by whether the hero meets it.
        switch ( m_equipmentState )
        {

            case EquipmentStatus.DonotHaveEquipment:
            {
                if (canEquip)
                {
                    hintTextColor = TextHint_HeroLevelIsEnoughColor;
                }
                else
                {
                    hintTextColor = TextHint_HeroLevelNotEnoughColor;
                }
                ShowHintText(HintTextType.RequiredHeroLevel, hintTextColor, m_currentItem.excelData.requireLevel.ToString());
                break;
            }

            case EquipmentStatus.CannotEquipToHero:
            {
                if (canEquip)
                {
                    hintTextColor = TextHint_HeroLevelIsEnoughColor;
                }
                else
                {
                    hintTextColor = TextHint_HeroLevelNotEnoughColor;
                }
                ShowHintText(HintTextType.RequiredHeroLevel, hintTextColor, m_currentItem.excelData.requireLevel.ToString());
                break;
            }

            case EquipmentStatus.AlreadyEquiped:
            { 
                ShowHintText(HintTextType.BindToHero, TextHint_BindToHeroColor);
                break; 
            }

            case EquipmentStatus.Equipable:
            {
                ShowHintText(HintTextType.BindToHero, TextHint_BindToHeroColor);
                break;
            }

            case EquipmentStatus.EquipmentCombinable:
            {
                if (canEquip)
                {
                    hintTextColor = TextHint_HeroLevelIsEnoughColor;
                }
                else
                {
                    hintTextColor = TextHint_HeroLevelNotEnoughColor;
                }
                ShowHintText(HintTextType.RequiredHeroLevel, hintTextColor, m_currentItem.excelData.requireLevel.ToString());
                break;
            }
        }
    }
        
    public void ShowHintText( HintTextType type, Color color, string heroRequiredLevel = "" )
    {
        if ( HintText != null || HintText != null )
        {
            // Hides every hint first so that only the requested one ends up visible.
            for ( int i = 0; i < HintText.transform.childCount; ++i )
            {
                GameObject obj = HintText.transform.GetChild(i).gameObject;
                if ( obj.activeSelf )
                {
                    obj.SetActive(false);
                }
            }
    
            switch (type)
            {
                case HintTextType.BindToHero:
                {
                    if (m_bindHeroTextObj != null && !m_bindHeroTextObj.activeSelf)
                    {
                        m_bindHeroTextObj.SetActive(true);
                        m_bindHeroTextObj.GetComponent<Text>().color = color;
                    }
                    break;
                }

                case HintTextType.RequiredHeroLevel:
                {
                    if (m_requiredLevelTextObj != null && !m_requiredLevelTextObj.activeSelf)
                    {
                        m_requiredLevelTextObj.SetActive(true);
                        m_requiredLevelTextObj.GetComponent<Text>().color = color;
                        // The captured default label plus the level. For example, a label of
                        // "Level " and level 30 gives "Level 30".
                        m_requiredLevelTextObj.GetComponent<Text>().text = m_requiredLevelDefaultLabel + heroRequiredLevel;
                    }
                    break;
                }
            }
        }
    }
    #endregion

    private void ShowButtonByEquipmentState()
    {
        if ( ButtonPool == null || ButtonPool == null )
        {
            return;
        }

        // Maps status to button: not owned chooses by item type, already equipped gets Confirm,
        // equipable gets Equip, cannot-equip gets GetFrom, combinable gets Combine, and anything
        // else gets Confirm.
        switch ( m_equipmentState )
        {
            case EquipmentStatus.DonotHaveEquipment:
            {
                ShowButtonByItemType()  ;
                break;
            }

            case EquipmentStatus.AlreadyEquiped:
            {
                BottomButtonSwitch(ButtonName.Confirm);
                break;
            }

            case EquipmentStatus.Equipable:
            {
                BottomButtonSwitch(ButtonName.Equip);
                break;
            }

            case EquipmentStatus.CannotEquipToHero:
            {
                BottomButtonSwitch(ButtonName.GetFrom);
                break;
            }
            case EquipmentStatus.EquipmentCombinable:
            {
                BottomButtonSwitch(ButtonName.Combine);
                break;
            }

            default:
            {
                BottomButtonSwitch(ButtonName.Confirm);
                break;
            }
        }
    }

    private void ShowButtonByItemType()
    {
        // Items with no combine materials can only be obtained elsewhere, so GetFrom is shown; all
        // other items offer Combine.
        if ( m_currentItem.excelData.combineMaterials.Count == 0 )
        {
            BottomButtonSwitch(ButtonName.GetFrom);
        }
        else
        {
            BottomButtonSwitch(ButtonName.Combine);
        }
    }
    
    /// <summary>
    /// Sets the parameter.
    /// </summary>
    /// <param name="_itemPic">_item pic.</param>
    /// <param name="_itemFrame">_item frame.</param>
    /// <param name="_itemQuantity">_item quantity.</param>
    /// <param name="_itemName">_item name.</param>
    /// <param name="_itemDescription">_item description.</param>
    public void SetParameter(Sprite _itemPic, Sprite _itemFrame, string _itemQuantity, string _itemName, string _itemDescription)
    {
        if ( ItemPic != null )
        {
            ItemPic.sprite = _itemPic;
        }
        if ( ItemFrame != null )
        {
            ItemFrame.sprite = _itemFrame;
        }
        if ( ItemQuantity != null )
        {
            // Wraps the quantity in a rich text color tag built from ItemQuantity_HexColor, which
            // is given without the leading '#'. For example, 5 becomes
            // "<color=#1300FFFF>5</color>".
            ItemQuantity.text = "<color=#" + ItemQuantity_HexColor + ">" + _itemQuantity + "</color>";
        }
        if ( ItemName != null )
        {
            ItemName.text = _itemName;
        }
        if ( ItemDescription != null )
        {
            ItemDescription.text = _itemDescription;
        }
    }

    /// <summary>
    /// Hides the subpanel_ combine and get from.
    /// </summary>
    public void HideSubPanel_CombineAndGetFrom()
    {
        // Reaches both panels through their static instances, so both must exist. The pop-up
        // slides back right and offers GetFrom again.
        UI_Equipment_PopUpSubPanel_CombineAndGetFrom.instance.Hide(true);
        Instance.AnimatorSetTrigger("MoveRight");
        Instance.BottomButtonSwitch(ButtonName.GetFrom);
    }

    #region OnClick

    public void CombineMethodButton_OnClick()
    {
        if ( !m_isBottomButtonWork )
        {
            return;
        }
        AnimatorSetTrigger("MoveLeft");
        UI_Equipment_PopUpSubPanel_CombineAndGetFrom.instance.Show(m_currentItem);

        // In the hero detail context, Equip is shown disabled while the side panel is open.
        // Elsewhere Confirm is shown and usable, so it can close the pop-up.
        if (m_isFrom_HeroDetail_Equipment)
        {
            BottomButtonSwitch( ButtonName.Equip, false );
        }
        else
        {
            BottomButtonSwitch( ButtonName.Confirm, true );
        }
    }

    public void ConfirmButton_OnClick()
    {
        if ( !m_isBottomButtonWork )
        {
            return;
        }
        Hide( true );
    }

	public void EquipButton_OnClick()
	{
        if ( !m_isBottomButtonWork )
        {
            return;
        }
        // EquipSuccessAction is passed as the callback, so the hero panel update and hide happen
        // only after the request reports success.
        HeroEquipItem_ClientRequest request = new HeroEquipItem_ClientRequest( m_currentHero, EquipSuccessAction );
        request.DoGop_AndSenRequest(m_currentItem, m_equipmentIndex);
	}

    public void EquipSuccessAction()
    {
        if (m_equipAction != null)
        {
            m_equipAction();
        }
        
        // Requires UI_HeroDetailPanel.Instance to exist, and passes the item's display texts to
        // its raise-up animation before this pop-up closes.
        List<string> finalValueList = m_currentItem.excelData.getFinalDisplayTextList(0);
        UI_HeroDetailPanel.Instance.PlayRaiseUpAnimation(finalValueList);
        UI_HeroDetailPanel.Instance.renewRankMask();
        Hide(true);
    }

	public void GetFromButton_OnClick()
	{
        if ( !m_isBottomButtonWork )
        {
            return;
        }
        AnimatorSetTrigger("MoveLeft");
        UI_Equipment_PopUpSubPanel_CombineAndGetFrom.instance.Show(m_currentItem);
        BottomButtonSwitch(ButtonName.Confirm, true);
	}

    public void PreviousButton_OnClick()
    {

    }

	/// <summary>
	/// Closes the pop-up even while the bottom buttons are disabled.
	/// </summary>
	public void BlackBackground_OnClick()
	{
        Hide(true);
    }
    #endregion
}

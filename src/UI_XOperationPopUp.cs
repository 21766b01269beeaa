/*
 * Event popup that lists operations in sitemList and shows the selected one in a detail area built
 * from a type-specific sub-panel prefab. Opening selects the first list entry, or clears the title
 * when the list is empty, and tapping an entry calls setLeftSide with its data. setLeftSide marks
 * entries selected by key, replaces the previous sub-panel and hands the new one a navigation
 * callback. Through that callback a sub-panel can jump to another operation or navigate elsewhere.
 * The selected operation is also saved into and restored from the widget config.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;

public class UI_XOperationPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_XOperationPopUp m_instance;

    public GridLayoutGroup rightSideGrid;

    public Text leftSideTitle;

    public ScrollRect leftSideRect;

    public UI_XOperationSubPanelBase subPanelScript;

    public static UI_XOperationPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_XOperationPopUp>();
            }

            return m_instance;
        }
    }

    private XOperationBase xOperation;

    public List<UI_XOperation_SItem> sitemList;

    HashSet<XOpeartionType> allowXOpType;

    public UI_XOperationPopUp()
    {
        sitemList = new List<UI_XOperation_SItem>();
        allowXOpType = new HashSet<XOpeartionType>();
        allowXOpType.Add(XOpeartionType.MessageOnly);
        allowXOpType.Add(XOpeartionType.IncreaseRatio);
        allowXOpType.Add(XOpeartionType.ItemExchange);
        allowXOpType.Add(XOpeartionType.PurchaseBonus);
        allowXOpType.Add(XOpeartionType.ExtraMission);
        allowXOpType.Add(XOpeartionType.ExtraDailyBonus);
        allowXOpType.Add(XOpeartionType.CampaignItemDrops);
        allowXOpType.Add(XOpeartionType.ExtraGacha);
        allowXOpType.Add(XOpeartionType.Month);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    protected override void OnShow()
    {
        base.OnShow();
        setRightSide();
        if (sitemList.Count > 0)
        {
            xOperation = sitemList[0].data;
        }
        else
        {
            xOperation = null;
        }
        setLeftSide(xOperation);
        // Logs the screen view to Google Analytics with the player's dimension dictionary on each
        // opening.
        GoogleAnalyticsV4.instance.LogScreen("UI_XOperationPopUp", DataManager.Instance.GetDimensionDic());
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    public override UIWidgetConfig SaveConfig()
    {
        UIWidgetConfig config = base.SaveConfig();
        // Appended after whatever the base config holds, while OnLoadConfig reads paramList[0], so
        // this assumes the base config added no params before it.
        config.paramList.Add(this.xOperation);
        return config;
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        this.xOperation = (XOperationBase)config.paramList[0];
        // Restoring goes through setLeftSide, so the detail is rebuilt only when the saved
        // operation's key matches an entry in sitemList.
        setLeftSide(this.xOperation);
        base.OnLoadConfig(config);
    }

    public void setRightSide()
    {

    }

    public void setLeftSide()
    {
        if (xOperation != null)
        {
            setLeftSide(xOperation);
        }
    }

    public void setLeftSide(XOperationBase xOperation)
    {
        bool find = false;
        // The field is updated before any check, so even a null or unmatched operation becomes the
        // current one that SaveConfig stores.
        this.xOperation = xOperation;
        if (xOperation == null)
        {
            leftSideTitle.text = string.Empty;
            return;
        }

        // Entries are compared by key, not by reference, and every matching entry is marked
        // selected.
        foreach (var sitem in sitemList)
        {
            if (sitem.data.key == xOperation.key)
            {
                sitem.setSelected(true);
                find = true;
            }
            else
            {
                sitem.setSelected(false);
            }
        }

        // With no matching entry, the title and the old sub-panel are left as they were.
        if (find)
        {
            leftSideTitle.text = xOperation.strName;

            if (subPanelScript != null)
            {
                // Only one sub-panel is kept: the old one is destroyed and its reference cleared
                // before the new one is loaded.
                Destroy(subPanelScript.gameObject);
                subPanelScript = null;
            }

            System.Type panelName = getSubPanelType(xOperation);

            // The prefab name is the chosen type's ToString() text, so each sub-panel prefab must
            // be named to match it.
            var subGameObj = UI_PrefabLoader.Load(panelName.ToString(), leftSideRect.gameObject, GetType());
            subPanelScript = subGameObj.GetComponent<UI_XOperationSubPanelBase>();
            subPanelScript.setData(xOperation, onClick_Sub_Navigation);
            leftSideRect.content = subPanelScript.GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// Maps an operation type to a sub-panel class. MessageOnly, IncreaseRatio and
    /// CampaignItemDrops share the message panel, each other listed type has its own panel, any
    /// unlisted type gets the error panel, and null gets the empty panel.
    /// </summary>
    public System.Type getSubPanelType(XOperationBase data)
    {
        if (data == null)
        {
            return typeof(UI_XOperationSubPanel_Empty);
        }

        if (data.opeationType == XOpeartionType.MessageOnly
            || data.opeationType == XOpeartionType.IncreaseRatio
            || data.opeationType == XOpeartionType.CampaignItemDrops)
        {
            return typeof(UI_XOperationSubPanel_Message);
        }
        else if (data.opeationType == XOpeartionType.ItemExchange)
        {
            return typeof(UI_XOperationSubPanel_Exchange);
        }
        else if (data.opeationType == XOpeartionType.ExtraDailyBonus)
        {
            return typeof(UI_XOperationSubPanel_Daily);
        }
        else if (data.opeationType == XOpeartionType.ExtraMission)
        {
            return typeof(UI_XOperationSubPanel_Mission);
        }
        else if (data.opeationType == XOpeartionType.PurchaseBonus)
        {
            return typeof(UI_XOperationSubPanel_Payment);
        }
        else if (data.opeationType == XOpeartionType.ExtraGacha)
        {
            return typeof(UI_XOperationSubPanel_Gacha);
        }
        else if (data.opeationType == XOpeartionType.Month)
        {
            return typeof(UI_XOperationSubPanel_Month);
        }
        else
        {
            return typeof(UI_XOperationSubPanel_Error);
        }
    }

    public void onClick_SItem(UI_XOperation_SItem sitem)
    {
        setLeftSide(sitem.data);
    }

    public void onClick_Sub_Navigation(UI_XOperationSubPanelBase sub)
    {
        if (sub.data.clickAction == NavigationType.None)
        {
        }
        else if (sub.data.clickAction == NavigationType.XOperation)
        {
            try
            {
                // The param must parse as an integer operation id; for example, "abc" throws, and
                // the catch clears the detail title through setLeftSide(null).
                int opid = int.Parse(sub.data.clickActionParam);
                setLeftSide(XOperationBaseManager.Instance.GetDataByID(opid));
            }
            catch (System.Exception)
            {
                setLeftSide(null);
            }
        }
        else
        {
            // Any other action is passed to NavigationHelper, and the popup closes only when it
            // reports success.
            bool success = NavigationHelper.navigate(sub.data.clickAction, sub.data.clickActionParam);
            if (success)
            {
                this.Hide(false);
            }
        }
    }


    #region IBlackGroundOnClick implementation

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    #endregion
}

/*
 * Lists the bonus stages of the episode selected in UI_NewCampaignPanel, adding a
 * CampaignBonusItem under bonusGrid for each stage whose first clear-bonus item carries the
 * ItemHero attribute. The list is rebuilt whenever the widget config loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;


public class UI_CampaignStageBonusPanel : MultiUIPanelBase {
    

	private static UI_CampaignStageBonusPanel m_instance;
	/// <summary>
	/// Falls back to UI_MainUIManager.tryGetInstance when Awake has not run yet; OnDestroy clears
	/// the field so a destroyed panel is not returned.
	/// </summary>
	public static UI_CampaignStageBonusPanel Instance {
		get  
		{
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CampaignStageBonusPanel>();
			}
			return m_instance;
		}
	}

    public GameObject bonusGrid;
    /// <summary>
    /// Holds the items created by the last refresh, so the next refresh can reset them first.
    /// </summary>
    List<GameObject> ObjList = new List<GameObject>();

    void Awake() 
    {
        m_instance = this;
    }
 
    void OnDestroy() {
        m_instance = null;
    }

    public override void Initialize () {
        base.Initialize ();
	}

    protected override void OnShow () {
        base.OnShow ();
    }   

    protected override void OnHide () {
        base.OnHide ();
    }

    #region Save & Load Widget

    public override UIWidgetConfig CreateConfig()
    {
        UIWidgetConfig config = base.CreateConfig();

        return config;
    }
    
    public override UIWidgetConfig SaveConfig()
    {
        return CreateConfig();
    }

    protected override void OnLoadConfig(UIWidgetConfig config) {

        // Data is rebuilt before the base class finishes loading the config.
        refreshData();

        base.OnLoadConfig(config);
    }

    #endregion

    public void refreshData() {
        ListTool.resetList(ObjList);

        List<CampaignStageExcelEntity> BonuesStageList = Dorvimex.Game.Entity.CampaignStageExcelManager.Instance.getBonusStageData(UI_NewCampaignPanel.Instance.episodeId);

        for (int i = 0; i < BonuesStageList.Count; i++ ) {

            // Only the first clear-bonus item decides whether a stage is listed.
            if (BonuesStageList[i].clearBonusItems[0].excelData.itemAttributes.ContainsKey(AttributeType.ItemHero)) {
                GameObject BonusItem = UI_PrefabLoader.Load(PrefabName.campaignBonusItem, bonusGrid, this.GetType());
                BonusItem.GetComponent<CampaignBonusItem>().init(BonuesStageList[i]);

                ObjList.Add(BonusItem);
            }


        } 
    }

}

/*
 * Lists the chapters of one episode as clickable items and routes each click to a difficulty popup
 * or a chapter info popup. The episode id comes from a UIWidgetConfig: CreateConfig builds one,
 * OnLoadConfig reads parameter 0 into m_episodeId and refreshes, and SaveConfig writes it back so
 * the panel can be restored. RenewData sets the title and rebuilds the grid through setChilds.
 * Both listing and clicking run CheckCampaignChapterGOP against the current player data, so the
 * displayed items and the click result follow the player's current state.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class UI_SpecialChapterPanel : MultiUIPanelBase
{
    
    static UI_SpecialChapterPanel m_instance;

    #region public 元件參照
    public GameObject ChapterGrid;
    public Text txtTitle;
    #endregion
    
    static public UI_SpecialChapterPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SpecialChapterPanel>();
            }

            return m_instance;
        }
    }


    Dictionary<int, SpecialChapterPanel_SItem> m_indexToSItemDict;

    Dictionary<int, CampaignChapterExcelEntity> m_indexToChapterEntityDict;

    /// <summary>
    /// Stays empty until a config is loaded, so the chapter lookup uses an empty id before then.
    /// </summary>
    string m_episodeId = "";

    #region Override Function

    public override void Initialize()
    {

        this.m_indexToChapterEntityDict = new Dictionary<int, CampaignChapterExcelEntity>();
        this.m_indexToSItemDict = new Dictionary<int, SpecialChapterPanel_SItem>();

        base.Initialize();
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);

        // Parameter 0 must be a string, the same one CreateConfig and SaveConfig put in.
        var campaignType = config.GetParamter<string>(0);

        this.m_episodeId = campaignType;
        RenewData();
    }

    public UIWidgetConfig CreateConfig(string campaignType)
    {
        var config = new UIWidgetConfig(this);
        config.paramList.Add(campaignType);

        return config;
    }

    public override UIWidgetConfig SaveConfig()
    {
        var config = new UIWidgetConfig(this);
        config.paramList.Add(this.m_episodeId);

        return config;
    }

    public override void RenewData()
    {
        base.RenewData();

        // The title is set only for "WeekDay". For any other id, txtTitle keeps whatever text it
        // already had.
        if(m_episodeId == "WeekDay") {
            txtTitle.text = LevelConstraintExcelManager.Instance.GetDataByType(SubSystemType.CampaignWeekday).getName;
        }

        setChilds();
    }

    #endregion

    private void setChilds()
    {
        // Destroys the existing items before rebuilding, so repeated calls do not create
        // duplicates.
        MultiUIPanelBase.DestroyAllChildGameObject(this.ChapterGrid.gameObject);

        var chapterMap = CampaignChapterExcelManager.Instance.getChaptersInOneEpisode(this.m_episodeId);

        ///Add each chapter item
        foreach (KeyValuePair<int, CampaignChapterExcelEntity> c in chapterMap)
        {

            var gop1 = new CheckCampaignChapterGOP(c.Value.ID);
            gop1.execute(DataManager.Instance.GetPlayerData);
            // A chapter is listed only if its check succeeds or fails only for lack of quota. Any
            // other result hides the chapter completely.
            if (gop1.result.IsGeneralSuccsess() || 
                gop1.result == GameOPResultCode.ThisChapterHasNoQuotaToPlayable)
            {
                GameObject GO = UI_PrefabLoader.Load(PrefabName.SpecialChapterPanel_SItem, this.ChapterGrid, this.GetType());

                var sitem = GO.GetComponent<SpecialChapterPanel_SItem>();
                sitem.SetParameter(c.Value);
                sitem.onClickCallback = this.ChapterSItem_OnClick;

            }
        }
    }


    public void ChapterSItem_OnClick(SpecialChapterPanel_SItem chapterBtn)
    {
        var gop2 = new CheckCampaignChapterGOP(chapterBtn.chapter.ID);
        gop2.execute(DataManager.Instance.GetPlayerData);

        // Success and the no-quota result both open the difficulty popup. Every other result opens
        // the info popup.
        if (gop2.result.IsGeneralSuccsess())
        {
            UI_ChooseDifficultPopUp.Instance.Show(chapterBtn.chapter);
        }
        else if (gop2.result == GameOPResultCode.ThisChapterHasNoQuotaToPlayable)
        {
            UI_ChooseDifficultPopUp.Instance.Show(chapterBtn.chapter);
        }
        else
        {
            UI_SpecialChapterInfo_Popup.Instance.Show(chapterBtn.chapter);
        }

        // Compares the success state stored on the item's gop with the fresh check. For example,
        // if the item was built when the chapter succeeded and gop2 now fails, the grid is
        // rebuilt, and this also destroys chapterBtn's object.
        if (chapterBtn.gop.result.IsGeneralSuccsess() != gop2.result.IsGeneralSuccsess())
        {
            setChilds();
        }
    }

    #region MonoBehaviour
    /// <summary>
    /// Registers this instance. The Instance getter uses the manager lookup only while this is
    /// null.
    /// </summary>
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
    #endregion
}

/*
 * Scroll item for picking a campaign stage. Assigning stage loads its icon and name, then runs a
 * campaign-stage check against the player's data. The check's result decides the lock display and
 * what a click does. Clicks with a successful check go to onClickCallback; any other result is
 * shown as a 1.5-second alert.
 */
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChooseDifficultStage_SItem : ScrollViewSingleItem
{
    public Image Picture;
    public Text Name;
    public GameObject lockMask;
    public Text lockLevel;
    
    public Action<ChooseDifficultStage_SItem> onClickCallback;

    private CampaignStageExcelEntity m_stage;
    private CheckCampaignStageGOP gop;

    public Color DisableColor = Color.grey;
    public Color EnableColor = Color.white;


    public CampaignStageExcelEntity stage
    {
        get { return m_stage; }
        set { SetParameter(value); }
    }

    public void SetParameter(CampaignStageExcelEntity _stage)
    {
        m_stage = _stage;

        Sprite pic = ImageLoader.LoadOtherPic(m_stage.icon);
        SetParameter(pic, stage.getName);

        //94 - filter out certain kind of stages
        gop = new CheckCampaignStageGOP(m_stage.ID,
                                        false, 
                                        false, 
                                        false);
        // The result is kept in gop and reused by shouldShowAndClickable and OnButtonClick.
        gop.execute(DataManager.Instance.GetPlayerData);

        if (shouldShowAndClickable())
        {
            ChangePictureColor(EnableColor);
            lockMask.SetActive(false);
        }
        else
        {
            ChangePictureColor(DisableColor);
            lockMask.SetActive(true);
            // The lock mask shows the stage's required level.
            lockLevel.text = stage.requireLevel.ToString();
        }
        


    }

    private void SetParameter(Sprite _picture, string _name)
    {
        if (Picture != null)
        {
            Picture.sprite = _picture;
        }

        if (Name != null)
        {
            Name.text = _name;
        }
    }

    public void ChangePictureColor(Color color)
    {
        Picture.color = color;
    }

    public void OnButtonClick()
    {
        // A click before any stage was assigned is reported as invalid input.
        if (gop == null)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.InvalidInput, 1.5f);

            return;
        }

        // A stage shown as enabled only because of ThisChapterHasNoQuotaToPlayable still reaches
        // the else branch, so clicking it shows that result instead of calling back.
        if (gop.result.IsGeneralSuccsess())
        {
            if (onClickCallback != null)
                onClickCallback(this);
        }
        else
        {
            TextAlertSystem.Instance.Show(gop.result, 1.5f);
        }
    }

    /// <summary>
    /// True on general success or on the no-quota result; any other failure locks the item.
    /// </summary>
    public bool shouldShowAndClickable() //94 - filter out certain kind of stages
    {
        if (gop.result.IsGeneralSuccsess())
            return true;

        //is extra, just need to check player level and prior prereq
        //is normal, need to satisfiy both plus enough quota
        if (gop.result == GameOPResultCode.ThisChapterHasNoQuotaToPlayable)
            return true;

        return false;
    }

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}

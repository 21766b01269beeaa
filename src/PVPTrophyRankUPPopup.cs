/*
 * Shows the rank-up trophy popup for one arena rank. show stores the rank, loads its back picture
 * into two images and its front picture into the level image, then opens the panel. endOfAnimation
 * returns the stored rank to UI_PVPResultWinPopup and closes the panel.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class PVPTrophyRankUPPopup : MultiUIPopUpPanel
{
    private static PVPTrophyRankUPPopup m_instance;

    private ArenaRankExcelEntity current;

    public Image imgTrophyPic;
    public Image imgTrophyPic2;
    public Image imgTrophyLevel;

    /// <summary>
    /// 取得此 instance
    /// </summary>
    public static PVPTrophyRankUPPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                // When Awake has not run yet, the panel instance is looked up through
                // UI_MainUIManager.
                m_instance = UI_MainUIManager.Instance.tryGetInstance<PVPTrophyRankUPPopup>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void show(ArenaRankExcelEntity rankExcel)
    {
        current = rankExcel;

        imgTrophyPic.sprite = ImageLoader.LoadOtherPic(rankExcel.picBack);
        imgTrophyPic2.sprite = ImageLoader.LoadOtherPic(rankExcel.picBack);
        imgTrophyLevel.sprite = ImageLoader.LoadOtherPic(rankExcel.picFront);

        this.Show(true);
    }

    public void endOfAnimation()
    {
        // The stored rank goes back to the result popup before this panel hides, so the rank
        // effect there can continue.
        UI_PVPResultWinPopup.Instance.endOfRankEffectAnimation(current);
        this.Hide(false);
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

/*
 * Shows where a hero's soul gems come from. Show stores the hero's static data. Showing scrolls
 * the list to its start, then fills in the name, portrait, frame, attribute icon, and the soul gem
 * count with its progress bar. It then rebuilds the source grid from the soul gem item's data.
 * Portrait, frame and prices come from a temporary hero built from the static data, so heroes the
 * player lacks are drawn the same way. Hiding stops the scroll view's motion.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class UI_HeroGetFromPopUp :
    MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_HeroGetFromPopUp m_instance;
    private HeroExcelEntity m_heroData;

    //============================================================

    public Text HeroName;
    public Image HeroPicture;
    public Image HeroFrame;
    public Text SoulChipCurrentAmount;
    public ScrollRect GetFromScrollView;
    public GridLayoutGroup grid;
    public Image imgHeroSoulgemBar;
    public Image imgHeroType;
    //============================================================


    //============================================================

    public static UI_HeroGetFromPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroGetFromPopUp>();
            }
            return m_instance;
        }
    }

    public override void Initialize()
    {
        base.Initialize();

    }

    public void Show(HeroExcelEntity heroData)
    {
        m_heroData = heroData;
        Show(true);
    }

    override protected void OnShow()
    {
        base.OnShow();
        resetGrid();

        RenewData();
    }

    private void resetGrid()
    {
        if (GetFromScrollView == null)
            return;

        if (GetFromScrollView.content != null)
        {
            // Zeroes the content's anchored position, so the list opens at its start.
            GetFromScrollView.content.anchoredPosition3D = Vector3.zero;
        }
    }

    public override void RenewData()
    {
        base.RenewData();
        renewHeroData();
    }

    override protected void OnHide()
    {
        base.OnHide();
        if (GetFromScrollView != null)
            MultiUIPanelBase.StopScrollView(GetFromScrollView);
    }

    //============================================================

    /* renew */

    private void renewHeroData()
    {
        if (m_heroData == null)
        {
            return;
        }

        PlayerData playerData = DataManager.Instance.GetPlayerData;

        // Temporary hero built from the static row; it supplies icon, frame, type and prices
        // whether or not the player owns the hero.
        HeroDBEntity fakeHeroDB = UI_Utility.CreateFakeHeroFromExcel(m_heroData);

        string Name = m_heroData.getName;
        Sprite HeroPicture;
        Sprite HeroFrame;
        string HeroIcon = fakeHeroDB.rankEntity.heroIcon;
        string FrameIcon = fakeHeroDB.rankDataEntity.framePic;

        ImageLoader.LoadHeroIconAndFrame(HeroIcon, FrameIcon, out HeroPicture, out HeroFrame);

        int soulGemAmount = playerData.getItemQuantity(m_heroData.soulGemItemId);

        HeroName.text = Name;
        this.HeroPicture.sprite = HeroPicture;
        this.HeroFrame.sprite = HeroFrame;
        imgHeroType.sprite = ImageLoader.LoadHeroAttributeIcon(fakeHeroDB.heroExcelEntity.heroType);

        SoulChipCurrentAmount.text = soulGemAmount.ToString();

        // Owned heroes show progress toward their next star; heroes the player lacks show progress
        // toward summoning.
        if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(m_heroData.id))
        {
            HeroDBEntity theHero = DataManager.Instance.GetPlayerData.heroDictionary[m_heroData.id];
            // At max star only the count is shown, and the bar is full.
            if (theHero.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO)
            {
                imgHeroSoulgemBar.fillAmount = 1f;
            }
            else
            {
                SoulChipCurrentAmount.text += "/" + theHero.starPriceEntity.addStarPrice;
                // Float division, clamped to 0..1: 5 gems against a price of 20 gives 0.25, and 30
                // against 20 gives 1.5, shown as a full bar.
                imgHeroSoulgemBar.fillAmount = Mathf.Clamp01((float)soulGemAmount / (float)theHero.starPriceEntity.addStarPrice);
            }
        }
        else
        {
            // The label's denominator is summonPrice, while the bar divides by the first-summon
            // amount that the temporary hero returns.
            int maxSummonSoulGemAmount = fakeHeroDB.getHeroFirstSummonSoulGemAmount();
            SoulChipCurrentAmount.text += "/" + fakeHeroDB.starPriceEntity.summonPrice;
            imgHeroSoulgemBar.fillAmount = Mathf.Clamp01((float)soulGemAmount / (float)maxSummonSoulGemAmount);
        }


        setStageList();
    }

    //各關卡及各PVP相關的裝備涯子圖示
    private void setStageList()
    {
        // Clears earlier entries first, so reopening for another hero does not stack sources.
        DestroyAllChildGameObject(grid.gameObject);

        ItemExcelEntity data = Dorvimex.Core.Data.DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(m_heroData.soulGemItemId);
        // If the soul gem has no item row, the grid stays empty.
        if (data == null) { return; }
        Utility.fillItemComeFromData(data, grid.gameObject, onClick_MaterialStage);
    }

    public void BlackBackground_OnClick()
    {
        this.Hide();
    }

    //============================================================

    public void BackButton_OnClick()
    {
        this.Hide();
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    private void onClick_MaterialStage(EquipMaterialGetFromItem obj)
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

/*
 * Shows one guild dungeon reward tier: a title built from the tier's starting wave, a done marker
 * and background style for whether the reward was claimed, and one RewardItem prefab per bonus
 * item in the grid. The two Init overloads do the same work for personal and guild bonus records.
 * ChangeBackground switches the three background visuals between normal and claimed.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using UnityEngine.UI;

public class Guild_DungeonReward_SItem : ScrollViewSingleItem
{
    //Panel state
    public enum BG_Type
    {
        Normal = 0,
        GetReward
    }


    // UI components
    public Sprite gotRewardSprite;
    public Sprite normalRewardSprite;

    public Sprite normalRewardBackgroundSprite;
    public Sprite gotRewardBackgroundSprite;

    public Image Background;

    public Image TitleBackgroundFinish;
    public Image RewardBackgroundFinish;

    public Text Title;
    public GameObject DoneText;

    //reward container
    public GameObject RewardGrid;
    public Text rewardTitle;

    public void Init(GDPersonBonusExcelEntity bonus, bool isGotReward)
    {
		// Old reward children are destroyed first, so calling Init again replaces the rewards
		// instead of adding to them.
		MultiUIPanelBase.DestroyAllChildGameObject(RewardGrid);

		Title.text = PanelContentExcelManager.GetContentText("Guild_DungeonRewardItemTitle");
		// The localized title is used as a format string, so a tier whose range starts at wave 5
		// shows 5 wherever the text has {0}.
		Title.text = string.Format(Title.text, bonus.waveRange.Start);

		if (isGotReward)
        {
            DoneText.SetActive(true);
            ChangeBackground(BG_Type.GetReward);
        }
        else
        {
            DoneText.SetActive(false);
            ChangeBackground(BG_Type.Normal);
        }

        foreach (var item in bonus.bonusItems)
        {
            ///Grid system use grid fix unit
            GameObject itemObj = UI_PrefabLoader.Load(PrefabName.RewardItem, RewardGrid, this.GetType());
            RewardItem rewardItem = itemObj.GetComponent<RewardItem>();
            rewardItem.SetParameter(item);
        }
    }


	public void Init(GDBonusExcelEntity bonus, bool isGotReward)
	{
		// Same steps as the personal overload, applied to the guild bonus record.
		MultiUIPanelBase.DestroyAllChildGameObject(RewardGrid);

		Title.text = PanelContentExcelManager.GetContentText("Guild_DungeonRewardItemTitle");
		Title.text = string.Format(Title.text, bonus.waveRange.Start);

		if(isGotReward)
        {
            DoneText.SetActive(true);
            ChangeBackground(BG_Type.GetReward);
        }
        else
        {
            DoneText.SetActive(false);
            ChangeBackground(BG_Type.Normal);
        }

        foreach (var item in bonus.bonusItems)
        {
            ///Grid system use grid fix unit
            GameObject itemObj = UI_PrefabLoader.Load(PrefabName.RewardItem, RewardGrid, this.GetType());
            RewardItem rewardItem = itemObj.GetComponent<RewardItem>();
            rewardItem.SetParameter(item);
        }
	}

    /// <summary>
    /// Normal hides the finished title background, and GetReward shows it; each case also swaps the
    /// main and reward backgrounds. Any other value changes nothing.
    /// </summary>
    public void ChangeBackground(BG_Type type)
    {
        switch (type)
        {
            case BG_Type.Normal:
                this.Background.sprite = normalRewardSprite;
                this.TitleBackgroundFinish.gameObject.SetActive(false);
                this.RewardBackgroundFinish.sprite = normalRewardBackgroundSprite;
                break;

            case BG_Type.GetReward:
                this.Background.sprite = gotRewardSprite;
                this.TitleBackgroundFinish.gameObject.SetActive(true);
                this.RewardBackgroundFinish.sprite = gotRewardBackgroundSprite;
                break;
        }
    }

}

/*
 * Pop-up that shows one daily bonus entry: its required VIP badge, an explanation and the reward
 * items. Show fills everything from the bonus data and then opens the panel, and a background
 * click closes it. The static Instance is set in Awake and cleared in OnDestroy; otherwise it is
 * fetched from the main UI manager on first use.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class UI_DailyConfirmOnlyPopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public GameObject vipTagLabel;

	public Image vipLevel;

	public Text title;

	public Text reachVipExplain;

	public Text getVipBonusTitle;

	public GameObject itemArea;

	private static UI_DailyConfirmOnlyPopUpPanel m_instance;

	public static UI_DailyConfirmOnlyPopUpPanel Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_DailyConfirmOnlyPopUpPanel>();
			}
			return m_instance;
		}
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public void Show(DailyBonusExcelEntity data)
	{
		// The sprite name pads the required level to two digits, so level 5 loads "V05_S".
		vipLevel.sprite = ImageLoader.LoadOtherPic("V" + data.requestVIPLevel.ToString("00") + "_S");
		string contentText = PanelContentExcelManager.GetContentText("DailyConfirm_Explain");
		reachVipExplain.text = UI_Utility.ReplaceStringWithResourceContent(contentText, data.requestVIPLevel.ToString());
		getVipBonusTitle.gameObject.SetActive(true);
		getVipBonusTitle.gameObject.transform.parent.gameObject.SetActive(false);
		reachVipExplain.gameObject.SetActive(true);
		MultiUIPanelBase.DestroyAllChildGameObject(itemArea);
		setItem(data.normalItem, 0);
		// The VIP reward is added as the second item only when the player meets a nonzero required
		// level. The bonus title's parent is then shown and the explanation hidden.
		if (DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.level >= data.requestVIPLevel && data.requestVIPLevel != 0)
		{
			setItem(data.vipItem, 1);
			getVipBonusTitle.gameObject.transform.parent.gameObject.SetActive(true);
			reachVipExplain.gameObject.SetActive(false);
		}
		// A required level of 0 hides the title, the explanation and the VIP tag.
		if (data.requestVIPLevel == 0)
		{
			getVipBonusTitle.gameObject.SetActive(false);
			reachVipExplain.gameObject.SetActive(false);
			vipTagLabel.SetActive(false);
		}
		Show(true);
	}

	public void setItem(ItemDBEntity data, int counter)
	{
		// Each call adds one Reward_SItem under itemArea, and counter becomes its index.
		GameObject gameObject = UI_PrefabLoader.Load(PrefabName.Reward_SItem, itemArea, GetType());
		if (gameObject != null)
		{
			Reward_SItem component = gameObject.GetComponent<Reward_SItem>();
			component.InitializeSItem(counter, onClickItem);
			component.SetParameter(data);
		}
	}

	protected override void OnShow()
	{
		base.OnShow();
		RenewData();
	}

	public override void RenewData()
	{
	}

	public void BlackBackground_OnClick()
	{
		Hide(true);
	}

	public void onClickItem(int index, GameObject item)
	{
	}

	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}

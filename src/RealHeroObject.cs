/*
 * Shows one hero as a slot: portrait, frame, level, stars, element, selection mark, awaken bar and
 * summit team tag. displayTypes lists which of these parts the slot uses, and refresh draws only
 * those. setData stores the hero and redraws. Selection and summit team index can also be set on
 * their own, and a click passes the slot to the registered callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using System;

public class RealHeroObject : MonoBehaviour {

	HeroDBEntity _hero;

	public bool isSelect;
	Action<RealHeroObject> callback;

	public Image HeroPic;
	public Image Frame;
	public Text Level;
	public Image Star;
	public Image elementType;
	public Image mask;
	public Image awakenSign;
	public int summitTeamIndex;	// 巅峰选将时候用的数据
	public Image imgSummitPic;	// for pvp room, 巅峰小队的图像，带颜色
	public Text txtSummitIndex;	// for pvp room, "X队"

	public GameObject normalSelectionMark;	// 用来显示是否选中的图示

	/// <summary>
	/// Horizontal shift that the last refresh applied to awakenSign, kept so the next refresh can
	/// move it back before placing it again.
	/// </summary>
	float offset = 0;

	/// <summary>
	/// Each drawing step in refresh and in the selection and summit setters runs only when its type
	/// is in this list.
	/// </summary>
	public List<RealHeroObjectDisplayType> displayTypes = new List<RealHeroObjectDisplayType>();	// 需要显示的数据
	/// <summary>
	/// Tint for each summit team, indexed by team number minus one, so team 1 uses entry 0.
	/// </summary>
	public List<Color> colorSummitPics = new List<Color>();
	/// <summary>
	/// 测试创建道具
	/// </summary>
	public static RealHeroObject replaceByPrefab(RealHeroObject itemObj)
	{
		if (itemObj == null)
			return null;
		return null;
	}

	/// <summary>
	/// 获取道具数据
	/// </summary>
	public HeroDBEntity hero
	{
		get
		{
			return _hero;
		}
	}

	/// <summary>
	/// 设置道具数据模型
	/// </summary>
	public void setData(HeroDBEntity hero)
	{
		// Redraws at once. A null hero leaves the old visuals, because refresh skips a null hero.
		_hero = hero;
		refresh();
	}

	public void setCallback(Action<RealHeroObject> callback)
	{
		this.callback = callback;
	}

	public void setSelection(bool isSelect)
	{
		// The flag is stored even when the mark isn't shown, so a later refresh still uses it.
		this.isSelect = isSelect;
		if (displayTypes.Contains(RealHeroObjectDisplayType.NormalSelection)) {
			normalSelectionMark.SetActive(isSelect);
		}
	}

	public void setSummitTeamIndex(int teamIndex)
	{
		summitTeamIndex = teamIndex;
		if (displayTypes.Contains(RealHeroObjectDisplayType.SummitTeamSelection)) {
			bool isShowSummitTeam = false;
			int startIndex = 1;
			// A team of 0 or below means no team, and the mask and team image are hidden. Example:
			// team 2 takes colorSummitPics[1] and puts 2 into the Summit_X_Team text.
			if (teamIndex > 0) {
				// 巅峰选将“新手队-蓝”显示蒙版，“攻击队-红”显示蒙版
				isShowSummitTeam = true;
				imgSummitPic.color = colorSummitPics[teamIndex - startIndex];
				string txtTemplate = PanelContentExcelManager.GetContentText("Summit_X_Team");
				txtSummitIndex.text = string.Format(txtTemplate, summitTeamIndex.ToString());
			}
			mask.gameObject.SetActive(isShowSummitTeam);
			imgSummitPic.gameObject.SetActive(isShowSummitTeam);
		}
	}

	/// <summary>
	/// 根据数据更新UI
	/// </summary>
	public void refresh()
	{
		// Does nothing unless both the hero and its Excel entity exist, so a hero without table
		// data leaves the slot unchanged.
		if (hero != null) {
			if (hero.heroExcelEntity != null) {
				if (displayTypes.Contains(RealHeroObjectDisplayType.HeroPic)) {
					HeroPic.sprite = ImageLoader.LoadHeroIcon(hero.rankEntity.heroIcon);
				}
				if (displayTypes.Contains(RealHeroObjectDisplayType.HeroFrame)) {
					Frame.sprite = ImageLoader.LoadHeroFrame(hero.rankDataEntity.framePic);
				}
				if (displayTypes.Contains(RealHeroObjectDisplayType.Level)) {
					int lv = hero.levelData.level;
					// Levels below 10 get an extra space so that one-digit and two-digit levels
					// line up.
					if (Convert.ToInt32(lv) < 10) {
						Level.text = "Lv.  " + lv;
					} else {
						Level.text = "Lv. " + lv;
					}
				}
				if (displayTypes.Contains(RealHeroObjectDisplayType.Star)) {
					Star.sprite = ImageLoader.LoadHeroStar(hero.star, false);
				}
				if (displayTypes.Contains(RealHeroObjectDisplayType.ElementType)) {
					elementType.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.elementType);
				}
				if (displayTypes.Contains(RealHeroObjectDisplayType.NormalSelection)) {
					normalSelectionMark.SetActive(isSelect);
				}
				if (displayTypes.Contains(RealHeroObjectDisplayType.AwakenSign)) {
					// The bar is filled to awakenTier thirds and shifted right from its resting x
					// by 16 - 8*(tier-1). Example: tier 1 fills one third, shifts by 16 and stores
					// offset -16, so the next refresh first moves it back 16 before the new shift.
					// Tier 3 shifts by 0.
					if (awakenSign != null)
					{
						//向左偏移 回到初始位置
						awakenSign.gameObject.transform.localPosition 
							= new Vector3(awakenSign.gameObject.transform.localPosition.x + offset, awakenSign.gameObject.transform.localPosition.y, awakenSign.gameObject.transform.localPosition.z);
						float x = awakenSign.gameObject.transform.localPosition.x;

						//设置进度条长度
						awakenSign.fillAmount = hero.awakenTier / 3f;
						//更新位置
						awakenSign.gameObject.transform.localPosition 
							= new Vector3(x + 16 - 8 * (hero.awakenTier - 1), awakenSign.gameObject.transform.localPosition.y, awakenSign.gameObject.transform.localPosition.z);

						//计算偏移量
						offset = 8 * (hero.awakenTier - 1) - 16;
					}
				} else {
					// Without AwakenSign in displayTypes, the sign object is hidden.
					if (awakenSign != null)
						awakenSign.gameObject.SetActive(false);
				}
				// Applies the stored team index again so the team tag is redrawn along with the
				// new hero.
				setSummitTeamIndex(summitTeamIndex);
			}
		}
	}

	/// <summary>
	/// Sends this slot to the callback set by setCallback. With no callback, the click is ignored.
	/// </summary>
	public void onClick() {
		if (callback != null) {
			callback.Invoke(this);
		}
	}
}

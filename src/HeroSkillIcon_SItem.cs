/*
 * Scroll-list item that shows one skill icon. A null image or a null sprite leaves the icon
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroSkillIcon_SItem : ScrollViewSingleItem
{

	public Image Icon;

    public void SetParameter(Sprite _icon)
    {
		if (Icon != null && _icon != null)
		{
			Icon.sprite = _icon;
		}
    }

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}
}

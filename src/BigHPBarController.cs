/*
 * Draws a boss HP bar split into fullCount stacked segments. SetBarValue turns a 0–1 total into a
 * segment count and a fill for the top segment. It then tints the bar, the count text and the bar
 * beneath from barColorList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BigHPBarController : HPBarControl {

    public Text nowCountText;
    public Text fullCountText;
    public Image nextBar;
    public List<Color> barColorList;
    private int fullCount = 1;

    [SerializeField] Text bossNameText;
    [SerializeField] Text hpText;

	// Use this for initialization
	void Start () {
        oldBarValue = 0f;
    }


    public void SetFullCount(int fullCount)
    {
        this.fullCount = fullCount;
        fullCountText.text = fullCount.ToString();
    }

    public void SetBossName(string name)
    {
        if(bossNameText != null)
            bossNameText.text = name;
    }

    public void SetHPText(string text){
        if(hpText != null)
            hpText.text = text;
    }

    public override float SetBarValue(float barValue)
    {
        if (barValue > 1f || barValue < 0f)
        {
            barValue = Mathf.Clamp(barValue, 0, 1f);
        }

        // With fullCount 3 and barValue 0.5, tempCount is ceil(1.5) = 2 and the fill is 1.5 - 2 +
        // 1 = 0.5. At 0 the added 1 is dropped, so the fill is 0 rather than 1.
        int tempCount = Mathf.CeilToInt(barValue * fullCount);
        float nowBarValue = barValue * fullCount - tempCount + ((barValue != 0f) ? 1f : 0f);
        nowCountText.text = tempCount.ToString();
        base.SetBarValue(nowBarValue);
        // Adding Count before the modulo keeps the index non-negative when tempCount is 0 or 1,
        // and colours repeat when segments outnumber colours.
        int nowColorIndex = (tempCount - 1 + barColorList.Count) % barColorList.Count;
        int nextColorIndex = (tempCount - 2 + barColorList.Count) % barColorList.Count;

        this.m_bar.color = barColorList[nowColorIndex];
        nowCountText.color = barColorList[nowColorIndex];
        nextBar.color = barColorList[nextColorIndex];
        nextBar.color = new Color(nextBar.color.r, nextBar.color.g, nextBar.color.b, 0.7f);
        if (tempCount > 1)
            nextBar.fillAmount = 1f;
        else
            nextBar.fillAmount = 0f;
        return barValue;
    }
}

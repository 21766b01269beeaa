/*
 * Shows a tab with one of two background sprites chosen by Switch, and sets its label only when
 * mText is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GuildPanelTabs : MonoBehaviour {
    public Sprite normalBG;
    public Sprite greyBG;
    public Text mText;
    public Image mBg;

    public void Switch(bool isGrey)
    {
        mBg.sprite = isGrey ? greyBG : normalBG;
    }

    public void SetText(string text)
    {
        if (mText != null) mText.text = text;
    }
}

/*
 * Fills one mercenary row with a hero icon and frame, the income amount and the time that has
 * passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MercenaryList:MonoBehaviour{
    public Image icon;
    public Image frame;
    public Text income;
    public Text time;

    public void init(string pic, string frameName, int money, TimeSpan lastedTime) {
        Sprite iconSprite = null;
        Sprite frameSprite = null;
        ImageLoader.LoadHeroIconAndFrame(pic, frameName, out iconSprite, out frameSprite);
        this.icon.sprite = iconSprite;
        this.frame.sprite = frameSprite;
        this.income.text = money.ToString();
        // TimeSpan's default format prints ninety minutes as 01:30:00.
        this.time.text = lastedTime.ToString();
    }
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}

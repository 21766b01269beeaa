/*
 * Shows a hero's icon and frame sprites, which one ImageLoader call loads by name.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class RankHero : MonoBehaviour
{
    public Image icon;
    public Image frame;

    public void init(string heroPicName, string heroFrameName)
    {
        Sprite heroIcon = null, heroFrame = null;
        ImageLoader.LoadHeroIconAndFrame(heroPicName, heroFrameName, out heroIcon, out heroFrame);

        icon.sprite = heroIcon;
        frame.sprite = heroFrame;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}

/*
 * Shows one row for a hero: the player's nickname, the hero's level, and its icon and frame. init
 * is the only code that fills the UI fields, since Start and Update are empty.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class AllMercenaryDetail : MonoBehaviour 
{
    public Text name;
    public Text level;

    public Image icon;
    public Image frame;

    public void init(PlayerPartialData player, HeroDBEntity hero)
    {
        this.name.text = player.nickName;
        this.level.text = hero.levelData.level.ToString();

        Sprite icon;
        Sprite frame;
        string heroIcon = hero.rankEntity.heroIcon;
        string framePic = hero.rankDataEntity.framePic;
        // One loader call returns both sprites through out parameters. It is keyed by the hero's
        // rank icon name and the rank-data frame name.
        ImageLoader.LoadHeroIconAndFrame(heroIcon, framePic, out icon, out frame);

        this.icon.sprite = icon;
        this.frame.sprite = frame;
    }

    void Start()
    {

    }

    void Update()
    {
    }
}

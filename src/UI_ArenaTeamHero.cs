/*
 * Displays one hero of an arena team. Setting heroData loads its icon and frame sprites in a
 * single call and shows its level, while setting null clears both images and the level text.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_ArenaTeamHero : MonoBehaviour {

    public Image imgHeroIcon;
    public Image imgHeroFrame;
    public Text txtHeroLevel;

    private HeroDBEntity _heroData;

    public HeroDBEntity heroData {
        get {
            return _heroData;
        }
        set {
            _heroData = value;
            if( _heroData == null ) {
                imgHeroIcon.sprite = null;
                imgHeroFrame.sprite = null;
                txtHeroLevel.text = string.Empty;
            } else {
                Sprite iconSprite, frameSprite;
                // The icon name comes from the hero's rank entry and the frame name from its rank
                // data entry.
                ImageLoader.LoadHeroIconAndFrame( _heroData.rankEntity.heroIcon, _heroData.rankDataEntity.framePic, out iconSprite, out frameSprite );
                imgHeroIcon.sprite = iconSprite;
                imgHeroFrame.sprite = frameSprite;
                txtHeroLevel.text = _heroData.levelData.level.ToString();
            }
        }
    }

}

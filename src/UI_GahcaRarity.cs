using UnityEngine;

/// <summary>
/// Animation event receiver that starts the gem phase once the rarity animation ends.
/// </summary>
public class UI_GahcaRarity : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void triggerEvent() {
        UI_GachaShowHeroPopUp.Instance.showStarsAndGems();
    }
}

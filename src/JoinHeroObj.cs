using Dorvimex.Game.Entity;
using UnityEngine;

/// <summary>
/// Receives an animation event and forwards it to the hero join pop-up.
/// </summary>
public class JoinHeroObj : MonoBehaviour
{
    public void ShowVictoryPose()
    {
        UI_NewHeroJoinPopUp.Instance.ShowVictoryPose();
    }
}

/*
 * Writes a given description string into an assigned Text, and does nothing when no Text is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;


public class HeroSkill_ToolTipContent : MonoBehaviour
{
    public Text Description;

    public void SetParameter(string _description)
    {
        if (Description != null)
        {
            Description.text = _description;
        }
    }


}

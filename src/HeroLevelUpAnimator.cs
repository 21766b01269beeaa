/*
 * On Start, refreshes every LocalizationText under this object, inactive ones included, then fires
 * the Animator's "Start" trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class HeroLevelUpAnimator : MonoBehaviour
{
    void Start()
    {
		LocalizationText[] texts = this.gameObject.GetComponentsInChildren<LocalizationText>(true);
		foreach(LocalizationText text in texts)
		{
			if(text != null)
			{
				text.replaceText();
			}
		}

        Animator animator = this.GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetTrigger("Start");
        }
    }
}

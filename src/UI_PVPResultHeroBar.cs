/*
 * Animates a bar and its number from zero up to a target over a set time. startAnimation stores
 * the targets and starts realAnimation, and setToInit resets both to zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_PVPResultHeroBar : MonoBehaviour {

    public Image imgBar;
    public Text txtNumbers;

    private long targetAmount;
    private float targetRatio;

    private float timer;
    private float totalTime;

    public UI_PVPResultHeroBar() {
    }

    public void setToInit()
    {
        imgBar.fillAmount = 0;
        txtNumbers.text = "0";
    }

    public void startAnimation(long amount, float fillRatio, float playingTime)
    {
        targetAmount = amount;
        targetRatio = fillRatio;
        timer = 0;
        totalTime = playingTime;

        StartCoroutine(realAnimation());
    }

    IEnumerator realAnimation()
    {
        int currentAmount = 0;
        float currentRatio = 0;

        while (timer <= totalTime)
        {
            // Both values grow linearly with the timer. Example: amount 1000, ratio 0.8 and 2
            // seconds show 250 and a fill of 0.2 at 0.5 seconds. After the loop, both snap to the
            // exact targets.
            float amount = (float)targetAmount * timer / totalTime;
            txtNumbers.text = amount.ToString("0");

            float ratio   = (float)targetRatio * timer / totalTime;
            imgBar.fillAmount = ratio;

            timer += Time.deltaTime;
            yield return null;
        }

        txtNumbers.text = targetAmount.ToString("0");
        imgBar.fillAmount = targetRatio;
    }
}

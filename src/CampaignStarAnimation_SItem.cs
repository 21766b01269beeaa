/*
 * Flies a star along a curve from its current position to a target and then destroys it;
 * startAnimation stores the chapter and starts the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class CampaignStarAnimation_SItem : MonoBehaviour
{
	public Animator animator;
	public float flyingTime;
    public Vector3 originPosition { get; set; }

    float curTime = 0;

    NewCampaignChapter chapterParent;

    public Image shineImage;

    float randomRange = 1;

    public void startAnimation(Vector3 finalPos, NewCampaignChapter chapter)
    {
        chapterParent = chapter;
        StartCoroutine(fly(finalPos));
    }

    IEnumerator fly(Vector3 finalPos)
    {
        curTime = 0;
        this.shineImage.gameObject.SetActive(false);
        originPosition = this.transform.position;
        this.transform.position = originPosition;

        // One random factor between 0.2 and 1.6 scales both middle control points, so each star
        // bends differently.
        randomRange = UnityEngine.Random.Range(0.2f, 1.6f);
        OSkillBezierData bezier = new OSkillBezierData(originPosition , originPosition * randomRange , finalPos * randomRange, finalPos);

        while(curTime < flyingTime)
        {
            curTime += Time.deltaTime;
            // Time is clamped to 1, so the last step samples the curve's end. A flyingTime of 0 or
            // less skips the loop and destroys the star at once.
            float normalizeTime = Mathf.Clamp01(curTime / flyingTime);
            Vector3 v3 = bezier.GetPointAtTime(normalizeTime);
            this.transform.position = v3;
            yield return null;
        }
        GameObject.Destroy(this.gameObject);
    }
}

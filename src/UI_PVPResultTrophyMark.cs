/*
 * Shows an arena rank emblem that can play a rank-up animation. setData draws the current rank and
 * setNextData queues the next one. playAnimation fires the RankUp trigger, middleOfAnimation swaps
 * in the queued rank, and endOfAnimation reports the rank to UI_PVPResultWinPopup.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_PVPResultTrophyMark : MonoBehaviour {

    public Image imgTrophyBack;
    public Image imgTrophyLevel;
    public Animator animator;
    private ArenaRankExcelEntity current;
    private ArenaRankExcelEntity next;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        
    }

    public void setData(ArenaRankExcelEntity rankExcel)
    {
        current = rankExcel;
        imgTrophyBack.sprite = ImageLoader.LoadOtherPic(rankExcel.picBack);
        imgTrophyLevel.sprite = ImageLoader.LoadOtherPic(rankExcel.picFront);
    }

    public void setNextData(ArenaRankExcelEntity rankExcel)
    {
        next = rankExcel;
    }
    public void playAnimation()
    {
        animator.SetTrigger("RankUp");
    }

    public void middleOfAnimation()
    {
        // With no queued rank the emblem stays as it is. The queue is emptied after a swap, so a
        // second call changes nothing.
        if (next != null)
        {
            imgTrophyBack.sprite = ImageLoader.LoadOtherPic(next.picBack);
            imgTrophyLevel.sprite = ImageLoader.LoadOtherPic(next.picFront);
            current = next;
        }
        next = null;
    }

    public void endOfAnimation()
    {
        // Reports the rank after any swap from middleOfAnimation.
        UI_PVPResultWinPopup.Instance.endOfBarRankAnimation(current);
    }
}

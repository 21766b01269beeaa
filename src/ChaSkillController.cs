/*
 * Shows one character-skill popup with an optional portrait and text, and asks IngameUIController
 * to remove it when the Animator's EndStateBehavior reports the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChaSkillController : MonoBehaviour
{
    public Image charImage;
    public Text skillText;
    public Animator animator;

    private int groupID;

    public void Init(Sprite sprite, string text, int id)
    {
        animator.GetBehaviour<EndStateBehavior>().m_onEnd = OnAnimationEnd;
        if (sprite == null)
        {
            charImage.gameObject.SetActive(false);
        }
        else
        {
            charImage.gameObject.SetActive(true);
            charImage.sprite = sprite;
        }

        skillText.text = text;

        groupID = id;
        if (groupID == 0)
        {
            // Group 0 is mirrored horizontally; the text gets its own -1 scale so the two flips
            // cancel and it still reads normally.
            transform.localScale =  new Vector3(-1f, 1f, 1f);
            skillText.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        
    }

    public int GetGroupID()
    {
        return groupID;
    }

    public void OnAnimationEnd(){
        IngameUIController.Instance.RemoveText(this);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single combo label. SetCombo moves it to a position, shows the percent with an optional gem
/// damage multiplier and drives the Animator. EndCombo plays the end once per showing, and Reset
/// hides the label outright.
/// </summary>
public class ComboTextController : MonoBehaviour {

    #region Params
    public Animator animator;
    public Text text;
    public Image bg;

    private static ComboTextController m_instance;
    public static ComboTextController Instance { get { return m_instance; } }
    private bool isShowing;

    #endregion
    #region MonoBehaviour

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    #endregion


    #region Interface
    public void SetCombo(int percent, int combo, Vector3 position, int gemIndex=0)
    {
        float atkRatio = LittleCubeManager.Instance.GetDamageUpRatioByIndex(gemIndex);
        isShowing = true;
        transform.position = position;
        text.text = percent + "%";

        // For example, 150 with a ratio of 1.5 reads "150% x 1.5"; a ratio of 1 or less adds
        // nothing.
        if(atkRatio > 1)
        {
            text.text = string.Format("{0} x {1:F1}", text.text, atkRatio);
        }
        animator.SetInteger("combo", combo);
        animator.SetTrigger("ComboChange");
    }

    public void Reset()
    {
        animator.SetTrigger("Reset");
        isShowing = false;
        text.gameObject.SetActive(false);
        bg.gameObject.SetActive(false);
    }

    public void EndCombo()
    {
        // isShowing keeps a second EndCombo from retriggering the animation.
        if (isShowing)
        {
            animator.SetTrigger("EndCombo");
            isShowing = false;
        }
    }

    #endregion
}

/*
 * Fades a UI Text out by rewriting it as rich text every frame. The stored original string is
 * wrapped in a color tag made of RGB_HexColor plus two alpha digits, and those digits fall one
 * step per sixteenth of the Animation clip's length. Elapsed time is summed from Time.deltaTime,
 * and once it passes the clip length the whole game object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAlphaFadeOutAnimation : MonoBehaviour
{

    public UnityEngine.UI.Text targetText;
    /// <summary>
    /// Captured in Start before any tag is added; each frame wraps this copy, so tags never nest.
    /// </summary>
    string oriText = string.Empty;

    /// <summary>
    /// Six hex digits for red, green and blue; the alpha digits are appended to form an eight-digit
    /// #RRGGBBAA colour.
    /// </summary>
    public string RGB_HexColor = "2800FF";
    /// <summary>
    /// Alpha digits of the last step reached, reused on frames that cross no new threshold.
    /// </summary>
    string m_lastFramColorText = string.Empty;


    private Animation m_animation;
    private float m_animationClipLength;
    private float m_timeCounter;

    /// <summary>
    /// Next alpha step; it advances at most one step per frame, so a long frame delays the fade
    /// rather than skipping steps.
    /// </summary>
    private int m_index = 0;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        m_animation = gameObject.GetComponent<Animation>();

        if (m_animation.clip != null)
        {
            m_animationClipLength = m_animation.clip.length;
        }

        // Forces the Text's own alpha to 1, so the visible fade comes only from the alpha in the
        // rich-text tag.
        targetText.color = new Color(targetText.color.r, targetText.color.g, targetText.color.b, 1);

        oriText = targetText.text;

    }

    // Update is called once per frame
    void Update()
    {

        if (targetText == null) { return; }

        m_timeCounter += Time.deltaTime;

        // E.g. 0.5 s into a 2 s clip gives 0.25, which meets the threshold 4 / 16 once m_index has
        // reached 4.
        float percent = m_timeCounter / m_animationClipLength;

        string currentTextColor = m_lastFramColorText;

        // The threshold compares a fraction with 1 / 16 * index; step 1
        // starts at 6.25% of the clip.
        if (percent >= (1.0f / 16.0f * m_index))
        {
            // Step n gives alpha FF minus 0x10 times n: step 0 is fully opaque, step 15 is 0F, and
            // anything later falls to the default of 00.
            switch (m_index)
            {
                case 0:
                    currentTextColor = "FF";
                    break;
                case 1:
                    currentTextColor = "EF";
                    break;
                case 2:
                    currentTextColor = "DF";
                    break;

                case 3:
                    currentTextColor = "CF";
                    break;
                case 4:
                    currentTextColor = "BF";
                    break;
                case 5:
                    currentTextColor = "AF";
                    break;
                case 6:
                    currentTextColor = "9F";
                    break;
                case 7:
                    currentTextColor = "8F";
                    break;
                case 8:
                    currentTextColor = "7F";
                    break;
                case 9:
                    currentTextColor = "6F";
                    break;

                case 10:
                    currentTextColor = "5F";
                    break;
                case 11:
                    currentTextColor = "4F";
                    break;
                case 12:
                    currentTextColor = "3F";
                    break;
                case 13:
                    currentTextColor = "2F";
                    break;
                case 14:
                    currentTextColor = "1F";
                    break;
                case 15:
                    currentTextColor = "0F";
                    break;

                default:
                    currentTextColor = "00";
                    break;
            }

            m_lastFramColorText = currentTextColor;

            m_index += 1;
        }

        targetText.text = "<color=#" + RGB_HexColor + currentTextColor + ">" + oriText + "</color>";

        // Destroyed once the elapsed time exceeds the clip length, that is, as soon as percent
        // passes 1.
        if (m_timeCounter > m_animationClipLength)
        {
            Destroy(gameObject);
        }
    }
}

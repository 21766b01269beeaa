/*
 * Shows one text alert at a time in one of two panels, an alert area or a system message area,
 * then fades it and deactivates its own GameObject. Show fills the chosen panel's text, restores
 * the saved alphas and activates the object. It then starts one coroutine that sizes the
 * background to the text and another that waits out the display time and sets the fade flag.
 * Update sees that flag and lowers both alphas each frame until FadeOutTime has passed. Instance
 * returns the last instance that ran Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OldTextAlertSystem : MonoBehaviour {
    public GameObject alertArea;
    public GameObject messageArea;
    public Text messageContent;
    public Image messageBackground;
    public Text Content;
    public Image Background;
    public float FadeOutTime = 1f;
    /// <summary>
    /// When not zero, this replaces the duration argument of Show.
    /// </summary>
    public float TextShowTime;
    private static OldTextAlertSystem m_instance;
    /// <summary>
    /// Seconds of fade elapsed so far; each Show resets it.
    /// </summary>
    private float m_fadeOutCounter = 0f;

    /// <summary>
    /// Alphas read from Content and Background in Start; ResetColor writes them back before each
    /// showing.
    /// </summary>
    private float m_textOriginalColorAlpha;
    private float m_backgroundOriginalAlpha;

    private bool m_startFadeOut = false;
    private TextAlertMessageType playType = TextAlertMessageType.Alert; 
    private Coroutine m_showDurationRoutine;

    public static OldTextAlertSystem Instance
    {
        get
        {
            return m_instance;
        }
    }

    public void Show(TextAlertMessageType type, string _content, float duration = 2f)
    {
        if (Content == null || Content == null || Background == null || Background == null)
        {
            return;
        }

        if (type == TextAlertMessageType.Alert)
        {
            Content.text = _content;
        }
        else if (type == TextAlertMessageType.SystemMessage)
        {
            messageContent.text = _content;
        }

        // Restarting clears any fade in progress and stops a ShowDuration coroutine left from an
        // earlier call.
        m_fadeOutCounter = 0f;
        m_startFadeOut = false;
        // Stopping the earlier wait keeps it from setting the fade flag partway through this new
        // showing.
        if (m_showDurationRoutine != null)
        {
            StopCoroutine(m_showDurationRoutine);
            m_showDurationRoutine = null;
        }

        playType = type;
        ResetColor();
        // Must come before StartCoroutine: Unity cannot start coroutines on an inactive
        // GameObject, and Start leaves this one inactive.
        SetActive(true);

        if (type == TextAlertMessageType.Alert)
        {
            alertArea.SetActive(true);
            messageArea.SetActive(false);
        }
        else if (type == TextAlertMessageType.SystemMessage)
        {
            alertArea.SetActive(false);
            messageArea.SetActive(true);
        }

        playType = type;
        StartCoroutine(SetSizeWithCurrentAnchors());
        if (TextShowTime != 0)
        {
            m_showDurationRoutine = StartCoroutine(ShowDuration(TextShowTime));
        }
        else
        {
            m_showDurationRoutine = StartCoroutine(ShowDuration(duration));
        }
    }

    IEnumerator ShowDuration(float duration)
    {
        yield return new WaitForSeconds(duration);
        // Only sets the flag; Update does the fading.
        m_startFadeOut = true;
    }

    IEnumerator SetSizeWithCurrentAnchors()
    {
        RectTransform tRect = null, bRect = null;
        if (playType == TextAlertMessageType.Alert)
        {
            tRect = Content.GetComponent<RectTransform>();
            bRect = Background.GetComponent<RectTransform>();
        }
        else if (playType == TextAlertMessageType.SystemMessage)
        {
            tRect = messageContent.GetComponent<RectTransform>();
            bRect = messageBackground.GetComponent<RectTransform>();
        }
        float preWidth = tRect.rect.width;
        // Waits frame by frame until the text rect's width differs from the width read when the
        // coroutine began, so its new content has been laid out, then copies the text's sizeDelta
        // to the background.
        while (tRect.rect.width == preWidth)
        {
            yield return null;
        }
        bRect.sizeDelta = new Vector2(tRect.sizeDelta.x, tRect.sizeDelta.y);
        yield return null;
    }

    public void SetActive(bool isActive)
    {
        if (isActive == true)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void ResetColor()
    {
        if (Content != null || Content != null)
        {
            if (playType == TextAlertMessageType.Alert)
            {
                Content.color = new Color(Content.color.r, Content.color.g, Content.color.b, m_textOriginalColorAlpha);
            }
            else if (playType == TextAlertMessageType.SystemMessage)
            {
                messageContent.color = new Color(Content.color.r, Content.color.g, Content.color.b, m_textOriginalColorAlpha);
            }
        }

        if (Background != null || Background != null)
        {

            if (playType == TextAlertMessageType.Alert)
            {
                Background.color = new Color(Background.color.r, Background.color.g, Background.color.b, m_backgroundOriginalAlpha);
            }
            else if (playType == TextAlertMessageType.SystemMessage)
            {
                messageBackground.color = new Color(Background.color.r, Background.color.g, Background.color.b, m_backgroundOriginalAlpha);
            }
        }
    }

    // Use this for initialization
    void Awake ()
    {
        // Set in Awake, so Instance is already assigned when Start deactivates the object.
        m_instance = this;
    }

	void Start ()
    {
        // Stays hidden until the first Show.
        SetActive(false);

        if (Content != null || Content != null)
        {
            m_textOriginalColorAlpha = Content.color.a;
        }

        if (Background != null || Background != null)
        {
            m_backgroundOriginalAlpha = Background.color.a;
        }
    }
	
	void Update ()
    {
	    if(m_startFadeOut)
        {
            if (playType == TextAlertMessageType.Alert)
            {
                m_fadeOutCounter += Time.deltaTime;
                if (m_fadeOutCounter < FadeOutTime)
                {
                    // Each frame multiplies the current alpha, not the saved one, by the remaining
                    // fraction, so the fade compounds. With FadeOutTime 1 and frames at 0.5 s and
                    // then 0.75 s, alpha falls to 0.5 and then to 0.125 of its starting value.
                    var c = Background.color.a * ((FadeOutTime - m_fadeOutCounter) / FadeOutTime);
                    Background.color = new Color(Background.color.r, Background.color.g, Background.color.b, c);

                    var cc = Content.color.a * ((FadeOutTime - m_fadeOutCounter) / FadeOutTime);
                    Content.color = new Color(Content.color.r, Content.color.g, Content.color.b, cc);
                }
                else
                {
                    // Deactivating the GameObject also stops its coroutines and its Update calls;
                    // the next Show activates it again.
                    SetActive(false);
                    m_startFadeOut = false;
                }
            }
            else if (playType == TextAlertMessageType.SystemMessage)
            {
                // Same fade as the alert branch, applied to the system message panel.
                m_fadeOutCounter += Time.deltaTime;
                if (m_fadeOutCounter < FadeOutTime)
                {
                    var c = messageBackground.color.a * ((FadeOutTime - m_fadeOutCounter) / FadeOutTime);
                    messageBackground.color = new Color(messageBackground.color.r, messageBackground.color.g, messageBackground.color.b, c);

                    var cc = messageContent.color.a * ((FadeOutTime - m_fadeOutCounter) / FadeOutTime);
                    messageContent.color = new Color(messageContent.color.r, messageContent.color.g, messageContent.color.b, cc);
                }
                else
                {
                    SetActive(false);
                    m_startFadeOut = false;
                }
            }
        }
	}
}

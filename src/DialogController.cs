/*
 * Shows timed speech dialogs that slide and fade, keeping at most two boxes: the current one and
 * the one it replaced. dialogPopup creates a box, destroys the older replaced box, demotes the
 * current one and fades it out, then fades the new one in. Update fades the current box out once
 * it has stayed m_currentExistTime after fully appearing. Each coroutine moves the box by an
 * offset from its start position and lerps its alpha over m_fadeTime, then snaps to the end
 * values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DialogController : MonoBehaviour, IPointerClickHandler
{

    public enum FadeDir
    {
        LEFT,
        RIGHT,
        UP,
        DOWN
    }

    [SerializeField]
    private GameObject m_dialogPrefab;

    public float m_fadeTime = 0.2f;
    public FadeDir m_fadeInDir = FadeDir.LEFT;
    public FadeDir m_fadeOutDir = FadeDir.UP;
    /// <summary>
    /// Seconds the current box stays fully shown before it starts to fade out.
    /// </summary>
    public float m_currentExistTime = 2f;
    private DialogBox m_currentDialog;
    private DialogBox m_lastDialog;
    /// <summary>
    /// Time the current box has been active; it is reset when fade-in ends and when fade-out
    /// starts.
    /// </summary>
    private float m_currentTimeCounter = 0f;
	// Use this for initialization
	void Start () {


	}

    void Update()
    {
        if (m_currentDialog != null && m_currentDialog.gameObject.activeSelf)
        {
            m_currentTimeCounter += Time.deltaTime;
            if (m_currentTimeCounter >= m_currentExistTime)
            {
                m_currentTimeCounter = 0f;
                // Resetting the counter keeps Update from starting another fade while this one
                // runs, as long as m_currentExistTime is longer than m_fadeTime.
                StartCoroutine(currentFadeOut());
            }
        }
    }

    IEnumerator lastFadeOut()
    {
        // Offsets are relative to where the box sits when the fade begins.
        Vector3 origPos = m_lastDialog.transform.localPosition;
        float timeCouter = 0f;
        bool end = false;
        while (!end)
        {
            float newY = 0f;
            float newX = 0f;
            switch(m_fadeOutDir)
            {
                case FadeDir.LEFT:
                    // Mathf.Lerp clamps its third argument to 0–1, so late frames cannot
                    // overshoot, and the first frame draws the start pose at t = 0.
                    newX = Mathf.Lerp(0f, -m_currentDialog.Size.x, timeCouter / m_fadeTime);
                    break;
                case FadeDir.RIGHT:
                    newX = Mathf.Lerp(0f, m_currentDialog.Size.x, timeCouter / m_fadeTime);
                    break;
                case FadeDir.UP:
                    newY = Mathf.Lerp(0f, 15f, timeCouter / m_fadeTime);
                    break;
                case FadeDir.DOWN:
                    newY = Mathf.Lerp(0f, -15f, timeCouter / m_fadeTime);
                    break;
                    
            }
                    
            float alpha = Mathf.Lerp(1f, 0f, timeCouter / m_fadeTime);
            m_lastDialog.transform.localPosition = new Vector3(origPos.x + newX, origPos.y + newY, origPos.z);
            m_lastDialog.Alpha = alpha;
            // Each step draws, waits one frame, then advances by that frame's time, so the loop
            // runs until at least m_fadeTime has passed.
            yield return null;
            timeCouter += Time.deltaTime;
            if (timeCouter >= m_fadeTime)
            {
                end = true;
                switch (m_fadeOutDir)
                {
                    case FadeDir.LEFT:
                        newX = -m_lastDialog.Size.x;
                        break;
                    case FadeDir.RIGHT:
                        newX = m_lastDialog.Size.x;
                        break;
                    case FadeDir.UP:
                        newY = 15f;
                        break;
                    case FadeDir.DOWN:
                        newY = -15f;
                        break;

                }
                // After the loop the box is snapped to the exact end offset and zero alpha,
                // replacing the last frame's partial value.
                m_lastDialog.transform.localPosition = new Vector3(origPos.x + newX, origPos.y + newY, origPos.z);
                m_lastDialog.Alpha = 0f;

            }
        }
        // Once the old box has faded, the current one is made active. The old box stays in place,
        // invisible, until the next popup destroys it.
        m_currentDialog.gameObject.SetActive(true);
    }

    IEnumerator currentFadeOut()
    {
        // Holding its own reference keeps this fade on the same box even if dialogPopup replaces
        // m_currentDialog in the meantime.
        DialogBox dialog = m_currentDialog;
        Vector3 origPos = dialog.transform.localPosition;
        float timeCouter = 0f;
        bool end = false;
        while (!end)
        {
            float newY = 0f;
            float newX = 0f;
            switch (m_fadeOutDir)
            {
                case FadeDir.LEFT:
                    newX = Mathf.Lerp(0f, -dialog.Size.x, timeCouter / m_fadeTime);
                    break;
                case FadeDir.RIGHT:
                    newX = Mathf.Lerp(0f, dialog.Size.x, timeCouter / m_fadeTime);
                    break;
                case FadeDir.UP:
                    newY = Mathf.Lerp(0f, 15f, timeCouter / m_fadeTime);
                    break;
                case FadeDir.DOWN:
                    newY = Mathf.Lerp(0f, -15f, timeCouter / m_fadeTime);
                    break;

            }
            
            float alpha = Mathf.Lerp(1f, 0f, timeCouter / m_fadeTime);
            dialog.transform.localPosition = new Vector3(origPos.x + newX, origPos.y + newY, origPos.z);
            dialog.Alpha = alpha;
            yield return null;
            timeCouter += Time.deltaTime;
            if (timeCouter >= m_fadeTime)
            {
                end = true;
                switch (m_fadeOutDir)
                {
                    case FadeDir.LEFT:
                        newX = -dialog.Size.x;
                        break;
                    case FadeDir.RIGHT:
                        newX = dialog.Size.x;
                        break;
                    case FadeDir.UP:
                        newY = 15f;
                        break;
                    case FadeDir.DOWN:
                        newY = -15f;
                        break;

                }
                dialog.transform.localPosition = new Vector3(origPos.x + newX, origPos.y + newY, origPos.z);
                dialog.Alpha = 0f;

            }
        }
        // Deactivating the box stops Update from timing it further.
        dialog.gameObject.SetActive(false);
    }

    IEnumerator currentFadeIn()
    {
        Vector3 origPos = m_currentDialog.transform.localPosition;

        float timeCouter = 0f;
        bool end = false;
        while (!end)
        {
            float newX = 0f;
            float newY = 0f;
            switch (m_fadeInDir)
            {
                case FadeDir.LEFT:
                    newX = Mathf.Lerp(-m_currentDialog.Size.x, 0f, timeCouter / m_fadeTime);
                    break;
                case FadeDir.RIGHT:
                    newX = Mathf.Lerp(m_currentDialog.Size.x, 0f, timeCouter / m_fadeTime);
                    break;
                case FadeDir.UP:
                    // For UP the box starts 15 units above its place and slides down; new boxes
                    // are placed at y = -15, so they start at y = 0.
                    newY = Mathf.Lerp(15f, 0f, timeCouter / m_fadeTime);
                    break;
                case FadeDir.DOWN:
                    newY = Mathf.Lerp(-15f, 0f, timeCouter / m_fadeTime);
                    break;

            }
            float alpha = Mathf.Lerp(0f, 1f, timeCouter / m_fadeTime);
            m_currentDialog.transform.localPosition = new Vector3(origPos.x + newX, origPos.y + newY, origPos.z);
            m_currentDialog.Alpha = alpha;
            yield return null;
            timeCouter += Time.deltaTime;
            if (timeCouter >= m_fadeTime)
            {
                end = true;
                m_currentDialog.transform.localPosition = new Vector3(origPos.x, origPos.y, origPos.z);
                m_currentDialog.Alpha = 1f;

            }

        }
        // Resetting here makes the shown time start after the fade-in. With the defaults, a box
        // begins fading out about 0.2 + 2 = 2.2 seconds after it pops up.
        m_currentTimeCounter = 0f;
    }

    public void dialogPopup(string msg, int charaIndex)
    {
        //紀錄目前Dialog，如果目前Dialog不存在則創造，如果存在則把目前Dialog變成上一個Dialog(並且刪除原本上一個Dialog)並且創造新的Dialog
        var go = Instantiate(m_dialogPrefab);
        go.transform.SetParent(transform);
        // Reparenting keeps world scale by default, so local scale is reset to one.
        go.transform.localScale = Vector3.one;
        var dialogBox = go.GetComponent<DialogBox>();
        // The first popup has nothing to replace.
        if (m_currentDialog == null)
        {
            go.transform.localPosition = new Vector3(0, -15, 0);
            m_currentDialog = dialogBox;
        }
        else
        {
            if (m_lastDialog != null)
            {
                Destroy(m_lastDialog.gameObject);
            }
            m_lastDialog = m_currentDialog;
            go.transform.localPosition = new Vector3(0, -15, 0);
            m_currentDialog = dialogBox;
            // An inactive old box has already faded out, so no second fade is started for it.
            if (m_lastDialog.gameObject.activeSelf)
            {
                StartCoroutine(lastFadeOut());

            }
        }
        m_currentDialog.setDialogString(msg, charaIndex);
        StartCoroutine(currentFadeIn());

    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }
}

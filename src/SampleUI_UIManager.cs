/*
 * Base screen controller that keeps one current panel, hiding it before showing another, and
 * toggles its own game object with hooks run before each change.
 */
using UnityEngine;

public class SampleUI_UIManager : MonoBehaviour
{
    protected UIPanelBase m_currentPanel;

    /// <summary>
    /// Passing the current panel again hides and then re-shows it; the first call has nothing to
    /// hide.
    /// </summary>
    protected virtual void ShowPanel(UIPanelBase panel)
    {
        if (m_currentPanel != null)
        {
            m_currentPanel.Hide();
        }
        m_currentPanel = panel;
        m_currentPanel.Show();
    }

    public virtual void SwitchSubPanel(string name)
    {
    }

    void Awake()
    {
    }

	// Use this for initialization
	void Start () 
    {	
	}
	
	// Update is called once per frame
	void Update () 
    {	
	}

    public virtual void Initialize()
    {
    }

    protected virtual void OnShow()
    {
        Sameple_UICanvasManager.HideAllCanvas();



    }

    public virtual void Show()
    {
        OnShow();
        ActiveUI(true);
    }

    public virtual void ActiveUI(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    protected virtual void OnHide()
    {
    }

    public virtual void Hide()
    {
        OnHide();
        ActiveUI(false);
    }
}

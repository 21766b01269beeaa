/*
 * Base class for screen managers that keep one active UIPanelBase at a time and switch whole
 * canvases. Most hooks are virtual and empty, meant to be overridden.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{	
	//current active panel

	protected UIPanelBase	m_currentPanel;

	#region utility methods

	//About panel related
	//Show a panel
	protected virtual void ShowPanel(UIPanelBase panel)
	{
		// The previous panel is hidden before the new one is shown, so at most one panel is
		// active. The panel passed in must not be null.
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

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	public virtual void Initialize()
	{
	}
	protected virtual void OnShow()
	{
        Sameple_UICanvasManager.HideAllCanvas();
	}
	/// <summary>
	/// OnShow hides all canvases first; ActiveUI then re-enables this object.
	/// </summary>
	public virtual void Show ()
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
	public virtual void Hide ()
	{
		OnHide();
		ActiveUI(false);
	}
	#endregion
}

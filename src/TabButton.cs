/*
 * A tab in a group run by a TabSwitcher. A click deactivates every button in the switcher, then
 * activates this one. Activation swaps the visible image from the Image on this object to
 * ActiveImage and passes Parameter to OnClickAction. Clicking a tab that is already active does
 * nothing, and when levelFunction is set the click goes to it instead of switching tabs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent (typeof(Image))]
public class TabButton : MonoBehaviour, IPointerClickHandler {

	// when customize image 
	public Graphic TargetGraphic;
	// active image
	public Image ActiveImage;
	// fetched on first use, if is null
	private Image m_originalImage;
	public Image OriginalImage{
		get{
			if(m_originalImage == null)
			{
				// Falls back to the Image that RequireComponent puts on this object.
				m_originalImage = GetComponent<Image> ();
			}
			return m_originalImage;
		}
	}


	// Switcher_Reference
	public TabSwitcher Tab_Switcher;


	// Action Part
	public delegate void OnClick<T>(T parameter);
	/// <summary>
	/// Called only on activation, with Parameter, or an empty string when Parameter is null.
	/// </summary>
	public OnClick<string> OnClickAction;
	public string Parameter;

	private bool m_isActive = false;
	public bool IsActive{
		get{
			return m_isActive;
		}
	}


	public void ChangeToActive()
	{
		if(ActiveImage != null)
		{
			TargetGraphic = ActiveImage;
		}
		ActiveImage.enabled = true;
		OriginalImage.enabled = false;

		m_isActive = true;


		if(OnClickAction != null)
		{
			string parameter = null;
			if(Parameter == null)
			{
				parameter = string.Empty;
			}
			else
			{
				parameter = Parameter;
			}

			OnClickAction (parameter);
		}
	}
	public void ChangeToInActive()
	{
		if(OriginalImage != null)
		{
			TargetGraphic = OriginalImage;
		}
		m_isActive = false;
		
		ActiveImage.enabled = false;
		OriginalImage.enabled = true;
	}


	// Active GameObject 
	public static void ActiveGameObject (GameObject gameObject,bool isActive) {
		// Null is ignored, and SetActive is called only when the active state has to change.
		if (gameObject == null) {
			return;
		}
		if (isActive) {
			if (!gameObject.activeSelf) {
				gameObject.SetActive (true);
			}
		} else {
			if (gameObject.activeSelf) {
				gameObject.SetActive (false);
			}
		}
	}



	// ============================================
	// ===============Text & Image=================
	// ============================================
	public Text content;
	public Image extraImage;

	// ============================================
	// ===========GMU Level Button Support==========
	// ============================================
	public UI_GeneralLevelButton levelFunction;



	public void OnClickSwitchingAction()
	{
		if (Tab_Switcher == null) {
			return;
		}

		// If Not Active
		if (!m_isActive) {
			// Clears every tab listed in the switcher before this one is activated.
			Tab_Switcher.InActiveAllButton ();
			ChangeToActive ();
		}

	}
		
	public void OnPointerClick(PointerEventData eventData)
	{
		if (levelFunction == null) {
			OnClickSwitchingAction ();
		} else {
			levelFunction.onClick ();
		}
	}

	public void setText(string s)
	{
		if (content != null) {
			content.text = s;
		}
	}
	public void setExtraImage(Sprite s)
	{
		if (extraImage != null) {
			extraImage.sprite = s;
		}
	}



	void Update () {

	}
}

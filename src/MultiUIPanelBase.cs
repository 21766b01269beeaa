/*
 * Base behaviour for a UI panel. It tracks whether the panel is shown, initializes lazily on the
 * first Show, toggles its GameObject and container, and fires optional Show and Hide animator
 * triggers. Initialize hides the panel without animation and runs localization replacement on all
 * child components, so the first Show always starts from a hidden, localized state. Subclasses
 * hook in through OnShow, OnHide and OnLoadConfig, and the base show and hide hooks ask
 * TutorialUIManager to recheck. Static helpers destroy child objects, copy nested lists and stop
 * scroll motion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public abstract class MultiUIPanelBase : MonoBehaviour {
	

	/// <summary>
	/// Set by Show and Hide rather than read from the GameObject's active state; MultiUIManager
	/// reads it to decide which panels go into a snapshot.
	/// </summary>
	public bool m_isShow = false;

    public bool IsActive
    {
        get
        {
            return this.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// The Animator lookup on the container runs only once. A missing Animator is cached as null as
    /// well, so one added later is not found.
    /// </summary>
    private bool isAnimatorGet = false;
    private Animator animator;
    public Animator AnimationControl
    {
        get
        {
            if (isAnimatorGet)
            {
                return this.animator;
            }
            else
            {
                isAnimatorGet = true;
                animator = this.container.gameObject.GetComponent<Animator>();
                return this.animator;
            }
        }
    }

	public bool m_isInitialized = false;

	public GameObject container;

    /// <summary>
    /// Filled in Start from the container, so it is still null for any Show that runs before Start.
    /// </summary>
    CanvasGroup canvasGroup;

    /// <summary>
    /// Initialize runs before the active flags are set because it calls Hide(false), which would
    /// otherwise undo this Show.
    /// </summary>
    public virtual void Show(bool playAnimation = true)
    {
        if (canvasGroup != null)
        {
            canvasGroup.interactable = false;
            canvasGroup.interactable = true;
        }

		if(!this.m_isInitialized) {
			this.Initialize();
		}

		m_isShow = true;
		this.gameObject.SetActive(true);
        if (container != null) {
            container.SetActive(true);
        }
		this.OnShow();
		if(playAnimation) {
			AnimatorSetTrigger("Show");
		}

	}

    IEnumerator loggingShowPanel()
    {
        yield return null; // wait 1 frame to let another panel disable first
    }


	/// <summary>
	/// With animation, the container stays active so the Hide trigger can play, unless there is no
	/// Animator or controller, in which case it is switched off at once. The panel's own GameObject
	/// stays active in every case.
	/// </summary>
	public virtual void Hide(bool playAnimation = true) {
		m_isShow = false;
		if(playAnimation) {
			AnimatorSetTrigger("Hide");
			if (this.AnimationControl == null || this.AnimationControl.runtimeAnimatorController == null) {
				container.SetActive(false);
			}
		}else{
			if (container != null) {
				container.SetActive(false);
			}	
		}
		this.OnHide();
		UI_PrefabLoader.returnAllObjectWhenHide(GetType());	
	}

    public void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }

	protected void AnimatorSetTrigger(string triggerName) {
        if (AnimationControl == null || this.AnimationControl == null)
        {
			return;
		}
        AnimationControl.SetTrigger(triggerName);
	}

	public virtual void LoadConfig(UIWidgetConfig config) {
		this.OnLoadConfig(config);
	}

	/// <summary>
	/// Setting m_isInitialized after Hide(false) is what stops Show from calling this method again.
	/// </summary>
	public virtual void Initialize() {
		Hide(false);
		m_isInitialized = true;
		this.replaceLocalizationText();
	}

	public virtual void replaceLocalizationText()
	{
		// Passing true includes inactive children, so texts under hidden containers are localized
		// too.
		IReplaceTextByLocalization[] allButtonTextss = this.gameObject.GetComponentsInChildren<IReplaceTextByLocalization>(true);
		foreach(IReplaceTextByLocalization button in allButtonTextss){
			if(button != null) {
				button.replaceText();
			}
		}
	}

	public virtual void RenewData() {
	}

	public virtual UIWidgetConfig SaveConfig() {
		return new UIWidgetConfig(this);
	}

	protected virtual void OnShow() {
        if (TutorialUIManager.Instance != null)
        {
            TutorialUIManager.Instance.ForceCheck();
        }
	}

	protected virtual void OnHide(){
        if (TutorialUIManager.Instance != null)
        {
            TutorialUIManager.Instance.ForceCheck();
        }
	}

	protected virtual void OnLoadConfig(UIWidgetConfig config) {
	}

	public virtual UIWidgetConfig CreateConfig()
	{
		return new UIWidgetConfig(this);
	}

	/// <summary>
	/// Children are copied into an array first, so destroying them does not disturb the indexing
	/// over the transform's children.
	/// </summary>
	public static void DestroyAllChildGameObject(GameObject gameObject) {
		if (gameObject == null) {
			return;
		}

		if (gameObject.transform.childCount > 0) {
			GameObject[] toBeDestroyGameObjects = new GameObject[gameObject.transform.childCount];
			for (int i = 0; i < gameObject.transform.childCount; i++) {
				toBeDestroyGameObjects[i] = gameObject.transform.GetChild(i).gameObject;
			}

			for (int i = 0; i < toBeDestroyGameObjects.Length; i++) {
				GameObject toBeDestroyGameObject = toBeDestroyGameObjects[i];
				if (toBeDestroyGameObject != null) {
					UI_PrefabLoader.DestroyGameObject(toBeDestroyGameObject);
				}
			}
		}
	}

	/// <summary>
	/// Appends a new list for each non-empty row to targetList and skips empty rows. Elements are
	/// not cloned, so reference types are shared between the two lists.
	/// </summary>
	protected static void copyListOfList<T>(List<List<T>> resourceList, List<List<T>> targetList){
		for (int i=0; i <  resourceList.Count; i++) {
			List<T> subArray = new List<T>();	
			List<T> rowArray = resourceList[i];

			if ( rowArray.Count <= 0 ) {
				continue;
			}
			for ( int j = 0; j < rowArray.Count; j++ ) {
				T data = rowArray[j];
				subArray.Add(data); 
			}

			targetList.Add(subArray);

		}
	}

	public static void StopScrollView(ScrollRect scrollView)
	{
		if (scrollView == null) {
			return;
		}
		scrollView.velocity = Vector2.zero;
	}

    void Awake()
    {

    }

    /// <summary>
    /// Requires container to be assigned. canvasGroup stays null when the container has no
    /// CanvasGroup, and Show then skips its toggle.
    /// </summary>
    void Start() {
        canvasGroup = container.GetComponent<CanvasGroup>();
    }

	void Update () {
	
	}


}

/*
 * Base for managed panels: visibility is the game object's own active flag, Show and Hide run
 * their hooks before toggling it, and Initialize hides the panel. SaveConfig applies a config to
 * the panel; LoadConfig returns a fresh one tagged with the runtime type and an empty parameter
 * list that subclasses append to.
 */
using UnityEngine;

public class Sample_MultiUIPanelBase : MonoBehaviour
{
    public Sample_MultiUIManager UIManagerInstance;

    public bool isActive
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    public virtual void Show()
    {
        OnShow();
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        OnHide();
        gameObject.SetActive(false);
    }

    public virtual void SaveConfig(Sample_UIWidgetConfig config)
    {
        OnSaveConfig(config);
    }

    public virtual void Initialize()
    {
        Hide();
    }

    public virtual Sample_UIWidgetConfig LoadConfig()
    {
        return new Sample_UIWidgetConfig(GetType());
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnHide()
    {
    }

    protected virtual void OnSaveConfig(Sample_UIWidgetConfig config)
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
}

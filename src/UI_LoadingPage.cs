/*
 * Loading overlay kept as a singleton set in Awake. show activates the animator's object and fires
 * its Start trigger. hide deactivates the object and then calls PlayerAnimation with false.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LoadingPage : MonoBehaviour
{
    public Animator LoadingAnimator;

    static UI_LoadingPage m_instance;

    public static UI_LoadingPage Instance {
        get {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void Update()
    {

    }

    private void Start()
    {

    }

	public void ActiveGameObject(bool isActive)
	{
		if(this != null && LoadingAnimator != null)
		{
			LoadingAnimator.gameObject.SetActive(isActive);
		}
	}

    public void PlayerAnimation(bool isStart)
    {
		if (LoadingAnimator == null)
		{
			return;
		}

		// Triggers are only set on an active object. Because hide deactivates the object first,
		// this check returns before the End trigger.
		if(LoadingAnimator.gameObject.activeSelf == false)
		{
			return;
		}

        if (isStart)
        {
            LoadingAnimator.SetTrigger("Start");
        }
        else
        {
            LoadingAnimator.SetTrigger("End");
        }
    }

    public void show()
    {
        ActiveGameObject(true);
        PlayerAnimation(true);

    }

    public void hide()
    {
        ActiveGameObject(false);
        PlayerAnimation(false);
    }


}

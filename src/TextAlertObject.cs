/*
 * Drives one alert's Animator through the Show, Close and ImmediateClose triggers and records in
 * isOpen whether it was last shown; message reads and writes the bound Text and ignores null.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class TextAlertObject : MonoBehaviour {

	private Animator _animator = null;
	public Animator animator{
		get{
			if(_animator == null)
			{
				_animator = GetComponent<Animator> ();
				// Rebind runs only when the Animator is first fetched.
				_animator.Rebind ();
			}
			return _animator;
		}
	}

    public string message
    {
        get
        {
            return messageText.text;
        }
        set
        {
            if(value != null)
            {
                messageText.text = value;
            }
        }
    }
	public Text messageText;

	public bool isOpen = false;

	// Use this for initialization
	void Start () {
	
	}

	public void animator_Show()
	{
		animator.SetTrigger ("Show");
		// Clearing the opposite trigger keeps a pending Close from firing after this Show; the
		// close methods do the same for Show.
		animator.ResetTrigger ("Close");

		isOpen = true;
	}

	public void animator_Close()
	{
		animator.SetTrigger ("Close");
		animator.ResetTrigger ("Show");

		isOpen = false;
	}

	public void animator_ImmediateClose()
	{
		animator.SetTrigger ("ImmediateClose");
		animator.ResetTrigger ("Show");

		isOpen = false;
	}
}

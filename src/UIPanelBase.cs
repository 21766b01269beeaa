/*
 * Base panel that runs its OnShow and OnHide hooks before toggling its GameObject.
 */
using UnityEngine;

public class UIPanelBase : MonoBehaviour{

	public UIManager UIManagerInstance;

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

	/// <summary>
	/// Initialize leaves the panel inactive until Show is called.
	/// </summary>
	public virtual void Initialize()
	{
		gameObject.SetActive(false);
	}

	protected virtual void OnShow()
	{
	}
	
	protected virtual void OnHide()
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
}

using UnityEngine;

public class GemCancelArea : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Entering this area cancels the current selection.
	/// </summary>
	public void onPointerEnter()
	{
		if (GemController.Instance != null) {
			GemController.Instance.pathCalculateCancel ();
		}
	}
}

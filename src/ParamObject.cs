using UnityEngine;

public class ParamObject : MonoBehaviour {

	/// <summary>
	/// Default host and port in "address:port" form, editable in the inspector.
	/// </summary>
	public string forceServerIP = "127.0.0.1:5055";
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

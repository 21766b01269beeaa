using UnityEngine;
using Dorvimex.Game;

/// <summary>
/// Counts the controller from 0 to 10000000 and drives both components each frame.
/// </summary>
public class TestTextAnimation : MonoBehaviour {

	public InGame.TextAnimationController txtAnim;
	public InGame.SplitText splitText;

	// Use this for initialization
	void Start () {
		txtAnim.setTextValue (0);
		// Replaces the 0 target at once, so the count runs towards 10000000.
		txtAnim.setTextValue (10000000);
	}

	// Update is called once per frame
	void Update () {
		txtAnim.SyncUpdate (Time.deltaTime);
		splitText.SyncUpdate (Time.deltaTime);
	}
}

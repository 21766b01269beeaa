using UnityEngine;

/// <summary>
/// Debug helper: each left click on the sprite raises it one unit on y and shifts its _MaskTex
/// offset by 0.1 on y.
/// </summary>
public class SkillMaskController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseOver ()
	{
		if (Input.GetMouseButtonDown (0)) {
			//masking effect
			Vector2 textureOffset = GetComponent<SpriteRenderer> ().material.GetTextureOffset ("_MaskTex");

			float spriteX, maskY;

			//move to front
			spriteX = this.gameObject.transform.position.y;
			spriteX += 1f;
			this.gameObject.transform.position = new Vector3 (this.gameObject.transform.position.x, spriteX, this.gameObject.transform.position.z);


			//masking effect
			maskY = textureOffset.y;
			maskY += 0.1f;
			GetComponent<SpriteRenderer> ().material.SetTextureOffset ("_MaskTex", new Vector2 (textureOffset.x, maskY));
		}
	}
}

/*
 * A collectible UI cube that Init launches with a random impulse. The first pointer press or hover
 * starts a coroutine that flies the cube along a Bezier curve into its slot in LittleCubeManager,
 * invokes the enter callback and destroys the cube. The hasHandled flag lets this happen at most
 * once, and it also blocks the flight once the cube has fallen below y -100.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class LittleCubeController : MonoBehaviour , IPointerDownHandler, IPointerEnterHandler{
	
	public Image cubeImage;
	public float flyingTime;

	public List<GameObject> uiEffectList = new List<GameObject> ();

	System.Action<LittleCubeController> onPointerDownAction;
	System.Action<LittleCubeController> onPointerEnterAction;

	int m_index;
	public Vector3 originPosition {
		get;
		set;
	}
	public int Index {
		get {return m_index;}
	}

	bool hasHandled = false;

	#region IPointerDownHandler implementation

	public void OnPointerDown (PointerEventData eventData)
	{
		if (!hasHandled) {
			hasHandled = true;
			StartCoroutine (DestroyAnimation ());
		}
	}

	#endregion

	public void Init(int index, System.Action<LittleCubeController> onPointerDownAction = null, System.Action<LittleCubeController> onPointerEnterAction = null) {
		this.m_index = index;
		// The index picks the sprite here and, later, the entries in uiEffectList and the
		// manager's contents, so it must be in range for all three lists.
		cubeImage.sprite = LittleCubeManager.Instance.cubeSpriteList [m_index];
		this.onPointerDownAction = onPointerDownAction;
		this.onPointerEnterAction = onPointerEnterAction;

		GetComponent<Rigidbody2D> ().isKinematic = false;
		// The impulse is random, from -10 to 10 in x and from 7 to 12 in y, so cubes burst upward
		// and spread sideways.
		GetComponent<Rigidbody2D> ().AddForce (new Vector2(Random.Range(forceXRange.x, forceXRange.y), Random.Range(forceYRange.x, forceYRange.y)), ForceMode2D.Impulse);
	}

	static Vector2 forceXRange = new Vector2 (-10, 10);
	static Vector2 forceYRange = new Vector2 (7, 12);

	void Update() {
		if(!hasHandled && transform.position.y < -100) {
			hasHandled = true;
		}
	}


	IEnumerator DestroyAnimation() {
		GetComponent<Rigidbody2D> ().isKinematic = true;
		curTime = 0;
		// The world position becomes screen coordinates, and the cube is placed there after it
		// moves under the manager; that point is the start of the curve.
		originPosition = Camera.main.WorldToScreenPoint (transform.position);
		transform.SetParent (LittleCubeManager.Instance.transform);
		transform.localScale = Vector3.one;
		transform.position = originPosition;
		uiEffectList[m_index].SetActive(true);
		randomRange = Random.Range (0.2f, 1.6f);
		Vector3 finalPos = LittleCubeManager.Instance.contents [m_index].transform.position;
		// Both control points scale the endpoints by one random factor between 0.2 and 1.6, so
		// each flight bends differently; a factor of 0.5, for example, pulls both points halfway
		// toward the origin.
		OSkillBezierData bezier = new OSkillBezierData (originPosition, originPosition * randomRange, finalPos * randomRange, finalPos);
		while (curTime < flyingTime) {
			curTime += Time.deltaTime;
			float normalizeTime = Mathf.Clamp01 (curTime / flyingTime);
			Vector3 v3 = bezier.GetPointAtTime (normalizeTime);
			transform.position = v3;
			yield return null;
		}
		yield return null;
		if (onPointerEnterAction != null) {
			onPointerEnterAction.Invoke (this);
		}
		GameObject.Destroy (this.gameObject);
	}

	float curTime;
	float randomRange = 1;

	public void OnPointerEnter (PointerEventData eventData)
	{
		if (!hasHandled) {
			hasHandled = true;
			StartCoroutine (DestroyAnimation ());
		}
	}
}

/*
 * Unity components for a 2D battle view: a camera that follows a player inside dead-zone margins
 * and can shake for a set time, a drag-to-pan point, visibility callbacks, tilt-driven camera
 * rotation, sprite-built damage numbers, queued floating combat text, a dialog box sized to its
 * text, layer and renderer helpers, a stretched line sprite, a smoothed orthographic zoom and a
 * masked progress bar. Most components run on their own from Unity's Awake, Start, Update and
 * FixedUpdate messages. DamageTextController and IngameSingleTextController work together. The
 * controller shows one queued DamageString per frame by creating a text object and stacking it
 * above the last text in its group. The text calls RemoveText back on the controller when its end
 * animation finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;

/// <summary>
/// Physics steps move the camera toward the player. Update adds a random shake offset on top of the
/// unshaken position saved by those steps.
/// </summary>
public class CameraFollow : MonoBehaviour {
	
	public enum TrembleMixType {Maximum, Additive}
	
	public Vector2 maxXAndY; // The maximum x and y coordinates the camera can have.
	public Vector2 minXAndY; // The minimum x and y coordinates the camera can have.
	
	public float xMargin = 1f; // Distance in the x axis the player can move before the camera follows.
	public float yMargin = 1f; // Distance in the y axis the player can move before the camera follows.
	public float xSmooth = 8f; // How smoothly the camera catches up with it's target movement in the x axis.
	public float ySmooth = 8f; // How smoothly the camera catches up with it's target movement in the y axis.
	
	public Transform player; // Reference to the player's transform.
	public Vector2 playerOffset;
	
	/// <summary>
	/// Active shakes as (seconds left, amplitude) pairs; while any remain, Update places the camera
	/// at a random offset around m_currentCameraPos.
	/// </summary>
	private List<DorvimexTuple<float, float>> m_trembleRegionList = new List<DorvimexTuple<float, float>>();
	public TrembleMixType trembleMixType;
	
	/// <summary>
	/// Unshaken camera position: the base for the shake offset, and the tracking start point while
	/// shaking.
	/// </summary>
	private Vector3 m_currentCameraPos;
	
	bool CheckXMargin()
	{
		// Returns true if the distance between the camera and the player in the x axis is greater than the x margin.
		return Mathf.Abs(transform.position.x - (player.position.x + playerOffset.x)) > xMargin;
	}
	
	
	bool CheckYMargin()
	{
		// Returns true if the distance between the camera and the player in the y axis is greater than the y margin.
		return Mathf.Abs(transform.position.y - (player.position.y + playerOffset.y)) > yMargin;
	}

	void Awake()
	{
	}

	void Update()
	{
		// Ticks each shake down by frame time, drops expired ones and mixes the rest. Example:
		// live amplitudes 0.3 and 0.5 give 0.5 under Maximum and 0.8 under Additive; each axis is
		// then drawn uniformly in [-amp, amp].
		if (m_trembleRegionList.Count > 0)
		{
			float maxTremble = 0;
			float mixTremble = 0;
			// Expired entries are removed after the loop because removing from a List while
			// foreach walks it throws.
			List<DorvimexTuple<float, float>> removeList = new List<DorvimexTuple<float, float>>();
			foreach (DorvimexTuple<float, float> region in m_trembleRegionList)
			{
				region.item1 -= Time.deltaTime;
				if (region.item1 <= 0)
					removeList.Add(region);
				else
				{
					mixTremble += region.item2; 
					maxTremble = Mathf.Max(maxTremble, region.item2);
				}
			}
			
			foreach (DorvimexTuple<float, float> region in removeList)
				m_trembleRegionList.Remove(region);
			// When the last shake expires both mixes stay 0, so the offset below is also zero and
			// the camera rests on the base position.
			if (m_trembleRegionList.Count == 0)
			{
				transform.position = m_currentCameraPos;
			}
			Vector2 trembleForce = Vector2.one;
			if (trembleMixType == TrembleMixType.Maximum) {
				trembleForce *= maxTremble;
			} else if (trembleMixType == TrembleMixType.Additive) {
				trembleForce *= mixTremble;
			};
			transform.position = new Vector3(
				UnityEngine.Random.Range(-trembleForce.x, trembleForce.x),
				UnityEngine.Random.Range(-trembleForce.y, trembleForce.y),
				0) + m_currentCameraPos;
		}
	}
	
	void FixedUpdate()
	{
		if (player != null) {
			TrackPlayer();
		}
	}
	
	public void TrackPlayer()
	{
		// By default the target x and y coordinates of the camera are it's current x and y coordinates.
		float targetX = transform.position.x;
		float targetY = transform.position.y;
		
		// Starting from the saved base keeps the shake jitter from becoming the new follow target.
		if (m_trembleRegionList.Count > 0)
		{
			// if in tremble, use original pos
			targetX = m_currentCameraPos.x;
			targetY = m_currentCameraPos.y;
		}
		
		// If the player has moved beyond the x margin...
		if(CheckXMargin())
			// ... the target x coordinate should be a Lerp between the camera's current x position and the player's current x position.
			targetX = Mathf.Lerp(transform.position.x, player.position.x + playerOffset.x, xSmooth * Time.deltaTime);
		
		// If the player has moved beyond the y margin...
		if(CheckYMargin())
			// ... the target y coordinate should be a Lerp between the camera's current y position and the player's current y position.
			targetY = Mathf.Lerp(transform.position.y, player.position.y + playerOffset.y, ySmooth * Time.deltaTime);
		
		// The target x and y coordinates should not be larger than the maximum or smaller than the minimum.
		targetX = Mathf.Clamp(targetX, minXAndY.x, maxXAndY.x);
		targetY = Mathf.Clamp(targetY, minXAndY.y, maxXAndY.y);
		
		// Set the camera's position to the target position with the same z component.
		transform.position = new Vector3(targetX, targetY, transform.position.z);
		
		// Saved after clamping so the shake base follows the tracked position.
		m_currentCameraPos = transform.position;
	}
	
	/// <summary>
	/// The base is captured only when no shake is running, so overlapping shakes share one origin;
	/// non-positive time or force adds no shake.
	/// </summary>
	public void startTremble(float time = 0.5f, float trembleForce = 0.5f) // start tremble
	{
		if (m_trembleRegionList.Count == 0) // if none of others tremble, set the tremble base point
			m_currentCameraPos = transform.position;
		if (time > 0 && trembleForce > 0) // make sure the time > 0 
			m_trembleRegionList.Add(new DorvimexTuple<float, float>(time, trembleForce));
	}
	
	/// <summary>
	/// Ends all shakes at once; the current, possibly jittered, position becomes the new base.
	/// </summary>
	public void stopTremble()
	{
		// a strong stop
		m_trembleRegionList.Clear();
		m_currentCameraPos = transform.position;
	}
}

/// <summary>
/// While a pointer is held down on this UI element, horizontal mouse motion pans a follow point
/// along x, clamped to m_regionX (x is the minimum, y the maximum).
/// </summary>
public class CameraMovement : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	/// <summary>
	/// Set in Awake; the last instance to wake is the one returned.
	/// </summary>
	private static CameraMovement m_instance;
	public Vector2 m_regionX = new Vector2(-30, 30);
	/// <summary>
	/// Pixels of mouse travel per world unit of movement.
	/// </summary>
	public float m_slowMovement = 50.0f;
	[SerializeField]
	private GameObject m_followPoint = null;
	private bool m_isDragging = false;
	private Vector3 m_lastPos = Vector3.zero;

	public float CurrentX{
		get{
			if (m_followPoint != null)
			{
				return m_followPoint.transform.position.x;
			}
			// Returns 0 when no follow point is assigned.
			return 0;
		}
	}
	
	public static CameraMovement Instance
	{
		get
		{
			return m_instance;
		}
	}

	void Awake () {
		m_instance=this;
	}

	// Update is called once per frame
	void Update () {
	if ( m_isDragging == true && m_followPoint != null)
		{
			Vector3 curPos = Input.mousePosition;
			// Negated so dragging right moves the point left. Example: 100 px right at
			// m_slowMovement 50 moves it by -2 units.
			float deltaMovement = -(curPos.x - m_lastPos.x) / m_slowMovement;
			
			float expectedPos = m_followPoint.transform.position.x + deltaMovement;
			if (expectedPos <= m_regionX.x)
			{
				expectedPos = m_regionX.x;
			} else if (expectedPos >= m_regionX.y)
			{
				expectedPos = m_regionX.y;
			}
			
			m_followPoint.transform.position = new Vector3(expectedPos, m_followPoint.transform.position.y, m_followPoint.transform.position.z);
			
			m_lastPos = curPos;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		m_isDragging = false;
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		m_isDragging = true;
		// Seeding the last position here stops the first drag frame from jumping by the distance
		// moved since the previous drag.
		m_lastPos = Input.mousePosition;
	}

	/// <summary>
	/// Places the point with no clamp to m_regionX; m_followPoint must be assigned.
	/// </summary>
	public void setFollowerPos(float posX)
	{
		m_followPoint.transform.position = new Vector3(posX, m_followPoint.transform.position.y, m_followPoint.transform.position.z);
	}

}

/// <summary>
/// Mirrors renderer visibility into m_inCamera and forwards each change to optional callbacks.
/// </summary>
public class CameraVisibleCheck : MonoBehaviour {
	public delegate void OnVisible(CameraVisibleCheck self);
	public delegate void OnInVisible(CameraVisibleCheck self);

	public bool m_inCamera = false;
	public OnVisible m_onVisible = null;
	public OnInVisible m_onInvisible = null;

	void OnBecameInvisible()
	{
		if (m_onInvisible != null)
		{
			// The callback runs before m_inCamera changes, so it still reads the old state.
			m_onInvisible(this);
		}
		m_inCamera = false;
	}
	
	void OnBecameVisible()
	{
		if (m_onVisible != null)
		{
			m_onVisible(this);
		}
		m_inCamera = true;
	}

	/// <summary>
	/// Callbacks are dropped on disable, so listeners must register again after re-enabling.
	/// </summary>
	void OnDisable()
	{
		m_onVisible = null;
		m_onInvisible = null;
	}
}

/// <summary>
/// Rotates this transform by per-step changes in accelerometer reading, within offset bounds per
/// axis.
/// </summary>
public class CameraWithGyroscope : MonoBehaviour {
	public Vector2 offsetUpperBound;
	public Vector2 offsetLowerBound;

	/// <summary>
	/// Reading from the previous physics step; the difference with the new one drives rotation.
	/// </summary>
	Vector2 oldAcc;
	Vector2 newAcc;
	Vector2 deltaAngles = Vector2.zero;

	bool isRotating = false;//this frame is rotating or not


	// Use this for initialization
	void Start () {

		oldAcc = GetNowAcceleration ();

	}
	
	void FixedUpdate () {
		
		newAcc = GetNowAcceleration ();

		deltaAngles = newAcc - oldAcc;

		oldAcc = newAcc;


		//if the phone stops ,recovery the angle ,rounded up the values by 0.02
		if (isRotating == false) {
			// When still, changes under 0.02 count as noise, so a larger tilt is needed to start;
			// changes over 1.0 are dropped in both states.
			if (Mathf.Abs (deltaAngles.x) < 0.02f || Mathf.Abs(deltaAngles.x) > 1.0f) {
				deltaAngles = new Vector2 (0, deltaAngles.y);
			}
			if (Mathf.Abs (deltaAngles.y) < 0.02f || Mathf.Abs(deltaAngles.y) > 1.0f) {
				deltaAngles = new Vector2 (deltaAngles.x, 0);
			}
		} 
		//if the phone is rotating ,rounded up the values to minimun 
		else {
			// Once rotating, the threshold drops to 0.001 so slow tilting keeps moving.
			if (Mathf.Abs (deltaAngles.x) < 0.001f || Mathf.Abs(deltaAngles.x) > 1.0f) {
				deltaAngles = new Vector2 (0, deltaAngles.y);
			}
			if (Mathf.Abs (deltaAngles.y) < 0.001f|| Mathf.Abs(deltaAngles.y) > 1.0f) {
				deltaAngles = new Vector2 (deltaAngles.x, 0);
			}
		}


		//whether rotation
		if (deltaAngles.magnitude == 0) {
			isRotating = false;	
		} 
		else {
			isRotating = true;	
		}


		//limit rotate the angle between (-180, 180)
		Vector3 ea = transform.eulerAngles;
		// Unity reports eulerAngles in [0, 360); folding into [-180, 180] lets bounds be compared
		// with negative tilts.
		ea = new Vector3 (ClampAngleUnder180 (ea.x), ClampAngleUnder180 (ea.y), 0);


		//Keep x and y on the correct range of AngleLimit and on limiting the behavior of behavior matches. 
		if (ea.x + deltaAngles.x < offsetUpperBound.x && deltaAngles.x > 0) {
			transform.eulerAngles += new Vector3(deltaAngles.x, 0, 0) * 1000f * Time.deltaTime ;	
		} else if (ea.x + deltaAngles.x > offsetLowerBound.x && deltaAngles.x < 0) {
			transform.eulerAngles += new Vector3(deltaAngles.x, 0, 0)  * 1000f * Time.deltaTime ;
		}

		if (ea.y + deltaAngles.y< offsetUpperBound.y && deltaAngles.y > 0) {
			transform.eulerAngles += new Vector3(0, deltaAngles.y, 0)  * 1000f * Time.deltaTime ;	
		} else if (ea.y + deltaAngles.y > offsetLowerBound.y && deltaAngles.y < 0) {
			transform.eulerAngles += new Vector3(0, deltaAngles.y, 0)  * 1000f * Time.deltaTime ;
		}

	}


	//Get the vertical and horizontal velocities
	Vector2 GetNowAcceleration() {
		//Revered horizontally because the phone will send the wrong direction
		return new Vector2 (Input.acceleration.y , -Input.acceleration.x); 
	}

	/// <summary>
	/// Adds or subtracts 360 recursively until within [-180, 180]. Example: 350 becomes -10.
	/// </summary>
	float ClampAngleUnder180(float angle) {
		if (angle > 180.0f) {
			angle = ClampAngleUnder180 (angle - 360.0f);
		}
		if (angle < -180.0f) {
			angle = ClampAngleUnder180 (angle + 360.0f);
		}
		return angle;
	}
}

/// <summary>
/// Builds a row of digit sprites under this object, centered on it, for a whole number.
/// </summary>
public class DamageNumberFx : MonoBehaviour {
	/// <summary>
	/// Indexed by digit value, so element d is the prefab for digit d.
	/// </summary>
	public GameObject[] m_numberSprites;
	public Vector2 m_singleSize = Vector2.one;
	public float m_singleScale = 1;

	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setNumber(int damage, Color color) {
		// Removes digits from the previous call before building new ones.
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
		{
			List<GameObject> numberList = new List<GameObject>();
			int tmp = damage;
			bool stop = false;
			// Collects digits least significant first; the loop runs at least once, so 0 yields a
			// single 0. Example: 305 gives [5, 0, 3].
			while (!stop)
			{
				int restNum = tmp % 10;
				numberList.Add(m_numberSprites[restNum]);
				tmp/=10;
				if (tmp<=0)
				{
					stop=true;
				}
			}
			if (numberList.Count>0)
			{
				float modelUnitSize = m_singleSize.x * m_singleScale;
				float modelTotalSize = modelUnitSize * numberList.Count;
				for (int i=0; i<numberList.Count;i++)
				{
					// Index 0 is the ones digit and lands rightmost. Example: three digits of unit
					// 1 centered at 0 go to +1, 0, -1, reading 3 0 5.
					float baseX = this.transform.position.x + modelTotalSize/2 - modelUnitSize * (0.5f+i);
					
					GameObject modelText = Instantiate (numberList[i] as GameObject);
					modelText.transform.SetParent(this.transform);
					modelText.transform.position= new Vector3(baseX,this.transform.position.y,this.transform.position.z);
					modelText.transform.localScale = new Vector3(m_singleScale,m_singleScale,1);
					SpriteRenderer spirte = modelText.GetComponent<SpriteRenderer>();
					if (spirte != null)
					{
						// Tint applies only when the prefab has a SpriteRenderer on its root.
						spirte.color = color;
					}
				}
				
			}
		}

	}


}

/// <summary>
/// Queue entry for one floating text; the field default 1.2 is replaced by the constructor, whose
/// default is 1.
/// </summary>
[Serializable()]
public class DamageString
{
	public DamageTextController.TextType textType;
	public string showString = string.Empty;
	public float size = 1.2f;
	
	public DamageString(DamageTextController.TextType textType, string showString, float size = 1f)
	{
		this.textType = textType;
		this.showString = showString;
		this.size = size;
	}
}

public class DamageTextController : MonoBehaviour
{
	/// <summary>
	/// Values index textPrefabs, so prefab order must match this enum.
	/// </summary>
	public enum TextType
	{
		Damage = 0,
		MagicDamage,
		Heal,
		Real,
		DamageCritical,
		MagicDamageCritical,
		HealCritical,
		RealCritical,
		Miss,
		Immue,
		Resist,
		Guard
	}
	
	public TargetFollow targetFollow = null;
	public List<IngameSingleTextController> textPrefabs = null;
	
	private Queue<DamageString> waitingShowString = new Queue<DamageString>();
	/// <summary>
	/// Live texts per stackGroupID, oldest first; the last one sets the height the next text stacks
	/// above.
	/// </summary>
	private Dictionary<int, LinkedList<IngameSingleTextController>> textObjQueueList = new Dictionary<int, LinkedList<IngameSingleTextController>>();
	
	void Update()
	{
		// At most one queued string is shown per frame, spreading bursts of hits over successive
		// frames.
		if (waitingShowString.Count > 0)
		{
			DamageString damageStr = waitingShowString.Dequeue();
			// A type with no prefab is dequeued and dropped.
			if (textPrefabs.Count <= (int)damageStr.textType)
				return;
			
			IngameSingleTextController prefab = textPrefabs[(int)damageStr.textType];
			IngameSingleTextController ui = UIHandler.Instance.CreateUI(prefab.gameObject, UIHandler.ContainerType.BATTLEFIELD)
				.GetComponent<IngameSingleTextController>();
			ui.transform.localScale = prefab.transform.localScale;
			
			// -1 tells Init to start at the baseline; it stays when the group is new or empty.
			float lastPosY = -1;
			if (!textObjQueueList.ContainsKey(ui.stackGroupID))
				textObjQueueList.Add(ui.stackGroupID, new LinkedList<IngameSingleTextController>());
			else if (textObjQueueList[ui.stackGroupID].Count > 0)
				lastPosY = textObjQueueList[ui.stackGroupID].Last.Value.PosY;
			
			ui.Init(damageStr.showString, lastPosY, this.transform.position.x, this, damageStr.size);
			// Grouped by the new instance's stackGroupID, which it gets from the prefab.
			textObjQueueList[ui.stackGroupID].AddLast(ui);
		}
	}
	
	/// <summary>
	/// Only queues; Update shows the strings one per frame in call order.
	/// </summary>
	public void addOneString(TextType textType, string str, float size = 1.2f)
	{
		waitingShowString.Enqueue(new DamageString(textType, str, size));
	}
	
	/// <summary>
	/// Called when a text's end animation finishes: unlinks it from its stack and destroys it.
	/// </summary>
	public void RemoveText(IngameSingleTextController istc)
	{
		textObjQueueList[istc.stackGroupID].Remove(istc);
		Destroy(istc.gameObject);
	}

	void OnDestroy() {
		if (textObjQueueList != null) {
			foreach (LinkedList<IngameSingleTextController> stcQueue in textObjQueueList.Values) {
				// Count is read once up front because RemoveFirst shrinks the list on every pass.
				for (int i=0, size=stcQueue.Count; i<size; i++) {
					Destroy(stcQueue.First.Value.gameObject);
				  	stcQueue.RemoveFirst();
				}
			}
		}
		textObjQueueList = null;
	}
}

/// <summary>
/// Shows a character icon beside a text bubble; the bubble and the whole box are resized to the
/// laid-out text.
/// </summary>
public class DialogBox : MonoBehaviour {
	[SerializeField]
	private Image m_headIcon;
	[SerializeField]
	private RectTransform m_textBack;
	[SerializeField]
	private Text m_textBox;
	[SerializeField]
	private ContentSizeFitter m_textBoxFitter;
	[SerializeField]
	private RectTransform m_rect;
	[SerializeField]
	private CanvasGroup m_canvasGroup;

	public Vector2 Size{
		get{
			return m_rect.sizeDelta;
		}
	}

	public float Alpha{
		get{
			return m_canvasGroup.alpha;
		}
		set{
			m_canvasGroup.alpha = value;
		}
	}
	
	/// <summary>
	/// Text box width from the layout, used as the wrap limit.
	/// </summary>
	private float m_textBoxWidth;
	private string m_dialogString= string.Empty;

	void Awake()
	{
		m_canvasGroup = GetComponent<CanvasGroup>();
		m_rect = GetComponent<RectTransform>();
		m_textBoxWidth = m_textBox.rectTransform.sizeDelta.x;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Waits one frame so ContentSizeFitter has resized the text first. Example: text 200x40 and
	/// icon 64x64 give a back of 210x45 and a box of 304x74.
	/// </summary>
	IEnumerator setTextBack()
	{
		yield return null;
		m_textBack.sizeDelta = new Vector2(m_textBox.rectTransform.sizeDelta.x + 10, m_textBox.rectTransform.sizeDelta.y+5);
		
		float sizeX = m_textBack.sizeDelta.x + m_headIcon.rectTransform.sizeDelta.x +30;
		float sizeY = (m_textBack.sizeDelta.y > m_headIcon.rectTransform.sizeDelta.y ? m_textBack.sizeDelta.y : m_headIcon.rectTransform.sizeDelta.y) +10;
		
		m_rect.sizeDelta = new Vector2(sizeX, sizeY);
	}
	
	public void setDialogString(string str,int charaIndex)
	{
		m_dialogString = str;
		
		float teststrwidth = 0; 
		
		// Glyphs must be in the font texture before GetCharacterInfo can report them; unreported
		// ones add no width.
		m_textBox.font.RequestCharactersInTexture(m_dialogString, m_textBox.fontSize, m_textBox.fontStyle);
		CharacterInfo characterInfo; 
		// Sums glyph advances to estimate the one-line width at the box's font size and style.
		for (int i = 0, l = m_dialogString.Length; i < l; i++) { 
			char c = m_dialogString[i]; 
			bool tf = m_textBox.font.GetCharacterInfo(c, out characterInfo, m_textBox.fontSize, m_textBox.fontStyle); 
			if (tf) { 
				teststrwidth += characterInfo.advance; 
			} 
		} 
		
		m_textBox.text = m_dialogString;
		// Text narrower than the box sizes it both ways; wider text keeps the stored width with
		// only height fitted, so it wraps.
		if(teststrwidth < m_textBoxWidth)
		{
			m_textBoxFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
			m_textBoxFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		}
		else
		{
			m_textBoxFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
			m_textBoxFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
			m_textBox.rectTransform.sizeDelta = new Vector2(m_textBoxWidth, 0);
		}
		
		
		// Example: index 3 loads the icon named heroIcon_3.
		Sprite head = ImageLoader.LoadHeroIcon("heroIcon_"+charaIndex);
		m_headIcon.sprite = head;
		
		StartCoroutine(setTextBack());
	}
}

/// <summary>
/// Depth-first helpers that walk a GameObject and all its children.
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	/// fromLayer -1 moves every object; otherwise only objects on fromLayer change, but children
	/// are still visited.
	/// </summary>
	public static void setLayerRecursive(this GameObject gameObj, int fromLayer, int toLayer)
	{
		if (gameObj == null)
			return;
		if(gameObj.layer==fromLayer || fromLayer==-1)
		{
			gameObj.layer=toLayer;
		}
		for(int i=0;i<gameObj.transform.childCount;i++)
		{
			Transform tmp=gameObj.transform.GetChild(i);
			setLayerRecursive(tmp.gameObject,fromLayer, toLayer);
		}
		
	}

	public static void setRendererRecursive(this GameObject gameObj, Boolean isEnable)
	{
		if (gameObj == null)
			return;
		// Only renderers on the object itself; recursion reaches children, inactive ones included.
		Renderer[] arr = gameObj.GetComponents<Renderer>();
		foreach(Renderer ren in arr)
		{
			ren.enabled = isEnable;
		}
		for(int i=0;i<gameObj.transform.childCount;i++)
		{
			Transform tmp=gameObj.transform.GetChild(i);
			setRendererRecursive(tmp.gameObject, isEnable);
		}
		
	}

	public static void setRendererRecursive(this GameObject gameObj, string name, Color color)
	{
		if (gameObj == null)
			return;
		Renderer[] arr = gameObj.GetComponents<Renderer>();
		foreach(Renderer ren in arr)
		{
			// Renderer.material gives each renderer its own material instance, so shared materials
			// keep their color.
			ren.material.SetColor(name, color);
		}
		for(int i=0;i<gameObj.transform.childCount;i++)
		{
			Transform tmp=gameObj.transform.GetChild(i);
			setRendererRecursive(tmp.gameObject, name, color);
		}
		
	}
}

/// <summary>
/// Draws a line from m_start by placing m_end and stretching a middle piece; m_lineVector is
/// checked each frame and reapplied when changed.
/// </summary>
public class GemLine : MonoBehaviour {
	[SerializeField]
	private GameObject m_start;
	[SerializeField]
	private GameObject m_length;
	[SerializeField]
	private GameObject m_end;
	private Vector2 m_currentLineVector;
	public Vector2 m_lineVector = Vector2.zero;
	/// <summary>
	/// Length of the middle piece at x scale 1.
	/// </summary>
	public float m_originalLineLength = 100.0f;

	// Use this for initialization
	void Start () {
	setLine(m_lineVector);
	}
	
	// Update is called once per frame
	void Update () {
		if (m_currentLineVector != m_lineVector)
		{
		setLine(m_lineVector);
		}
	}

	public void setLine(Vector2 lineVector)
	{
	m_currentLineVector = lineVector;
		// End goes at start plus the vector and the middle at half of it, all in local space.
		m_end.transform.localPosition = new Vector3(m_start.transform.localPosition.x + m_currentLineVector.x, m_start.transform.localPosition.y + m_currentLineVector.y, m_start.transform.localPosition.z);
		m_length.transform.localPosition = new Vector3(m_start.transform.localPosition.x + m_currentLineVector.x/2, m_start.transform.localPosition.y + m_currentLineVector.y/2, m_start.transform.localPosition.z);
		// Example: vector (100, 100) gives 45 degrees and length 141.4, so x scale 1.414 with the
		// default length 100.
		float angle=Mathf.Atan2(lineVector.y, lineVector.x)*Mathf.Rad2Deg;
		m_length.transform.localRotation = Quaternion.Euler(0, 0, angle);
		float lengthScale=Vector2.Distance(Vector2.zero, lineVector)/m_originalLineLength;
		m_length.transform.localScale = new Vector3(lengthScale, m_length.transform.localScale.y, m_length.transform.localScale.z);
	}
}

/* resize main camera size relative to its original size */

[RequireComponent(typeof(Camera))]
public class IngameCameraSizeAdjust : MonoBehaviour
{
	private Camera m_camera = null;
	private float originSize;
	public float resizeSpeed = 1; // relative speed ,1 means 1 per second
	/// <summary>
	/// Target and current size as multiples of the orthographic size saved in Awake.
	/// </summary>
	private float targetRelativeSize = 1;
	private float nowRelativeSize = 1;

	void Awake()
	{
		m_camera = GetComponent<Camera>();
		originSize = m_camera.orthographicSize; // save original camera size
	}
	
	void Update()
	{

		// Steps toward the target at resizeSpeed per second and snaps to it instead of
		// overshooting. Example: from 1 to 1.5 at speed 1 takes 0.5 s.
		if (nowRelativeSize > targetRelativeSize) {
			nowRelativeSize-=resizeSpeed * Time.deltaTime;
			if (nowRelativeSize < targetRelativeSize){
				nowRelativeSize= targetRelativeSize;
			}
			m_camera.orthographicSize = nowRelativeSize * originSize;
		} else if (nowRelativeSize < targetRelativeSize) {
			nowRelativeSize+=resizeSpeed * Time.deltaTime;
			if (nowRelativeSize > targetRelativeSize){
				nowRelativeSize= targetRelativeSize;
			}
			m_camera.orthographicSize = nowRelativeSize * originSize;
		}
	}
	
	/// <summary>
	/// Only sets the goal; Update does the easing. The default 1 returns to the original size.
	/// </summary>
	public void SetTargetSize(float relativeSize = 1)
	{
		targetRelativeSize = relativeSize;
	}

	public float GetNowRelativeSize()
	{
		return nowRelativeSize;
	}

}

/// <summary>
/// One floating text, placed above the previous text in its group and removed through its
/// controller when its animation ends.
/// </summary>
public class IngameSingleTextController : MonoBehaviour
{
	public UnityEngine.UI.Text text;
	public Animator m_animator;
	
	/// <summary>
	/// Texts with equal IDs stack above one another.
	/// </summary>
	public int stackGroupID = 0;
	private float m_posY = 0;
	public float PosY{ get { return m_posY; } }
	
	public Vector2 rangeMin = Vector2.zero;
	public Vector2 rangeMax = Vector2.zero;
	/// <summary>
	/// Vertical step above the previous text.
	/// </summary>
	public float yDelta = 0.2f;
	
	private DamageTextController parent = null;
	
	private EndStateBehavior m_OnEnd = null;
	
	public void Init(string text, float lastPosY, float posX, DamageTextController parent, float size = 1.2f)
	{
		this.parent = parent;
		
		// Hooks the Animator's end-state behaviour so reaching it removes this text.
		m_OnEnd = m_animator.GetBehaviour<EndStateBehavior>();
		if (m_OnEnd != null)
		{
			m_OnEnd.m_onEnd = OnAnimationEnd;
		}
		
		this.text.text = text;
		float posY = 0;
		// Baseline is ground y plus rangeMin.y; later texts step yDelta up and wrap back past
		// rangeMax.y. Example: ground 0, rangeMin.y 1, rangeMax.y 1.5, yDelta 0.2 give 1, 1.2,
		// 1.4, then 1.6 wraps to 1.
		if (lastPosY == -1)
		{
			posY = BattleContorller.Instance.m_ground.position.y + rangeMin.y;
		}
		else
		{
			posY = lastPosY + yDelta;
			if (posY > rangeMax.y)
			{
				posY = BattleContorller.Instance.m_ground.position.y + rangeMin.y;
			}
		}
		m_posY = posY;
		// x is the controller's x plus a random amount in [rangeMin.x, rangeMax.x].
		this.transform.position = new Vector3(posX + UnityEngine.Random.Range(rangeMin.x, rangeMax.x), posY, 0);
		this.transform.localScale = Vector3.one * size;
	}
	
	public void OnAnimationEnd()
	{
		if (parent != null)
			parent.RemoveText(this);
	}
}

/// <summary>
/// Shows a fill level by sliding a mask sideways from the bar's start position.
/// </summary>
public class MaskBar : MonoBehaviour {

	public enum BarDirection{
		RIGHT_TO_LEFT,LEFT_TO_RIGHT
	};

	[SerializeField]
	private RectTransform m_mask;
	[SerializeField]
	private RectTransform m_bar;

	[Range(0,1)]
	public float m_value = 0.5f;
	public BarDirection m_diretion;
	/// <summary>
	/// Last applied value; Update reapplies when m_value changes, for example from the Inspector.
	/// </summary>
	private float m_currentValue;
	private Vector3 m_centerPos;
	private float m_barLength;

	void Start () {
		// The start position is where the bar shows full.
		m_centerPos = transform.position;
		if (m_mask != null)
		{
			m_barLength = m_mask.rect.width;
		}
		setValue(m_value);
	}
	
	// Update is called once per frame
	void Update () {
		if (m_currentValue != m_value)
		{
			setValue(m_value);
		}
	}
	public void setValue(float _value)
	{
		_value = Mathf.Clamp01(_value);
		m_currentValue = m_value = _value;
		if (m_mask != null && m_bar != null)
		{
			// delta is the empty fraction, and the mask moves by that fraction of its width.
			// Example: value 0.25, width 200, RIGHT_TO_LEFT moves the mask 150 left.
			float delta = 1- m_value;
			switch(m_diretion)
			{
				case BarDirection.RIGHT_TO_LEFT:
					m_mask.position = new Vector3(m_centerPos.x - m_barLength*delta, m_centerPos.y, m_centerPos.z);
					break;
				case BarDirection.LEFT_TO_RIGHT:
					m_mask.position = new Vector3(m_centerPos.x + m_barLength*delta, m_centerPos.y, m_centerPos.z);
					break;
				default: break;
			}
			// Puts the bar back at the start position after the mask moves, so only the mask
			// shifts.
			m_bar.position = new Vector3(m_centerPos.x, m_centerPos.y, m_centerPos.z);
		}
	}
}

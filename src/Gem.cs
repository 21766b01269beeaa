/*
 * Drives one gem on a UI match board: it shows its value through sprites and animator triggers,
 * starts and ends selection paths kept by the GemController singleton from pointer input, and
 * animates moves between GemGrid cells. A gem and its cell stay linked through GemGrid.setGem,
 * which reparents the gem and calls setGrid. With AutoFallCheck on, FixedUpdate runs checkFalling,
 * which looks ahead in the fall direction past cells whose gems are PRE_RESPAWN or RESPAWN_FALL,
 * swaps with the farthest one and runs fallForTarget. Each fall ends by turning the gem Rainbow on
 * a rainbow cell, or restoring its earlier value elsewhere, and then notifies gemChangeCallback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class Gem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	[SerializeField] private Image m_gemImage;
	[SerializeField] private Image m_iconMask;
	[SerializeField] private Image m_skillImage;
	[SerializeField] private CanvasGroup m_canvasGroup;
	[SerializeField] private Animator m_animator;
	[SerializeField] private GameObject dieMask;

	protected GemValue m_value;
	protected GemGrid m_grid;
	protected float m_cancelHeight;
	protected bool m_autoFallCheck;
	/// <summary>
	/// The fall coroutines write this field directly rather than through State, so their FALL,
	/// RESPAWN_FALL and IDEL changes fire no animator trigger and change no sprite.
	/// </summary>
	public GemState m_state;

	private AudioClip audioClip;
	/// <summary>
	/// Value held from before the gem turned Rainbow on a rainbow cell, and put back when it lands
	/// on a normal cell. It starts as Normal_Red, so a gem that is Rainbow before it ever saved a
	/// value reverts to red.
	/// </summary>
	private GemValue lastValue = GemValue.Normal_Red;

	private int m_count = 0;

	public UnityEngine.UI.Text countText;

	/// <summary>
	/// A positive count is written into countText and shown; zero or a negative count hides it.
	/// countText must be assigned before the first set.
	/// </summary>
	public int Count {
		get { return m_count; }

		set{ 
			m_count = value;
			if (m_count > 0) {
				countText.text = m_count.ToString ();
				countText.gameObject.SetActive (true);
			} else {
				countText.gameObject.SetActive (false);
			}
		}
	}

	private bool m_isDied = false;

	public bool IsDied {
		get{ return m_isDied;}
	}

	/// <summary>
	/// Shared by every gem. A fall copies the speed when it starts but reads the acceleration on
	/// each step, so changing FallAcceleration also affects falls already running.
	/// </summary>
	protected static float m_fallingSpeed = 300;
	protected static float m_fallingAcceleration = 100;
	public static float FallSpeed{
		get {return m_fallingSpeed;}
		set{ m_fallingSpeed = value;}
	}

	public static float FallAcceleration{
		get {return m_fallingAcceleration;}
		set{ m_fallingAcceleration = value;}
	}

	/// <summary>
	/// The Rainbow test against m_value runs before m_value is assigned, so it sees the old value
	/// and only a change out of Rainbow fires SetImageNormal. Special values shrink the mask to 70%
	/// and grow the skill icon to 90 units square; other values restore full mask scale and 65
	/// units. gemChangeCallback fires on every assignment, even when the value is unchanged.
	/// </summary>
	public GemValue Value
	{
		get { return m_value; }
		set { 
			if(value == GemValue.Rainbow)
			{
				m_animator.SetTrigger("SetImageRainbow");
				m_skillImage.gameObject.SetActive (false);
			}
			else {
				m_skillImage.sprite = GemController.Instance.GetSkillIconSprite(value);
				m_skillImage.gameObject.SetActive (true);

				if (m_value == GemValue.Rainbow) {
					m_animator.SetTrigger ("SetImageNormal");
				}
			}

			m_value = value;
			m_gemImage.sprite = GemController.Instance.GetGemSprite(m_value);
			m_iconMask.sprite = GemController.Instance.GetGemSprite(m_value);

			if(value == GemValue.Special_Red || value == GemValue.Special_Blue || value == GemValue.Special_Green)
			{
				m_iconMask.transform.localScale = Vector3.one * 0.7f;
				m_skillImage.color = UnityEngine.Color.white;
				m_skillImage.GetComponent<RectTransform>().sizeDelta = Vector2.one * 90;
			}
			else {
				m_iconMask.transform.localScale = Vector3.one;
				m_skillImage.GetComponent<RectTransform> ().sizeDelta = Vector2.one * 65;
			}
				
			if(GemController.Instance.gemChangeCallback != null)
			{
				GemController.Instance.gemChangeCallback();
			}
		}
	}

	public enum GemValue{
		Normal_Red = 0,
		Normal_Blue,
		Normal_Green,
		Special_Red,
		Special_Blue,
		Special_Green,
		Rainbow  = 99,
		ClearableRock = 100,
		UnclearableRock = 101
	}

	public GemGrid GetGrid{
		get{ return this.m_grid;}
	}

	public enum GemState{
		IDEL = 0,
		SELECT,
		DISAPPEAR,
		FALL,
		PRE_RESPAWN,
		RESPAWN_FALL,
		RESPAWN,
		COUNT
	}

	/// <summary>
	/// IDEL turns raycast blocking back on after pointer-down or drag-begin turned it off. FALL
	/// sets nothing, and RESPAWN_FALL and COUNT have no case, so none of them touches the animator.
	/// </summary>
	public GemState State {
		get{ return m_state; }
		set{
			this.m_state = value;
			switch(this.m_state)
			{
			case GemState.IDEL:
				this.m_gemImage.sprite = GemController.Instance.GetGemSprite (this.Value);
				this.m_animator.SetTrigger ("Idle");
				this.m_canvasGroup.blocksRaycasts = true;
				break;

			case GemState.SELECT:
				this.m_gemImage.sprite = GemController.Instance.GetSelectGemSprite (this.Value);
				this.m_animator.SetTrigger ("Select");
				break;

			case GemState.DISAPPEAR:
				this.m_gemImage.sprite = GemController.Instance.GetGemSprite (this.Value);
				this.m_animator.SetTrigger ("Disappear");
				break;

			case GemState.FALL:
				break;

			case GemState.PRE_RESPAWN:
				this.m_animator.SetTrigger ("Pre_Respawn");
				break;

			case GemState.RESPAWN:
				this.m_gemImage.sprite = GemController.Instance.GetGemSprite (this.Value);
				this.m_animator.ResetTrigger ("Pre_Respawn");
				this.m_animator.SetTrigger ("Respawn");
				break;
			}
		}
	}

	public bool AutoFallCheck{
		get{ return m_autoFallCheck;}
		set{ this.m_autoFallCheck = value;}
	}

	/// <summary>
	/// ResetTrigger only clears a MaskSelect trigger the animator has not consumed yet; it does not
	/// leave a state already entered.
	/// </summary>
	public void SetMaskSelect(bool isSelect = true)
	{
		if (isSelect) 
		{
			this.m_animator.SetTrigger ("MaskSelect");
		}
		else
		{
			this.m_animator.ResetTrigger ("MaskSelect");
		}
	}

	public void SetOtherSelect(int combo)
	{
		this.m_animator.SetInteger("Combo",combo);

		m_animator.SetTrigger ("OtherSelect");
	}

	// Use this for initialization
	void Start () {
		// Screen height scaled by 550/640; a screen 1280 pixels high gives 1100.
		this.m_cancelHeight = UnityEngine.Screen.height * 550 / 640f;
		// Loaded once per gem; if the clip stays null the landing sound is skipped.
		this.audioClip = DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameCubePress", "Assets/Media/Ingame/Sound/{0}.ogg", "Ingame_Sound.unity3d");
		this.countText.gameObject.SetActive (false);
	}

	void FixedUpdate()
	{
		if (this.m_autoFallCheck) {
			this.checkFalling ();
		}
	}

	/// <summary>
	/// Moves the gem from a given point onto its current cell. The cell's position is read again
	/// each step, so the gem follows a cell that moves. It stops once its offset from the cell,
	/// projected on the starting direction, turns positive, meaning it has passed the cell, and
	/// then it snaps on. Speed starts at FallSpeed and grows by FallAcceleration per step: with the
	/// defaults and a 0.02 s step, moves cover 6, 8, 10 units and so on.
	/// </summary>
	IEnumerator fallFromStart(UnityEngine.Vector2 from)
	{
		this.m_state = Gem.GemState.RESPAWN_FALL;
		UnityEngine.Vector2 newPos = new UnityEngine.Vector2 (this.m_grid.gameObject.transform.position.x, this.m_grid.gameObject.transform.position.y);
		UnityEngine.Vector2 forward = newPos - from;
		forward = forward.normalized;
		this.transform.position = new UnityEngine.Vector3(from.x, from.y, this.transform.position.z);

		UnityEngine.Vector2 dis = new UnityEngine.Vector2 (this.transform.position.x - newPos.x, this.transform.position.y - newPos.y);
		float speed = Gem.m_fallingSpeed;
		bool end = false;

		while (!end) 
		{
			UnityEngine.Vector2 movePos = new UnityEngine.Vector2 (this.transform.position.x, this.transform.position.y);
			movePos += forward * UnityEngine.Time.deltaTime * speed;
			speed += Gem.m_fallingAcceleration;
			this.transform.position = new UnityEngine.Vector3(movePos.x, movePos.y, this.transform.position.z);

			newPos = new UnityEngine.Vector2 (this.m_grid.gameObject.transform.position.x, this.m_grid.gameObject.transform.position.y);

			dis.x = this.transform.position.x - newPos.x;
			dis.y = this.transform.position.y - newPos.y;
			float dot = UnityEngine.Vector3.Dot (dis, forward);
			if (dot > 0) 
			{ 
				this.transform.position = new UnityEngine.Vector3(newPos.x, newPos.y, this.transform.position.z);
				end = true;
			}
			else
			{
				yield return new UnityEngine.WaitForFixedUpdate();
			}
		}
		// A cell in Rainbow state turns the gem Rainbow after saving its colour; landing Rainbow
		// on a normal cell restores the saved colour.
		if (this.m_grid.State == GemGrid.GridState.Rainbow) {
			if (this.Value != Gem.GemValue.Rainbow) {
				lastValue = this.Value;
			}
			this.Value = Gem.GemValue.Rainbow;
		} else {
			if (this.Value == Gem.GemValue.Rainbow) {
				Value = lastValue;
			}
		}

		// The sound plays from a temporary object destroyed after the clip length scaled by
		// timeScale; nothing plays when sound is off or the clip is missing.
		if (DataManager.Instance != null && DataManager.Instance.clientCacheData != null && DataManager.Instance.clientCacheData.isSoundOn && audioClip != null) {
			GameObject go = new GameObject("One shot audio");
			AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
			source.clip = this.audioClip;
			source.volume = 1.0f;
			source.Play();
			GameObject.Destroy(go, this.audioClip.length * UnityEngine.Time.timeScale);
		}

		// checkFalling runs after the gem is IDEL again because it acts only on idle gems, so the
		// gem keeps falling while cells ahead hold respawning gems.
		this.m_state = Gem.GemState.IDEL;
		if (GemController.Instance.gemChangeCallback != null) {
			GemController.Instance.gemChangeCallback ();
		}
		this.checkFalling ();
		yield return null;
	}

	/// <summary>
	/// Moves the gem from its current cell to grid. grid.setGem relinks and reparents it, and
	/// because the state is already FALL it leaves the position alone; the gem is then placed on
	/// the old cell to start from there. A gem that entered in PRE_RESPAWN returns to that state on
	/// landing and skips the callback.
	/// </summary>
	public IEnumerator fallForTarget(GemGrid grid)
	{
		bool preRespawn = false;
		if (this.m_state == Gem.GemState.PRE_RESPAWN) {
			preRespawn = true;
		}
		this.m_state = Gem.GemState.FALL;
		GemGrid origParent = this.m_grid;
		grid.setGem (this);
		UnityEngine.Vector2 origPos = new UnityEngine.Vector2 (origParent.gameObject.transform.position.x, origParent.gameObject.transform.position.y);
		UnityEngine.Vector2 newPos = new UnityEngine.Vector2 (grid.gameObject.transform.position.x, grid.gameObject.transform.position.y);
		UnityEngine.Vector2 forward = newPos - origPos;
		forward = forward.normalized;
		this.transform.position = new UnityEngine.Vector3(origPos.x, origPos.y, this.transform.position.z);

		UnityEngine.Vector2 dis = new UnityEngine.Vector2 (this.transform.position.x - newPos.x, this.transform.position.y - newPos.y);
		float speed = Gem.m_fallingSpeed;
		bool end = false;

		while (!end) 
		{
			UnityEngine.Vector2 movePos = new UnityEngine.Vector2 (this.transform.position.x, this.transform.position.y);
			movePos += forward * UnityEngine.Time.deltaTime * speed;
			speed += Gem.m_fallingAcceleration;
			this.transform.position = new UnityEngine.Vector3(movePos.x, movePos.y, this.transform.position.z);

			dis.x = this.transform.position.x - newPos.x;
			dis.y = this.transform.position.y - newPos.y;
			float dot = UnityEngine.Vector3.Dot (dis, forward);
			// On passing the target, a next cell whose gem is still respawning is swapped in: that
			// gem moves into the current cell, and this gem takes the next cell as its target and,
			// after one frame, keeps moving with the same speed and direction.
			if (dot > 0) { 
				GemController ctrl = GemController.Instance;

				GemGrid nextGrid = null;
				switch(GemController.Instance.m_fallingType)
				{
				case GemController.GemFallType.LEFT_TO_RIGHT:
					// LEFT_TO_RIGHT looks at the next column and TOP_TO_BOTTOM at the next row;
					// any other fall type leaves nextGrid null and the fall ends here.
					nextGrid = ctrl.getTargetGrid ((int)this.m_grid.Coordinate.x + 1, (int)this.m_grid.Coordinate.y);
					break;

				case GemController.GemFallType.TOP_TO_BOTTOM:
					nextGrid = ctrl.getTargetGrid ((int)this.m_grid.Coordinate.x, (int)this.m_grid.Coordinate.y + 1);
					break;
				}

				if (nextGrid != null) {
					if (nextGrid.GetGem.State == Gem.GemState.PRE_RESPAWN || nextGrid.GetGem.State == Gem.GemState.RESPAWN_FALL) {
						Gem preRespawnGem = nextGrid.GetGem;
						this.m_grid.setGem (preRespawnGem);
						UnityEngine.Vector2 orig = new UnityEngine.Vector2 (this.transform.position.x, this.transform.position.y);
						newPos = new UnityEngine.Vector2 (nextGrid.transform.position.x, nextGrid.transform.position.y);
						nextGrid.setGem (this);
						this.transform.position = new UnityEngine.Vector3 (orig.x, orig.y, this.transform.position.z);
						yield return null;
					} else {
						this.transform.position = new UnityEngine.Vector3(newPos.x, newPos.y, this.transform.position.z);
						end = true;
					}
				}
				else
				{
					this.transform.position = new UnityEngine.Vector3(newPos.x, newPos.y, this.transform.position.z);
					end = true;
				}

			}
			else
			{
				yield return new UnityEngine.WaitForFixedUpdate();
			}
		}

		if (this.m_grid.State == GemGrid.GridState.Rainbow) {
			if (this.Value != Gem.GemValue.Rainbow) {
				lastValue = this.Value;
			}
			this.Value = Gem.GemValue.Rainbow;
		} else {
			if (this.Value == Gem.GemValue.Rainbow) {
				Value = lastValue;
			}
		}

		if (preRespawn) {
			this.m_state = Gem.GemState.PRE_RESPAWN;
		} else {
			this.m_state = Gem.GemState.IDEL;
			if (GemController.Instance.gemChangeCallback != null) {
				GemController.Instance.gemChangeCallback ();
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Does the same as OnPointerDown; whichever runs first starts the path, and the IsDragging
	/// check keeps the second from adding the cell again.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
		if (GemController.Instance.IsEnableDragging) {
			if (m_state != GemState.IDEL) {
				return;
			}

			if (m_grid != null) {
				if (!m_grid.AbleToSelect) {
					return;
				}
			}

			if (!GemController.Instance.IsDragging) {
				GemController.Instance.IsDragging = true;
				if (m_grid != null) {
					GemController.Instance.addSelectPath (m_grid);
				}
			}
			this.m_canvasGroup.blocksRaycasts = false;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	/// <summary>
	/// The path is evaluated only if it holds at least m_minDragCount cells: with a minimum of 3, a
	/// two-cell path is just cleared. When both this and OnPointerUp fire, the second finds
	/// IsDragging false and only restores raycast blocking.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData)
	{
		if (GemController.Instance.IsDragging) {
			int minDragCount = GemController.Instance.m_minDragCount;
			if (GemController.Instance.SelectPath.Count >= minDragCount) {
				GemController.Instance.pathCalculate ();
			}
			GemController.Instance.IsDragging = false;
			GemController.Instance.clearSelectPath ();


		}
		this.m_canvasGroup.blocksRaycasts = true;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (GemController.Instance.IsEnableDragging) {
			if (m_state != GemState.IDEL) {
				return;
			}
			if (m_grid != null) {
				if (!m_grid.AbleToSelect) {
					return;
				}
			}
			if (!GemController.Instance.IsDragging) {
				GemController.Instance.IsDragging = true;
				if (m_grid != null) {
					GemController.Instance.addSelectPath (m_grid);
				}
			}
			this.m_canvasGroup.blocksRaycasts = false;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (GemController.Instance.IsDragging) {
			int minDragCount = GemController.Instance.m_minDragCount;
			if (GemController.Instance.SelectPath.Count >= minDragCount) {
				
				GemController.Instance.pathCalculate ();
			}
			GemController.Instance.IsDragging = false;
			GemController.Instance.clearSelectPath ();
		}
		this.m_canvasGroup.blocksRaycasts = true;
		this.m_canvasGroup.blocksRaycasts = true;
	}

	/// <summary>
	/// Only records the cell; GemGrid.setGem does the reparenting and positioning.
	/// </summary>
	public void setGrid(GemGrid grid)
	{
		this.m_grid = grid;
	}

	/// <summary>
	/// Acts only on a PRE_RESPAWN gem that has a cell. Setting State to IDEL fires Idle and resets
	/// the sprite and raycasts; the coroutine's first step then switches to RESPAWN_FALL before
	/// StartCoroutine returns. The start lies 110 units times the map scale before the cell, left
	/// for LEFT_TO_RIGHT and above for TOP_TO_BOTTOM; a scale of 0.5 gives 55 units.
	/// </summary>
	public void fallFromStart()
	{
		if (this.m_grid != null) {
			if (this.m_state == Gem.GemState.PRE_RESPAWN) {
				this.m_animator.ResetTrigger ("Pre_Respawn");
				this.State = Gem.GemState.IDEL;

				GemController ctrl = GemController.Instance;
				switch (ctrl.m_fallingType) {
				case GemController.GemFallType.LEFT_TO_RIGHT:
					StartCoroutine (this.fallFromStart (new UnityEngine.Vector2 (this.m_grid.transform.position.x - 110 * ctrl.m_gemMapScaleX, this.m_grid.transform.position.y)));
					break;

				case GemController.GemFallType.TOP_TO_BOTTOM:
					StartCoroutine (this.fallFromStart (new UnityEngine.Vector2 (this.m_grid.transform.position.x, this.m_grid.transform.position.y + 110 * ctrl.m_gemMapScaleY)));
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sets the flag read by IsDied and shows or hides the die mask to match.
	/// </summary>
	public void SetDieMask(bool isActive)
	{
		this.m_isDied = isActive;
		dieMask.SetActive (isActive);
	}

	/// <summary>
	/// Only an idle gem with a cell acts. From the next cell in the fall direction it walks on
	/// while each gem there is PRE_RESPAWN or RESPAWN_FALL, keeping the last such cell, and stops
	/// at any other gem or the board edge. Falling top to bottom from row 2, with rows 3 and 4
	/// respawning and row 5 normal, the target is row 4: the respawning gem moves into this cell
	/// and this gem falls to row 4.
	/// </summary>
	public void checkFalling()
	{
		if (this.m_grid != null) {
			if (this.m_state == Gem.GemState.IDEL) {
				GemController ctrl = GemController.Instance;
				GemGrid targetGrid = null;
				GemGrid respawnGrid = null;
				int start = 0;

				switch (ctrl.m_fallingType) 
				{
				case GemController.GemFallType.LEFT_TO_RIGHT:
					start = (int)this.m_grid.Coordinate.x + 1;
					targetGrid = ctrl.getTargetGrid (start, (int)this.m_grid.Coordinate.y);
					break;

				case GemController.GemFallType.TOP_TO_BOTTOM:
					start = (int)this.m_grid.Coordinate.y + 1;
					targetGrid = ctrl.getTargetGrid ((int)this.m_grid.Coordinate.x, start);
					break;
				}

				if (targetGrid != null) {
					while (targetGrid.GetGem.State == Gem.GemState.PRE_RESPAWN || targetGrid.GetGem.State == Gem.GemState.RESPAWN_FALL) {
						respawnGrid = targetGrid;
						start++;
						switch (ctrl.m_fallingType) {
						case GemController.GemFallType.LEFT_TO_RIGHT:
							targetGrid = ctrl.getTargetGrid (start, (int)this.m_grid.Coordinate.y);
							break;

						case GemController.GemFallType.TOP_TO_BOTTOM:
							targetGrid = ctrl.getTargetGrid ((int)this.m_grid.Coordinate.x, start);
							break;

						default:
							targetGrid = null;
							break;
						}
						if (targetGrid == null) {
							break;
						}
					}

					if (respawnGrid != null) {
						Gem gem = respawnGrid.GetGem;
						// A gem still in RESPAWN_FALL is not snapped by setGem; its coroutine
						// rereads its cell's position each step, so it heads for this cell
						// instead.
						this.m_grid.setGem (gem);
						StartCoroutine (this.fallForTarget (respawnGrid));
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike the Value setter, this does not treat Rainbow apart: the icon shows whenever a sprite
	/// comes back.
	/// </summary>
	public void ReloadIcon()
	{
		m_skillImage.sprite = GemController.Instance.GetSkillIconSprite(m_value);
		m_skillImage.gameObject.SetActive (m_skillImage.sprite != null);
	}
}

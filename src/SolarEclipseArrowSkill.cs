/*
 * Runs a volley skill: it spawns several beam arrows at random points ahead of the caster, plays a
 * rising preview, fires the arrows one after another, and then releases them together. `Start`
 * calls `initialize` to place the skill and widen its range to the camera edge, then `startSkill`
 * to build the arrows and start the `startArrow` coroutine. `Update` waits while the preview runs,
 * then finishes once every arrow is inactive. After finishing it either restarts or destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SolarEclipseArrowSkill : BaseSkill
{
	[SerializeField] private GameObject m_arrowPrefab;
	[SerializeField] private GameObject m_prepare;
	/// <summary>
	/// x is the height arrows start from and the height the preview rises by; y is the height they
	/// aim at.
	/// </summary>
	[SerializeField] private Vector2 m_upDownBound = new Vector2(25f, 0);
	[SerializeField] private float m_range = 20f;
	[SerializeField] private int m_arrowCount = 9;
	[SerializeField] private float m_prepareTime = 0.3f;
	[SerializeField] private float m_timeOffset = 0.05f;
	[SerializeField] private float m_waitForHold = 0.1f;
	[SerializeField] private bool m_loop;

	public float Range
	{
		get { return m_range; }
		set { m_range = value; }
	}

	/// <summary>
	/// True during the preview and the firing loop; while it is set, `Update` does not test whether
	/// the arrows have died.
	/// </summary>
	private bool m_waitForPrepare;
	private List<BeamSkillUnit> m_arrowList = new List<BeamSkillUnit>();
	private MaskCaller m_selfCaller;
	private string m_layerName = "FX";

	private void Start()
	{
		initialize();
		startSkill();
	}

	private void Update()
	{
		if (!m_isFinished)
		{
			if (m_waitForPrepare)
			{
				return;
			}
			// The volley ends only when every arrow's GameObject is inactive.
			bool arrowDie = true;
			foreach (var arrow in m_arrowList)
			{
				if (arrow.gameObject.activeSelf)
				{
					arrowDie = false;
					break;
				}
			}

			if (arrowDie)
			{
				// Setting `m_isFinished` here means the restart or destroy happens on the next
				// frame, after the arrows are gone and the black mask has faded out.
				m_isFinished = true;
				foreach (var arrow in m_arrowList)
				{
					Destroy(arrow.gameObject);
				}

				m_arrowList.Clear();
				BattleContorller.Instance.blackMaskFadeOut(m_selfCaller);
			}
		}
		else
		{
			if (m_loop)
			{
				// `m_arrowList` was cleared when the last volley ended, so each loop builds a new
				// set of arrows.
				startSkill();
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
	
	private void OnHit(GameObject target)
	{
		if (m_parentController != null)
		{
			BattleUnitController hitobject = target.GetComponent<BattleUnitController>();
			hitFunction(m_parentController, hitobject, m_skillDamageMultiple, m_skillDamageAdd, AtkAttri.NORMAL);
		}
	}

	IEnumerator startArrow()
	{
		m_waitForPrepare = true;
		// Waits one frame before reading the cast point.
		yield return null;
		var preparePos = transform.position;
		//在施法点1显示预告
		if (m_parentController != null && m_parentController.m_skillCastPointList != null && m_parentController.m_skillCastPointList.Count > 0)
		{
			preparePos = m_parentController.m_skillCastPointList[0].position;
		}
		var origY = preparePos.y;
		//向上生长
		m_prepare.transform.rotation = Quaternion.Euler(0,0,90);
		m_prepare.gameObject.SetActive(true);
		bool end = false;
		float timeCounter = 0;
		// Moves the preview up from `origY` over `m_prepareTime` seconds; the final step is not
		// clamped, so its last position can slightly overshoot `m_upDownBound.x`.
		while (!end)
		{
			if (timeCounter > m_prepareTime)
			{
				timeCounter = m_prepareTime;
				end = true;
				break;
			}

			yield return null;
			timeCounter += Time.deltaTime;
			var move = Mathf.Lerp(0, m_upDownBound.x, timeCounter / m_prepareTime);
			m_prepare.transform.position = new Vector3(m_prepare.transform.position.x, origY + move,
				m_prepare.transform.position.z);
		}

		//发射
		for (int i = 0; i < m_arrowList.Count; i++)
		{
			// Arrows fire `m_timeOffset` seconds apart; with 9 arrows and 0.05 s, the last one
			// starts about 0.4 s after the first.
			m_arrowList[i].gameObject.SetActive(true);
			m_arrowList[i].startBeam();
			yield return new WaitForSeconds(m_timeOffset);
		}

		m_waitForPrepare = false;

		// Waits until the last arrow reaches HOLD; `startSkill` always creates `m_arrowCount`
		// arrows first, so a count of 0 would make this index invalid.
		while (m_arrowList[m_arrowList.Count-1].State != BeamSkillUnit.BeamState.HOLD)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(m_waitForHold);
		foreach (var arrow in m_arrowList)
		{
			// The hold time of 999 set in `startSkill` keeps the arrows held, so this call is what
			// releases them all together.
			arrow.holdCancel();
		}
		
		BattleContorller.Instance.cameraTrembling(0.3f, 0.5f);
	}

	//开始技能效果
	private void startSkill()
	{
		for (int i = 0; i < m_arrowCount; i++)
		{
			float distance = 2f;
			if (m_parentController != null)
			{
				distance = m_parentController.Width;
			}
			// The start x is random between the caster's width (2 with no caster) and `m_range`,
			// in the facing direction: facing left at x=10 with width 2 and range 20 gives x
			// between -10 and 8.
			Vector3 destination = new Vector3(Random.Range(distance, m_range) * (m_facingRight ? 1 : -1) +
			                                  transform.position.x, m_upDownBound.x);
			Vector3 target = new Vector3(Random.Range(distance, m_range) * (m_facingRight ? 1 : -1) +
			                             transform.position.x, m_upDownBound.y);
			GameObject arrowObj = GameObject.Instantiate(m_arrowPrefab);
			arrowObj.transform.SetParent(transform);
			BeamSkillUnit beam = arrowObj.GetComponent<BeamSkillUnit>();
			beam.initialize(destination, target);
			beam.AttackCollider.setParent(m_parentController);
			beam.AttackCollider.m_onHit = OnHit;
			m_arrowList.Add(beam);
			// Arrows start inactive and wait for `startArrow` to switch them on.
			beam.m_holdTime = 999f;
			beam.gameObject.SetActive(false);
			beam.setRenderLayer(m_layerName);
		}

		StartCoroutine(startArrow());

		m_isFinished = false;
		m_selfCaller = new MaskCaller();
		m_selfCaller.m_skill = this;
		if (m_parentController!=null)
		{
			m_selfCaller.m_units.Add(m_parentController);
		}
		BattleContorller.Instance.startBlackMask(m_selfCaller);
	}

	public override void initialize()
	{
		if (m_parentController != null)
		{
			//将位置初始化为施法者的位置
			var parentPos = m_parentController.transform.position;
			transform.position = parentPos;
			//判断距离自身加vector是否超过相机边缘
			var camera = BattleContorller.Instance.m_mainCamera.gameObject.GetComponent<UnityEngine.Camera>();
			//获取相机边缘
			Vector3 endPos = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, 0, 0));
			Vector3 startPos = camera.ScreenToWorldPoint(new Vector3(0, 0, 0));
			//获取自身位置到相机边缘的距离
			float distance = 0;
			if (m_parentController.IsFacingRight)
			{
				distance = endPos.x - m_parentController.transform.position.x;
			}
			else
			{
				distance = m_parentController.transform.position.x - startPos.x;
			}

			// The range only grows: a caster at x=0 facing right with the screen's right edge at
			// x=30 turns a range of 20 into 30.
			if (distance > m_range)
			{
				m_range = distance;
			}
		}
	}

	//设定该Skill内部渲染的layer
	public override void setRenderLayer(string layerName)
	{
		// The stored layer is also used for arrows created later by `startSkill`.
		m_layerName = layerName;
		foreach (var beam in m_arrowList)
		{
			beam.setRenderLayer(m_layerName);
		}
		m_prepare.GetComponent<SpriteRenderer>().sortingLayerName = m_layerName;
	}
}

/*
 * A laser arrow drawn as a main light with top and bottom lights whose heights grow with a 0–1
 * ratio. Update calls onFinishCallback once, when the laser length reaches full.
 * enlargeAndExplosion adds a trigger collider, widens the lights and spawns an explosion at the
 * end point. fadeOut removes the explosions, shrinks the lights to nothing and destroys the object
 * 0.2 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SolarEclipseArrowSingle : OSkillLaser
{
	public GameObject mainLight;
	public GameObject topLight;
	public GameObject bottomLight;
	public float startMainSize = 0.5f;
	public float endMainSize = 10f;

	public float startTopBottomSize = 0.5f;
	public float endTopBottonSize = 3f;
	private float distanceFromMain = 0.045f;
	public OSkillChildInput explosionChildInput = new OSkillChildInput();
	private List<OSkillBase> explosionList = new List<OSkillBase>();
	public Action onFinishCallback;
	/// <summary>
	/// isFinishAndCallback is true from the frame lengthRatio first reaches 1 onwards.
	/// </summary>
	public bool isFinishAndCallback { get; protected set; }

	public override void init ( BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot )
	{
		base.init( caster, skillInput, parent, skillRoot );

		setAllSize(0f);
	}

	public override void Update ()
	{
		if ( !isInit ) {
			return;
		}

		base.Update();


		if ( !isFinishAndCallback && this.lengthRatio >= 1f ) {
			isFinishAndCallback = true;
			onFinish();
		}


	}

	/// <summary>
	/// The top and bottom lights sit at ±distanceFromMain·mainSize. At ratio 0.5 with the defaults,
	/// mainSize is 5.25 and they sit at about ±0.236.
	/// </summary>
	private void setAllSize(float ratio) {
		ratio = Mathf.Clamp01(ratio);

		float mainSize = this.startMainSize + (this.endMainSize - this.startMainSize) * ratio;

		this.mainLight.transform.localScale = new Vector3(this.mainLight.transform.localScale.x, mainSize, this.mainLight.transform.localScale.z);
	

		float topBotSize = this.startTopBottomSize + (this.endTopBottonSize - this.startTopBottomSize) * ratio;


		this.topLight.transform.localScale = new Vector3(this.topLight.transform.localScale.x, topBotSize, this.topLight.transform.localScale.z);
		this.bottomLight.transform.localScale = new Vector3(this.bottomLight.transform.localScale.x, topBotSize, this.bottomLight.transform.localScale.z);

		this.topLight.transform.localPosition = new Vector3(0f, this.distanceFromMain * mainSize, 0f);
		this.bottomLight.transform.localPosition = new Vector3(0f, this.distanceFromMain * mainSize * -1f, 0f);
	}

	private void enlargeWidth() {
		StartCoroutine(changeWidthOfTopAndBottom(0, 1f, 0.1f));
	}

	private void explosion() {
		explosionChildInput.position.positionType = OSkillPositionType.ByGlobal;
		explosionChildInput.position.changeBySide = false;
		// Global positioning with side flipping off places the explosion at the laser's end point
		// regardless of facing.
		explosionChildInput.position.positionMaxOffset = endPoint;
		explosionChildInput.position.positionMinOffset = endPoint;
		List<OSkillBase> createdSkills = createChilds(explosionChildInput);
		foreach ( OSkillBase skill in createdSkills ) {
			// Explosions are parented to the arrow and recorded so fadeOut can destroy them.
			skill.transform.SetParent(this.transform);
			this.explosionList.Add(skill);
		}
	}

	//fromRatio, toRatio는 (0f ~ 1f)의 값만.
	IEnumerator changeWidthOfTopAndBottom(float fromRatio, float toRatio, float totalTime) {
		// The ratio is clamped, so the loop ends on the frame curTime reaches totalTime. The final
		// call reapplies the last ratio.
		float curTime = 0f;
		float ratio = 0f;
		float curRatio = 0f;
		while (ratio < 1f) {
			curTime = curTime + Time.deltaTime;
			ratio = Mathf.Clamp01(curTime / totalTime);
			curRatio = fromRatio + ( toRatio - fromRatio ) * ratio;
			setAllSize(curRatio);
			yield return null;
		}
		setAllSize(curRatio);
	}

	private void onFinish() {
		if ( this.onFinishCallback != null ) {
			this.onFinishCallback();
		}
	}

	public void enlargeAndExplosion() {
		// The trigger collider is added only now, so the arrow has it only from the explosion on.
		BoxCollider2D boxCol = this.gameObject.AddComponent<BoxCollider2D>();
		boxCol.isTrigger = true;
		boxCol.offset = new Vector2(0.5f, 0f);
		boxCol.size = new Vector2(1f, 2.5f);
		enlargeWidth();
		explosion();
	}

	public void fadeOut() {
		foreach ( OSkillBase skill in explosionList ) {
			skill.destroySelf();
		}
		// Zeroing the start sizes makes ratio 0 mean fully collapsed, so the shrink from 1 to 0
		// ends at zero height.
		this.startMainSize = 0f;
		this.startTopBottomSize = 0f;
		StartCoroutine(changeWidthOfTopAndBottom(1f, 0f, 0.1f));
		StartCoroutine(fadeOutTimes());
	}

	IEnumerator fadeOutTimes() {
		yield return new WaitForSeconds(0.2f);
		Destroy(this.gameObject);
	}
}

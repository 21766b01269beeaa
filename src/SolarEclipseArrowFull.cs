/*
 * Rains a set of laser arrows over the chosen target group. createChilds spawns numberOfUnits
 * arrows with random start and end X around this object, and initChilds starts them one by one.
 * Each arrow reports when it finishes. When all have finished, fadeAllUnit shakes the camera,
 * makes every arrow enlarge and explode, then fades them out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SolarEclipseArrowFull : OSkillCreatorBase
{

    public int targetGroupIndex;
	public SolarEclipseArrowSingle arrowPrefab;

	public float startY = 30;
	public float endY;
	public float minWidth = 20f;
	public float maxWidth = 50;
	public int numberOfUnits = 9;
	public int splitingOfWidth = 20;

	public float unitOffsetTimes = 0.25f;
	public float unitForExplosionTime = 0.5f;
	public float unitFadeOutTime = 0.5f;
	private List<SolarEclipseArrowSingle> unitList = new List<SolarEclipseArrowSingle>();

	public override void init ( BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot )
	{
		base.init( caster, skillInput, parent, skillRoot );

		createChilds();

	}

	public override void Update ()
	{
		base.Update();
	}

	public void createChilds() {
		// If targetGroupIndex is outside the list, no arrows are made and nothing else runs.
		if ( effectTargetList.Count > targetGroupIndex) {
			OSkillEffectTarget effectTarget = effectTargetList[targetGroupIndex];
			float range = effectTarget.effectRange; //range is half range 
			float middle = this.transform.position.x;	

			for ( int i = 0; i < numberOfUnits; ++i ) {
				// Random.Range(0, 2) returns 0 or 1, so randMultiply is −0.5 or +0.5.
				float randMultiply = (-0.5f + UnityEngine.Random.Range(0, 2));
				// The offset is ±0.5·range·k/splitingOfWidth with k from 1 to splitingOfWidth−1,
				// so it stays under half the range. For example, range 10, splitting 20 and k 5
				// give ±1.25.
				float firstStartPointX = randMultiply * ((range * UnityEngine.Random.Range(1, splitingOfWidth)) / splitingOfWidth);

				randMultiply = (-0.5f + UnityEngine.Random.Range(0, 2));
				float firstEndPointX = randMultiply * ((range * UnityEngine.Random.Range(1, splitingOfWidth)) / splitingOfWidth);

				firstStartPointX = middle + firstStartPointX;
				firstEndPointX = middle + firstEndPointX;


				SolarEclipseArrowSingle arrow = Instantiate(arrowPrefab);
				arrow.startPointV2 = new Vector2(firstStartPointX, startY);
				arrow.endPointV2 = new Vector2(firstEndPointX, endY);
				arrow.transform.position = arrow.startPointV2.vector2ToVector3();
				arrow.onFinishCallback = onUnitFinishcallback;
				unitList.Add(arrow);
			}
			StartCoroutine(initChilds());
		}
	}

	/// <summary>
	/// Arrows are initialised unitOffsetTimes apart, so they start in the order they were created.
	/// </summary>
	IEnumerator initChilds() {
		foreach ( SolarEclipseArrowSingle unit in unitList ) {
			unit.init(caster, skillInput, this, skillRoot);
			yield return new WaitForSeconds(unitOffsetTimes);
		}
	}

	/// <summary>
	/// Each arrow sets its finished flag before calling back, so only the last arrow's callback
	/// finds every flag true. fadeAllUnit therefore starts once.
	/// </summary>
	void onUnitFinishcallback() {
		bool finishAll = true;
		foreach ( SolarEclipseArrowSingle unit in unitList ) {
			if ( !unit.isFinishAndCallback ) {
				finishAll = false;
				break;
			}
		}
		if ( finishAll ) {
			StartCoroutine(fadeAllUnit());
		}
	}

	/// <summary>
	/// The explosion waits unitForExplosionTime after the last arrow finishes. The fade follows
	/// unitFadeOutTime later.
	/// </summary>
	IEnumerator fadeAllUnit() {
		yield return new WaitForSeconds(unitForExplosionTime);
		BattleContorller.Instance.cameraTrembling(0.3f, 0.5f);
		foreach ( SolarEclipseArrowSingle unit in unitList ) {
			unit.enlargeAndExplosion();
		}
		yield return new WaitForSeconds(unitFadeOutTime);
		foreach ( SolarEclipseArrowSingle unit in unitList ) {
			unit.fadeOut();
		}
	}
}

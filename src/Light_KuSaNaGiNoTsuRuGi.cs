/*
 * Animates a light effect: two side lines swing symmetrically about the centre on a sine wave
 * whose amplitude can shrink over time, while a middle light widens to a maximum size. init resets
 * both lines to X 0 and the light width to 0.
 */
using UnityEngine;

public class Light_KuSaNaGiNoTsuRuGi : OSkillLeafBase {
	
	public SpriteRenderer leftLine;
	public SpriteRenderer rightLine;
	public SpriteRenderer middleLight;
	public float lineSinRange = 5f;
	public float lineSinInside = 2f;
	public float lightMaxTime = 1f;
	public float lightMaxSize = 5f;
	public float shrinkRangeTime;

	public override void init (BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot) {
		base.init (caster, skillInput, parent, skillRoot);

		leftLine.transform.localPosition = new Vector3(0f, leftLine.transform.localPosition.y);
		rightLine.transform.localPosition = new Vector3(0f, rightLine.transform.localPosition.y);
		middleLight.transform.localScale = new Vector3(0f, middleLight.transform.localScale.y);
	}

	public override void Update ()
	{
		base.Update ();
		if ( !isInit ) {
			return;
		}
		// _r scales the swing. It stays 1 when shrinkRangeTime is not positive, and otherwise
		// falls from 1 to 0, staying at 0 once aliveTime passes shrinkRangeTime because Lerp
		// clamps its parameter.
		float _r = 1f;
		if ( shrinkRangeTime > 0f ) {
			_r = Mathf.Lerp(1f, 0f, aliveTime/shrinkRangeTime);
		}

		// The lines mirror each other. With lineSinRange 5, _r 1 and a sine of 1, the left line is
		// at X −5 and the right at +5.
		float _sinX = _r * lineSinRange * Mathf.Sin((float)aliveTime*lineSinInside);
		leftLine.transform.localPosition = new Vector3(-1f * _sinX, leftLine.transform.localPosition.y);
		rightLine.transform.localPosition = new Vector3(_sinX, rightLine.transform.localPosition.y);


		// The middle light grows linearly to lightMaxSize over lightMaxTime and then holds that
		// width.
		float lightRatio = Mathf.Clamp01(aliveTime / lightMaxTime);
		float lightSize = Mathf.Lerp(0f, lightMaxSize, lightRatio);
		middleLight.transform.localScale = new Vector3(lightSize, middleLight.transform.localScale.y);
	}
}

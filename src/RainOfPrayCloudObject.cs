/*
 * Fades a cloud sprite in and out by alpha over two time windows, each given as (start, end) in
 * seconds of aliveTime. init starts the cloud fully transparent.
 */
using UnityEngine;

public class RainOfPrayCloudObject : OSkillLeafBase {


	public SpriteRenderer mainCloud;

	public Vector2 fadeInTime = new Vector2(0f, 1f);
	public Vector2 fadeOutTime = new Vector2(4f, 5f);
	public override void init (BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot) {
		base.init (caster, skillInput, parent, skillRoot);

		mainCloud.color = new Color(1f, 1f, 1f, 0f);
	}

	public override void Update ()
	{
		base.Update ();
		// Between the two windows no branch runs, so the alpha keeps the last value set in the
		// fade-in window.
		if ( aliveTime >= fadeInTime.x && aliveTime < fadeInTime.y ) {
			float lerp = (aliveTime - fadeInTime.x) / (fadeInTime.y - fadeInTime.x);
			lerp = Mathf.Clamp01(lerp);
			mainCloud.color = new Color(1f, 1f, 1f, lerp);
		}

		// The fade-out mirrors the fade-in with 1 − lerp. With the defaults, at aliveTime 4.5 the
		// alpha is 0.5.
		if ( aliveTime >= fadeOutTime.x && aliveTime < fadeOutTime.y ) {
			float lerp = (aliveTime - fadeOutTime.x) / (fadeOutTime.y - fadeOutTime.x);
			lerp = Mathf.Clamp01(1f - lerp);
			mainCloud.color = new Color(1f, 1f, 1f, lerp);
		}
	}
}

/*
 * Makes a projectile bob vertically. Each frame, Update puts the projectile back on its unbobbed
 * path position before the base movement runs, stores the moved position, then adds a sine offset
 * of sinOutsideMulti·sin(aliveTime·sinInsideMulti) to Y.
 */
using UnityEngine;
public class ShikiGamiUnitObject : OSkillProjectile  {
	
	public float sinInsideMulti = 1f;
	public float sinOutsideMulti = 1f;

	private Vector3 defaultPosition = new Vector3();

	public override void init (BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot) {
		base.init (caster, skillInput, parent, skillRoot);

		defaultPosition = transform.position;
	}

	public override void Update ()
	{
		
		if ( isInit ) {
			// Restoring the stored position first keeps the bobbing out of the base movement, so
			// the offset never accumulates from frame to frame.
			transform.position = defaultPosition;
			base.Update();
			defaultPosition = transform.position;

			transform.position = new Vector3(transform.position.x, transform.position.y + (sinOutsideMulti * Mathf.Sin((float)aliveTime * sinInsideMulti)) , transform.position.z);
		}
	}
}

/*
 * Skill object that enables its collider child after activeColliderTime. From then on, every few
 * frames, it raycasts from lineStart toward lineEnd onto the Ground layer and spawns
 * hitGroundEffect at the hit point.
 */
using UnityEngine;

public class YatanoKagamiObject : OSkillLeafBase {
    public OSkillBase YatanoKagamiCollider;
    public Transform lineStart;
    public Transform lineEnd;

    public float activeColliderTime = 0.5f;
    private int nextEffectFrame;
    public int colliderEffectInterval = 10;
    public OSkillChildInput hitGroundEffect = new OSkillChildInput();


    public override void init(BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot) {
        base.init(caster, skillInput, parent, skillRoot);

        // The collider is initialized with this object as parent but kept inactive. init must run
        // before Update touches it.
        YatanoKagamiCollider.init(caster, skillInput, this, skillRoot);
        YatanoKagamiCollider.gameObject.SetActive(false);
    }

    public override void Update() {
        base.Update();

        if (aliveTime > activeColliderTime) {
            YatanoKagamiCollider.gameObject.SetActive(true);

            nextEffectFrame++;
            // With interval 10, the raycast runs every 11th frame, since the counter must exceed
            // the interval before it resets.
            if (nextEffectFrame > colliderEffectInterval) {
                nextEffectFrame = 0;
                var direct = new Vector2(lineEnd.position.x - lineStart.position.x, lineEnd.position.y - lineStart.position.y);
                // Infinite distance means ground anywhere along the line's direction is found,
                // even past lineEnd.
                RaycastHit2D hit = Physics2D.Raycast(new Vector2(lineStart.position.x, lineStart.position.y), direct, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground"));
                if (hit.collider != null) {
                    //create collisionEffect;
                    hitGroundEffect.nonSerial.targetPosition = hit.point;

                    createChilds(hitGroundEffect);
                }
            }
        }
    }
}

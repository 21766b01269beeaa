/*
 * Skill object that rotates from fromDegree to toDegree after a delay, spins a halo and sways the
 * preparing lines on random sine waves. It then enables a collider child and periodically raycasts
 * along the line to spawn a ground-hit effect. init mirrors the angles for left-facing casts and
 * fills the per-line random lists, so it must run before Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class YatanoKagamiNewObject : OSkillLeafBase {

    public SpriteRenderer objSunHalo;
    public float haloSpinSpeed;
    [Range(-360, 360)] public float fromDegree = -60;
    /// <summary>
    /// Mirrored copies of the degrees; init replaces these initial values.
    /// </summary>
    private float realFromDegree = 120;
    [Range(-360, 360)] public float toDegree = 120;

    private float realToDegree = 120;

    public float beginSpinTime = 1;
    public float spinTime = 2;
    public OSkillBase yatanoKagamiCollider;
    public List<SpriteRenderer> prepareingLines = new List<SpriteRenderer>();
    public Vector2 sinSpeedRange = new Vector2();
    public Vector2 sinDistanceRange = new Vector2();
    private List<float> sinOffsetRange = new List<float>();
    private List<float> sinSpeed = new List<float>();
    private List<float> sinDistance = new List<float>();

    public Transform lineStart;
    public Transform lineEnd;

    public float activeColliderTime = 0.7f;
    private int nextEffectFrame;
    public int colliderEffectInterval = 10;
    public OSkillChildInput hitGroundEffect = new OSkillChildInput();


    public override void init(BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot) {
        base.init(caster, skillInput, parent, skillRoot);

        // The collider child shares caster, input and root, with this object as parent, and stays
        // off until activeColliderTime.
        yatanoKagamiCollider.init(caster, skillInput, this, skillRoot);
        yatanoKagamiCollider.gameObject.SetActive(false);

        // Facing left negates both angles, so -60 to 120 becomes 60 to -120.
        realToDegree = toDegree * (skillInput.isCastingRight == false ? -1 : 1);
        realFromDegree = fromDegree * (skillInput.isCastingRight == false ? -1 : 1);
        transform.rotation = Quaternion.Euler(0, 0, realFromDegree);

        foreach (var line in prepareingLines) {
            if (line != null) {
                sinSpeed.Add(UnityEngine.Random.Range(sinSpeedRange.x, sinSpeedRange.y));
                sinDistance.Add(UnityEngine.Random.Range(sinDistanceRange.x, sinDistanceRange.y));
                // Integer Random.Range excludes its upper bound, so this offset is 0.
                sinOffsetRange.Add(UnityEngine.Random.Range(0, 1));
            }
        }
    }

    public override void Update() {
        base.Update();

        if (aliveTime > beginSpinTime) {
            // Lerp clamps, so the rotation stops at realToDegree once spinTime has passed after
            // beginSpinTime.
            var nowDegree = Mathf.Lerp(realFromDegree, realToDegree, (aliveTime - beginSpinTime) / spinTime);
            transform.rotation = Quaternion.Euler(0, 0, nowDegree);
        }

        // The halo makes one turn every haloSpinSpeed seconds. Example: aliveTime 1.5 with period
        // 2 gives 270 degrees.
        var nowhaloDegree = Mathf.Lerp(0, 360, aliveTime % (haloSpinSpeed) / (haloSpinSpeed));
        objSunHalo.transform.localRotation = Quaternion.Euler(0, 0, nowhaloDegree);


        for (int i = 0; i < prepareingLines.Count; i++) {
            var line = prepareingLines[i];
            // The index checks guard against random lists shorter than prepareingLines.
            if (line != null && i < sinSpeed.Count && i < sinDistance.Count && i < sinOffsetRange.Count) {
                var sinXpos = sinDistance[i] * Mathf.Sin(sinOffsetRange[i] + sinSpeed[i] * aliveTime);
                // Only local X sways; Y is kept and Z is set to 0.
                line.transform.localPosition = new Vector3(sinXpos, line.transform.localPosition.y);
            }
        }
        //trigger Collider


        if (aliveTime > activeColliderTime) {
            yatanoKagamiCollider.gameObject.SetActive(true);

            // With interval 10, a raycast runs on every 11th frame after activation, because the
            // counter must exceed the interval.
            nextEffectFrame++;
            if (nextEffectFrame > colliderEffectInterval) {
                nextEffectFrame = 0;
                var direct = new Vector2(lineEnd.position.x - lineStart.position.x, lineEnd.position.y - lineStart.position.y);
                // The ray runs from lineStart toward lineEnd with unlimited length and hits only
                // the Ground layer. The hit point becomes the effect's target.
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

/*
 * Runs one spawned piece of a skill effect as a Unity component. init wires it to its caster,
 * input, parent and root skill, and shares the parent's effect-target list. Update ages the object
 * and destroys it by its lifetime rules. Trigger collisions go through checkCollider, which picks
 * the hit units and hands them to OnTriggerEnterFunction; that function deals damage through
 * effectUnit and spawns child effects through createChilds. Each child is placed, rotated,
 * initialised and scaled by settingOneChild, using getPosition and getRotation. Children get this
 * object as their parent, so a whole tree of effects shares one caster, one input and one target
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/*
 *  走Base路線的SKILL，都無視Collider的Target：
 *  Caster本身
 *  Caster的同阵营Unit
 *  Caster的异阵营Unit
 */
public abstract class OSkillBase : MonoBehaviour
{
    /// <summary>
    /// Holds the minLifeTime and maxLifeTime values that Update compares against aliveTime.
    /// </summary>
    public OSkillBaseData baseData            = new OSkillBaseData();
    /// <summary>
    /// Each entry pairs hit rules with the child effects to spawn on a collision; checkCollider
    /// walks the entries in order and stops at the first hit type that matches.
    /// </summary>
    public List<OSkillFullData> attackDataList  = new List<OSkillFullData>();

    /// <summary>
    /// Its renderers are the ones setSkillLayer moves between sorting layers.
    /// </summary>
    public OSkillRenderData renderData          = new OSkillRenderData();
    /// <summary>
    /// Objects whose local X scale init negates when the caster faces left, which mirrors them.
    /// </summary>
    public List<GameObject> revertList          = new List<GameObject>(); // 子弹反面子用的
    /// <summary>
    /// Objects whose ParticleSystem start size is multiplied by the caster's Size when this object
    /// is spawned with ByCaster scaling.
    /// </summary>
    public List<GameObject> enlargeList         = new List<GameObject>();

    /// <summary>
    /// When false, checkCollider answers only Ground hits and settingOneChild hands a target unit
    /// to spawned projectiles; when true, unit hit types are checked and no target is handed over.
    /// </summary>
    public bool ignoreTargetSelect = false;
    
    /// <summary>
    /// Seconds since init, counted by Update.
    /// </summary>
    protected float aliveTime;
    protected bool  hasTrigger;
    /// <summary>
    /// Starts at float.MinValue, so time checks against it stay false until onSkillTrigger sets it
    /// to zero and hasTrigger lets Update advance it.
    /// </summary>
    protected float triggerTime = float.MinValue;

    /// <summary>
    /// Update does nothing until init has run.
    /// </summary>
    protected bool isInit;
    // from parent
    protected BattleUnitController caster; // nullable on Master Skill    
    protected OSkillInput skillInput;
    protected OSkillBase parent; // nullable
    /// <summary>
    /// Root skill whose effectTargetList seeds the shared list when the parent has none.
    /// </summary>
    protected FullOSkill skillRoot;

    /// <summary>
    /// Set by destroySelf; Update honours it only once aliveTime passes minLifeTime.
    /// </summary>
    protected bool shouldDestroy;

    /// <summary>
    /// Shared by reference across a tree of effects, because children take their parent's list
    /// object rather than a copy.
    /// </summary>
    protected List<OSkillEffectTarget> effectTargetList;

    public List<OSkillEffectTarget> GetEffectTargetList()
    {
        return effectTargetList;
    }

    public virtual void init(BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot)
    {
        // Resets both timers on each call and sets the flag that lets Update start counting.
        isInit = true;
        aliveTime = 0;
        triggerTime = float.MinValue;
        this.caster = caster;
        this.skillInput = skillInput;
        this.parent = parent;
        this.skillRoot = skillRoot;

        // With a parent list, the child shares that very list, so targets gathered by one effect
        // in the tree are seen by all; otherwise a new list is built from the root's entries, and
        // each entry's current targets are cleared for this caster.
        if(parent != null && parent.GetEffectTargetList() != null)
        {
            effectTargetList = parent.GetEffectTargetList();
        }else
        {


            effectTargetList = new List<OSkillEffectTarget>(skillRoot.effectTargetList);
            foreach (var effectTarget in skillRoot.effectTargetList)
            {
                effectTarget.ClearNowTargets(caster);
            }
        }

        // The caster is null for a master skill, and registration is then skipped.
        if (this.caster != null)
        {
            this.caster.registerSkillEffect(this);
        }


        // Every collision-driven child goes back to WatingCheck, so OnTriggerEnterFunction can
        // spawn it again for this instance.
        foreach (var singleChild in attackDataList)
        {
            foreach (var child in singleChild.childs)
            {
                child.nonSerial.childState = OSkillPrefabState.WatingCheck;
            }
        }

        //翻轉子彈
        if (caster != null && !caster.IsFacingRight)
        {
            // Only X is negated, so applying it twice restores the original scale; null entries
            // are skipped.
            for (int i = 0; i < revertList.Count; i++)
                if (revertList[i] != null) revertList[i].transform.localScale = new Vector3(revertList[i].transform.localScale.x * -1, revertList[i].transform.localScale.y, revertList[i].transform.localScale.z);
        }
    }

    public virtual void Update()
    {
        if (!isInit)
        {
            return;
        }

        // Both lifetime checks run every frame. maxLifeTime ends the object regardless, while a
        // destroySelf request waits for minLifeTime: with min 0.5 and destroySelf called at 0.2s,
        // the object lives until aliveTime passes 0.5.
        aliveTime += Time.deltaTime;
        if (hasTrigger)
        {
            // The trigger clock moves only after onSkillTrigger.
            triggerTime += Time.deltaTime;
        }
        if (aliveTime > baseData.maxLifeTime)
        {
            realDestroy();
        }
        if (aliveTime > baseData.minLifeTime && shouldDestroy)
        {
            realDestroy();
        }
    }

    /// <summary>
    /// Only requests destruction; Update performs it once minLifeTime has passed.
    /// </summary>
    public virtual void destroySelf()
    {
        shouldDestroy = true;
    }

    /// <summary>
    /// Starts the trigger clock at zero, which ByTrigger children in OSkillCreatorBase compare
    /// against their create time.
    /// </summary>
    public void onSkillTrigger()
    {
        hasTrigger = true;
        triggerTime = 0;
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        // The bool result of checkCollider is not used here.
        checkCollider(other);
        return;
    }

    //選擇Enemy或是Player
    protected bool checkCollider(Collider2D other)
    {
        // Walks every attack entry and each of its hit types. The first type that matches returns
        // true and skips all later entries. Ground matches on the tag alone whatever
        // ignoreTargetSelect is; every other type is examined only when ignoreTargetSelect is
        // true.
        foreach (var singleAttackData in attackDataList)
        {
            foreach (CollisionHitType collisionHitType in singleAttackData.hit.hitTypes)
            {
                if (collisionHitType == CollisionHitType.Ground)
                {
                    if (other.tag == "Ground")
                    {
                        // Ground hits pass a null unit, so no damage is dealt, but children and
                        // destroyOnHit still run.
                        OnTriggerEnterFunction(null, singleAttackData);
                        return true;
                    }
                }
                else if (ignoreTargetSelect)
                {
                    if (collisionHitType == CollisionHitType.Self)
                    {
                        BattleUnitController effectUnit = other.GetComponent<BattleUnitController>();
                        // Matches only when the collider belongs to the caster itself.
                        if (effectUnit == caster)
                        {
                            OnTriggerEnterFunction(caster, singleAttackData);
                            return true;
                        }
                    }
                    else if (collisionHitType == CollisionHitType.Ally)
                    {
                        BattleUnitController effectUnit = other.GetComponent<BattleUnitController>();
                        // Ally means the collider's tag matches the caster's camp: the Enemy tag
                        // with an ENEMY caster, or the Player tag with a PLAYER caster.
                        if ((other.tag == "Enemy" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY) ||
                            (other.tag == "Player" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER))
                        {
                            OnTriggerEnterFunction(effectUnit, singleAttackData);
                            return true;
                        }
                    }
                    else if (collisionHitType == CollisionHitType.Opponent)
                    {
                        BattleUnitController effectUnit = other.GetComponent<BattleUnitController>();
                        // Opponent is the crossed pairing: the Enemy tag with a PLAYER caster, or
                        // the Player tag with an ENEMY caster.
                        if ((other.tag == "Enemy" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER) ||
                            (other.tag == "Player" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY))
                        {
                            OnTriggerEnterFunction(effectUnit, singleAttackData);
                            return true;
                        }
                    }
                    else if (collisionHitType == CollisionHitType.LeastHpRateAlly)
                    {
                        BattleUnitController effectUnit = other.GetComponent<BattleUnitController>();
                        // The touched ally is hit only if no other unit in its camp list has a
                        // lower HP_Rate, and ties let it through. If it is at 0.4 while another is
                        // at 0.3, the method returns false at once, so no later hit type or entry
                        // is tried. When BattleContorller.Instance is null the check is skipped
                        // and the unit is hit.
                        if ((other.tag == "Enemy" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY))
                        {
                            if (BattleContorller.Instance != null)
                                foreach (BattleUnitController battleUnitController in BattleContorller.Instance.BattleEnemyList)
                                    if (battleUnitController != effectUnit && battleUnitController.Unit.HP_Rate < effectUnit.Unit.HP_Rate)
                                        return false;
                            OnTriggerEnterFunction(effectUnit, singleAttackData);
                            return true;
                        }
                        else if ((other.tag == "Player" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER))
                        {
                            if (BattleContorller.Instance != null)
                                foreach (BattleUnitController battleUnitController in BattleContorller.Instance.BattleHeroList)
                                    if (battleUnitController != effectUnit && battleUnitController.Unit.HP_Rate < effectUnit.Unit.HP_Rate)
                                        return false;
                            OnTriggerEnterFunction(effectUnit, singleAttackData);
                            return true;
                        }
                    }
                    else if (collisionHitType == CollisionHitType.LeastHpRateOpponent)
                    {
                        BattleUnitController effectUnit = other.GetComponent<BattleUnitController>();
                        // Same lowest-HP_Rate rule for opponents. Here the touched unit is not
                        // excluded from the list, which changes nothing, since a unit's rate is
                        // never below its own.
                        if ((other.tag == "Enemy" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER))
                        {
                            if (BattleContorller.Instance != null)
                                foreach (BattleUnitController battleUnitController in BattleContorller.Instance.BattleEnemyList)
                                    if (battleUnitController.Unit.HP_Rate < effectUnit.Unit.HP_Rate)
                                        return false;
                            OnTriggerEnterFunction(effectUnit, singleAttackData);
                            return true;
                        }
                        else if ((other.tag == "Player" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY))
                        {
                            if (BattleContorller.Instance != null)
                                foreach (BattleUnitController battleUnitController in BattleContorller.Instance.BattleHeroList)
                                    if (battleUnitController.Unit.HP_Rate < effectUnit.Unit.HP_Rate)
                                        return false;
                            OnTriggerEnterFunction(effectUnit, singleAttackData);
                            return true;
                        }
                    }
                    else if (collisionHitType == CollisionHitType.BuffAllyAll)
                    {
                        // Applies to every unit in BattleHeroList no matter what was touched. It
                        // does not return, so later hit types and entries are still checked in the
                        // same call.
                        if (BattleContorller.Instance != null)
                        {
                            foreach (BattleUnitController battleUnitController in BattleContorller.Instance.BattleHeroList)
                            {
                                OnTriggerEnterFunction(battleUnitController, singleAttackData);
                            }
                        }
                    }
                    else if (collisionHitType == CollisionHitType.DebuffEnemyAll)
                    {
                        // Applies to every unit in BattleEnemyList in the same way, again without
                        // returning.
                        if (BattleContorller.Instance != null)
                        {
                            foreach (BattleUnitController battleUnitController in BattleContorller.Instance.BattleEnemyList)
                            {
                                OnTriggerEnterFunction(battleUnitController, singleAttackData);
                            }
                        }
                    }
                }
            }
        }

        // Reached when nothing matched or when only the all-unit types ran.
        return false;
    }

    // leaf 吃自己的Function
    // master 叫leaf的Function
    protected virtual void OnTriggerEnterFunction(BattleUnitController unit, OSkillFullData singleAttackData)
    {
        // Damage is dealt when onlyHitOnce is off or isHit is still false; within this class,
        // isHit is set only by the ByCollisionMultiple ByParent branch below. Every hit dealt also
        // shakes the camera.
        if (unit != null)
        {
            if (!singleAttackData.hit.onlyHitOnce || !singleAttackData.hit.isHit)
            {
	            effectUnit(unit, singleAttackData);
                BattleContorller.Instance.cameraTrembling(singleAttackData.hit.vibrationTime,singleAttackData.hit.vibrationForce);
            }
        }

        // Only children still in WatingCheck are considered. ByCollisionOnce children switch to
        // Created before spawning, so they spawn once until init resets them; ByCollisionMultiple
        // children stay waiting and spawn again on each qualifying collision.
        foreach (var childInput in singleAttackData.childs)
        {
            if (childInput.nonSerial.childState == OSkillPrefabState.WatingCheck)
            {
                if (childInput.time.timeType == OSkillTimeType.ByCollisionOnce)
                {
                    if (unit != null)
                    {
                        // Stores the hit unit's position and scale for the ByTarget cases in
                        // getPosition and settingOneChild; a ground hit leaves the previous values
                        // in place.
                        childInput.nonSerial.targetPosition = unit.transform.position;
                        childInput.nonSerial.targetScale = unit.transform.localScale;
                    }
                    childInput.nonSerial.childState = OSkillPrefabState.Created;
                    createChilds(childInput);
                }
                else if (childInput.time.timeType == OSkillTimeType.ByCollisionMultiple)
                {
                    if (unit != null)
                    {
                        childInput.nonSerial.targetPosition = unit.transform.position;
                        childInput.nonSerial.targetScale = unit.transform.localScale;
                    }

                    // Uses the same onlyHitOnce gate as the damage step. Spawning a ByParent child
                    // marks the entry as hit, so with onlyHitOnce on, later collisions neither
                    // damage nor spawn again.
                    if (!singleAttackData.hit.onlyHitOnce || !singleAttackData.hit.isHit)
                    {
                        if (childInput.position.positionType == OSkillPositionType.ByParent) // source是自己，只是Delay Multiple的話 只會給barrel去戳一次，不能多次戳
                        {
                            BattleContorller.Instance.cameraTrembling(singleAttackData.hit.vibrationTime,
                                singleAttackData.hit.vibrationForce);
                            singleAttackData.hit.isHit = true;
                        }
                            
                        createChilds(childInput);
                    }
                }
            }
        }

        // Runs after damage and spawning, and also on ground hits.
        if (singleAttackData.hit.destroyOnHit)
        {
            realDestroy();
        }
    }

    public virtual void effectUnit(BattleUnitController unit, OSkillFullData skillData)
    {
        if (unit != null)
        {
            // The condition reduces to hitting when isHitVisibleUnit is off or the unit is
            // visible; damage data is rebuilt from the caster and the skill input on every hit.
            if (!skillData.hit.isHitVisibleUnit || (skillData.hit.isHitVisibleUnit && unit.IsVisible))
            {
                OFullAttackData damageData = skillData.getAttackDamageData(caster, skillInput);
                unit.recieveHit(damageData);
            }
        }
    }

    protected virtual List<OSkillBase> createChilds(OSkillChildInput childInput)
    {
        var ret = new List<OSkillBase>();
        
        foreach (var skillPrefab in childInput.source.prefab)
        {
            // Passing true includes inactive children, so sounds on disabled parts of the prefab
            // still play, once per spawn, with each component's clip, volume and delay.
            PlayAudio[] soundList = skillPrefab.gameObject.GetComponentsInChildren<PlayAudio>(true);
            foreach (var sound in soundList)
            {
                if (sound != null)
                {
                    AudioManager.Instance.PlayClip(sound.m_customClip, sound.m_volume, sound.m_delayTime);
                }
                    
            }
            // delayEffect instantiates at once and appends the new object to ret.
            ret = delayEffect(skillPrefab, childInput, ret);
        }

        foreach (var prefabName in childInput.source.prefabName)
        {
            // Prefabs named here are looked up through OSkillController and get the same setup as
            // direct prefabs, but this method plays no audio for them.
            var rightPrefab = OSkillController.Instance.getCommonEffectPrefab<OSkillBase>(prefabName);
            var skillObj = Instantiate<OSkillBase>(rightPrefab);
            settingOneChild(skillObj, childInput);
            ret.Add(skillObj);
        }
        
        return ret;
    }

    /// <summary>
    /// Instantiates a copy of the prefab, sets it up, appends it to the list passed in and returns
    /// that same list.
    /// </summary>
    public List<OSkillBase> delayEffect(OSkillBase skillPrefab, OSkillChildInput childInput , List<OSkillBase> ret)
    {
        var skillObj = Instantiate<OSkillBase>(skillPrefab);
        settingOneChild(skillObj, childInput);
        ret.Add(skillObj);
        return ret;
    }

    protected virtual void settingOneChild(OSkillBase skillObj, OSkillChildInput childInput)
    {
        if (skillObj != null)
        {
            // 參照到OSkillController為各技能座標參考點
            OSkillController.Instance.setAsParent(skillObj.transform);

            //***設置特效的 : 1.POSITION 2.ROTATION 3.SCALE
            skillObj.transform.position = getPosition(childInput);
            skillObj.transform.rotation = getRotation(childInput);
            // Projectile targeting uses the target unit stored on the child input. GetType
            // compares exact types, so subclasses are not matched.
            if (!ignoreTargetSelect)
            {
                if (skillObj.GetType() == typeof(OSkillProjectile) || skillObj.GetType() == typeof(ShikiGamiUnitObject))
                {
                    ((OSkillProjectile)skillObj).SetTarget(childInput.nonSerial.targetUnit, true);
                }
            }
            var size = childInput.other.size;
            // Scales the configured size by one random factor: a size of (1,1,1) with a range of
            // (0.8,1.2) and a roll of 1.1 gives (1.1,1.1,1.1).
            if (childInput.other.isRandomSize)
            {
                size *= Random.Range(childInput.other.sizeRange.x, childInput.other.sizeRange.y);
            }

            // 如果是multi 那就會有Instance，要sendInit過去
            var childSkills = skillObj.gameObject.GetComponents<OSkillBase>();
            // Every OSkillBase on the new object is initialised with this object as its parent.
            // This has to happen before scaling, because the ByCaster case reads skillObj.caster,
            // which init sets.
            foreach (var childSkill in childSkills)
            {
                childSkill.init(this.caster, this.skillInput, this, skillRoot);    
            }
            
            
            // Scale types not listed keep the prefab's instantiated scale.
            switch (childInput.other.scaleType)
            {
                case OSkillScaleType.ByGlobal:
                    skillObj.transform.localScale = size;
                    break;
                case OSkillScaleType.ByCaster:
                    // A caster Size of 1.5 with a size of (1,1,1) gives (1.5,1.5,1.5), and start
                    // sizes in enlargeList are multiplied by 1.5 as well.
                    skillObj.transform.localScale = skillObj.caster.Size * size;

                    //Particle的話也是要放大，但是數值只能用StartSize
                    for (int i = 0; i < skillObj.enlargeList.Count; i++)
                    {
                        if (skillObj.enlargeList[i] != null && skillObj.enlargeList[i].GetComponent<ParticleSystem>() != null)
                        {
                            skillObj.enlargeList[i].GetComponent<ParticleSystem>().startSize *= skillObj.caster.Size;
                        }
                    }


                    break;
                case OSkillScaleType.ByParent:
                    // Component-wise product with this object's local scale, so a mirrored parent
                    // passes its flip on: a parent at (-1,1,1) with a size of (2,2,1) gives
                    // (-2,2,1).
                    skillObj.transform.localScale = new Vector3(this.transform.localScale.x * size.x, this.transform.localScale.y * size.y, this.transform.localScale.z * size.z);
                    break;
                case OSkillScaleType.ByTarget:
                    // Uses the targetScale that OnTriggerEnterFunction stored at collision time.
                    skillObj.transform.localScale = new Vector3(childInput.nonSerial.targetScale.x * size.x, childInput.nonSerial.targetScale.y * size.y, childInput.nonSerial.targetScale.z * size.z);
                    break;
            }
        }
    }

    //取得Child的Position
    protected Vector3 getPosition(OSkillChildInput childInput)
    {
        // Stays the zero vector for position types not handled below.
        Vector3 ret = new Vector3();
        // The random offset lies between the min and max offsets with z at zero; when changeBySide
        // is on and the cast faces left, it goes through undoX.
        Vector2 minMaxRandomOffset = VectorExtension.getRandom(childInput.position.positionMinOffset, childInput.position.positionMaxOffset);
        Vector3 randomOffset = new Vector3(minMaxRandomOffset.x, minMaxRandomOffset.y, 0);
        // 如果是自己過去，應該不用反向
        if (childInput.position.changeBySide && !skillInput.isCastingRight)
        {
            randomOffset = randomOffset.undoX();
        }

        if (childInput.position.positionType == OSkillPositionType.ByCaster)
        {
            ret = caster.transform.position + randomOffset;
        }
        else if (childInput.position.positionType == OSkillPositionType.ByCasterMiddle)
        {
            ret = caster.m_middlePoint.position + randomOffset;
        }
        else if (childInput.position.positionType == OSkillPositionType.ByCasterHalfWidth)
        {
            // With a Width of 2, x moves by +1, or by -1 when changeBySide is on and the cast
            // faces left; the random offset is added on top.
            ret = caster.transform.position + new Vector3(caster.Width / 2 * (childInput.position.changeBySide && !skillInput.isCastingRight ? -1 : 1), 0 , 0) + randomOffset;
        }
        else if (childInput.position.positionType == OSkillPositionType.ByCasterTop)
        {
            ret = caster.m_topPoint.position + randomOffset;
        }
        else if (childInput.position.positionType == OSkillPositionType.ByParent)
        {
            ret = this.transform.position + randomOffset;
        }
        else if (childInput.position.positionType == OSkillPositionType.ByTarget)
        {
            // Uses the position stored by OnTriggerEnterFunction.
            ret = childInput.nonSerial.targetPosition.vector2ToVector3() + randomOffset;
        }
        else if (childInput.position.positionType == OSkillPositionType.ByTargetUnit)
        {
            ret = childInput.nonSerial.targetUnit.transform.position + randomOffset;
        }
        else if (childInput.position.positionType == OSkillPositionType.ByGlobal)
        {
            // The offset alone serves as the world position.
            ret = randomOffset;
        }
        else if (childInput.position.positionType == OSkillPositionType.ByCamera)
        {
            var camX = BattleContorller.Instance.m_mainCamera.transform.position.x;
            // Only the camera's X is used; Y and Z come from the offset alone.
            ret = randomOffset + new Vector3(camX, 0, 0);
        }
        else if (childInput.position.positionType == OSkillPositionType.ByOpponentFirstOrOffset)
        {
            // For a PLAYER caster, enemies are sorted by ascending X and the first, the leftmost,
            // is taken; for an ENEMY caster, heroes are sorted descending, so the first is the
            // rightmost. That unit's position is returned without the random offset. An empty
            // list, or any other camp, falls back to this object's position plus the offset.
            List<BattleUnitController> list = null;
            if (caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
            {
                list = BattleContorller.Instance.BattleEnemyList;
                list = list.OrderBy(a => a.transform.position.x).ToList();
            }
            else if (caster.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
            {
                list = BattleContorller.Instance.BattleHeroList;
                list = list.OrderByDescending(a => a.transform.position.x).ToList();
            }
            if (list == null || list.Count == 0)
            {
                ret = transform.position + randomOffset;
            }
            else
            {
                return list.First().transform.position;
            }
        }
        else if (childInput.position.positionType == OSkillPositionType.ByOpponentMedianOrOffset)
        {
            // Takes the midpoint of the two extremes rather than a true median: enemies at x 2, 5
            // and 10 give x 6, with y and z averaged the same way, and no random offset is added.
            List<BattleUnitController> list = null;
            if (caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
            {
                list = BattleContorller.Instance.BattleEnemyList;
                list = list.OrderBy(a => a.transform.position.x).ToList();
            }
            else if (caster.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
            {
                list = BattleContorller.Instance.BattleHeroList;
                list = list.OrderByDescending(a => a.transform.position.x).ToList();
            }
            if (list == null || list.Count == 0)
            {
                ret = transform.position + randomOffset;
            }
            else
            {
                var left = list.First().transform.position;
                var right = list.Last().transform.position;
                return (left + right) * 0.5f;
            }
        }
        else if (childInput.position.positionType == OSkillPositionType.ByTargetOrOffset)
        {
            // Reads the shared effect target entry at effectTargetIndex only when that index is in
            // range; otherwise, or when the anchor list is empty, it falls back to this object's
            // position plus the offset.
            List<TargetAnchorAndOffset> targetAnchorAndOffsets = new List<TargetAnchorAndOffset>();
            if (effectTargetList.Count > childInput.effectTargetIndex)
            {
                targetAnchorAndOffsets = effectTargetList[childInput.effectTargetIndex].GetTargetAnchorList(caster,
                    skillInput);

            }
            if (targetAnchorAndOffsets == null || targetAnchorAndOffsets.Count == 0)
            {
                ret = transform.position + randomOffset;
            }
            else
            {
                var leftTarget = targetAnchorAndOffsets.First();
                var rightTarget = targetAnchorAndOffsets.Last();
                // Each end anchor is shifted along X by its own offset, and the two points are
                // averaged: anchors at x 0 with offset 1 and at x 4 with offset -1 give x 2.
                var leftPoint = leftTarget.anchorUnit.transform.position + leftTarget.offset * Vector3.right;
                var rightPoint = rightTarget.anchorUnit.transform.position + rightTarget.offset * Vector3.right;
                return (leftPoint + rightPoint) * 0.5f;
            }
        }

        return ret;
    }

    //取得Child的Rotation
    public Quaternion getRotation(OSkillChildInput childInput)
    {
        Vector3 ret = childInput.other.rotation;
        // changeBySide with a left cast adds 180 degrees on Y, so (0,0,30) becomes (0,180,30).
        if (childInput.other.changeBySide && !skillInput.isCastingRight)
        {
            ret.y = ret.y + 180f;
        }

        return Quaternion.Euler(ret);
    }

    //設定子彈是否是SB
    public void setSkillLayer(bool isSuperFX)
    {
        // Null renderers are skipped.
        foreach (Renderer renderer in renderData.renderers)
            if (renderer != null)
                renderer.sortingLayerName = isSuperFX ? "Super_FX" : "FX";
        
    }

    // so virtual, destry子彈
    public virtual void realDestroy()
    {
        // Destroy removes the object at the end of the frame, so code later in the same Update
        // still runs.
        Destroy(gameObject);
    }
}

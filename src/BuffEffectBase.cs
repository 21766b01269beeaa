/*
 * Defines the effects a buff applies to a battle unit and the buff that owns them. BuffBase holds
 * a list of BuffEffectBase subclasses and passes per-frame updates, apply, remove and skill-data
 * resolution on to each effect. It also answers queries over the list: the sum of matching value
 * effects, or whether any boolean effect is on. BuffBase.onApply sets each effect's parent before
 * calling it, and DamageBuffEffect and PrefabBuffEffect read their parent buff, so the parent must
 * be set first. The ProtoInclude tags register each subclass for polymorphic protobuf-net
 * serialization of buffEffectList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

[System.Serializable]
[ProtoContract]
[ProtoInclude(1000, typeof(BooleanBuffEffect))]
[ProtoInclude(1001, typeof(DamageBuffEffect))]
[ProtoInclude(1002, typeof(GemBuffEffect))]
[ProtoInclude(1003, typeof(HeadRotationEffect))]
[ProtoInclude(1004, typeof(PrefabBuffEffect))]
[ProtoInclude(1005, typeof(ValueBuffEffect))]
[ProtoInclude(1006, typeof(SpecialBuffBase))]
public abstract class BuffEffectBase
{
    /// <summary>
    /// Owning buff, set by the constructor or setParent. It has no ProtoMember, so it is not in
    /// serialized data and only comes back when BuffBase.onApply calls setParent.
    /// </summary>
    protected BuffBase parentBuff;

    // 该Buff Effect已经存活了多少时间（单位：秒）
    protected float aliveTime = 0;

    public BuffEffectBase() { }

    public BuffEffectBase( BuffBase parentBuff )
    {
        this.setParent(parentBuff);
    }

    public void setParent( BuffBase parentBuff )
    {
        this.parentBuff = parentBuff;
    }

    /// <summary>
    /// Adds the frame delta to aliveTime. Overrides that measure elapsed time must call this, and
    /// must read aliveTime before the call if they need the previous value.
    /// </summary>
    public virtual void syncUpdate( BattleUnitController reciever )
    {
        aliveTime += Time.deltaTime;
    }
    public virtual void onApply( BattleUnitController reciever ) { }
    public virtual void onRemove( BattleUnitController reciever ) { }

    /// <summary>
    /// attrType和valueType必须都匹配时，才返回真实的返回值，否则返回0
    /// </summary>
    /// <returns></returns>
    public virtual float getBuffValue(AttributeType attrType, ValueBuffEffect.ValueBuffType valueType)
    {
        return 0;
    }
    /// <summary>
    /// 获取Boolean类的Buff是否开启
    /// </summary>
    /// <remarks>
    /// 目前是有一个返回真，就返回真，还没有使用权值等方式
    /// </remarks>
    /// <param name="buffType">需要获取的Buff类型</param>
    /// <returns>Buff状态，true为开启，false为未开启</returns>
    public virtual bool getBuffEnable( BooleanBuffEffect.BooleanBuffType buffType ) 
    {
        return false;
    }

    /// <summary>
    /// 从技能数据中读取动态数据
    /// </summary>
    public virtual void recieveRealSkillData( OSkillInput skillInput ) { }

	/// <summary>
	/// MemberwiseClone is shallow, so reference fields such as parentBuff, OSkillValue objects and
	/// lists are shared with the original rather than copied.
	/// </summary>
	public virtual BuffEffectBase clone()
	{
		BuffEffectBase result = (BuffEffectBase)base.MemberwiseClone();

		return result;
	}
};

[System.Serializable]
[ProtoContract]
public class ValueBuffEffect : BuffEffectBase
{
    /// <summary>
    /// Multiple is shown with a trailing percent sign in onApply and Adjust without one; None
    /// suppresses the text.
    /// </summary>
    public enum ValueBuffType
    {
        [ProtoEnum]
        None,
        [ProtoEnum]
        Multiple,
        [ProtoEnum]
        Adjust,
    }

    [ProtoMember(30)]
    public AttributeType attrType = AttributeType.None;
    [ProtoMember(40)]
    public ValueBuffType valueType = ValueBuffType.None;
    [ProtoMember(50)]
    public bool displayText = true;

    [SerializeField]
    [ProtoMember(60)]
    public OSkillValue m_value = new OSkillValue();
    public float value
    {
        get { return this.m_value.realValue; }
    }

    public ValueBuffEffect() { }

    public ValueBuffEffect( BuffBase parentBuff ) : base( parentBuff ) { }


    /// <summary>
    /// Both keys must match. For example, an effect with Multiple and value 10, queried with the
    /// same attribute but Adjust, returns 0.
    /// </summary>
    public override float getBuffValue( AttributeType attrType, ValueBuffType valueType )
    {
        if ( this.attrType == attrType && this.valueType == valueType )
        {
            return this.value;
        }
        else 
        {
            return 0;
        }
    }

    /// <summary>
    /// Resolves m_value from the skill input. The third argument is 0 here, whereas
    /// DamageBuffEffect passes its configured triggerInterval.
    /// </summary>
    public override void recieveRealSkillData(OSkillInput skillInput)
    {
        HandleOSkillValue.handleValue(m_value, skillInput, 0);
    }

    public override void onApply(BattleUnitController reciever)
    {
        base.onApply(reciever);

        // Floating text is shown only when displayText is set and the type is not None.
        if(displayText && valueType != ValueBuffType.None) // 显示属性
        {
            string percentText = string.Empty;
            if(valueType == ValueBuffType.Multiple)
                percentText = "%";
            string attributeName = ItemDisplayTextManager.Instance.getAttributeName(attrType);
            // Only positive values get "+". A negative value already prints its own minus, and
            // zero gets no sign, so -5 with Adjust shows as the attribute name followed by "-5".
            string positiveSign = value > 0 ? "+" : string.Empty;

            if(reciever != null && reciever.BuffText != null)
                reciever.BuffText.addOneString(Color.black, attributeName + positiveSign + value + percentText);
        }
    }

    
};

[System.Serializable]
[ProtoContract]
public class DamageBuffEffect : BuffEffectBase
{
    /// <summary>
    /// Separate from PrefabBuffEffect's enum of the same name, and has no HPBar option.
    /// </summary>
    public enum EffectPrefabAttachPos
    {
        [ProtoEnum]
        Top,
        [ProtoEnum]
        Middle,
        [ProtoEnum]
        Bottom,
    }

    [ProtoMember(40)]
    public OSkillDamageData damage = new OSkillDamageData();

    [ProtoMember(50)]
	public OSkillForceData force = new OSkillForceData();

	/// <summary>
	/// The configured interval, passed as the third argument when resolving triggerIntervalValue.
	/// syncUpdate reads only triggerIntervalValue.realValue.
	/// </summary>
	[ProtoMember(60)]
	public float triggerInterval = 0.1f;

    [ProtoMember(70)]
    public OSkillValue triggerIntervalValue = new OSkillValue();

	[ProtoMember(80)]
	public EffectPrefabAttachPos attachPos = EffectPrefabAttachPos.Bottom;

	[ProtoMember(90)]
	public Vector2 attachOffset = Vector2.zero;

	[ProtoMember(100)]
	public bool resizeAsTargetSize = false;

	[ProtoMember(110)]
	public string prefabName = string.Empty;
	
    /// <summary>
    /// Has no ProtoMember, so it is not part of the serialized data.
    /// </summary>
    public OSkillBase prefab;

	/// <summary>
	/// Hold only the most recently spawned instances; each trigger overwrites them.
	/// </summary>
	private OSkillBase objScript;
	private OSkillBase objNameScript;

	private OFullAttackData fullData = null;
	/// <summary>
	/// Built on the first trigger and reused after that, so changes to damage, force, caster or
	/// skillInput made later are not seen. It reads parentBuff, which must be set before the first
	/// trigger.
	/// </summary>
	private OFullAttackData getFullAtkData()
	{
		if (fullData == null)
		{
            fullData = new OSkillFullData()
			{
				hit = new OSkillHitTypeData(),
				force = this.force,
				damage = this.damage,
				applyBuffList = new List<OSkillApplyBuffData>(),
			}.getAttackDamageData(this.parentBuff.caster, this.parentBuff.skillInput);
		}

		return this.fullData;
	}

	public DamageBuffEffect( BuffBase parentBuff ) : base( parentBuff ) { }

	public DamageBuffEffect() {}

    public override void syncUpdate( BattleUnitController reciever )
    {
        // Captured before base.syncUpdate adds this frame's delta, so the two floors below bracket
        // exactly this frame.
        float lastAlive = this.aliveTime;

		base.syncUpdate( reciever );

        // An interval of zero or less disables ticking and keeps the division below from running.
        if (this.triggerIntervalValue.realValue > 0)
        {
            // Counts interval boundaries crossed this frame. With interval 0.5 and aliveTime going
            // from 0.9 to 1.2, the floors are 1 and 2, giving one hit. A long frame from 0.4 to
            // 1.6 gives floors 0 and 3, so three hits in one frame. No hit falls at time 0.
            float lastTrigger = Mathf.Floor(lastAlive / this.triggerIntervalValue.realValue);
            float thisTrigger = Mathf.Floor(this.aliveTime / this.triggerIntervalValue.realValue);
            float triggerTimes = thisTrigger - lastTrigger;

            if (triggerTimes > 0)
			{
				OFullAttackData data = this.getFullAtkData();

				for (float i = 0; i < triggerTimes; i++)
				{
					// Each hit in the loop also spawns its own visual instances.
					reciever.recieveHit(data);

					Transform attachTransform = reciever.transform;
					// Defaults to the root transform, so Bottom and any unmatched value both
					// attach to the unit's root.
					if (this.attachPos == EffectPrefabAttachPos.Bottom)
					{
						attachTransform = reciever.transform;
					}
					else if (this.attachPos == EffectPrefabAttachPos.Middle)
					{
						attachTransform = reciever.m_middlePoint;
					}
					else if (this.attachPos == EffectPrefabAttachPos.Top)
					{
						attachTransform = reciever.m_topPoint;
					}

					if (prefab != null)
					{
						this.objScript = MonoBehaviour.Instantiate<OSkillBase>(prefab);

                        TargetFollow follow = this.objScript.gameObject.AddComponent<TargetFollow>();
						follow.m_followTarget = attachTransform;
						follow.m_followOffset = this.attachOffset;

						if (resizeAsTargetSize)
						{
							// Scales uniformly by the larger of width and height times Size. The
							// named prefab below instead uses raw width and height without Size.
							this.objScript.transform.localScale = new Vector3(Mathf.Max(reciever.m_width, reciever.m_height) * reciever.Size, Mathf.Max(reciever.m_width, reciever.m_height) * reciever.Size, 1f);
						}
						else
						{
							this.objScript.transform.localScale = Vector3.one;
						}

						// Parented under the shared FX container; the TargetFollow component keeps
						// it at the attach point.
						this.objScript.transform.parent = OSkillController.Instance.fxContainer;

                        reciever.registerSkillEffect(this.objScript);
					}

                    // Both the direct prefab and the named common prefab can spawn on the same
                    // trigger.
                    if (this.prefabName != null && this.prefabName != string.Empty)
					{
						OSkillBase commonBuffPrefab = OSkillController.Instance.getCommonBuffEffectPrefab<OSkillBase>(prefabName);

						if(commonBuffPrefab != null)
						{
							this.objNameScript = MonoBehaviour.Instantiate<OSkillBase>(commonBuffPrefab);

                            TargetFollow follow = this.objNameScript.gameObject.AddComponent<TargetFollow>();
							follow.m_followTarget = attachTransform;
							follow.m_followOffset = this.attachOffset;

							if (resizeAsTargetSize)
							{
								this.objNameScript.transform.localScale = new Vector3(reciever.m_width, reciever.m_height, 1f);
							}
							else
							{
								this.objNameScript.transform.localScale = Vector3.one;
							}

							this.objNameScript.transform.parent = OSkillController.Instance.fxContainer;

                            reciever.registerSkillEffect(this.objNameScript);
						}
					}

				}
			}
        }
    }

    public override void recieveRealSkillData( OSkillInput skillInput )
    {
        // Resolves the interval and then the damage and force data. This must happen before the
        // first trigger, because the attack data is cached at that point.
        HandleOSkillValue.handleValue(this.triggerIntervalValue, skillInput, this.triggerInterval);

        damage.recieveRealSkillData(skillInput);
		force.recieveRealSkillData(skillInput);
    }
};

[System.Serializable]
[ProtoContract]
public class BooleanBuffEffect : BuffEffectBase
{
    public enum BooleanBuffType
    {
        [ProtoEnum]
        None,
        CannotParry,
        CannotDodge,
        CannotKnock,

		CannotApplyBuff,
		CannotApplyDebuff, 

        IsDazed,
        IsStoned,
        IsFreeze,
        IsSilence,
        CannotMove
    }

    [ProtoMember(30)]
    public BooleanBuffType buffType;

    public BooleanBuffEffect() { }

    public BooleanBuffEffect( BuffBase parentBuff ) : base ( parentBuff ) { }

    /// <summary>
    /// True only on an exact type match. BuffBase.getBuffEnable then returns true if any effect in
    /// the list matches.
    /// </summary>
    public override bool getBuffEnable( BooleanBuffType buffType )
    {
        if ( this.buffType == buffType )
        {
            return true;
        }
        else 
        {
            return false;
        }
    }
};

[System.Serializable]
[ProtoContract]
[ProtoInclude(1008, typeof(GemBuff_GemColor))]
[ProtoInclude(1009, typeof(GemBuff_Fog_Base))]
[ProtoInclude(1010, typeof(GemBuff_ChangeDirection))]
[ProtoInclude(1011, typeof(GemBuff_PeriodGems))]
[ProtoInclude(1012, typeof(GemBuff_DestroyGem))]
public class GemBuffEffect : BuffEffectBase
{
    public enum GemBuffType
    {
        // 看不清颜色
        [ProtoEnum]
        None,
        Fog_Left,
        Fog_Right,
        Fog_Up,
        Fog_Down,
        Fog_Alter,
        Fog_All,
        Fog_Random,

        // 堵块
        Block_Clearable,
        Block_Unclearable,

        // 改变宝石生成方向
        Slow_Drop,
        Confusion_Colored,
        Confusion_NoColored,
        ChangeDirection_Bottom,

        // 消除黑宝石
        DestroyGem_Ultimate,
        DestroyGem_Normal,
        DestroyGem_Up,
        DestroyGem_Down,
        DestroyGem_Random,
        DestroyGem_All,
        DestroyGem_RandomColor,
    }

    [ProtoMember(30)]
    public GemBuffType buffType;

    [ProtoMember(40)]
    public List<string> buffParam = new List<string>();

    public GemBuffEffect() { }

    public GemBuffEffect(BuffBase parentBuff) : base( parentBuff ) { }

    /// <summary>
    /// Hands the effect to the gem board controller when one exists; without one, applying and
    /// removing do nothing on the board.
    /// </summary>
    public override void onApply(BattleUnitController reciever)
    {
       base.onApply(reciever);

       if ( ReGemController.Instance != null )
       {
            ReGemController.Instance.ApplyBuff( this );
       }
    }

    public override void onRemove(BattleUnitController reciever)
    {
        base.onRemove(reciever);

        if ( ReGemController.Instance != null )
        {
            ReGemController.Instance.RemoveBuff( this );
        }
    }

    /// <summary>
    /// The base versions return neutral values for subclasses to override: slot not fogged, NoData,
    /// null and -1.
    /// </summary>
    public virtual bool getSlotFogging(ReGemGridSlot slot)
    {
        return false;
    }

    public virtual RG_GravityDirection getNewGravityDirection()
    {
       return RG_GravityDirection.NoData;
    }

    public virtual ReGemFuncBase getNextGemFunc()
    {
        return null;
    }

    /// <summary>
    /// The base version returns -1 whatever originColor is.
    /// </summary>
    public virtual int getGemColor(int originColor)
    {
       return -1;
    }
};


[System.Serializable]
[ProtoContract]
public class PrefabBuffEffect : BuffEffectBase
{
    public enum EffectPrefabAttachPos
    {
        [ProtoEnum]
        Top,
        [ProtoEnum]
        Middle,
        [ProtoEnum]
        Bottom,
		[ProtoEnum]
		HPBar,
    }

	[ProtoMember(30)]
    public EffectPrefabAttachPos attachPos = EffectPrefabAttachPos.Bottom;

	[ProtoMember(40)]
	public string prefabName = string.Empty;

	[ProtoMember(50)]
	public bool resizeAsTargetSize = false;
	
	[ProtoMember(60)]
	public bool hasEndAnimation = false;
	
    public OSkillBase prefab;

	private OSkillBase objScript;
	private OSkillBase objNameScript;

	public PrefabBuffEffect() { }

	public PrefabBuffEffect( BuffBase parentBuff ) : base( parentBuff ) { }

    public override void onApply(BattleUnitController reciever)
    {
        base.onApply( reciever );

		// Bottom and unmatched values use the root. HPBar uses the health bar, or falls back to
		// the top point when the unit has none.
		Transform attachTransform = reciever.transform;
		if (this.attachPos == EffectPrefabAttachPos.Bottom)
		{
			attachTransform = reciever.transform;
		}
		else if (this.attachPos == EffectPrefabAttachPos.Middle)
		{
			attachTransform = reciever.m_middlePoint;
		}
		else if (this.attachPos == EffectPrefabAttachPos.Top)
		{
			attachTransform = reciever.m_topPoint;
		}
		else if(this.attachPos == EffectPrefabAttachPos.HPBar)
		{
			if(reciever.HpBar != null)
				attachTransform = reciever.HpBar.transform;
			else
				attachTransform = reciever.m_topPoint;
		}

		if (reciever != null && reciever.gameObject != null)
		{
			if (prefab != null)
			{
				this.objScript = MonoBehaviour.Instantiate<OSkillBase>(prefab);

                TargetFollow follow = this.objScript.gameObject.AddComponent<TargetFollow>();
				// Placement goes through the unit's buff controller, keyed by the parent buff's
				// name, instead of setting the follow target directly as DamageBuffEffect does.
				reciever.Unit.buffController.setPosition(follow, attachTransform, parentBuff.buffName);

				if (resizeAsTargetSize)
				{
					this.objScript.transform.localScale = new Vector3(Mathf.Max(reciever.m_width, reciever.m_height) * reciever.Size, Mathf.Max(reciever.m_width, reciever.m_height) * reciever.Size, 1f);
				}
				else
				{
					this.objScript.transform.localScale = Vector3.one;
				}

				this.objScript.transform.parent = OSkillController.Instance.fxContainer;

                reciever.registerSkillEffect(this.objScript);
			}

            if (this.prefabName != null && this.prefabName != string.Empty)
			{
				OSkillBase commonBuffPrefab = OSkillController.Instance.getCommonBuffEffectPrefab<OSkillBase>(prefabName);

				if(commonBuffPrefab != null)
				{
					this.objNameScript = MonoBehaviour.Instantiate<OSkillBase>(commonBuffPrefab);

                    TargetFollow follow = this.objNameScript.gameObject.AddComponent<TargetFollow>();
                    reciever.Unit.buffController.setPosition(follow, attachTransform, parentBuff.buffName);

					if (resizeAsTargetSize)
					{
						this.objNameScript.transform.localScale = new Vector3(reciever.m_width, reciever.m_height, 1f);
					}
					else
					{
						this.objNameScript.transform.localScale = Vector3.one;
					}

					this.objNameScript.transform.parent = OSkillController.Instance.fxContainer;

                    reciever.registerSkillEffect(this.objNameScript);
				}
			}
		}
    }

    public override void onRemove(BattleUnitController reciever)
    {
        base.onRemove( reciever );

		// With hasEndAnimation, "End" is triggered on the root and child Animators and the object
		// is not destroyed here. Without it, the object is destroyed at once.
		if(this.objScript != null && this.objScript.gameObject != null)
		{
			if(this.hasEndAnimation)
			{
				if(this.objScript.GetComponent<Animator>() != null)
					this.objScript.GetComponent<Animator>().SetTrigger("End");
				Animator[] subAnim = this.objScript.GetComponentsInChildren<Animator>();
				if(subAnim != null)
				{
					foreach(Animator anim in subAnim)
						anim.SetTrigger("End");
				}
			}
			else
			{
				MonoBehaviour.Destroy(this.objScript.gameObject);
			}
		}
		if(this.objNameScript != null && this.objNameScript.gameObject != null)
		{
			if(this.hasEndAnimation)
			{
				if(this.objNameScript.GetComponent<Animator>() != null)
					this.objNameScript.GetComponent<Animator>().SetTrigger("End");
				Animator[] subAnim = this.objNameScript.GetComponentsInChildren<Animator>();
				if(subAnim != null)
				{
					foreach(Animator anim in subAnim)
						anim.SetTrigger("End");
				}
			}
			else
			{
				MonoBehaviour.Destroy(this.objNameScript.gameObject);
			}
		}
    }
};

[System.Serializable]
[ProtoContract]
public class HeadRotationEffect : BuffEffectBase
{
	private BuffIconOnHead objNameScript;

	[ProtoMember(30)]
	public string prefabName = string.Empty;

	public HeadRotationEffect() { }

	public HeadRotationEffect( BuffBase parentBuff ) : base( parentBuff ) { }

	public override void onApply(BattleUnitController reciever)
	{
		base.onApply( reciever );

		// Always attaches to the unit's top point.
		Transform attachTransform = reciever.m_topPoint;

		if( 
			reciever != null && 
			reciever.gameObject != null && 
			this.prefabName != null && 
			this.prefabName != string.Empty
		)
		{
			BuffIconOnHead commonHeadEffectPrefab = OSkillController.Instance.getCommonHeadEffectPrefab<BuffIconOnHead>(prefabName);

			if(commonHeadEffectPrefab != null)
			{
				this.objNameScript = MonoBehaviour.Instantiate<BuffIconOnHead>(commonHeadEffectPrefab);

                // Uses GetComponent rather than AddComponent, so the head-effect prefab must
                // already carry a TargetFollow.
                TargetFollow follow = this.objNameScript.gameObject.GetComponent<TargetFollow>();
                follow.m_followTarget = attachTransform;

				this.objNameScript.transform.localScale = Vector3.one;
				this.objNameScript.transform.parent = OSkillController.Instance.fxContainer;

                reciever.registerHeadIcon(this.objNameScript);
			}
		}
	}

    public override void onRemove(BattleUnitController reciever)
    {
        base.onRemove(reciever);

        if (this.objNameScript != null && this.objNameScript.gameObject != null)
        {
			reciever.unRegisterHeadIcon(this.objNameScript);
			// Unlike PrefabBuffEffect, this decides by whether any Animator exists on the object
			// or its children. If one does, "End" is triggered and the object is not destroyed
			// here; otherwise it is destroyed at once.
			bool autoDestroy = false;
			if(this.objNameScript.GetComponent<Animator>() != null)
			{
				autoDestroy = true;
				this.objNameScript.GetComponent<Animator>().SetTrigger("End");
			}

			Animator[] subAnim = this.objNameScript.GetComponentsInChildren<Animator>();
			if(subAnim != null)
			{
				foreach(Animator anim in subAnim)
				{
					autoDestroy = true;
					anim.SetTrigger("End");
				}
			}

			if(!autoDestroy)
				MonoBehaviour.Destroy(this.objNameScript.gameObject);
        }
    }
};

[ProtoContract]
public class BuffBase
{
    [ProtoMember(10)]
    public string buffName = string.Empty;
    [ProtoMember(20)]
    public BuffCategory buffCategory;

    /// <summary>
    /// Remaining duration, reduced by the frame delta in syncUpdate. Nothing in this class removes
    /// the buff when it reaches zero.
    /// </summary>
    [ProtoMember(30)]
    public float time = 0;

    [ProtoMember(40)]
    public List<BuffEffectBase> buffEffectList = new List<BuffEffectBase>();

	[ProtoMember(50)]
	public OSkillInput skillInput = null;
	/// <summary>
	/// Has no ProtoMember, so after deserialization it is null until set through the constructor.
	/// DamageBuffEffect needs it when it builds its attack data.
	/// </summary>
	[NotMapped]
	public BattleUnitController caster = null;

	public BuffBase() { }

	public BuffBase(BattleUnitController caster, OSkillInput skillInput)
	{
		this.caster = caster;
		this.skillInput = skillInput;
	}

    public virtual void syncUpdate(BattleUnitController reciever)
    {
		this.time -= Time.deltaTime;

		foreach (BuffEffectBase effect in this.buffEffectList)
        {
            effect.syncUpdate(reciever);
        }
    }

    /// <summary>
    /// setParent runs before each effect's onApply, so any effect's onApply can use parentBuff.
    /// </summary>
    public virtual void onApply( BattleUnitController reciever )
    {
        foreach ( BuffEffectBase effect in this.buffEffectList )
        {
            effect.setParent(this);
            effect.onApply( reciever );
        }
    }

    public virtual void onRemove(BattleUnitController reciever)
    {
        foreach ( BuffEffectBase effect in this.buffEffectList )
        {
            effect.onRemove(reciever);
        }
    }

    /// <summary>
    /// Sums across effects. Two effects on the same attribute with Multiple and values 10 and 5
    /// give 15.
    /// </summary>
    public float getBuffValue(AttributeType attrType, ValueBuffEffect.ValueBuffType buffType)
    {
        float value = 0;

        foreach (BuffEffectBase effect in this.buffEffectList)
        {
            value += effect.getBuffValue(attrType, buffType);
        }

        return value;
    }

	/// <summary>
	/// Returns on the first effect that reports true; with an empty list, the result is false.
	/// </summary>
	public bool getBuffEnable(BooleanBuffEffect.BooleanBuffType buffType)
	{
		foreach(BuffEffectBase effect in this.buffEffectList)
		{
			if(effect.getBuffEnable(buffType))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Passes the given input to each effect, not this buff's own skillInput field.
	/// </summary>
	public virtual void recieveRealSkillData(OSkillInput skillInput)
	{
		foreach(BuffEffectBase effect in this.buffEffectList)
		{
			effect.recieveRealSkillData(skillInput);
		}
	}
}

public static class BuffCategoryExtension
{
	/// <summary>
	/// Only the sign of the category value matters: above zero is positive, below zero is negative,
	/// and zero is neither.
	/// </summary>
	public static bool isPositive(this BuffCategory category)
	{
		return category > 0;
	}    
	public static bool isNegative(this BuffCategory category)
	{
		return category < 0;
	}
}

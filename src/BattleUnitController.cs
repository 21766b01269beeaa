using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Dorvimex.Game.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Spine;

/// <summary>
/// Battle unit controller.
/// </summary>
public class BattleUnitController : MonoBehaviour
{
	/// <summary>
	/// The update frequency of the PassiveUpdate.
	/// </summary>
	private const float PASSIVE_UPDATE_TIME = 1f;

	/// <summary>
	/// The time between head icon rotation
	/// </summary>
	private const float HEAD_ICON_ROTATION_TIME = 0.8f;

    /// <summary>
    /// The m_mesh render.
    /// </summary>
    [SerializeField]
    protected MeshRenderer m_meshRender;

    /// <summary>
    /// The m_ movement collider.
    /// </summary>
    [SerializeField]
    protected Collider2D m_movementCollider;

    /// <summary>
    /// The m_animator.
    /// </summary>
    [SerializeField]
    public Animator m_animator;

    /// <summary>
    /// The attack check collider
    /// </summary>
    [SerializeField]
    protected Transform m_atkCheck;

    /// <summary>
    /// If the hero is a spine hero
    /// </summary>
    [SerializeField]
    protected bool m_isSpine;

    /// <summary>
    /// The spine skeleton renderer
    /// </summary>
    [SerializeField]
    protected SkeletonRenderer m_skeletonRender;

    /// <summary>
    /// The top point
    /// </summary>
    public Transform m_topPoint;

    /// <summary>
    /// The middle point
    /// </summary>
    public Transform m_middlePoint;

    /// <summary>
    /// The am_ ingame position.
    /// </summary>
    public float m_TargetIngamePosition { set; get; }

    /// <summary>
    /// The knock drop call back.
    /// </summary>
    public KnockDropCallBack m_knockDrop;

    /// <summary>
    /// The knock drop call back delegate.
    /// </summary>
    public delegate void KnockDropCallBack(BattleUnitController self);

    /// <summary>
    /// The p_height.
    /// </summary>
    private float p_height, p_width;

    /// <summary>
    /// The m_height.
    /// </summary>
    public float m_height
    {
        get
        {
            if (p_height == 0)
            {
                p_height = GetComponent<BoxCollider2D>().size.y;
            }
            return p_height;
        }
    }

    /// <summary>
    /// The m_width.
    /// </summary>
    public float m_width
    {
        get
        {
            if (p_width == 0)
            {
                p_width = GetComponent<BoxCollider2D>().size.x;
            }
            return p_width;
        }
    }

    /// <summary>
    /// The m_size.
    /// </summary>
    public float m_size = 1f;

    /// <summary>
    /// The m_fly unit.
    /// </summary>
    public bool m_flyUnit = false;

    /// <summary>
    /// The m_max speed.
    /// </summary>
    public float m_maxSpeed = 30f;

    /// <summary>
    /// The m_atk speed.
    /// </summary>
    public float m_atkSpeed = 2f;

    /// <summary>
    /// The m_mode.
    /// </summary>
    public AIMode m_mode = AIMode.Manual;

    /// <summary>
    /// The AI mode.
    /// </summary>
    public enum AIMode
    {
        AI, Manual
    }

    /// <summary>
    /// The m_move mode.
    /// </summary>
    public ActionMode m_moveMode = ActionMode.NONE;

    /// <summary>
    /// The action mode.
    /// </summary>
    public enum ActionMode
    {
        NONE, NORMAL, TARGET_MOVE
    }

    /// <summary>
    /// The m_skill cast point list.
    /// </summary>
    public List<Transform> m_skillCastPointList = new List<Transform>();

	/// <summary>
	/// The normal attack list
	/// </summary>
	public List<NormalAttack> normalAttackList = new List<NormalAttack>();
    
	/// <summary>
	/// The type effect list
	/// </summary>
    public List<TypeEffect> typeEffectList = new List<TypeEffect>();

    /// <summary>
    /// The m_unit camp.
    /// </summary>
    protected UnitCamp m_unitCamp = UnitCamp.PLAYER;

    /// <summary>
    /// Battle unit camp.
    /// </summary>
    public enum UnitCamp
    {
        PLAYER, ENEMY
    }

    /// <summary>
    /// The m_unit.
    /// </summary>
    protected BattleUnit m_unit;

    /// <summary>
    /// The m_rigid.
    /// </summary>
    protected Rigidbody2D m_rigid;

    /// <summary>
    /// The m_idle walk behavior.
    /// </summary>
    protected IdleWalkStateBehavior m_idleWalkBehavior;

    /// <summary>
    /// The m_attack behavior.
    /// </summary>
	protected AttackRightStateBehavior m_attackBehavior;

	/// <summary>
	/// The m_casting behavior.
	/// </summary>
	protected CastingSkillStateBehavior m_castingBehavior;

    /// <summary>
    /// The m_skill behavior.
    /// </summary>
    protected SkillStateBehavior m_skillBehavior;

    /// <summary>
    /// The m_dead behavior.
    /// </summary>
    protected DeadRightStateBehavior m_deadBehavior;

    /// <summary>
    /// The m_facing right.
    /// </summary>
    protected bool m_facingRight = true;

    /// <summary>
    /// The m_spine helper.
    /// </summary>
    protected SpineHeroControllerHelper m_spineHelper = new SpineHeroControllerHelper();

    /// <summary>
    /// The m_is dead.
    /// </summary>
    protected bool m_isDead = false;

    /// <summary>
    /// The m_is pause.
    /// </summary>
    protected bool m_isPause = false;

    /// <summary>
    /// The m_atk enable.
    /// </summary>
    protected bool m_atkEnable = true;

    /// <summary>
    /// The m_skill enable.
    /// </summary>
    protected bool m_skillEnable = true;
    
    /// <summary>
    /// The m_move enable.
    /// </summary>
	protected bool m_moveEnable = true;
    
    /// <summary>
    /// The m_is knocked.
    /// </summary>
    protected bool m_isKnocked = false;

    /// <summary>
    /// The m_hp bar.
    /// </summary>
    protected HPBarControl m_hpBar;

    /// <summary>
    /// The m_hp bar offset.
    /// </summary>
    protected Vector3 m_hpBarOffset = Vector3.zero;

    /// <summary>
    /// The m_move.
    /// </summary>
    protected float m_move = 0;
	
	/// <summary>
	/// The m_move z.
	/// </summary>
	protected float m_move_z = 0;

    /// <summary>
    /// The target z
    /// </summary>
    protected float m_targetZ;
	
	/// <summary>
	/// The target move.
	/// </summary>
	protected Vector2 m_targetMove = Vector2.zero;

    /// <summary>
    /// The m_is atking.
    /// </summary>
    protected bool m_isAtking = false;

    /// <summary>
    /// The m_atk anim time.
    /// </summary>
    protected float m_atkAnimTime;
    
    /// <summary>
    /// The m_skill anim time.
    /// </summary>
    protected float m_skillAnimTime;
    
    /// <summary>
    /// The m_atk time counter.
    /// </summary>
    protected float m_atkTimeCounter = 0f;

    /// <summary>
    /// The m_is blinking.
    /// </summary>
    protected bool m_isBlinking = false;
    
    /// <summary>
    /// The m_blinking count.
    /// </summary>
    protected int m_blinkingCount = 0;
    
    /// <summary>
    /// The m_current blink.
    /// </summary>
    protected bool m_currentBlink = false;
    
    /// <summary>
    /// The m_blink time counter.
    /// </summary>
    protected float m_blinkTimeCounter = 0f;

    /// <summary>
    /// The m_buff text.
    /// </summary>
    protected BuffTextControl m_buffText;

    /// <summary>
    /// The m_damage text.
    /// </summary>
    protected DamageTextController m_damageText;

    /// <summary>
    /// The m_casting skill ID.
    /// </summary>
    protected int m_castingSkillID;
    
    /// <summary>
    /// The m_casting fx.
    /// </summary>
    protected GameObject m_castingFx = null;
    
    /// <summary>
    /// The m_is casting.
    /// </summary>
    protected bool m_isCasting = false;
    
    /// <summary>
    /// The m_casting time.
    /// </summary>
    protected float m_castingTime = 0f;
    
    /// <summary>
    /// The m_casting time counter.
    /// </summary>
    protected float m_castingTimeCounter = 0f;
    
    /// <summary>
    /// The m_is skilling.
    /// </summary>
    protected bool m_isSkilling = false;
    
    /// <summary>
    /// The m_interrupt I enertator.
    /// </summary>
    protected IEnumerator m_interruptIENumertator;

    /// <summary>
    /// The m_is size changing.
    /// </summary>
    protected bool m_isSizeChanging = false;
    
    /// <summary>
    /// The m_size change time counter.
    /// </summary>
    protected float m_sizeChangeTimeCounter = 0f;
    
    /// <summary>
    /// The m_ new size.
    /// </summary>
    protected float m_newSize = 0f;
    
    /// <summary>
    /// The m_size differ.
    /// </summary>
    protected float m_sizeDiffer = 0f;

    /// <summary>
    /// The m_pre skill effect.
    /// </summary>
    protected GameObject m_preSkillEffect = null;
    
    /// <summary>
    /// The m_sorting index before skill casting.
    /// </summary>
    protected int m_sortingIndexBeforeSkill = 0;

    /// <summary>
    /// The m_is dazed.
    /// </summary>
    protected bool m_isDazed = false;
    
    /// <summary>
    /// The m_dazed time.
    /// </summary>
    protected float m_dazedTime = 0f;
    
    /// <summary>
    /// The m_dazed I enumerator.
    /// </summary>
    protected IEnumerator m_dazedIENumerator = null;
    
    /// <summary>
    /// The m_is frozen.
    /// </summary>
    protected bool m_isFrozen = false;
    
    /// <summary>
    /// The m_frozen time.
    /// </summary>
    protected float m_frozenTime = 0f;
    
    /// <summary>
    /// The m_frozen time counter.
    /// </summary>
    protected float m_frozenTimeCounter = 0f;

    /// <summary>
    /// The m_sizee change time.
    /// </summary>
    protected float m_sizeChangeTime = 0.3f;

    /// <summary>
    /// The m_passive timer.
    /// </summary>
    protected float m_passiveTimer = 0f;
    
    /// <summary>
    /// Indicates whether this instance is unit stoned.
    /// </summary>
    protected bool isUnitStoned = false;
    
    /// <summary>
    /// Indicates whether this instance is unit freeze.
    /// </summary>
    protected bool isUnitFreeze = false;    
    
    /// <summary>
    /// Indicates whether this instance is unit dazedvbv.
    /// </summary>
    protected bool isUnitDazed = false;
    
    /// <summary>
    /// Indicates whether this instance is unit silenced
    /// </summary>
    protected bool isUnitSilence = false;
    
    /// <summary>
    /// The move velocity after all masking
    /// </summary>
    public float nowVelocity = 0;

    /// <summary>
    /// The m_skill trigger level.
    /// </summary>
    protected float m_skillTriggerLevel = 1f;

    /// <summary>
    /// The m_opponent layer.
    /// </summary>
    protected string m_opponentLayer = "Enemy";

    /// <summary>
    /// The m_opponent move layer.
    /// </summary>
    protected string m_opponentMoveLayer = "EnemyMove";
    
    /// <summary>
    /// Container which stores fx created by enhancements
    /// </summary>
    Dictionary<string, GameObject> effectContainer = new Dictionary<string, GameObject>();

    /// <summary>
    /// Last frame's position
    /// </summary>
    private Vector3 lastPosition = Vector3.zero;

    /// <summary>
    /// Whether the unit is on the SuperFX layer.
    /// </summary>
    private bool isSuperFX;

    /// <summary>
    /// Whether the unit's skills are on the SuperFX layer.
    /// </summary>
    private bool isSkillSuperFX;

    /// <summary>
    /// Gets a value indicating whether this instance is unit pause.
    /// </summary>
    /// <value><c>true</c> if this instance is unit pause; otherwise, <c>false</c>.</value>
    public bool isUnitPause
    {
        get
        {
            return isUnitStoned || isUnitFreeze;
        }
    }
    
    /// <summary>
    /// Gets a value indicating whether this instance is unit active.
    /// </summary>
    /// <value><c>true</c> if this instance is unit active; otherwise, <c>false</c>.</value>
    public bool isUnitActive
    {
        get
        {
            return !(m_isDead || isUnitStoned || isUnitFreeze || isUnitDazed);
        }
    }
    
    /// <summary>
    /// Gets a value indicating whether this instance is unit able to cast skill.
    /// </summary>
    /// <value><c>true</c> if this instance is unit able to cast skill; otherwise, <c>false</c>.</value>
    public bool isUnitAbleToCastSkill
    {
        get
        {
            bool isActive = !(m_isDead || isUnitStoned || isUnitFreeze || isUnitDazed || isUnitSilence);
            if (isActive)
            {
                if (m_isSkilling || m_isCasting)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
    }
    
    /// <summary>
    /// The unit.
    /// </summary>
    public BattleUnit Unit
    {
        get
        {
            return m_unit;
        }
    }

    /// <summary>
    /// Gets the height of the Collider.
    /// </summary>
    /// <value>The height.</value>
    public float Height
    {
        get
        {
            return ( m_height * m_size);
        }
    }

    /// <summary>
    /// Gets the width of the Collider.
    /// </summary>
    /// <value>The width.</value>
    public float Width
    {
        get
        {
            return (m_width * m_size);
        }
    }
	
    /// <summary>
    /// Gets the size.
    /// </summary>
    /// <value>The size.</value>
    public float Size
    {
        get
        {
                return m_size;
        }
    }
    
    /// <summary>
    /// Gets the is facing right.
    /// </summary>
    /// <value>The is facing right.</value>
    public bool IsFacingRight
    {
        get
        {
            return m_facingRight;
        }
    }

    /// <summary>
    /// Gets the is idle or walk.
    /// </summary>
    /// <value>The is idle or walk.</value>
    public bool IsIdleOrWalk
    {
        get
        {
            return m_idleWalkBehavior.IsIdleOrWalk;
        }
    }
    
    /// <summary>
    /// Gets the is dead.
    /// </summary>
    /// <value>The is dead.</value>
    public bool IsDead
    {
        get
        {
            return m_isDead;
        }
    }
    
    /// <summary>
    /// Gets the is atk enable.
    /// </summary>
    /// <value>The is atk enable.</value>
    public bool IsAtkEnable
    {
        get
        {
            return m_atkEnable;
        }
    }

    /// <summary>
    /// Gets the is move enable.
    /// </summary>
    /// <value>The is move enable.</value>
    public bool IsMoveEnable
    {
        get
        {
            return m_moveEnable;
        }
        set
        {
            m_moveEnable = value;
        }
    }

    /// <summary>
    /// Gets the is skill enable.
    /// </summary>
    /// <value>The is skill enable.</value>
    public bool IsSkillEnable
    {
        get
        {
            return m_skillEnable;
        }
    }
    
    /// <summary>
    /// Gets the battle unit camp.
    /// </summary>
    /// <value>The battle unit camp.</value>
    public UnitCamp BattleUnitCamp
    {
        get
        {
            return m_unitCamp;
        }
    }

    /// <summary>
    /// Gets the hp bar.
    /// </summary>
    /// <value>The hp bar.</value>
    public BarControl HpBar
    {
        get
        {
            return m_hpBar;
        }
    }

    /// <summary>
    /// Gets the bar offset.
    /// </summary>
    /// <value>The bar offset.</value>
    public Vector3 BarOffset
    {
        get
        {
            return m_hpBarOffset * m_size;
        }
    }

    /// <summary>
    /// Gets the atk check.
    /// </summary>
    /// <value>The atk check.</value>
    public Transform AtkCheck
    {
        get
        {
            return m_atkCheck;
        }
    }
    
    /// <summary>
    /// Gets the atk check range.
    /// </summary>
    /// <value>The atk check range.</value>
    public float AtkCheckRange
    {
        get
        {
            return m_atkCheck.localPosition.x * m_size;
        }
    }
    
    /// <summary>
    /// Gets a value indicating whether this instance is next atk ready.
    /// </summary>
    /// <value><c>true</c> if this instance is next atk ready; otherwise, <c>false</c>.</value>
    public bool IsNextAtkReady
    {
        get
        {
            if (m_atkTimeCounter >= m_atkSpeed && m_atkEnable)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is visible.
    /// </summary>
    /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
    public bool IsVisible
    {
        get
        {
            return m_meshRender.isVisible;
        }
    }

    /// <summary>
    /// Gets the buff text.
    /// </summary>
    /// <value>The buff text.</value>
    public BuffTextControl BuffText
    {
        get
        {
            return m_buffText;
        }
    }

    /// <summary>
    /// Gets the damage text.
    /// </summary>
    /// <value>The damage text.</value>
    public DamageTextController DamageText
    {
        get
        {
            return m_damageText;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is minion.
    /// </summary>
    /// <value><c>true</c> if this instance is minion; otherwise, <c>false</c>.</value>
    public bool IsMinion
    {
        get
        {
            return m_isMinion;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is bench.
    /// </summary>
    /// <value><c>true</c> if this instance is bench; otherwise, <c>false</c>.</value>
    public bool IsBench
    {
        get
        {
            if (BattleContorller.Instance == null || BattleContorller.Instance.BenchCharaList == null)
            {
                return false;
            }
            else
            {
                return BattleContorller.Instance.BenchCharaList.Contains(this);
            }
        }
    }
    
    /// <summary>
    /// The skill trigger callback
    /// </summary>
    protected OSkillInput m_currentSkillInput;

    /// <summary>
    /// The skilltrigger callback delegate
    /// </summary>
    protected Action m_onSkillTriggerDelegate;

    /// <summary>
    /// Start this instance.
    /// </summary>
    public virtual void Start()
    {
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        box.offset = new Vector2(0f, box.size.y * 0.5f);
        m_movementCollider.offset = new Vector2(0f, 0f);
        m_rigid = GetComponent<Rigidbody2D>();
        m_idleWalkBehavior = m_animator.GetBehaviour<IdleWalkStateBehavior>();
		m_attackBehavior = m_animator.GetBehaviour<AttackRightStateBehavior>();
		m_castingBehavior = m_animator.GetBehaviour<CastingSkillStateBehavior>();
        m_skillBehavior = m_animator.GetBehaviour<SkillStateBehavior>();
        m_deadBehavior = m_animator.GetBehaviour<DeadRightStateBehavior>();

        if (Unit.buffController == null)
        {
            Unit.buffController = gameObject.GetComponent<BuffViewController>();
            if (Unit.buffController == null)
            {
                Unit.buffController = gameObject.AddComponent<BuffViewController>();
            }
        }

        m_hpBarOffset = new Vector3(0f, m_height + 2f, -2);
        GameObject m_barObject;
        if (m_unit.Data != null)
        {
            m_barObject = null;
            if (m_unit.Data.m_showBigHPBar)
            {
                m_barObject = IngameUIController.Instance.GetBigHPBar();
				m_barObject.GetComponent<BigHPBarController>().SetBossName(m_unit.Data.m_name);
            }
            else
            {
                m_barObject = UIHandler.Instance.CreateUI(GameplayPrefabHandler.Instance.m_hpBarPreFab, UIHandler.ContainerType.BATTLEFIELD);
                m_barObject.transform.localScale = Vector3.one * Size;
            }
			
			if (m_barObject != null)
			{
	            m_hpBar = m_barObject.GetComponent<HPBarControl>();
	            m_hpBar.SetElementIcon(m_unit.Data.elementType);
				if (BattleUnitCamp == UnitCamp.PLAYER && BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
				{
					m_hpBar.SetCoopPointerActive(GetComponent<PhotonView>().isMine);
					string name = GetComponent<PhotonView>().owner.NickName;
					m_hpBar.SetPlayerName(name);
				}
				else
				{
					m_hpBar.SetCoopPointerActive(false);
					m_hpBar.SetPlayerName(string.Empty);
				}
			}
        }
        else
        {
            m_barObject = UIHandler.Instance.CreateUI(GameplayPrefabHandler.Instance.m_hpBarPreFab, UIHandler.ContainerType.BATTLEFIELD);
            m_hpBar = m_barObject.GetComponent<HPBarControl>();
            m_hpBar.transform.localScale = Vector3.one * Size;
        }

        GameObject buffTextObj = UIHandler.Instance.CreateUI(GameplayPrefabHandler.Instance.m_buffTextPrefab, UIHandler.ContainerType.BATTLEFIELD);
        m_buffText = buffTextObj.GetComponent<BuffTextControl>();
        m_buffText.targetFollow.m_followTarget = m_topPoint.transform;
		
		GameObject damageTextObject = UIHandler.Instance.CreateUI(GameplayPrefabHandler.Instance.m_DamageNumberPrefab, UIHandler.ContainerType.BATTLEFIELD);
        m_damageText = damageTextObject.GetComponent<DamageTextController>();
        m_damageText.targetFollow.m_followTarget = transform;
        m_damageText.transform.localScale = GameplayPrefabHandler.Instance.m_DamageNumberPrefab.transform.localScale;

        m_atkTimeCounter = m_atkSpeed;
        
        GameObject shadowPrefab = DorvimexAssetBundleReader.LoadAsset<GameObject>("_Shadow", "Assets/Media/Ingame/Shadow/{0}.prefab", "Ingame_Shadow.unity3d");
        GameObject shadowObj = (GameObject)GameObject.Instantiate(GameplayPrefabHandler.Instance.m_shadowPrefab);
        ShadowController shadow = shadowObj.GetComponent<ShadowController>();
        shadow.Init(this);

		SpineAnimationEvent evt;
        if (m_isSpine)
        {
            evt = m_animator.gameObject.GetComponent<SpineAnimationEvent>();
			
            evt.m_attackOn = new SpineAnimationEvent.AttackOn(m_spineHelper.StartNormalAtk);
            evt.m_attackOff = new SpineAnimationEvent.AttackOff(m_spineHelper.EndNormalAttack);
            evt.m_indexAttackOn = new SpineAnimationEvent.IndexAttackOn(m_spineHelper.StartIndexNormalAtk);
            evt.m_indexAttackOff = new SpineAnimationEvent.IndexAttackOff(m_spineHelper.EndIndexNormalAtk);
			
			m_spineHelper.m_colliderParent = this;
            m_spineHelper.setAttackEffects( normalAttackList, m_unit.Data.attackEffectList );
        }

        #region Animation Length
        foreach (AnimationClip clip in m_animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name.StartsWith("attack"))
            {
                m_atkAnimTime = clip.length;
            }
            else if(clip.name== "skill")
            {
                m_skillAnimTime = clip.length;
            }
        }
        #endregion
        m_attackBehavior.m_onAtkEnd = new AttackRightStateBehavior.OnAtkEnd(atkFinish);
        
        m_skillBehavior.m_onSkillTriggerList.Add( new SkillStateBehavior.OnSkillTrigger( preSkillEffectCreate ) );
        evt = m_animator.gameObject.GetComponent<SpineAnimationEvent>();
        if (evt != null)
        {
            evt.m_onSkillCast = new SpineAnimationEvent.OnSkillCast(skillTrigger);
        }
		else
		{
			m_skillBehavior.m_onSkillTriggerList.Add(new SkillStateBehavior.OnSkillTrigger(skillTrigger));
		}
        m_skillBehavior.m_onSkillTriggerList.Add( new SkillStateBehavior.OnSkillTrigger( skillStart ) );
        m_skillBehavior.m_onSkillLeave = new SkillStateBehavior.OnSkillLeave(skillFinish);

		m_castingBehavior.m_onCastingSkillTrigger = new CastingSkillStateBehavior.OnCastingSkillTrigger(startCastingAnim);
		m_castingBehavior.m_onCastingSkillLeave = new CastingSkillStateBehavior.OnCastingSkillLeave(finishCastingAnim);
		
        setUnitFly(m_flyUnit);
        setAttackSpeed(m_atkSpeed);
        changeSize(m_size);
        setUnitCamp(m_unitCamp);

        lastPosition = transform.position;
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
        if (Unit != null)
        {
            Unit.clearAllBuffs(this);
        }
        if (m_hpBar != null)
        {
            if (m_unit.Data != null && m_unit.Data.m_showBigHPBar)
            {
                IngameUIController.Instance.HideBigHPBar();
            }
            else
            {
                GameObject.Destroy(m_hpBar.gameObject);
            }
            m_hpBar = null;
        }
        if (m_buffText != null)
        {
            Destroy(m_buffText.gameObject);
        }

        if (m_damageText != null)
        {
            Destroy(m_damageText.gameObject);
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    public virtual void Update()
    {
        if(m_unit != null)
        {
            realCastingOSkill();
            m_unit.energyUpdate(Time.deltaTime);
            m_unit.buffUpdate(this);
            checkInstantEnhancement();
            
            UpdateHeadIcon();
            passiveUpdate(Time.deltaTime);
        }
    }

    /// <summary>
    /// Raises the fixed update event.
    /// </summary>
    public virtual void FixedUpdate()
    {
        nowVelocity = ((transform.position.x - lastPosition.x) / Time.deltaTime);
        lastPosition = transform.position;
    }

    /// <summary>
    /// Targets the move update.
    /// </summary>
    protected void TargetMoveUpdate()
    {
        if (Mathf.Abs(m_targetMove.x - transform.position.x) > 0.5f)
        {
            if (m_targetMove.x >= transform.position.x)
            {
                m_move = 1f;
                if (!m_facingRight)
                {
                    flip();
                }
            }
            else
            {
                m_move = -1f;
                if (m_facingRight)
                {
                    flip();
                }
            }
        }
        else
        {
            if (!m_facingRight)
            {
                flip();
            }
            m_move = 0;
            m_moveMode = ActionMode.NONE;
        }
    }

    /// <summary>
    /// Ats the finish.
    /// </summary>
    protected void atkFinish()
    {
        m_isSkilling = false;
        m_isAtking = false;
    }

    /// <summary>
    /// Adds the skill behavior.
    /// </summary>
    protected void skillStart()
    {
        m_isAtking = false;
        m_isSkilling = true;
    }

    /// <summary>
    /// The on skill trigger callback
    /// </summary>
    public void skillTrigger()
    {
        if (m_isOSkillMode)
        {
            if(m_onSkillTriggerDelegate != null)
            {
                m_onSkillTriggerDelegate();
            }
        }
    }

    /// <summary>
    /// Ends the skill behavior
    /// </summary>
    protected void skillFinish()
    {
        if (m_preSkillEffect != null)
        {
            Destroy(m_preSkillEffect);
            m_preSkillEffect = null;
        }
        m_isSkilling = false;
    }

    /// <summary>
    /// Starts the casting.
    /// </summary>
    /// <returns>The casting.</returns>
    protected IEnumerator startCasting()
    {
        bool endWhile = false;
        m_isCasting = true;
        m_castingTimeCounter = 0f;
        while (!endWhile)
        {
            if (m_castingTimeCounter >= m_castingTime)
            {
                endWhile = true;
            }
            else
            {
                m_castingTimeCounter += Time.deltaTime;
                yield return null;
            }
        }
        if (m_animator != null)
        {
            m_animator.SetTrigger("CastingEnd");
        }
    }

    /// <summary>
    /// Starts the casting animate.
    /// </summary>
    protected void startCastingAnim()
    {
        if (m_castingFx != null)
        {
            m_castingFx.transform.localScale = new Vector3(m_castingFx.transform.localScale.x * m_size, m_castingFx.transform.localScale.y * m_size, m_castingFx.transform.localScale.z);
        }
    }

    /// <summary>
    /// Finishs the casting animation.
    /// </summary>
    protected void finishCastingAnim()
    {
        if (m_castingFx != null)
        {
            Destroy(m_castingFx);
        }
        m_castingFx = null;
        m_isCasting = false;
    }

    /// <summary>
    /// Creates the ultimate cut in.
    /// </summary>
    private void CreateUltimateCutIn()
    {
        if (GameplayPrefabHandler.Instance.m_ultimateCutInPrefab != null)
        {
            GameObject cutIn = FXHandler.Instance.CreateFX(GameplayPrefabHandler.Instance.m_ultimateCutInPrefab, new Vector3(transform.position.x, transform.position.y + Height / 2f, transform.position.z), Quaternion.Euler(Vector3.zero));
            cutIn.transform.localScale = new Vector3(cutIn.transform.localScale.x * m_size, cutIn.transform.localScale.y * m_size, cutIn.transform.localScale.z);
        }
    }

    /// <summary>
    /// Pres the skill effect create.
    /// </summary>
    public void preSkillEffectCreate()
    {
        
    }

    /// <summary>
    /// Starts the casting animate.
    /// </summary>
    public void startCastingAnimate()
    {
        m_animator.ResetTrigger("CastingEnd");
        m_animator.SetTrigger("Casting");
    }

    /// <summary>
    /// Ends the casting animate.
    /// </summary>
    public void endCastingAnimate()
    {
        if (!m_isSkilling)
        {
            m_animator.SetTrigger("CastingEnd");
        }
    }
    
    /// <summary>
    /// Castings the skill.
    /// </summary>
    /// <param name='skillInput'>
    /// Skill input.
    /// </param>
    protected void castingSkill(OSkillInput skillInput)
    {
        m_currentSkillInput = skillInput;
        m_isOSkillMode = true;
        if (m_currentSkillInput != null && m_currentSkillInput.skillEntity != null && m_currentSkillInput.skillEntity.excelData != null)
        {
            if (m_unitCamp == UnitCamp.PLAYER && !IsFacingRight)
            {
                flip();
            }
            else if (m_unitCamp == UnitCamp.ENEMY && IsFacingRight)
            {
                flip();
            }
            m_currentSkillInput.isCastingRight = m_facingRight;

            //Create the onSkillTrigger event.
            OSkillBase skill = OSkillController.Instance.realCastSkill(this, skillInput);
            m_onSkillTriggerDelegate = skill.onSkillTrigger;
            
            //Play casting animation
            m_castingTime = 0f;
            
            if (skillInput.triggerType == OSkillTriggerType.Ultimate)
            {
                if (BattleUnitCamp == UnitCamp.PLAYER)
                {
                    CreateUltimateCutIn();
                }
                if (skillInput.skillEntity.excelData != null && IngameUIController.Instance != null && BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.InfinityTest)
                {
                    IngameUIController.Instance.unlimitSkillCast(this, skillInput.skillName);

                }
            }

            if (m_castingTime <= 0f)
            {
                m_animator.SetTrigger("Skill");
                m_isSkilling = true;
            }
            else
            {
                m_animator.ResetTrigger("CastingEnd");
                m_animator.SetTrigger("Casting");
                if (m_isCasting)
                {
                    m_castingTimeCounter = 0;
                }
                else
                {
                    StartCoroutine(startCasting());
                }
            }
        }
    }

    /// <summary>
    /// Castings the skill.
    /// </summary>
    /// <param name='skillID'>
    /// Skill I.
    /// </param>
    protected void castingSkill(int skillID)
    {
        m_isOSkillMode = false;
        m_castingSkillID = skillID;
        m_castingTime = 0f;
        
        if (m_castingTime <= 0f)
        {
            m_animator.SetTrigger("Skill");
            m_isSkilling = true;
        }
        else
        {
            m_animator.ResetTrigger("CastingEnd");
            m_animator.SetTrigger("Casting");
            if (m_isCasting)
            {
                m_castingTimeCounter = 0;
            }
            else
            {
                StartCoroutine(startCasting());
            }
			
        }

        #region Priority Setting
        if (m_meshRender != null && BattleContorller.Instance != null)
        {
            BattleContorller bc = BattleContorller.Instance;
            int cindex = 0;
            if (m_unitCamp == UnitCamp.PLAYER)
            {
                foreach (BattleUnitController charact in bc.BattleHeroList)
                {
                    if (charact == this)
                    {
                        m_meshRender.sortingOrder = bc.BattleHeroList.Count;
                    }
                    else
                    {
                        charact.setSortingLayerOrder(cindex);
                        cindex++;
                    }
                }
            }
            else if (m_unitCamp == UnitCamp.ENEMY)
            {
                foreach (BattleUnitController enmy in bc.BattleEnemyList)
                {
                    if (enmy == this)
                    {
                        m_meshRender.sortingOrder = 1;
                    }
                    else
                    {
                        enmy.setSortingLayerOrder(0);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Blinking when hitted.
    /// </summary>
    protected void blinking()
    {
        m_blinkTimeCounter += Time.deltaTime;
        if (m_currentBlink)
        {
            if (m_blinkTimeCounter >= 0.05f)
            {
                m_blinkTimeCounter = 0f;
                foreach(var mat in m_meshRender.materials)
                {
                    mat.SetFloat("_TextureFade", 0f);
                }
                m_currentBlink = !m_currentBlink;
                m_blinkingCount++;
            }
        }
        else
        {
            if (m_blinkTimeCounter >= 0.05f)
            {
                m_blinkTimeCounter = 0f;
                foreach (var mat in m_meshRender.materials)
                {
                    mat.SetFloat("_TextureFade", 1f);
                }
                m_currentBlink = !m_currentBlink;
            }
        }
        if (m_blinkingCount >= 2)
        {
            m_isBlinking = false;
        }
    }

    /// <summary>
    /// Starts the dazed.
    /// </summary>
    /// <returns>The dazed.</returns>
    protected IEnumerator startDazed()
    {
        m_animator.ResetTrigger("DazedEnd");
        m_animator.SetTrigger("Dazed");
        m_isDazed = true;
        bool end = false;
        while (!end)
        {
            if (m_dazedTime > 0f)
            {
                yield return null;
                m_dazedTime -= Time.deltaTime;
            }
            else
            {
                end = true;
            }
        }
        m_isDazed = false;
        m_animator.SetTrigger("DazedEnd");
        m_dazedIENumerator = null;
    }

    /// <summary>
    /// Starts the interrupt.
    /// </summary>
    /// <returns>The interrupt.</returns>
    /// <param name="time">Time.</param>
    protected IEnumerator startInterrupt(float time)
    {
        m_animator.ResetTrigger("InterruptEnd");
        m_animator.SetTrigger("Interrupt");
        yield return new WaitForSeconds(time);
        m_animator.SetTrigger("InterruptEnd");
        m_interruptIENumertator = null;
    }

    /// <summary>
    /// Starts the frozen.
    /// </summary>
    /// <returns>The frozen.</returns>
    public IEnumerator startFreezen()
    {
        m_isFrozen = true;
        m_frozenTimeCounter = 0f;
        pause();

        if (m_isSpine)
        {
            bool grayLevel = false;
            while (!grayLevel)
            {
                if (m_frozenTimeCounter >= 0.3f)
                {
                    m_frozenTimeCounter = 0.3f;
                    foreach (var mat in m_meshRender.materials)
                    {
                        mat.SetFloat("_GRAY", 1f);
                    }
                    grayLevel = true;
                }
                else
                {
                    m_frozenTimeCounter += Time.deltaTime;
                    float gray = Mathf.Lerp(0f, 1f, m_frozenTimeCounter / 0.3f);
                    foreach (var mat in m_meshRender.materials)
                    {
                        mat.SetFloat("_GRAY", gray);
                    }
                    yield return null;
                }
            }
        }
        
        bool end = false;
        while (!end)
        {
            if (m_frozenTimeCounter >= m_frozenTime)
            {
                end = true;
            }
            else
            {
                m_frozenTimeCounter += Time.deltaTime;
                yield return null;
            }
        }
        endPause();
        if (m_isSpine)
        {
            foreach (var mat in m_meshRender.materials)
            {
                mat.SetFloat("_GRAY", 0f);
            }
        }
        m_animator.ResetTrigger("InterruptEnd");
        m_animator.SetTrigger("Interrupt");
        yield return null;
        m_animator.SetTrigger("InterruptEnd");
        m_isFrozen = false;
    }
    
    /// <summary>
    /// Start the BUFF which cause freeze 
    /// </summary>
    public void startBuffFreeze()
    {
        OSkillBase effect = OSkillController.Instance.getCommonBuffEffectPrefab<OSkillBase>("BuffEffect_Ice");

        OSkillBase instanceEffect = (OSkillBase) Instantiate(effect);

        Vector3 addtionChangle = new Vector3();
        addtionChangle.Set(0, Height / 2f, 0);
        instanceEffect.gameObject.transform.position = transform.position + addtionChangle;
        instanceEffect.gameObject.transform.localScale = new Vector3(instanceEffect.gameObject.transform.localScale.x * Width / 2.5f, instanceEffect.gameObject.transform.localScale.y * Height / 4f, instanceEffect.gameObject.transform.localScale.z);

        instanceEffect.gameObject.transform.SetParent(transform );
        
        // Register effect for RemoveBuff
        if (effectContainer.ContainsKey("Freeze"))
        {
            effectContainer["Freeze"] = instanceEffect.gameObject;
        }
        else
        {
            effectContainer.Add("Freeze", instanceEffect.gameObject);
        }
    }
    
    /// <summary>
    /// End the BUFF which cause freeze 
    /// </summary>
    public void endBuffFreeze()
    {
        if (effectContainer.ContainsKey("Freeze"))
        {
            Destroy(effectContainer["Freeze"]);
            effectContainer.Remove("Freeze");
        }
    }
    
    /// <summary>
    /// Start the BUFF which cause stoned 
    /// </summary>
    public void startBuffStoned()
    {
        if (m_isSpine)
        {
            foreach (var mat in m_meshRender.materials)
            {
                mat.SetFloat("_GRAY", 1f);
            }
        }
    }
    
    /// <summary>
    /// End the BUFF which cause stoned 
    /// </summary>
    public void endBuffStoned()
    {
        if (m_isSpine)
        {
            foreach (var mat in m_meshRender.materials)
            {
                mat.SetFloat("_GRAY", 0f);
            }
        }
    }
    
    /// <summary>
    /// Start the BUFF which cause dazed 
    /// </summary>
    public void startBuffDazed()
    {
        m_animator.ResetTrigger("DazedEnd");
        m_animator.SetTrigger("Dazed");

        OSkillBase effect = OSkillController.Instance.getCommonBuffEffectPrefab<OSkillBase>("BuffEffect_Stun");

        OSkillBase instanceEffect = (OSkillBase)Instantiate(effect);

        instanceEffect.gameObject.transform.position = m_topPoint.position + new Vector3(0,1,0);
        instanceEffect.gameObject.transform.localScale = Vector3.one * Size;

        instanceEffect.gameObject.transform.SetParent(transform );



        // Register effect for RemoveBuff
        if (effectContainer.ContainsKey("Daze"))
        {
            effectContainer["Daze"] = instanceEffect.gameObject;
        }
        else
        {
            effectContainer.Add("Daze", instanceEffect.gameObject);
        }
        
        
        m_isDazed = true;
        
    }
    
    /// <summary>
    /// End the BUFF which cause dazed 
    /// </summary>
    public void endBuffDazed()
    {
        m_isDazed = false;
        
        m_animator.SetTrigger("DazedEnd");
        // Remove registered effect
        if (effectContainer.ContainsKey("Daze"))
        {
            Destroy(effectContainer["Daze"]);
            effectContainer.Remove("Daze");
        }
    }
    
    /// <summary>
    /// Starts the size change.
    /// </summary>
    /// <returns>The size change.</returns>
    protected IEnumerator startSizeChange()
    {
        bool end = false;
        while (!end)
        {
            if (m_sizeChangeTimeCounter > m_sizeChangeTime)
            {
                changeSize(m_newSize);
                end = true;
            }
            else
            {
                m_sizeChangeTimeCounter += Time.deltaTime;
                float currentSize = m_newSize - m_sizeDiffer * (1 - (m_sizeChangeTimeCounter / m_sizeChangeTime));
                changeSize(currentSize);
                yield return null;
            }
        }
        m_isSizeChanging = false;
    }

    /// <summary>
    /// Checks the instant enhancement.
    /// </summary>
    protected void checkInstantEnhancement()
    {
        if (m_atkSpeed != m_unit.AtkSpeed)
        {
            setAttackSpeed(m_unit.AtkSpeed);
        }
        if (m_maxSpeed != m_unit.RunSpeed)
        {
            m_maxSpeed = m_unit.RunSpeed;
        }
    }

    /// <summary>
    /// Sets the sorting layer.
    /// </summary>
    /// <param name="layerName">Layer name.</param>
    public void setSortingLayer(string layerName)
    {
        if (m_meshRender != null)
        {
            m_meshRender.sortingLayerName = layerName;
            m_meshRender.sortingOrder = 0;
        }
    }

    /// <summary>
    /// Sets the sorting layer order.
    /// </summary>
    /// <param name="order">Order.</param>
    public void setSortingLayerOrder(int order)
    {
        if (m_meshRender != null)
        {
            m_meshRender.sortingOrder = order;
        }
    }

    /// <summary>
    /// Gets the sorting layer order.
    /// </summary>
    /// <returns>The sorting layer order.</returns>
    public int getSortingLayerOrder()
    {
        int order = 0;
        if (m_meshRender != null)
        {
            order = m_meshRender.sortingOrder;
        }
        return order;
    }

    /// <summary>
    /// Sets the unit camp.
    /// </summary>
    /// <param name="camp">Camp.</param>
    public void setUnitCamp(UnitCamp camp)
    {
        m_unitCamp = camp;

        switch (m_unitCamp)
        {
            case UnitCamp.PLAYER:
                SetLayerRecursive(gameObject, "Player");
                gameObject.tag = "Player";
                m_movementCollider.gameObject.layer = LayerMask.NameToLayer("PlayerMove");
                m_opponentLayer = "Enemy";
                m_opponentMoveLayer = "EnemyMove";
                break;
            case UnitCamp.ENEMY:
                SetLayerRecursive(gameObject, "Enemy");
                gameObject.tag = "Enemy";
                m_movementCollider.gameObject.layer = LayerMask.NameToLayer("EnemyMove");
                m_opponentLayer = "Player";
                m_opponentMoveLayer = "PlayerMove";
                break;
        }
    }

    /// <summary>
    /// Sets the layer recursive.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="layer">Layer.</param>
    public void SetLayerRecursive(GameObject obj, string layer)
    {
        obj.layer = LayerMask.NameToLayer(layer);

        foreach (Transform child in obj.transform)
        {
            SetLayerRecursive(child.gameObject, layer);
        }
    }

    /// <summary>
    /// Units the initialzie.
    /// </summary>
    /// <param name="unit">Unit.</param>
    public void unitInitialzie(BattleUnitData unit)
    {
        if (unit != null)
        {
            m_isDead = false;
            m_size = unit.m_size;

            unit.m_attackSpeed = m_atkSpeed;
            unit.m_runSpeed = m_maxSpeed;
            m_unit = new BattleUnit(unit);
            m_maxSpeed = m_unit.RunSpeed;
            setAttackSpeed(m_unit.AtkSpeed);
        }
    }

    /// <summary>
    /// Units the initialzie.
    /// </summary>
    /// <param name="unit">Unit.</param>
    /// <param name="level">Level.</param>
    public void unitInitialzie(BattleUnitData unit, int level)
    {
        if (unit != null)
        {
            m_isDead = false;
            m_size = unit.m_size;
    
            unit.m_attackSpeed = m_atkSpeed;
            unit.m_runSpeed = m_maxSpeed;
            m_unit = new BattleUnit(unit, level);
            m_maxSpeed = m_unit.RunSpeed;
            setAttackSpeed(m_unit.AtkSpeed);
        }
    }

    /// <summary>
    /// Bars the update.
    /// </summary>
    public void barUpdate()
    {
        if (m_hpBar != null && m_unit != null)
        {
            if (m_unit.Data.m_showBigHPBar)
            {
                ((BigHPBarController)m_hpBar).SetFullCount(m_unit.Data.hpBarCount);
                ((BigHPBarController)m_hpBar).SetHPText(m_unit.HP.ToString() + "/" + m_unit.MaxHP.ToString());
            }
            m_hpBar.SetBarValue((float)m_unit.HP / (float)m_unit.MaxHP);
        }
    }

    /// <summary>
    /// Pause this instance.
    /// </summary>
    public void pause()
    {
        stopBlink();
        m_isPause = true;
        m_animator.enabled = false;
        m_rigid.velocity = Vector2.zero;
    }

    /// <summary>
    /// Ends the pause.
    /// </summary>
    public void endPause()
    {
        m_isPause = false;
        m_animator.enabled = true;
    }

    /// <summary>
    /// Starts the blink.
    /// </summary>
    public void startBlink()
    {
        if (!m_isSpine)
        {
            return;
        }
        if (!m_isBlinking)
        {
            m_isBlinking = true;
            m_currentBlink = false;
            m_blinkTimeCounter = 0.05f;
            m_blinkingCount = 0;
        }
        else
        {
            m_blinkingCount = 0;
        }
    }

    /// <summary>
    /// Stops the blink.
    /// </summary>
    public void stopBlink()
    {
        if (m_isBlinking)
        {
            foreach (var mat in m_meshRender.materials)
            {
                mat.SetFloat("_TextureFade", 0f);
            }
            m_isBlinking = false;
            m_currentBlink = false;
            m_blinkTimeCounter = 0f;
            m_blinkingCount = 0;
        }
    }

    /// <summary>
    /// Moves to target.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    public void moveToTarget(float x)
    {
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("PunMoveToTarget", PhotonTargets.AllBufferedViaServer, x);
            }
        }
        else
        {
            m_targetMove = new Vector2(x, transform.position.y);
            m_moveMode = ActionMode.TARGET_MOVE;
        }
    }

    /// <summary>
    /// Moves to target.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    [PunRPC]
    public void PunMoveToTarget(float x)
    {
        m_targetMove = new Vector2(x, transform.position.y);
        m_moveMode = ActionMode.TARGET_MOVE;
    }

    /// <summary>
    /// Dazed the specified times.
    /// </summary>
    /// <param name="times">Times.</param>
    public void dazed(float times)
    {
        if (m_isDead)
        {
            return;
        }
        
        if (!m_isDazed)
        {
            m_dazedTime = times;
            m_dazedIENumerator = startDazed();
            StartCoroutine(m_dazedIENumerator);
        }
        else
        {
            m_dazedTime = times;
        }
    }

    /// <summary>
    /// Knocked the specified force.
    /// </summary>
    /// <param name="force">Force.</param>
    public void knocked(Vector2 force)
    {
        if (m_rigid == null)
        {
            return;
        }

        if (m_flyUnit)
        {
            force.y = 0f;
        }
        if (!m_isKnocked)
        {
            if (m_rigid != null)
            {
                m_rigid.velocity = new Vector2(0f, 0f);
            }
            m_animator.SetFloat("Speed", 0f);
        }
        m_rigid.AddForce(force, ForceMode2D.Impulse);
        m_isKnocked = true;
        m_moveEnable = false;
    }

    /// <summary>
    /// Pun Knock the unit.
    /// </summary>
    /// <param name="force">Force.</param>
    [PunRPC]
    public void knockedPUN(Vector2 force)
    {
        if (m_rigid == null)
        {
            return;
        }
        
        if (m_flyUnit)
        {
            force.y = 0f;
        }
        if (!m_isKnocked)
        {
            if (m_rigid != null)
            {
                m_rigid.velocity = new Vector2(0f, 0f);
            }
            m_animator.SetFloat("Speed", 0f);
        }
        m_rigid.AddForce(force, ForceMode2D.Impulse);
        m_isKnocked = true;
        m_moveEnable = false;
    }

    /// <summary>
    /// Sets the attack speed.
    /// </summary>
    /// <param name="time">Time.</param>
    public void setAttackSpeed(float time)
    {
        m_atkSpeed = time;
        float attackInputTime = m_atkSpeed * BattleContorller.Instance.ATTACK_SPEED_RATIO;
        float ratio = m_atkAnimTime / attackInputTime;
        m_animator.SetFloat("AtkSpeed", ratio);
    }

    /// <summary>
    /// Changes the size.
    /// </summary>
    /// <param name="size">Size.</param>
    public void changeSize(float size)
    {
        m_size = size;
        gameObject.transform.localScale = new Vector3(m_size * ((!m_facingRight)? -1 : 1), m_size, m_size);
    }

    /// <summary>
    /// Changes the size animated.
    /// </summary>
    /// <param name="size">Size.</param>
    /// <param name="time">Time.</param>
    public void changeSizeAnimated(float size, float time)
    {
        if (!m_isSizeChanging)
        {
            if (size != m_size)
            {
                m_newSize = size;
                m_sizeChangeTime = time;
                m_sizeChangeTimeCounter = 0;
                m_sizeDiffer = m_newSize - m_size;
                m_isSizeChanging = true;
                StartCoroutine(startSizeChange());
            }
        }
        else
        {
            if (size != m_newSize)
            {
                m_newSize = size;
                m_sizeChangeTime = time;
                m_sizeChangeTimeCounter = 0;
                m_sizeDiffer = m_newSize - m_size;
            }
        }
    }
    
    /// <summary>
    /// Interrupt this instance.
    /// </summary>
    public void interrupt()
    {
        if (m_isDazed || m_isFrozen || m_isDead)
        {
            return;
        }
        
        if (m_interruptIENumertator == null)
        {
            m_interruptIENumertator = startInterrupt(0.1f);
            StartCoroutine(m_interruptIENumertator);
        }
        else
        {
            StopCoroutine(m_interruptIENumertator);
            m_interruptIENumertator = startInterrupt(0.1f);
            StartCoroutine(m_interruptIENumertator);
        }
    }

    /// <summary>
    /// Freezen the specified time.
    /// </summary>
    /// <param name="time">Time.</param>
    public void freezen(float time)
    {
        if (m_isDead)
        {
            return;
        }

        if (m_isFrozen)
        {
            m_frozenTimeCounter = 0f;
            if (m_frozenTime <= time)
            {
                m_frozenTime = time;
            }
        }
        else
        {
            m_frozenTime = time;
            StartCoroutine(startFreezen());
        }
    }

    /// <summary>
    /// Sets the ignore herit.
    /// </summary>
    /// <param name="fly">If set to <c>true</c> fly.</param>
    public void setUnitFly(bool fly)
    {
        m_flyUnit = fly;
        if (m_flyUnit)
        {
            m_rigid.gravityScale = 0;
            m_movementCollider.gameObject.SetActive(false);
        }
        else
        {
            m_rigid.gravityScale = 1;
            m_movementCollider.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Set initial facing direction
    /// </summary>
    /// <param name="right">If set to <c>true</c> right.</param>
    public void setFacingRight(bool right)
    {
        if (right != m_facingRight)
        {
            flip();
        }
    }

    /// <summary>
    /// Gets the index of the skill input by trigger type and skill.
    /// </summary>
    /// <returns>The skill input.</returns>
    /// <param name="triggerType">Trigger type.</param>
    /// <param name="triggerGems">Trigger gems.</param>
    public OSkillInput GetSkillInput(OSkillTriggerType triggerType, int triggerGems = 1, bool isFeverCast = false, int chain = 1, int combo = 0)
    {
        OSkillInput skillInput = new OSkillInput();
        skillInput.triggerType = triggerType;
        skillInput.triggerGems = triggerGems;
        skillInput.skillEntity = null;
        skillInput.isCastingRight = m_facingRight;
        skillInput.isFeverCast = isFeverCast;
        skillInput.chain = chain;
        skillInput.combo = combo;

        if (triggerType == OSkillTriggerType.GemConnection)
        {
            if (m_unit.Data.m_skillList.Count > 0)
            {
                skillInput.skillEntity = m_unit.Data.m_skillList[0];
            }
        }
        else if (triggerType == OSkillTriggerType.Ultimate)
        {
            if (m_unit.Data.m_skillList.Count > 1)
            {
                skillInput.skillEntity = m_unit.Data.m_skillList[1];
            }
        }

        return skillInput;
    }

    /// <summary>
    /// Public to castSkill with skill trigger type.
    /// </summary>
    /// <param name="triggerType">Trigger type.</param>
    public void PublicCastSkillByType(OSkillTriggerType triggerType, int triggerGems = 1, bool isFeverCast = false, int chain = 1, int combo = 0)
    {
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("PunPublicCastSkillByType", PhotonTargets.AllBufferedViaServer,
                                               (byte)triggerType, triggerGems, isFeverCast, chain, combo);
            }
        }
        else
        {
            OSkillInput skillInput = GetSkillInput(triggerType, triggerGems, isFeverCast, chain, combo);
            if (skillInput.skillEntity != null)
            {
                PublicCastSkill(skillInput);
            }
        }
    }

    /// <summary>
    /// Public to castSkill with skill trigger type.
    /// </summary>
    /// <param name="triggerType">Trigger type.</param>
    [PunRPC]
    public void PunPublicCastSkillByType(byte triggerType, int triggerGems = 1, bool isFeverCast = false, int chain = 1, int combo = 0)
    {
        OSkillInput skillInput = GetSkillInput((OSkillTriggerType)triggerType, triggerGems, isFeverCast, chain, combo);
        if (skillInput.skillEntity != null)
        {
            PublicCastSkill(skillInput);
        }
    }

    /// <summary>
    /// Public to castSkill with skill index.
    /// </summary>
    /// <param name="index">Index.</param>
    public void PublicCastSkill(int index, float level = 1)
    {
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("PunPublicCastSkill", PhotonTargets.AllBufferedViaServer, index, level);
            }
        }
        else
        {
            if (m_unit != null)
            {
                OSkillInput skillInput = new OSkillInput();
                skillInput.triggerType = OSkillTriggerType.GemConnection;
                skillInput.triggerGems = Mathf.FloorToInt(level);
                skillInput.skillEntity = null;
                skillInput.isCastingRight = m_facingRight;
                if (index == 0)
                {
                    skillInput.triggerType = OSkillTriggerType.GemConnection;
                    if (m_unit.Data.m_skillList.Count > 0)
                    {
                        skillInput.skillEntity = m_unit.Data.m_skillList[0];
                    }
                }
                else if (index == 1)
                {
                    skillInput.triggerType = OSkillTriggerType.Ultimate;
                    if (m_unit.Data.m_skillList.Count > 1)
                    {
                        skillInput.skillEntity = m_unit.Data.m_skillList[1];
                    }
                }
                if (skillInput.skillEntity != null)
                {
                    PublicCastSkill(skillInput);
                }
            }
        }
    }

    /// <summary>
    /// Public to castSkill with skill index.
    /// </summary>
    /// <param name="index">Index.</param>
    [PunRPC]
    public void PunPublicCastSkill(int index, float level = 1)
    {
        if (m_unit != null)
        {
            OSkillInput skillInput = new OSkillInput();
            skillInput.triggerType = OSkillTriggerType.GemConnection;
            skillInput.triggerGems = Mathf.FloorToInt(level);
            skillInput.skillEntity = null;
            skillInput.isCastingRight = m_facingRight;
            if (index == 0)
            {
                skillInput.triggerType = OSkillTriggerType.GemConnection;
                if (m_unit.Data.m_skillList.Count > 0)
                {
                    skillInput.skillEntity = m_unit.Data.m_skillList[0];
                }
            }
            else if (index == 1)
            {
                skillInput.triggerType = OSkillTriggerType.Ultimate;
                if (m_unit.Data.m_skillList.Count > 1)
                {
                    skillInput.skillEntity = m_unit.Data.m_skillList[1];
                }
            }
            if (skillInput.skillEntity != null)
            {
                PublicCastSkill(skillInput);
            }
        }
    }
    
    /// <summary>
    /// Public to cast skill with skill input.
    /// </summary>
    /// <param name='skillInput'>
    /// Skill input.
    /// </param>
    public void PublicCastSkill(OSkillInput skillInput)
    {
        if (skillInput.triggerType == OSkillTriggerType.Ultimate)
        {
            Unit.removeUltimateEnergy();
        }
        else if (skillInput.triggerType == OSkillTriggerType.GemConnection)
        {
            Unit.increaseEnergy((int)skillInput.triggerGems);
        }
        castingSkillQueue.Enqueue(skillInput);
        realCastingOSkill();
    }

    private void realCastingOSkill()
    {
        if (castingSkillQueue.Count > 0 && isUnitAbleToCastSkill && m_unit != null)
        {
            OSkillInput skillInput = castingSkillQueue.Dequeue();
            if (m_unit != null)
            {
                if (skillInput.triggerType == OSkillTriggerType.Ultimate)
                {
                    m_animator.SetFloat("SkillIndex", 0.5f);
                }
                else if (skillInput.triggerType == OSkillTriggerType.GemConnection)
                {
                    m_animator.SetFloat("SkillIndex", 0f);
                }
                
                m_skillTriggerLevel = skillInput.triggerGems;
                castingSkill(skillInput);
            }
        }
    }

    /// <summary>
    /// Selfs the destroy.
    /// </summary>
    public virtual void selfDestroy()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Flip this instance.
    /// </summary>
    public virtual void flip()
    {
        m_facingRight = !m_facingRight;
        Vector3 temp_scale = transform.localScale;

        if (m_facingRight)
        {
            temp_scale.x = 1 * m_size;
        }
        else
        {
            temp_scale.x = -1 *m_size;
        }
        transform.localScale = temp_scale;
    }

    /// <summary>
    /// Passives the update.
    /// </summary>
    /// <param name="deltaTime">Delta time.</param>
    public void passiveUpdate(float deltaTime)
    {
        m_passiveTimer += deltaTime;

        if (m_passiveTimer > PASSIVE_UPDATE_TIME)
        {
            int passiveTimes = Mathf.FloorToInt(m_passiveTimer / PASSIVE_UPDATE_TIME);
            m_passiveTimer -= passiveTimes*PASSIVE_UPDATE_TIME;
            recheckLife();
            regenLifeByPassive(passiveTimes);
        }
    }

    /// <summary>
    /// Recheckes the life.
    /// </summary>
    public void recheckLife()
    {
        long maxHp = Unit.MaxHP;
        long currentHp = (long)Unit.getCurrentAttrValue(AttributeType.Life);
        if (maxHp != currentHp)
        {
            float currentRate = Unit.HP_Rate;
            Unit.MaxHP = currentHp;
            Unit.HP_Rate = currentRate;
        }
    }
    
    /// <summary>
    /// Regens the life by passive.
    /// </summary>
    public void regenLifeByPassive(int count)
    {
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight && !GetComponent<PhotonView>().isMine)
        {
            return;
        }

        float lifeRegen = Unit.getCurrentAttrValue(AttributeType.LifeRegen);
        if (lifeRegen > 0)
        {
            long healPoint = (long)(lifeRegen * count * Unit.MaxHP * 0.01f);
            heal(this, healPoint);
        }
    }

    /// <summary>
    /// Recieves the hit.
    /// </summary>
    /// <param name="attackData">Attack data.</param>
    public virtual bool recieveHit(OFullAttackData attackData)
    {
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight && !GetComponent<PhotonView>().isMine)
        {
            return false;
        }

        if (m_isDead)
        {
            // Donnot get hit when it's dead.
            return false;
        }

        //Check hit or not
        bool isHit = checkHit(attackData);
        if (isHit || Unit.Data.onHitPassive != null)
        {
            if (BattleContorller.Instance.forceNewCreateEnemyMoveToNone)
            {
                return false;
            }

            applyHit(attackData);
            applyForce(attackData);
            applyBuffAndDebuff(attackData);
            cleanBuffAndDebuff(attackData);
        }

        return isHit;
    }
    
    /// <summary>
    /// Gets the hit chance based on the attacker and victim's dex and agi.
    /// </summary>
    /// <returns>The hit chance.</returns>
    /// <param name="attackerDex">Attacker dex.</param>
    /// <param name="myAgi">My agi.</param>
    private float GetHitChance(float attackerDex, float myAgi)
    {
        float minHitRate = IngameDefaultValue.MinHitRate;
        float maxHitRate = IngameDefaultValue.MaxHitRate;
        float middleHitRate = IngameDefaultValue.MiddleHitRate;

        if (attackerDex == myAgi)
        {
            return middleHitRate;
        }
        if (attackerDex < myAgi)
        {
            float rate = (Mathf.Atan(((attackerDex - myAgi * 0.5f) / (myAgi * 0.2f))) / 2.4f + 0.5f) * (middleHitRate - minHitRate) + minHitRate;
            return rate;
        }
        if (attackerDex < (myAgi * 2))
        {
            float rate = middleHitRate + (((attackerDex / myAgi) - 1) * ((attackerDex / myAgi) - 1) * (maxHitRate - middleHitRate) * 0.5f);
            return rate;
        }
        {
            float rate = maxHitRate - (maxHitRate - middleHitRate) * (myAgi / attackerDex) * (myAgi / attackerDex) * (myAgi / attackerDex) * 4;
            return rate;
        }
    }

    /// <summary>
    /// Gets the block chance based on the attacker and victim's dex and res.
    /// </summary>
    /// <returns>The block chance.</returns>
    /// <param name="attackerDex">Attacker dex.</param>
    /// <param name="myRes">My res.</param>
    private float GetBlockChance(float attackerDex, float myRes)
    {
        return Mathf.Max(IngameDefaultValue.MinBlockedRate, (myRes - attackerDex) / (myRes + attackerDex) * IngameDefaultValue.MaxBlockedRate);
    }

    /// <summary>
    /// Gets the penetrate chance based on the attacker and victim's dex and res.
    /// </summary>
    /// <returns>The penetrate chance.</returns>
    /// <param name="attackerDex">Attacker dex.</param>
    /// <param name="myRes">My res.</param>
    private float GetPenetrateChance(float attackerDex, float myRes)
    {
        return Mathf.Max(IngameDefaultValue.MinPenetrateRate, -(myRes - attackerDex) / (myRes + attackerDex) * IngameDefaultValue.MaxPenetrateRate);
    }

    /// <summary>
    /// Gets the critical chance based on the attacker and victim's dex, agi and res.
    /// </summary>
    /// <returns>The critical chance.</returns>
    /// <param name="attackerAgi">Attacker agi.</param>
    /// <param name="myRes">My res.</param>
    private float GetCriticalChance(float attackerAgi, float myRes)
    {
        float minCriticalRate = IngameDefaultValue.MinCriticalRate;
        float maxCriticalRate = IngameDefaultValue.MaxCriticalRate;
        float middleCriticalRate = IngameDefaultValue.MiddleCriticalRate;

        if (attackerAgi == myRes)
        {
            return middleCriticalRate;
        }
        if (attackerAgi < myRes)
        {
            float rate = (Mathf.Atan(((attackerAgi - myRes * 0.5f) / (myRes * 0.2f))) / 2.4f + 0.5f) * (middleCriticalRate - minCriticalRate) + minCriticalRate;
            return rate;
        }
        if (attackerAgi < (myRes * 2))
        {
            float rate = middleCriticalRate + (((attackerAgi / myRes) - 1) * ((attackerAgi / myRes) - 1) * (maxCriticalRate - middleCriticalRate) * 0.5f);
            return rate;
        }
        {
            float rate = maxCriticalRate - (maxCriticalRate - middleCriticalRate) * (myRes / attackerAgi) *
                (myRes / attackerAgi) * (myRes / attackerAgi) * 4;
            return rate;
        }
    }

    /// <summary>
    /// Gets the Basedamage based on the attacker and victim's atk or def and the skill's penetrate chance.
    /// </summary>
    /// <returns>The basedamage.</returns>
    /// <param name="attackerAtk">Attacker atk.</param>
    /// <param name="myDef">My def.</param>
    /// <param name="isPenetrate">Is penetrate.</param>
    private float GetBaseDamage(float attackerAtk, float myDef, bool isPenetrate)
    {
        float baseDamage = Mathf.Max(IngameDefaultValue.MinBaseDagamge, attackerAtk * (1f
                    - (isPenetrate ? 0f : GetBaseDamageReduce(attackerAtk, myDef)) * 0.01f
                    + GetBaseDamageAdditive(attackerAtk, myDef) * 0.01f));
        return baseDamage;
    }

    /// <summary>
    /// Gets the base damage additive based on the attacker and victim's atk and def.
    /// </summary>
    /// <returns>The base damage additive.</returns>
    /// <param name="attackerAtk">Attacker atk.</param>
    /// <param name="myDef">My def.</param>
    private float GetBaseDamageAdditive(float attackerAtk, float myDef)
    {
        return attackerAtk / (myDef + attackerAtk) * IngameDefaultValue.MaxDamageAdditive;
    }

    /// <summary>
    /// Gets the base damage reduce based on the attacker and victim's atk and def.
    /// </summary>
    /// <returns>The base damage reduce.</returns>
    /// <param name="attackerAtk">Attacker atk.</param>
    /// <param name="myDef">My def.</param>
    private float GetBaseDamageReduce(float attackerAtk, float myDef)
    {
        return ((myDef * 2) / ((myDef * 2) + attackerAtk)) * IngameDefaultValue.MaxDamageReduce;
    }

    /// <summary>
    /// Gets the element ratio.
    /// </summary>
    /// <returns>The element ratio.</returns>
    /// <param name="type_atk">Type atk.</param>
    /// <param name="type_def">Type def.</param>
    public float GetElementRatio(ElementType type_atk, ElementType type_def)
    {
        if (type_atk == ElementType.Fire)
        {
            if (type_def == ElementType.Nature)
            {
                return GameDefinitions.Instance.ELEMENT_RESTRAINT_RATIO;
            }
            if (type_def == ElementType.Water)
            {
                return GameDefinitions.Instance.ELEMENT_RESIST_RATIO;
            }
            return 1f;
        }
        if (type_atk == ElementType.Water)
        {
            if (type_def == ElementType.Nature)
            {
                return GameDefinitions.Instance.ELEMENT_RESIST_RATIO;
            }
            if (type_def == ElementType.Fire)
            {
                return GameDefinitions.Instance.ELEMENT_RESTRAINT_RATIO;
            }
            return 1f;
        }
        if (type_atk == ElementType.Nature)
        {
            if (type_def == ElementType.Water)
            {
                return GameDefinitions.Instance.ELEMENT_RESTRAINT_RATIO;
            }
            if (type_def == ElementType.Fire)
            {
                return GameDefinitions.Instance.ELEMENT_RESIST_RATIO;
            }
            return 1f;
        }
        if (type_atk == ElementType.Light)
        {
            if (type_def == ElementType.Darkness)
            {
                return GameDefinitions.Instance.ELEMENT_RESTRAINT_RATIO;
            }
            if (type_def == ElementType.Light)
            {
                return GameDefinitions.Instance.ELEMENT_RESIST_RATIO;
            }
            return 1f;
        }
        if (type_atk == ElementType.Darkness)
        {
            if (type_def == ElementType.Light)
            {
                return GameDefinitions.Instance.ELEMENT_RESTRAINT_RATIO;
            }
            if (type_def == ElementType.Darkness)
            {
                return GameDefinitions.Instance.ELEMENT_RESIST_RATIO;
            }
            return 1f;
        }
        return 1f;
    }

    /// <summary>
    /// Check this unit is unable to be hitted.
    /// </summary>
    /// <returns><c>true</c>, if hit was checked, <c>false</c> otherwise.</returns>
    /// <param name="fullData">Full data.</param>
    private bool checkHit(OFullAttackData fullData)
    {
        OSkillDamageData damage = fullData.skillAttack.damage;

        if (damage.hitType == HitType.MustNotHit)
        {
            return false;
        }

        if (damage.hitType == HitType.MustHit)
        {
            return true;
        }

        if (damage.damageType == DamageType.Heal || damage.damageType == DamageType.HealOverTime)
        {
            return true;
        }

        float dex = fullData.caster.Unit.getCurrentAttrValue(AttributeType.Dex);
        float agi = Unit.getCurrentAttrValue(AttributeType.Agi);
        float hitRate = GetHitChance(dex, agi);
        hitRate = hitRate + fullData.caster.Unit.getCurrentAttrValue(AttributeType.HitChance)
            - Unit.getCurrentAttrValue(AttributeType.DodgeChance);
        hitRate = Mathf.Clamp(hitRate, IngameDefaultValue.MinHitRate, IngameDefaultValue.MaxHitRate);
        
		if (hitRate < 100f && Unit.isAbleToDodge)
        {
            float random = UnityEngine.Random.Range(0f, 100f);
            if (random > hitRate)
            {
				if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
				{
					PhotonView pv = GetComponent<PhotonView>();
					pv.RPC("ApplyDamageText", PhotonTargets.AllViaServer, (int)DamageTextController.TextType.Miss, "Miss", 2f);
				}
				else
				{
	                m_damageText.addOneString(DamageTextController.TextType.Miss, "Miss", 2f);
				}
                return false;
            }
        }

        float res = Unit.getCurrentAttrValue(AttributeType.Res);
        float blockRate = GetBlockChance(dex, res);
        blockRate += Unit.getCurrentAttrValue(AttributeType.BlockChance);
        blockRate = Mathf.Clamp(blockRate, IngameDefaultValue.MinBlockedRate, IngameDefaultValue.MaxBlockedRate);

        if (blockRate > 0 && Unit.isAbleToParry)
        {
            float random = UnityEngine.Random.Range(0f, 100f);
            if (random < blockRate)
            {
				if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
				{
					PhotonView pv = GetComponent<PhotonView>();
					pv.RPC("ApplyDamageText", PhotonTargets.AllViaServer, (int)DamageTextController.TextType.Guard, "Guard", 2f);
				}
				else
				{
	                m_damageText.addOneString(DamageTextController.TextType.Guard, "Guard", 2f);
				}
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Applies the hit.
    /// </summary>
    /// <param name="fullData">Full data.</param>
    private void applyHit(OFullAttackData fullData)
    {
        OSkillDamageData damage = fullData.skillAttack.damage;

        bool isCritical = false;
        if (damage.isAbleToCritical)
        {
            float agi = fullData.caster.Unit.getCurrentAttrValue(AttributeType.Agi);
            float res = Unit.getCurrentAttrValue(AttributeType.Res);
            float criticalRate = GetCriticalChance(agi, res);
            criticalRate += fullData.caster.Unit.getCurrentAttrValue(AttributeType.CriticalChance);
            criticalRate = Mathf.Clamp(criticalRate, IngameDefaultValue.MinCriticalRate, IngameDefaultValue.MaxCriticalRate);
            if (criticalRate >= 100f)
            {
                isCritical = true;
            }
            else if (criticalRate > 0)
            {
                float random = UnityEngine.Random.Range(0f, 100f);
                if (random < criticalRate)
                {
                    isCritical = true;
                }
            }
        }

        bool isPenetrate = false;
        if (damage.isAbleToPenetrate)
        {
            float dex = fullData.caster.Unit.getCurrentAttrValue(AttributeType.Dex);
            float res = Unit.getCurrentAttrValue(AttributeType.Res);
            float penetratRate = GetPenetrateChance(dex, res);
            penetratRate += fullData.caster.Unit.getCurrentAttrValue(AttributeType.PenetrateChance);
            penetratRate = Mathf.Clamp(penetratRate, IngameDefaultValue.MinPenetrateRate, IngameDefaultValue.MaxPenetrateRate);

            if (penetratRate >= 100f)
            {
                isPenetrate = true;
            }
            else if (penetratRate > 0)
            {
                float random = UnityEngine.Random.Range(0f, 100f);
                if (random < penetratRate)
                {
                    isPenetrate = true;
                }
            }
        }

        //Trigger onHit passive
        if (Unit.Data.onHitPassive != null)
        {
            fullData = Unit.Data.onHitPassive.apply(fullData, this);
        }

        float baseAtk = 0f;
        if (damage.fromDamageType == DamageType.MagicDamage)
        {
            baseAtk = fullData.caster.Unit.getCurrentAttrValue(AttributeType.Atk);
        }
        else if (damage.fromDamageType == DamageType.PhysicalDamage)
        {
            baseAtk = fullData.caster.Unit.getCurrentAttrValue(AttributeType.Atk);
        }

        float atkValue = baseAtk + damage.skillAttackValue;

        float gemRatio = 100f;
        if (fullData.skillInput.triggerType == OSkillTriggerType.Ultimate || fullData.skillInput.triggerType == OSkillTriggerType.GemConnection)
        {
            gemRatio = IngameRatio.getGemRatio((int)fullData.skillInput.triggerGems, fullData.skillInput.isFeverCast, fullData.skillInput.combo);
        }
        float chainRatio = 1f;
        chainRatio = IngameRatio.GetChainAtkRatio((int)fullData.skillInput.chain);

        float littleCubeDmgUpRatio = 1f;
        if (fullData.skillInput.triggerType != OSkillTriggerType.NormalAttack && BattleContorller.Instance.CharaList.Contains(fullData.caster))
        {
            int index = BattleContorller.Instance.CharaList.IndexOf(fullData.caster);
            if (LittleCubeManager.Instance != null)
            {
                littleCubeDmgUpRatio = LittleCubeManager.Instance.GetDamageUpRatioByIndex(index);
            }
        }

        if (damage.damageType == DamageType.MagicDamage ||
            damage.damageType == DamageType.PhysicalDamage ||
            damage.damageType == DamageType.MagicOverTime ||
            damage.damageType == DamageType.PhysicalOverTime)
        {
            float baseDef = Unit.getCurrentAttrValue(AttributeType.Def);

            float baseDamage = GetBaseDamage(atkValue, baseDef, isPenetrate) *
                                (damage.skillFinalRatio) * 0.01f;
            
            //Random Damage
            var randGen = new System.Random();
            int randomDamageChance = randGen.Next(0, 101);
            if (randomDamageChance < damage.additionalDamageChance)
            {
                baseDamage *= (100f + damage.additionalDamagePercentage) * 0.01f;
            }

            baseDamage = baseDamage * (damage.skillAttackRatio) * 0.01f;

            baseDamage = baseDamage * (!isCritical ? 100f : 100f + IngameDefaultValue.CriticalMultiplyBaseValue
                    + fullData.caster.Unit.getCurrentAttrValue(AttributeType.CriticalMultiply)) * 0.01f;

            baseDamage = baseDamage * (gemRatio) * 0.01f;
            baseDamage *= chainRatio;
            baseDamage *= littleCubeDmgUpRatio;
            
            baseDamage = baseDamage * IngameRatio.getFloatingRatio() * 0.01f;
            float baseDamage2 = 100f + (Unit.getCurrentAttrValue(AttributeType.LastDamageDecrease)
                - fullData.caster.Unit.getCurrentAttrValue(AttributeType.LastDamageIncrease));
            baseDamage2 = baseDamage2 > 0 ? baseDamage2 : 0;
            baseDamage = baseDamage * baseDamage2 * 0.01f;

            baseDamage = ApplyTypeEffect(fullData.caster, baseDamage);
            baseDamage = ApplyElementEffect(fullData.caster, baseDamage);

            //Apply the PVP defence effect
            if((BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP) || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP)
            {
                baseDamage = baseDamage * (100 - Unit.getCurrentAttrValue(AttributeType.PVPDefence)) * 0.01f;
            }

            float randomRatio = GetElementRatio(fullData.caster.Unit.Data.elementType, Unit.Data.elementType);
            float randomPosRatio = 1.2f;
            if(randomRatio > 1f)
            {
                randomPosRatio = 2f;
            }
            else if(randomRatio < 1f)
            {
                randomPosRatio = 0.6f;
            }

            long finalValue = (long)Mathf.Clamp(baseDamage, 1, float.MaxValue);
            hitted(fullData.caster, isCritical ? DamageTextController.TextType.DamageCritical : DamageTextController.TextType.Damage, finalValue, isCritical, true, true, randomPosRatio);
            lifeLeech(fullData, finalValue);

            if(fullData.caster.BattleUnitCamp == UnitCamp.PLAYER)
            {
                BattleContorller.Instance.MaxSingleDamage = (finalValue <= BattleContorller.Instance.MaxSingleDamage ? BattleContorller.Instance.MaxSingleDamage : finalValue);
                BattleContorller.Instance.TotalDamage += finalValue;
            }
        }
        else if (damage.damageType == DamageType.TrueDamage)
        {
            float baseDef = 0f;

            float baseDamage = (atkValue - baseDef) * (damage.skillFinalRatio) * 0.01f;
            baseDamage = baseDamage * (damage.skillAttackRatio) * 0.01f;

            baseDamage = baseDamage * (!isCritical ? 100f : 100f + IngameDefaultValue.CriticalMultiplyBaseValue
                    + fullData.caster.Unit.getCurrentAttrValue(AttributeType.CriticalMultiply)) * 0.01f;
            baseDamage = baseDamage * (100f + Unit.getAdjustAtkRatio(DamageType.TrueDamage) + damage.skillAdjustRatio
                                          + Unit.getAdjustDefRatio(DamageType.TrueDamage)) * 0.01f;

            baseDamage = baseDamage * (gemRatio) * 0.01f;
            baseDamage *= chainRatio;
            baseDamage *= littleCubeDmgUpRatio;
            baseDamage = baseDamage * IngameRatio.getFloatingRatio() * 0.01f;
            baseDamage += Unit.getAdjustAtkValue(DamageType.TrueDamage) + damage.skillAdjustValue + Unit.getAdjustDefValue(DamageType.TrueDamage);

            baseDamage = ApplyTypeEffect(fullData.caster, baseDamage);
            baseDamage = ApplyElementEffect(fullData.caster, baseDamage);

            float randomRatio = GetElementRatio(fullData.caster.Unit.Data.elementType, Unit.Data.elementType);
            float randomPosRatio = 1.2f;
            if (randomRatio > 1f)
            {
                randomPosRatio = 2f;
            }
            else if (randomRatio < 1f)
            {
                randomPosRatio = 0.6f;
            }
            int finalValue = Mathf.RoundToInt(Mathf.Clamp(baseDamage, 1, float.MaxValue));
            hitted(fullData.caster, isCritical ? DamageTextController.TextType.RealCritical : DamageTextController.TextType.Real, finalValue, isCritical, true, true, randomPosRatio);
            lifeLeech(fullData, finalValue);

            if(fullData.caster.BattleUnitCamp == UnitCamp.PLAYER)
            {
                BattleContorller.Instance.MaxSingleDamage = (finalValue <= BattleContorller.Instance.MaxSingleDamage ? BattleContorller.Instance.MaxSingleDamage : finalValue);
                BattleContorller.Instance.TotalDamage += finalValue;
            }
        }
        else if(damage.damageType == DamageType.Heal)
        {
            float baseDef = 0f;

            float baseDamage = (atkValue - baseDef) * (damage.skillFinalRatio) * 0.01f;
            baseDamage = baseDamage * (damage.skillAttackRatio) * 0.01f;

			//Add baseDamage for the buff-heal effect
			baseDamage = baseDamage * (100 + fullData.caster.Unit.getCurrentAttrValue(AttributeType.HealBonus)) * 0.01f;
            baseDamage = baseDamage * (!isCritical ? 100f : 100f + IngameDefaultValue.CriticalMultiplyBaseValue
                    + fullData.caster.Unit.getCurrentAttrValue(AttributeType.CriticalMultiply)) * 0.01f;
            baseDamage = baseDamage * (100f + Unit.getAdjustAtkRatio(DamageType.Heal) + damage.skillAdjustRatio
                                          + Unit.getAdjustDefRatio(DamageType.Heal)) * 0.01f;

            if(fullData.isFeverCast)
            {
                gemRatio = Mathf.Min(gemRatio, GameDefinitions.Instance.INGAME_HEAL_MAXIMUM_RATIO_IN_FEVER);
            }
            baseDamage = baseDamage * (gemRatio) * 0.01f;
            baseDamage *= chainRatio;
            baseDamage *= littleCubeDmgUpRatio;
            baseDamage = baseDamage * IngameRatio.getFloatingRatio() * 0.01f;
            baseDamage += Unit.getAdjustAtkValue(DamageType.Heal) + damage.skillAdjustValue + Unit.getAdjustDefValue(DamageType.Heal);

            int finalValue = Mathf.RoundToInt(Mathf.Clamp(baseDamage, 1, float.MaxValue));

            heal(fullData.caster, finalValue, isCritical);
        }
        else if (damage.damageType == DamageType.HealOverTime)
        {
            float baseDef = 0f;
            
            float baseDamage = (atkValue - baseDef) * (damage.skillFinalRatio) * 0.01f;
            baseDamage = baseDamage * (damage.skillAttackRatio) * 0.01f;

			//Add baseDamage for the buff-heal effect
			baseDamage = baseDamage * (100 + fullData.caster.Unit.getCurrentAttrValue(AttributeType.HealBonus)) * 0.01f;
            
            baseDamage = baseDamage * (!isCritical ? 100f : 100f + IngameDefaultValue.CriticalMultiplyBaseValue
                    + fullData.caster.Unit.getCurrentAttrValue(AttributeType.CriticalMultiply)) * 0.01f;
            baseDamage = baseDamage * (gemRatio) * 0.01f;
            baseDamage *= chainRatio;
            baseDamage *= littleCubeDmgUpRatio;
            baseDamage = baseDamage * IngameRatio.getFloatingRatio() * 0.01f;
            
            int finalValue = Mathf.RoundToInt(Mathf.Clamp(baseDamage, 1, float.MaxValue));
            
            heal(fullData.caster, finalValue, isCritical);
        }
        else if(damage.damageType == DamageType.RatioOfCurrentLife)
        {
            float actualValueFromRatio = (Unit.HP * Mathf.Abs(damage.skillFinalRatio) * 0.01f);
            float skillValue = Mathf.Abs(damage.skillAttackValue);
            float finalValueF = Mathf.Max(actualValueFromRatio, skillValue);
            int finalValue = Mathf.CeilToInt(Mathf.Clamp(finalValueF, 1, float.MaxValue));

            if(damage.skillFinalRatio > 0)
            {
                heal(fullData.caster, finalValue, isCritical);
            }
            else if(damage.skillFinalRatio < 0)
            {
                hitted(fullData.caster, isCritical ? DamageTextController.TextType.RealCritical : DamageTextController.TextType.Real, finalValue, isCritical, true, true, 1.2f);
            }
        }
        else if (damage.damageType == DamageType.RatioOfMaxLife)
        {
            float actualValueFromRatio = (Unit.MaxHP * Mathf.Abs(damage.skillFinalRatio) * 0.01f);
            float skillValue = Mathf.Abs(damage.skillAttackValue);
            float finalValueF = Mathf.Max(actualValueFromRatio, skillValue);
            int finalValue = Mathf.CeilToInt(Mathf.Clamp(finalValueF, 1, float.MaxValue));
            
            if (damage.skillFinalRatio > 0)
            {
                heal(fullData.caster, finalValue, isCritical);
            }
            else if (damage.skillFinalRatio < 0)
            {
                hitted(fullData.caster, isCritical ? DamageTextController.TextType.RealCritical : DamageTextController.TextType.Real, finalValue, isCritical, true, true, 1.2f);
                lifeLeech(fullData, finalValue);
            }

            if(fullData.caster.BattleUnitCamp == UnitCamp.PLAYER)
            {
                BattleContorller.Instance.MaxSingleDamage = (finalValue <= BattleContorller.Instance.MaxSingleDamage ? BattleContorller.Instance.MaxSingleDamage : finalValue);
                BattleContorller.Instance.TotalDamage += finalValue;
            }
        }
    }

    private void lifeLeech(OFullAttackData attackData, long finalValue)
    {
        if (attackData.skillAttack.damage.isAbleToLeech)
        {
            float leechLifeRatio = 0.01f * (attackData.skillAttack.damage.skillLeechLife + attackData.caster.Unit.getCurrentAttrValue(AttributeType.LifeLeech));
            leechLifeRatio *= (1f - (0.05f * (Unit.Data.unitLevel - attackData.attackerLevel)));
            long leechLifeValue = (long)(finalValue * leechLifeRatio);
            if (leechLifeValue > 0)
            {
                switch (attackData.skillAttack.damage.leechTarget)
                {
                    case LeechTarget.Caster:
                        attackData.caster.heal(attackData.caster, leechLifeValue);
                        break;
                    case LeechTarget.AllAllies:
                        if (BattleContorller.Instance != null)
                        {
                            if (attackData.caster.BattleUnitCamp == UnitCamp.PLAYER)
                            {
                                foreach (BattleUnitController unit in BattleContorller.Instance.BattleHeroList)
                                {
                                    unit.heal(attackData.caster, leechLifeValue);
                                }
                            }
                            else
                            {
                                foreach (BattleUnitController unit in BattleContorller.Instance.BattleEnemyList)
                                {
                                    unit.heal(attackData.caster, leechLifeValue);
                                }
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Applies the force.
    /// </summary>
    /// <param name="attackData">Attack data.</param>
    private void applyForce(OFullAttackData attackData)
    {
        if (Unit.isAbleToKnock)
        {
            if (attackData.skillAttack.force.forceChance >= 100f)
            {
                realApplyForce(attackData.skillAttack.force, attackData.skillInput.isCastingRight);
            }
            else
            {
                float random = UnityEngine.Random.Range(0f, 100f);
                if (attackData.skillAttack.force.forceChance > random)
                {
                    realApplyForce(attackData.skillAttack.force, attackData.skillInput.isCastingRight);
                }
            }
        }
    }

    /// <summary>
    /// Really applies the force.
    /// </summary>
    /// <param name="force">Force.</param>
    /// <param name="isRight">If set to <c>true</c> is right.</param>
    private void realApplyForce(OSkillForceData force, bool isRight)
    {
        Vector2 knockForce = force.getRandomForce(isRight);
        knockForce = new Vector2(knockForce.x * BattleContorller.Instance.HORIZONTAL_KNOCK_RATIO, knockForce.y * BattleContorller.Instance.VERTICAL_KNOCK_RATIO);
        
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
        {
            PhotonView pv = GetComponent<PhotonView>();
            pv.RPC("knockedPUN", PhotonTargets.AllViaServer, knockForce);
        }
        else
        {
            knocked(knockForce);
        }
    }

    /// <summary>
    /// Applies the buff and debuff.
    /// </summary>
    /// <param name="attackData">Attack data.</param>
    public void applyBuffAndDebuff(OFullAttackData attackData)
    {
        foreach (OSkillApplyBuffData applyBuffData in attackData.skillAttack.applyBuffList)
        {
            bool apply = false;
            if (applyBuffData.applyChance <= 0f)
            {
                continue;
            }
            else if (applyBuffData.applyChance >= 100f)
            {
                apply = true;
            }
            else
            {
                float random = UnityEngine.Random.Range(0f, 100f);
                apply = applyBuffData.applyChance > random;
            }
            if (apply)
            {
                BuffBase buff = applyBuffData.getBuff(attackData);
				if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
				{
					PhotonView pv = GetComponent<PhotonView>();
					string buffBaseString = Dorvimex.Core.Photon.Operations.OperationBase.Serialize<BuffBase>(buff);
					pv.RPC("PUNApplyBuffAndDebuff", PhotonTargets.AllViaServer, buff.caster.GetComponent<PhotonView>().viewID, buffBaseString);
				}
				else
				{
	                bool result = Unit.attachBuff(buff, this);
	                
	                if (!result)
	                {
	                    m_damageText.addOneString(DamageTextController.TextType.Immue, "Immue", 1.2f);
	                }
				}
            }
        }
    }

    /// <summary>
    /// The PUN version of the applyBuffAndDebuff
    /// </summary>
    /// <param name="casterPhotonViewId">Caster's photon view id</param>
    /// <param name="buffBaseString">Buff base serialized string.</param>
    [PunRPC]
    public void PUNApplyBuffAndDebuff(int casterPhotonViewId, string buffBaseString)
    {
        PhotonView casterPhotonView = PhotonView.Find(casterPhotonViewId);
        if (casterPhotonView != null)
        {
            BuffBase buffBase = Dorvimex.Core.Photon.Operations.OperationBase.Deserialize<BuffBase>(buffBaseString);
            bool result = Unit.attachBuff(buffBase, this);

            if (!result)
            {
                m_damageText.addOneString(DamageTextController.TextType.Immue, "Immue", 1.2f);
            }
        }
    }

    /// <summary>
    /// Cleans the buff and debuff.
    /// </summary>
    /// <param name="attackData">Attack data.</param>
    private void cleanBuffAndDebuff(OFullAttackData attackData)
    {
        foreach (OSkillAlterBuffData alterBuffData in attackData.skillAttack.alterList)
        {
            bool clean = false;
            if (alterBuffData.cleanBuffChance <= 0f)
            {
                continue;
            }
            else if (alterBuffData.cleanBuffChance >= 100f)
            {
                clean = true;
            }
            else
            {
                float random = UnityEngine.Random.Range(0, 100);
                clean = alterBuffData.cleanBuffChance > random;
            }
            if (clean)
            {
                for (int i = 0; i < alterBuffData.cleanBuffCount; i++)
                {
					if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
					{
						PhotonView pv = GetComponent<PhotonView>();
						pv.RPC("PUNCleanBuffAndDebuff", PhotonTargets.AllViaServer, alterBuffData.buffCategory);
					}
					else
					{
	                    Unit.cleanOneBuff(this, alterBuffData.buffCategory);
					}
                }
            }
        }
    }

    /// <summary>
    /// The PUN version of the CleanBuffAndDebuff.
    /// </summary>
    /// <param name="buffCategory">Buff category.</param>
    [PunRPC]
    public void PUNCleanBuffAndDebuff(List<BuffCategory> buffCategory)
    {
        Unit.cleanOneBuff(this, buffCategory);
    }

    /// <summary>
    /// Shows the hit text in the position of a ramdon point around the unit.
    /// </summary>
    /// <param name="color">color of the text.</param>
    /// <param name="prefab">Game object of the model.</param>
    public void showHitText(Color color, GameObject prefab)
    {
        if (m_unit != null && !m_isDead)
        {
            Vector3 damageNumberPlace = new Vector3(gameObject.transform.position.x + UnityEngine.Random.Range(-1.5f, 1.5f), gameObject.transform.position.y + Height + UnityEngine.Random.Range(-1f, 1f), -5);

            GameObject hitObject = FXHandler.Instance.CreateFX(prefab, damageNumberPlace, Quaternion.Euler(0, 0, 0));
        }
    }

    /// <summary>
    /// The unit is hitted.
    /// </summary>
    /// <param name="caster">The unit caster.</param>
    /// <param name="textType">The damage text type.</param>
    /// <param name="damage">The damage value (default 0).</param>
    /// <param name="isCritical">Is this a critical hit (default false).</param>
    /// <param name="shouldAnimate">Will the target animate (default true).</param>
    /// <param name="shouldBlink">Does the target blink when hit (default true).</param>
    public virtual void hitted(BattleUnitController caster, DamageTextController.TextType textType, long damage = 0, bool isCritical = false, bool shouldAnimate = true, bool shouldBlink = true, float size = 1.2f)
    {
		if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
		{
			if (m_unit != null && !m_isDead)
	        {
				//Record Damage
	            caster.Unit.Data.recordDamage(damage);
			}
	
			PhotonView pv =  GetComponent<PhotonView>();
			pv.RPC("PUNHit", PhotonTargets.AllViaServer, shouldAnimate, shouldBlink, (int)textType, damage);
			pv.RPC("PUNHitBufferd", PhotonTargets.AllBufferedViaServer, damage);
		}
		else
		{
	        if (shouldAnimate && m_idleWalkBehavior != null && m_idleWalkBehavior.IsIdleOrWalk)
	        {
	            m_animator.SetTrigger("Hitted");
	        }
			
	        if (shouldBlink)
	        {
	            startBlink();
	        }
	
	        if (m_unit != null && !m_isDead)
	        {
	            //Record Damage
	            caster.Unit.Data.recordDamage(damage);
	
	            //Show Damage Text
	            Vector3 damageNumberPlace = new Vector3(gameObject.transform.position.x + UnityEngine.Random.Range(-1.5f, 1.5f), gameObject.transform.position.y + Height + UnityEngine.Random.Range(-1f, 1f), -5);
	
	            if (m_damageText != null)
	            {
	                m_damageText.addOneString(textType, damage.ToString(), size);
				}
				
	            //Calculation
	            m_unit.hpVariation(-damage);
	
	            if (m_unit.HP <= 0)
	            {
	                dead();
	                if (m_isFrozen)
	                {
	                    endPause();
	                }
	                m_unit.enhancementRemoveAll();
	                gameObject.layer = LayerMask.NameToLayer("Dead");
	                m_movementCollider.enabled = false;
	            }
	        }
		}
    }

    /// <summary>
    /// Recieves the PUN hit event and listeded by the AttackPUNService.
    /// </summary>
    /// <param name="shouldAnimate">If set to <c>true</c> should animate.</param>
    /// <param name="shouldBlink">If set to <c>true</c> should blink.</param>
    /// <param name="textTypeInt">Text type int.</param>
    /// <param name="damage">Damage.</param>
    [PunRPC]
    public void PUNHit(bool shouldAnimate, bool shouldBlink, int textTypeInt, long damage = 0)
    {
        if (shouldAnimate && m_idleWalkBehavior.IsIdleOrWalk)
        {
            m_animator.SetTrigger("Hitted");
        }
        
        if (shouldBlink)
        {
            startBlink();
        }

        if (m_unit != null && !m_isDead)
        {
            m_damageText.addOneString((DamageTextController.TextType)textTypeInt, damage.ToString(), 1.2f);
        }
    }

    /// <summary>
    /// Recieves the PUN hit event in Buffered mode and listeded by the AttackPUNService.
    /// </summary>
    /// <param name="damage">Damage.</param>
    [PunRPC]
    public void PUNHitBufferd(long damage = 0)
    {
        if (m_unit != null && !m_isDead)
        {
            m_unit.hpVariation(-damage);

            if (m_unit.HP <= 0)
            {
                dead();
                if (m_isFrozen)
                {
                    endPause();
                }
                m_unit.enhancementRemoveAll();
                gameObject.layer = LayerMask.NameToLayer("Dead");
                m_movementCollider.enabled = false;
            }
        }
    }

    /// <summary>
    /// The unit is healled.
    /// </summary>
    /// <param name="caster">The unit caster.</param>
    /// <param name="healPoint">The heal point.</param>
    /// <param name="isCritical">Is this heal a critical.</param>
    public virtual void heal(BattleUnitController caster, long healPoint = 0, bool isCritical = false)
    {
		if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
		{
			if (m_unit != null && !m_isDead)
	        {
				//Record
	            caster.Unit.Data.recordHeal(healPoint);
	        }
	        PhotonView pv =  GetComponent<PhotonView>();
	        pv.RPC("PUNHeal", PhotonTargets.AllViaServer, healPoint, isCritical);
	        pv.RPC("PUNHealBuffered", PhotonTargets.AllBufferedViaServer, healPoint);
		}
		else
		{
	        if (m_unit != null && !m_isDead)
	        {
	            //Record
	            caster.Unit.Data.recordHeal(healPoint);
	
	            m_damageText.addOneString(isCritical ? DamageTextController.TextType.HealCritical : DamageTextController.TextType.Heal, healPoint.ToString(), 1.2f);
	
	            m_unit.hpVariation(healPoint);
	        }
		}
    }

    /// <summary>
    /// Receive the unit heal event and listened by the AttackPUNService.
    /// </summary>
    /// <param name="healPoint"></param>
    [PunRPC]
    public void PUNHeal(long healPoint, bool isCritical = false)
    {
        if (m_unit != null && !m_isDead)
        {
            m_damageText.addOneString(isCritical ? DamageTextController.TextType.HealCritical : DamageTextController.TextType.Heal, healPoint.ToString(), 1.2f);
        }
    }
    
    /// <summary>
    /// The unit has been killed in buffered mode.
    /// </summary>
    /// <param name="healPoint">Attack effect buffer.</param>
    [PunRPC]
    public void PUNHealBuffered(long healPoint)
    {
        if (m_unit != null && !m_isDead)
        {
            m_unit.hpVariation(healPoint);
        }
    }

    /// <summary>
    /// Dead the specified time.
    /// </summary>
    /// <param name="time">Time.</param>
    public void DeadAfterTime(float time)
    {
        StartCoroutine(WaitForDead(time));
    }

    /// <summary>
    /// Waits for dead.
    /// </summary>
    /// <returns>The for dead.</returns>
    /// <param name="time">Time.</param>
    private IEnumerator WaitForDead(float time)
    {
        yield return new WaitForSeconds(time);
        if (gameObject != null && !m_isDead)
        {
            m_spineHelper.InactiveAllAtkCollider();
            if (m_unitCamp == UnitCamp.PLAYER && !IsMinion)
            {
                int charaIndex = BattleContorller.Instance.CharaList.IndexOf(this);

                int benchCharIndex = -1;
                foreach (BattleUnitController unit in BattleContorller.Instance.BenchCharaList)
                {
                    if (unit.IsDead == false)
                    {
                        benchCharIndex = BattleContorller.Instance.BenchCharaList.IndexOf(unit);
                    }
                }

                if (benchCharIndex != -1)
                {
                    BattleContorller.Instance.SwitchHeroFromBench(charaIndex, benchCharIndex);
                }
                else
                {
                    if(charaIndex > -1)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        BattleContorller.Instance.battleUnitDestroy(this);
                    }
                }
            }
            else
            {
                BattleContorller.Instance.battleUnitDestroy(this);
            }
        }
    }

    /// <summary>
    /// Update animation when unit dead.
    /// </summary>
    public virtual void dead()
    {
		if(BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight && BattleUnitCamp == UnitCamp.ENEMY)
		{
			StartCoroutine(GenerateCubes(GetCubeCount()));
		}
		
		
        m_unit.clearAllBuffs(this);
        m_spineHelper.EndNormalAttack();
        m_spineHelper.InactiveAllAtkCollider();
		
        if (m_isDazed)
        {
            m_isDazed = false;
            m_dazedTime = 0f;
        }

        foreach (var item in effectContainer)
        {
            GameObject.Destroy(item.Value);
        }
        effectContainer.Clear();

        m_isDead = true;
        m_animator.SetTrigger("Dead");
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, (transform.localPosition.z + 3));
        
        if (m_hpBar != null)
        {
            if (m_unit.Data.m_showBigHPBar)
            {
                IngameUIController.Instance.HideBigHPBar();
            }
            else
            {
                GameObject.Destroy(m_hpBar.gameObject);
            }
            m_hpBar = null;
        }
        if (m_buffText != null)
        {
            Destroy(m_buffText.gameObject);
            m_buffText = null;
        }
        if (m_flyUnit)
        {
            m_rigid.gravityScale = 1;
            m_rigid.AddForce(new Vector2(10 * (!m_facingRight ? 1 : -1), 8), ForceMode2D.Impulse);
            m_rigid.freezeRotation = false;
            m_rigid.AddTorque(50, ForceMode2D.Impulse);
        }
        BattleContorller.Instance.computeIngamePosition(m_unitCamp);
    }
	
	/// <summary>
	/// Gets the cube count.
	/// </summary>
	/// <returns>The cube count.</returns>
	private int GetCubeCount()
	{
		return UnityEngine.Random.Range(Mathf.FloorToInt(3 + Size * 2), Mathf.FloorToInt(5 + Size * 2));
	}
	
	/// <summary>
	/// Generates the cubes.
	/// </summary>
	/// <returns>The cubes.</returns>
	/// <param name="count">Count.</param>
	private IEnumerator GenerateCubes(int count)
	{
		for(int i = 0; i < count; i++)
		{
			int cubeIndex = UnityEngine.Random.Range(0, ReGemController.Instance.SPRITE_NORMAL_GEMS.Count);
			if(cubeIndex < BattleContorller.Instance.CharaList.Count)
			{
				GameObject obj = UIHandler.Instance.CreateUI(GameplayPrefabHandler.Instance.littleCubePrefab.gameObject, UIHandler.ContainerType.BATTLEFIELD);
				LittleCubeController cube = obj.GetComponent<LittleCubeController>();
				Vector3 randomOffset = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0);
				cube.transform.position = m_middlePoint.position + randomOffset;
				cube.Init(cubeIndex, LittleCubeManager.Instance.OnGetCube, LittleCubeManager.Instance.OnGetCube);
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

    /// <summary>
    /// Update animation when unit normalAttack
    /// </summary>
    public virtual bool attack()
    {
        if (!m_isAtking)
        {
			if(m_spineHelper.NextMonsterAttack.skillType != MonsterAttack.SkillType.NormalAttack)
			{
			    HeroSkillDBEntity dbskill = new HeroSkillDBEntity();
			    dbskill.level = 1;
			    HeroSkillExcelEntity excel = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetList.Find(a => a.skillFunctionName == m_spineHelper.NextMonsterAttack.prefabName);
			    if (excel != null)
			    {
			        dbskill.skillId = excel.id;
			    }
			    else
			    {
			        dbskill.excelData = new HeroSkillExcelEntity() { skillFunctionName = m_spineHelper.NextMonsterAttack.prefabName, skillParams = new List<int>() };
			    }
			    OSkillInput skillInput = null;
			    if (m_spineHelper.NextMonsterAttack.skillType == MonsterAttack.SkillType.GemConnection)
			    {
			        skillInput = new OSkillInput()
			        {
			            skillEntity = dbskill,
			            triggerType = OSkillTriggerType.GemConnection,
			            triggerGems = m_spineHelper.NextMonsterAttack.gemCount,
			            isCastingRight = IsFacingRight
			        };
			    }
			    else
			    {
			        skillInput = new OSkillInput()
			        {
			            skillEntity = dbskill,
			            triggerType = OSkillTriggerType.Ultimate,
			            triggerGems = 2,
			            isCastingRight = IsFacingRight
			        };
			    }

			    skillInput.skillName = m_spineHelper.NextMonsterAttack.skillName;

			    castingSkillQueue.Enqueue(skillInput);
			    realCastingOSkill();
			}
			else
			{
				if (m_unitCamp == UnitCamp.PLAYER && !IsFacingRight)
				{
					flip();
				}
				else if (m_unitCamp == UnitCamp.ENEMY && IsFacingRight)
				{
					flip();
				}
	            m_animator.SetTrigger("Attack");

	            m_isAtking = true;
	            m_isSkilling = false;
			}
            m_spineHelper.AddAtkIndex();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Times up.
    /// </summary>
    public virtual void timesUp()
    {
        m_animator.SetTrigger("Dead");
    }

    /// <summary>
    /// Victory this instance.
    /// </summary>
    public virtual void victory()
    {
        m_animator.SetTrigger("Victory");
    }
    
    /// <summary>
    /// Enhancements the attach.
    /// </summary>
    /// <returns><c>true</c>, if attach was enhancemented, <c>false</c> otherwise.</returns>
    /// <param name="en">En.</param>
    public virtual bool enhancementAttach(Enhancement en)
    {
        bool attached = false;
        
        if(m_unit != null)
        {
            attached = m_unit.enhancementAttach(en);
            checkInstantEnhancement();
        }
        return attached;
    }

    /// <summary>
    /// The list of head icon buff on the current unit
    /// </summary>
    private LinkedList<BuffIconOnHead> headIconList = new LinkedList<BuffIconOnHead>();

    /// <summary>
    /// The timer to control the rotation of the head icon
    /// </summary>
    private float headIconRotationTimer = HEAD_ICON_ROTATION_TIME;
    /// <summary>
    /// Regists the head icon.
    /// </summary>
    /// <param name="headIcon">Head icon.</param>
    public void registerHeadIcon(BuffIconOnHead headIcon)
    {
        headIcon.setSkillLayer(isSkillSuperFX);
        if (headIconList.Count > 0 && headIconList.First.Value.gameObjectActive)
        {
            headIconList.First.Value.gameObjectActive = false;
        }
        
        headIcon.gameObjectActive = true;
        headIconList.AddFirst(headIcon);
        headIconRotationTimer = HEAD_ICON_ROTATION_TIME;
    }

    /// <summary>
    /// Uns the regist head icon.
    /// </summary>
    /// <param name="headIcon">Head icon.</param>
    public void unRegisterHeadIcon(BuffIconOnHead headIcon)
    {
        bool isActiveBefore = false;
        if (headIcon.gameObjectActive)
        {
            isActiveBefore = true;
        }

        headIconList.Remove(headIcon);

        if(isActiveBefore && headIconList.Count > 0)
        {
            headIconList.First.Value.gameObjectActive = true;
            headIconRotationTimer = HEAD_ICON_ROTATION_TIME;
        }
    }

    /// <summary>
    /// Updates the head icon.
    /// </summary>
    protected void UpdateHeadIcon()
    {
        headIconRotationTimer -= Time.deltaTime;
        if(headIconRotationTimer <= 0f)
        {
            if(headIconList.Count > 0)
            {
                BuffIconOnHead item = headIconList.First.Value;
                headIconList.RemoveFirst();
                headIconList.AddLast(item);
                item.gameObjectActive = false;
                headIconList.First.Value.gameObjectActive = true;
            }
            headIconRotationTimer = HEAD_ICON_ROTATION_TIME;
        }
    }

    /// <summary>
    /// The list of effect created by skilll
    /// </summary>
    private List<OSkillBase> effectList = new List<OSkillBase>();
    /// <summary>
    /// Regists the skill effect.
    /// </summary>
    /// <param name="skillEffect">Skill effect.</param>
    public void registerSkillEffect(OSkillBase skillEffect)
    {
        effectList.Add(skillEffect);
        skillEffect.setSkillLayer(isSkillSuperFX);
    }

    /// <summary>
    /// Sets the all skills' SuperFX.
    /// </summary>
    /// <param name="isSuperFX">Is super F.</param>
    public void setAllSkillsLayer(bool isSuperFX)
    {
        setUnitLayer(isSuperFX);
        isSkillSuperFX = isSuperFX;

        List<OSkillBase> tempSkillList = new List<OSkillBase>();
        foreach (OSkillBase skillEffect in effectList)
        {
            if (skillEffect != null)
            {
                tempSkillList.Add(skillEffect);
                skillEffect.setSkillLayer(isSuperFX);
            }
        }
        effectList = tempSkillList;


        LinkedList<BuffIconOnHead> tempHeadIconList = new LinkedList<BuffIconOnHead>();
        foreach(BuffIconOnHead headIcon in headIconList)
        {
            if (headIcon != null)
            {
                tempHeadIconList.AddLast(headIcon);
                headIcon.setSkillLayer(isSuperFX);
            }
        }
        headIconList = tempHeadIconList;
    }

    /// <summary>
    /// Sets the unit SuperFX.
    /// </summary>
    /// <param name="isSuperFX">Is super F.</param>
    public void setUnitLayer(bool isSuperFX)
    {
        this.isSuperFX = isSuperFX;
        if (this.isSuperFX)
        {
            setSortingLayer("Super_FX");
        }
        else
        {
            setSortingLayer("Player");
        }
    }

    /// <summary>
    /// Sets the unit invisible.
    /// </summary>
    public void setUnitToInvisible()
    {
        int playerLayer = gameObject.layer;
        int vislayer = LayerMask.NameToLayer("Invisible");
        gameObject.setLayerRecursive(playerLayer, vislayer);
        gameObject.setRendererRecursive(false);
    }

    /// <summary>
    /// Sets the unit visible.
    /// </summary>
    public void setUnitToVisible()
    {
        int invislayer = LayerMask.NameToLayer("Invisible");
        int originlayer = 0;
        if (BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)
        {
            originlayer = LayerMask.NameToLayer("Player");
        }
        else if(BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)
        {
            originlayer = LayerMask.NameToLayer("Enemy");
        }
        
        gameObject.setLayerRecursive(invislayer, originlayer);
        gameObject.setRendererRecursive(true);
    }

    /// <summary>
    /// The list of skills carried by the owner
    /// </summary>
    protected Queue<OSkillInput> castingSkillQueue = new Queue<OSkillInput>();
    /// <summary>
    /// The list of passive skills carried by the owner
    /// </summary>
    protected List<PSkillBase> pSkillList = new List<PSkillBase>();
    /// <summary>
    /// Oif the m skill enabled.
    /// </summary>
    protected bool m_isOSkillMode = true;

    /// <summary>
    /// Adds the passive.
    /// </summary>
    /// <param name="pSkill">P skill.</param>
    public void addPassive(PSkillBase pSkill)
    {
        pSkillList.Add(pSkill);
    }

    /// <summary>
    /// Checks all passives' condition
    /// </summary>
    public virtual void checkPassive(PSkillType checkType, List<BattleUnitController> inputUnits = null, int specialParam = 0)
    {
        foreach (PSkillBase pSkill in pSkillList)
        {
            pSkill.onCheck(checkType, inputUnits, specialParam);
        }
    }

    /// <summary>
    /// Flag to judge if it's a minion unit
    /// </summary>
    private bool m_isMinion = false;

    /// <summary>
    /// Sets this instance as minion.
    /// </summary>
    public void SetAsMinion()
    {
        m_isMinion = true;
    }

    /// <summary>
    /// Applies the type effect based on the attacker type.
    /// </summary>
    /// <returns>The type effect apply damage.</returns>
    /// <param name="caster">Caster.</param>
    /// <param name="damage">Damage.</param>
    public float ApplyTypeEffect(BattleUnitController caster, float damage)
    {
        if(caster.typeEffectList != null && Unit.Data != null)
        {
            foreach(TypeEffect te in caster.typeEffectList)
            {
                if(te.type == Unit.Data.abType)
                {
                    damage *= te.value * 0.01f;
                }
            }
        }
        return damage;
    }
    
	    /// <summary>
	    /// Applies the NEW type effect based on the attacker type.
	    /// </summary>
	    /// <returns>The NEW type effect apply damage.</returns>
	    /// <param name="caster">Caster.</param>
	    /// <param name="damage">Damage.</param>
	    public float ApplyElementEffect(BattleUnitController caster, float damage)
	    {
	        if(caster.Unit.Data != null && Unit.Data != null)
	        {
				damage *= GetElementRatio(caster.Unit.Data.elementType, Unit.Data.elementType);
	        }
	        return damage;
	    }

	    /// <summary>
	    /// Sets the target position z
	    /// </summary>
	    /// <param name="targetZ">Target z.</param>
	    public void SetTargetZ(float targetZ)
	    {
	        m_targetZ = targetZ;
	    }

	    /// <summary>
	    /// Gets the target position z
	    /// </summary>
	    public float GetTargetZ()
	    {
	        return m_targetZ;
	    }

	    /// <summary>
	    /// PUNs the apply damage text.
	    /// </summary>
	    /// <param name="typeInt">Type int.</param>
	    /// <param name="text">Text.</param>
	    /// <param name="size">Size.</param>
	    [PunRPC]
	    public void ApplyDamageText(int typeInt, string text, float size = 1.2f)
	    {
	        m_damageText.addOneString((DamageTextController.TextType)typeInt, text, size);
	    }

	    /// <summary>
	    /// Shows the stamp.
	    /// </summary>
	    /// <param name="stampName">Stamp name.</param>
	    public void ShowStamp(string stampName)
	    {
	        if (m_hpBar != null)
	        {
	            m_hpBar.ShowStamp(stampName);
	        }
	    }

	    /// <summary>
	    /// Gets the skeleton renderer.
	    /// </summary>
	    /// <returns>The skeleton.</returns>
	    public SkeletonRenderer getSkeleton()
	    {
	        return m_skeletonRender;
	    }
}

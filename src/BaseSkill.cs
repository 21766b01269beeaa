/*
 * Holds the shared state and damage rules for skills. BaseSkillTarget pairs a target kind with
 * position and object lists that start empty and are filled in place. BaseSkill keeps a skill's
 * type, facing, owner, cast time, damage multiplier and finish callback, leaves initialize to
 * subclasses, and offers static helpers that compute and apply damage or healing between two unit
 * controllers.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseSkillTarget
{
	public enum TargetType
	{
		FIELD,
		TARGET
	}
	
	private TargetType					m_targetType;
	private List<Vector3>				m_targetPosList;
	private List<GameObject>			m_targetObjectList;
	
	public TargetType Type
	{
		get
		{
			return m_targetType;
		}
	}
	
	public List<Vector3> PosList
	{
		get
		{
			return m_targetPosList;
		}
	}
	
	public List<GameObject> ObjectList
	{
		get
		{
			return m_targetObjectList;
		}
	}
	
	public BaseSkillTarget( TargetType type )
	{
		m_targetType = type;
		m_targetPosList = new List<Vector3>();
		m_targetObjectList = new List<GameObject>();
	}
}

/// <summary>
/// スキルtを作る。
/// バレット、ビーム、フィールド
/// </summary>
public abstract class BaseSkill : MonoBehaviour {
	public delegate void SkillFinishCallBack();
	
	public enum SkillType
	{
		BULLET,
		BEAM,
		FIELD,
		INSTANCE,
		TARGET
	}
	
	public enum SkillCutIn
	{
		NONE,
		NORMAL,
		SPCEIL
	}
	
	protected SkillType					m_skillType;
	protected BaseSkillTarget			m_skillTarget;
	protected bool						m_facingRight;
	protected BattleUnitController		m_parentController;
	protected bool						m_isFinished;
	protected SkillFinishCallBack 		m_skillFinish;
	protected float						m_chanting;
	protected float						m_skillDamageMultiple = 1.0f;
	protected float						m_skillDamageAdd;
	
	public SkillType Type
	{
		get
		{
			return m_skillType;
		}
	}
	
	public bool IsFinished
	{
		get
		{
			return m_isFinished;
		}
	}
	
	public float Chanting
	{
		get
		{
			return m_chanting;
		}
	}
	
	public bool FacingRight
	{
		get
		{
			return m_facingRight;
		}
		set
		{
			m_facingRight = value;
		}
	}
	
	public BaseSkillTarget SkillTarget
	{
		get
		{
			return m_skillTarget;
		}
		set
		{
			m_skillTarget = value;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setParentController( BattleUnitController controller )
	{
		if ( controller != null )
			m_parentController = controller;
		else
			m_parentController = null;
	}
	
	public void setFinishCallback( SkillFinishCallBack callBack )
	{
		m_skillFinish = callBack;
	}
	
	public abstract void initialize();
	
	public void setChanting( float chanting )
	{
		m_chanting = chanting;
	}
	
	public void setMultiple( float m )
	{
		// Values below 1 are raised to 1, e.g. 0.5 becomes 1.
		if ( m < 1 )  m = 1;
		m_skillDamageMultiple = m;
	}
	
	public virtual void setRenderLayer( string layerName = "" )
	{
	}
	
	/// <summary>
	/// Returns true on every path; if either side has no unit, the target is still hit, but for 0
	/// damage.
	/// </summary>
	public static bool hitFunction( BattleUnitController from, BattleUnitController to, float multiple, float add, AtkAttri aktType = AtkAttri.NORMAL )
	{
		BattleUnit fromBatUnit = from.gameObject.GetComponent<BattleUnitController>().Unit;
		BattleUnit toBatUnit = to.gameObject.GetComponent<BattleUnitController>().Unit;
		if(toBatUnit != null && fromBatUnit != null)
		{
			float atk = fromBatUnit.Atk * multiple + add;
			float def = toBatUnit.Def;
			// Normal attacks use Atk against Def and magic attacks MAtk against MDef; any other
			// attribute keeps the normal values.
			switch(aktType)
			{
				case AtkAttri.NORMAL:
					atk = fromBatUnit.Atk * multiple + add;
					def = toBatUnit.Def;
					break;
				case AtkAttri.MAGIC:
					atk = fromBatUnit.MAtk * multiple + add;
					def = toBatUnit.MDef;
					break;
			}
			
			// The attack-minus-defence gap is scaled by one plus the difference of the two damage
			// multipliers, then the difference of the flat bonuses is added, e.g. atk 50, def 20,
			// multipliers 0.2 and 0.1, adds 5 and 2 gives 30 * 1.1 + 3 = 36.
			float finalDamage = (atk - def)*1f*(1+(fromBatUnit.LastDamageMultiple - toBatUnit.LastDamageDefMultiple)) + (fromBatUnit.LastDamageAdd - toBatUnit.LastDamageDefAdd);
	 		// Damage is floored at 1 before being truncated to int.
	 		if( finalDamage < 1 )
			{
	 			finalDamage = 1;
	 		}
			
			to.hitted(from, DamageTextController.TextType.Real, (int)finalDamage );
		}
		else
		{
			to.hitted(from, DamageTextController.TextType.Real, 0 );
		}

		return true;
	}
	
	public static void healFunction( BattleUnitController from, BattleUnitController to, float multiple, float add)
	{
		from = null;
		// Heal amount is 100 times the multiplier plus the add, truncated, e.g. 1.5 and 10 give
		// 160.
		to.heal( from, (int)(100 * multiple + add) );
	}
}

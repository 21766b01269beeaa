/*
 * Registers the named operators that skill expressions can call, and runs them against a casting
 * unit. Values travel between operators as strings in the `output` array, and each operator
 * returns how many strings it wrote. The targeting operators (`RandomEnemy`, `RandomEnemyAtRange`,
 * `LeftEnemy`, `TargetPos`) write no strings. They store their pick in the static
 * `m_currentSkillTarget` instead, so a caller reads it after evaluation and before the next
 * targeting operator clears it. Every operator returns -1 when it gets the wrong number of inputs.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries.ExpressionCalculator;
using UnityEngine;
using Random = UnityEngine.Random;

public class SkillTargetCalculator : ExpressionCalculator<BattleUnitController>
{
	/// <summary>
	/// Single shared instance with a private constructor; the static operator methods reach their
	/// own definitions through it to check their input counts.
	/// </summary>
	public static SkillTargetCalculator Service = new SkillTargetCalculator();

	private SkillTargetCalculator(){}

	/// <summary>
	/// 当前计算得到的技能目标
	/// </summary>
	public static BaseSkillTarget m_currentSkillTarget = null;

	/// <summary>
	/// Guarded by `inited`, so the table is built once; `base.Init()` runs before the table is
	/// assigned, and the assignment replaces whatever dictionary was there before.
	/// </summary>
	protected override void Init()
	{
		if (!inited)
		{
			base.Init();

			// For each entry, the first number equals the input count its operator checks against
			// `m_inParameters`, and the second equals the count it returns; for example,
			// `CasterPos` takes 2 and writes 2, and `RandomEnemy` takes 2 and writes none.
			m_csvOperators = new Dictionary<string, ExpressionOperatorDefinition<BattleUnitController>>
			{
				{"+", new ExpressionOperatorDefinition<BattleUnitController>("+", 2, 1, PlusOperator)},
				{"-", new ExpressionOperatorDefinition<BattleUnitController>("-", 2, 1, MinusOperator)},
				{"negative", new ExpressionOperatorDefinition<BattleUnitController>("negative", 1, 1, NegativeOperator)},
				{"*", new ExpressionOperatorDefinition<BattleUnitController>("*", 2, 1, MultiplyOperator)},
				{"/", new ExpressionOperatorDefinition<BattleUnitController>("/", 2, 1, DivideOperator)},
				{"&", new ExpressionOperatorDefinition<BattleUnitController>("&", 2, 1, AndOperator)},
				{"|", new ExpressionOperatorDefinition<BattleUnitController>("|", 2, 1, OrOperator)},
				{
					"RandomEnemy",
					new ExpressionOperatorDefinition<BattleUnitController>(
						"RandomEnemy", 2, 0, RandomEnemyOperator)
				},
				{
					"RandomEnemyAtRange",
					new ExpressionOperatorDefinition<BattleUnitController>(
						"RandomEnemyAtRange", 4, 0, RandomEnemyAtRangeOperator)
				},
				{
					"LeftEnemy",
					new ExpressionOperatorDefinition<BattleUnitController>("LeftEnemy", 2, 0, LeftEnemyOperator)
				},
				{
					"TargetPos",
					new ExpressionOperatorDefinition<BattleUnitController>("TargetPos", 2, 0, TargetPosOperator)
				},
				{
					"ZeroOffset",
					new ExpressionOperatorDefinition<BattleUnitController>("ZeroOffset", 0, 2, ZeroOffsetOperator)
				},
				{
					"CasterPos",
					new ExpressionOperatorDefinition<BattleUnitController>("CasterPos", 2, 2, CasterPosOperator)
				},
				{
					"CasterCastPoint",
					new ExpressionOperatorDefinition<BattleUnitController>("CasterCastPoint", 1, 2, CasterCastPointOperator)
				},
				{
					"CasterHeight",
					new ExpressionOperatorDefinition<BattleUnitController>("CasterHeight", 1, 1, CasterHeightOperator)
				},
				{
					"CasterWidth",
					new ExpressionOperatorDefinition<BattleUnitController>("CasterWidth", 1, 1, CasterWidthOperator)
				},
				{
					"CasterAtkRange",
					new ExpressionOperatorDefinition<BattleUnitController>("CasterAtkRange", 1, 1, CasterAtkRangeOperator)
				}
			};
		}
	}

	private static int PlusOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[1];
		// The same guard opens every operator: an input count that differs from the registered one
		// returns -1 before any parsing.
		if (input.Length != Service.m_csvOperators["+"].m_inParameters)
		{
			return -1;
		}

		// Results are turned back into strings so they can feed the next operator; for example,
		// "1.5" and "2" give "3.5".
		output[0] = (float.Parse(input[0]) + float.Parse(input[1])).ToString();
		return 1;
	}

	private static int MinusOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[1];
		if (input.Length != Service.m_csvOperators["-"].m_inParameters)
		{
			return -1;
		}

		output[0] = (float.Parse(input[0]) - float.Parse(input[1])).ToString();
		return 1;
	}

	private static int NegativeOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[1];
		if (input.Length != Service.m_csvOperators["negative"].m_inParameters)
		{
			return -1;
		}

		output[0] = (-float.Parse(input[0])).ToString();
		return 1;
	}

	private static int MultiplyOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[1];
		if (input.Length != Service.m_csvOperators["*"].m_inParameters)
		{
			return -1;
		}

		output[0] = (float.Parse(input[0]) * float.Parse(input[1])).ToString();
		return 1;
	}

	private static int DivideOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[1];
		if (input.Length != Service.m_csvOperators["/"].m_inParameters)
		{
			return -1;
		}

		// A zero divisor returns -1001 and leaves `output[0]` null.
		if (float.Parse(input[1]) == 0)
		{
			return -1001;
		}
		output[0] = (float.Parse(input[0]) / float.Parse(input[1])).ToString();
		return 1;
	}

	private static int AndOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[1];
		if (input.Length != Service.m_csvOperators["&"].m_inParameters)
		{
			return -1;
		}

		// `bool.Parse` accepts "True" or "False" in any case, which matches what `bool.ToString()`
		// produces, so results can be chained.
		output[0] = (bool.Parse(input[0]) && bool.Parse(input[1])).ToString();
		return 1;
	}

	private static int OrOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[1];
		if (input.Length != Service.m_csvOperators["|"].m_inParameters)
		{
			return -1;
		}

		output[0] = (bool.Parse(input[0]) || bool.Parse(input[1])).ToString();
		return 1;
	}

	//2正整数，目标数，0
	private static int RandomEnemyOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		// Cleared before the count check, so an early return also leaves no target.
		m_currentSkillTarget = null;
		output = new string[0];
		if (input.Length != Service.m_csvOperators["RandomEnemy"].m_inParameters)
		{
			return -1;
		}

		// Without a battle controller the operator still reports success (0) but leaves no target.
		if (BattleContorller.Instance == null)
		{
			return 0;
		}

		// `input[0]` is the minimum number of opposing units that must exist, and `input[1]` is
		// how many to pick.
		int minCount = int.Parse(input[0]);
		int targetCount = int.Parse(input[1]);

		if (caster != null)
		{
			List<BattleUnitController> targetList = null;
			// Player casters target the enemy list and enemy casters target the hero list; any
			// other camp leaves the list null, so nothing is picked.
			switch (caster.BattleUnitCamp)
			{
				case BattleUnitController.UnitCamp.PLAYER:
					targetList = BattleContorller.Instance.BattleEnemyList;
					break;
				case BattleUnitController.UnitCamp.ENEMY:
					targetList = BattleContorller.Instance.BattleHeroList;
					break;
				default:
					break;
			}

			// Below `minCount` no target object is created at all, not even an empty one.
			if (targetList != null && targetList.Count >= minCount)
			{
				m_currentSkillTarget = new BaseSkillTarget(BaseSkillTarget.TargetType.TARGET);
				targetList = new List<BattleUnitController>(targetList);
				// Picks continue until `targetCount` picks or the copy is empty; for example, 3
				// enemies with `targetCount` 5 give 3 distinct picks and then break. Unity's int
				// `Random.Range` excludes its upper bound, so `index` is always valid.
				for (int i = 0; i < targetCount; i++)
				{
					if (targetList.Count > 0)
					{
						int index = Random.Range(0, targetList.Count);
						m_currentSkillTarget.ObjectList.Add(targetList[index].gameObject);
						var position = targetList[index].transform.position;
						m_currentSkillTarget.PosList.Add(position);
						// Removing the pick prevents duplicates, and it edits a copy, not the
						// battle controller's own unit list.
						targetList.RemoveAt(index);
					}
					else
					{
						break;
					}
				}
			}
		}

		return 0;
	}

	//4正整数，目标数,左距离，右距离
	private static int RandomEnemyAtRangeOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		m_currentSkillTarget = null;
		output = new string[0];
		if (input.Length != Service.m_csvOperators["RandomEnemyAtRange"].m_inParameters)
		{
			return -1;
		}

		if (BattleContorller.Instance == null)
		{
			return 0;
		}

		int minCount = int.Parse(input[0]);
		int targetCount = int.Parse(input[1]);
		float leftRange = float.Parse(input[2]);
		float rightRange = float.Parse(input[3]);

		if (caster != null)
		{
			List<BattleUnitController> targetList = null;
			switch (caster.BattleUnitCamp)
			{
				case BattleUnitController.UnitCamp.PLAYER:
					targetList = BattleContorller.Instance.BattleEnemyList;
					break;
				case BattleUnitController.UnitCamp.ENEMY:
					targetList = BattleContorller.Instance.BattleHeroList;
					break;
				default:
					break;
			}

			if (targetList != null)
			{
				List<BattleUnitController> correctList = new List<BattleUnitController>();
				foreach (BattleUnitController target in targetList)
				{
					// Signed distance along x, not mirrored by facing: with the caster at x=2, a
					// range of -1..5 accepts units from x=1 to x=7, ends included.
					float distance = target.transform.position.x - caster.transform.position.x;
					if (distance >= leftRange && distance <= rightRange)
					{
						correctList.Add(target);
					}
				}

				// `minCount` counts only the units inside the range, and picks remove from this
				// filtered list, not from the controller's list.
				if (correctList.Count >= minCount)
				{
					m_currentSkillTarget = new BaseSkillTarget(BaseSkillTarget.TargetType.TARGET);
					for (int i = 0; i < targetCount; i++)
					{
						if (correctList.Count > 0)
						{
							int index = Random.Range(0, correctList.Count);
							m_currentSkillTarget.ObjectList.Add(correctList[index].gameObject);
							var position = correctList[index].transform.position;
							m_currentSkillTarget.PosList.Add(position);
							correctList.RemoveAt(index);
						}
						else
						{
							break;
						}
					}
				}
			}
		}

		return 0;
	}

	//2正整数，目标数
	private static int LeftEnemyOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		m_currentSkillTarget = null;
		output = new string[0];
		if (input.Length != Service.m_csvOperators["LeftEnemy"].m_inParameters)
		{
			return -1;
		}

		if (BattleContorller.Instance == null)
		{
			return 0;
		}

		int minCount = int.Parse(input[0]);
		int targetCount = int.Parse(input[1]);

		if (caster != null)
		{
			List<BattleUnitController> targetList = null;
			switch (caster.BattleUnitCamp)
			{
				case BattleUnitController.UnitCamp.PLAYER:
					targetList = BattleContorller.Instance.BattleEnemyList;
					break;
				case BattleUnitController.UnitCamp.ENEMY:
					targetList = BattleContorller.Instance.BattleHeroList;
					break;
				default:
					break;
			}

			if (targetList != null && targetList.Count >= minCount)
			{
				m_currentSkillTarget = new BaseSkillTarget(BaseSkillTarget.TargetType.TARGET);
				//将敌军按照X坐标进行排序
				SortedList<PositionFloat, BattleUnitController> sortedList =
					new SortedList<PositionFloat, BattleUnitController>();
				// Keys order units by their x position through `PositionFloat`, so `Values[0]` is
				// always the first unit in that ordering.
				foreach (BattleUnitController battleUnit in targetList)
				{
					PositionFloat positionFloat = new PositionFloat();
					positionFloat.Pos = battleUnit.transform.position.x;
					sortedList.Add(positionFloat, battleUnit);
				}

				// Takes up to `targetCount` units from the front in order, removing each one so
				// the next pass reads the next unit.
				for (int i = 0; i < targetCount; i++)
				{
					if (sortedList.Count > 0)
					{
						m_currentSkillTarget.ObjectList.Add(sortedList.Values[0].gameObject);
						var position = sortedList.Values[0].transform.position;
						m_currentSkillTarget.PosList.Add(position);
						sortedList.RemoveAt(0);
					}
					else
					{
						break;
					}
				}
			}
		}

		return 0;
	}

	//2小数（x坐标，y坐标），世界坐标系
	private static int TargetPosOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		m_currentSkillTarget = null;
		output = new string[0];
		if (input.Length != Service.m_csvOperators["TargetPos"].m_inParameters)
		{
			return -1;
		}

		float x = float.Parse(input[0]);
		float y = float.Parse(input[1]);
		// Always produces a fixed world point at z=0, with no unit objects, and needs neither a
		// caster nor a battle controller.
		m_currentSkillTarget = new BaseSkillTarget(BaseSkillTarget.TargetType.TARGET);
		m_currentSkillTarget.PosList.Add(new Vector3(x,y,0));
		return 0;
	}
	
	//0，两个0
	private static int ZeroOffsetOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[2];
		if (input.Length != Service.m_csvOperators["ZeroOffset"].m_inParameters)
		{
			return -1;
		}

		output[0] = "0";
		output[1] = "0";
		return 2;
	}

	//2小数（相对于施法者的x坐标，y坐标）
	private static int CasterPosOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[2];
		if (input.Length != Service.m_csvOperators["CasterPos"].m_inParameters)
		{
			return -1;
		}

		if (caster != null)
		{
			// The x offset points in the caster's facing direction and y is always added: a caster
			// at (3,1) facing left with input (2,0.5) gives (1,1.5).
			if (caster.IsFacingRight)
			{
				output[0] = (caster.transform.position.x + float.Parse(input[0])).ToString();
				output[1] = (caster.transform.position.y + float.Parse(input[1])).ToString();
			}
			else
			{
				output[0] = (caster.transform.position.x - float.Parse(input[0])).ToString();
				output[1] = (caster.transform.position.y + float.Parse(input[1])).ToString();
			}
		}
		else
		{
			// With no caster, the offsets are passed on unchanged as absolute coordinates.
			output[0] = input[0];
			output[1] = input[1];
		}

		return 2;
	}

	//1正整数(施法点编号)
	private static int CasterCastPointOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[2];
		if (input.Length != Service.m_csvOperators["CasterCastPoint"].m_inParameters)
		{
			return -1;
		}

		int index = int.Parse(input[0]);
		if (caster != null)
		{
			// An index past the end of `m_skillCastPointList` falls back to the caster's own
			// position instead of failing.
			if (caster.m_skillCastPointList.Count > index)
			{
				output[0] = caster.m_skillCastPointList[index].position.x.ToString();
				output[1] = caster.m_skillCastPointList[index].position.y.ToString();
			}
			else
			{
				output[0] = caster.transform.position.x.ToString();
				output[1] = caster.transform.position.y.ToString();
			}
		}
		else
		{
			output[0] = "0";
			output[1] = "0";
		}

		return 2;
	}
	
	//1小数,表示施法者高度的倍率
	private static int CasterHeightOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[1];
		if (input.Length != Service.m_csvOperators["CasterHeight"].m_inParameters)
		{
			return -1;
		}

		float ratio = float.Parse(input[0]);
		if (caster != null)
		{
			// Scales the caster's `m_height` by the ratio, for example 0.5 for half height; with
			// no caster the result is "0".
			output[0] = (caster.m_height * ratio).ToString();
		}
		else
		{
			output[0] = "0";
		}

		return 1;
	}
	
	//1小数,表示施法者宽度的倍率
	private static int CasterWidthOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[1];
		if (input.Length != Service.m_csvOperators["CasterWidth"].m_inParameters)
		{
			return -1;
		}

		float ratio = float.Parse(input[0]);
		if (caster != null)
		{
			output[0] = (caster.m_width * ratio).ToString();
		}
		else
		{
			output[0] = "0";
		}

		return 1;
	}
	
	//1小数,表示施法者攻击范围的倍率
	private static int CasterAtkRangeOperator(BattleUnitController caster, string[] input, out string[] output)
	{
		output = new string[1];
		if (input.Length != Service.m_csvOperators["CasterAtkRange"].m_inParameters)
		{
			return -1;
		}

		float ratio = float.Parse(input[0]);
		if (caster != null)
		{
			// The attack-check child's local x offset, taken as an absolute value, stands for the
			// attack range, so the result does not depend on which side that child sits.
			output[0] = (Mathf.Abs(caster.AtkCheck.localPosition.x) * ratio).ToString();
		}
		else
		{
			output[0] = "0";
		}

		return 1;
	}
}

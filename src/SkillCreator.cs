/*
 * Gives skill scripts a singleton calculator that maps operator names to static handlers, built on
 * the generic ExpressionCalculator keyed on the casting BattleUnitController. Init registers
 * arithmetic and boolean operators that return their result as one invariant-culture string. It
 * also registers position operators that return an x/y pair, and setter operators that write
 * parsed values into the static m_currentSkill and return nothing. Every handler first compares
 * its input count with its own table entry, read back through Service, so Init must have filled
 * the table before any handler runs. The setters also need m_currentSkill assigned beforehand.
 * Handlers return -1 for a wrong input count or a missing skill, and otherwise the number of
 * strings they produced.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using Dorvimex.Core.Libraries.ExpressionCalculator;

public class SkillCreator : ExpressionCalculator<BattleUnitController>
{
    /// <summary>
    /// The constructor is private, so Service is the only instance and the handlers' lookups
    /// through Service.m_csvOperators always read this one table.
    /// </summary>
    SkillCreator() { }
    public static SkillCreator Service = new SkillCreator();

    /// <summary>
    /// Shared target of all the setter operators below. It is static, so whichever skill was
    /// assigned last receives every setter call until it is replaced. While it is null, those
    /// setters return -1 and change nothing.
    /// </summary>
    public static BaseSkill m_currentSkill = null;

    protected override void Init()
    {
        // The inited guard keeps repeated calls from rebuilding the table; base.Init runs first so
        // the base class is ready before m_csvOperators is replaced.
        if (!inited)
        {
            base.Init();
            // In each entry, the second constructor argument is the input count that the handler
            // checks against m_inParameters. The third equals the size of the output array that
            // the handler allocates: 1 for arithmetic, boolean, HitRatio and LiveTime, 2 for the
            // position operators, and 0 for the creators and setters.
            m_csvOperators = new Dictionary<string, ExpressionOperatorDefinition<BattleUnitController>>
            {
                {"+", new ExpressionOperatorDefinition<BattleUnitController>("+", 2, 1, PlusOperator)} ,
                {"-", new ExpressionOperatorDefinition<BattleUnitController>("-", 2, 1, MinusOperator)} ,
                {"negative", new ExpressionOperatorDefinition<BattleUnitController>("negative", 1, 1, NegativeOperator)} ,
                {"*", new ExpressionOperatorDefinition<BattleUnitController>("*", 2, 1, MultiplyOperator)} ,
                {"/", new ExpressionOperatorDefinition<BattleUnitController>("/", 2, 1, DivideOperator)} ,
                {"&", new ExpressionOperatorDefinition<BattleUnitController>("&", 2, 1, AndOperator)} ,
                {"|", new ExpressionOperatorDefinition<BattleUnitController>("|", 2, 1, OrOperator)} ,

                {"BulletSkill", new ExpressionOperatorDefinition<BattleUnitController>("BulletSkill", 1, 0, BulletSkillCreator)} ,
                {"BeamSkill", new ExpressionOperatorDefinition<BattleUnitController>("BeamSkill", 1, 0, BeamSkillCreator)} ,
                {"FieldSkill", new ExpressionOperatorDefinition<BattleUnitController>("FieldSkill", 1, 0, FieldSkillCreator)},
                {"InstanceSkill", new ExpressionOperatorDefinition<BattleUnitController>("InstanceSkill", 1, 0, InstanceSkillCreator)},

                {"BulletCount", new ExpressionOperatorDefinition<BattleUnitController>("BulletCount", 1, 0, BulletCountOperator)} ,
                {"BulletShootRatio", new ExpressionOperatorDefinition<BattleUnitController>("BulletShootRatio", 2, 0, BulletShootRatioOperator)} ,
                {"BulletDegree", new ExpressionOperatorDefinition<BattleUnitController>("BulletDegree", 1, 0, BulletDegreeOperator)} ,
                {"BulletUnitSet", new ExpressionOperatorDefinition<BattleUnitController>("BulletUnitSet", 3, 0, BulletUnitSetOperator)} ,

                {"BeamDegree", new ExpressionOperatorDefinition<BattleUnitController>("BeamDegree", 1, 0, BeamDegreeOperator)} ,
                {"BeamViewSet", new ExpressionOperatorDefinition<BattleUnitController>("BeamViewSet", 6, 0, BeamViewSetOperator)} ,

                {"FieldHitSet", new ExpressionOperatorDefinition<BattleUnitController>("FieldHitSet", 3, 0, FieldHitSetOperator)},

                {"HitRatio", new ExpressionOperatorDefinition<BattleUnitController>("HitRatio", 1, 1, HitRatioOperator)},
                {"LiveTime", new ExpressionOperatorDefinition<BattleUnitController>("LiveTime", 1, 1, LiveTimeOperator)},
                {"Chanting", new ExpressionOperatorDefinition<BattleUnitController>("Chanting", 1, 0, ChantingOperator)},
                {"CastPos", new ExpressionOperatorDefinition<BattleUnitController>("CastPos", 2, 0, CastPosOperator)},
                {"TargetPos", new ExpressionOperatorDefinition<BattleUnitController>("TargetPos", 2, 0, TargetPosOperator)},
                {"TargetRange", new ExpressionOperatorDefinition<BattleUnitController>("TargetRange", 1, 0, TargetRangeOperator)},

                {"ZeroOffset", new ExpressionOperatorDefinition<BattleUnitController>("ZeroOffset", 0, 2, ZeroOffsetOperator)} ,
                {"CasterPos", new ExpressionOperatorDefinition<BattleUnitController>("CasterPos", 2, 2, CasterPosOperator)} ,
                {"RandomSingleEnemyPos", new ExpressionOperatorDefinition<BattleUnitController>("RandomSingleEnemyPos", 2, 2, RandomSingleEnemyPosOperator)} ,
            };
        }
    }

    #region Calculate Method.
    static int PlusOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[1];

        // A mismatch returns -1 with output[0] left null; the same count check opens every handler
        // below.
        if (input.Length != Service.m_csvOperators["+"].m_inParameters)
        {
            return -1;
        }

        // Results go back as strings through float.ToString and are parsed again by the next
        // operator, so the values round trip through text. Parsing and formatting both use the
        // invariant culture.
        output[0] = (float.Parse(input[0], CultureInfo.InvariantCulture) + float.Parse(input[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
        return 1;
    }

    static int MinusOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[1];

        if (input.Length != Service.m_csvOperators["-"].m_inParameters)
        {
            return -1;
        }

        output[0] = (float.Parse(input[0], CultureInfo.InvariantCulture) - float.Parse(input[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
        return 1;
    }

    static int NegativeOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[1];

        if (input.Length != Service.m_csvOperators["negative"].m_inParameters)
        {
            return -1;
        }

        // Unary negation is registered as "negative" so it has its own name in the table, separate
        // from binary "-"; for example "2.5" becomes "-2.5".
        output[0] = (-float.Parse(input[0], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
        return 1;
    }

    static int MultiplyOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[1];

        if (input.Length != Service.m_csvOperators["*"].m_inParameters)
        {
            return -1;
        }

        output[0] = (float.Parse(input[0], CultureInfo.InvariantCulture) * float.Parse(input[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
        return 1;
    }

    static int DivideOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[1];

        if (input.Length != Service.m_csvOperators["/"].m_inParameters)
        {
            return -1;
        }

        // A zero divisor returns -1001 instead of -1, so callers can tell it apart from a wrong
        // input count; output[0] stays null. Otherwise, for example, "7" and "2" give "3.5".
        if(float.Parse(input[1], CultureInfo.InvariantCulture) == 0)
        {
            return -1001;
        }

        output[0] = (float.Parse(input[0], CultureInfo.InvariantCulture) / float.Parse(input[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
        return 1;
    }

    static int AndOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[1];

        if (input.Length != Service.m_csvOperators["&"].m_inParameters)
        {
            return -1;
        }

        // bool.Parse accepts "true" or "True" in any letter case and throws FormatException on
        // anything else, such as "1". The result is written as "True" or "False".
        output[0] = (bool.Parse(input[0]) && bool.Parse(input[1])).ToString();
        return 1;
    }

    static int OrOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[1];

        if (input.Length != Service.m_csvOperators["|"].m_inParameters)
        {
            return -1;
        }

        // Same parsing rules as the & handler; since || short-circuits, a true first input means
        // the second input is never parsed.
        output[0] = (bool.Parse(input[0]) || bool.Parse(input[1])).ToString();
        return 1;
    }

    static int BulletSkillCreator(BattleUnitController caster, string[] input, out string[] output)
    {
        // The four skill-type operators only check that one argument was passed and report success
        // with an empty output; nothing else is done with the input here.
        output = new string[0];

        if (input.Length != Service.m_csvOperators["BulletSkill"].m_inParameters)
        {
            return -1;
        }

        return 0;
    }

    static int BeamSkillCreator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["BeamSkill"].m_inParameters)
        {
            return -1;
        }

        return 0;
    }

    static int FieldSkillCreator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["FieldSkill"].m_inParameters)
        {
            return -1;
        }

        return 0;
    }

    static int InstanceSkillCreator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["InstanceSkill"].m_inParameters)
        {
            return -1;
        }

        return 0;
    }

    static int BulletCountOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["BulletCount"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if(m_currentSkill == null)
        {
            return -1;
        }

        // Every setter casts with "as" only after the Type check, so a skill of another type is
        // left untouched and the call still returns 0 with no error.
        if(m_currentSkill.Type == BaseSkill.SkillType.BULLET)
        {
            BulletSkill bullet = m_currentSkill as BulletSkill;
            // This parses with int.Parse and no culture argument, so a fractional text such as
            // "3.5" throws FormatException instead of being rounded.
            bullet.m_maxBulletCount = int.Parse(input[0]);
        }

        return 0;
    }

    static int BulletShootRatioOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["BulletShootRatio"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        if (m_currentSkill.Type == BaseSkill.SkillType.BULLET)
        {
            BulletSkill bullet = m_currentSkill as BulletSkill;
            // The first input goes into x and the second into y; for example "0.2" and "0.5" give
            // (0.2, 0.5).
            bullet.m_shootTimeInterval.x = float.Parse(input[0], CultureInfo.InvariantCulture);
            bullet.m_shootTimeInterval.y = float.Parse(input[1], CultureInfo.InvariantCulture);
        }

        return 0;
    }

    static int BulletDegreeOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["BulletDegree"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        if (m_currentSkill.Type == BaseSkill.SkillType.BULLET)
        {
            BulletSkill bullet = m_currentSkill as BulletSkill;
            bullet.m_shootingDegree = float.Parse(input[0], CultureInfo.InvariantCulture);
        }

        return 0;
    }

    static int BulletUnitSetOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["BulletUnitSet"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        if (m_currentSkill.Type == BaseSkill.SkillType.BULLET)
        {
            BulletSkill bullet = m_currentSkill as BulletSkill;
            // The three flags are applied in a fixed order: hit once, destroy on ground, destroy
            // on time. Each must parse as a boolean or bool.Parse throws.
            BulletUnitSetHelper bulletUnit = bullet.BulletSetting;
            bulletUnit.m_onceHit = bool.Parse(input[0]);
            bulletUnit.m_destroyOnGround = bool.Parse(input[1]);
            bulletUnit.m_destroyOnTime = bool.Parse(input[2]);
        }

        return 0;
    }

    static int BeamDegreeOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["BeamDegree"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        if (m_currentSkill.Type == BaseSkill.SkillType.BEAM)
        {
            BeamSkill beamSkill = m_currentSkill as BeamSkill;
            // This only applies when the current skill is a beam; for other skill types the angle
            // is not changed.
            beamSkill.m_angleDegree = float.Parse(input[0], CultureInfo.InvariantCulture);
        }

        return 0;
    }

    static int BeamViewSetOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["BeamViewSet"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        if (m_currentSkill.Type == BaseSkill.SkillType.BEAM)
        {
            BeamSkill beamSkill = m_currentSkill as BeamSkill;
            // Each of the six inputs is applied only if it is in range, otherwise the current
            // value is kept. Length and size need a value above 0. The forward, grow, hit and fade
            // times accept 0 or more. For example, "-1, 2, 0, 0.5, -1, 1" keeps the length and the
            // hit time and sets the other four.
            float data = float.Parse(input[0], CultureInfo.InvariantCulture);
            
            if (data > 0)
                beamSkill.m_targetLength = data;

            data = float.Parse(input[1], CultureInfo.InvariantCulture);
            if (data > 0)
                beamSkill.m_targetSize = data;

            data = float.Parse(input[2], CultureInfo.InvariantCulture);
            if (data >= 0)
                beamSkill.m_forwardTime = data;

            data = float.Parse(input[3], CultureInfo.InvariantCulture);
            if (data >= 0)
                beamSkill.m_growTime = data;

            data = float.Parse(input[4], CultureInfo.InvariantCulture);
            if (data >= 0)
                beamSkill.m_hitTime = data;

            data = float.Parse(input[5], CultureInfo.InvariantCulture);
            if (data >= 0)
                beamSkill.m_fadeTime = data;
        }

        return 0;
    }

    static int FieldHitSetOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["FieldHitSet"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        if (m_currentSkill.Type == BaseSkill.SkillType.FIELD)
        {
            FieldSkill fieldSkill = m_currentSkill as FieldSkill;
            // The three inputs become x, y and z of the hit setting in the order given; only field
            // skills are changed.
            fieldSkill.m_hitSetting = new Vector3(float.Parse(input[0], CultureInfo.InvariantCulture), float.Parse(input[1], CultureInfo.InvariantCulture), float.Parse(input[2], CultureInfo.InvariantCulture));
        }

        return 0;
    }

    static int HitRatioOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[1];

        if (input.Length != Service.m_csvOperators["HitRatio"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        // Bullets store the input as their keep-hitting interval and beams as their hit ratio.
        // Both cases return 1 with output "false". Any other skill type returns 0 and leaves
        // output[0] null, even though one output is declared.
        if (m_currentSkill.Type == BaseSkill.SkillType.BULLET)
        {
            BulletSkill bullet = m_currentSkill as BulletSkill;
            BulletUnitSetHelper bulletUnit = bullet.BulletSetting;

            bulletUnit.m_keepHittingTimeInterval = float.Parse(input[0], CultureInfo.InvariantCulture);
            output[0] = "false";
            return 1;
        }
        else if (m_currentSkill.Type == BaseSkill.SkillType.BEAM)
        {
            BeamSkill beam = m_currentSkill as BeamSkill;
            beam.m_beamHitRatio = float.Parse(input[0], CultureInfo.InvariantCulture);
            output[0] = "false";
            return 1;
        }

        return 0;
    }

    static int LiveTimeOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[1];

        if (input.Length != Service.m_csvOperators["LiveTime"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        if(m_currentSkill.Type == BaseSkill.SkillType.BULLET)
        {
            BulletSkill bullet = m_currentSkill as BulletSkill;
            BulletUnitSetHelper bulletUnit = bullet.BulletSetting;

            // Only bullets store the live time; the beam branch returns the same "true" output but
            // does not use the input.
            bulletUnit.m_liveTime = float.Parse(input[0], CultureInfo.InvariantCulture);

            output[0] = "true";
            return 1;

        }
        else if(m_currentSkill.Type == BaseSkill.SkillType.BEAM)
        {
            output[0] = "true";
            return 1;
        }

        return 0;
    }

    static int ChantingOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["Chanting"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        // Unlike the type-specific setters, chanting is applied to the current skill whatever its
        // type.
        m_currentSkill.setChanting(float.Parse(input[0], CultureInfo.InvariantCulture));

        return 0;
    }

    static int CastPosOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["CastPos"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        // Moves the current skill's own transform to the given x and y, with z fixed at 0.
        m_currentSkill.transform.position = new Vector3(float.Parse(input[0], CultureInfo.InvariantCulture), float.Parse(input[1], CultureInfo.InvariantCulture), 0);

        return 0;
    }

    static int TargetPosOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["TargetPos"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        // The target position and the range below are written only for bullet skills; other types
        // ignore them and still return 0.
        if(m_currentSkill.Type == BaseSkill.SkillType.BULLET)
        {
            BulletSkill bullet = m_currentSkill as BulletSkill;
            bullet.m_targetPos.x = float.Parse(input[0], CultureInfo.InvariantCulture);
            bullet.m_targetPos.y = float.Parse(input[1], CultureInfo.InvariantCulture);
        }

        return 0;
    }

    static int TargetRangeOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[0];

        if (input.Length != Service.m_csvOperators["TargetRange"].m_inParameters)
        {
            return -1;
        }

        // Check current skill
        if (m_currentSkill == null)
        {
            return -1;
        }

        if (m_currentSkill.Type == BaseSkill.SkillType.BULLET)
        {
            BulletSkill bullet = m_currentSkill as BulletSkill;
            bullet.m_range = float.Parse(input[0], CultureInfo.InvariantCulture);
        }

        return 0;
    }

    static int ZeroOffsetOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[2];

        if (input.Length != Service.m_csvOperators["ZeroOffset"].m_inParameters)
        {
            return -1;
        }

        // Takes no inputs and always yields the pair "0", "0" with a return of 2.
        output[0] = 0.ToString();
        output[1] = 0.ToString();

        return 2;
    }

    static int CasterPosOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[2];

        if (input.Length != Service.m_csvOperators["CasterPos"].m_inParameters)
        {
            return -1;
        }

        if (caster != null)
        {
            // The inputs are offsets added to the caster's position; for example, a caster at (2,
            // 3) with inputs "1" and "-0.5" yields "3" and "2.5".
            output[0] = (caster.transform.position.x + float.Parse(input[0], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
            output[1] = (caster.transform.position.y + float.Parse(input[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            // Without a caster, the offsets are passed through unchanged as the coordinates, so
            // the result is the raw input pair.
            output[0] = input[0];
            output[1] = input[1];
        }

        return 2;
    }

    static int RandomSingleEnemyPosOperator(BattleUnitController caster, string[] input, out string[] output)
    {
        output = new string[2];

        if (input.Length != Service.m_csvOperators["RandomSingleEnemyPos"].m_inParameters)
        {
            return -1;
        }

        if (caster != null) 
        {
            List<BattleUnitController> enemyList = null;
            // The opposing list is chosen by camp: players target BattleEnemyList and enemies
            // target BattleHeroList. Any other camp leaves enemyList null and takes the
            // pass-through branch below.
            switch(caster.BattleUnitCamp)
            {
                case BattleUnitController.UnitCamp.PLAYER:
                    enemyList = BattleContorller.Instance.BattleEnemyList;
                    break;

                case BattleUnitController.UnitCamp.ENEMY:
                    enemyList = BattleContorller.Instance.BattleHeroList;
                    break;
            }

            if(enemyList != null)
            {
                // Indices of living units are collected first, so the random pick below can only
                // land on a unit that is not dead.
                List<int> aliveIndex = new List<int>();
                for(int i = 0; i < enemyList.Count; i++)
                {
                    if(!enemyList[i].IsDead)
                    {
                        aliveIndex.Add(i);
                    }
                }

                // If every opposing unit is dead, or the list is empty, the offset is applied to
                // the caster's own position instead.
                if(aliveIndex.Count < 1)
                {
                    output[0] = (caster.transform.position.x + float.Parse(input[0], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                    output[1] = (caster.transform.position.y + float.Parse(input[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // UnityEngine's integer Random.Range excludes its upper bound. For example,
                    // with four units and unit 1 dead, aliveIndex is [0, 2, 3], index is 0, 1 or
                    // 2, and the chosen unit is 0, 2 or 3.
                    int index = Random.Range(0, aliveIndex.Count);
                    Transform enemyTransform = enemyList[aliveIndex[index]].transform;
                    output[0] = (enemyTransform.position.x + float.Parse(input[0], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                    output[1] = (enemyTransform.position.y + float.Parse(input[1], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                }
                
            }
            else
            {
                // With no opposing list, the offsets are returned unchanged as coordinates, as in
                // the null-caster case below.
                output[0] = input[0];
                output[1] = input[1];
            }
        }
        else
        {
            output[0] = input[0];
            output[1] = input[1];
        }

        return 2;
    }
    #endregion Calculate Method.
}

/*
 * Casts both sides' skills automatically in PVP battles. PVPAutoSkillController seeds one
 * RandomGemController per side and, three seconds after Initialize, calls syncUpdate on both every
 * frame. Each syncUpdate casts the first ultimate that has energy, or else spends one gem's worth
 * of gem energy on a random gem. Gems build a chain, and when a gem breaks the chain, the chain's
 * unit casts a gem-connection skill with the chain length. When isGemTheSame is true, both sides
 * share a seed and so draw the same random numbers.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using UnityEngine;

public class RandomGemController
{
    public GemEnergyData energyData;

    public List<BattleUnitController> units;

    /// <summary>
    /// Seeded in init, so the same seed repeats the same gem choices.
    /// </summary>
    public System.Random random;

    /// <summary>
    /// Index of the unit whose chain is building; -1 means no chain.
    /// </summary>
    public int currentGem = -1;

    public int currentCount;

    public void init(int seed, List<BattleUnitController> _units, GemEnergyData _energyData)
    {
        // Copies the caller's list, so later changes to that list do not affect this controller.
        units = new List<BattleUnitController>();
        foreach (BattleUnitController _unit in _units)
        {
            units.Add(_unit);
        }
        energyData = _energyData;
        random = new System.Random(seed);
    }

    /// <summary>
    /// Takes at most one action per call, casting only the first unit found with ultimate energy,
    /// passing the count 5.
    /// </summary>
    public void syncUpdate()
    {
        bool ultimateCast = false;
        foreach (BattleUnitController unit in units)
        {
            if (unit.Unit.hasUltimateEnergy())
            {
                unit.PublicCastSkillByType(OSkillTriggerType.Ultimate, 5);
                ultimateCast = true;
                break;
            }
        }
        if (!ultimateCast && energyData.currentGemEnergy >= GameDefinitions.Instance.GEM_ENERGY_REQUIRE_PER_GEM)
        {
            energyData.removeKGemFromPool(1);
            addOneRandomGem();
        }
    }

    /// <summary>
    /// With no chain, picks 0–2 evenly. Otherwise it draws 0–13 and repeats the current gem when
    /// the roll is above currentCount; at count 3, rolls 4–13 (10 of 14) repeat it. Other rolls
    /// make a fresh 0–2 draw, which can also land on the current gem.
    /// </summary>
    public void addOneRandomGem()
    {
        if (currentGem == -1)
        {
            int gemIndex = random.Next(0, 3);
            addOneGem(gemIndex);
        }
        else
        {
            int roll = random.Next(0, 14);
            if (roll > currentCount)
            {
                addOneGem(currentGem);
                return;
            }
            int gemIndex2 = random.Next(0, 3);
            addOneGem(gemIndex2);
        }
    }

    /// <summary>
    /// A chain under 3 absorbs any gem and keeps currentGem, and a matching gem grows it up to 7.
    /// Anything else casts the chain and starts a new one. For example, gem 1 at count 7 plus gem 1
    /// casts with 7 and restarts at gem 1, count 1.
    /// </summary>
    public void addOneGem(int gemIndex)
    {
        if (currentGem == -1)
        {
            currentGem = gemIndex;
            currentCount = 1;
            return;
        }
        if (currentGem == gemIndex || currentCount < 3)
        {
            if (currentCount < 7)
            {
                currentCount++;
                return;
            }
        }
        castGemSkill();
        currentGem = gemIndex;
        currentCount = 1;
    }

    /// <summary>
    /// The gem index picks the unit by list position; an out-of-range index or a dead unit casts
    /// nothing, but the chain is cleared either way.
    /// </summary>
    public void castGemSkill()
    {
        BattleUnitController battleUnitController = null;
        if (currentGem >= 0 && currentGem < units.Count)
        {
            battleUnitController = units[currentGem];
        }
        if (battleUnitController != null && !battleUnitController.IsDead)
        {
            battleUnitController.PublicCastSkillByType(OSkillTriggerType.GemConnection, currentCount);
        }
        currentGem = -1;
        currentCount = 0;
    }
}

public class PVPAutoSkillController : MonoBehaviour
{
    private static PVPAutoSkillController _instance;

    private bool isInit;

    private bool isOktoStart;

    private float gameTime;

    private RandomGemController allyGemController = new RandomGemController();

    private RandomGemController enemyGemController = new RandomGemController();

    public bool isGemTheSame = true;

    public static PVPAutoSkillController Instance => _instance;

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (isInit && isOktoStart)
        {
            allyGemController.syncUpdate();
            enemyGemController.syncUpdate();
        }
    }

    public void Initialize(List<BattleUnitController> allyUnits, List<BattleUnitController> enemyUnits)
    {
        isInit = true;
        isOktoStart = false;
        // UnityEngine.Random.Range with int bounds gives a seed from 0 to 99999.
        int seed = Random.Range(0, 100000);
        allyGemController.init(seed, allyUnits, BattleContorller.Instance.allyGemEnergy);
        if (!isGemTheSame)
        {
            seed = Random.Range(0, 100000);
        }
        enemyGemController.init(seed, enemyUnits, BattleContorller.Instance.enemyGemEnergy);
        StartCoroutine(WaitNumSecToStart());
    }

    private IEnumerator WaitNumSecToStart()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 delays the start.
        yield return new WaitForSeconds(3f);
        isOktoStart = true;
    }
}

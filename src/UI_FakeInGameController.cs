/*
 * Marks the pending fight as won: ShowResult reads the fight data passed under NORMAL_FIGHT_DATA,
 * sets the win flag for arena, far quest or normal fights, and stores the data back under the same
 * key. Start initializes the battle result pop-up and hides it.
 */
using Dorvimex.Game.IngameData;
using UnityEngine;

public class UI_FakeInGameController : MonoBehaviour
{
    private static UI_FakeInGameController m_instance;
    /// <summary>
    /// Set by the latest Awake; null until one runs.
    /// </summary>
    public static UI_FakeInGameController Instance { get { return m_instance; } }

    public void ShowResult()
    {
        FightDataBase otherFightData;
        bool dataExist = DataPass.GetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, out otherFightData);

        if (dataExist)
        {
            // Types are compared exactly, so subclasses of these three fight types pass through
            // without a win flag being set.
            if (otherFightData.GetType() == typeof(ArenaFightData))
            {
                var arenaData = UI_FightDataConverter.ForceToArenaFightData(otherFightData);
                if (arenaData != null)
                {
                    arenaData.isAttackerWin = true;
                }
            }
            else if (otherFightData.GetType() == typeof(FarQuestFightData))
            {
                var farQuestData = UI_FightDataConverter.ForceToFarQuestFightData(otherFightData);
                if (farQuestData != null)
                {
                    farQuestData.isWin = true;
                }
            }
            else if (otherFightData.GetType() == typeof(NormalFightData))
            {
                var normalQuestData = UI_FightDataConverter.ForceToNormalFightData(otherFightData);
                if (normalQuestData != null)
                {
                    normalQuestData.isWin = true;
                }
            }
            // Data of any other type is written back exactly as it was read.
            DataPass.SetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, otherFightData, true);
        }
    }

    public UI_BattleResultPopUp BattleResult;

    void Awake()
    {
        m_instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        if (BattleResult != null)
        {
            BattleResult.Initialize();
            BattleResult.Hide(true);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}

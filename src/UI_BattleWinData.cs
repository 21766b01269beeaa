/*
 * Fills a battle-win result panel with the player's level, the experience gained and the gold
 * earned, then runs their count-up animations. Each init overload stores the game mode and the
 * fight data for that mode, writes the current level, then calls setPlayerData. That method shifts
 * the exp and gold texts right by an amount based on the size of each value and starts the
 * counters. Gold comes from getMoney, which reads the gain list in UI_NewBattleResultWin's
 * normal-mode response, so that response has to be set before init runs. Update advances all four
 * animated texts every frame.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using InGame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_BattleWinData : MonoBehaviour
{
    public Text playerLevel;
    public TextAnimationController expAnim;
    public SplitText expSplitTxt;
    public TextAnimationController goldAnim;
    public SplitText goldSplitTxt;
    public BattleContorller.GameMode ingameMode;
    NormalFightData normalFightData;
    CoopFightData coopFightData;
    FarQuestFightData farQuestFightData;
    ArenaFightData arenaFightData;

    public void init(NormalFightData data, BattleContorller.GameMode mode)
    {
        ingameMode = mode;

        playerLevel.text = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString();

        normalFightData = data;
        setPlayerData();
    }

    public void init(ArenaFightData data, BattleContorller.GameMode mode)
    {
        ingameMode = mode;
        arenaFightData = data;

        playerLevel.text = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString();

        setPlayerData();
    }

    public void init(FarQuestFightData data, BattleContorller.GameMode mode)
    {
        ingameMode = mode;
        farQuestFightData = data;

        playerLevel.text = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString();

        setPlayerData();
    }

    public void init(CoopFightData data, BattleContorller.GameMode mode)
    {
        ingameMode = mode;
        coopFightData = data;
        // Coop data is also kept as normalFightData, so setPlayerData reads the coop stage exp
        // through the same field that normal fights use.
        normalFightData = data;

        playerLevel.text = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level.ToString();

        setPlayerData();
    }

    /// <summary>
    /// Returns gold only in normal fights, guild dungeons and for the coop host, and returns 0 in
    /// every other mode. If the display list holds several gold entries, the last one wins.
    /// </summary>
    public int getMoney()
    {
        List<ItemDBEntity> itemList = new List<ItemDBEntity>();

        if (ingameMode == BattleContorller.GameMode.NormalFight || ingameMode == BattleContorller.GameMode.GuildDungeon
            || (ingameMode == BattleContorller.GameMode.CoopFight && coopFightData.isHostClient))
        {
            itemList = UtilitiesFunctions.getDisplayItemList(UI_NewBattleResultWin.Instance.normalModeResponse.gainItemList, DataManager.Instance.GetPlayerData);

            ItemDBEntity goldCheck = null;
            foreach (var item in itemList)
            {
                if (item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
                {
                    goldCheck = item;
                }
            }

            if (goldCheck != null)
            {
                //  Remove Gold on itemList
                itemList.Remove(goldCheck);
            }

            int gold = goldCheck != null ? goldCheck.quantity : 0;

            return gold;
        }
        else if (ingameMode == BattleContorller.GameMode.FarQuest)
        {
            return 0;
        }
        else
        {
            return 0;
        }
    }

    public void setPlayerData()
    {
       
        // Shifts the exp text right by 18 units per decimal digit of exp, so larger numbers have
        // room to grow. For example, exp 1000 gives log10 = 3, a shift of 54, and exp 0 gives no
        // shift. The shift adds to the current localPosition, so each call to setPlayerData moves
        // the text again.
        float cash_log = 0;
        // The shift uses normalFightData whenever it is set, even in modes where the shown exp
        // stays 0, such as a coop client that is not the host.
        if (normalFightData != null)
        {
            if (normalFightData.stageData.playerExp != 0)
            {
                cash_log = Mathf.Log10(normalFightData.stageData.playerExp);

            }
            else
            {
                cash_log = 0;
            }

        }
        this.expSplitTxt.gameObject.transform.localPosition = new Vector3(this.expSplitTxt.gameObject.transform.localPosition.x + cash_log*18 , this.expSplitTxt.gameObject.transform.localPosition.y, this.expSplitTxt.gameObject.transform.localPosition.z);


        this.expAnim.setTextValue(0);

        // Only normal fights and the coop host show the stage's exp. Every other mode shows 0.
        if (ingameMode == BattleContorller.GameMode.NormalFight || (ingameMode == BattleContorller.GameMode.CoopFight && coopFightData.isHostClient))
        {
            this.expAnim.setTextValue(normalFightData.stageData.playerExp);
        }
        else
        {
            this.expAnim.setTextValue(0);
        }

        int money = getMoney();

        // Uses the same offset rule as exp. For example, 250 gold gives log10 of about 2.4, a
        // shift of about 43.
        float money_log = 0;
        if (money != 0)
        {
            money_log = Mathf.Log10(money);
        }
        else
        {
            money_log = 0;
        }

        this.goldSplitTxt.gameObject.transform.localPosition = new Vector3(this.goldSplitTxt.gameObject.transform.localPosition.x + money_log * 18, this.goldSplitTxt.gameObject.transform.localPosition.y, this.goldSplitTxt.gameObject.transform.localPosition.z);
        this.goldAnim.setTextValue(0);

        this.goldAnim.setTextValue(money);
    }

    /// <summary>
    /// Replaces the level text with whatever string the caller passes, bypassing the player data
    /// read in init.
    /// </summary>
    public void resetLevel(string level)
    {
        playerLevel.text = level;
    }

    /// <summary>
    /// The animated texts are advanced from here by the frame delta, so they stop animating while
    /// this component is disabled.
    /// </summary>
    void Update()
    {
        expAnim.SyncUpdate(Time.deltaTime);
        expSplitTxt.SyncUpdate(Time.deltaTime);
        goldAnim.SyncUpdate(Time.deltaTime);
        goldSplitTxt.SyncUpdate(Time.deltaTime);
    }
}

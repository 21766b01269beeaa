/*
 * Connects the battle layer to the gem board held by ReGemController. A scene-held MonoBehaviour
 * singleton passes battle events such as boss warnings, fever, game end, time scale and AI mode to
 * the board. Each call checks first that the board exists and is initialised, and the behaviour
 * also marks dead characters on the board every frame. In coop mode the master client picks the
 * spawn slots and sends gem creation to every client through a buffered Photon RPC, carrying a
 * protobuf-serialised CreateGemInput that turns slots into grid indices and back.
 * RG_Ingame_BridgeMaster keeps the state shared for one battle: the active gem-to-battle bridge
 * and each character's fever combo. The behaviour's enterFeverMode and exitFeverMode forward to
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;

public class RG_Ingame_BattleToGemBridge : MonoBehaviour
{
    //===========================================
    // Singleton
    static private RG_Ingame_BattleToGemBridge _instance;

    static RG_Ingame_BattleToGemBridge()
    {

    }

    public static RG_Ingame_BattleToGemBridge Instance
    {
        get
        {
            return _instance;
        }
    }


    //===========================================
    // Monobehaviour functions
    void Awake()
    {
        // Whichever component wakes last becomes Instance, and OnDestroy clears the static
        // reference whichever component it runs on.
        _instance = this;
    }


    void OnDestroy()
    {
        _instance = null;
    }

    //==========================================================
    void Update()
    {
        // Each frame, every CharaList slot that is null or dead is reported to the board once, and
        // the dieChars check stops the call from repeating. The index i is the position in
        // CharaList, so the board's character indices must follow that list. This loop needs
        // BattleContorller.Instance whenever the board is initialised.
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            for (int i = 0; i < BattleContorller.Instance.CharaList.Count; i++)
            {
                if (BattleContorller.Instance.CharaList[i] == null || BattleContorller.Instance.CharaList[i].IsDead)
                {
                    if (!ReGemController.Instance.dieChars.Contains(i))
                    {
                        ReGemController.Instance.setCharAliveOrDead(i, true);
                    }
                }
            }
        }
    }


    // ================
    public void addOneSpecificGem(ReGemFuncBase gemFunc)
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            // The gem is only queued in the supplier's preset generator, so when it reaches the
            // board is up to the supplier. Before init the call is dropped.
            ReGemController.Instance.gemSupplier.presetGemGenerator.Enqueue(gemFunc);
        }
    }


    // ================
    // 在Controller创建的时候使用一次
    public void initReGemController()
    {
        // Fills both icon lists from CharaList before the board's init runs.
        setCharacterIcons(BattleContorller.Instance.CharaList);

        // Coop mode hands the two supplier callbacks to the board, so new gems are chosen by the
        // master client and created through the RPC. Other modes pass null and fill the grid
        // locally below.
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight)
        {
            ReGemController.Instance.init(RG_Ingame_GemToBattleBridge.instance, supplier_funcCheckCreateGem, supplier_funcCreateGem, isCoopMode: true);
        }
        else
        {
            ReGemController.Instance.init(RG_Ingame_GemToBattleBridge.instance, null, null, false);

            // Only the two rightmost columns start with gems. For example, with width 6 the
            // columns 0 to 3 are emptied, and columns 4 and 5 each get one gem from
            // getNextNGemFunc(1). The rows form the outer loop, so gems are drawn row by row.
            for (int gy = 0; gy < ReGemController.Instance.GEM_GRID_HEIGHT; gy++)
            {
                for (int gx = 0; gx < ReGemController.Instance.GEM_GRID_WIDTH; gx++)
                {
                    var gridSlot = ReGemController.Instance.gemGrid.realGridSlots[gx, gy];

                    if (gx < ReGemController.Instance.GEM_GRID_WIDTH - 2)
                    {
                        gridSlot.forceSetSlotGem(null);
                        continue;
                    }

                    List<ReGemFuncBase> gemFunc = ReGemController.Instance.gemSupplier.getNextNGemFunc(1);
                    gridSlot.forceSetSlotGem(gemFunc[0]);
                }
            }
        }
    }

    // ================
    // 在Controller创建的时候使用一次
    public void initPVP_ReGemController()
    {
        if (ReGemController.Instance != null)
        {
            // Destroy is given the component, not its GameObject, so only the controller itself is
            // removed.
            GameObject.Destroy(ReGemController.Instance);
        }
    }

    // ================
    public void setCharacterIcons(List<BattleUnitController> units)
    {
        if (ReGemController.Instance != null)
        {
            // Both lists are cleared and refilled in the order of units, so sprite i belongs to
            // character i. The normal icon comes from the first skill's skillIcon, so each unit
            // needs at least one skill. The ultimate icon name is "shero" followed by the unit's
            // id; for example, id 12 gives "shero12".
            ReGemController.Instance.SPRITE_NORMAL_SKILLS.Clear();
            ReGemController.Instance.SPRITE_ULTIMATE_SKILLS.Clear();

            foreach (var unit in units)
            {
                string fileName = unit.Unit.Data.m_skillList[0].excelData.skillIcon;
                Sprite normal_sprite = ImageLoader.LoadSkillPicture(fileName);
                ReGemController.Instance.SPRITE_NORMAL_SKILLS.Add(normal_sprite);

                string ulti_fileName = "shero" + unit.Unit.Data.m_id;
                Sprite ulti_sprite = ImageLoader.LoadPlayerIcon(ulti_fileName);
                ReGemController.Instance.SPRITE_ULTIMATE_SKILLS.Add(ulti_sprite);
            }
        }
    }

    // ================
    public void onNormalWave()
    {
    }

    // ================
    public void afterNormalWave()
    {
    }

    // ================
    public void onBossWarning()
    {
        // Locks every slot and drops any line being drawn. afterBossWarning sets every slot back
        // to selectable, including slots a tutorial layout had locked.
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            disableAllGemSlot();
            ReGemController.Instance.cancelGemLine();
        }
    }

    // ================
    public void afterBossWarning()
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            enableAllGemSlot();
        }
    }

    // ================
    public void endGame()
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            // Turns off the controller as a whole, not just player input, and locks the slots.
            // Nothing in this class turns it back on.
            ReGemController.Instance.isInteractble = false;
            disableAllGemSlot();
        }
    }

    public void setTimeFactor(float timeFactor)
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            // Stored as given, with no range check.
            ReGemController.Instance.controllerTimeFactor = timeFactor;
        }
    }


    // ================
    public void prepareFeverMode()
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            // Fever runs in two steps. The prepare step blocks input and drops the current line
            // but leaves the state machine alone, and enterFeverMode later opens input again and
            // switches state.
            ReGemController.Instance.isPlayerInteractble = false;
            ReGemController.Instance.cancelGemLine();
        }
    }

    public void prepareCloseFeverMode()
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            ReGemController.Instance.isPlayerInteractble = false;
            ReGemController.Instance.cancelGemLine();

            // Closing fever switches the state here, not in exitFeverMode. So
            // prepareCloseFeverMode must run before exitFeverMode, or the board stays in its fever
            // state.
            ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.Fever_To_Working);
        }
    }

    public void enterFeverMode()
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            // Order matters: the board clears its gems, opens input and enters fever, then the
            // master resets the combos to 1 for every living character.
            ReGemController.Instance.clearToFeverGems();
            ReGemController.Instance.isPlayerInteractble = true;
            ReGemController.Instance.stateMachine.invokeTransition(RG_ControllerTransitionType.WorkOrFalling_To_Fever);

            RG_Ingame_BridgeMaster.instance.enterFeverMode();
        }

    }

    public void exitFeverMode()
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            // Clears both fever and normal gems and opens input, then the master casts each
            // character's gathered ultimate.
            ReGemController.Instance.clearToFeverGems();
            ReGemController.Instance.clearToNormalGems();
            ReGemController.Instance.isPlayerInteractble = true;

            RG_Ingame_BridgeMaster.instance.exitFeverMode();
        }
    }

    // ================
    public DorvimexTuple<int, int> transfromExcelIndexToGridIndex(int excelIndex)
    {
        // Excel indices count row by row from the top, while grid y counts from the bottom. For
        // example, with width 6 and height 5, index 8 gives y = 5 - 1 - 8/6 = 3 and x = 8 % 6 = 2.
        int gridIndex_y = ReGemController.Instance.GEM_GRID_HEIGHT - 1 - excelIndex / ReGemController.Instance.GEM_GRID_WIDTH;
        int gridIndex_x = excelIndex % ReGemController.Instance.GEM_GRID_WIDTH;

        return new DorvimexTuple<int, int>(gridIndex_x, gridIndex_y);
    }

    public Vector3 getMiddlePosOfIndex(int x, int y)
    {
        Vector3 result;
        // A bad index or a missing controller throws, and the catch turns any exception into
        // Vector3.zero. Callers can't tell this apart from a slot that really sits at the origin.
        try
        {
            var gridSlot = ReGemController.Instance.gemGrid.realGridSlots[x, y];
            result = gridSlot.middlePosition;
        }
        catch(Exception)
        {
            result = Vector3.zero;
        }

        return result;
    }

    // ================
    public void disableAllGemSlot()
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            // foreach over the 2D array visits every slot once.
            foreach (var gridSlot in ReGemController.Instance.gemGrid.realGridSlots)
            {
                gridSlot.ableToSelect = false;
            }
        }
    }

    public void enableAllGemSlot()
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            foreach (var gridSlot in ReGemController.Instance.gemGrid.realGridSlots)
            {
                gridSlot.ableToSelect = true;
            }
        }
    }


    /// <summary>
    /// Entry i describes the slot at excel index i. List[0] is the attribute index and List[1] is
    /// the integer value of a BattleTutorialGemType. int.Parse throws on text that isn't a number.
    /// </summary>
    public void ForceChangeGemValueByListOfStringList(List<Dorvimex.Core.Data.StringList> gemState)
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            for (int i = 0; i < gemState.Count; i++)
            {
                var gridIndex = this.transfromExcelIndexToGridIndex(i);
                int attributeIndex = int.Parse(gemState[i].List[0]);
                int typeIndex = int.Parse(gemState[i].List[1]);
                BattleTutorialGemType type = (BattleTutorialGemType)typeIndex;

                ReGemGridSlot gridSlot = ReGemController.Instance.gemGrid.realGridSlots[gridIndex.item1, gridIndex.item2];

                // Only the SelectTrue types stay selectable, which limits a tutorial to the slots
                // it marks.
                if (type == BattleTutorialGemType.SelectTrue_Normal || type == BattleTutorialGemType.SelectTrue_Ultimate)
                {
                    gridSlot.ableToSelect = true;
                }
                else
                {
                    gridSlot.ableToSelect = false;
                }

                // SelectFalse_Normal, None and SelectTrue_Normal get a normal gem. Every other
                // type value, including any the enum doesn't name, gets an ultimate gem.
                if (type == BattleTutorialGemType.SelectFalse_Normal || type == BattleTutorialGemType.None || type == BattleTutorialGemType.SelectTrue_Normal)
                {
                    gridSlot.forceSetSlotGem(new Normal_ReGemFunc(null, attributeIndex));
                }
                else
                {
                    gridSlot.forceSetSlotGem(new Ultimate_ReGemFunc(null, attributeIndex));
                }
            }
        }
    }

    public void setMinDragCount(int minDrag = 1)
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            // Defaults to 1 when called with no argument.
            ReGemController.Instance.MIN_DRAG_COUNT = minDrag;
        }
    }

    public void changeAIMode(bool isAuto)
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            // Auto mode takes away player input, and switching either way drops the line being
            // drawn.
            ReGemController.Instance.isPlayerInteractble = !isAuto;
            ReGemController.Instance.cancelGemLine();
        }
    }

    public void selectOneSlotAndRelated(ReGemGridSlot slot)
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            ReGemController.Instance.selectOneSlotAndRelated(slot);
        }
    }

    public void destroyGemsInConnectLine()
    {
        if (ReGemController.Instance != null && ReGemController.Instance.isInit)
        {
            ReGemController.Instance.destroyGemsInConnectLine();
        }
    }


    public List<DorvimexTuple<Vector3, ReGemGridSlot>> supplier_funcCheckCreateGem(int targetCount)
    {
        // Only the master client picks slots: targetCount random slots from the available spawn
        // and drop slots, shuffled afterwards. Other clients get an empty list, so they create
        // nothing by themselves and receive gems only through the RPC.
        if (PhotonNetwork.isMasterClient)
        {
            var result = ReGemController.Instance.gemGrid.getAvalibleSpawnAndDropSlot();
            result = Dorvimex.Core.Libraries.RandomGenerator.GetRandomNElementsFromList(result, targetCount);
            result.Shuffle();

            return result;
        }
        else
        {
            return new List<DorvimexTuple<Vector3, ReGemGridSlot>>();
        }
    }

    public void supplier_funcCreateGem(List<DorvimexTuple<Vector3, ReGemGridSlot>> positions, List<ReGemFuncBase> gemFuncs)
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (positions.Count > 0)
            {
                var input = new CreateGemInput(positions, gemFuncs);
                // AllBufferedViaServer sends the call through the server to every client, the
                // master included, and buffers it for clients that join later. So the master also
                // creates its own gems through pun_supplier_funcCreateGem. An empty position list
                // sends nothing.
                gameObject.GetComponent<PhotonView>().RPC("pun_supplier_funcCreateGem", PhotonTargets.AllBufferedViaServer, OperationBase.Serialize(input));
            }
        }
    }

    [PunRPC]
    public void pun_supplier_funcCreateGem(string string_input)
    {
        // Positions and gem functions are paired by index up to the shorter list. Entries with no
        // slot are skipped, which includes indices the receiver could not resolve to a slot. Each
        // gem is taken from the controller and then moved from Disappear to Creating.
        CreateGemInput input = OperationBase.Deserialize<CreateGemInput>(string_input);
        if (input == null || input.positions == null || input.gemFuncs == null)
        {
            return;
        }

        var positions = input.positions;
        var gemFuncs = input.gemFuncs;

        int count = Mathf.Min(positions.Count, gemFuncs.Count);

        for (int i = 0; i < count; i++)
        {
            var p = positions[i];
            var f = gemFuncs[i];

            if (p == null || p.item2 == null || f == null)
            {
                continue;
            }

            var gem = ReGemController.Instance.getOneGem(p, f);
            gem.stateMachine.invokeTransition(RG_GemTransition.Disappear_To_Creating);
        }
    }
}

/// <summary>
/// Vector3 and live slot objects are not sent as they are. Each position goes in _positions (member
/// 10) as a float triple plus the slot's realIndex_x and realIndex_y, while t_positions is an
/// unsent cache of the rebuilt form. gemFuncs is member 20.
/// </summary>
[ProtoContract]
public class CreateGemInput : OperationBase
{
    List<DorvimexTuple<Vector3, ReGemGridSlot>> t_positions;

    [ProtoMember(10)]
    List<DorvimexTuple<DorvimexTuple<float, float, float>, DorvimexTuple<int, int>>> _positions;

    [ProtoMember(20)]
    public List<ReGemFuncBase> gemFuncs;

    public CreateGemInput()
    {
    }

    public CreateGemInput(List<DorvimexTuple<Vector3, ReGemGridSlot>> positions, List<ReGemFuncBase> gemFuncs)
    {
        this.positions = positions;
        this.gemFuncs = gemFuncs;
    }

    public List<DorvimexTuple<Vector3, ReGemGridSlot>> positions
    {
        get
        {
            // After deserialisation, the first read rebuilds the list against the receiving
            // client's own grid, so ReGemController.Instance must exist. A null entry stays null,
            // and an index outside the grid gives a null slot. The cache is kept once built, so
            // later changes to _positions are not seen.
            if (t_positions == null)
            {
                t_positions = new List<DorvimexTuple<Vector3, ReGemGridSlot>>();

                if (_positions == null)
                {
                    return t_positions;
                }

                var gridSlots = ReGemController.Instance.gemGrid.realGridSlots;

                foreach (var _p in _positions)
                {
                    if (_p == null || _p.item1 == null)
                    {
                        t_positions.Add(null);
                        continue;
                    }

                    var index = _p.item2;
                    ReGemGridSlot slot = null;
                    if (index != null
                        && index.item1 >= 0 && index.item1 < gridSlots.GetLength(0)
                        && index.item2 >= 0 && index.item2 < gridSlots.GetLength(1))
                    {
                        slot = ReGemController.Instance.gemGrid.getGridSlotFromIndex(index);
                    }

                    t_positions.Add(
                        new DorvimexTuple<Vector3, ReGemGridSlot>(
                            new Vector3(_p.item1.item1, _p.item1.item2, _p.item1.item3),
                            slot
                            ));
                }
            }

            return t_positions;
        }

        set
        {
            // Encodes each entry's position and slot indices, so every entry and its slot must be
            // non-null here.
            t_positions = value;
            _positions = new List<DorvimexTuple<DorvimexTuple<float, float, float>, DorvimexTuple<int, int>>>();

            foreach (var _p in t_positions)
            {
                _positions.Add(
                    new DorvimexTuple<DorvimexTuple<float, float, float>, DorvimexTuple<int, int>>(
                        new DorvimexTuple<float, float, float>(_p.item1.x, _p.item1.y, _p.item1.z),
                        new DorvimexTuple<int, int>(_p.item2.realIndex_x, _p.item2.realIndex_y)
                        ));
            }
        }
    }

    public override string Serialize()
    {
        return Serialize(this);
    }

    public override void Deserialize(string str)
    {
        var input = Deserialize<CreateGemInput>(str);

        if (input != null)
        {
            // Reading input.positions runs its getter and slot lookup, and the setter then encodes
            // the result again into this instance.
            this.positions = input.positions;
            this.gemFuncs = input.gemFuncs;
        }
    }
}

/// <summary>
/// A bridge whose handlers do nothing: every call reaches an empty logger or an empty body.
/// </summary>
public class RG_Empty_GemToBattleBridge : IRG_GemToBattleBridge
{
    public void handelOneGemDestory(ReGemContainer gem, ReGemConnectLine connectLine)
    {
        GemToBattleBridge_Logger("handelOneGemDestory");
    }

    public void handleGemLineDeleteStart(ReGemConnectLine connectLine)
    {
    }

    public void handleGemLineDeleteEnd(ReGemConnectLine connectLine)
    {
        GemToBattleBridge_Logger("handleGemLineDeleteEnd");
    }

    public void handleSelectNewGems(ReGemConnectLine connectLine)
    {
        GemToBattleBridge_Logger("handleSelectNewGems");
    }

    public void handleSelectGems(ReGemConnectLine connectLine)
    {
        GemToBattleBridge_Logger("handleSelectGems");
    }

    public void handleCancelGemLine(ReGemConnectLine connectLine)
    {
        GemToBattleBridge_Logger("handleCancelGemLine");
    }

    public void handlePlaySound(RG_AudioClipType clipType, float pitch = 1.0f, float volume = 1.0f)
    {
        GemToBattleBridge_Logger("handlePlaySound");
    }


    private void GemToBattleBridge_Logger(string log)
    {
    }

}

/// <summary>
/// Holds what the two bridges share during one battle: the gem-to-battle bridge that the gem
/// board reports to, and the combo each character gathers during fever, cast as its ultimate when
/// fever ends.
/// </summary>
public class RG_Ingame_BridgeMaster
{
    /// <summary>
    /// Created once and kept for the whole run, so its per-battle state lives on until init or
    /// Clear resets it.
    /// </summary>
    static private RG_Ingame_BridgeMaster _instance = new RG_Ingame_BridgeMaster();

    public static RG_Ingame_BridgeMaster instance
    {
        get
        {
            return _instance;
        }
    }

    public bool isFever = false;

    // character index -> gems gathered during fever
    public Dictionary<int, int> feverComboByCharIndex = new Dictionary<int, int>();

    // ================
    // 每场战斗在ReGemController初始化之前调用一次
    public void init()
    {
        Clear();
        // Clear drops the old bridge first, so each battle starts with a new
        // RG_Ingame_GemToBattleBridge and no fever state.
        RG_Ingame_GemToBattleBridge.instance = new RG_Ingame_GemToBattleBridge();
    }

    public void Clear()
    {
        isFever = false;
        feverComboByCharIndex.Clear();
        RG_Ingame_GemToBattleBridge.instance = null;
    }

    // ================
    public void enterFeverMode()
    {
        isFever = true;
        // Every living character starts at 1, so each of them casts when fever ends.
        feverComboByCharIndex.Clear();
        for (int i = 0; i < BattleContorller.Instance.CharaList.Count; i++)
        {
            if (BattleContorller.Instance.CharaList[i] != null && !BattleContorller.Instance.CharaList[i].IsDead)
            {
                feverComboByCharIndex.Add(i, 1);
            }
        }
    }

    public void exitFeverMode()
    {
        isFever = false;
        // Each stored combo is passed as the count for that character's ultimate cast. Characters
        // that died during fever are skipped.
        foreach (var kvp in feverComboByCharIndex)
        {
            BattleUnitController unit = BattleContorller.Instance.CharaList[kvp.Key];
            if (unit != null && !unit.IsDead)
            {
                unit.PublicCastSkillByType(OSkillTriggerType.Ultimate, kvp.Value, true);
            }
        }

        // onUltimateCast fires once whenever any entry existed, even if every one of those
        // characters has since died.
        if (feverComboByCharIndex.Count > 0 && BattleContorller.Instance.onUltimateCast != null)
        {
            BattleContorller.Instance.onUltimateCast.Invoke();
        }
        feverComboByCharIndex.Clear();
    }

    public void addFeverCombo(int charIndex, int combo)
    {
        // A character missing from the table, for example one that was dead when fever began,
        // starts at 0 instead of 1. For example, a living character starts at 1, and adding 3
        // gives 4. The UI then shows getGemRatio(4, true) for it, and each call shakes the camera
        // with 0.5.
        if (!feverComboByCharIndex.ContainsKey(charIndex))
        {
            feverComboByCharIndex.Add(charIndex, 0);
        }
        feverComboByCharIndex[charIndex] += combo;

        FeverUIController.Instance.SetNumber(charIndex, IngameRatio.getGemRatio(feverComboByCharIndex[charIndex], true));
        BattleContorller.Instance.cameraTrembling(0.5f);
    }
}

/*
 * Runs a gem-linking puzzle grid as a Unity component that other code reaches through a static
 * instance. A state machine (Working, Pause, WaitingFalling, Fever) is driven from Update with a
 * time-scaled delta. Each tick it feeds new gems through the supplier, fires queued timed events,
 * updates every pooled gem and slides gems toward the gravity side one line at a time. Pointer
 * input builds a connection line, and releasing it schedules each gem's destruction on the
 * time-event heap. In co-op mode selection, cancel and destruction go through Photon RPCs, and the
 * master client's grid snapshot is applied on every client.
 */
using System;
using Dorvimex.Core.Utilities;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using System.Linq;

using UnityEngine.SceneManagement;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.DataStructures;

public class ReGemController : MonoBehaviour {
	//Instance									
	private static ReGemController _instance;
	public static ReGemController Instance { get { return _instance; } }
	/// <summary>
	/// Stays false until init has built the grid and state machine, and Update does nothing before
	/// that.
	/// </summary>
	public bool isInit = false;

	public ReGemGrid gemGrid;
	public ComboTextController comboTextController;
	public ReGemGridSlot prefab_GridSlot;
	public ReGemContainer prefab_gem;
	private float currentTime = 0f;
	public Sprite SPRITE_RAINBOW_GEM;
	public Sprite SPRITE_CLICK_ROCK;
	public Sprite SPRITE_TIME_ROCK_GEM;
	public Sprite SPRITE_TIME_ROCK_SKILL;
	public GameObject gridMask;

	public bool isChangingDirection = false;

	/// <summary>
	/// Built in init, which adds the states and transitions. Its current state gates input, supply
	/// speed and the fever time multiplier.
	/// </summary>
	public StateMachineController<RG_ControllerState, RG_ControllerTransitionType> stateMachine = new StateMachineController<RG_ControllerState, RG_ControllerTransitionType>();
	/// <summary>
	/// Holds the direction that gravity buffs fall back to. init copies it from gravityDirection,
	/// so a buff-driven change can later be undone by refreshGravityDirection.
	/// </summary>
	RG_GravityDirection originalGravityDirection = RG_GravityDirection.Right;
	public RG_GravityDirection gravityDirection = RG_GravityDirection.Right;
	public GemPool gemPool = new GemPool();
	/// <summary>
	/// Indices of characters currently dead. Gems owned by these characters get the dead mask when
	/// they are created or when the set changes.
	/// </summary>
	public HashSet<int> dieChars = new HashSet<int>();
	public ReGemSupplier gemSupplier = new ReGemSupplier();

	// 테스트용, 팀 버프로 보석 블록 터치 못하게 설정
	public bool isPlayerInteractble = true;
	/// <summary>
	/// When false, destroying, cancelling and selecting all return at once. This is separate from
	/// isPlayerInteractble, which only gates pointer handlers and is switched by the co-op turn
	/// logic.
	/// </summary>
	public bool isInteractble = true;

	public float controllerTimeFactor = 1;
	/// <summary>
	/// Holds the time factor actually applied last frame. Update compares it with nextTimeFactor so
	/// animators and effects are only updated on a change.
	/// </summary>
	float currentTimeFactor = 1;
	/// <summary>
	/// Holds destruction events ordered by their scheduled currentTime.
	/// syncUpdate_handleGemFunctions pops every event whose time has passed, earliest first.
	/// </summary>
	MinHeap<ParamEvent> timeEventHeap = new MinHeap<ParamEvent>(new ParamEventComparer());

	public int MIN_DRAG_COUNT = 1;
	public int GEM_GRID_WIDTH = 7;
	public int GEM_GRID_HEIGHT = 2;
	public float GEM_MOVE_SPEED = 1;
	public float GEM_MOVE_ACCELERATION = 1;
	public float GEM_DISAPPEAR_SEQUENCE_TIME = 0.2f;
	public float GEM_DISAPPEAR_SEQUENCE_AFTER_TIME = 0.2f;
	public float GEM_DISAPPEAR_INSTANT_AFTER_TIME = 0.3f;
	public float FEVER_TIME_FACTOR = 5;
	public float FEVER_SUPPLIER_TIME_FACTOR = 10;

	public List<Sprite> SPRITE_NORMAL_GEMS = new List<Sprite>();
	public List<Sprite> SPRITE_NORMAL_SKILLS = new List<Sprite>();
	public List<Sprite> SPRITE_ULTIMATE_GEMS = new List<Sprite>();
	public List<Sprite> SPRITE_ULTIMATE_SKILLS = new List<Sprite>();
	/// <summary>
	/// Stores the gravity direction requested by changeSetting. It is applied only once
	/// WaitingFalling sees every gem settled.
	/// </summary>
	public RG_GravityDirection tempDirection = RG_GravityDirection.Middle;

	/// <summary>
	/// Multiplies the controller factor by FEVER_TIME_FACTOR while in Fever. For example, 1 × 5 =
	/// 5, so every state update, animator and effect runs five times as fast.
	/// </summary>
	public float nextTimeFactor
	{
		get
		{
			if(stateMachine.currentState == RG_ControllerState.Fever)
			{
				return controllerTimeFactor * FEVER_TIME_FACTOR;
			}
			return controllerTimeFactor;
		}
	}

	private void Awake()
	{
		// The last Awake wins, and OnDestroy clears the reference, so Instance is null while no
		// controller exists.
		_instance = this;
	}
	private void OnDestroy()
	{
		_instance = null;
	}
	void Start () {
	}
	
	void Update () {
		if(isInit)
		{
			// The state's delta uses the factor from the previous frame. The new factor below is
			// picked up after this update, so a switch into or out of Fever changes speed from the
			// next frame.
			stateMachine.syncUpdate(Time.deltaTime * currentTimeFactor);

			if(currentTimeFactor != nextTimeFactor)
			{
				currentTimeFactor = nextTimeFactor;
				// Pooled gems that are currently inactive also receive the new factor. getOneGem
				// sets it again when a gem is reused.
				foreach (ReGemContainer gem in gemPool.allComponent)
				{
					gem.animator.SetFloat("timeFactor", currentTimeFactor);
				}
				ReGemEffectController.Instance.setTimeFactor(currentTimeFactor);
			}
		}
	}
	/// <summary>
	/// Starts as an empty bridge, so sound and battle callbacks have a target before init supplies
	/// the real one.
	/// </summary>
	IRG_GemToBattleBridge toBattleBridge = new RG_Empty_GemToBattleBridge();
	/// <summary>
	/// The gems the player has chained so far, in selection order. Its first gem's function decides
	/// the destroy rule and the combo text rule.
	/// </summary>
	ReGemConnectLine connectionLine = new ReGemConnectLine();

	public List<GemBuffEffect> gemBuffEffectList = new List<GemBuffEffect>();

	bool isCoopMode = false;

	/// <summary>
	/// The setup block runs only on the first call, but every call fires NotInit_To_Working. Null
	/// delegates fall back to this class's own slot picker and gem creator.
	/// </summary>
	public void init(IRG_GemToBattleBridge _bridge, Func<int, List<DorvimexTuple<Vector3, ReGemGridSlot>>> funcCheckCreateGem = null,
		Action<List<DorvimexTuple<Vector3, ReGemGridSlot>>, List<ReGemFuncBase>> funcCreateGem = null, bool isCoopMode = false) {
		if(!isInit)
		{
			toBattleBridge = _bridge;
			originalGravityDirection = gravityDirection;
			this.isCoopMode = isCoopMode;

			if (isCoopMode)
			{
				// In co-op only the player whose ID equals this room custom property may touch the
				// grid. Every other client gets the blocking mask.
				isPlayerInteractble = (int)PhotonNetwork.room.CustomProperties["g"] == PhotonNetwork.player.ID;
				if (gridMask != null)
					gridMask.SetActive(!isPlayerInteractble);
			}
			
			isInit = true;
			ReGemLineController.Instance.init();
			
			gemGrid.init(GEM_GRID_WIDTH, GEM_GRID_HEIGHT, gravityDirection);
			((RectTransform)gemPool.parentTransform.GetComponent<RectTransform>()).sizeDelta = new Vector2(gemGrid.rectTransform.sizeDelta.x, gemGrid.rectTransform.sizeDelta.y);
			if(funcCheckCreateGem == null)
			{
				funcCheckCreateGem = supplier_funcCheckCreateGem;
			}
			if(funcCreateGem == null)
			{
				funcCreateGem = supplier_funcCreateGem;
			}
			gemSupplier.init(funcCheckCreateGem, funcCreateGem);
			currentTime = 0f;
			timeEventHeap.Clear();

			// Marks every hero index alive, which empties dieChars left over from an earlier
			// setup.
			for (int i = 0; i < Dorvimex.Game.Utilities.GameDefinitions.Instance.HEROES_PER_TEAM; i++)
			{
				this.setCharAliveOrDead(i, false);
			}

			stateMachine.init();

			//add stateMachine state
			stateMachine.addState(new StateMachineState<RG_ControllerState>(RG_ControllerState.NotInit));
			stateMachine.addState(new StateMachineState<RG_ControllerState>(RG_ControllerState.Working, SM_Working_SyncUpdate));
			stateMachine.addState(new StateMachineState<RG_ControllerState>(RG_ControllerState.Pause, SM_Pause_SyncUpdate));
			stateMachine.addState(new StateMachineState<RG_ControllerState>(RG_ControllerState.WaitingFalling, SM_WaitingFalling_SyncUpdate));
			stateMachine.addState(new StateMachineState<RG_ControllerState>(RG_ControllerState.Fever, SM_Fever_SyncUpdate, SM_Fever_EnterState, SM_Fever_ExitState));

			stateMachine.addTransition(RG_ControllerTransitionType.NotInit_To_Working, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.NotInit, RG_ControllerState.Working, null));
			stateMachine.addTransition(RG_ControllerTransitionType.Working_To_Pause, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.Working, RG_ControllerState.Pause, null));
			stateMachine.addTransition(RG_ControllerTransitionType.Pause_To_Working, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.Pause, RG_ControllerState.Working, null));

			stateMachine.addTransition(RG_ControllerTransitionType.WaitingFalling_To_Working, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.WaitingFalling, RG_ControllerState.Working, null));
			stateMachine.addTransition(RG_ControllerTransitionType.Working_To_WaitingFalling, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.Working, RG_ControllerState.WaitingFalling, null));

			stateMachine.addTransition(RG_ControllerTransitionType.WorkOrFalling_To_Fever, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.Working, RG_ControllerState.Fever, null));
			stateMachine.addTransition(RG_ControllerTransitionType.WorkOrFalling_To_Fever, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.WaitingFalling, RG_ControllerState.Fever, null));
			stateMachine.addTransition(RG_ControllerTransitionType.Fever_To_Working, new StateMachineTransition<RG_ControllerState>(RG_ControllerState.Fever, RG_ControllerState.Working, null));

			// Starts in NotInit, so the NotInit_To_Working call at the end of init is what
			// actually starts the gameplay states.
			stateMachine.setIsWorking(true, RG_ControllerState.NotInit);
		}
		if(isInit)
			stateMachine.invokeTransition(RG_ControllerTransitionType.NotInit_To_Working);
	}
	/// <summary>
	/// Only a gravity change is accepted here, because the width and height must equal the current
	/// ones. It is also refused outside Working. On success the grid enters WaitingFalling and the
	/// live line is cancelled, so no selection survives the direction change.
	/// </summary>
	public bool changeSetting(int newWidth, int newHeight, RG_GravityDirection newDirection){
		if (newWidth > 0
		    && newHeight > 0
		    && stateMachine.currentState == RG_ControllerState.Working
		    && newWidth == GEM_GRID_WIDTH
		    && newHeight == GEM_GRID_HEIGHT)
		{
			stateMachine.invokeTransition(RG_ControllerTransitionType.Working_To_WaitingFalling);
			isChangingDirection = true;
			tempDirection = newDirection;
			cancelGemLine();
			return true;
		}
		return false;
	}

	/// <summary>
	/// The set operations are guarded, so repeated calls with the same value are harmless. The mask
	/// is still reapplied to every targeting gem owned by that character.
	/// </summary>
	public void setCharAliveOrDead(int charIndex, bool isDead)
	{
		if (isDead)
		{
			if (!dieChars.Contains(charIndex))
				dieChars.Add(charIndex);
		}
		else
		{
			if (dieChars.Contains(charIndex))
				dieChars.Remove(charIndex);
		}
		foreach (ReGemContainer gem in gemPool.allComponent)
		{
			if (gem.isCountAsTargeting() && gem.gemFunction.owningChar == charIndex)
			{
				gem.setDeadMask(isDead);
			}
		}
	}

	/// <summary>
	/// The order matters here. Time advances first so that events due this tick fire in
	/// syncUpdate_handleGemFunctions, and new gems are supplied before gems are moved.
	/// </summary>
	void SM_Working_SyncUpdate(RG_ControllerState state, float deltaTime)
	{
		syncUpdate_handleTimeFlow(deltaTime);
		handleGemSupply(deltaTime);
		syncUpdate_handleGemFunctions(deltaTime);
	}
	void SM_Pause_SyncUpdate(RG_ControllerState state, float deltaTime)
	{
		//nothing
	}
	/// <summary>
	/// The grid stays here until no gem is in a state other than Idle or Disappear. Then it applies
	/// tempDirection, lets each slot recheck its function and returns to Working. No gems are
	/// supplied while waiting.
	/// </summary>
	void SM_WaitingFalling_SyncUpdate(RG_ControllerState state, float deltaTime)
	{
		bool isAllREady = true;
		foreach (ReGemContainer gem in gemPool.allComponent)
		{
			if(gem.currentState != RG_GemState.Idle && gem.currentState != RG_GemState.Disappear)
			{
				isAllREady = false;
			}
		}
		if(isAllREady)
		{
			gravityDirection = tempDirection;
			isChangingDirection = false;
			ReGemGridSlot[,] gridSlots = gemGrid.realGridSlots;
			int x_des = gridSlots.GetLength(0);
			int y_des = gridSlots.GetLength(1);
			for (int x = 0; x < x_des; x++)
			{
				for (int y = 0; y < y_des; y++)
				{
					ReGemGridSlot currentSlot = gridSlots[x, y];
					currentSlot.recheckFunction();
				}
			}
			stateMachine.invokeTransition(RG_ControllerTransitionType.WaitingFalling_To_Working);
		}
		syncUpdate_handleTimeFlow(deltaTime);
		syncUpdate_handleGemFunctions(deltaTime);
	}

	/// <summary>
	/// Supply runs ten times faster than the already scaled delta. For example, 0.016 s × fever
	/// factor 5 × 10 = 0.8 s of supplier time per frame. Slot enter and leave callbacks are turned
	/// off during fever.
	/// </summary>
	void SM_Fever_SyncUpdate(RG_ControllerState state, float deltaTime)
	{
		syncUpdate_handleTimeFlow(deltaTime);
		handleGemSupply(deltaTime * FEVER_SUPPLIER_TIME_FACTOR);
		syncUpdate_handleGemFunctions(deltaTime, false);
	}
	void SM_Fever_EnterState(RG_ControllerState state)
	{
		clearToFeverGems();
		gemSupplier.setAsFeverRandomGemGenerator();
	}
	/// <summary>
	/// Gems in the line are told first, with the flag set, because cancelGemLine empties the line.
	/// Then every pooled gem, including those same gems, gets the call without the flag.
	/// </summary>
	public void clearToFeverGems()
	{
		foreach (DorvimexTuple<ReGemContainer, ReGemGridSlot> item in connectionLine.list)
		{
			item.item1.onEnterFever(true);
		}
		cancelGemLine();
		foreach (ReGemContainer gem in gemPool.allComponent)
		{
			gem.onEnterFever(false);
		}
	}
	public void applyBuffToGems(GemBuffEffect buffeffect)
	{
		foreach (ReGemContainer gem in gemPool.allComponent)
		{
			gem.onBuffEffect(buffeffect);
		}
	}
	public void clearBuffTargetToDestroyGems(GemBuffEffect buffeffect)
	{
		foreach (ReGemContainer gem in gemPool.allComponent)
		{
			gem.onBuffRealEffect(buffeffect);
		}
	}
	/// <summary>
	/// Mirrors the enter step: gems switch back to normal handling, and the supplier returns to the
	/// normal random generator.
	/// </summary>
	void SM_Fever_ExitState(RG_ControllerState state)
	{
		clearToNormalGems();
		gemSupplier.setAsNormalRandomGemGenerator();
	}
	public void clearToNormalGems()
	{
		foreach (DorvimexTuple<ReGemContainer, ReGemGridSlot> item in connectionLine.list)
		{
			item.item1.onExitFever(true);
		}
		cancelGemLine();
		foreach (ReGemContainer gem in gemPool.allComponent)
		{
			gem.onExitFever(false);
		}
	}
	void syncUpdate_handleTimeFlow(float deltaTime)
	{
		currentTime += deltaTime;
	}
	void syncUpdate_handleGemFunctions(float deltaTime, bool enableGemEnterExit = true)
	{
		// Special-destroy gems only move on to Disappear while no line is being built, and only
		// after their timer passes GEM_DISAPPEAR_INSTANT_AFTER_TIME.
		if (connectionLine.list.Count == 0)
		{
			foreach (ReGemContainer gemFunc in gemPool.allComponent)
			{
				if (gemFunc.isSpecialDestroy && gemFunc.stateMachine.currentState == RG_GemState.Destroying && gemFunc.specialDestroyTime > GEM_DISAPPEAR_INSTANT_AFTER_TIME)
				{
						gemFunc.isSpecialDestroy = false;
						gemFunc.stateMachine.invokeTransition(RG_GemTransition.Detroying_To_Disappear);
				}
			}
		}
		if (timeEventHeap.Count > 0)
		{
			// Events fire in time order. An event is only removed after it has been invoked, and
			// the loop stops at the first event that is not yet due. The comparison is strict, so
			// an event scheduled at exactly currentTime waits for the next tick.
			while(timeEventHeap.Count > 0)
			{
				ParamEvent temp = timeEventHeap.GetMin();
				if(currentTime > temp.time)
				{
					temp.invoke();
					timeEventHeap.ExtractDominating();
				}
				else
				{
					break;
				}
			}
		}
		foreach (ReGemContainer gemFunc in gemPool.allComponent)
		{
			gemFunc.syncUpdate(deltaTime);
		}
		update_GemPosition(deltaTime, enableGemEnterExit);
	}
	void handleGemSupply(float deltaTime)
	{
		gemSupplier.syncUpdate(deltaTime);
	}
	/// <summary>
	/// Picks up to targetCount random free spawn or drop slots and shuffles them. The creator then
	/// pairs them by index with the gem functions.
	/// </summary>
	public List<DorvimexTuple<Vector3, ReGemGridSlot>> supplier_funcCheckCreateGem(int targetCount)
	{
		List<DorvimexTuple<Vector3, ReGemGridSlot>> targetTuples = gemGrid.getAvalibleSpawnAndDropSlot();
		targetTuples = Dorvimex.Core.Libraries.RandomGenerator.GetRandomNElementsFromList<DorvimexTuple<Vector3, ReGemGridSlot>>(targetTuples, targetCount);
		targetTuples.Shuffle();
		return targetTuples;
	}
	public void supplier_funcCreateGem(List<DorvimexTuple<Vector3, ReGemGridSlot>> positions, List<ReGemFuncBase> gemFuncs)
	{
		// Extra positions or extra functions are ignored. For example, 3 slots and 5 functions
		// create 3 gems.
		int makingCount = Mathf.Min(positions.Count, gemFuncs.Count);
		for (int i = 0; i < makingCount; i++)
		{
			var position = positions[i];
			var gemFunc = gemFuncs[i];
			ReGemContainer gem = getOneGem(position, gemFunc);
			gem.stateMachine.invokeTransition(RG_GemTransition.Disappear_To_Creating);
		}
	}

	/// <summary>
	/// Links gem and slot both ways through finalGemSlot and finalGem, which
	/// update_OneLineGem_Position relies on. It also applies the current time factor, the dead mask
	/// and the owner's bonus. A missing bonus entry means 1.
	/// </summary>
	public ReGemContainer getOneGem(DorvimexTuple<Vector3, ReGemGridSlot> position, ReGemFuncBase gemFunc)
	{
		ReGemContainer gem = gemPool.getOneComponent();
		gem.init(callback_ReGem_DestroyToDisappear);
		gem.gemFunction = gemFunc.clone(gem);
		gem.setPic();
		gem.transform.localPosition = position.item1;
		gem.finalGemSlot = position.item2;
		position.item2.finalGem = gem;
		gem.currentGemIndex = gemGrid.getIndexFromVector3(position.item1);
		gem.animator.SetFloat("timeFactor", currentTimeFactor);
		gem.setDeadMask(dieChars.Contains(gem.gemFunction.owningChar));
		gem.resetBuff();

		if (gemBonusByOwningChar.ContainsKey(gem.gemFunction.owningChar))
			gem.SetBonus(gemBonusByOwningChar[gem.gemFunction.owningChar]);
		else
			gem.SetBonus(1f);

		return gem;
	}

	/// <summary>
	/// Each branch builds one line of Normal and Spawner slots, ordered from the gravity side
	/// outward. For Down that means y rising from 0, and for Right it means x falling from size_x -
	/// 1. The first entry is the slot a gem settles into first. A zero or negative delta skips all
	/// movement.
	/// </summary>
	void update_GemPosition(float deltaTime, bool enableGemEnterExit = true){
		if (deltaTime <= 0)
			return;
		List<ReGemGridSlot> gemSlotList = new List<ReGemGridSlot>();
		if (gravityDirection == RG_GravityDirection.Down)
		{
			for (int i = 0; i < gemGrid.size_x; i++)
			{
				gemSlotList.Clear();
				for (int j = 0; j < gemGrid.size_y; j++)
				{
					if (gemGrid.realGridSlots[i, j].slotType == RG_GridSlotType.Normal || gemGrid.realGridSlots[i, j].slotType == RG_GridSlotType.Spawner)
					{
						gemSlotList.Add(gemGrid.realGridSlots[i, j]);
					}
				}
				update_OneLineGem_Position(gemSlotList, deltaTime, enableGemEnterExit);
			}
		}
		else if (gravityDirection == RG_GravityDirection.Up)
		{
			for (int i = 0; i < gemGrid.size_x; i++)
			{
				gemSlotList.Clear();
				for (int j = gemGrid.size_y - 1; j >= 0; j--)
				{
					if (gemGrid.realGridSlots[i, j].slotType == RG_GridSlotType.Normal || gemGrid.realGridSlots[i, j].slotType == RG_GridSlotType.Spawner)
					{
						gemSlotList.Add(gemGrid.realGridSlots[i, j]);
					}
				}
				update_OneLineGem_Position(gemSlotList, deltaTime, enableGemEnterExit);
			}
		}
		else if (gravityDirection == RG_GravityDirection.Left)
		{
			for (int j = 0; j < gemGrid.size_y; j++)
			{
				gemSlotList.Clear();
				for (int i = 0; i < gemGrid.size_x; i++)
				{
					if (gemGrid.realGridSlots[i, j].slotType == RG_GridSlotType.Normal || gemGrid.realGridSlots[i, j].slotType == RG_GridSlotType.Spawner)
					{
						gemSlotList.Add(gemGrid.realGridSlots[i, j]);
					}
				}
				update_OneLineGem_Position(gemSlotList, deltaTime, enableGemEnterExit);
			}
		}
		else if (gravityDirection == RG_GravityDirection.Right)
		{
			for (int j = 0; j < gemGrid.size_y; j++)
			{
				gemSlotList.Clear();
				for (int i = gemGrid.size_x - 1; i >= 0; i--)
				{
					if (gemGrid.realGridSlots[i, j].slotType == RG_GridSlotType.Normal || gemGrid.realGridSlots[i, j].slotType == RG_GridSlotType.Spawner)
					{
						gemSlotList.Add(gemGrid.realGridSlots[i, j]);
					}
				}
				update_OneLineGem_Position(gemSlotList, deltaTime, enableGemEnterExit);
			}
		}
	}

	/// <summary>
	/// Two cursors walk the line. next_iterator points at the slot the gem should end in, and it
	/// only moves past gems counted as targeting. next_falling_iterator points at the slot the gem
	/// is assigned to, and it only moves past gems counted as moving. With slots [s0, s1, s2] and
	/// gems in s0 and s2, the second gem targets s1 and is relinked there.
	/// </summary>
	void update_OneLineGem_Position(List<ReGemGridSlot> gemSlotList, float deltaTime, bool enableGemEnterExit = true)
	{
		int next_iterator = 0;
		int next_falling_iterator = 0;
		ReGemContainer previousFallingGem = null;
		for (int i = 0; i < gemSlotList.Count; i++)
		{
			if (gemSlotList[i].finalGem != null)
			{
				var gem = gemSlotList[i].finalGem;
				//이동 대상
				ReGemGridSlot frontSlot = gemSlotList[next_iterator];
				ReGemGridSlot bottomSlot = gemSlotList[next_falling_iterator];

				// Moves ownership to the lower slot at once, before the gem visually arrives. This
				// keeps any one slot from being claimed by two gems.
				if (bottomSlot != gem.finalGemSlot)
				{
					gem.finalGemSlot.finalGem = null;
					gem.finalGemSlot = bottomSlot;
					bottomSlot.finalGem = gem;
				}
				// Speed is counted in slot widths per second. It starts at GEM_MOVE_SPEED and then
				// grows by the acceleration each tick. For example, speed 1, delta 0.5 and width
				// 100 move the gem 50 units.
				if(gem.currentMovementSpeed == 0)
				{
					gem.currentMovementSpeed = this.GEM_MOVE_SPEED;
				}
				else
				{
					gem.currentMovementSpeed += deltaTime * this.GEM_MOVE_ACCELERATION;
				}
				Vector2 direction = gravityDirection.getDirectionParsing();
				Vector2 delta = direction * gem.currentMovementSpeed * deltaTime * gemGrid.GEM_SLOT_WIDTH;
				var newPositon = gem.transform.localPosition + (Vector3)delta;
				RG_GravityDirection frontDirection = (newPositon - frontSlot.transform.localPosition).getDirection();
				RG_GravityDirection bottomDirection = (newPositon - bottomSlot.transform.localPosition).getDirection();

				bool isMoveOver = false;
				if (!isMoveOver)
				{
					// When the step would reach or pass the target slot, the direction from the
					// slot to the new position is Middle or the gravity direction. The gem then
					// snaps to the slot and its speed resets. A falling gem turns Idle only if
					// onGemArrival allows it.
					if (frontDirection == RG_GravityDirection.Middle || frontDirection == gravityDirection)
					{
						gem.transform.localPosition = frontSlot.transform.localPosition;
						gem.currentMovementSpeed = 0;
						isMoveOver = true;
						if (gem.currentState == RG_GemState.Falling)
						{
							if (gem.onGemArrival(gemGrid))
							{
								toBattleBridge.handlePlaySound(RG_AudioClipType.AudioClipDrop, 1, 1);
								gem.stateMachine.invokeTransition(RG_GemTransition.Falling_To_Idle);
							}
						}
					}
				}
				if (!isMoveOver)
				{
					// The gem has passed the slot it is assigned to but not its target slot. It
					// snaps there and keeps falling with its speed reset.
					if (bottomDirection == RG_GravityDirection.Middle || bottomDirection == gravityDirection)
					{
						gem.transform.localPosition = bottomSlot.transform.localPosition;
						gem.currentMovementSpeed = 0;
						gem.stateMachine.invokeTransition(RG_GemTransition.Idle_To_Falling);
						isMoveOver = true;
					}
				}
				// This keeps a gem from overlapping the gem ahead of it in the same line. If the
				// gem would come within one slot width of that gem, it is placed exactly one width
				// behind it.
				if ( !isMoveOver && previousFallingGem != null)
				{
					Vector3 collisionCheckPosition = newPositon + ((Vector3)direction * gemGrid.GEM_SLOT_WIDTH);
					var collisionCheckDirection = (collisionCheckPosition - previousFallingGem.transform.localPosition).getDirection();
					if(collisionCheckDirection == RG_GravityDirection.Middle || collisionCheckDirection == gravityDirection)
					{
						gem.transform.localPosition = previousFallingGem.transform.localPosition + (-1 * gemGrid.GEM_SLOT_WIDTH * (Vector3)direction);
						gem.stateMachine.invokeTransition(RG_GemTransition.Idle_To_Falling);
						isMoveOver = true;
					}
				}

				if (!isMoveOver)
				{
					gem.transform.localPosition = newPositon;
					gem.stateMachine.invokeTransition(RG_GemTransition.Idle_To_Falling);
				}

				// The position is offset by half a unit before the lookup. When the slot changes,
				// the path from getSequence fires a leave and enter for each step in turn, so a
				// gem crossing two slots in one tick still visits the middle one.
				DorvimexTuple<int, int> index = gemGrid.getIndexFromVector3(gem.transform.localPosition + new Vector3(0.5f, 0.5f, 0f));
				if (!gem.currentGemIndex.Equals(index))
				{
					if (enableGemEnterExit)
					{
						var list = ReGemController.getSequence(gem.currentGemIndex, index);
						if (list.Count >= 2)
						{
							for (int j = 0; j < list.Count - 1; j++)
							{
								ReGemGridSlot pre = gemGrid.getGridSlotFromIndex(list[j]);
								if (pre != null)
								{
									pre.onGemLeave(gem);
								}
								ReGemGridSlot next = gemGrid.getGridSlotFromIndex(list[j + 1]);
								if (next != null)
								{
									next.onGemEnter(gem);
								}
							}
						}
					}
					gem.currentGemIndex = index;
				}


				if (gem.isCountAsTargeting())
				{
					next_iterator++;
				}
				if (gem.isCountAsMoving())
				{
					next_falling_iterator++;
				}

				previousFallingGem = gem;
			}
		}
	}

    /// <summary>
    /// Dragging only extends a line that already exists. Starting a line needs a pointer-down.
    /// </summary>
    public void ReGemGridSlot_OnPointerEnter(ReGemGridSlot slot){
		if(isPlayerInteractble)
		{
			if (stateMachine.currentState == RG_ControllerState.Working || stateMachine.currentState == RG_ControllerState.Fever)
			{
				if (currentTimeFactor > 0f)
				{
					if (connectionLine.list.Count > 0)
					{
						if (slot.isConnectAble(this.connectionLine))
						{
							selectOneSlotAndRelated(slot);
						}
					}
				}
			}
		}
	}
	public void ReGemGridSlot_OnPointerExit(ReGemGridSlot slot){
	}
	public void ReGemGridSlot_OnPointerDown(ReGemGridSlot slot){
		if(isPlayerInteractble)
		{
			if (stateMachine.currentState == RG_ControllerState.Working || stateMachine.currentState == RG_ControllerState.Fever)
			{
				if (currentTimeFactor > 0f){
					// A line still open from earlier is destroyed before a new one starts on this
					// press.
					if (connectionLine.list.Count > 0){
						destroyGemsInConnectLine();
					}
					if(isPlayerInteractble && slot.isConnectAble(this.connectionLine))
					{
						selectOneSlotAndRelated(slot);
					}
				}
			}
		}
	}
	public void ReGemGridSlot_OnPointerUp(ReGemGridSlot slot){
		if(isPlayerInteractble)
		{
			if (stateMachine.currentState == RG_ControllerState.Working || stateMachine.currentState == RG_ControllerState.Fever){
				if (connectionLine.list.Count > 0)
				{
					destroyGemsInConnectLine();
				}
			}
		}
	}
	/// <summary>
	/// In co-op the local player gives up control and masks the grid at once, then asks the master
	/// client to publish its view of the grid. The actual destruction runs on every client from the
	/// master's data in destroyGemsInConnectLine_HandleMasterInfo.
	/// </summary>
	public void destroyGemsInConnectLine()
	{
		if (!isInteractble)
			return;
		if (connectionLine.list.Count < MIN_DRAG_COUNT)
		{
			cancelGemLine();
		}
		if (!isCoopMode)
		{
			destroyGemsInConnectLine_RealFunction();
		}
		else
		{
			isPlayerInteractble = false;
			if (gridMask != null)
				gridMask.SetActive(true);

			int nextPlayerID = CoopPhotonManager.Instance.SetNextPlayer();

			GetComponent<PhotonView>().RPC("destroyGemsInConnectLine_Logic", PhotonTargets.MasterClient, nextPlayerID);
		}
	}


	[PunRPC]
	public void destroyGemsInConnectLine_Logic(int nextPlayerID)
	{
		// Snapshots every slot's gem type and owner, with an empty marker and owner 0 for empty
		// slots. The line is sent as slot coordinates, because gem objects cannot travel over the
		// network.
		var serialList = new List<DorvimexTuple<ReGemGridSlot, RG_GemFuncType, int>>();
		foreach (ReGemGridSlot slot in  gemGrid.realGridSlots)
		{
			DorvimexTuple<ReGemGridSlot, RG_GemFuncType, int> slotItem = new DorvimexTuple<ReGemGridSlot, RG_GemFuncType, int>();
			slotItem.item1 = slot;
			if (slot.finalGem != null)
			{
				slotItem.item2 = slot.finalGem.gemFunction.gemFuncType;
				slotItem.item3 = slot.finalGem.gemFunction.owningChar;
			}
			else
			{
				slotItem.item2 = RG_GemFuncType.None_ReGemFunc;
				slotItem.item3 = 0;
			}
			serialList.Add(slotItem);
		}
		string serialGemGrid = OperationBase.Serialize(serialList);

		var serialList2 = new List<DorvimexTuple<int, int>>();
		foreach (var item in connectionLine.list)
		{
			serialList2.Add(new DorvimexTuple<int, int>(item.item2.realIndex_x, item.item2.realIndex_y));
		}
		string serialConnectLine = OperationBase.Serialize(serialList2);

		// Buffered through the server, so every client, including the master and players who join
		// later, applies the same grid and line.
		GetComponent<PhotonView>().RPC("destroyGemsInConnectLine_HandleMasterInfo", PhotonTargets.AllBufferedViaServer, serialGemGrid, serialConnectLine, nextPlayerID);
	}

	[PunRPC]
	public void destroyGemsInConnectLine_HandleMasterInfo(string serialGemGrid, string serialConnectLine, int nextPlayerID)
	{
		var deserializedGemGrid = OperationBase.Deserialize<List<DorvimexTuple<ReGemGridSlot, RG_GemFuncType, int>>>(serialGemGrid);
		foreach (var item in deserializedGemGrid)
		{
			int x = item.item1.realIndex_x, y = item.item1.realIndex_y;
			var slot = gemGrid.getGridSlotFromIndex(new DorvimexTuple<int, int>(x, y));
			if (slot != null)
			{
				// Only live gems are overwritten with the master's type and owner. Slots that are
				// empty, or whose gem is disappearing or being destroyed, keep their local state.
				if (slot.finalGem != null && slot.finalGem.currentState != RG_GemState.Disappear
					&& slot.finalGem.currentState != RG_GemState.Destroying)
					{
					if (item.item2 == RG_GemFuncType.None_ReGemFunc)
						slot.forceSetSlotGem(null);
					else if (item.item2 == RG_GemFuncType.Normal_ReGemFunc)
						slot.forceSetSlotGem(new Normal_ReGemFunc(null, item.item3));
					else if (item.item2 == RG_GemFuncType.Ultimate_ReGemFunc)
						slot.forceSetSlotGem(new Ultimate_ReGemFunc(null, item.item3));
				}
			}
		}

		var deserializedConnectLine = OperationBase.Deserialize<List<DorvimexTuple<int, int>>>(serialConnectLine);
		// Rebuilds the local line from the master's coordinates. Coordinates whose slot is missing
		// or empty on this client are dropped.
		connectionLine.list = new List<DorvimexTuple<ReGemContainer, ReGemGridSlot>>();
		foreach (var item in deserializedConnectLine)
		{
			int x = item.item1, y = item.item2;
			var slot = gemGrid.getGridSlotFromIndex(new DorvimexTuple<int, int>(x, y));
			if (slot != null && slot.finalGem != null)
				connectionLine.list.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(slot.finalGem, slot));
		}

		destroyGemsInConnectLine_RealFunction();

		if (nextPlayerID == PhotonNetwork.player.ID)
		{
			RG_Ingame_GemToBattleBridge.instance.SetPlayerInteractble();
		}
	}

	public void destroyGemsInConnectLine_RealFunction()
	{
		bool isTimeStopping = false;
		if (!isTimeStopping)
		{
			if (connectionLine.list.Count > 0)
			{
				toBattleBridge.handlePlaySound(RG_AudioClipType.AudioClipRelease, 1f, 1f);
				// The first gem of the line decides timing. Sequence spreads removal over
				// GEM_DISAPPEAR_SEQUENCE_TIME, and InstantAll removes every gem at once.
				RG_GemDestroyRule destroyRule = connectionLine.list.First().item1.gemFunction.destroyRule;
				// The line is copied before being cleared, so the scheduled events and bridge
				// callbacks keep the gems while a new line can start right away.
				ReGemConnectLine tempLine = connectionLine.clone();
				toBattleBridge.handleGemLineDeleteStart(tempLine);
				comboTextController.EndCombo();

				connectionLine.list.Clear();
				ReGemLineController.Instance.clearAllLines();

				for (int i = 0; i < tempLine.list.Count; i++)
				{
					var item = tempLine.list[i];
					float delayTime = 0f;
					if (destroyRule == RG_GemDestroyRule.Sequence)
					{
						// Spreads destruction across the line. For example, 4 gems with 0.2 s give
						// delays of 0, 0.05, 0.1 and 0.15 s.
						delayTime = i * GEM_DISAPPEAR_SEQUENCE_TIME / tempLine.list.Count;
					}
					if (item.item1 != null)
					{
						ParamEvent newEvent = new ParamEvent(currentTime + delayTime, funcGem_SelectedToDestroy, new object[]{ item.item1, tempLine });
						timeEventHeap.Add(newEvent);
					}
				}
				// The closing event comes after every per-gem event. With the defaults Sequence
				// ends at 0.2 + 0.2 = 0.4 s and InstantAll at 0.3 s. Any other rule fires it with
				// no delay.
				float lastEventTime = 0;
				if (destroyRule == RG_GemDestroyRule.Sequence)
				{
					lastEventTime += GEM_DISAPPEAR_SEQUENCE_TIME + GEM_DISAPPEAR_SEQUENCE_AFTER_TIME;
				}
				else if (destroyRule == RG_GemDestroyRule.InstantAll)
				{
					lastEventTime += GEM_DISAPPEAR_INSTANT_AFTER_TIME;
				}
				ParamEvent lastEvent = new ParamEvent(currentTime + lastEventTime, funcGem_AllDestroyToDisappear, new object[] { tempLine });
				timeEventHeap.Add(lastEvent);


				//게임 보석함을 계산한 것과 실제 화면 표출 보석갯수와 다름이 있으면,
				//터진 보석은 4개인데, 화면에는 보석이 3개로 보이는 일이 발생 => 그래서 아래 변수로 저장하여 체크함
				Dictionary<ReGemContainer, bool> tempCheckin = new Dictionary<ReGemContainer, bool>();
				// Only settled gems with no pending transitions are candidates. Any candidate that
				// no slot claims as its finalGem gets destroyed below.
				foreach (ReGemContainer item in gemPool.allComponent)
				{
					if (item.currentState == RG_GemState.Idle || item.currentState == RG_GemState.Falling || item.currentState == RG_GemState.Selected)
					{
						if (item.stateMachine.transitionQueue.Count == 0)
							tempCheckin.Add(item, false);
					}
				}
				ReGemGridSlot[,] gridSlots = gemGrid.realGridSlots;
				int x_des = gridSlots.GetLength(0);
				int y_des = gridSlots.GetLength(1);
				for (int x = 0; x < x_des; x++)
				{
					for (int y = 0; y < y_des; y++)
					{
						ReGemGridSlot currentSlot = gridSlots[x, y];
						if (currentSlot.finalGem != null && tempCheckin.ContainsKey(currentSlot.finalGem))
						{
							tempCheckin[currentSlot.finalGem] = true;
						}
					}
				}

				foreach (var item in tempCheckin)
				{
					if (!item.Value)
					{
						item.Key.gemFunction.handleDestroyGem();
					}
				}
			}
		}
	}
	/// <summary>
	/// Turning off the cancel area comes first. In co-op the cancel is buffered to all clients so
	/// that every client's line is cleared too.
	/// </summary>
	public void cancelGemLine(){
		if (!isInteractble)
			return;
		ReGemCancelArea.Instance.SetAreaEnable(false);
		if (!isCoopMode)
		{
			PunCancelGemLine();
		}
		else
		{
			GetComponent<PhotonView>().RPC("PunCancelGemLine", PhotonTargets.AllBuffered);
		}
	}
	[PunRPC]
	public void PunCancelGemLine()
	{
		ReGemConnectLine tempLine = connectionLine.clone();
		if (connectionLine.list.Count > 0)
		{
			foreach (var item in connectionLine.list)
			{
				if (item.item1 != null)
				{
					// Pending transitions are dropped before the gem is returned to Idle, so
					// queued Selected or Falling steps cannot run after the cancel.
					item.item1.stateMachine.clearAllTrasition();
					if (item.item1.stateMachine.currentState == RG_GemState.Selected)
					{
						item.item1.stateMachine.invokeTransition(RG_GemTransition.Selected_To_Idle);
					}
					else if (item.item1.stateMachine.currentState == RG_GemState.Falling)
					{
						item.item1.stateMachine.invokeTransition(RG_GemTransition.Falling_To_Idle);
					}
				}
			}
		}
		connectionLine.list.Clear();
		comboTextController.Reset();
		ReGemLineController.Instance.clearAllLines();
		// Receives a copy made before the line was cleared, so the bridge still sees which gems
		// were cancelled.
		toBattleBridge.handleCancelGemLine(tempLine);
	}
	/// <summary>
	/// Fired from the time-event heap for each gem. The bridge is told about the destruction before
	/// the gem's function runs its own handling.
	/// </summary>
	void funcGem_SelectedToDestroy(object[] objs)
	{
		ReGemCancelArea.Instance.SetAreaEnable(false);
		ReGemContainer gem = (ReGemContainer)objs[0];
		ReGemConnectLine line = (ReGemConnectLine)objs[1];
		toBattleBridge.handelOneGemDestory(gem, line);
		gem.gemFunction.handleDestroyGem();
		toBattleBridge.handlePlaySound(RG_AudioClipType.AudioClipDestroy, 1, 1);
	}
	/// <summary>
	/// The closing event of a destroyed line. Every gem still present moves from Destroying to
	/// Disappear, and the pool callback then reclaims it.
	/// </summary>
	void funcGem_AllDestroyToDisappear(object[] objs)
	{
		ReGemConnectLine line = (ReGemConnectLine)objs[0];
		toBattleBridge.handleGemLineDeleteEnd(line);
		foreach (var item in line.list)
		{
			if (item.item1 != null)
			{
				item.item1.stateMachine.invokeTransition(RG_GemTransition.Detroying_To_Disappear);
			}
		}
	}
	/// <summary>
	/// Adds the combine values of every Combine gem in the line into the line's last gem, if that
	/// gem is a Combine gem. That gem is then redrawn and sent back through Idle to Falling instead
	/// of being destroyed. For example, values 1, 2 and 3 leave 6 on the last gem.
	/// </summary>
	void funcGem_CombineFinalGem(object[] objs)
	{
		ReGemContainer gem = (ReGemContainer)objs[0];
		ReGemConnectLine line = (ReGemConnectLine)objs[1];
		int lineCombineCount = 0;
		foreach (var item in line.list)
		{
			if (item.item1.gemFunction.gemFuncType == RG_GemFuncType.Combine_ReGemFunc)
				lineCombineCount += ((Combine_ReGemFunc)item.item1.gemFunction).combineValue;
		}
		if (line.list.Last().item1.gemFunction.gemFuncType == RG_GemFuncType.Combine_ReGemFunc)
		{
			((Combine_ReGemFunc)line.list.Last().item1.gemFunction).combineValue = lineCombineCount;
			line.list.Last().item1.setPic();
			line.list.Last().item1.stateMachine.invokeTransition(RG_GemTransition.Selected_To_Idle);
			line.list.Last().item1.stateMachine.invokeTransition(RG_GemTransition.Idle_To_Falling);
		}
	}
    /// <summary>
    /// Sends only grid coordinates, so in co-op each client finds the slot and gem on its own grid.
    /// </summary>
    public void selectOneSlotAndRelated(ReGemGridSlot slot){
		if (!isInteractble)
			return;

		ReGemCancelArea.Instance.SetAreaEnable(true);
		if (!isCoopMode)
		{
			PunSelectOneSlotAndRelated(slot.realIndex_x, slot.realIndex_y);
		}
		else
		{
			GetComponent<PhotonView>().RPC("PunSelectOneSlotAndRelated", PhotonTargets.AllBuffered, slot.realIndex_x, slot.realIndex_y);
		}
	}
	[PunRPC]
	void PunSelectOneSlotAndRelated(int x, int y)
	{
		ReGemGridSlot[,] gridSlots = gemGrid.realGridSlots;
		// Coordinates may arrive by RPC, so they are range-checked before the slot lookup.
		if (gridSlots == null || x < 0 || y < 0 || x >= gridSlots.GetLength(0) || y >= gridSlots.GetLength(1))
			return;
		ReGemGridSlot slot = gemGrid.getGridSlotFromIndex(x, y);
		if (slot == null || slot.finalGem == null)
			return;
		int prevLineSize = connectionLine.list.Count;

		// The gem decides which slots join the line given the current line. The result may be
		// empty, one slot, or several related slots.
		List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> addedLineList = slot.finalGem.getSlotsIfSelectThisGem(this.connectionLine, this.gemGrid);
		foreach (var item in addedLineList)
		{
			connectionLine.list.Add(item);
			item.item1.stateMachine.invokeTransition(RG_GemTransition.Idle_To_Selected);
		}
		// Every gem in the line, not just the new ones, gets the new line length as its combo
		// count.
		int combo = connectionLine.list.Count;
		foreach (var item in connectionLine.list)
		{
			if (item.item1 != null)
			{
				item.item1.setOtherSelect(combo);
			}
		}
		showComboText(connectionLine, combo);
		// A connector is drawn only when exactly one gem was added to a line that already had one.
		// Multi-gem additions get no connector here.
		if (addedLineList.Count == 1 && connectionLine.list.Count >= 2)
		{
			var item = connectionLine.list[connectionLine.list.Count - 1];
			var prevItem = connectionLine.list[connectionLine.list.Count - 2];
			ReGemLineController.Instance.createOneLine(item.item2, prevItem.item2);
		}
		// handleSelectNewGems fires only when this selection started a new line. handleSelectGems
		// fires on every change.
		if (prevLineSize == 0)
		{
			this.toBattleBridge.handleSelectNewGems(this.connectionLine);
		}
		this.toBattleBridge.handleSelectGems(this.connectionLine);
		// Pitch rises with line length. For example, 5 gems give 1 + 4 × 0.05 = 1.2.
		this.toBattleBridge.handlePlaySound(RG_AudioClipType.AudioClipPress, 1 + (connectionLine.list.Count - 1) * 0.05f, 1);
	}

	/// <summary>
	/// The gem multiplier is taken from the combo length, fever state and the owner's next combo
	/// count. The First rule shows the text at the first gem for that gem's owner. The Last rule
	/// uses the last gem's position and owner.
	/// </summary>
	void showComboText(ReGemConnectLine connectionLine, int combo)
	{
		if (connectionLine.list.Count == 0)
			return;
		var firstItem = connectionLine.list.First();
		bool isFever = stateMachine.currentState == RG_ControllerState.Fever;
		if (firstItem.item1 != null && firstItem.item1.gemFunction != null)
		{
			if (firstItem.item1.gemFunction.comboTextRule == RG_ComboTextRule.First)
			{
				comboTextController.SetCombo((int)IngameRatio.getGemRatio(combo, isFever, GemComboController.Instance.GetNowCombo(firstItem.item1.gemFunction.owningChar) + 1),
					combo, firstItem.item2.middlePosition, firstItem.item1.gemFunction.owningChar);
			}
			else if (firstItem.item1.gemFunction.comboTextRule == RG_ComboTextRule.Last)
			{
				comboTextController.SetCombo((int)IngameRatio.getGemRatio(combo, isFever, GemComboController.Instance.GetNowCombo(firstItem.item1.gemFunction.owningChar) + 1),
					combo, connectionLine.list.Last().item2.middlePosition, connectionLine.list.Last().item1.gemFunction.owningChar);
			}
		}
	}

	/// <summary>
	/// Unlinks the slot before the gem goes back to the pool, so a reused gem cannot leave a stale
	/// finalGem behind.
	/// </summary>
	public void callback_ReGem_DestroyToDisappear(ReGemContainer gem)
	{
		if (gem.finalGemSlot != null)
		{
			gem.finalGemSlot.finalGem = null;
			gem.finalGemSlot = null;
		}
		gemPool.destroyOneComponent(gem);
	}

	Dictionary<int, float> gemBonusByOwningChar = new Dictionary<int, float>();
	/// <summary>
	/// Replaces the bonus table that getOneGem reads for new gems, and updates gems already in the
	/// grid. An owner missing from the table gets a bonus of 1.
	/// </summary>
	public void UpdateGemBonus(Dictionary<int, float> newBonusDic)
	{
		gemBonusByOwningChar = newBonusDic;
		for (int i = 0; i < GEM_GRID_WIDTH; i++)
		{
			for (int j = 0; j < GEM_GRID_HEIGHT; j++)
			{
				ReGemGridSlot slot = gemGrid.realGridSlots[i, j];
				if (slot.finalGem != null)
				{
					if (newBonusDic.ContainsKey(slot.finalGem.gemFunction.owningChar))
						slot.finalGem.SetBonus(newBonusDic[slot.finalGem.gemFunction.owningChar]);
					else
						slot.finalGem.SetBonus(1f);
				}
			}
		}
	}

	/// <summary>
	/// Adding only changes the list. Callers refresh fog, gravity or colour through the refresh
	/// methods below.
	/// </summary>
	public void ApplyBuff(GemBuffEffect gemBuff)
	{
		if (!gemBuffEffectList.Contains(gemBuff))
			gemBuffEffectList.Add(gemBuff);
	}

	public void RemoveBuff(GemBuffEffect gemBuff)
	{
		if (gemBuffEffectList.Contains(gemBuff))
			gemBuffEffectList.Remove(gemBuff);
	}

	public void refreshFogs()
	{
		var gridSlots = gemGrid.realGridSlots;
		int x_des = gridSlots.GetLength(0);
		int y_des = gridSlots.GetLength(1);
		for (int x = 0; x < x_des; x++)
		{
			for (int y = 0; y < y_des; y++)
			{
				ReGemGridSlot currentSlot = gridSlots[x, y];
				bool isFogging = false;
				// The first buff that fogs a slot wins. Its first parameter names the mask image,
				// and without parameters the default image name is used.
				foreach (var buffEffect in gemBuffEffectList)
				{
					isFogging = buffEffect.getSlotFogging(currentSlot);
					if(isFogging)
					{
						if (buffEffect.buffParam.Count > 0)
							currentSlot.setMaskImage(ImageLoader.LoadSkillPicture(buffEffect.buffParam[0]));
						else
							currentSlot.setMaskImage(ImageLoader.LoadSkillPicture("cloud1"));
						break;
					}
				}
				
				currentSlot.setFog(isFogging);
			}
		}
	}

	public void refreshGravityDirection()
	{
		var direction = originalGravityDirection;
		// Later buffs override earlier ones, and NoData means a buff has no opinion. With no
		// opinion gravity falls back to the direction from init. The change goes through
		// changeSetting, so it is refused outside Working.
		foreach (var buffEffect in gemBuffEffectList)
		{
			var newDirection = buffEffect.getNewGravityDirection();
			if (newDirection != RG_GravityDirection.NoData)
				direction = newDirection;
		}
		if(direction != gravityDirection)
		{
			this.changeSetting(this.GEM_GRID_WIDTH, this.GEM_GRID_HEIGHT, direction);
		}
	}
	public void refreshGemColor()
	{
		foreach (ReGemContainer gem in gemPool.allComponent)
		{
			if (gem != null && gem.gemFunction != null)
			{
				gem.setPic();
			}
		}
	}
	public int getGemCharColor(int origin)
	{
		int res = origin;
		// Buffs apply in list order, each seeing the result of the one before. A return of -1
		// leaves the colour unchanged.
		foreach (GemBuffEffect buffEffect in gemBuffEffectList)
		{
			int temp = buffEffect.getGemColor(res);
			if (temp != -1)
				res = temp;
		}
		return res;
	}
	/// <summary>
	/// Lists every cell from p1 to p2 inclusive along a shared row or column. For example, (2,5) to
	/// (2,3) gives (2,5), (2,4), (2,3). Equal points or points on a diagonal give an empty list,
	/// and the caller then sends no enter or leave.
	/// </summary>
	public static List<DorvimexTuple<int, int>> getSequence(DorvimexTuple<int, int> p1, DorvimexTuple<int, int> p2){
		List<DorvimexTuple<int, int>> pair = new List<DorvimexTuple<int, int>>(); 
		if (p1.item1 == p2.item1){ // x가 같음
			if (p1.item2 > p2.item2){ // y1이 더 큼
				for (int i = p1.item2; i >= p2.item2; i--){
					pair.Add(new DorvimexTuple<int, int>(p1.item1, i));
				}
			}else if (p1.item2 < p2.item2){ // y2 더 큼
				for (int i = p1.item2; i <= p2.item2; i++){
					pair.Add(new DorvimexTuple<int, int>(p1.item1, i));
				}
			}
		}else if (p1.item2 == p2.item2){ // y가 같음
			if (p1.item1 > p2.item1){ // x1가 더 큼
				for (int i = p1.item1; i >= p2.item1; i--){
					pair.Add(new DorvimexTuple<int, int>(i, p1.item2));
				}
			}else if (p1.item1 < p2.item1){ // x2 더 큼
				for (int i = p1.item1; i <= p2.item1; i++){
					pair.Add(new DorvimexTuple<int, int>(i, p1.item2));
				}
			}
		}
		return pair;
	}
	public void RG_LOG(string log){
	}
}

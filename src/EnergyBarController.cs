/*
 * Tracks a fever charge as a whole-bar count plus a fractional value between 0 and 1. The charge
 * drains every frame and fills from combos, and it drives the bar visuals, the count text and the
 * ally energy recovery ratio. When the last bar fills, the fever button is enabled and both
 * filling and draining freeze. FeverStart and then OnFeverStartAnimationEnd enter fever, after
 * which the bar drains at fever rates until empty. OnChargeClear then signals the exit, and
 * ResetToNormal restores normal play. The static Instance points at the most recently awakened
 * component and is cleared on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class EnergyBarController : MonoBehaviour {
    private static EnergyBarController _instance;
    public static EnergyBarController Instance {
        get {
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
    }

    void OnDestroy() {
        _instance = null;
    }

    public List<BarControl> barControlList;
    public Text countText;

    /// <summary>
    /// nowValue is the fill of the current bar (0 to 1); nowCount is the number of full bars below
    /// it, kept between 0 and maxCount - 1.
    /// </summary>
    private float nowValue;
    private int nowCount;

    public int maxCount = 5;
    /// <summary>
    /// Both drain arrays are indexed by nowCount, so each needs at least maxCount entries.
    /// </summary>
    public float[] decreasePerSecByCount;
    public float[] feverDecreasePerSecByCount;
    public float increasePara = 1f;
    /// <summary>
    /// Indexed by combo, with larger combos using the last entry, so the array must not be empty.
    /// </summary>
    public float[] increaseListByCombo;

    public Button feverButton;
    public Image barImage;
    public Material barEffectMaterial;

    private bool isInit;

    // Use this for initialization
    void Start() {
        StartCoroutine(Init());
    }

    /// <summary>
    /// Resets all charge state and applies it to the bars and text; isInit is set last so Update
    /// stays idle until this has run.
    /// </summary>
    IEnumerator Init() {
        nowValue = 0;
        nowCount = 0;
        isReadyToFever = false;
        feverButton.interactable = false;

        isFever = false;
        barImage.material = barEffectMaterial;

        foreach (var barControl in barControlList) {
            barControl.SetBarValue(nowValue);
        }

        OnCountChange();

        CheckIsAbleToCharge(); // 確認是否在教學關
        // The lock objects are shown only when charging is disabled.
        foreach (var go in feverButtonLockList) {
            go.SetActive(!isAbleToCharge);
        }

        isInit = true;
        yield return null;
    }

    /// <summary>
    /// isAbleToCharge starts true and each early return leaves it unchanged. Co-op turns it off.
    /// When a fever-open stage is defined and differs from the stage being fought, charging depends
    /// on whether the player has cleared that stage.
    /// </summary>
    private void CheckIsAbleToCharge() {

        // for 循環教學
        if (BattleContorller.Instance.comeFromScene == SceneName.Temp_FakeData.ToString()) {
            return;
        }

        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight) { // 不給雙人充能條
            isAbleToCharge = false;
            return;
        }

        if (GameDefinitions.Instance.FEVER_TIME_OPEN_STAGE != null) {
            string tmpOpenFeverTimeStageStr = GameDefinitions.Instance.FEVER_TIME_OPEN_STAGE;
            if (BattleContorller.Instance != null && BattleContorller.Instance.normalFightData != null && BattleContorller.Instance.normalFightData.id == tmpOpenFeverTimeStageStr) {
                return;
            }

            if (DataManager.Instance != null && DataManager.Instance.GetPlayerData != null) {
                CampaignStageExcelEntity checkStageEntity = CampaignStageExcelManager.Instance.GetDataByID(tmpOpenFeverTimeStageStr);
                StageProgressState state = DataManager.Instance.GetPlayerData.checkStageProgress(checkStageEntity);

                isAbleToCharge = (state == StageProgressState.cleared);
            }
        }
    }

    // Update is called once per frame
    void Update() {
        if (!isInit) {
            return;
        }
        // Draining only happens above zero, and a decreasePara of 0 freezes it.
        if (nowValue > 0) {
            if (!isFever) {
                nowValue -= Time.deltaTime * decreasePerSecByCount [nowCount] * decreasePara;
            } else {
                nowValue -= Time.deltaTime * feverDecreasePerSecByCount [nowCount] * decreasePara;
            }

            // Underflow borrows a bar: with count 2 and value 0.05, a drain of 0.1 gives -0.05,
            // which becomes count 1 and value 0.95.
            if (nowValue < 0) {
                if (nowCount > 0) {
                    nowCount--;
                    nowValue += 1;
                    OnCountChange();
                } else {
                    // At zero bars the value clamps to 0 and OnChargeClear runs; that call only
                    // acts during fever.
                    nowValue = 0;
                    OnChargeClear();
                }
            }

            foreach (var barControl in barControlList) {
                barControl.SetBarValue(nowValue);
            }
        }
    }

    /// <summary>
    /// decreasePara scales drain and is zeroed at full charge and during the fever start animation.
    /// isIncreasable blocks all filling until ResetToNormal.
    /// </summary>
    float decreasePara = 1f;
    bool isIncreasable = true;
    bool isDecreasable = true;

    /// <summary>
    /// Scales only the current bar's fill; full bars are kept.
    /// </summary>
    public void MultiplyNowEnergy(float multiRate = 0.5f) {
        if (isAbleToCharge && isIncreasable) {
            nowValue *= multiRate;
        }
    }

    public void AddEnergyByCombo(int combo) {
        if (isAbleToCharge && isIncreasable) {
            // With a three-entry list, combo 7 uses index 2.
            if (combo < increaseListByCombo.Length) {
                nowValue += increaseListByCombo [combo] * increasePara;
            } else {
                nowValue += increaseListByCombo [increaseListByCombo.Length - 1] * increasePara;
            }
            // At most one bar carries per call, so with value 0.8 a gain of 0.5 gives 0.3 and one
            // more bar. On the top bar the value clamps to 1 and the charge is full.
            if (nowValue >= 1) {
                if (nowCount + 1 < maxCount) {
                    nowValue--;
                    nowCount++;
                    OnCountChange();
                } else {
                    nowValue = 1;
                    OnChargeMax();
                }
            }
        }
    }

    /// <summary>
    /// Jumps straight to the full state, skipping OnCountChange.
    /// </summary>
    public void DirectChargeMax() {
        if (isAbleToCharge && isIncreasable) {
            nowCount = maxCount - 1;
            nowValue = 1;
            OnChargeMax();
        }
    }

    /// <summary>
    /// Sets the recovery ratio to 1 + 0.5 × count, so count 4 gives 3; during fever this is
    /// skipped, leaving fever's own ratio in place.
    /// </summary>
    void OnCountChange() {
        if (!isFever) {
            BattleContorller.Instance.SetAllyEnergyRecoveryRatio(0.5f * (float)nowCount + 1f);
        }
        if (countText != null) {
            countText.text = nowCount.ToString();
        }
    }

    bool isReadyToFever;

    /// <summary>
    /// Once the game has ended, a full charge no longer arms fever.
    /// </summary>
    void OnChargeMax() {
        if (BattleContorller.Instance.IsEndGame) {
            return;
        }

        isReadyToFever = true;
        feverButton.interactable = true;
        decreasePara = 0;
        isIncreasable = false;

        if (IngameUIController.Instance != null) {
            IngameUIController.Instance.ReadyToFever();	//小怪的減速
        }
    }

    private bool isAbleToCharge = true;
    public List<GameObject> feverButtonLockList = new List<GameObject>();  

    /// <summary>
    /// First stage of fever: it consumes the ready flag, pauses ally recovery and keeps drain
    /// frozen. isFever stays false until RealFeverStart runs after the animation.
    /// </summary>
    public void FeverStart() {
        if (isReadyToFever) {
            if (BattleContorller.Instance.EndState == BattleContorller.EndGameState.NONE) {
                NewBattleTutorialController.Instance.OnFeverStart();
                isReadyToFever = false;
                feverButton.interactable = false;

                FriendUltimateController.Instance.isAbleToCast = false;

                BattleContorller.Instance.SetAllyEnergyRecoveryRatio(0f);
                decreasePara = 0f;

                BattleContorller.Instance.StartFever();

                if (IngameUIController.Instance != null) {
                    IngameUIController.Instance.StartFeverCountDown();	//小怪的減速
                }

                if (GemController.Instance != null) {
                }

                /*** 2016/06/02 REQ4.0 進入Fever模式 ***/
                RG_Ingame_BattleToGemBridge.Instance.prepareFeverMode();

                // chain
                if (ChainTextController.Instance != null) {
                    ChainTextController.Instance.SetChain(0);
                }
            }
        }
    }

    // called after animation ends
    public void OnFeverStartAnimationEnd() {
        RealFeverStart();
    }

    /// <summary>
    /// Drain resumes at the fever rates, because isFever is set at the end and Update then reads
    /// feverDecreasePerSecByCount. If the game has ended meanwhile, the fever UI is only hidden.
    /// </summary>
    void RealFeverStart() {
        if (BattleContorller.Instance.EndState == BattleContorller.EndGameState.NONE) {
            BattleContorller.Instance.SetAllyEnergyRecoveryRatio(100f);
            BattleContorller.Instance.RealStartFever();
            FeverUIController.Instance.Show();
            decreasePara = 1f;

            barImage.material = null;

            if (IngameUIController.Instance != null) {
                IngameUIController.Instance.RealFeverStart();
            }

            if (GemController.Instance != null) {
            }

            ReGem_AIController.Instance.SwitchToMode(ReGem_AIController.AIState.NoAI);
            /*** 2016/06/02 REQ4.0 進入Fever模式 ***/
            RG_Ingame_BattleToGemBridge.Instance.enterFeverMode();

            if (AudioManager.Instance != null) {
                AudioManager.Instance.SetBGMPlaybackSpeed(1.5f);
            }
            isFever = true;
        } else {
            FeverUIController.Instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// At the end of fever, drain and recovery stop, but isFever stays true until ResetToNormal
    /// clears it.
    /// </summary>
    void OnChargeClear() {
        if (isFever) {
            decreasePara = 0f;
            BattleContorller.Instance.SetAllyEnergyRecoveryRatio(0f);
            if (GemController.Instance != null) {
            }

            /*** 2016/06/02 REQ4.0 通知退出Fever ***/
            RG_Ingame_BattleToGemBridge.Instance.prepareCloseFeverMode();
            FeverUIController.Instance.Hide();
        }
    }

    public bool isFever;

    /// <summary>
    /// Restores normal ratio, audio, material and flags; the count is already 0 because fever
    /// drained it.
    /// </summary>
    public void ResetToNormal() {
        barImage.material = barEffectMaterial;
        BattleContorller.Instance.SetAllyEnergyRecoveryRatio(1f);
        BattleContorller.Instance.EndFever();

        if (AudioManager.Instance != null) {
            AudioManager.Instance.SetBGMPlaybackSpeed(1f);
        }

        if (IngameUIController.Instance != null) {
            IngameUIController.Instance.EndFever();    //小怪恢復
        }

        if (GemController.Instance != null) {
        }

        /*** 2016/06/02 REQ4.0 退出Fever模式 ***/
        RG_Ingame_BattleToGemBridge.Instance.exitFeverMode();

        FriendUltimateController.Instance.isAbleToCast = true;
        decreasePara = 1f;
        isIncreasable = true;
        isFever = false;
    }
}

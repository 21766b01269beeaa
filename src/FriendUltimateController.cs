/*
 * Charges a friend-ultimate gauge over time and lets the player cast the friend unit's ultimate at
 * the level the charge has reached. dataList holds the levels as requirePower thresholds. The
 * currentPower setter clamps the charge, works out the level, recolours the back and front images
 * when the level changes, and sets the front fill to the progress toward the next threshold. init
 * must run first to bind the unit and set isInit; after that, Update adds charge each frame and
 * onClickCastSkill spends it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class FriendUltimateController : MonoBehaviour {

    public List<FriendUltimateData> dataList = new List<FriendUltimateData>();
    public Image imgBack;
    public Image imgFront;
    public Image imgPlayIcon;
    public Text txtPower;
    public bool isAbleToCast = true;
    public float POWER_PER_SECOND = 10;

    private static FriendUltimateController _instance;

    public static FriendUltimateController Instance { get { return _instance; } }
    public float currentPower {
        get { return _currentPower; }
        set {
            int prev = getCurrentLevel();

            // Power is held between 0 and the last entry's requirePower.
            _currentPower = Mathf.Clamp(value, 0f, dataList.Last().requirePower);

            int current = getCurrentLevel();

            // Both entries are read after the clamp: prevData is the level now reached, and
            // currentData is the entry above it, capped at the last index.
            FriendUltimateData prevData = dataList[getCurrentLevel()];
            FriendUltimateData currentData = dataList[Mathf.Clamp(current + 1, 0, dataList.Count-1)];

            if (prev != current)
            {
                imgBack.color = prevData.btnColor;
                imgFront.color = currentData.btnColor;

                if (prevData.triggerCombo > 0)
                {
                    float gemRatio = IngameRatio.getUltimateGemRatio(prevData.triggerCombo,1);
                    txtPower.text = gemRatio.ToString("0")+"%";
                }
                else {
                    txtPower.text = string.Empty;
                }
            }

            // At the top level both requirePower values are equal, so the gauge is shown full.
            float span = currentData.requirePower - prevData.requirePower;
            // With thresholds 0, 100 and 200 and a power of 150, level 1 is reached, the span is
            // 100 and the fill is (150-100)/100 = 0.5.
            float ratio = span != 0f ? (_currentPower - prevData.requirePower) / span : 1f;
            imgFront.fillAmount = Mathf.Clamp01(ratio);
        }
    }

    private bool isInit;
    private float _currentPower;
    private BattleUnitController targetUnit;

    void Awake() {
        _instance = this;
    }

    public void init(BattleUnitController unit)
    {
        // At least two entries are required because the initial colours read indices 0 and 1.
        if (dataList.Count < 2)
        {
            this.gameObject.SetActive(false);
            return;
        }

        if (unit == null)
        {
            this.gameObject.SetActive(false);
            return;
        }
        this.gameObject.SetActive(true);

        this.targetUnit = unit;

        imgBack.color = dataList[0].btnColor;
        imgFront.color = dataList[1].btnColor;

        txtPower.text = string.Empty;
        this.currentPower = 0;

        string spCode = "shero" + targetUnit.Unit.Data.m_id;
        Sprite spr = ImageLoader.LoadPlayerIcon(spCode);
        imgPlayIcon.sprite = spr;
        imgPlayIcon.color = Color.white;

        isInit = true;
    }

    void Update() {
        if (isInit)
        {
            if (targetUnit == null)
            {
                isInit = false;
                return;
            }

            if (targetUnit.IsDead)
            {
                imgPlayIcon.color = Color.grey;
                return;
            }

            // At the default 10 per second the charge grows by 100 in ten seconds; a dead unit
            // greys the icon and stops charging.
            this.currentPower += Time.deltaTime*this.POWER_PER_SECOND;
        }
    }

    private int getCurrentLevel()
    {
        // Levels are matched as half-open ranges from the requirePower of entry i up to, but not
        // including, that of entry i+1. A value at or past the last threshold, or below the first,
        // falls through to the last index.
        for (int i = 0; i < dataList.Count-1; i++)
        {
            if (currentPower >= dataList[i].requirePower && currentPower < dataList[i+1].requirePower)
            {
                return i;
            }
        }

        return dataList.Count - 1;
    }

    public void onClickCastSkill()
    {
        if (isInit && isAbleToCast)
        {
            FriendUltimateData data = dataList[getCurrentLevel()];

            if (data.isAllowToCast)
            {
                targetUnit.PublicCastSkillByType(OSkillTriggerType.Ultimate, data.triggerCombo, false, 1, 0);
                // The cost is subtracted through the setter, so 150 power at a level costing 100
                // leaves 50, and a result below zero is clamped to 0.
                currentPower -= data.requirePower;
            }
        }
    }
}

[Serializable]
public class FriendUltimateData {
    public float requirePower;
    public int triggerCombo;
    public bool isAllowToCast;
    public Color btnColor = Color.white;
}

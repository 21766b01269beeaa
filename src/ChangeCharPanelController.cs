/*
 * Runs the hero swap panel. Init fills the bench and active slots from BattleContorller, and
 * OnCharClick keeps at most one selection per side. The confirm button works only when both sides
 * have a selection. Confirming swaps the pair and, if changeCd is positive, locks the show button
 * while Update counts the cooldown down on a fill mask.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChangeCharPanelController : MonoBehaviour
{

    private static ChangeCharPanelController m_instance;
    public static ChangeCharPanelController Instance { get { return m_instance; } }

    public GameObject panel;

    public Button confirmButton;

    public List<CharInfoController> charInfoList;
    public List<CharInfoController> benchCharInfoList;
    /// <summary>
    /// -1 means no slot is selected on that side.
    /// </summary>
    private int selectedBenchCharIndex = -1;
    private int selectedCharIndex = -1;

    public Button showPanelButton;
    public Image showPanelButtonCdMask;
    private float nowCd;
    public float changeCd=5;

    private void Awake()
    {
        m_instance = this;
    }

    private void Update()
    {
        if (nowCd > 0)
        {
            nowCd -= Time.deltaTime;
            // The mask empties in step with the cooldown, for example full at 5 of 5 seconds and
            // half at 2.5.
            showPanelButtonCdMask.fillAmount = nowCd / changeCd;
            if (nowCd < 0)
            {
                nowCd = 0;
                showPanelButton.interactable = true;
            }
        }
    }

    public void Show(bool isShow)
    {
        BattleContorller.Instance.pause(false);
        Init();
        panel.SetActive(isShow);
    }

    public void Init()
    {
        selectedBenchCharIndex = -1;
        selectedCharIndex = -1;
        confirmButton.interactable = false;
        // Slot i shows unit i, so each info list must not be longer than its unit list in
        // BattleContorller.
        for (int i = 0; i < benchCharInfoList.Count; i++)
        {
            var charInfo = benchCharInfoList[i];
            var battleUnit = BattleContorller.Instance.BenchCharaList[i];
            charInfo.RenewData(battleUnit, true);

        }
        for (int i = 0; i < charInfoList.Count; i++)
        {
            var charInfo = charInfoList[i];
            var battleUnit = BattleContorller.Instance.CharaList[i];
            charInfo.RenewData(battleUnit, false);
        }
    }

    public void OnCharClick(CharInfoController charInfo)
    {
        // Dead units cannot be picked.
        if (!charInfo.Unit.IsDead)
        {
            if (charInfo.IsBench)
            {
                // The previous pick is set back to Idle first. Clicking the same slot then clears
                // the selection instead of picking it again.
                if (selectedBenchCharIndex != -1)
                {
                    benchCharInfoList[selectedBenchCharIndex].nowState = CharInfoController.State.Idle;
                }
                if (selectedBenchCharIndex != benchCharInfoList.IndexOf(charInfo))
                {
                    selectedBenchCharIndex = benchCharInfoList.IndexOf(charInfo);
                    charInfo.nowState = CharInfoController.State.Select;
                }
                else
                {
                    selectedBenchCharIndex = -1;
                }
            }
            else
            {
                if (selectedCharIndex != -1)
                {
                    charInfoList[selectedCharIndex].nowState = CharInfoController.State.Idle;
                }
                if (selectedCharIndex != charInfoList.IndexOf(charInfo))
                {
                    selectedCharIndex = charInfoList.IndexOf(charInfo);
                    charInfo.nowState = CharInfoController.State.Select;
                }
                else
                {
                    selectedCharIndex = -1;
                }
            }
            confirmButton.interactable = !(selectedBenchCharIndex == -1 || selectedCharIndex == -1);
        }

    }

    public void OnConfirmButtonClick()
    {
        if (selectedBenchCharIndex != -1 && selectedCharIndex != -1)
        {
            BattleContorller.Instance.SwitchHeroFromBench(selectedCharIndex, selectedBenchCharIndex);
            if (changeCd > 0)
            {
                showPanelButton.interactable = false;
                nowCd = changeCd;
            }
        }
        // Closing the panel also runs Init, so selections never carry over to the next opening.
        Show(false);
    }
}

/*
 * Fills the new-best-arena-rank popup from the old best rank in the player data and the new one in
 * the fight response. It also shows the diamond bonus for each rank segment crossed.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_NewHighPopUp : MonoBehaviour
{
    public Text oldRank, currentRank, forwardRank, rewardAmount;

    public void init(PlayerData pd, ArenaFinishFightResponse response)
    {
        oldRank.text = pd.playerDBEntity.arenaBestRank.ToString();
        currentRank.text = response.yourNewData.arenaBestRank.ToString();
        forwardRank.text = (pd.playerDBEntity.arenaBestRank - response.yourNewData.arenaBestRank).ToString();

        // Ranks are grouped into segments of K ranks. For example, old 250 and new 90 with K = 100
        // give segments 2 and 0, so the reward is 2 × the bonus. With no segment crossed,
        // rewardAmount keeps its previous text.
        int rankSeg = pd.playerDBEntity.arenaBestRank / GameDefinitions.Instance.ARENA_ADVANCE_BONUS_PER_K_RANKS;
        int enemyrankSeg = response.yourNewData.arenaBestRank / GameDefinitions.Instance.ARENA_ADVANCE_BONUS_PER_K_RANKS;
        int rewardSeg = rankSeg - enemyrankSeg;

        if (rewardSeg > 0)
        {
            rewardAmount.text = (rewardSeg * GameDefinitions.Instance.ARENA_ADVANCE_BONUS_DIAMONDS).ToString();
        }
    }

    #region UI_INTERACTION
    public void onClickClose()
    {
        this.gameObject.SetActive(false);
    }
    #endregion
}

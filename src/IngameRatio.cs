/*
 * Reads battle multipliers from GameDefinitions tables by index and clamps indices that fall
 * outside them. Gem damage and ultimate energy both multiply by the gem-combo ratio. Past the end
 * of the gem table, both grow linearly from the last entry instead of capping.
 */
using System;
using Dorvimex.Game.Utilities;
using UnityEngine;

public static class IngameRatio {
    public static float getGemRatio(int gemConnection, bool isFever = false, int combo = 1) {
        // Negative connections use the first entry.
        if (gemConnection < 0) {
            return GameDefinitions.Instance.INGAME_GEM_RATIO[0] * (isFever ? GameDefinitions.Instance.INGAME_NERF_GEM_RATIO_IN_FEVER : 1f) * GetGemComboAtkRatio(combo);
        } else if (gemConnection >= GameDefinitions.Instance.INGAME_GEM_RATIO.Count) {
            // Beyond the table, the last entry is scaled by gemConnection / Count. With 6 entries
            // and 9 gems this is last × 9/6 = 1.5 × last, times the fever and combo factors.
            return GameDefinitions.Instance.INGAME_GEM_RATIO[GameDefinitions.Instance.INGAME_GEM_RATIO.Count - 1] * (isFever ? GameDefinitions.Instance.INGAME_NERF_GEM_RATIO_IN_FEVER : 1f) * gemConnection / GameDefinitions.Instance.INGAME_GEM_RATIO.Count * GetGemComboAtkRatio(combo);
        }
        return GameDefinitions.Instance.INGAME_GEM_RATIO[gemConnection] * (isFever ? GameDefinitions.Instance.INGAME_NERF_GEM_RATIO_IN_FEVER : 1f) * GetGemComboAtkRatio(combo);
    }

    public static float getUltimateGemRatio(int gemConnection, int combo = 1) {
        if (gemConnection < 0) {
            return GameDefinitions.Instance.INGAME_ULTIMATE_ENERGY_FROM_GEM[0] * GetGemComboAtkRatio(combo);
        } else if (gemConnection >= GameDefinitions.Instance.INGAME_GEM_RATIO.Count) {
            return GameDefinitions.Instance.INGAME_ULTIMATE_ENERGY_FROM_GEM[GameDefinitions.Instance.INGAME_GEM_RATIO.Count - 1] * gemConnection / GameDefinitions.Instance.INGAME_GEM_RATIO.Count * GetGemComboAtkRatio(combo);
        }
        return GameDefinitions.Instance.INGAME_ULTIMATE_ENERGY_FROM_GEM[gemConnection] * GetGemComboAtkRatio(combo);
    }

    public static float getFloatingRatio() {
        return GameDefinitions.Instance.INGAME_FLOATING_RATIO.GetRandom();
    }

    /// <summary>
    /// A chain of 0 or below returns 0 seconds, so table entry 0 is never read. Larger chains clamp
    /// to the last entry.
    /// </summary>
    public static float GetChainTime(int chain) {
        if (chain <= 0) {
            return 0;
        }
        if (chain < GameDefinitions.Instance.CHAIN_TIME_LIST.Count) {
            return GameDefinitions.Instance.CHAIN_TIME_LIST[chain];
        }

        return GameDefinitions.Instance.CHAIN_TIME_LIST[GameDefinitions.Instance.CHAIN_TIME_LIST.Count - 1];
    }

    /// <summary>
    /// Unlike GetChainTime, chain 0 reads entry 0; only negative chains give 0.
    /// </summary>
    public static float GetChainAtkRatio(int chain) {
        if (chain < 0) {
            return 0;
        }

        if (chain < GameDefinitions.Instance.CHAIN_ATK_RATIO_LIST.Count) {
            return GameDefinitions.Instance.CHAIN_ATK_RATIO_LIST[chain];
        }

        return GameDefinitions.Instance.CHAIN_ATK_RATIO_LIST[GameDefinitions.Instance.CHAIN_ATK_RATIO_LIST.Count - 1];
    }

    /// <summary>
    /// A negative combo gives 0, which zeroes every gem ratio that multiplies by it. The default
    /// combo of 1 reads entry 1, not entry 0.
    /// </summary>
    public static float GetGemComboAtkRatio(int combo) {
        if (combo < 0) {
            return 0;
        }

        if (combo < GameDefinitions.Instance.GEMCOMBO_ATK_RATIO_LIST.Count) {
            return GameDefinitions.Instance.GEMCOMBO_ATK_RATIO_LIST[combo];
        }

        return GameDefinitions.Instance.GEMCOMBO_ATK_RATIO_LIST[GameDefinitions.Instance.GEMCOMBO_ATK_RATIO_LIST.Count - 1];
    }
}

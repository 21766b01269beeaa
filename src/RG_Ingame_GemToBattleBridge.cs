/*
 * Turns gem board events into battle casts and sounds. The board calls handleGemLineDeleteStart as
 * a line starts to go; it branches on the function type of the line's first gem and finds casters
 * by index in BattleContorller's CharaList. Each cast first raises that character's gem combo
 * through getCombo. After a gem-connection cast, checkUltimateGem scans both the board's gem pool
 * and the supplier's preset list before queuing an ultimate gem. Sound clips are loaded once in
 * the constructor and played on throwaway objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Utilities;

/// <summary>
/// The gem board's callbacks in a battle. A destroyed line of normal gems makes each character
/// that owns gems in it cast its gem-connection skill with the line's length; when that fills the
/// character's ultimate energy an ultimate gem of it is queued. A line started by an ultimate gem
/// casts that character's ultimate. During fever the lines are gathered per character and cast
/// when fever ends (RG_Ingame_BridgeMaster). Created by RG_Ingame_BridgeMaster.init.
/// </summary>
public class RG_Ingame_GemToBattleBridge : IRG_GemToBattleBridge
{
    public static RG_Ingame_GemToBattleBridge instance;

    /// <summary>
    /// A clip type missing here, or whose asset failed to load, makes handlePlaySound play nothing.
    /// </summary>
    private Dictionary<RG_AudioClipType, AudioClip> audioClips = new Dictionary<RG_AudioClipType, AudioClip>();

    public RG_Ingame_GemToBattleBridge()
    {
        audioClips.Add(RG_AudioClipType.AudioClipPress, DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameCubePress", "Assets/Media/Ingame/Sound/{0}.wav", "Ingame_Sound.unity3d"));
        audioClips.Add(RG_AudioClipType.AudioClipRelease, DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameReleaseV5", "Assets/Media/Ingame/Sound/{0}.wav", "Ingame_Sound.unity3d"));
        audioClips.Add(RG_AudioClipType.AudioClipDestroy, DorvimexAssetBundleReader.LoadAsset<AudioClip>("IngameCubeDestroy", "Assets/Media/Ingame/Sound/{0}.wav", "Ingame_Sound.unity3d"));
    }

    public void handelOneGemDestory(ReGemContainer gem, ReGemConnectLine connectLine)
    {
    }

    public void handleGemLineDeleteStart(ReGemConnectLine connectLine)
    {
        // An empty line has no first gem to branch on, and without a battle controller there are
        // no characters to cast.
        if (connectLine.isEmpty() || BattleContorller.Instance == null)
        {
            return;
        }

        List<BattleUnitController> charaList = BattleContorller.Instance.CharaList;
        // The first gem decides the kind of the whole line; gemCount is the full length of the
        // line.
        ReGemFuncBase firstFunc = connectLine.list[0].item1.gemFunction;
        int gemCount = connectLine.list.Count;

        if (firstFunc.gemFuncType == RG_GemFuncType.Fever_ReGemFunc)
        {
            if (firstFunc.owningChar >= 0 && firstFunc.owningChar < charaList.Count)
            {
                // The owner's fever combo grows by the line's length, e.g. by 5 for a five-gem
                // line.
                RG_Ingame_BridgeMaster.instance.addFeverCombo(firstFunc.owningChar, gemCount);
            }
        }
        else if (firstFunc.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc)
        {
            int charIndex = firstFunc.owningChar;
            if (charIndex >= 0 && charIndex < charaList.Count && charaList[charIndex] != null && !charaList[charIndex].IsDead)
            {
                // The ultimate is cast with the line's length as its count; getCombo raises the
                // combo before the cast reads it.
                charaList[charIndex].PublicCastSkillByType(OSkillTriggerType.Ultimate, gemCount, false, 1, getCombo(charIndex));
                if (BattleContorller.Instance.onUltimateCast != null)
                {
                    BattleContorller.Instance.onUltimateCast.Invoke();
                }
            }
        }
        else if (gemCount >= GameDefinitions.Instance.MIN_REAL_CAST_GEM_CONNECTION_NUM)
        {
            // Each character owning gems in the line casts once with the whole line's length.
            HashSet<int> owners = new HashSet<int>();
            // Null gems or functions and unowned gems (owningChar below 0) add no caster, and the
            // set drops duplicates: a 6-gem line owned by 0,0,1,1,1,2 casts three times, each with
            // 6.
            foreach (var item in connectLine.list)
            {
                if (item.item1 != null && item.item1.gemFunction != null && item.item1.gemFunction.owningChar >= 0)
                {
                    owners.Add(item.item1.gemFunction.owningChar);
                }
            }

            foreach (int charIndex in owners)
            {
                // Dead or missing characters are skipped, so they get no ultimate gem from this
                // line either.
                if (charIndex < charaList.Count && charaList[charIndex] != null && !charaList[charIndex].IsDead)
                {
                    charaList[charIndex].PublicCastSkillByType(OSkillTriggerType.GemConnection, gemCount, false, 1, getCombo(charIndex));
                    checkUltimateGem(charIndex, charaList[charIndex]);
                }
            }
        }
    }

    public void handleGemLineDeleteEnd(ReGemConnectLine connectLine)
    {
    }

    public void handleSelectNewGems(ReGemConnectLine connectLine)
    {
    }

    public void handleSelectGems(ReGemConnectLine connectLine)
    {
    }

    public void handleCancelGemLine(ReGemConnectLine connectLine)
    {
    }

    public void handlePlaySound(RG_AudioClipType clipType, float pitch = 1f, float volume = 1f)
    {
        AudioClip clip;
        if (!audioClips.TryGetValue(clipType, out clip) || clip == null)
        {
            return;
        }

        // Sound plays only when the cached setting has sound on and an AudioManager exists.
        if (DataManager.Instance != null && DataManager.Instance.clientCacheData != null && DataManager.Instance.clientCacheData.isSoundOn && AudioManager.Instance != null)
        {
            GameObject audioObj = new GameObject("One shot audio");
            AudioSource source = (AudioSource)audioObj.AddComponent(typeof(AudioSource));
            source.clip = clip;
            source.volume = volume;
            source.pitch = pitch;
            source.Play();
            // The delay is clip length times Time.timeScale, e.g. a 2 s clip at timeScale 0.5
            // gives a delay of 1 s.
            GameObject.Destroy(audioObj, clip.length * Time.timeScale);
        }
    }

    // Co-op: the player whose turn comes next gets the board back.
    public void SetPlayerInteractble()
    {
        ReGemController.Instance.isPlayerInteractble = true;
        // The grid mask is optional; when present it is hidden along with turning input back on.
        if (ReGemController.Instance.gridMask != null)
        {
            ReGemController.Instance.gridMask.SetActive(false);
        }
    }

    private int getCombo(int charIndex)
    {
        // Without a combo controller each cast reports combo 0 and nothing is counted.
        if (GemComboController.Instance == null)
        {
            return 0;
        }
        // The count is raised before it is read, so each cast sees its own increment.
        GemComboController.Instance.AddGemCombo(charIndex);
        return GemComboController.Instance.GetNowCombo(charIndex);
    }

    private void checkUltimateGem(int charIndex, BattleUnitController unit)
    {
        // One ultimate gem per character at a time, on the board or waiting in the supply;
        // casting it spends the energy.
        if (unit.Unit.hasUltimateEnergy() && !hasUltimateGem(charIndex))
        {
            RG_Ingame_BattleToGemBridge.Instance.addOneSpecificGem(new Ultimate_ReGemFunc(null, charIndex));
        }
    }

    private bool hasUltimateGem(int charIndex)
    {
        // Gems disappearing or being destroyed do not count, so an ultimate gem still in its
        // destroy animation lets a new one be queued.
        foreach (ReGemContainer gem in ReGemController.Instance.gemPool.allComponent)
        {
            if (gem.currentState != RG_GemState.Disappear && gem.currentState != RG_GemState.Destroying
                && gem.gemFunction != null && gem.gemFunction.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc
                && gem.gemFunction.owningChar == charIndex)
            {
                return true;
            }
        }
        // Ultimate functions still waiting in the supplier's preset list count as present too.
        foreach (ReGemFuncBase gemFunc in ReGemController.Instance.gemSupplier.presetGemGenerator)
        {
            if (gemFunc.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc && gemFunc.owningChar == charIndex)
            {
                return true;
            }
        }
        return false;
    }
}

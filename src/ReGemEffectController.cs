/*
 * Plays pooled gem-explosion animations and at most one board-wide buff animation at a time.
 * RE_GenericEffect starts its Animator with a timeFactor float and a Start trigger, and from an
 * animation event goes back to its pool or destroys itself. ReGemEffectController is a singleton
 * set in Awake; buffs raise and lower per-name counts through addBuffEffect and removeBuffEffect.
 * Each Update spawns a prefab for a positive-count name when none is showing, and ends and drops
 * names whose counts reached zero or below.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.DataStructures;

public class RE_GenericEffect : MonoBehaviour
{
    public Animator animator;
    public ComponentPool<RE_GenericEffect> targetPool;

    void Awake()
    {

    }

    /// <summary>
    /// The speed is set before the Start trigger so the animation begins at that rate; without an
    /// Animator nothing happens.
    /// </summary>
    public void init(float timeFactor)
    {
        if (animator != null)
        {
            setTimeFactor(timeFactor);
            animator.SetTrigger("Start");
        }
    }

    public void setTimeFactor(float timeFactor)
    {
        if (animator != null)
        {
            animator.SetFloat("timeFactor", timeFactor);
        }
    }

    #region AnimationEvent

    /// <summary>
    /// Called by an animation event at the end of the clip: pooled effects return to targetPool,
    /// others are destroyed.
    /// </summary>
    public void DestroyGameObject()
    {
        if (targetPool != null)
        {
            targetPool.destroyOneComponent(this);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    #endregion
}

public class ReGemEffectController : MonoBehaviour
{
    private static ReGemEffectController _instance;
    public static ReGemEffectController Instance
    {
        get
        {
            return _instance;
        }
    }
    public RE_GenericEffectPool normalGemExplositon = new RE_GenericEffectPool();
    public RE_GenericEffectPool specialGemExplositon = new RE_GenericEffectPool();

    /// <summary>
    /// Effect name to (active count, optional callback given to the spawned effect).
    /// </summary>
    private Dictionary<string, DorvimexTuple<int,Action>> effectNameDic = new Dictionary<string, DorvimexTuple<int,Action>>();
    /// <summary>
    /// Empty means no buff animation is showing.
    /// </summary>
    private string nowBuffEffectName = string.Empty;

    private Animator nowBuffEffectAnimator = null;

    private bool isDestroying = false;

    private void Awake()
    {
        _instance = this;
        nowBuffEffectName = string.Empty;
        nowBuffEffectAnimator = null;
    }

    private void OnDestroy()
    {
        _instance = null;
    }


    /// <summary>
    /// Applies to every component in both pools, so effects already playing change speed too.
    /// </summary>
    public void setTimeFactor(float timeFactor)
    {
        foreach (var effect in normalGemExplositon.allComponent)
        {
            effect.setTimeFactor(timeFactor);
        }

        foreach (var effect in specialGemExplositon.allComponent)
        {
            effect.setTimeFactor(timeFactor);
        }
    }



    /// <summary>
    /// Takes a pooled effect, moves it to pos and starts it at ReGemController's nextTimeFactor.
    /// </summary>
    public void createNormalGemExplosion(Vector3 pos)
    {
        RE_GenericEffect effect = normalGemExplositon.getOneComponent();
        effect.transform.position = pos;
        effect.init(ReGemController.Instance.nextTimeFactor);
    }

    public void createSpecialGemExplosion(Vector3 pos)
    {
        RE_GenericEffect effect = specialGemExplositon.getOneComponent();
        effect.transform.position = pos;
        effect.init(ReGemController.Instance.nextTimeFactor);
    }

    /// <summary>
    /// Only the first add for a name stores buffEvent; later adds just increment, e.g. two adds and
    /// one remove leave a count of 1 and the effect keeps playing.
    /// </summary>
    public void addBuffEffect(string effectName,Action buffEvent=null)
    {
        if(effectNameDic.ContainsKey(effectName) == false)
        {
            effectNameDic.Add(effectName, new DorvimexTuple<int, Action>(0, buffEvent));
        }
        effectNameDic[effectName].item1 ++;
    }

    /// <summary>
    /// Unknown names are ignored; a count falling to zero is cleaned up by the next Update.
    /// </summary>
    public void removeBuffEffect(string effectName)
    {
        if(effectNameDic.ContainsKey(effectName) == true)
        {
            effectNameDic[effectName].item1--;
        }
    }



    private void Update()
    {
        if(effectNameDic.Count > 0)
        {
            string newEffectName = string.Empty;

            Action buffEvent = null;

            List<string> needToDestroy = new List<string>();

            foreach (var oneEffectData in effectNameDic)
            {
                if(oneEffectData.Value.item1 > 0)
                {
                    // A new effect is chosen only while none is showing, and the first positive
                    // entry in dictionary enumeration order wins.
                    if(newEffectName == string.Empty && nowBuffEffectName == string.Empty)
                    {
                        newEffectName = oneEffectData.Key;
                        buffEvent = oneEffectData.Value.item2;
                    }
                }
                else
                {
                    needToDestroy.Add(oneEffectData.Key);
                }
            }

            if(newEffectName != string.Empty)
            {
                createGemBuffEffect(newEffectName, buffEvent);
            }

            foreach (var key in needToDestroy)
            {
                // Only the currently shown effect gets the End trigger; clearing the name lets a
                // later frame spawn another still-active effect.
                if(key == nowBuffEffectName)
                {
                    nowBuffEffectAnimator.SetTrigger("End");
                    nowBuffEffectAnimator = null;
                    nowBuffEffectName = string.Empty;
                }
                effectNameDic.Remove(key);
            }
        }
    }

    /// <summary>
    /// Loads the prefab from Resources under PrefabLoader, parents it to this controller at zero
    /// offset and unit scale, and makes it the current effect.
    /// </summary>
    private void createGemBuffEffect(string effectName,Action buffEvent = null)
    {
        GameObject termPrefab = Resources.Load<GameObject>("PrefabLoader/" + effectName);
        GameObject termObject = UnityEngine.Object.Instantiate(termPrefab);
        termObject.transform.SetParent(this.transform);
        termObject.transform.localPosition = Vector3.zero;
        termObject.transform.localScale = Vector3.one;
        nowBuffEffectAnimator = termObject.GetComponent<Animator>();
        nowBuffEffectName = effectName;
        // The stored callback goes only to prefabs carrying a GemBuffEffectAnimationEvent.
        if (termObject.GetComponent<GemBuffEffectAnimationEvent>() != null)
        {
            termObject.GetComponent<GemBuffEffectAnimationEvent>().m_specialEvent = buffEvent;
        }
    }
}

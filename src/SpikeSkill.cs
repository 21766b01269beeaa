/*
 * A field effect that spawns a row of spikes and fires them one after another, and reports
 * finished once every spike has finished. initialize destroys the spikes from any earlier run,
 * mirrors the effect when it faces left, and builds m_spikeNumber spikes m_spikeDistance apart.
 * startEffct fires them through startSpikeShot with m_spikeDeltaTime between shots. Update polls
 * the spikes only while shooting and sets m_isFinish once every spike reports IsFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpikeSkill : FieldSkillEffect
{
    public uint m_spikeNumber = 3;
    public float m_spikeDistance = 6.5f;
    public float m_spikeDeltaTime = 0.2f;

    public float m_spikeShotTime = 0.65f;
    public float m_spikeHoldTime = 2.2f;
    public float m_spikeFadeOutTime = 0.5f;

    [SerializeField] private GameObject m_spikePrefabs;

    private List<SpikeController> m_spikes = new List<SpikeController>();
    /// <summary>
    /// True from startEffct until every spike finishes; it keeps the shot sequence from starting
    /// twice.
    /// </summary>
    private bool m_isShotting = false;

    void Update()
    {
        if (m_isShotting)
        {
            bool finish = true;
            // An empty spike list counts as finished at once.
            foreach (SpikeController spike in m_spikes)
            {
                if (!spike.IsFinish)
                {
                    finish = false;
                    break;
                }
            }

            // Shooting ends on the same frame the effect is marked finished.
            m_isFinish = finish;
            m_isShotting = !m_isFinish;
        }
    }

    private IEnumerator startSpikeShot()
    {
        foreach (SpikeController spike in m_spikes)
        {
            spike.shot(m_spikeShotTime, m_spikeHoldTime, m_spikeFadeOutTime);

            // The wait also follows the last spike, so the coroutine ends one delay after the
            // final shot.
            if (m_spikeDeltaTime > 0f)
                yield return new WaitForSeconds(m_spikeDeltaTime);
        }

        yield break;
    }

    public override void initialize()
    {
        // Spikes from a previous run are destroyed, so each call starts from an empty row.
        foreach (SpikeController spike in m_spikes)
        {
            Destroy(spike.gameObject);
        }
        m_spikes.Clear();

        if (!m_isFacingRight)
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

        for (int i = 0; i < m_spikeNumber; i++)
        {
            GameObject spike_obj = Instantiate(m_spikePrefabs);
            spike_obj.transform.SetParent(transform);

            if (m_isFacingRight)
            {
                // Positions are set in world space after parenting; with the defaults, spikes
                // stand at offsets 0, 6.5 and 13.
                spike_obj.transform.position = new Vector3(this.transform.position.x + m_spikeDistance * i,
                                                            this.transform.position.y,
                                                            this.transform.position.z);
            }
            else
            {
                spike_obj.transform.position = new Vector3(this.transform.position.x - m_spikeDistance * i,
                                                           this.transform.position.y,
                                                           this.transform.position.z);
                // Left-facing spikes are also mirrored through their own local scale.
                spike_obj.transform.localScale = new Vector3(-spike_obj.transform.localScale.x,
                                                            spike_obj.transform.localScale.y,
                                                            spike_obj.transform.localScale.z);
            }

            SpikeController spike_controller = spike_obj.GetComponent<SpikeController>();
            // Each spike is initialized before it joins the list that startSpikeShot and Update
            // walk through.
            spike_controller.initialize();

            m_spikes.Add(spike_controller);
        }

        // Both flags are reset so a rebuilt row can be fired again.
        m_isFinish = false;
        m_isShotting = false;

        return;
    }

    public override void startEffct()
    {
        // Calls made while spikes are still shooting are ignored.
        if (!m_isShotting)
        {
            m_isShotting = true;
            StartCoroutine(startSpikeShot());
        }

        return;
    }
}

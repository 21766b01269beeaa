/*
 * Lays out buff icons beside a target and makes chosen ones blink. setPosition registers an icon
 * under a name at a leftward offset by slot, and removeBuff drops it and re-packs the rest.
 * setTwinkle marks a registered icon for blinking, and onRenewBuff stops it with its first child
 * left shown. Update flips each marked icon's first child every 0.1 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffViewController : MonoBehaviour {

    private float timeCounter;
    public Dictionary<string, GameObject> buffList=new Dictionary<string, GameObject>();
    private Vector3 offset = new Vector3(0.8f, 1.1f, 0f);
    private Dictionary<string, GameObject> twinkleList = new Dictionary<string, GameObject>();

    public void setPosition(TargetFollow tf, Transform target,string buffName) {

        // The offset uses the count before this icon is added, so the first icon sits at offset
        // itself and the third is 3.6 units further left.
        tf.m_followOffset = offset - new Vector3(buffList.Count * 1.8f, 0f, 0f);
        tf.m_followTarget = target;
        // Dictionary.Add throws when buffName is already registered.
        buffList.Add(buffName, tf.gameObject);
    }

    public void removeBuff(string buffName) {
        if (buffList.ContainsKey(buffName) == true)
        {
            // Removing it from the twinkle list too stops Update from touching an icon that is no
            // longer tracked.
            twinkleList.Remove(buffName);
            buffList.Remove(buffName);
            updateBuffPosition();
        }
    }

    /// <summary>
    /// Each remaining icon is shifted 1.8 units left per icon before it, matching setPosition, so
    /// icons are spread apart by this call.
    /// </summary>
    public void updateBuffPosition() {
        int i = 0;
        foreach (var buff in buffList)
        {
            buff.Value.GetComponent<TargetFollow>().m_followOffset= offset - new Vector3(i * 1.8f, 0f, 0f);
            i++;
        }
    }

    public void setTwinkle(string name) {
        var findValue = buffList.ContainsKey(name);
        bool findKey = twinkleList.ContainsKey(name);
        if(findValue && !findKey)
        twinkleList.Add(name, buffList[name]);
    }

    public void onRenewBuff(string name)
    {
        if (twinkleList.ContainsKey(name))
        {
            twinkleList[name].transform.GetChild(0).gameObject.SetActive(true);
            twinkleList.Remove(name);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // timeCounter grows by frame time, so blinking is paced by elapsed seconds rather than by
        // frame count.
        if (timeCounter >= 0.1f)
        {
            timeCounter = 0f;
            foreach (var twinkle in twinkleList)
            {
                if (twinkle.Value != null)
                {
                    if (twinkle.Value.transform.GetChild(0).gameObject.activeSelf)
                        twinkle.Value.transform.GetChild(0).gameObject.SetActive(false);
                    else
                        twinkle.Value.transform.GetChild(0).gameObject.SetActive(true);
                }
            }
        }
        timeCounter += Time.deltaTime;
    }
}

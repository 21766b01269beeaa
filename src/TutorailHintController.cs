/*
 * Shows a single finger hint under this object. On Start it sends every existing child back
 * through the prefab loader, then loads a fresh finger as a child and resets its rotation, which
 * the loader does not reset.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class TutorailHintController : MonoBehaviour
{


    public PrefabName fingerPrefabName = PrefabName.Finger;
    // Use this for initialization
    void Start()
    {
        ReInstantiateFinger();
    }

    void ReInstantiateFinger()
    {
        DestroyFinger();
        InstantiateFinger();
    }

    void InstantiateFinger()
    {
        GameObject fingerObj = UI_PrefabLoader.Load(fingerPrefabName, this.gameObject, this.GetType());
        fingerObj.transform.localEulerAngles = Vector3.zero;
    }

    void DestroyFinger()
    {
        // Children are copied first because recycling reparents each one, which would shift
        // indices during a direct loop.
        List<GameObject> tobeDestroyList = new List<GameObject>();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            tobeDestroyList.Add(this.transform.GetChild(i).gameObject);
        }
        foreach (GameObject go in tobeDestroyList)
        {
            UI_PrefabLoader.DestroyGameObject(go);
        }
    }

}

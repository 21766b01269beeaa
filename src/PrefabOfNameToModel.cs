using UnityEngine;

/// <summary>
/// A model prefab under the name it is looked up by, for setup in the inspector.
/// </summary>
[System.Serializable]
public class PrefabOfNameToModel
{
    public string name;
    public GameObject model;
}

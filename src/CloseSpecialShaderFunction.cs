/*
 * Each call to onClick flips the assigned object between active and inactive, based on its current
 * active state.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;

public class CloseSpecialShaderFunction : MonoBehaviour
{
    public GameObject shaderObj;

    void Start()
    {

    }

    void Update()
    {

    }

    public void onClick()
    {
        shaderObj.SetActive(!shaderObj.activeSelf);
    }
}

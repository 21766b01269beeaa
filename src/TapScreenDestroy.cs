/*
 * Destroys its own GameObject through UI_PrefabLoader once aliveTime seconds, 2 by default, of
 * frame time have passed since Start.
 */
using UnityEngine;

public class TapScreenDestroy : MonoBehaviour {
    private float timer;
    public float aliveTime = 2f;
	void Start () 
    {
        timer = 0;
	}
	
	// Update is called once per frame
	void Update () 
    {
       
	    timer += Time.deltaTime;
        if (timer >= aliveTime)
        {
            timer = 0;
            UI_PrefabLoader.DestroyGameObject(this.gameObject);
        }
	}
}

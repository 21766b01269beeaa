/*
 * Moves the object right at Xspeed units per second of game time while it bobs on a sine wave. The
 * amplitude is ySpeed × multiY and yChange sets the frequency; Z copies Y.
 */
using UnityEngine;

public class SinMoving : MonoBehaviour {
    public float multiY;
    public float Xspeed = 1;
    public float ySpeed = 1;

    public float yChange = 1;

    void Start() {
        var posY = ySpeed * Mathf.Sin(0 * yChange) * multiY;
        var posX = Xspeed * 0;
        transform.localPosition = new Vector3(posX, posY, posY);
    }

    void Update() {
        var posY = ySpeed * Mathf.Sin(Time.time * yChange) * multiY;
        var posX = Xspeed * Time.time;
        transform.localPosition = new Vector3(posX, posY, posY);
    }
}

/*
 * Publishes the object's position each frame for cars to read, and counts laneTrapTime down while
 * trap is set.
 */
using UnityEngine;

public class RH_HoboController : MonoBehaviour {
    public int isAtLane;
    public int difficulty;
    public Vector3 curPos;
    public bool trap = false;
    public float laneTrapTime = 5;

    void Start() {
    }

    void Update() {
        curPos = transform.position;

        if(trap) {
            laneTrapTime -= Time.deltaTime;
        }
    }
}

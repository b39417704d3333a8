/*
 * Destroys the object after removeAfter seconds, counted down by frame time.
 */
using UnityEngine;
namespace RoadCrossing {
public class RCGRemoveAfter : MonoBehaviour {

    public float removeAfter = 1;
	
	void Update () {
        removeAfter -= Time.deltaTime;
        if (removeAfter <= 0)
        {
            Destroy(gameObject);
        }
	}

}
}

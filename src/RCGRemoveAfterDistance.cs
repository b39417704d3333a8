/*
 * Destroys this object once it falls more than distance units behind the MainCamera-tagged camera
 * along X; Start needs that camera to exist.
 */
using UnityEngine;

public class RCGRemoveAfterDistance : MonoBehaviour {

    internal Transform thisTransform;
    internal Transform cameraObject;
    public float distance = 20;

    void Start() {
        thisTransform = transform;
        cameraObject = GameObject.FindGameObjectWithTag("MainCamera").transform;
    }

    void Update() {

        if (thisTransform.position.x < (cameraObject.position.x - distance))
        {
            Destroy(gameObject);
        }

    }

}

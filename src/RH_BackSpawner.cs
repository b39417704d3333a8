/*
 * Keeps this object trailing the target, found by the name Hobo when unset, along X at the gap
 * measured in Start, easing forward by SmoothDamp or Lerp.
 */
using UnityEngine;
public class RH_BackSpawner : MonoBehaviour {

	public Transform target;
    private float velocity = 0.0f;
	private float distance = 20.0f;
	public float delay = 10.0f;
	public bool linear = true;

	void Start () {
		if(target == null && GameObject.Find("Hobo") != null) {
		target = GameObject.Find("Hobo").transform;
		}
		distance = target.position.x - transform.position.x;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Ceil rounds a gap of 20.2 up to 21, which exceeds 20 and triggers catch-up; a shrinking
		// gap never moves this object back.
		if(Mathf.Ceil(target.position.x - transform.position.x) > distance) {
			float tempX = 0;
			if(linear) {
				tempX = Mathf.SmoothDamp(transform.position.x, target.position.x - distance, ref velocity, Time.deltaTime * delay);
			} else {
				tempX = Mathf.Lerp(transform.position.x, target.position.x - distance, Time.deltaTime * delay);
			}
			transform.position = new Vector3(tempX, transform.position.y, transform.position.z);
		}
	}
}

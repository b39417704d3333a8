using UnityEngine;
using UnityEngine.UI;

public class KK_SetActiveTimed : MonoBehaviour 
{
	public float inSeconds = 8f;

	float timed = 1f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down only while active.
		timed -= Time.deltaTime;
		if(timed < 0f)
		{
			gameObject.SetActive(false);
		}
	}

	private void OnEnable()
	{
		// Restarts the countdown each time the object is shown.
		timed = inSeconds;
	}

	private void OnDisable()
	{
		gameObject.SetActive(false);
	}
}

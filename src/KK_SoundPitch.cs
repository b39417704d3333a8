/*
 * Halves the AudioSource pitch read in Awake while time runs slowed (timeScale between 0 and
 * 0.95), and restores it otherwise; for example, a pitch of 1.2 becomes 0.6.
 */
using UnityEngine;

public class KK_SoundPitch : MonoBehaviour {
	
	private float pitch = 0.0f;
	
	void Awake () {
		if(gameObject.GetComponent<AudioSource>())
		{
			pitch = gameObject.GetComponent<AudioSource>().pitch;
		}
	}
	
	void Update()
	{
		// A stored pitch of zero, which includes having no AudioSource at Awake, turns the
		// adjustment off.
		if(pitch > 0.0f)
		{
			if(Time.timeScale < 0.95f && Time.timeScale > 0.0f)
			{
				gameObject.GetComponent<AudioSource>().pitch = pitch * 0.5f;
			}
			else if(gameObject.GetComponent<AudioSource>().pitch != pitch)
			{
				gameObject.GetComponent<AudioSource>().pitch = pitch;
			}
		}
	}

}

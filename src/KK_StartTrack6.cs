/*
 * At Start, looks up the object tagged Audio and, when it carries a KK_OSTControl, sets that
 * controller's staticMusic flag to true.
 */
using UnityEngine;

public class KK_StartTrack6 : MonoBehaviour 
{
	private KK_OSTControl audioController;
	
	void Start () 
	{
		if(GameObject.FindGameObjectWithTag("Audio") && GameObject.FindGameObjectWithTag("Audio").GetComponent<KK_OSTControl>())
		{
			audioController = GameObject.FindGameObjectWithTag("Audio").GetComponent<KK_OSTControl>();
		}

		if(audioController)
		{
				audioController.staticMusic = true;
		}
	}

	void Update () 
	{
	
	}
}

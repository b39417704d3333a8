/*
 * Reports to the game controller when a Player-tagged collider enters, tracks how long the player
 * stays inside, and sets the music controller's staticMusic flag on entry and clears it on exit.
 */
using UnityEngine;

public class KK_Trigger : MonoBehaviour {

	public GameObject gameController;
	///	Choose the state which will be sent to the game controller when triggered.
	public string triggerState;
	private float winInitialTime = 7f;
	private bool winCountdown;
	private float timeToWin = 0f;
	private KK_OSTControl audioController;

	// Use this for initialization
	void Start () {
		if (gameController == null) {
			gameController = GameObject.FindGameObjectWithTag("GameController");
		}

		Random.seed = System.Environment.TickCount;
		// winInitialTime becomes 7 plus a random value from 0 to 7, multiplied by 60, giving a
		// result between 420 and 840.
		winInitialTime = winInitialTime + Random.Range(0f, 7f);
		winInitialTime = winInitialTime * 60f;

		if(GameObject.FindGameObjectWithTag("Audio") && GameObject.FindGameObjectWithTag("Audio").GetComponent<KK_OSTControl>())
		{
			audioController = GameObject.FindGameObjectWithTag("Audio").GetComponent<KK_OSTControl>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (winCountdown == true) {
			// timeToWin grows while a player is inside and drops back to 0 on the first frame
			// after the player leaves.
			timeToWin+= Time.deltaTime;
		}
		else {
			timeToWin = 0f;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		GameObject theTarget = other.gameObject;
		
		if (theTarget.tag == "Player")
		{
			gameController.SendMessage("TriggerScore", triggerState);
			winCountdown = true;
		}

		// This runs for every collider that enters, not only the player, and the exit handler
		// likewise clears the flag for any collider.
		if (audioController)
		{
			audioController.staticMusic = true;
		}
	}

	void OnTriggerExit (Collider other)
	{
		GameObject theTarget = other.gameObject;
		
		if (theTarget.tag == "Player")
		{
			winCountdown = false;
		}

		if (audioController)
		{
			audioController.staticMusic = false;
		}
	}
}

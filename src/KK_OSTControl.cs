/*
 * Drives an AudioMixer soundtrack of seven track groups (TVol1 to TVol7) plus master, music,
 * ambience, city and car groups. Start fades the master in and applies saved volume preferences.
 * The autoMixer coroutine then periodically picks a track, and mixInto crossfades to it. The
 * shared mixerRunning flag makes mixTo drop requests while the master fade-in or any crossfade is
 * running. pauseMus and unPauseMus switch directly to track 7 and back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class KK_OSTControl : MonoBehaviour {

	public AudioMixer mixer;
	/// <summary>
	/// Volumes are in decibels; max is never assigned, so it keeps its default of 0.
	/// </summary>
	float min = -80;
	float max;
	float mixInSec = 1.36f;
	int curTrack = 1;
	float smoothness = 0.1f;
	bool mixerRunning = false;
	bool autoMixerRunning = false;
	public bool hasMusic = true;
	public bool runAutoMixer = true;
	int prevTrack = 0;
	public bool staticMusic = false;
	float staticMusCounter = 0;
	bool isPaused = false;


	void Awake (){
		
	}
	void Start () {
		
		Random.seed = System.Environment.TickCount;
		StartCoroutine(masterUp());
		if (!autoMixerRunning && hasMusic){
			StartCoroutine(autoMixer());
		}
		if (!hasMusic){
			sevenUp ();
		}
		// GetFloat returns 0 when the key is missing, so an unsaved music preference starts with
		// music down and city and car sounds up.
		if (PlayerPrefs.GetFloat("MusicVolume") == 0) {
			musicDown ();
		} else {
			musicUp ();
		}
		if (PlayerPrefs.GetFloat("SoundVolume", 1) == 0) {
			soundDown ();
		} else {
			soundUp ();
		}
	}

	void Update () {
		if (staticMusic) {
			staticMusCounter += Time.deltaTime;
		} else {
			staticMusCounter = 0;
		}
	}

	/// <summary>
	/// With smoothness 0.1 and mixInSec 1.36, progress rises about 0.0735 per step, so the master
	/// reaches max after about 7 steps (0.7 s), yet the loop runs about 14 steps and blocks
	/// crossfades until it ends.
	/// </summary>
	IEnumerator masterUp() {
		mixerRunning = true;
		float progress = 0;
		float increment = smoothness/mixInSec;
		while (progress < 1) {
			progress += increment;
			float goup = Mathf.Lerp(min, max, Mathf.Clamp01(progress * 2));
			mixer.SetFloat("MasterVol", goup);
			yield return new WaitForSeconds (smoothness);
		}
		mixerRunning = false;
	}

	void downAll () {
		for (int a = 1; a < 8; a++) {
			mixer.SetFloat ("TVol" + a.ToString (), min);
		}
	}

	void adjustAll () {
		for (int a = 1; a < 8; a++) {
			if (a == curTrack) {
				mixer.SetFloat ("TVol" + a.ToString (), max);
			} else {
				mixer.SetFloat ("TVol" + a.ToString (), min);
			}
		}
	}

	IEnumerator autoMixer () {
		autoMixerRunning = true;
		while (runAutoMixer == true) {
			// Random.value is in [0,1], so each branch's chance is the width of its band, for
			// example from track 5 it goes to 3 at 10% and to 4 at 30%.
			float chance = Random.value;
			if (isPaused) {
				//FADE INTO THE PAUSE SONG
				mixTo (7);
			} else if (staticMusCounter > 4) {
				//SWITCH TO HIT UNITS SONG
				mixTo (6);
			} else {
				//else, mix into a random song, weighted towards some songs more than others
				switch (curTrack) {
				case 1:
					if (chance < 0.1f) {
						mixTo (2);
					}
					break;
				case 2:
					if (chance < 0.1f) {
						mixTo (4);
					} else if (chance < 0.2f) {
						mixTo (3);
					}
					break;
				case 3:
					if (chance < 0.1f) {
						mixTo (5);
					} else if (chance < 0.2f) {
						mixTo (4);
					} else if (chance < 0.4f) {
						mixTo (2);
					}
					break;
				case 4:
					if (chance < 0.1f) {
						mixTo (2);
					} else if (chance < 0.2f) {
						mixTo (5);
					} else if (chance < 0.4f) {
						mixTo (3);
					}
					break;
				case 5:
					if (chance < 0.1f) {
						mixTo (3);
					} else if (chance < 0.4f) {
						mixTo (4);
					}
					break;
				// Tracks 6 and 7 land here, and this branch always picks one of tracks 1 to 5.
				default:
					if (chance < 0.2f) {
						mixTo (1);
					} else if (chance < 0.3f) {
						mixTo (2);
					} else if (chance < 0.4f) {
						mixTo (3);
					} else if (chance < 0.6f) {
						mixTo (4);
					} else {
						mixTo (5);
					}
					break;
				}
			}
			yield return new WaitForSeconds (mixInSec * Time.timeScale);
		}
		autoMixerRunning = false;
	}	

	void mixTo(int target) {
		if (!mixerRunning) {
			StartCoroutine (mixInto (target));
		}
	}

	public void pauseMus() {
		// Pause requests in the first half second after a level load are ignored.
		if (Time.timeSinceLevelLoad > 0.5) {
			isPaused = true;
			downAll ();
			mixer.SetFloat ("TVol7", -5);
		}
	}

	public void unPauseMus() {
		isPaused = false;
		adjustAll ();
	}

	public void musicUp() { 
		mixer.SetFloat ("Music", max);
		mixer.SetFloat ("City", min);
		mixer.SetFloat ("Cars", min);
	}
		
	public void musicDown() { 
		mixer.SetFloat ("Music", min);
		mixer.SetFloat ("City", max);
		mixer.SetFloat ("Cars", max - 6);
	}

	public void soundUp() { 
		mixer.SetFloat ("Ambience", max);
	}

	public void soundDown() { 
		mixer.SetFloat ("Ambience", min);
	}

	public void sevenUp() { 
		mixer.SetFloat ("TVol7", -5);
	}

	IEnumerator mixInto (int targetTrack) {
		mixerRunning = true;
		//gradually increase a target volume, gradually decrease the existing track volume. 
		float progress = 0;
		float increment = smoothness/mixInSec;
		float curVol = 0.0f;
		mixer.GetFloat ("TVol" + targetTrack.ToString(), out curVol);

		while (progress < 1) {
			// Dividing by timeScale keeps the fade length steady when game time is sped up or
			// slowed.
			progress += increment/Time.timeScale;
			// The clamp with progress*4 brings the new track to max by a quarter of the fade,
			// while the old track sinks to min/4 (-20) and the track before it falls from -20 to
			// min.
			float goup = Mathf.Lerp(curVol, max, Mathf.Clamp01(progress*4));
			float godn = Mathf.Lerp(max, min/4, progress);
			float godn2 = Mathf.Lerp(min/4, min, progress);
			if (curTrack != targetTrack) {
				mixer.SetFloat ("TVol" + curTrack.ToString(), godn);
				mixer.SetFloat ("TVol" + targetTrack.ToString(), goup);
				if (prevTrack != 0 && prevTrack != targetTrack) {
					mixer.SetFloat ("TVol" + prevTrack.ToString(), godn2);
				}
			}
			yield return new WaitForSeconds (smoothness);
		}
		// curTrack changes only when the fade ends. Until then mixerRunning makes mixTo ignore new
		// targets.
		if (curTrack != targetTrack) {
			prevTrack = curTrack;
			curTrack = targetTrack;
		}
		mixerRunning = false;
	}
}

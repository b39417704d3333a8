/*
 * Two UI toggle buttons, one for music and one for sound, store their on/off state in PlayerPrefs
 * as a float of 1 or 0. Toggling sets the state to 1 minus its value, saves it, dims the button's
 * Image to half alpha when off, and sends an up or down message to musicObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RoadCrossing {
	public class KK_ToggleMusic : MonoBehaviour {
		public string playerPref = "MusicVolume";
		public Transform musicObject;
		internal float currentState;
		
		void Awake () {
			currentState = PlayerPrefs.GetFloat(playerPref, 1.0f);
			SetMusic();
		}
		
		void SetMusic () {
			PlayerPrefs.SetFloat(playerPref, currentState);
			Color newColor = GetComponent<Image>().material.color;
			
			// Only exactly 1.0 counts as on, so any other stored value, such as 0.7, is treated as
			// off and toggles to 0.3.
			if(currentState == 1.0f)
			{
				newColor.a = 1.0f;
				if(musicObject)
				{
					musicObject.SendMessage("musicUp");
				}
			}
			else
			{
				newColor.a = 0.5f;
				if(musicObject)
				{
					musicObject.SendMessage("musicDown");
				}
			}
			GetComponent<Image>().color = newColor;
		}
		
		public void ToggleMusic () {
			currentState = 1.0f-currentState;
			SetMusic();
		}
	}

	public class KK_ToggleSound : MonoBehaviour {
		public string playerPref = "SoundVolume";
		public Transform soundObject;
		public Transform musicObject;
		internal float currentState = 1.0f;
		
		void Awake () {
			if(soundObject)
			{
				// When no value is saved, the state starts from the sound source's volume, so a
				// volume below 1 starts the button in the off look.
				currentState = PlayerPrefs.GetFloat(playerPref, soundObject.GetComponent<AudioSource>().volume);
			}
			else
			{
				currentState = PlayerPrefs.GetFloat(playerPref, currentState);
			}
			SetSound();
		}
		
		void SetSound () {
			PlayerPrefs.SetFloat(playerPref, currentState);
			Color newColor = GetComponent<Image>().material.color;
			
			if(currentState == 1.0f)
			{
				newColor.a = 1.0f;
				if(musicObject)
				{
					musicObject.SendMessage("soundUp");
				}
			}
			else
			{
				newColor.a = 0.5f;
				if(musicObject)
				{
					musicObject.SendMessage("soundDown");
				}
			}
			GetComponent<Image>().color = newColor;
			if(soundObject)
			{
				// The state is applied directly as the source's volume, so a state of 0 mutes it.
				soundObject.GetComponent<AudioSource>().volume = currentState;
			}
		}
		
		public void ToggleSound () {
			currentState = 1.0f-currentState;
			SetSound();
		}

		void StartSound()
		{
			if(soundObject)
			{
				soundObject.GetComponent<AudioSource>().Play();
			}
		}
	}
}

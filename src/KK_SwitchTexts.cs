/*
 * Swaps the top text for the bottom one the second time this object is enabled and never switches
 * back; the first enable only adds to the count.
 */
using UnityEngine;

public class KK_SwitchTexts : MonoBehaviour {
	[SerializeField]
	private GameObject toptext;
	[SerializeField]
	private GameObject bottomtext;
	private bool gotSwitched;
	private int howmany;
	void OnEnable () {
        if (gotSwitched == false && howmany > 0) {
            toptext.SetActive(false);
            bottomtext.SetActive(true);
            gotSwitched = true;
        }

        howmany++;
    }
	
	void Start () {
		gotSwitched = false;	
	}

	void Update () {
	}
}

/*
 * Picks one color from a non-empty colorList in Start and applies it to every child renderer's
 * material.
 */
using UnityEngine;
namespace RoadCrossing {
public class RCGRandomizeColor : MonoBehaviour {

    public Color[] colorList;

	void Start () {

        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
        int chosenColor = Mathf.FloorToInt(Random.Range(0, colorList.Length));

        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        foreach (Renderer ren in renderers)
        {
            ren.GetComponent<Renderer>().material.color = colorList[chosenColor];
        }

	}

}
}

/*
 * Each time this object is enabled, gives EventSystem selection to selectedButton when both exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace RoadCrossing {
public class RCGSelectButton : MonoBehaviour {

    public GameObject selectedButton;

    void OnEnable()
    {
        if (EventSystem.current && selectedButton)
        {
            EventSystem.current.SetSelectedGameObject(selectedButton);
        }
    }

}
}

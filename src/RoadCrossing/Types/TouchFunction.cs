/*
 * Serializable entry naming a function, a float parameter and a target tag.
 */
using UnityEngine;
namespace RoadCrossing.Types {
[System.Serializable()]
    public class TouchFunction
    {
        public string functionName = "CancelMove";
        public float functionParameter;
        public string targetTag = "Player";
    }
}

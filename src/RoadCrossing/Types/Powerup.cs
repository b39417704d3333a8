/*
 * Serializable powerup settings: an icon, two start function names with parameters, a duration,
 * and two end function names with parameters; by default every name is SetScoreMultiplier, with 2
 * to start and 1 to end.
 */
using UnityEngine;
namespace RoadCrossing.Types {
[System.Serializable()]
    public class Powerup
    {
        public Transform icon;
        public string startFunctionA = "SetScoreMultiplier";
        public float startParamaterA = 2;
        public string startFunctionB = "SetScoreMultiplier";
        public float startParamaterB = 2;
        public float duration = 10;
        public string endFunctionA = "SetScoreMultiplier";
        public float endParamaterA = 1;
        public string endFunctionB = "SetScoreMultiplier";
        public float endParamaterB = 1;
            /// <summary>
            /// Internal, so it is neither shown in the inspector nor serialized.
            /// </summary>
            internal float durationMax;
    }
}

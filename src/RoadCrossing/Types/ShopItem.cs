/*
 * Serializable shop entry: a button, a lock state, an unlock cost and a prefs key name.
 */
using UnityEngine;
namespace RoadCrossing.Types {
[System.Serializable ()]
    public class ShopItem
    {
        public Transform itemButton;
        public int lockState;
        public int costToUnlock = 100;
        public string playerPrefsName = "FroggyUnlock";
    }
}

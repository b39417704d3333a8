/*
 * Serializable lane entry: a lane object with a chance weight, a width and an item chance.
 */
using UnityEngine;
namespace RoadCrossing.Types {
[System.Serializable ()]
    public class Lane
    {
        public Transform laneObject;
        public int laneChance = 1;
        public float laneWidth = 1.0f;
        public float itemChance = 1f;
    }
}

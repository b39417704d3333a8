/*
 * Serializable pairing of a droppable object with an integer drop chance.
 */
using UnityEngine;
namespace RoadCrossing.Types {
    [System.Serializable()]
    public class ObjectDrop
    {
        public Transform droppedObject;
        public int dropChance = 1;
    }
}

/*
 * Serializable look offsets and ray distance, editable inline in the Inspector.
 */
using UnityEngine;
[System.Serializable]
public class VisionSettings 
{



    public float OffsetX = 10f;
    public float OffsetY = 0, OffsetZ = 0;
    public float Distance = 3;
}

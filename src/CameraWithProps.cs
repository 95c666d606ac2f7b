/*
 * Pairs a camera object with a delay in seconds used to schedule a camera switch.
 */
using UnityEngine;

[System.Serializable]
public class CameraWithProps
{
    public GameObject cameraObj;
    public float timeToActive;
}

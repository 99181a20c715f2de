/*
 * Holds tunable follow-camera values: distance, height, height ratio and top offset.
 */
using UnityEngine;

public class BoatCamera : MonoBehaviour {
    public float distance = 17.0f;
    public float height = 8.0f;
    public float heightRatio = 0.5f;
    public float topCameraOffset = 30f;
}

using UnityEngine;

/// <summary>
/// A car's camera placement, read by VehicleManager when the car is spawned.
/// </summary>
public class CarCameras : MonoBehaviour
{
	public float viewDistance = 10f;
	public float viewHeight = 4f;
	public float targetHeightRatio = 0.5f;
	public float topCameraOffset = 20f;
}

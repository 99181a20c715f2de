using UnityEngine;

/// <summary>
/// A chopper's camera placement, read by VehicleManager from the prefab root.
/// </summary>
public class ChopperCamera : MonoBehaviour
{
	public float distance = 20f;
	public float height = 10f;
	public float heightRatio = 0.5f;
	public float topCameraOffset = 40f;
}

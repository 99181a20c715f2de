using UnityEngine;

/// <summary>
/// A plane's camera placement, read by VehicleManager when the plane is spawned.
/// </summary>
public class PlaneCamera : MonoBehaviour
{
	public float distance = 25f;
	public float height = 8f;
	public float heightRatio = 0.5f;
}

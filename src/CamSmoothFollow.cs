using UnityEngine;

/// <summary>
/// Keeps the camera behind and above the target, easing toward that place, and looking at the
/// point targetHeightRatio of height above it.
/// </summary>
public class CamSmoothFollow : MonoBehaviour
{
	public Transform target, vehicleFront;
	public float distance = 10f, height = 5f, targetHeightRatio = 0.5f, topCameraOffset = 20f;
	float defaultDistance, defaultHeight, defaultHeightRatio, defaultTopCameraOffset;

	void Awake()
	{
		defaultDistance = distance;
		defaultHeight = height;
		defaultHeightRatio = targetHeightRatio;
		defaultTopCameraOffset = topCameraOffset;
	}

	public void ResetToDefaults()
	{
		distance = defaultDistance;
		height = defaultHeight;
		targetHeightRatio = defaultHeightRatio;
		topCameraOffset = defaultTopCameraOffset;
	}

	void LateUpdate()
	{
		if(target == null)
			return;
		Vector3 place = target.position - target.forward * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, place, Time.deltaTime * 5f);
		transform.LookAt(target.position + Vector3.up * height * targetHeightRatio, Vector3.up);
	}
}

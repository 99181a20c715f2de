using UnityEngine;

/// <summary>
/// A HUD element that GUIPositionController places at its offset within the GUI.
/// </summary>
public class HudElementController : MonoBehaviour
{
	public Vector3 offset;

	public void UpdateElement()
	{
		transform.localPosition = offset;
	}
}

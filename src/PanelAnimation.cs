using UnityEngine;

/// <summary>
/// The side a menu panel slides in from when GUIController shows it.
/// </summary>
public class PanelAnimation : MonoBehaviour
{
	public enum AnimationDirections { right, left, top, down }

	public AnimationDirections animationDirection;
}

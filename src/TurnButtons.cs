/*
 * Copies the button's pressed state into TouchSteering's turnLeft or turnRight flag, so holding
 * the button turns and releasing it stops.
 */
using UnityEngine;

public class TurnButtons : MonoBehaviour {

	public enum TurnDirections
	{
		left,
		right
	}
	
	public TurnDirections turnDirection;
	
	private void OnPress(bool pressed)
	{
		switch(turnDirection)
		{
		case TurnDirections.left:
			SingletonBehaviour<TouchSteering>.instance.turnLeft = pressed;
			break;
		case TurnDirections.right:
			SingletonBehaviour<TouchSteering>.instance.turnRight = pressed;
			break;
		}
	}
}

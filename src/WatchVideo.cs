/*
 * Button component that receives press events through its OnPress handler.
 */
using UnityEngine;

public class WatchVideo : MonoBehaviour
{
	private void OnPress(bool pressed)
	{
		if (pressed)
		{ 
         
		}
	}
}
